/*
 * Each test saves sales documents through the Datos helpers or TransaccionControlador on the
 * shared "BaseDatos" database. Each test then reads them back through fresh controllers, so the
 * checks see what was stored. The constructor gives every test its own client and item with unique
 * names. Checks either filter by those names or compare counts taken before and after, so rows
 * left by other tests do not change the outcome. The shared dosLineas set fixes the amounts: line
 * totals 23 and 5, taxes 3 and 0, document total 28.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Controlador.Negocio;
using Dto.General;
using Modelo;
using Xunit;

namespace Tests.Negocio
{
    /// <summary>Sales documents with their lines, taxes and payments; their listing, count, taxes and voucher error messages.</summary>
    [Collection("BaseDatos")]
    public class TransaccionTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so cliente and item are fresh for each test.
        /// </summary>
        readonly gen_tipo_tercero cliente;
        readonly inv_item item;

        public TransaccionTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
            Datos.prepararEmpresa();
            // Datos.unico(6) adds a unique suffix, so listings filtered by this name only find
            // rows made by this test.
            cliente = Datos.crearCliente("CLIENTE TRANSACCIONES " + Datos.unico(6));
            item = Datos.crearItem("TR" + Datos.unico(), "ITEM TRANSACCIONES");
        }

        Datos.Linea[] dosLineas() => new[] { new Datos.Linea { item = item, cantidad = 2, precio = 10m }, new Datos.Linea { item = item, cantidad = 1, precio = 5m, iva = "IVA0" } };

        [Fact]
        public void factura_guardada_con_lineas_impuestos_y_pagos()
        {
            // Passes the "CRR" code and one "EFE" payment of 28, which equals the 23 + 5 of the
            // two lines.
            var factura = Datos.crearTransaccion("200", DateTime.Now, cliente, dosLineas(), "CRR", ("EFE", 28m));
            var leida = new TransaccionControlador().obtenerPorId(factura.id_transaccion);
            Assert.Equal("200", leida.gen_tipo_transaccion.codigo);
            // Lines are ordered by id, so the expected totals follow the order of dosLineas.
            Assert.Equal(new decimal?[] { 23m, 5m }, leida.inv_detalle_transaccion.OrderBy(a => a.id_detalle_transaccion).Select(a => a.valor_total));
            // Every tax row must point to a catalog entry whose parent has the nemonico PRCIVA.
            Assert.All(leida.inv_detalle_transaccion.SelectMany(a => a.inv_detalle_transaccion_impuesto), a => Assert.Equal("PRCIVA", a.gen_catalogo_sri.gen_catalogo_sri_up.nemonico));
            Assert.Equal(28m, leida.gen_detalle_pago.Single().valor_pago);
            Assert.Contains(new TransaccionControlador().listarTodo(), a => a.id_transaccion == factura.id_transaccion);

            // Tax per line, in line order: 3 on the taxed 20, 0 on the IVA0 line.
            Assert.Equal(new decimal?[] { 3m, 0m }, new DetalleTransaccionImpuestoControlador().listarPorIdTransaccion(factura.id_transaccion).OrderBy(a => a.id_detalle_transaccion).Select(a => a.valor_total_impuesto_o_recargo));
            // listarTodosCamposPorIdTransaccion is compared with the sorted ids, so it must return
            // the lines in ascending id order.
            Assert.Equal(leida.inv_detalle_transaccion.Select(a => a.id_detalle_transaccion).OrderBy(a => a), new DetalleTransaccionControlador().listarTodosCamposPorIdTransaccion(factura.id_transaccion).Select(a => a.id_detalle_transaccion));

            // The entity returned by obtenerPorId stays held by that controller, so editing it and
            // calling persistir on the same controller stores the change.
            var editar = new TransaccionControlador();
            editar.obtenerPorId(factura.id_transaccion).razon_social = "RAZON EDITADA";
            Assert.True(editar.persistir(), editar.mensaje);
            Assert.Equal("RAZON EDITADA", new TransaccionControlador().obtenerPorId(factura.id_transaccion).razon_social);
        }

        [Fact]
        public void transacciones_guardadas_masivamente()
        {
            var lista = new List<inv_transaccion> { Datos.transaccion("200", DateTime.Now, cliente, dosLineas()), Datos.transaccion("202", DateTime.Now, cliente, dosLineas()) };
            var controlador = new TransaccionControlador();
            Assert.True(controlador.persistirMasivamente(lista), controlador.mensaje);
            var todas = new TransaccionControlador().listarTodo();
            Assert.All(lista, a => Assert.Contains(todas, b => b.id_transaccion == a.id_transaccion));
        }

        [Fact]
        public void cuenta_de_comprobantes_electronicos()
        {
            // The payment date is tomorrow, so documents dated now fall inside the counting
            // window.
            ConstantesGlobales.FECHA_PAGO = DateTime.Now.AddDays(1);
            // PLAN_PAGO is global and is set again before each count, so the plan in force is
            // always the one named.
            Func<string, long> contar = plan => { ConstantesGlobales.PLAN_PAGO = plan; return new TransaccionControlador().contarTransaccionesELectronicas(); };
            // Baselines are taken before anything is created, so the later checks only count what
            // this test adds.
            long mensual = contar("MENSUAL"), anual = contar("ANUAL");
            Datos.crearTransaccion("200", DateTime.Now, cliente, dosLineas());
            Datos.crearTransaccion("111", DateTime.Now, cliente, dosLineas());
            // Only the four electronic types count, within a month (or, for any other plan, a year) back from the payment date.
            Datos.crearTransaccion("201", DateTime.Now, cliente, dosLineas());
            Datos.crearTransaccion("202", DateTime.Now.AddMonths(-2), cliente, dosLineas());
            // Worked count: ANUAL adds 200, 201 and the two-month-old 202, which is 3. MENSUAL
            // adds only 200 and 201, which is 2. Type 111 is not counted.
            Assert.Equal(anual + 3, contar("ANUAL"));
            Assert.Equal(mensual + 2, contar("MENSUAL"));
        }

        [Fact]
        public void mensajes_de_error_del_comprobante()
        {
            var factura = Datos.crearTransaccion("200", DateTime.Now, cliente, dosLineas());
            // Stores two error messages under state "DEV" for this document.
            Datos.autorizar(factura, "DEV", mensajes: new[] { "ERROR UNO", "ERROR DOS" });
            var mensajes = new MensajeErrorCEControlador().listarPorIdTipoTransaccionPorIdReferencia(factura.id_tipo_transaccion, (int)factura.id_transaccion);
            // Sorting makes the check independent of the order in which the messages are returned.
            Assert.Equal(new[] { "ERROR DOS", "ERROR UNO" }, mensajes.Select(a => a.mensaje).OrderBy(a => a));
            // The type and the reference must both match.
            var otra = Datos.crearTransaccion("202", DateTime.Now, cliente, dosLineas());
            Datos.autorizar(otra, "DEV", mensajes: new[] { "ERROR NOTA" });
            // This combines the other document's type with the invoice's id, so nothing matches.
            Assert.Empty(new MensajeErrorCEControlador().listarPorIdTipoTransaccionPorIdReferencia(otra.id_tipo_transaccion, (int)factura.id_transaccion));
            Assert.Single(new MensajeErrorCEControlador().listarPorIdTipoTransaccionPorIdReferencia(otra.id_tipo_transaccion, (int)otra.id_transaccion));
        }

        [Fact]
        public void guardar_con_error_informa_y_el_masivo_no_guarda_ninguna()
        {
            var mala = Datos.transaccion("200", DateTime.Now, cliente, dosLineas());
            // An id_estado of -1 matches no state, so saving must fail and leave a message.
            mala.id_estado = -1;
            var controlador = new TransaccionControlador { invTransaccion = mala };
            Assert.False(controlador.persistir());
            Assert.False(string.IsNullOrEmpty(controlador.mensaje));
            // The failed one is not retried: the same controller saves the next one.
            controlador.invTransaccion = Datos.transaccion("200", DateTime.Now, cliente, dosLineas());
            Assert.True(controlador.persistir(), controlador.mensaje);

            var buena = Datos.transaccion("200", DateTime.Now, cliente, dosLineas());
            var masivo = new TransaccionControlador();
            var malaMasiva = Datos.transaccion("200", DateTime.Now, cliente, dosLineas());
            // One bad document in the batch must make persistirMasivamente fail without storing
            // the good one.
            malaMasiva.id_tipo_transaccion = -1;
            Assert.False(masivo.persistirMasivamente(new List<inv_transaccion> { buena, malaMasiva }));
            Assert.False(string.IsNullOrEmpty(masivo.mensaje));
            // Searches for the good document's number over yesterday to tomorrow and expects no
            // rows, which proves nothing from the batch was stored.
            Assert.Equal(0, new TransaccionControlador().listarPorCodigoTransaccionPorRangoFechasPorFiltro("200", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), buena.numero_transaccion).Rows.Count);
        }

        [Fact]
        public void listado_por_tipo_fechas_y_filtro_sin_borrados()
        {
            // The apostrophe tests quoting in the filter, and the suffix keeps the name unique.
            string nombre = "Comercial O'Brien " + Datos.unico(6);
            var otroCliente = Datos.crearCliente(nombre);
            var cerrada = Datos.crearTransaccion("200", DateTime.Today.AddHours(9), otroCliente, dosLineas());
            // Same as cerrada but saved with state "ABI".
            var abierta = Datos.crearTransaccion("200", DateTime.Today.AddHours(9), otroCliente, dosLineas(), "ABI");
            var borrada = Datos.transaccion("200", DateTime.Today.AddHours(9), otroCliente, dosLineas());
            // Saved with borrado set, so the listing must skip it.
            borrada.borrado = true;
            var controlador = new TransaccionControlador { invTransaccion = borrada };
            Assert.True(controlador.persistir(), controlador.mensaje);
            // Ten days back: outside a one-day range, inside an eleven-day one.
            var antigua = Datos.crearTransaccion("200", DateTime.Today.AddDays(-10), otroCliente, dosLineas());
            var notaCredito = Datos.crearTransaccion("202", DateTime.Today.AddHours(9), otroCliente, dosLineas());
            // Authorizing with "AUT" makes the listing show "AUTORIZADO" in ESTADO COMPROBANTE.
            Datos.autorizar(cerrada, "AUT");

            // Helper with the end date fixed at tomorrow; returns the rows as an array.
            Func<string, DateTime, string, DataRow[]> listar = (codigo, desde, filtro) => new TransaccionControlador().listarPorCodigoTransaccionPorRangoFechasPorFiltro(codigo, desde, DateTime.Today.AddDays(1), filtro).Rows.Cast<DataRow>().ToArray();
            // The name's quote stays inside the literal, and LIKE ignores case.
            var filas = listar("200", DateTime.Today.AddDays(-1), nombre.ToUpper());
            // Only cerrada and abierta qualify, in id order. borrada is deleted, antigua is too
            // old and notaCredito has another type.
            Assert.Equal(new[] { cerrada.id_transaccion, abierta.id_transaccion }, filas.Select(a => Convert.ToInt64(a["ID"])));
            // FACTURA is "001-001-" plus the SRI sequence, and TOTAL is 23 + 5 = 28.
            Assert.Equal(new object[] { "001-001-" + cerrada.secuencia_sri, cerrada.razon_social, 28m, true, "AUTORIZADO" }, new[] { filas[0]["FACTURA"], filas[0]["RAZÓN SOCIAL"], Convert.ToDecimal(filas[0]["TOTAL"]), filas[0]["CERRADO"], filas[0]["ESTADO COMPROBANTE"] });
            // The open document is not closed and has no voucher state, so that column is DBNull.
            Assert.Equal(new object[] { false, DBNull.Value }, new[] { filas[1]["CERRADO"], filas[1]["ESTADO COMPROBANTE"] });
            // From eleven days back: cerrada, abierta and antigua, which is 3. borrada is still
            // left out.
            Assert.Equal(3, listar("200", DateTime.Today.AddDays(-11), nombre).Length);
            Assert.Equal(notaCredito.id_transaccion, Convert.ToInt64(listar("202", DateTime.Today.AddDays(-1), nombre).Single()["ID"]));
            // The filter also matches the SRI sequence number, not only the name.
            Assert.Single(listar("200", DateTime.Today.AddDays(-1), cerrada.secuencia_sri));
            // The end date's day counts whole: 9:00 today is in a range ending today.
            Assert.Single(new TransaccionControlador().listarPorCodigoTransaccionPorRangoFechasPorFiltro("200", DateTime.Today, DateTime.Today, cerrada.secuencia_sri).Rows);
            // A null filter applies no filter.
            Assert.Contains(listar("200", DateTime.Today.AddDays(-1), null), a => Convert.ToInt64(a["ID"]) == cerrada.id_transaccion);
            // The quotes and OR in the type code are matched as literal text, so no row has that
            // code.
            Assert.Empty(listar("200' OR '1'='1", DateTime.Today.AddDays(-1), null));
        }

        [Fact]
        public void lineas_e_impuestos_borrados_no_se_listan()
        {
            // Adds a third line of 3 × 1 to the usual two.
            var factura = Datos.crearTransaccion("200", DateTime.Now, cliente, dosLineas().Concat(new[] { new Datos.Linea { item = item, cantidad = 3, precio = 1m } }).ToArray());
            var controlador = new TransaccionControlador();
            var lineas = controlador.obtenerPorId(factura.id_transaccion).inv_detalle_transaccion.OrderBy(a => a.id_detalle_transaccion).ToList();
            lineas[0].borrado = true;
            // The first line is deleted outright, and only the tax of the second line is deleted.
            // The same controller that loaded them saves both changes.
            lineas[1].inv_detalle_transaccion_impuesto.Single().borrado = true;
            Assert.True(controlador.persistir(), controlador.mensaje);

            // Only the third line keeps a listed tax: the first line's tax goes with its deleted
            // line, and the second line's tax is itself deleted.
            Assert.Equal(lineas[2].id_detalle_transaccion, new DetalleTransaccionImpuestoControlador().listarPorIdTransaccion(factura.id_transaccion).Single().id_detalle_transaccion);
            Assert.Equal(new[] { lineas[1].id_detalle_transaccion, lineas[2].id_detalle_transaccion }, new DetalleTransaccionControlador().listarTodosCamposPorIdTransaccion(factura.id_transaccion).Select(a => a.id_detalle_transaccion));
            // An id with no document gives empty lists, not errors.
            Assert.Empty(new DetalleTransaccionImpuestoControlador().listarPorIdTransaccion(-1));
            Assert.Empty(new DetalleTransaccionControlador().listarTodosCamposPorIdTransaccion(-1));
        }

    }
}
