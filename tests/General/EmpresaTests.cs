/*
 * Checks the company-side controllers: companies, establishments, emission points, mail accounts
 * and payment details. Each test that needs a company starts from a new one made by Datos.empresa,
 * so its counts stay clear of other tests' rows. A pattern recurs: a controller loads a row with
 * obtenerPorId, the test edits the returned object, and persistir on that same controller saves
 * it. This shows the controller keeps the loaded entity as its current one. Soft deletes through
 * borrado are checked by showing that the row drops out of lookups and lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controlador.General;
using Controlador.Negocio;
using Modelo;
using Xunit;

namespace Tests.General
{
    /// <summary>Companies, their establishments, emission points, mail accounts and payment details.</summary>
    [Collection("BaseDatos")]
    public class EmpresaTests
    {
        public EmpresaTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
        }

        [Fact]
        public void empresa_nueva_editada_buscada_y_listada()
        {
            gen_empresa nueva = Datos.empresa();
            Assert.NotEqual(0, nueva.id_empresa);
            var controlador = new EmpresaControlador();
            // Editing the returned entity and calling persistir on the same instance saves the
            // change; a fresh controller then reads it back.
            controlador.obtenerPorId(nueva.id_empresa).telefono = "022222222";
            Assert.True(controlador.persistir(), controlador.mensaje);
            Assert.Equal("022222222", new EmpresaControlador().obtenerPorId(nueva.id_empresa).telefono);

            // The search ignores case and looks in the RUC, trade name and legal name.
            Assert.Equal(nueva.id_empresa, new EmpresaControlador().listarPorFiltro(nueva.nombre_comercial.ToLowerInvariant()).Single().id_empresa);
            // A six-character slice from the middle of the identification number still matches, so
            // the filter matches substrings, not only prefixes.
            Assert.Equal(nueva.id_empresa, new EmpresaControlador().listarPorFiltro(nueva.numero_identificacion.Substring(2, 6)).Single().id_empresa);
            var todas = new EmpresaControlador().listarTodo();
            Assert.Contains(todas, a => a.id_empresa == 1);
            // An empty filter returns as many rows as the full list.
            Assert.Equal(todas.Count, new EmpresaControlador().listarPorFiltro("").Count);

            gen_empresa primera = new EmpresaControlador().obtenerPrimerRegistro();
            // The first record comes back with its geographic division loaded.
            Assert.NotNull(primera.gen_division_geografica);
            // An id that does not exist gives null rather than an exception.
            Assert.Null(new EmpresaControlador().obtenerPorId(-1));
        }

        [Fact]
        public void empresa_borrada_no_se_lista_y_fallo_se_informa()
        {
            gen_empresa nueva = Datos.empresa();
            var controlador = new EmpresaControlador();
            // A soft delete: after saving borrado, the lookup by id, the filter and the full list
            // all leave the company out.
            controlador.obtenerPorId(nueva.id_empresa).borrado = true;
            Assert.True(controlador.persistir(), controlador.mensaje);
            Assert.Null(new EmpresaControlador().obtenerPorId(nueva.id_empresa));
            Assert.Empty(new EmpresaControlador().listarPorFiltro(nueva.nombre_comercial));
            Assert.DoesNotContain(new EmpresaControlador().listarTodo(), a => a.id_empresa == nueva.id_empresa);

            // A company whose catalog choices do not exist is refused by the database.
            var mala = new EmpresaControlador { genEmpresa = new gen_empresa { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_personeria = -1 } };
            // persistir reports the database refusal by returning false and filling mensaje, not
            // by throwing.
            Assert.False(mala.persistir());
            Assert.False(string.IsNullOrEmpty(mala.mensaje));
        }

        [Fact]
        public void establecimientos_y_puntos_de_emision_de_la_empresa()
        {
            gen_empresa nueva = Datos.empresa();
            var establecimiento = new EstablecimientoControlador();
            // Datos.empresa made exactly one establishment, so Single holds.
            gen_establecimiento matriz = establecimiento.listarPorIdEmpresa(nueva.id_empresa).Single();
            // obtenerPorId on the same controller returns the instance the list already loaded, so
            // editing matriz and then calling persistir saves the address.
            Assert.Same(matriz, establecimiento.obtenerPorId((int)matriz.id_establecimiento));
            matriz.direccion = "AV. AMAZONAS";
            Assert.True(establecimiento.persistir(), establecimiento.mensaje);
            Assert.Equal("AV. AMAZONAS", new EstablecimientoControlador().obtenerPorId((int)matriz.id_establecimiento).direccion);
            Assert.Empty(new EstablecimientoControlador().listarPorIdEmpresa(-1));

            var punto = new PuntoEmisionControlador();
            // The company's only emission point, reached through its establishment.
            gen_punto_emision caja = punto.obtenerPorIdEmpresa(nueva.id_empresa);
            Assert.Equal(matriz.id_establecimiento, caja.id_establecimiento);
            Assert.Same(caja, punto.obtenerPorId((int)caja.id_punto_emision));
            punto.genPuntoEmision = new gen_punto_emision { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_establecimiento = matriz.id_establecimiento, nemonico = "CAJA2", nombre = "Caja Dos", codigo_sri = "002" };
            Assert.True(punto.persistir(), punto.mensaje);
            // A point saved already marked deleted, to show that the listing below leaves it out.
            punto.genPuntoEmision = new gen_punto_emision { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_establecimiento = matriz.id_establecimiento, nemonico = "CAJA3", nombre = "Caja Tres", codigo_sri = "003", borrado = true };
            Assert.True(punto.persistir(), punto.mensaje);
            // CAJA1 from Datos plus CAJA2 gives 2; the deleted CAJA3 is not counted, and a null
            // filter lists every point.
            Assert.Equal(2, new PuntoEmisionControlador().listarPorIdEstablecimientoPorFiltro((int)matriz.id_establecimiento, null).Count);
            // The filter looks in the mnemonic, SRI code and name, ignoring case.
            Assert.Equal("CAJA2", new PuntoEmisionControlador().listarPorIdEstablecimientoPorFiltro((int)matriz.id_establecimiento, "002").Single().nemonico);
            // "caja dos" finds the name "Caja Dos" whatever the case.
            Assert.Equal("CAJA2", new PuntoEmisionControlador().listarPorIdEstablecimientoPorFiltro((int)matriz.id_establecimiento, "caja dos").Single().nemonico);
            Assert.Null(new PuntoEmisionControlador().obtenerPorIdEmpresa(-1));
        }

        [Fact]
        public void cuentas_de_correo_de_la_empresa()
        {
            gen_empresa nueva = Datos.empresa();
            // Nothing is sent here, so the server name only has to be stored.
            var correo = new ClienteCorreoControlador { genClienteEmail = Datos.cuentaCorreo(nueva.id_empresa, "smtp.gmail.com", 587, "ventas@ejemplo.example") };
            Assert.True(correo.persistir(), correo.mensaje);
            // persistir writes the generated id back into the entity, which is then reused for the
            // lookups.
            long id = correo.genClienteEmail.id_cliente_email;
            correo.obtenerPorId((int)id).puerto = "465";
            Assert.True(correo.persistir(), correo.mensaje);
            Assert.Equal("465", new ClienteCorreoControlador().obtenerPorId((int)id).puerto);

            var masivo = new ClienteCorreoControlador();
            // Saves both accounts in one call; together with the first one, that makes 3.
            Assert.True(masivo.persistirMasivamente(new List<gen_cliente_email> {
                Datos.cuentaCorreo(nueva.id_empresa, "smtp.office365.com", 587, "a@ejemplo.example"),
                Datos.cuentaCorreo(nueva.id_empresa, "smtp.mail.yahoo.com", 587, "b@ejemplo.example") }), masivo.mensaje);
            Assert.Equal(3, new ClienteCorreoControlador().listarPorIdEmpresa(nueva.id_empresa).Count);

            // One bad row in the batch saves none of them.
            var fallido = new ClienteCorreoControlador();
            // The second row belongs to company -1, which the database refuses; the count staying
            // at 3 shows the valid first row was not kept either.
            Assert.False(fallido.persistirMasivamente(new List<gen_cliente_email> {
                Datos.cuentaCorreo(nueva.id_empresa, "smtp.gmail.com", 587, "c@ejemplo.example"), Datos.cuentaCorreo(-1, "smtp.gmail.com", 587, "d@ejemplo.example") }));
            Assert.False(string.IsNullOrEmpty(fallido.mensaje));
            Assert.Equal(3, new ClienteCorreoControlador().listarPorIdEmpresa(nueva.id_empresa).Count);

            // A deleted account is neither found nor listed.
            var borrar = new ClienteCorreoControlador();
            borrar.obtenerPorId((int)id).borrado = true;
            Assert.True(borrar.persistir(), borrar.mensaje);
            Assert.Null(new ClienteCorreoControlador().obtenerPorId((int)id));
            // The deleted account no longer counts, leaving the two saved in bulk.
            Assert.Equal(2, new ClienteCorreoControlador().listarPorIdEmpresa(nueva.id_empresa).Count);
        }

        [Fact]
        public void detalle_de_pago_de_una_transaccion()
        {
            var transaccion = new TransaccionControlador();
            // A transaction of type code "200" for company 1, in the open state, with a unique
            // number.
            transaccion.invTransaccion = new inv_transaccion
            {
                fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_transaccion = new TipoTransaccionControlador().obtenerPorCodigo("200").id_tipo_transaccion,
                id_empresa = 1, fecha_transaccion = DateTime.Now, id_estado = Datos.catalogo("ESTDOC", "ABI"), numero_transaccion = Datos.unico()
            };
            Assert.True(transaccion.persistir(), transaccion.mensaje);
            long idTransaccion = transaccion.invTransaccion.id_transaccion;

            var pago = new DetallePagoControlador();
            // Payment method ids 1 and 3 must exist in the seed data; the assertions below show
            // the names they list under.
            pago.genDetallePago = new gen_detalle_pago { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_transaccion_inv = idTransaccion, id_forma_pago_empresa = 1, valor_pago = 12.5m, fecha_efectivizacion = DateTime.Now };
            Assert.True(pago.persistir(), pago.mensaje);
            long idPago = pago.genDetallePago.id_detalle_pago;
            // The amount goes from 12.5 to 15.25, and the list must show the edited value.
            pago.obtenerPorId(idPago).valor_pago = 15.25m;
            Assert.True(pago.persistir(), pago.mensaje);
            var otro = new DetallePagoControlador();
            otro.genDetallePago = new gen_detalle_pago { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_transaccion_inv = idTransaccion, id_forma_pago_empresa = 3, valor_pago = 4.75m, fecha_efectivizacion = DateTime.Now };
            Assert.True(otro.persistir(), otro.mensaje);
            // A payment without transaction is not listed under any.
            var suelto = new DetallePagoControlador();
            // With no id_transaccion_inv this payment belongs to no transaction and must not show
            // up in the list below.
            suelto.genDetallePago = new gen_detalle_pago { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_forma_pago_empresa = 1, valor_pago = 1m, fecha_efectivizacion = DateTime.Now };
            Assert.True(suelto.persistir(), suelto.mensaje);

            // Ordering by ID puts the first payment first, so names and amounts can be compared in
            // order.
            var lista = new DetallePagoControlador().listarPorIdTransaccionInventario(idTransaccion).OrderBy(a => a.ID).ToList();
            Assert.Equal(new[] { "EFECTIVO", "TARJETA DE CRÉDITO" }, lista.Select(a => a.Forma_Pago));
            Assert.Equal(new[] { 15.25m, 4.75m }, lista.Select(a => a.Valor));
            Assert.Equal(idPago, lista[0].ID);
            Assert.Empty(new DetallePagoControlador().listarPorIdTransaccionInventario(-1));
        }
    }
}
