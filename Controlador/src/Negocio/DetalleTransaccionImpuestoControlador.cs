/*
 * Loads the tax rows of a transaction's detail lines, reaching the transaction through each tax
 * row's inv_detalle_transaccion.
 */
using Modelo;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.Negocio
{
    public class DetalleTransaccionImpuestoControlador
    {
        INIT init = new INIT();

        public DetalleTransaccionImpuestoControlador()
        {

        }


        public List<inv_detalle_transaccion_impuesto> listarPorIdTransaccion(long idTransaccion)
        {
            // A tax row is returned only when neither it nor its detail line is marked deleted. An
            // unknown id yields an empty list.
            return init.inv_detalle_transaccion_impuesto.Where(a =>
            a.borrado.Equals(false) && a.inv_detalle_transaccion.borrado.Equals(false) &&
                a.inv_detalle_transaccion.id_transaccion.Equals(idTransaccion)).ToList();
        }



    }
}
