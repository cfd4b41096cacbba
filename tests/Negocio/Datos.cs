/*
 * Builds and saves test data through the program's own controllers, so each test goes through the
 * same validation and save path as the application. Small lookups find catalog rows by group and
 * nemonico. crearCliente and crearItem build on those lookups. transaccion assembles an unsaved
 * header from the type's codigo, the company's emission point and a customer, then adds detail
 * lines from lineas and payments from the company's payment methods. crearTransaccion saves that
 * graph, and autorizar attaches an authorization to the saved result. prepararEmpresa must run
 * first, because catalogoNegocio and crearItem expect the company's business catalogs. Every save
 * asserts success and uses the controller's mensaje as the failure text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controlador.General;
using Controlador.Negocio;
using Dto.General;
using Modelo;
using Xunit;

namespace Tests.Negocio
{
    /// <summary>
    /// Builds business data through the program's controllers on INIT.bak's seed: a company-scoped
    /// customer, an item with the company's default business catalogs, and a transaction of any
    /// type (by codigo: "200", "202", "204", "111", ...) with lines, their IVA and payments.
    /// </summary>
    public static class Datos
    {
        /// <summary>The seeded company (INIT.bak), with its establishment and emission point.</summary>
        public const int ID_EMPRESA = 1;
        /// <summary>
        /// Counter for this run; its value modulo 100 becomes the last two digits of unico's
        /// result, so calls within the same millisecond still give different values.
        /// </summary>
        static int contador;

        /// <summary>A value no other call of this run (nor an earlier run) gives: digits only.</summary>
        public static string unico(int digitos = 9)
        {
            // Ticks / 10000 gives whole milliseconds, and multiplying by 100 makes room for the
            // counter; for example, 63800000000123 ms with contador 7 gives 6380000000012307.
            long valor = DateTime.Now.Ticks / 10000 * 100 + (++contador % 100);
            string texto = valor.ToString();
            // Keeps only the rightmost digitos digits, so unico(6) is four millisecond digits
            // followed by the two counter digits; Substring throws when digitos exceeds the text's
            // length.
            return texto.Substring(texto.Length - digitos);
        }

        /// <summary>Points the program at the seeded company and creates its default business catalogs (GNRC, UND, PVP).</summary>
        public static void prepararEmpresa()
        {
            // The global company id is set before any controller runs, including the catalog
            // creation on the next line.
            ConstantesGlobales.ID_EMPRESA = ID_EMPRESA;
            new CatalogoNegocioControlador().crearPorIdEmpresa(ID_EMPRESA);
        }

        /// <summary>
        /// Finds a global catalog row by group code and nemonico, e.g. ("TIPTER", "CLI"); each call
        /// builds a fresh controller, so no lookup is cached.
        /// </summary>
        public static gen_catalogo_general catalogo(string grupo, string nemonico) => new CatalogoControlador().obtenerPorCodigoGrupoPorCodigoCatalogo(grupo, nemonico);

        /// <summary>
        /// Lists the company's business catalogs of one group and takes the first row with that
        /// nemonico; First throws when none matches, so the group must already hold it for
        /// ID_EMPRESA.
        /// </summary>
        public static gen_catalogo_negocio catalogoNegocio(string grupo, string nemonico) =>
            new CatalogoNegocioControlador().listarPorListaCodigosGrupoPorIdEmpresa(new List<string> { grupo }, ID_EMPRESA).First(a => a.nemonico == nemonico);

        public static gen_catalogo_sri catalogoSri(string grupo, Func<gen_catalogo_sri, bool> condicion)
        {
            // Finds the country by its name among rows with no parent; Single throws unless
            // exactly one division matches.
            long idPais = new DivisionGeograficaControlador().listarPorIdPadrePorFiltro(null, "ECUADOR").Single().id_division_geografica;
            // FirstOrDefault returns null when no row meets condicion; transaccion handles that
            // with ?., while lineas reads tarifa.valor directly.
            return new CatalogoSriControlador().listarPorListaCodigosGrupoPorIdPais(new List<string> { grupo }, idPais).FirstOrDefault(condicion);
        }

        /// <summary>A customer (CLI) of the company; returns its gen_tipo_tercero, which a transaction points at.</summary>
        public static gen_tipo_tercero crearCliente(string razonSocial, string identificacion = null, string tipoTercero = "CLI")
        {
            // Walks from the country to the province by name under it, then to the city under that
            // province; only the city id is stored on the tercero.
            var pais = new DivisionGeograficaControlador().listarPorIdPadrePorFiltro(null, "ECUADOR").Single();
            var provincia = new DivisionGeograficaControlador().obtenerPorNombrePorIdPadre("PICHINCHA", pais.id_division_geografica);
            var ciudad = new DivisionGeograficaControlador().listarPorIdPadrePorFiltro(provincia.id_division_geografica, "QUITO").Single();
            // The tipoTercero nemonico ("CLI" by default) selects the TIPTER row that the
            // gen_tipo_tercero created below points at.
            var tipoTerceroCatalogo = catalogo("TIPTER", tipoTercero);
            var tercero = new TerceroControlador();
            // When no identificacion is given, the number is "17" plus eight unique digits, ten in
            // all; codigo is six more unique digits.
            tercero.genTercero = new gen_tercero
            {
                fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now,
                id_tipo_personeria = catalogo("TIPPER", "NAT").id_catalogo_general,
                id_tipo_contribuyente = catalogo("TIPCON", "NOR").id_catalogo_general,
                id_tipo_identificacion = catalogo("TIPIDE", "CED").id_catalogo_general,
                id_estado_civil = catalogo("ESTCIV", "SOL").id_catalogo_general,
                id_tipo_discapacidad = catalogo("TIPDIS", "NIN").id_catalogo_general,
                id_genero = catalogo("GENERO", "MAS").id_catalogo_general,
                id_tipo_sangre = catalogo("TIPSAN", "ND").id_catalogo_general,
                id_ciudad = ciudad.id_division_geografica,
                numero_identificacion = identificacion ?? "17" + unico(8),
                codigo = unico(6), nombre = razonSocial, apellido = string.Empty, razon_social = razonSocial, nombre_comercial = razonSocial,
                calle_principal = "AV. AMAZONAS", telefono = "022222222", email = "cliente@correo.ec",
            };
            // The whole graph (tercero, its company link and the link's type row) is attached
            // before the single persistir, so one save writes all three.
            var empresaTercero = new gen_empresa_tercero { id_empresa = ID_EMPRESA };
            empresaTercero.gen_tipo_tercero.Add(new gen_tipo_tercero { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_tercero = tipoTerceroCatalogo.id_catalogo_general });
            tercero.genTercero.gen_empresa_tercero.Add(empresaTercero);
            // On failure the controller's mensaje becomes the assertion text, and the test stops
            // here.
            Assert.True(tercero.persistir(), tercero.mensaje);
            // The link holds only the one type row added above, so Single returns it; transaccion
            // later reaches the tercero back through its gen_empresa_tercero.
            return empresaTercero.gen_tipo_tercero.Single();
        }

        /// <summary>A goods item of the company with the default brand and unit.</summary>
        public static inv_item crearItem(string codigo, string nombre)
        {
            // The brand and both units come from the business catalogs that prepararEmpresa
            // creates; ingreso and egreso use the same unit, with factor 1 between them.
            var item = new ItemControlador();
            item.invItem = new inv_item
            {
                fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_empresa = ID_EMPRESA,
                id_marca = catalogoNegocio("MARCA", "GNRC").id_catalogo_negocio,
                id_medida_ingreso = catalogoNegocio("UM", "UND").id_catalogo_negocio,
                id_medida_egreso = catalogoNegocio("UM", "UND").id_catalogo_negocio,
                id_tipo_inventario = catalogo("TIPINV", "MER").id_catalogo_general,
                id_tipo_producto = catalogo("TIPPRD", "BIE").id_catalogo_general,
                factor_multiplicador_transformacion_medida = 1, codigo = codigo, codigo_alterno = codigo + "A", nombre = nombre,
                es_comercializable = true, afecta_inventario = true, grava_impuesto = true,
            };
            Assert.True(item.persistir(), item.mensaje);
            return item.invItem;
        }

        /// <summary>One detail line: quantity, unit price and the IVA rate's nemonico in gen_catalogo_sri (IVA15, IVA0, ...).</summary>
        public class Linea
        {
            public inv_item item;
            public decimal cantidad, precio;
            /// <summary>
            /// Defaults to the IVA15 rate, so a line only needs item, cantidad and precio.
            /// </summary>
            public string iva = "IVA15";
        }

        /// <summary>The lines with their taxes: precio_total = cantidad × precio, IVA rounded to cents, valor_total = neto + IVA.</summary>
        public static List<inv_detalle_transaccion> lineas(string codigoTipo, string signo, params Linea[] lineas)
        {
            var resultado = new List<inv_detalle_transaccion>();
            foreach (var linea in lineas)
            {
                // The rate is looked up for each line by nemonico in the PRCIVA group, and its
                // valor text holds the percentage.
                var tarifa = catalogoSri("PRCIVA", a => a.nemonico == linea.iva);
                // Worked case: 2 × 10 gives a total of 20, and at 15 percent the IVA is 20 × 15 /
                // 100 = 3.00; a 1 × 5 line at IVA0 gives 0.
                decimal total = linea.cantidad * linea.precio, iva = Math.Round(total * decimal.Parse(tarifa.valor) / 100, 2);
                // No discount is applied, so the net fields equal the gross ones; valor_unitario
                // spreads the line's IVA over the units, e.g. 10 + 3 / 2 = 11.5, and valor_total
                // is 20 + 3 = 23.
                var detalle = new inv_detalle_transaccion
                {
                    fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_item = linea.item.id_item, cantidad = linea.cantidad, factor_multiplicador = 1,
                    codigo_producto = linea.item.codigo, nombre_producto = linea.item.nombre, numero_tipo_precio = "1",
                    precio_unitario = linea.precio, precio_total = total, porcentaje_descuento = 0, descuento_unitario = 0, descuento_total = 0,
                    precio_unitario_neto = linea.precio, precio_total_neto = total, valor_unitario = linea.precio + iva / linea.cantidad, valor_total = total + iva,
                    codigo_medida = "UND", unidad_medida = "UNIDAD", codigo_transaccion = codigoTipo, signo_transaccion = signo,
                    transaccion_afecta_inventario = true, producto_afecta_inventario = true,
                };
                // Each line gets exactly one tax row, for its IVA rate; tests that need ICE or no
                // tax change this collection before saving.
                detalle.inv_detalle_transaccion_impuesto.Add(new inv_detalle_transaccion_impuesto { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_impuesto_o_recargo = tarifa.id_catalogo_sri, valor_total_impuesto_o_recargo = iva });
                resultado.Add(detalle);
            }
            return resultado;
        }

        /// <summary>
        /// A transaction of the type with this codigo, of the seeded emission point, for the customer, not yet saved:
        /// its lines (with taxes) and one payment per (forma de pago nemonico, value) pair. Estado is ESTDOC's nemonico.
        /// </summary>
        public static inv_transaccion transaccion(string codigoTipo, DateTime fecha, gen_tipo_tercero cliente, Linea[] lineas, string estado = "CRR", params (string formaPago, decimal valor)[] pagos)
        {
            // The type found by codigo supplies signo for the lines and the SRI voucher codes
            // below; its result is used without a null check.
            var tipo = new TipoTransaccionControlador().obtenerPorCodigo(codigoTipo);
            var punto = new PuntoEmisionControlador().obtenerPorIdEmpresa(ID_EMPRESA);
            // The customer data copied onto the header comes from the tercero, reached through the
            // type row's company link.
            var tercero = cliente.gen_empresa_tercero.gen_tercero;
            // The SRI voucher type uses the electronic voucher code when there is one and
            // otherwise the document code; with no matching TIPCMP row, either id stays null.
            // numero_transaccion is the codigo, a dash and nine unique digits, and secuencia_sri
            // is nine more unique digits.
            var transaccion = new inv_transaccion
            {
                fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_transaccion = tipo.id_tipo_transaccion, id_empresa = ID_EMPRESA,
                id_punto_emision = punto.id_punto_emision, id_tipo_tercero = cliente.id_tipo_tercero_tercero,
                id_tipo_comprobante_sri = catalogoSri("TIPCMP", a => a.codigo == (tipo.codigo_comprobante_electronico_sri ?? tipo.codigo_tipo_documento_sri))?.id_catalogo_sri,
                id_tipo_documento_sri = catalogoSri("TIPCMP", a => a.codigo == tipo.codigo_tipo_documento_sri)?.id_catalogo_sri,
                numero_transaccion = codigoTipo + "-" + unico(), fecha_transaccion = fecha,
                numero_identificacion = tercero.numero_identificacion, razon_social = tercero.razon_social, nombre_comercial = tercero.nombre_comercial,
                direccion = tercero.calle_principal, telefono = tercero.telefono, email = tercero.email, ciudad = "QUITO",
                numero_identificacion_vendedor = "1700000001", nombres_vendedor = "VENDEDOR PRUEBAS",
                codigo_establecimiento_sri = punto.gen_establecimiento.codigo_sri, codigo_punto_emision_sri = punto.codigo_sri, secuencia_sri = unico(),
                id_estado = catalogo("ESTDOC", estado).id_catalogo_general,
            };
            // Lines are added in the order given and carry the type's signo and codigo; the ICE
            // test relies on this order when it indexes them.
            foreach (var detalle in Datos.lineas(codigoTipo, tipo.signo, lineas)) transaccion.inv_detalle_transaccion.Add(detalle);
            // Payment methods are read once; each pair's nemonico must match exactly one method,
            // and that method must have exactly one gen_forma_pago_empresa row for the company, or
            // Single throws.
            var formasPago = new FormaPagoControlador().listarTodo();
            foreach (var pago in pagos)
                transaccion.gen_detalle_pago.Add(new gen_detalle_pago
                {
                    fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, fecha_efectivizacion = fecha, valor_pago = pago.valor,
                    id_forma_pago_empresa = formasPago.Single(a => a.nemonico == pago.formaPago).gen_forma_pago_empresa.Single(a => a.id_empresa == ID_EMPRESA).id_forma_pago_empresa,
                });
            // Nothing is saved yet, so a test can change lines or payments before calling
            // persistir itself.
            return transaccion;
        }

        /// <summary>As transaccion, saved through TransaccionControlador.persistir.</summary>
        public static inv_transaccion crearTransaccion(string codigoTipo, DateTime fecha, gen_tipo_tercero cliente, Linea[] lineas, string estado = "CRR", params (string formaPago, decimal valor)[] pagos)
        {
            // Saves through a new controller and returns its invTransaccion, which is where tests
            // read id_transaccion from after the save.
            var controlador = new TransaccionControlador();
            controlador.invTransaccion = transaccion(codigoTipo, fecha, cliente, lineas, estado, pagos);
            Assert.True(controlador.persistir(), controlador.mensaje);
            return controlador.invTransaccion;
        }

        /// <summary>An authorization row (ce_autorizacion) for the transaction in the EST state given, with its error messages, through AutorizacionCEControlador.</summary>
        public static ce_autorizacion autorizar(inv_transaccion transaccion, string estado, string claveAcceso = "", string numeroAutorizacion = "", params string[] mensajes)
        {
            var autorizacion = new AutorizacionCEControlador();
            // The row points at the transaction through its type and id_referencia, which is the
            // transaction id narrowed to int; the environment is the PRU catalog row and the
            // emission type is NOR. Empty claveAcceso and numeroAutorizacion are stored as given.
            autorizacion.ceAutorizacion = new ce_autorizacion
            {
                fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, fecha_autorizacion = DateTime.Now, id_tipo_transaccion = transaccion.id_tipo_transaccion, id_referencia = (int)transaccion.id_transaccion,
                id_ambiente_comprobante_electronico = catalogo("AMBCE", "PRU").id_catalogo_general, id_tipo_emision_comprobante_electronico = catalogo("TIPEMI", "NOR").id_catalogo_general,
                id_estado_comprobante = catalogo("EST", estado).id_catalogo_general, clave_acceso = claveAcceso, numero_autorizacion = numeroAutorizacion,
            };
            // Each message becomes its own child ce_mensaje_error row, saved together with the
            // authorization.
            foreach (var texto in mensajes)
                autorizacion.ceAutorizacion.ce_mensaje_error.Add(new ce_mensaje_error { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, mensaje = texto });
            Assert.True(autorizacion.persistir(), autorizacion.mensaje);
            return autorizacion.ceAutorizacion;
        }
    }
}
