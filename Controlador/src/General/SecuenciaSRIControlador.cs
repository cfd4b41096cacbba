/*
 * Keeps document number sequences keyed by company transaction type and emission point.
 * generarPorIdEmpresa creates the missing sequence rows in bulk with raw SQL.
 * generarProximoNumeroDocumento then increments one row and returns the number padded with zeros.
 * Sequence rows must exist before numbers are requested, because a missing row yields an empty
 * string.
 */
using Modelo;
using System;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Controlador.General
{
    public class SecuenciaSRIControlador
    {
        public gen_secuencia_sri genSecuenciaSRI;
        INIT dbContext = new INIT();

        public SecuenciaSRIControlador()
        {
            genSecuenciaSRI = new gen_secuencia_sri();
        }

        /// <summary>
        /// Pairs each non-deleted transaction type of the company whose module code is INV and that
        /// has an electronic voucher code with each non-deleted emission point of the company's
        /// non-deleted establishments. It inserts one row per pair with length 9, empty prefix and
        /// suffix, and counter 0. NOT EXISTS skips pairs that already have a row, so repeated calls
        /// add only new pairs. It returns true whenever ejecutarQry returns normally.
        /// </summary>
        public bool generarPorIdEmpresa(long idEmpresa)
        {
            StringBuilder cadenaSql = new StringBuilder();
            cadenaSql.Append("INSERT INTO gen_secuencia_sri(");
            cadenaSql.Append(" usuario_crea, usuario_actualiza, fecha_crea, fecha_actualiza, borrado, id_tipo_transaccion_empresa,");
            cadenaSql.Append(" id_punto_emision, longitud_numero, prefijo_numero, sufijo_numero, numero_actual");
            cadenaSql.Append(" )");
            cadenaSql.Append(" SELECT '','', GETDATE(), GETDATE(), 0, tte.id_tipo_transaccion_empresa, pe.id_punto_emision");
            cadenaSql.Append(" , 9, '', '', 0");
            cadenaSql.Append(" FROM gen_tipo_transaccion_empresa tte INNER JOIN gen_tipo_transaccion tt ON tte.id_tipo_transaccion = tt.id_tipo_transaccion");
            cadenaSql.Append(" INNER JOIN gen_catalogo_general m ON tt.id_modulo = m.id_catalogo_general");
            // The comma joins both sides without a condition, which is what produces one row for
            // every type and point pair.
            cadenaSql.Append(" , gen_punto_emision pe INNER JOIN gen_establecimiento e ON pe.id_establecimiento = e.id_establecimiento");
            cadenaSql.Append(" WHERE tte.id_empresa = " + idEmpresa.ToString() + " AND e.id_empresa = " + idEmpresa.ToString() + " AND tte.borrado = 0 AND pe.borrado = 0 AND e.borrado = 0 AND m.nemonico = 'INV'");
            cadenaSql.Append(" AND ISNULL(tt.codigo_comprobante_electronico_sri, '') <> ''");
            cadenaSql.Append(" AND NOT EXISTS(SELECT '' FROM gen_secuencia_sri ss WHERE ss.id_tipo_transaccion_empresa = tte.id_tipo_transaccion_empresa");
            cadenaSql.Append(" AND ss.id_punto_emision = pe.id_punto_emision)");
            cadenaSql.Append(" SELECT 'OK' MENSAJE");

            AccesoDatos ad = new AccesoDatos();
            ad.ejecutarQry(cadenaSql.ToString());

            return true;
        }

        public string generarProximoNumeroDocumento(int idEmpresa, int idTipoTransaccion, long idPuntoEmision)
        {
            string cadenaDevolver = "";
            genSecuenciaSRI = dbContext.gen_secuencia_sri.Where(a => !a.borrado && a.gen_tipo_transaccion_empresa.id_empresa.Equals(idEmpresa) && a.gen_tipo_transaccion_empresa.id_tipo_transaccion.Equals(idTipoTransaccion) && a.id_punto_emision.Equals(idPuntoEmision)).FirstOrDefault();
            if (null != genSecuenciaSRI)
            {
                // A counter of 0 becomes 1 and any other value grows by one. For example, 41
                // becomes 42 and, with longitud_numero 9, is returned as 000000042.
                if (genSecuenciaSRI.numero_actual.Equals(0))
                    genSecuenciaSRI.numero_actual = 1;
                else
                    genSecuenciaSRI.numero_actual = genSecuenciaSRI.numero_actual + 1;
                try
                {
                    // The padded number is built only after the save succeeds; if SaveChanges
                    // throws, the empty string is returned.
                    dbContext.SaveChanges();
                    cadenaDevolver = genSecuenciaSRI.numero_actual.ToString().PadLeft(genSecuenciaSRI.longitud_numero, '0');
                }
                catch
                {
                }
            }
            return cadenaDevolver;
        }
    }
}
