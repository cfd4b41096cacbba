using System;
using System.Data;
using System.Linq;
using Controlador.General;
using Controlador.Negocio;
using Modelo;
using Xunit;

namespace Tests.Negocio
{
    /// <summary>The report viewer's data: the voucher, its payment methods, the month's sales and the monthly summary.</summary>
    [Collection("BaseDatos")]
    public class ReportesTests
    {
        readonly gen_tipo_tercero cliente;
        readonly inv_item item;
        readonly DateTime desde = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        readonly DateTime hasta;

        public ReportesTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
            Datos.prepararEmpresa();
            cliente = Datos.crearCliente("CLIENTE REPORTES " + Datos.unico(6));
            item = Datos.crearItem("RP" + Datos.unico(), "ITEM REPORTES");
            // The viewer's month: the first day to the last day at 23:59.
            hasta = desde.AddMonths(1).AddDays(-1).AddHours(23).AddMinutes(59);
        }

        Datos.Linea[] dosLineas() => new[] { new Datos.Linea { item = item, cantidad = 2, precio = 10m }, new Datos.Linea { item = item, cantidad = 1, precio = 5m, iva = "IVA0" } };

        static void autorizar(inv_transaccion transaccion, string claveAcceso, string numeroAutorizacion)
        {
            var autorizacion = new AutorizacionCEControlador();
            autorizacion.ceAutorizacion = new ce_autorizacion
            {
                fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, fecha_autorizacion = DateTime.Now, id_tipo_transaccion = transaccion.id_tipo_transaccion, id_referencia = (int)transaccion.id_transaccion,
                id_ambiente_comprobante_electronico = Datos.catalogo("AMBCE", "PRU").id_catalogo_general, id_tipo_emision_comprobante_electronico = Datos.catalogo("TIPEMI", "NOR").id_catalogo_general,
                id_estado_comprobante = Datos.catalogo("EST", "AUT").id_catalogo_general, clave_acceso = claveAcceso, numero_autorizacion = numeroAutorizacion,
            };
            Assert.True(autorizacion.persistir(), autorizacion.mensaje);
        }

        [Fact]
        public void comprobante_electronico_de_una_factura()
        {
            var factura = Datos.crearTransaccion("200", DateTime.Today, cliente, dosLineas(), "CRR", ("EFE", 28m));
            string clave = Datos.unico(9) + new string('1', 40);
            autorizar(factura, clave, string.Empty);
            DataTable tabla = new ReportesControlador().comprobanteElectronico(factura.id_transaccion);
            Assert.Equal(2, tabla.Rows.Count);
            var empresa = new EmpresaControlador().obtenerPorId(Datos.ID_EMPRESA);
            DataRow fila = tabla.Rows[0];
            Assert.Equal(empresa.razon_social, fila["RAZONSOCIALEMPRESA"]);
            Assert.Equal("200", fila["CODIGOTRANSACCION"]);
            Assert.Equal("001-001-" + factura.secuencia_sri, fila["NUMEROFACTURA"]);
            Assert.Equal(clave, fila["NUMEROAUTORIZACION"]);
            Assert.Equal(clave, fila["CLAVEACCESO"]);
            Assert.Equal("PRUEBAS", fila["AMBIENTE"]);
            Assert.Equal(factura.razon_social, fila["RAZONSOCIAL"]);
            Assert.Equal(string.Empty, fila["NOMBRECOMERCIAL"]);
            Assert.Equal("GENERICO", fila["DETALLEADICIONAL"]);
            Assert.Equal(new[] { 25m, 20m, 5m, 3m, 28m }, new[] { "SUBTOTAL", "SUBTOTAL12", "SUBTOTAL0", "IVA", "VALORTOTAL" }.Select(a => Convert.ToDecimal(fila[a])));
        }

        [Fact]
        public void formas_de_pago_del_comprobante()
        {
            var factura = Datos.crearTransaccion("200", DateTime.Today, cliente, dosLineas(), "CRR", ("TCR", 8m), ("CRE", 20m));
            DataTable tabla = new ReportesControlador().listarFormasPagoCePorIdTransaccion(factura.id_transaccion);
            Assert.Equal(new[] { "SIN UTILIZACIÓN DEL SISTEMA FINANCIERO|20|30", "TARJETA DE CRÉDITO|8|0" },
                tabla.Rows.Cast<DataRow>().Select(a => a["FORMAPAGO"] + "|" + Convert.ToDecimal(a["VALOR"]).ToString("0.##") + "|" + a["PLAZO"]));
        }

        [Fact]
        public void ventas_del_mes()
        {
            var factura = Datos.crearTransaccion("200", DateTime.Today, cliente, dosLineas());
            DataTable tabla = new ReportesControlador().listarVentas(desde, hasta);
            DataRow fila = tabla.Rows.Cast<DataRow>().Single(a => a["NUMERODOCUMENTO"].Equals(factura.numero_transaccion));
            Assert.Equal("001-001-" + factura.secuencia_sri, fila["NUMERODOCUMENTOFISICO"]);
            Assert.Equal("FACTURA", fila["MODULO"]);
            Assert.Equal(new[] { 25m, 0m, 25m, 3m, 5m, 20m, 28m }, new[] { "VALORBRUTO", "VALORDESCUENTO", "VALORNETO", "VALORIVA", "VALORTAR0", "VALORTAR12", "VALORTOTAL" }.Select(a => Convert.ToDecimal(fila[a])));
        }

        [Fact]
        public void resumen_de_ventas_por_mes()
        {
            decimal total() => new ReportesControlador().listarResumenVentas(desde, hasta).Rows.Cast<DataRow>().Where(a => Convert.ToInt32(a["ANIO"]) == desde.Year).Sum(a => Convert.ToDecimal(a["VALORTOTAL"]));
            decimal antes = total();
            Datos.crearTransaccion("200", DateTime.Today, cliente, dosLineas());
            Assert.Equal(antes + 28m, total());
            DataRow fila = new ReportesControlador().listarResumenVentas(desde, hasta).Rows.Cast<DataRow>().Single(a => Convert.ToInt32(a["ANIO"]) == desde.Year);
            string mes = new System.Globalization.CultureInfo("es-ES").DateTimeFormat.GetMonthName(desde.Month);
            Assert.Equal(mes, (string)fila["MES"], ignoreCase: true);
            Assert.Equal(mes + " - " + desde.Year, (string)fila["PERIODO"], ignoreCase: true);
        }
    }
}
