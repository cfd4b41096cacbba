/*
 * Builds the database state the voucher pipeline needs, going through the program's own
 * controllers. The constructor points the lowest-id company at the test environment, a new
 * certificate and a new output folder, and it first snapshots the company's scalar fields so
 * Dispose can write them back. transaccion saves one voucher with fixed lines, taxes and a cash
 * payment, creating the third parties and the item on first use. autorizar runs the pipeline once
 * with the folders and states held here, and autorizacion rereads the resulting row. All instances
 * share the static sequence counter and the global ConstantesGlobales.ID_EMPRESA.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Controlador.General;
using Controlador.Negocio;
using Dto.General;
using Modelo;

namespace Tests.ComprobanteElectronico
{
    /// <summary>
    /// Data for the electronic-voucher tests, built through the controllers: the seed company
    /// completed for the test environment with a certificate, a customer (also recipient), a
    /// supplier, a carrier, an item and transactions of the four voucher types with lines, taxes
    /// and a payment. Third parties and the item are made once per database; Dispose gives the
    /// company back its former values.
    /// </summary>
    public class DatosCE : IDisposable
    {
        /// <summary>
        /// Fixed identifications for the company, customer, supplier and carrier, against which the
        /// tests compare XML values.
        /// </summary>
        public const string RUC = "1790011674001", CLIENTE = "0990017212001", PROVEEDOR = "1710034065", TRANSPORTISTA = "1791256115001";
        /// <summary>
        /// Seeded from the clock in milliseconds: the remainder modulo 800000000 plus 100000000
        /// always lies between 100000000 and 899999999, so every sequence has nine digits. For
        /// example, a remainder of 5 starts the counter at 100000005.
        /// </summary>
        static long siguiente = DateTime.Now.Ticks / 10000 % 800000000 + 100000000;

        public readonly EmpresaControlador empresaControlador = new EmpresaControlador();
        /// <summary>
        /// Reads through the controller's loaded entity, which is the one Dispose restores and
        /// persists.
        /// </summary>
        public gen_empresa empresa => empresaControlador.genEmpresa;
        /// <summary>
        /// Voucher states of group EST, passed to the pipeline and searched by tests for RECP.
        /// </summary>
        public readonly List<gen_catalogo_general> estados = new CatalogoControlador().listarPorListaCodigosGrupo(new List<string> { "EST" });
        /// <summary>
        /// final becomes the company's voucher folder, and temporal is passed as the working folder
        /// on each call.
        /// </summary>
        public readonly string temporal = Apoyo.carpetaTemporal(), final = Apoyo.carpetaTemporal();
        readonly CatalogoControlador catalogo = new CatalogoControlador();
        /// <summary>
        /// Value-type and string properties of the company as they were before the constructor
        /// changed them.
        /// </summary>
        readonly Dictionary<System.Reflection.PropertyInfo, object> antes;

        /// <summary>The company gets a RUC, the test environment and a PKCS#12 made now; its stored password is contrasenia.</summary>
        public DatosCE(string contrasenia = Apoyo.CONTRASENIA)
        {
            // The seed company is the one with the lowest id. The static global makes every
            // controller in the run use it.
            ConstantesGlobales.ID_EMPRESA = new EmpresaControlador().listarTodo().Min(a => a.id_empresa);
            string certificados = Apoyo.carpetaTemporal();
            Apoyo.crearCertificado(certificados, "firma.p12", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1));
            var e = empresaControlador.obtenerPorId(ConstantesGlobales.ID_EMPRESA);
            // Taken before any change, leaving out reference properties other than strings, so
            // restoring touches only scalar values.
            antes = typeof(gen_empresa).GetProperties().Where(a => a.PropertyType.IsValueType || a.PropertyType == typeof(string)).ToDictionary(a => a, a => a.GetValue(e));
            e.numero_identificacion = RUC;
            e.id_tipo_identificacion = id("TIPIDE", "RUC");
            e.id_ambiente_comprobante_electronico = id("AMBCE", "PRU");
            e.id_tipo_emision_comprobante_electronico = id("TIPEMI", "NOR");
            e.id_version_comprobante_electronico = id("VERCE", "VSCE1.1.0");
            e.calle_principal = "AV. AMAZONAS";
            e.numero_lote = "N34-45";
            e.calle_secundaria = "JUAN PABLO SANZ";
            // Stored without the trailing separator that carpetaTemporal paths end with, and the
            // file name is kept in its own field.
            e.ruta_certificado_electronico = certificados.TrimEnd(Path.DirectorySeparatorChar);
            e.nombre_certificado_electronico = "firma.p12";
            // The certificate is always made with Apoyo.CONTRASENIA, so any other value here makes
            // signing fail.
            e.contrasenia_certificado_electronico = contrasenia;
            e.ruta_comprobante_electronico = final;
            // Throwing on a failed save stops the test at setup with the controller's message.
            if (!empresaControlador.persistir()) throw new InvalidOperationException(empresaControlador.mensaje);
        }

        public void Dispose()
        {
            // Writes every snapshot value back, including ones the constructor left alone, then
            // saves once.
            foreach (var valor in antes) valor.Key.SetValue(empresa, valor.Value);
            if (!empresaControlador.persistir()) throw new InvalidOperationException(empresaControlador.mensaje);
        }

        /// <summary>
        /// Catalog id looked up by group and nemonic.
        /// </summary>
        int id(string grupo, string nemonico) => catalogo.obtenerPorCodigoGrupoPorCodigoCatalogo(grupo, nemonico).id_catalogo_general;

        /// <summary>
        /// Each call takes the next value of the shared counter.
        /// </summary>
        public static string secuencia() => (siguiente++).ToString();

        /// <summary>The company-third-party type row of the third party, made with its types when missing.</summary>
        long tipoTercero(string identificacion, string tipoIdentificacion, string nombre, string tipo, params string[] otros)
        {
            var tercero = new TerceroControlador();
            // A third party found by identification is reused as it is, since types are given only
            // on creation. The customer is therefore created with both CLI and DES, whichever
            // voucher asks first.
            if (tercero.obtenerPorIdentificacion(identificacion) == null)
            {
                var empresaTercero = new gen_empresa_tercero { id_empresa = ConstantesGlobales.ID_EMPRESA };
                // otros and tipo together become the types of the company link.
                foreach (string t in otros.Concat(new[] { tipo }))
                    empresaTercero.gen_tipo_tercero.Add(new gen_tipo_tercero { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_tercero = id("TIPTER", t) });
                tercero.genTercero = new gen_tercero
                {
                    fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_personeria = id("TIPPER", "JUR"), id_tipo_contribuyente = id("TIPCON", "NOR"),
                    id_tipo_identificacion = id("TIPIDE", tipoIdentificacion), id_estado_civil = id("ESTCIV", "SOL"), id_tipo_discapacidad = id("TIPDIS", "NIN"),
                    id_genero = id("GENERO", "MAS"), id_tipo_sangre = id("TIPSAN", "ND"), id_ciudad = empresa.id_ciudad, numero_identificacion = identificacion,
                    razon_social = nombre, nombre_comercial = nombre, calle_principal = "CALLE " + nombre, email = "ce@ejemplo.ec"
                };
                tercero.genTercero.gen_empresa_tercero.Add(empresaTercero);
                if (!tercero.persistir()) throw new InvalidOperationException(tercero.mensaje);
            }
            // Reads back the company-third-party type row for tipo, whether the party was just
            // made or already existed.
            return new TipoTerceroControlador().obtenerPorIdEmpresaPorTerceroIdPorCodigoTipoTercero(ConstantesGlobales.ID_EMPRESA, (int)tercero.genTercero.id_tercero, tipo).id_tipo_tercero_tercero;
        }

        inv_item item()
        {
            var items = new ItemControlador();
            // The item CE-001 is made once per company, using the first brand and unit of the
            // business catalog created for that company.
            if (!items.verificarPorCodigoPorIdEmpresaPorCodigo(ConstantesGlobales.ID_EMPRESA, "CE-001"))
            {
                var negocio = new CatalogoNegocioControlador();
                negocio.crearPorIdEmpresa(ConstantesGlobales.ID_EMPRESA);
                int marca = negocio.listarPorCodigosGrupoPorIdEmpresaPorFiltro("MARCA", ConstantesGlobales.ID_EMPRESA, null).First().id_catalogo_negocio;
                int unidad = negocio.listarPorCodigosGrupoPorIdEmpresaPorFiltro("UM", ConstantesGlobales.ID_EMPRESA, null).First().id_catalogo_negocio;
                items.invItem = new inv_item
                {
                    fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_empresa = ConstantesGlobales.ID_EMPRESA, id_marca = marca, id_medida_ingreso = unidad, id_medida_egreso = unidad,
                    id_tipo_inventario = id("TIPINV", "MER"), id_tipo_producto = id("TIPPRD", "BIE"), factor_multiplicador_transformacion_medida = 1,
                    codigo = "CE-001", codigo_alterno = "7861234500019", nombre = "ARROZ FLOR 2 KG", es_comercializable = true, afecta_inventario = true, grava_impuesto = true
                };
                if (!items.persistir()) throw new InvalidOperationException(items.mensaje);
            }
            // Single throws if the filter matches anything other than exactly one item.
            return items.listarPorIdEmpresaPorFiltro(ConstantesGlobales.ID_EMPRESA, "CE-001").Single();
        }

        /// <summary>
        /// A transaction of the type (200, 202, 204, 111) dated today with three lines: 2 x 10.00 and
        /// 1 x 4.00 at IVA 15 %, 1 x 5.50 at IVA 0 %; total 33.10 paid in cash. A credit note or a
        /// shipping guide refers to the factura idRelacionada; ajustar changes it before it is saved.
        /// </summary>
        public long transaccion(string codigo, string secuenciaSri, long? idRelacionada = null, Action<inv_transaccion> ajustar = null)
        {
            // Purchase liquidations (111) go to the supplier, identified by cédula, and all other
            // types go to the customer.
            bool compra = codigo == "111";
            var punto = new PuntoEmisionControlador().obtenerPorIdEmpresa(ConstantesGlobales.ID_EMPRESA);
            long idPais = new DivisionGeograficaControlador().listarPorIdPadrePorFiltro(null, "ECUADOR").Single().id_division_geografica;
            var iva = new CatalogoSriControlador().listarPorListaCodigosGrupoPorIdPais(new List<string> { "PRCIVA" }, idPais);
            inv_item producto = item();
            // numero_transaccion is the code, a dash and the sequence, for example 200-100000005.
            // A null sequence is saved as it is, and generation then reports it as missing.
            var t = new inv_transaccion
            {
                fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_tipo_transaccion = new TipoTransaccionControlador().obtenerPorCodigo(codigo).id_tipo_transaccion,
                id_empresa = ConstantesGlobales.ID_EMPRESA, id_punto_emision = punto.id_punto_emision, id_estado = id("ESTDOC", "ABI"),
                id_tipo_tercero = compra ? tipoTercero(PROVEEDOR, "CED", "PROVEEDOR CE", "PRV") : tipoTercero(CLIENTE, "RUC", "CLIENTE CE", codigo == "204" ? "DES" : "CLI", codigo == "204" ? "CLI" : "DES"),
                numero_transaccion = codigo + "-" + secuenciaSri, fecha_transaccion = DateTime.Today,
                numero_identificacion = compra ? PROVEEDOR : CLIENTE, razon_social = compra ? "PROVEEDOR CE" : "CLIENTE CE", nombre_comercial = compra ? "PROVEEDOR CE" : "CLIENTE CE",
                direccion = "GUAYAQUIL, AV. 9 DE OCTUBRE", telefono = "042345678", email = "ce@ejemplo.ec",
                codigo_establecimiento_sri = punto.gen_establecimiento.codigo_sri, codigo_punto_emision_sri = punto.codigo_sri, secuencia_sri = secuenciaSri
            };
            // Both SRI sides of a factura a credit note or a guide refers to.
            if (idRelacionada != null)
            {
                var relacionada = new TransaccionControlador().obtenerPorId(idRelacionada.Value);
                t.id_transaccion_relacionada = relacionada.id_transaccion;
                t.codigo_establecimiento_relacionado_sri = relacionada.codigo_establecimiento_sri;
                t.codigo_punto_emision_relacionado_sri = relacionada.codigo_punto_emision_sri;
                t.secuencia_relacionada_sri = relacionada.secuencia_sri;
                // Takes the related factura's authorization number, or an empty string when it has
                // no authorization row.
                t.autorizacion_relacionada_sri = new AutorizacionCEControlador().obtenerPorIdTipoTransaccionPorIdReferencia(relacionada.id_tipo_transaccion, (int)relacionada.id_transaccion)?.numero_autorizacion ?? string.Empty;
            }
            // Shipping guides also need a carrier and a recipient, transport dates of today and
            // tomorrow, a reason and a route.
            if (codigo == "204")
            {
                tipoTercero(TRANSPORTISTA, "RUC", "TRANSPORTES CE", "TRA");
                t.numero_identificacion_transportista = TRANSPORTISTA;
                t.nombres_transaportista = "TRANSPORTES CE";
                t.placa_transporte = "PBA-1234";
                t.fecha_inicio_traslado = DateTime.Today;
                t.fecha_fin_transporte = DateTime.Today.AddDays(1);
                t.numero_identificacion_destinatario = CLIENTE;
                t.nombres_destinatario = "CLIENTE CE";
                t.direccion_destinatario = "GUAYAQUIL, AV. 9 DE OCTUBRE";
                t.id_motivo_traslado = id("MOTTRA", "VEN");
                t.ruta_traslado = "QUITO - GUAYAQUIL";
            }
            // Adding lines in this order gives the XML detail tariffs 15, 0, 15.
            foreach (var (cantidad, precio, porcentaje) in new[] { (2m, 10m, "IVA15"), (1m, 5.5m, "IVA0"), (1m, 4m, "IVA15") })
            {
                var impuesto = iva.Single(a => a.nemonico == porcentaje);
                // Tax is rounded to cents per line: 2 x 10.00 = 20.00 at 15 % gives 3.00, 1 x 4.00
                // gives 0.60, and 5.50 at 0 % gives 0.00. valor_total adds the tax to the net.
                decimal neto = cantidad * precio, valorIva = Math.Round(neto * Convert.ToDecimal(impuesto.valor) / 100, 2);
                var linea = new inv_detalle_transaccion
                {
                    fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_item = producto.id_item, cantidad = cantidad, factor_multiplicador = 1,
                    codigo_producto = producto.codigo, nombre_producto = producto.nombre, precio_unitario = precio, precio_total = neto, descuento_unitario = 0, descuento_total = 0,
                    precio_unitario_neto = precio, precio_total_neto = neto, valor_unitario = precio, valor_total = neto + valorIva, unidad_medida = "UNIDAD", codigo_transaccion = codigo
                };
                linea.inv_detalle_transaccion_impuesto.Add(new inv_detalle_transaccion_impuesto { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_impuesto_o_recargo = impuesto.id_catalogo_sri, valor_total_impuesto_o_recargo = valorIva });
                t.inv_detalle_transaccion.Add(linea);
            }
            // 33.10 equals the sum of the line totals: 23.00 + 5.50 + 4.60.
            t.gen_detalle_pago.Add(new gen_detalle_pago
            {
                fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, fecha_efectivizacion = DateTime.Today, valor_pago = 33.10m,
                id_forma_pago_empresa = new FormaPagoControlador().listarTodo().Single(a => a.nemonico == "EFE").gen_forma_pago_empresa.First(a => a.id_empresa == ConstantesGlobales.ID_EMPRESA).id_forma_pago_empresa
            });
            // ajustar runs after the lines and payment are attached and before saving, so it can
            // remove them or change the payment method.
            ajustar?.Invoke(t);
            var transacciones = new TransaccionControlador { invTransaccion = t };
            if (!transacciones.persistir()) throw new InvalidOperationException(transacciones.mensaje);
            // The id is read after persistir has saved the transaction.
            return t.id_transaccion;
        }

        /// <summary>A company payment method whose method has no SRI code.</summary>
        public static long formaPagoSinCodigoSri()
        {
            // Every call makes a new SINSRI method, linked only to the current company and with no
            // SRI code set.
            var formaPago = new FormaPagoControlador();
            var nueva = new gen_forma_pago { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, nemonico = "SINSRI", nombre = "SIN CÓDIGO SRI", dias_credito = 0 };
            nueva.gen_forma_pago_empresa.Add(new gen_forma_pago_empresa { fecha_crea = DateTime.Now, fecha_actualiza = DateTime.Now, id_empresa = ConstantesGlobales.ID_EMPRESA });
            if (!formaPago.persistir(nueva)) throw new InvalidOperationException(formaPago.mensaje);
            return nueva.gen_forma_pago_empresa.Single().id_forma_pago_empresa;
        }

        /// <summary>One call of the pipeline on the transaction, as the program makes it.</summary>
        public List<GenericoDto> autorizar(string codigo, long idTransaccion, AutorizacionCEControlador controlador = null)
        {
            // Uses the given controller when there is one, so a test can read its mensaje
            // afterwards. The id is narrowed to int for the controller call.
            return (controlador ?? new AutorizacionCEControlador()).generarFirmarAutorizarCE(empresa, new TipoTransaccionControlador().obtenerPorCodigo(codigo), (int)idTransaccion, estados, temporal, final);
        }

        /// <summary>The stored authorization row, read afresh.</summary>
        public static ce_autorizacion autorizacion(string codigo, long idTransaccion)
        {
            // Uses a new controller each time, so the row reflects what the last call stored.
            return new AutorizacionCEControlador().obtenerPorIdTipoTransaccionPorIdReferencia(new TipoTransaccionControlador().obtenerPorCodigo(codigo).id_tipo_transaccion, (int)idTransaccion);
        }
    }
}
