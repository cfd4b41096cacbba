/*
 * Carries license data: number, activation key, start date, remaining days and runs, level,
 * available system options, activation state, demo flag, advertisement periodicity with per-day
 * counts for when days remain and when none do, electronic transaction limit, payment plan, next
 * payment date, paid flag, current date and notifications. The notification list has no
 * initialiser, so it is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Dto.Licencia
{
    public class LicenciaDto
    {
        public string numeroLicencia { get; set; }
        public string claveActivacion { get; set; }
        public DateTime fechaInicio { get; set; }
        public int diasDisponibles { get; set; }
        public int ejecucionesDisponibles { get; set; }
        public string nivelLicencia { get; set; }
        public string opncionesSistemaDisponibles { get; set; }
        public string nemonicoEstadoActivacion { get; set; }
        public bool esDemo { get; set; }
        public int periodicidadPublicidadDemos { get; set; }
        public int numeroVecesXDiaPublicidadConDiasDisponibles { get; set; }
        public int numeroVecesXDiaPublicidadSinDiasDisponibles { get; set; }
        public int limiteTransaccionesElectronicas { get; set; }
        public string codigoPlanPago { get; set; }
        public DateTime fechaProximoPago { get; set; }
        public bool pagado { get; set; }
        public DateTime fechaActual { get; set; }
        public List<NotificacionesDto> listaNotificaciones { get; set; }
    }
}
