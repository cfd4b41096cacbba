/*
 * Reads transaction types through an INIT context, skipping rows whose borrado flag is set, and
 * keeps each lookup's result in the public field as well as returning it.
 */
using System;
using System.Linq;
using Modelo;

namespace Controlador.General
{
    /// <summary>
    /// Looks up live transaction types; both lookups return null when nothing matches.
    /// </summary>
    public class TipoTransaccionControlador
    {
        /// <summary>
        /// Every lookup overwrites this field, with null when nothing matches, so it always holds
        /// the latest result.
        /// </summary>
        public gen_tipo_transaccion genTipoTransaccion; //inicialización de objetos de modelo para index
        /// <summary>
        /// One context per controller instance, shared by both lookups.
        /// </summary>
        INIT dbContext = new INIT();
        public TipoTransaccionControlador() // constructor vacio
        {
            genTipoTransaccion = new gen_tipo_transaccion();
        }

        #region obtener
        public gen_tipo_transaccion obtenerPorId(int id)
        {
            genTipoTransaccion = dbContext.gen_tipo_transaccion.FirstOrDefault(a => a.borrado == false && a.id_tipo_transaccion.Equals(id));
            return genTipoTransaccion;
        }

        public gen_tipo_transaccion obtenerPorCodigo(string codigo)
        {
            genTipoTransaccion = dbContext.gen_tipo_transaccion.FirstOrDefault(a => a.borrado == false && a.codigo.Equals(codigo));
            return genTipoTransaccion;
        }
        #endregion
    }
}
