/*
 * Holds process-wide state as static, settable properties with defaults: license and demo flags,
 * advertisement frequency, payment plan and due date, theme colour strings, the signed-in user,
 * and company identity and file paths. Because every member is static, a value set anywhere is
 * seen by all code in the process, and nothing here synchronises access.
 */
using System;
using System.Collections.Generic;

namespace Dto.General
{
    public class ConstantesGlobales
    {
        public static bool SINCRONIZADO_CON_SW_SELBEZA { get; set; } = false;
        public static string RUC_EMPRESA { get; set; } = string.Empty;
        public static bool ES_DEMO { get; set; } = true;
        public static int DIAS_DISPONIBLES_LICENCIA_PRUEBA { get; set; } = 0;
        public static int VECES_PUBLICIDAD_X_DIA { get; set; } = 2880;
        public static double MINUTOS_INTERVALO_EJECUCION_PUBLICIDAD { get; set; } = 1d;
        public static string MENSAJE_OBLIGACION { get; set; } = String.Empty;
        public static long LIMITE_COMPROBANTES { get; set; } = 0L;
        public static string PLAN_PAGO { get; set; } = "MENSUAL";
        /// <summary>
        /// Defaults to the 20th of the current month, read from the clock once when the type is
        /// first initialised; it does not roll forward if the month changes afterwards.
        /// </summary>
        public static DateTime FECHA_PAGO { get; set; } = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 20);
        public static bool PAGADO { get; set; } = true;
        /// <summary>
        /// Today's date with the time part removed, fixed at type initialisation.
        /// </summary>
        public static DateTime FECHA_ACTUAL { get; set; } = DateTime.Now.Date;
        public static bool FINALIZAR_SISTEMA { get; set; } = false;

        /// <summary>
        /// The colour and user strings have no initialiser, so they stay null until assigned.
        /// </summary>
        public static string COLOR_FONDO_FORM { get; set; }
        public static string COLOR_FONDO_TAB_PAGE { get; set; }
        public static string COLOR_FONDO_PANEL { get; set; }
        public static string COLOR_FONDO_DATAGRIDVIEW { get; set; }
        public static string COLOR_BASE_FILA_DGV { get; set; }
        public static string COLOR_ALTERNO_FILA_DGV { get; set; }
        public static string USUARIO_AUTENTICADO { get; set; }

        /// <summary>
        /// A public field rather than a property, so the list itself can be replaced; it starts
        /// empty, not null.
        /// </summary>
        public static List<GenericoDto> LISTA_PUBLICIDAD = new List<GenericoDto>();


        public static long ID_PAIS { get; set; }
        public static int ID_EMPRESA { get; set; }
        public static string RAZON_SOCIAL_EMPRESA { get; set; }
        public static string NOMBRE_COMERCIAL_EMPRESA { get; set; }
        public static string RUTA_CERTIFICADO_ELECTRONICO { get; set; }
        public static string RUTA_COMPROBANTE_ELECTRONICO { get; set; }
    }
}
