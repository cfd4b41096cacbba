/*
 * Keeps per-company document number sequences. generarPorIdEmpresa bulk-inserts a sequence row for
 * each company transaction type that lacks one. generarProximoNumeroDocumento increments the
 * matching row's counter through the shared context and returns it zero-padded.
 */
using System;
using System.Linq;
using System.Text;
using Modelo;

namespace Controlador.General
{
    public class SecuenciaSistemaControlador
    {
        public gen_secuencia_sistema genSecuenciaSistema; //inicialización de objetos de modelo para index
        INIT dbContext = new INIT();
        public SecuenciaSistemaControlador() // constructor vacio
        {
            genSecuenciaSistema = new gen_secuencia_sistema();
        }

        public bool generarPorIdEmpresa(long idEmpresa)
        {
            StringBuilder qry = new StringBuilder();
            qry.Append("INSERT INTO gen_secuencia_sistema (usuario_crea, usuario_actualiza, fecha_crea, fecha_actualiza");
            qry.Append(" , borrado, id_tipo_transaccion_empresa, longitud_numero, prefijo_numero, sufijo_numero, numero_actual)");
            // New rows start at counter 0 with length 10, and the transaction type's code as
            // prefix.
            qry.Append(" SELECT '', '', GETDATE(), GETDATE(), 0, tte.id_tipo_transaccion_empresa, 10, tt.codigo, '', 0");
            qry.Append(" FROM gen_tipo_transaccion tt INNER JOIN gen_tipo_transaccion_empresa tte ON tt.id_tipo_transaccion = tte.id_tipo_transaccion");
            qry.Append(" WHERE tt.borrado = 0 AND tte.id_empresa = " + idEmpresa.ToString());
            // NOT EXISTS makes repeat calls insert only the missing sequences, so running it twice
            // adds no duplicates.
            qry.Append(" AND NOT EXISTS(SELECT '' FROM gen_secuencia_sistema ss WHERE ss.borrado = 0 AND ss.id_tipo_transaccion_empresa = tte.id_tipo_transaccion_empresa);");
            qry.Append(" SELECT 'OK' MENSAJE");

            AccesoDatos acceso = new AccesoDatos();
            acceso.ejecutarQry(qry.ToString());
            // Returns true after the call, without looking at any result from ejecutarQry.
            return true;
        }

        #region consultas
        public string generarProximoNumeroDocumento(int idEmpresa, int idTipoTransaccion)
        {
            string numeroGenerado = "";

            genSecuenciaSistema = dbContext.gen_secuencia_sistema.FirstOrDefault(a => a.borrado == false &&
                a.gen_tipo_transaccion_empresa.id_empresa.Equals(idEmpresa) &&
                a.gen_tipo_transaccion_empresa.id_tipo_transaccion.Equals(idTipoTransaccion));

            if (genSecuenciaSistema != null)
            {
                // Both branches yield numero_actual + 1; a counter at 0 becomes 1.
                if (genSecuenciaSistema.numero_actual.Equals(0))
                    genSecuenciaSistema.numero_actual = 1;
                else
                    genSecuenciaSistema.numero_actual = genSecuenciaSistema.numero_actual + 1;
                try
                {
                    dbContext.SaveChanges();
                    // Example: counter 42 with longitud_numero 10 gives "0000000042". A number
                    // longer than the length is returned unpadded.
                    numeroGenerado = genSecuenciaSistema.numero_actual.ToString().PadLeft(genSecuenciaSistema.longitud_numero, '0');
                }
                catch { }
            }

            return numeroGenerado;
        }
        #endregion
    }
}
