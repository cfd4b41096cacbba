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
        readonly gen_tipo_tercero cliente;
        readonly inv_item item;

        public TransaccionTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
            Datos.prepararEmpresa();
            cliente = Datos.crearCliente("CLIENTE TRANSACCIONES " + Datos.unico(6));
            item = Datos.crearItem("TR" + Datos.unico(), "ITEM TRANSACCIONES");
        }

        Datos.Linea[] dosLineas() => new[] { new Datos.Linea { item = item, cantidad = 2, precio = 10m }, new Datos.Linea { item = item, cantidad = 1, precio = 5m, iva = "IVA0" } };

        [Fact]
        public void factura_guardada_con_lineas_impuestos_y_pagos()
        {
            var factura = Datos.crearTransaccion("200", DateTime.Now, cliente, dosLineas(), "CRR", ("EFE", 28m));
            var leida = new TransaccionControlador().obtenerPorId(factura.id_transaccion);
            Assert.Equal("200", leida.gen_tipo_transaccion.codigo);
            Assert.Equal(new decimal?[] { 23m, 5m }, leida.inv_detalle_transaccion.OrderBy(a => a.id_detalle_transaccion).Select(a => a.valor_total));
            Assert.All(leida.inv_detalle_transaccion.SelectMany(a => a.inv_detalle_transaccion_impuesto), a => Assert.Equal("PRCIVA", a.gen_catalogo_sri.gen_catalogo_sri_up.nemonico));
            Assert.Equal(28m, leida.gen_detalle_pago.Single().valor_pago);
            Assert.Contains(new TransaccionControlador().listarTodo(), a => a.id_transaccion == factura.id_transaccion);

            Assert.Equal(new decimal?[] { 3m, 0m }, new DetalleTransaccionImpuestoControlador().listarPorIdTransaccion(factura.id_transaccion).OrderBy(a => a.id_detalle_transaccion).Select(a => a.valor_total_impuesto_o_recargo));
            Assert.Equal(leida.inv_detalle_transaccion.Select(a => a.id_detalle_transaccion).OrderBy(a => a), new DetalleTransaccionControlador().listarTodosCamposPorIdTransaccion(factura.id_transaccion).Select(a => a.id_detalle_transaccion));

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
        public void listado_por_tipo_rango_de_fechas_y_filtro()
        {
            var factura = Datos.crearTransaccion("200", DateTime.Today.AddHours(10), cliente, dosLineas());
            DataTable tabla = new TransaccionControlador().listarPorCodigoTransaccionPorRangoFechasPorFiltro("200", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), factura.numero_transaccion);
            DataRow fila = tabla.Rows.Cast<DataRow>().Single();
            Assert.Equal(factura.id_transaccion, Convert.ToInt64(fila["ID"]));
            Assert.Equal("001-001-" + factura.secuencia_sri, fila["FACTURA"]);
            Assert.Equal(28m, Convert.ToDecimal(fila["TOTAL"]));
            Assert.Equal(true, fila["CERRADO"]);
            Assert.Equal(factura.razon_social, fila["RAZÓN SOCIAL"]);
        }

        [Fact]
        public void cuenta_de_comprobantes_electronicos()
        {
            ConstantesGlobales.PLAN_PAGO = "MENSUAL";
            ConstantesGlobales.FECHA_PAGO = DateTime.Now.AddDays(1);
            long antes = new TransaccionControlador().contarTransaccionesELectronicas();
            Datos.crearTransaccion("200", DateTime.Now, cliente, dosLineas());
            Assert.Equal(antes + 1, new TransaccionControlador().contarTransaccionesELectronicas());
        }

        [Fact]
        public void mensajes_de_error_del_comprobante()
        {
            var factura = Datos.crearTransaccion("200", DateTime.Now, cliente, dosLineas());
            var autorizacion = new AutorizacionCEControlador();
            autorizacion.ceAutorizacion = new ce_autorizacion
            {
                fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, fecha_autorizacion = DateTime.Now, id_tipo_transaccion = factura.id_tipo_transaccion, id_referencia = (int)factura.id_transaccion,
                id_ambiente_comprobante_electronico = Datos.catalogo("AMBCE", "PRU").id_catalogo_general, id_tipo_emision_comprobante_electronico = Datos.catalogo("TIPEMI", "NOR").id_catalogo_general,
                id_estado_comprobante = Datos.catalogo("EST", "DEV").id_catalogo_general, clave_acceso = string.Empty, numero_autorizacion = string.Empty,
            };
            foreach (var texto in new[] { "ERROR UNO", "ERROR DOS" })
                autorizacion.ceAutorizacion.ce_mensaje_error.Add(new ce_mensaje_error { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, mensaje = texto });
            Assert.True(autorizacion.persistir(), autorizacion.mensaje);
            var mensajes = new MensajeErrorCEControlador().listarPorIdTipoTransaccionPorIdReferencia(factura.id_tipo_transaccion, (int)factura.id_transaccion);
            Assert.Equal(new[] { "ERROR DOS", "ERROR UNO" }, mensajes.Select(a => a.mensaje).OrderBy(a => a));
        }
    }
}
