using Modelo;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.Negocio
{
    public class DetalleTransaccionControlador
    {
        INIT init = new INIT();

        public DetalleTransaccionControlador()
        {

        }

        /// <summary>
        /// Returns the non-deleted detail lines of a transaction in the order they were saved; the
        /// related rows are read through the lines' navigations.
        /// </summary>
        public List<inv_detalle_transaccion> listarTodosCamposPorIdTransaccion(long idTransaccion)
        {
            return init.inv_detalle_transaccion.Where(a => a.borrado.Equals(false) && a.id_transaccion.Equals(idTransaccion)).OrderBy(a => a.id_detalle_transaccion).ToList();
        }
    }
}
