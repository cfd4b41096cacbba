/*
 * Checks the data tables that the report viewer reads from ReportesControlador against
 * transactions with known amounts. Each test gets a fresh customer and item, builds invoices
 * (codigo 200) or a 202 document through Datos, authorizes some of them, and then compares rows by
 * column name. Period queries cover the current calendar month, from desde to hasta.
 */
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
        /// <summary>
        /// First day of the current month at midnight; the summary test also uses it to pick the
        /// year and month.
        /// </summary>
        readonly DateTime desde = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        readonly DateTime hasta;

        /// <summary>
        /// Runs before every test, so each test has its own customer and item; the transactions it
        /// creates stay in the shared database.
        /// </summary>
        public ReportesTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
            Datos.prepararEmpresa();
            cliente = Datos.crearCliente("CLIENTE REPORTES " + Datos.unico(6));
            item = Datos.crearItem("RP" + Datos.unico(), "ITEM REPORTES");
            // The viewer's month: the first day to the last day at 23:59.
            hasta = desde.AddMonths(1).AddDays(-1).AddHours(23).AddMinutes(59);
        }

        /// <summary>
        /// Line one is 2 × 10 at the default IVA15: net 20, IVA 3, total 23. Line two is 1 × 5 at
        /// IVA0: net 5 with no IVA. Together they give 25, 3 and 28, the figures most asserts use.
        /// </summary>
        Datos.Linea[] dosLineas() => new[] { new Datos.Linea { item = item, cantidad = 2, precio = 10m }, new Datos.Linea { item = item, cantidad = 1, precio = 5m, iva = "IVA0" } };

        [Fact]
        public void comprobante_electronico_de_una_factura()
        {
            // One EFE payment of 28 covers the invoice total.
            var factura = Datos.crearTransaccion("200", DateTime.Today, cliente, dosLineas(), "CRR", ("EFE", 28m));
            // Nine unique digits plus forty ones make 49 characters; only the access key is
            // passed, yet both NUMEROAUTORIZACION and CLAVEACCESO are expected to equal it.
            string clave = Datos.unico(9) + new string('1', 40);
            Datos.autorizar(factura, "AUT", clave);
            DataTable tabla = new ReportesControlador().comprobanteElectronico(factura.id_transaccion);
            // One row per detail line, with the header fields repeated; the checks read the first
            // row.
            Assert.Equal(2, tabla.Rows.Count);
            var empresa = new EmpresaControlador().obtenerPorId(Datos.ID_EMPRESA);
            DataRow fila = tabla.Rows[0];
            Assert.Equal(empresa.razon_social, fila["RAZONSOCIALEMPRESA"]);
            Assert.Equal("200", fila["CODIGOTRANSACCION"]);
            // 001-001 are the seeded establishment and emission point codes, followed by the saved
            // sequence.
            Assert.Equal("001-001-" + factura.secuencia_sri, fila["NUMEROFACTURA"]);
            Assert.Equal(clave, fila["NUMEROAUTORIZACION"]);
            Assert.Equal(clave, fila["CLAVEACCESO"]);
            // The PRU environment row is shown as PRUEBAS.
            Assert.Equal("PRUEBAS", fila["AMBIENTE"]);
            Assert.Equal(factura.razon_social, fila["RAZONSOCIAL"]);
            Assert.Equal(string.Empty, fila["NOMBRECOMERCIAL"]);
            Assert.Equal("GENERICO", fila["DETALLEADICIONAL"]);
            // SUBTOTAL12 holds the 20 taxed at the IVA15 rate, SUBTOTAL0 holds the 5 at IVA0, and
            // VALORTOTAL is 25 + 3.
            Assert.Equal(new[] { 25m, 20m, 5m, 3m, 28m }, new[] { "SUBTOTAL", "SUBTOTAL12", "SUBTOTAL0", "IVA", "VALORTOTAL" }.Select(a => Convert.ToDecimal(fila[a])));
        }

        [Fact]
        public void comprobante_con_ice_y_linea_sin_impuesto_suma_cada_linea_una_vez()
        {
            // The first line also carries ICE; a third line has no tax row.
            var factura = Datos.transaccion("200", DateTime.Today, cliente, dosLineas().Concat(new[] { new Datos.Linea { item = item, cantidad = 1, precio = 2m } }).ToArray());
            // The third line is 1 × 2 at IVA15, for which lineas computed an IVA of 0.30.
            var lineas = factura.inv_detalle_transaccion.ToList();
            // lineas[0] gets a second tax row, the first PRCICE catalog row with a value of 1,
            // next to its IVA of 3.
            lineas[0].inv_detalle_transaccion_impuesto.Add(new inv_detalle_transaccion_impuesto { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_impuesto_o_recargo = Datos.catalogoSri("PRCICE", a => true).id_catalogo_sri, valor_total_impuesto_o_recargo = 1m });
            // After its tax row is removed, the third line's valor_total must be reset from 2.30
            // to its net 2.
            lineas[2].inv_detalle_transaccion_impuesto.Clear();
            lineas[2].valor_total = 2m;
            var controlador = new TransaccionControlador { invTransaccion = factura };
            Assert.True(controlador.persistir(), controlador.mensaje);
            Datos.autorizar(factura, "AUT", Datos.unico(9) + new string('3', 40));
            DataRow fila = new ReportesControlador().comprobanteElectronico(factura.id_transaccion).Rows[0];
            // SUBTOTAL is 27 = 20 + 5 + 2, but the untaxed line enters neither SUBTOTAL12 nor
            // SUBTOTAL0; VALORTOTAL 30 = 23 + 5 + 2 sums each line's valor_total once, so the ICE
            // row neither counts line one twice nor adds its 1.
            Assert.Equal(new[] { 27m, 20m, 5m, 27m, 3m, 1m, 30m }, new[] { "SUBTOTAL", "SUBTOTAL12", "SUBTOTAL0", "SUBTOTALSINIMPUESTOS", "IVA", "ICE", "VALORTOTAL" }.Select(a => Convert.ToDecimal(fila[a])));
        }

        [Fact]
        public void formas_de_pago_del_comprobante()
        {
            // Payments of 8 (TCR), 20 (CRE) and 99 (EFE) are added to the unsaved transaction, so
            // one of them can be flagged before persistir.
            var factura = Datos.transaccion("200", DateTime.Today, cliente, dosLineas(), "CRR", ("TCR", 8m), ("CRE", 20m), ("EFE", 99m));
            // A deleted payment is left out; credit and cash-like methods are listed by their SRI name, each with its term.
            factura.gen_detalle_pago.Single(a => a.valor_pago == 99m).borrado = true;
            var controlador = new TransaccionControlador { invTransaccion = factura };
            Assert.True(controlador.persistir(), controlador.mensaje);
            DataTable tabla = new ReportesControlador().listarFormasPagoCePorIdTransaccion(factura.id_transaccion);
            // Each row is FORMAPAGO|VALOR|PLAZO; CRE comes first with term 30, TCR second with 0,
            // and the deleted 99 is absent.
            Assert.Equal(new[] { "SIN UTILIZACIÓN DEL SISTEMA FINANCIERO|20|30", "TARJETA DE CRÉDITO|8|0" },
                tabla.Rows.Cast<DataRow>().Select(a => a["FORMAPAGO"] + "|" + Convert.ToDecimal(a["VALOR"]).ToString("0.##") + "|" + a["PLAZO"]));
        }

        [Fact]
        public void ventas_del_mes()
        {
            // Late on the month's last day.
            var factura = Datos.crearTransaccion("200", hasta.Date.AddHours(23).AddMinutes(59).AddSeconds(30), cliente, dosLineas());
            // hasta is 23:59:00 while the invoice is at 23:59:30, and it is still listed, so the
            // range reaches to the end of its last day.
            DataTable tabla = new ReportesControlador().listarVentas(desde, hasta);
            // The invoice is found by numero_transaccion among the month's other rows.
            DataRow fila = tabla.Rows.Cast<DataRow>().Single(a => a["NUMERODOCUMENTO"].Equals(factura.numero_transaccion));
            Assert.Equal("001-001-" + factura.secuencia_sri, fila["NUMERODOCUMENTOFISICO"]);
            Assert.Equal("FACTURA", fila["MODULO"]);
            // VALORTAR12 is the IVA15 base of 20 and VALORTAR0 is the 5; there is no discount, so
            // gross equals net.
            Assert.Equal(new[] { 25m, 0m, 25m, 3m, 5m, 20m, 28m }, new[] { "VALORBRUTO", "VALORDESCUENTO", "VALORNETO", "VALORIVA", "VALORTAR0", "VALORTAR12", "VALORTOTAL" }.Select(a => Convert.ToDecimal(fila[a])));
        }

        [Fact]
        public void resumen_de_ventas_por_mes()
        {
            // Sums VALORTOTAL over the current year's rows only, so rows for earlier years in the
            // same result don't affect it.
            decimal total() => new ReportesControlador().listarResumenVentas(desde, hasta).Rows.Cast<DataRow>().Where(a => Convert.ToInt32(a["ANIO"]) == desde.Year).Sum(a => Convert.ToDecimal(a["VALORTOTAL"]));
            decimal antes = total();
            Datos.crearTransaccion("200", DateTime.Today, cliente, dosLineas());
            // Both dates fall inside the month, the second on its last day at 10:00.
            Datos.crearTransaccion("200", hasta.Date.AddHours(10), cliente, dosLineas());
            // Two invoices of 28 each add 56.
            Assert.Equal(antes + 56m, total());
            DataRow fila = new ReportesControlador().listarResumenVentas(desde, hasta).Rows.Cast<DataRow>().Single(a => Convert.ToInt32(a["ANIO"]) == desde.Year);
            // The Spanish server's month name, as DATENAME gives it: "Enero" … "Diciembre".
            string mes = new System.Globalization.CultureInfo("es-ES").DateTimeFormat.GetMonthName(desde.Month);
            // Capitalizes only the first letter of the .NET month name, e.g. "marzo" becomes
            // "Marzo".
            mes = char.ToUpper(mes[0]) + mes.Substring(1);
            Assert.Equal(new object[] { mes, mes + " - " + desde.Year }, new[] { fila["MES"], fila["PERIODO"] });
            // The same month of the five years before comes too; open documents don't count.
            decimal anterior() => new ReportesControlador().listarResumenVentas(desde, hasta).Rows.Cast<DataRow>().Where(a => Convert.ToInt32(a["ANIO"]) == desde.Year - 5).Sum(a => Convert.ToDecimal(a["VALORTOTAL"]));
            decimal antesAnterior = anterior();
            // Two invoices on the first day of the month five years back, one in CRR and one in
            // ABI; only the first one's 28 is expected to be added.
            Datos.crearTransaccion("200", desde.AddYears(-5), cliente, dosLineas());
            Datos.crearTransaccion("200", desde.AddYears(-5), cliente, dosLineas(), "ABI");
            Assert.Equal(antesAnterior + 28m, anterior());
        }
        [Fact]
        public void comprobante_sin_autorizacion_vacio_y_lineas_borradas_fuera()
        {
            var factura = Datos.crearTransaccion("200", DateTime.Today, cliente, dosLineas());
            // Not yet sent: the viewer gets an empty table with the report's columns, not an error.
            DataTable vacia = new ReportesControlador().comprobanteElectronico(factura.id_transaccion);
            Assert.Equal(0, vacia.Rows.Count);
            Assert.Contains("VALORTOTAL", vacia.Columns.Cast<DataColumn>().Select(a => a.ColumnName));

            // This time a numeroAutorizacion starting with AUT is passed, and the report is
            // expected to show it.
            Datos.autorizar(factura, "AUT", Datos.unico(9) + new string('2', 40), "AUT" + Datos.unico());
            var controlador = new TransaccionControlador();
            // Soft-deletes the first line saved, the 2 × 10 at IVA15, by editing the tracked
            // transaction and saving it again.
            controlador.obtenerPorId(factura.id_transaccion).inv_detalle_transaccion.OrderBy(a => a.id_detalle_transaccion).First().borrado = true;
            Assert.True(controlador.persistir(), controlador.mensaje);
            // Only the 1 × 5 line at IVA0 remains, so there is a single row with a net of 5, no
            // IVA and a total of 5.
            DataRow fila = new ReportesControlador().comprobanteElectronico(factura.id_transaccion).Rows.Cast<DataRow>().Single();
            Assert.StartsWith("AUT", (string)fila["NUMEROAUTORIZACION"]);
            Assert.Equal(new[] { 5m, 0m, 5m, 0m, 5m }, new[] { "SUBTOTAL", "SUBTOTAL12", "SUBTOTAL0", "IVA", "VALORTOTAL" }.Select(a => Convert.ToDecimal(fila[a])));
        }

        [Fact]
        public void ventas_anuladas_abiertas_y_notas_de_credito()
        {
            // One annulled invoice and one ABI invoice, plus a 202 document that is saved after
            // its related-voucher fields are set.
            var anulada = Datos.crearTransaccion("200", DateTime.Today, cliente, dosLineas(), "ANU");
            var abierta = Datos.crearTransaccion("200", DateTime.Today, cliente, dosLineas(), "ABI");
            var nota = Datos.transaccion("202", DateTime.Today, cliente, dosLineas());
            // The related document's establishment, emission point and sequence, which the report
            // shows joined by dashes.
            nota.codigo_establecimiento_relacionado_sri = "001";
            nota.codigo_punto_emision_relacionado_sri = "002";
            nota.secuencia_relacionada_sri = "000000123";
            var controlador = new TransaccionControlador { invTransaccion = nota };
            Assert.True(controlador.persistir(), controlador.mensaje);

            var filas = new ReportesControlador().listarVentas(desde, hasta).Rows.Cast<DataRow>().ToList();
            // StartsWith is used because a document's NUMERODOCUMENTO can carry the SRI sequence
            // after numero_transaccion, as it does for the 202 below.
            Assert.DoesNotContain(filas, a => ((string)a["NUMERODOCUMENTO"]).StartsWith(abierta.numero_transaccion));
            // Annulled: listed with zero amounts and the type and state before the customer.
            DataRow filaAnulada = filas.Single(a => a["NUMERODOCUMENTO"].Equals(anulada.numero_transaccion));
            Assert.Equal("FACTURA ANULADO - " + anulada.numero_identificacion, filaAnulada["NUMEROIDENTIFICACIONTERCERO"]);
            // The annulled invoice's 28 is reported as 0.
            Assert.Equal(0m, Convert.ToDecimal(filaAnulada["VALORTOTAL"]));
            // A '+' document subtracts and shows the document it refers to.
            DataRow filaNota = filas.Single(a => a["NUMERODOCUMENTO"].Equals(nota.numero_transaccion + nota.secuencia_sri));
            Assert.Equal("001-002-000000123", filaNota["NUMERODOCUMENTOFISICO"]);
            // Each amount of the two-line sale comes back negated; VALORDESCUENTO is not checked.
            Assert.Equal(new[] { -25m, -25m, -3m, -5m, -20m, -28m }, new[] { "VALORBRUTO", "VALORNETO", "VALORIVA", "VALORTAR0", "VALORTAR12", "VALORTOTAL" }.Select(a => Convert.ToDecimal(filaNota[a])));
        }
    }
}
