/*
 * Wraps a list of licenses with status and error strings; the list starts null.
 */
using System.Collections.Generic;

namespace Dto.Licencia
{
    public class ListaLicenciasDto
    {
        public List<LicenciaDto> listaLicencia { get; set; }
        public string estado { get; set; }
        public string error { get; set; }
    }
}
