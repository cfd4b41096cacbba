/*
 * Lists ce_mensaje_error rows whose linked ce_autorizacion matches both a transaction type and a
 * reference id, read through its own INIT context with no borrado filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.Negocio
{
    public class MensajeErrorCEControlador
    {
        private Modelo.INIT dbContext = new Modelo.INIT();
        public MensajeErrorCEControlador()
        {
        }
        public List<Modelo.ce_mensaje_error> listarPorIdTipoTransaccionPorIdReferencia(int idTipoTransaccion, int idReferencia)
        {
            return dbContext.ce_mensaje_error.Where(a => a.ce_autorizacion.id_tipo_transaccion.Equals(idTipoTransaccion) && a.ce_autorizacion.id_referencia.Equals(idReferencia)).ToList();
        }
    }
}
