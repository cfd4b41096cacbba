#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using Modelo;
using Dto.General;

namespace Controlador.Negocio
{
    /// <summary>
    /// Clase para gestionar la información dependiente de la tabla de TransaccionControlador
    /// </summary>
    public class TransaccionControlador
    {
        /// <summary>
        /// The current entity: obtenerPorId replaces it, and persistir saves it.
        /// </summary>
        public Modelo.inv_transaccion invTransaccion;
        public string mensaje { get; set; }
        /// <summary>
        /// One context lives for the controller's lifetime, so entities loaded through obtenerPorId
        /// stay tracked. persistir saves any edits to them without calling Add.
        /// </summary>
        private INIT dbContexto = new INIT();

        /// <summary>
        /// Constructor de la clase TransaccionControlador
        /// </summary>
        public TransaccionControlador()
        {
            invTransaccion = new inv_transaccion();
        }
        /// <summary>
        /// Método para guardar/editar la transacción
        /// </summary>
        /// <returns>de cualquier tipo</returns>
        public bool persistir()
        {
            bool respuesta;
            try
            {
                if (invTransaccion != null)
                {
                    // Id 0 marks a new entity, so it is added. Any other id relies on the context
                    // already tracking it, because an untracked edited entity is not saved.
                    if (invTransaccion.id_transaccion.Equals(0))
                    {
                        dbContexto.inv_transaccion.Add(invTransaccion);
                    }
                }
                // SaveChanges runs even when invTransaccion is null, and then saves whatever else
                // the context is tracking.
                dbContexto.SaveChanges();
                respuesta = true;
            }
            catch (Exception ex)
            {
                // On failure the message is kept in mensaje and false is returned. The entities it
                // failed to add leave the context, so a later save does not retry them; an entity
                // still with id 0 is added again by the next persistir.
                mensaje = ex.Message;
                foreach (var entrada in dbContexto.ChangeTracker.Entries().Where(a => a.State == EntityState.Added).ToList()) entrada.State = EntityState.Detached;
                respuesta = false;
            }
            return respuesta;
        }
        /// <summary>
        /// Método para guardar/editar la transacción masivamente
        /// </summary>
        /// <returns>de cualquier tipo</returns>
        public bool persistirMasivamente(List<inv_transaccion> listaInvTransaccion)
        {
            bool respuesta;
            try
            {
                // Every item in the list is added as new and saved in a single SaveChanges call. A
                // failure therefore saves none of them.
                dbContexto.inv_transaccion.AddRange(listaInvTransaccion);
                dbContexto.SaveChanges();
                respuesta = true;
            }
            catch (Exception ex)
            {
                mensaje = ex.Message;
                foreach (var entrada in dbContexto.ChangeTracker.Entries().Where(a => a.State == EntityState.Added).ToList()) entrada.State = EntityState.Detached;
                respuesta = false;
            }
            return respuesta;
        }
        /// <summary>
        /// Método para obtener por id de la transacción
        /// </summary>
        /// <param name="id"></param>
        /// <returns>Lista de datos con la consulta de TransaccionControlador</returns>
        public Modelo.inv_transaccion obtenerPorId(long id)
        {
            // Overwrites invTransaccion. When nothing matches, it becomes null, and a following
            // persistir only saves other tracked changes.
            invTransaccion = dbContexto.inv_transaccion.FirstOrDefault(item => item.borrado.Equals(false) && item.id_transaccion.Equals(id));
            return invTransaccion;
        }
        /// <summary>
        /// Método para listar todo de la transacción
        /// </summary>
        /// <returns>Lista de datos con la consulta de TransaccionControlador</returns>
        public List<inv_transaccion> listarTodo()
        {
            // Returns only non-deleted transactions of the company in
            // ConstantesGlobales.ID_EMPRESA.
            return dbContexto.inv_transaccion.Where(item => item.borrado.Equals(false) && item.id_empresa.Equals(ConstantesGlobales.ID_EMPRESA)).ToList();
        }
        /// <summary>
        /// Método para listar por el código de transacción, fechas desde y hasta, por el filtro
        /// </summary>
        /// <param name="codigoTransaccion"></param>
        /// <param name="fechaDesde"></param>
        /// <param name="fechaHasta"></param>
        /// <param name="filtro"></param>
        /// <returns>Tabla con el/los resultados de la búsqueda</returns>
        public System.Data.DataTable listarPorCodigoTransaccionPorRangoFechasPorFiltro(string codigoTransaccion, DateTime fechaDesde, DateTime fechaHasta, string filtro)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(" SET DATEFORMAT dmy;");
            // Only the date part is kept; @fechaHasta is the midnight after that day, so
            // transactions at any time of the fechaHasta day are inside the range.
            strBuilder.Append(" DECLARE @fechaDesde DATETIME2 = '" + fechaDesde.ToString("yyyy-MM-dd") + "'");
            strBuilder.Append(" DECLARE @fechaHasta DATETIME2 = '" + fechaHasta.AddDays(1).ToString("yyyy-MM-dd") + "'");
            strBuilder.Append(" SELECT");
            strBuilder.Append(" a.id_transaccion ID, a.numero_transaccion DOCUMENTO, a.codigo_establecimiento_sri + '-' + a.codigo_punto_emision_sri + '-' + a.secuencia_sri FACTURA");
            strBuilder.Append(" , a.fecha_transaccion FECHA, a.numero_identificacion IDENTIFICACIÓN, a.nombre_comercial[NOMBRE COMERCIAL], a.razon_social[RAZÓN SOCIAL]");
            strBuilder.Append(" , ec.nombre[ESTADO COMPROBANTE]");
            strBuilder.Append(" , ROUND(SUM(b.valor_total), 2) TOTAL");
            strBuilder.Append(" , CONVERT(BIT, CASE WHEN e.nemonico = 'ABI' THEN 0 ELSE 1 END)  CERRADO");
            strBuilder.Append(" FROM gen_tipo_transaccion tt INNER JOIN inv_transaccion a ON tt.id_tipo_transaccion = a.id_tipo_transaccion");
            strBuilder.Append(" INNER JOIN gen_catalogo_general e ON a.id_estado = e.id_catalogo_general");
            // Deleted lines are left out in the join itself, so a transaction with no live lines
            // is still listed.
            strBuilder.Append(" LEFT JOIN inv_detalle_transaccion b ON a.id_transaccion = b.id_transaccion AND b.borrado = 0");
            // The status comes from the authorisation row, if one exists. Without one, ESTADO
            // COMPROBANTE is NULL and the transaction is still listed.
            strBuilder.Append(" LEFT JOIN(ce_autorizacion r INNER JOIN gen_catalogo_general ec ON r.id_estado_comprobante = ec.id_catalogo_general)");
            strBuilder.Append(" ON a.id_tipo_transaccion = r.id_tipo_transaccion AND r.id_referencia = a.id_transaccion");
            // Quotes are doubled so the code stays inside its literal, and a null code becomes an
            // empty string.
            strBuilder.Append(" WHERE tt.codigo = '" + (codigoTransaccion ?? string.Empty).Replace("'", "''") + "' AND");
            strBuilder.Append(" a.borrado = 0");
            strBuilder.Append(" AND a.fecha_transaccion >= @fechaDesde AND a.fecha_transaccion < @fechaHasta");
            // A null or empty filter adds no condition, so every transaction of the type within
            // the range is listed.
            if (!string.IsNullOrEmpty(filtro))
            {
                // Doubling quotes keeps the text inside the LIKE literal. The characters %, _ and
                // [ still act as LIKE wildcards.
                string filtroSeguro = filtro.Replace("'", "''");
                strBuilder.Append(" AND (");
                strBuilder.Append(" a.numero_transaccion LIKE '%" + filtroSeguro + "%'");
                strBuilder.Append(" OR a.secuencia_sri LIKE '%" + filtroSeguro + "%'");
                strBuilder.Append(" OR a.numero_identificacion LIKE '%" + filtroSeguro + "%'");
                strBuilder.Append(" OR a.nombre_comercial LIKE '%" + filtroSeguro + "%'");
                strBuilder.Append(" OR a.razon_social LIKE '%" + filtroSeguro + "%'");
                strBuilder.Append(" )");
            }
            strBuilder.Append(" GROUP BY a.id_transaccion, a.numero_transaccion, a.codigo_establecimiento_sri, a.codigo_punto_emision_sri, a.secuencia_sri");
            strBuilder.Append(" , a.fecha_transaccion, a.numero_identificacion, a.nombre_comercial, a.razon_social, e.nemonico, ec.nombre");
            strBuilder.Append(" ORDER BY a.id_transaccion");
            AccesoDatos objAccesoDatos = new AccesoDatos();
            return objAccesoDatos.ejecutarQry(strBuilder.ToString()).Tables[0];
        }
        /// <summary>
        /// Método que cuenta los comprobantes electrónicos emitidos en el periodo del plan de pago
        /// </summary>
        /// <returns>Cantidad de comprobantes electrónicos emitidos</returns>
        public long contarTransaccionesELectronicas()
        {
            var fechaHasta = ConstantesGlobales.FECHA_PAGO;
            // Any plan other than "MENSUAL" counts back one year. The window is inclusive at both
            // ends, so a document exactly at fechaDesde is counted.
            var fechaDesde = ConstantesGlobales.PLAN_PAGO.Equals("MENSUAL") ? fechaHasta.AddMonths(-1) : fechaHasta.AddYears(-1);
            // These are the four electronic document codes that the receipt query titles.
            var listaCodigosTransaccion = new List<string> { "200", "202", "204", "111" };
            return dbContexto.inv_transaccion.Count(a => a.id_empresa.Equals(ConstantesGlobales.ID_EMPRESA) &&
                                                    listaCodigosTransaccion.Contains(a.gen_tipo_transaccion.codigo) &&
                                                a.fecha_transaccion >= fechaDesde && a.fecha_transaccion <= fechaHasta);
        }
    }
}
