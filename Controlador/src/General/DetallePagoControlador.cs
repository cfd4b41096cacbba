/*
 * Records payment details and lists them for an inventory transaction. persistir saves the
 * genDetallePago field, adding it when its id is 0, and obtenerPorId loads a row into that same
 * field so it can be edited and saved again. The listing projects rows into DetallePagoDto, taking
 * the payment method name through two navigation steps.
 */
using Dto.General;
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.General
{
    public class DetallePagoControlador
    {
        public gen_detalle_pago genDetallePago;
        public string mensaje { get; set; }
        INIT dbContext = new INIT();

        public DetallePagoControlador()
        {
            genDetallePago = new gen_detalle_pago();
        }

        public bool persistir()
        {
            bool exito = true;
            try
            {
                if (null != genDetallePago)
                {
                    if (genDetallePago.id_detalle_pago.Equals(0))
                    {
                        dbContext.gen_detalle_pago.Add(genDetallePago);
                    }
                }
                dbContext.SaveChanges();
            }
            catch (Exception e)
            {
                mensaje = e.Message;
                exito = false;
            }

            return exito;
        }

        public gen_detalle_pago obtenerPorId(long id)
        {
            genDetallePago = dbContext.gen_detalle_pago.Where(a => !a.borrado && a.id_detalle_pago.Equals(id)).FirstOrDefault();
            return genDetallePago;
        }

        public List<DetallePagoDto> listarPorIdTransaccionInventario(long idTransaccion)
        {
            // Rows with no id_transaccion_inv never match, and the projection runs inside the
            // query, so only the three DTO values are read for each row.
            return dbContext.gen_detalle_pago.Where(a => !a.borrado && a.id_transaccion_inv.Value.Equals(idTransaccion)).Select(b => new DetallePagoDto
            {
                ID = b.id_detalle_pago,
                Forma_Pago = b.gen_forma_pago_empresa.gen_forma_pago.nombre,
                Valor = b.valor_pago
            }).ToList();
        }
    }
}
