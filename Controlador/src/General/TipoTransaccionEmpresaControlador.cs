/*
 * Creates, for one company, a gen_tipo_transaccion_empresa row for each active transaction type it
 * doesn't have yet. This is done with a single SQL statement run through AccesoDatos.
 */
using Dto.General;
using Modelo;
using System;
using System.Linq;
using System.Text;

namespace Controlador.General
{
    public class TipoTransaccionEmpresaControlador
    {
        INIT dbContext = new INIT();
        
        public TipoTransaccionEmpresaControlador() // constructor vacio
        {
        }

        #region consultaSQL
        public bool generarPorIdEmpresa(long idEmpresa)
        {
            // Null becomes empty, and each apostrophe is doubled so the user name stays inside its
            // SQL string literal.
            string usuario = (ConstantesGlobales.USUARIO_AUTENTICADO ?? string.Empty).Replace("'", "''");
            StringBuilder qry = new StringBuilder();
            qry.Append("INSERT INTO gen_tipo_transaccion_empresa(usuario_crea, usuario_actualiza, fecha_crea, fecha_actualiza");
            qry.Append(", borrado, id_tipo_transaccion, id_empresa, es_contabilizable, campos_cabecera_visible, campos_cabecera_editable");
            qry.Append(", campos_cabecera_obligatorios, campos_detalle_visible, campos_detalle_editable, campos_detalle_obligatorios)");
            qry.Append(" SELECT '" + usuario + "', '" + usuario + "'");
            // New rows are not contabilizable and start with empty visible, editable and required
            // field lists for header and detail.
            qry.Append(", GETDATE(), GETDATE(), 0, tt.id_tipo_transaccion, "+ idEmpresa.ToString() +", 0, '', '', '', '', '', ''");
            // Types the company already has as a non-deleted row are skipped, so running it again
            // inserts only the missing ones.
            qry.Append(" FROM gen_tipo_transaccion tt WHERE tt.borrado = 0 AND NOT EXISTS(SELECT '' FROM gen_tipo_transaccion_empresa tte");
            qry.Append(" WHERE tte.borrado = 0 AND tt.id_tipo_transaccion = tte.id_tipo_transaccion AND tte.id_empresa = " + idEmpresa.ToString() + ");");
            qry.Append(" SELECT 'OK' MENSAJE");

            AccesoDatos acceso = new AccesoDatos();
            acceso.ejecutarQry(qry.ToString());
            // Returns true once the statement has been sent, without checking its result.
            return true;
        }
        #endregion
    }
}
