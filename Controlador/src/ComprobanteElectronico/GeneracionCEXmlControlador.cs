/*
 * Builds one electronic-voucher XML file for a stored transaction and reports success through a
 * boolean and the mensaje property. generarDocumentoElectronicoXml hands off to
 * generarDocumentoXml. That method loads the company, the transaction lines, the authorization
 * settings and the tax rows through other controllers, validates the required codes, builds the
 * access key and writes a file named after that key into the given folder. The transaction type
 * code picks the root element and the blocks written: 200, 202 and 204 map to factura, notaCredito
 * and guiaRemision, and any other code maps to liquidacionCompra, with 111 getting its own field
 * variants.
 */
using Controlador.General;
using Controlador.Negocio;
using Dto.General;
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace Controlador.ComprobanteElectronico
{
    /// <summary>
    /// Holds no state besides mensaje; each call creates its own helper controllers, so nothing
    /// from one run carries into the next except the files it has written.
    /// </summary>
    public class GeneracionCEXmlControlador
    {
        #region Propiedades

        /// <summary>
        /// Validation failures from the last run, one message per line joined with "\n"; it is
        /// reset to empty at the start of generarDocumentoXml and stays empty when validation
        /// passes, since nothing else appends to it.
        /// </summary>
        public string mensaje { get; set; }

        #endregion

        #region Metodos Publicos

        /// <summary>
        /// Returns true once the file has been written and sets claveAcceso to the key used as the
        /// file name; on false the key stays empty, no file is created and mensaje holds the
        /// reasons. Exceptions from loading or writing are not caught here and reach the caller.
        /// </summary>
        public bool generarDocumentoElectronicoXml(long idTransaccion, string codigoTransaccion, string ruta, out string claveAcceso)
        {
            claveAcceso = string.Empty;
            // The private method assigns claveAcceso itself, so the empty value set above only
            // survives when validation fails.
            return generarDocumentoXml(idTransaccion, ruta, out claveAcceso);
        }

        #endregion

        #region Metodos Privados

        /// <summary>
        /// Works in two phases: validation collects every problem into mensaje before anything is
        /// written, and only when all checks pass does it build the key, group the taxes and stream
        /// the XML. Both phases read header data through the first element of listaDetalle, whose
        /// rows are all loaded by the one idTransaccion.
        /// </summary>
        private bool generarDocumentoXml(long idTransaccion, string ruta, out string claveAcceso)
        {
            //INICIO VARIABLES GLOBALES
            bool respuesta = true;
            //variable donde se guardar la clave de acceso del documento electronico
            claveAcceso = string.Empty;
            EmpresaControlador empresaControlador = new EmpresaControlador();
            // Company data (identification, names, address, regime legend, currency and voucher
            // version) is read later from genEmpresa after this lookup by the fixed company id, so
            // the output describes that single company whatever the transaction.
            empresaControlador.obtenerPorId(ConstantesGlobales.ID_EMPRESA);
            // variable para mostrar el o los mensajes de la cuales presentaron problemas en el proceso         
            mensaje = "";
            //FIN VARIABLES GLOBALES

            //////INICIO VALIDACIONES

            //obtengo el detalle de la transaccion por el id de la transaccion
            DetalleTransaccionControlador detalleTransaccionControlador = new DetalleTransaccionControlador();
            // Every detail row of the transaction with its navigation properties; the first
            // element supplies the header transaction, buyer and payments, and all elements feed
            // the totals and the detalles block.
            List<inv_detalle_transaccion> listaDetalle = detalleTransaccionControlador.listarTodosCamposPorIdTransaccion(idTransaccion);
            // Only the identification-code check below uses this; when the list is empty it stays
            // a new, unused instance.
            gen_tercero terceroComprador = new gen_tercero();

            // With no detail rows the remaining checks cannot run, so this single message is the
            // one reported and the method returns false without touching the disk.
            if (listaDetalle.Count.Equals(0))
            {
                mensaje += "NO SE HA ENCONTRADO NINGUN DETALLE EN EL DOCUMENTO";
                respuesta = false;
            }
            else
            {
                //guardo el tercero del comprador
                terceroComprador = listaDetalle.FirstOrDefault().inv_transaccion.gen_tipo_tercero.gen_empresa_tercero.gen_tercero;

                //verificar si la transaccion tiene el codigo de la identificacion
                if (string.IsNullOrEmpty(terceroComprador.gen_catalogo_general_tipo_identificacion.codigo))
                {
                    // Each failing check appends its message and adds a newline only when mensaje
                    // already has text, so two failures give "...DEL COMPRADOR\nNO SE HA
                    // ENCONTRADO LA SECUENCIA DEL DOCUMENTO" with no leading blank line; checks do
                    // not stop at the first failure.
                    mensaje += ((string.IsNullOrEmpty(mensaje)) ? string.Empty : "\n") + "NO SE HA ENCONTRADO EL CODIGO DEL TIPO DE IDENTIFICACION DEL COMPRADOR";
                    respuesta = false;
                }

                //verificar si la transaccion tiene el codigo del documento
                if (string.IsNullOrEmpty(listaDetalle.FirstOrDefault().inv_transaccion.gen_tipo_transaccion.codigo_comprobante_electronico_sri))
                {
                    // The voucher code checked here later becomes part of the access key and the
                    // codDoc element, so both depend on it being filled.
                    mensaje += ((string.IsNullOrEmpty(mensaje)) ? string.Empty : "\n") + "NO SE HA ENCONTRADO EL CODIGO DEL TIPO DE DOCUMENTO";
                    respuesta = false;
                }
                //verificar si la transaccion tiene el establecimiento y el codigo de la misma
                if (string.IsNullOrEmpty(listaDetalle.FirstOrDefault().inv_transaccion.gen_punto_emision.gen_establecimiento.codigo_sri))
                {
                    // This checks the establishment record reached through the emission point; the
                    // key and the estab element take the transaction's own
                    // codigo_establecimiento_sri instead, which this check does not read.
                    mensaje += ((string.IsNullOrEmpty(mensaje)) ? string.Empty : "\n") + "NO SE HA ENCONTRADO EL CODIGO DEL ESTABLECIMIENTO";
                    respuesta = false;
                }

                //verificar si la transaccion tiene el punto de emision y el codigo de la misma
                if (string.IsNullOrEmpty(listaDetalle.FirstOrDefault().inv_transaccion.gen_punto_emision.codigo_sri))
                {
                    // As above, the record's code is checked here while the key and ptoEmi take
                    // codigo_punto_emision_sri from the transaction itself.
                    mensaje += ((string.IsNullOrEmpty(mensaje)) ? string.Empty : "\n") + "NO SE HA ENCONTRADO EL CODIGO DEL PUNTO DE EMISION";
                    respuesta = false;
                }

                //verificar que el documento tenga la secuencia
                if (string.IsNullOrEmpty(listaDetalle.FirstOrDefault().inv_transaccion.secuencia_sri))
                {
                    // secuencia_sri is later left-padded with zeros to nine characters for the key
                    // and the secuencial element, e.g. "57" becomes "000000057"; PadLeft never
                    // shortens a longer value.
                    mensaje += ((string.IsNullOrEmpty(mensaje)) ? string.Empty : "\n") + "NO SE HA ENCONTRADO LA SECUENCIA DEL DOCUMENTO";
                    respuesta = false;
                }

                //verificar que exista la forma de pago en el documento cuando algun detalle tiene valor total,
                //en los comprobantes que llevan el bloque de pagos (factura y liquidacion de compra)
                if ((listaDetalle.FirstOrDefault().inv_transaccion.gen_tipo_transaccion.codigo.Equals("200") || listaDetalle.FirstOrDefault().inv_transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                    && listaDetalle.Any(a => !a.valor_total.Value.Equals(decimal.Zero)))
                {
                    // Reached only for type codes 200 and 111 when at least one detail line has a
                    // non-zero valor_total; it requires at least one payment row not marked
                    // borrado.
                    if (!listaDetalle.FirstOrDefault().inv_transaccion.gen_detalle_pago.Any(a => !a.borrado))
                    {
                        mensaje += ((string.IsNullOrEmpty(mensaje)) ? string.Empty : "\n") + "NO HA ESPECIFICADO LA(S) FORMA(S) DE PAGO";
                        respuesta = false;
                    }
                    else
                    {
                        // Every non-deleted payment must map to a payment form with id_codigo_sri
                        // set, and one missing value among several rows is enough to fail; the XML
                        // itself later writes the code from gen_catalogo_sri_codigo.codigo.
                        if (listaDetalle.FirstOrDefault().inv_transaccion.gen_detalle_pago.Any(a => !a.borrado && !a.gen_forma_pago_empresa.gen_forma_pago.id_codigo_sri.HasValue))
                        {
                            mensaje += ((string.IsNullOrEmpty(mensaje)) ? string.Empty : "\n") + "LA(S) FORMA(S) DE PAGO NO ESTA(N) CONFIGURADA(S) CON EL (LOS) CODIGO(S) DEL SRI";
                            respuesta = false;
                        }
                    }
                }
            }


            //////FIN VALIDACIONES

            if (respuesta)
            {
                //Se instancia la clase UtilitarioControlador
                UtilitarioControlador utilitarioControlador = new UtilitarioControlador();

                //Se llama a la autorizacion, si la secuencia del documento no esta autorizada tiene que salir un mensaje para que se autorice
                AutorizacionCEControlador autorizacionControlador = new AutorizacionCEControlador();
                // Loads the authorization settings for this transaction type and id;
                // ceAutorizacion then supplies the ambiente and emission-type codes to both the
                // access key and infoTributaria. Convert.ToInt32 throws OverflowException if
                // id_transaccion exceeds the int range.
                autorizacionControlador.obtenerPorIdTipoTransaccionPorIdReferencia(listaDetalle.FirstOrDefault().inv_transaccion.id_tipo_transaccion, Convert.ToInt32(listaDetalle.FirstOrDefault().inv_transaccion.id_transaccion));

                //Generar la clave de acceso donde se asigna en la hoja de datos y calcula el digito verificador.
                claveAcceso = string.Format("{0:ddMMyyyy}", listaDetalle.FirstOrDefault().inv_transaccion.fecha_transaccion)
                            + listaDetalle.FirstOrDefault().inv_transaccion.gen_tipo_transaccion.codigo_comprobante_electronico_sri
                            + empresaControlador.genEmpresa.numero_identificacion
                            + autorizacionControlador.ceAutorizacion.gen_catalogo_general_ambiente.codigo
                            + listaDetalle.FirstOrDefault().inv_transaccion.codigo_establecimiento_sri
                            + listaDetalle.FirstOrDefault().inv_transaccion.codigo_punto_emision_sri
                            + listaDetalle.FirstOrDefault().inv_transaccion.secuencia_sri.PadLeft(9, '0')
                            + "12345678"
                            + autorizacionControlador.ceAutorizacion.gen_catalogo_general_tipo_emision.codigo;

                // The key above concatenates, in this order, the transaction date as ddMMyyyy, the
                // voucher code, the company identification, the ambiente code, the establishment
                // and emission point codes, the sequence padded to nine digits, the fixed literal
                // 12345678 and the emission-type code; e.g. sequence "57" contributes "000000057".
                // The helper named for a mod 11 check digit receives that string, and its return
                // value becomes both the key and the file name.
                claveAcceso = utilitarioControlador.obtenerClaveAccesoConDigitoVerificadorMod11(claveAcceso);

                #region Lista de los impuestos por la remision completa

                DetalleTransaccionImpuestoControlador detalleTransaccionImpuestoControlador = new DetalleTransaccionImpuestoControlador();
                // Tax rows for the whole transaction, loaded apart from the per-line tax
                // collections that each detalle reads later.
                List<inv_detalle_transaccion_impuesto> listaImpuestos = detalleTransaccionImpuestoControlador.listarPorIdTransaccion(idTransaccion);

                // Collapses the tax rows into one entry per parent and child catalog code, summing
                // the line net price as taxable base and the tax amount, then sorts by code and
                // then percentage code. E.g. two rows with the same pair and bases 10.00 and 5.50
                // give one entry with base 15.50. Sum over nullable decimals skips nulls and
                // yields zero for an all-null group, so the later .Value calls read a number.
                List<(string codigo, string codigoPorcentaje, decimal? baseImponible, decimal? valor)> listaImpuestosGroup =
                    (from r in listaImpuestos
                     group r by new
                     {
                         // The parent catalog entry gives the tax code and the entry itself the
                         // percentage code; the per-line impuestos block writes the same pair.
                         padreImpuesto = r.gen_catalogo_sri.gen_catalogo_sri_up.codigo,
                         hijoImpuesto = r.gen_catalogo_sri.codigo,
                     } into grupo
                     select (
                        codigo: grupo.Key.padreImpuesto,
                        codigoPorcentaje: grupo.Key.hijoImpuesto,
                        grupo.Sum(s => s.inv_detalle_transaccion.precio_total_neto),
                        grupo.Sum(s => s.valor_total_impuesto_o_recargo)
                     )).ToList().OrderBy(a => a.codigo).ThenBy(a => a.codigoPorcentaje).ToList();

                #endregion

                //se obtiene las respectivos datos de la transaccion
                inv_transaccion transaccion = listaDetalle.FirstOrDefault().inv_transaccion;
                #region GENERAR EL ARCHIVO XML EN FORMA LOCAL

                // generar el archivo xml en local
                using XmlTextWriter writter = new XmlTextWriter(ruta + claveAcceso + ".xml", Encoding.UTF8);

                //etiqueta raíz del comprobante: 
                writter.WriteStartDocument(true);
                // The file name is ruta followed directly by the key and ".xml", so ruta has to
                // end with a directory separator, and an existing file of that name is
                // overwritten. WriteStartDocument(true) declares standalone="yes"; the two-space
                // indentation only changes layout.
                writter.Formatting = Formatting.Indented;
                writter.Indentation = 2;

                //artibutos para identificar que el documento es: factura, nota de credito,nota de debito, guia remision

                writter.WriteStartElement(
                    transaccion.gen_tipo_transaccion.codigo.Equals("200") ? "factura" :
                    transaccion.gen_tipo_transaccion.codigo.Equals("202") ? "notaCredito" :
                    transaccion.gen_tipo_transaccion.codigo.Equals("204") ? "guiaRemision" :
                    "liquidacionCompra");
                // The root name comes from the type code: 200 gives factura, 202 notaCredito, 204
                // guiaRemision, and any other code, 111 included, gives liquidacionCompra. The id
                // attribute is the fixed text comprobante, and version comes from the company's
                // voucher version catalog, the same code that later sets the quantity and unit
                // price decimals.
                writter.WriteAttributeString("id", "comprobante");
                writter.WriteAttributeString("version", empresaControlador.genEmpresa.gen_catalogo_general_version_c_e.codigo);

                //INICIO GENERAR EL APARTADO DE LA INFORMACION TRIBUTARIA EN EL ARCHIVO XML
                writter.WriteStartElement("infoTributaria");
                // infoTributaria repeats the values that went into the key (ambiente, emission
                // type, identification, voucher code, establishment, point and padded sequence)
                // from the same sources, so the key and these elements agree.
                writter.WriteStartElement("ambiente");
                writter.WriteString(autorizacionControlador.ceAutorizacion.gen_catalogo_general_ambiente.codigo); //'Ambiente
                writter.WriteEndElement();
                writter.WriteStartElement("tipoEmision");
                writter.WriteString(autorizacionControlador.ceAutorizacion.gen_catalogo_general_tipo_emision.codigo); //'Emision
                writter.WriteEndElement();
                writter.WriteStartElement("razonSocial");
                // Company names are written as stored; WriteString escapes characters such as &
                // and <.
                writter.WriteString(empresaControlador.genEmpresa.razon_social); //'Razón Social
                writter.WriteEndElement();
                writter.WriteStartElement("nombreComercial");
                writter.WriteString(empresaControlador.genEmpresa.nombre_comercial); // Nombre Comercial
                writter.WriteEndElement();
                writter.WriteStartElement("ruc");
                writter.WriteString(empresaControlador.genEmpresa.numero_identificacion); // RUC
                writter.WriteEndElement();
                // The same string is the file name, so a caller can find the file from the
                // claveAcceso it receives.
                writter.WriteStartElement("claveAcceso");
                writter.WriteString(claveAcceso); // claveAccesoDocumento
                writter.WriteEndElement();
                writter.WriteStartElement("codDoc");
                writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.gen_tipo_transaccion.codigo_comprobante_electronico_sri); //' Tipo de Comprobante
                writter.WriteEndElement();
                writter.WriteStartElement("estab");
                writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.codigo_establecimiento_sri); //' Codigo Establecimiento
                writter.WriteEndElement();
                writter.WriteStartElement("ptoEmi");
                writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.codigo_punto_emision_sri); //' Punto de Emisión
                writter.WriteEndElement();
                writter.WriteStartElement("secuencial");
                writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.secuencia_sri.PadLeft(9, '0')); //' Secuencial de Comprobante
                writter.WriteEndElement();
                // Joins calle_principal, numero_lote and calle_secundaria; the first space needs
                // both of the first two parts and the second space needs all three, e.g. "Av Uno",
                // "12" and "Dos" give "Av Uno 12 Dos".
                writter.WriteStartElement("dirMatriz");
                writter.WriteString(empresaControlador.genEmpresa.calle_principal +
                    ((!string.IsNullOrEmpty(empresaControlador.genEmpresa.calle_principal) && !string.IsNullOrEmpty(empresaControlador.genEmpresa.numero_lote)) ? " " : string.Empty)
                    + empresaControlador.genEmpresa.numero_lote +
                    ((!string.IsNullOrEmpty(empresaControlador.genEmpresa.calle_principal) && !string.IsNullOrEmpty(empresaControlador.genEmpresa.numero_lote) && !string.IsNullOrEmpty(empresaControlador.genEmpresa.calle_secundaria)) ? " " : string.Empty)
                    + empresaControlador.genEmpresa.calle_secundaria); //' Dirección Matriz
                writter.WriteEndElement();


                //INICIO DE LEYENDAS DE DEL REGIMEN
                //verificar si la leyenda del regimen de la empresa contiene la palabra micro y generar el mensaje sobre porque empresa
                if (empresaControlador.genEmpresa.leyenda_regimen.ToUpper().Contains("MICRO"))
                {
                    // Written when the upper-cased regime legend contains MICRO; the element text
                    // is the full legend, not just the matched word.
                    writter.WriteStartElement("regimenMicroempresas");
                    writter.WriteString(empresaControlador.genEmpresa.leyenda_regimen);
                    writter.WriteEndElement();
                }

                //verificar si es el agente de retencion por el cual generar el XML
                if (empresaControlador.genEmpresa.es_agente_retencion)
                {
                    // The es_agente_retencion flag decides this element, and the resolution text
                    // is its value.
                    writter.WriteStartElement("agenteRetencion");
                    writter.WriteString(empresaControlador.genEmpresa.resolucion_agente_retencion);
                    writter.WriteEndElement();
                }

                //verificar si la leyenda del regimen de la empresa contiene la cadena de texto rimpe y generar el mensaje sobre porque empresa
                if (empresaControlador.genEmpresa.leyenda_regimen.ToUpper().Contains("RIMPE"))
                {
                    // Tested independently of MICRO, so a legend containing both words yields both
                    // elements, in the order regimenMicroempresas, agenteRetencion,
                    // contribuyenteRimpe.
                    writter.WriteStartElement("contribuyenteRimpe");
                    writter.WriteString(empresaControlador.genEmpresa.leyenda_regimen);
                    writter.WriteEndElement();
                }

                // Closes infoTributaria; the type-specific info element opened next is its sibling
                // under the root.
                writter.WriteEndElement();

                #endregion
                // Opens infoFactura, infoNotaCredito, infoGuiaRemision or infoLiquidacionCompra
                // with the same mapping as the root. For 204 it is closed inside the 204 block,
                // and for 200, 202 and 111 after the totals and payments.
                writter.WriteStartElement(
                    transaccion.gen_tipo_transaccion.codigo.Equals("200") ? "infoFactura" :
                    transaccion.gen_tipo_transaccion.codigo.Equals("202") ? "infoNotaCredito" :
                    transaccion.gen_tipo_transaccion.codigo.Equals("204") ? "infoGuiaRemision" :
                    "infoLiquidacionCompra");

                // fechaEmision is written for 200, 202 and 111 only; the remission guide uses
                // transport start and end dates instead. In the custom format the "/" is the
                // current culture's date separator.
                if (transaccion.gen_tipo_transaccion.codigo.Equals("200") || transaccion.gen_tipo_transaccion.codigo.Equals("202") || transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                {
                    writter.WriteStartElement("fechaEmision");
                    writter.WriteString(string.Format("{0:dd/MM/yyyy}", listaDetalle.FirstOrDefault().inv_transaccion.fecha_transaccion)); //' Fecha de Emisión
                    writter.WriteEndElement();
                }

                //// PARA DOCUMENTOS AUTORIZADOS QUE NO TIENEN ESTE CAMPO.
                writter.WriteStartElement("dirEstablecimiento");
                // An empty establishment address is written as a single "." so the element always
                // has text.
                writter.WriteString(string.IsNullOrEmpty(listaDetalle.FirstOrDefault().inv_transaccion.gen_punto_emision.gen_establecimiento.direccion) ? "." : listaDetalle.FirstOrDefault().inv_transaccion.gen_punto_emision.gen_establecimiento.direccion); //' Dirección del Establecimiento - InformaciOn Tributaria
                writter.WriteEndElement();

                //cuando es guia de remision se adiciona la dirección de partida del remitente de la mercaderia
                if (transaccion.gen_tipo_transaccion.codigo.Equals("204"))
                {
                    // dirPartida takes the same establishment address but without the "."
                    // fallback.
                    writter.WriteStartElement("dirPartida");
                    writter.WriteString(transaccion.gen_punto_emision.gen_establecimiento.direccion); ///' Dirección del Establecimiento - InformaciOn Tributaria
                    writter.WriteEndElement();
                    writter.WriteStartElement("razonSocialTransportista");
                    writter.WriteString(transaccion.nombres_transaportista); //' Nombre del Transportista
                    writter.WriteEndElement();

                    // The carrier's identification type comes from the third party found by the
                    // identification stored on the transaction; the number itself goes unchanged
                    // into rucTransportista.
                    TerceroControlador terceroControlador = new TerceroControlador();
                    terceroControlador.obtenerPorIdentificacion(transaccion.numero_identificacion_transportista);
                    writter.WriteStartElement("tipoIdentificacionTransportista");
                    writter.WriteString(terceroControlador.genTercero.gen_catalogo_general_tipo_identificacion.codigo); //' Tipo de identificacion del Transportista
                    writter.WriteEndElement();
                    writter.WriteStartElement("rucTransportista");
                    writter.WriteString(transaccion.numero_identificacion_transportista); //' Identificacion del Transportista
                    writter.WriteEndElement();
                }

                // contribuyenteEspecial is optional, and its position differs by type: for 200 and
                // 111 it comes before obligadoContabilidad, for 204 after it, and for 202 after
                // the buyer data. Moving these blocks changes the element order in the output.
                if (transaccion.gen_tipo_transaccion.codigo.Equals("200") || transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                {
                    if (!string.IsNullOrEmpty(empresaControlador.genEmpresa.resolucion_contribuyente_especial))
                    {
                        writter.WriteStartElement("contribuyenteEspecial");
                        writter.WriteString(empresaControlador.genEmpresa.resolucion_contribuyente_especial); //' Designación Contribuyente Especial
                        writter.WriteEndElement();
                    }
                }

                if (transaccion.gen_tipo_transaccion.codigo.Equals("200") || transaccion.gen_tipo_transaccion.codigo.Equals("204") || transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                {
                    // The accounting-obligation flag is written as SI or NO.
                    writter.WriteStartElement("obligadoContabilidad");
                    writter.WriteString(empresaControlador.genEmpresa.es_obligado_contabilidad ? "SI" : "NO"); //' Matriz Obligado a llevar la contabilidad
                    writter.WriteEndElement();
                }

                // Remission guide: after the carrier dates (culture date separator again) and
                // plate, the info element is closed, and destinatarios follows with a single
                // destinatario that carries its own detalles.
                if (transaccion.gen_tipo_transaccion.codigo.Equals("204"))
                {
                    if (!string.IsNullOrEmpty(empresaControlador.genEmpresa.resolucion_contribuyente_especial))
                    {
                        writter.WriteStartElement("contribuyenteEspecial");
                        writter.WriteString(empresaControlador.genEmpresa.resolucion_contribuyente_especial); //' Designación Contribuyente Especial
                        writter.WriteEndElement();
                    }
                    writter.WriteStartElement("fechaIniTransporte");
                    writter.WriteString(string.Format("{0:dd/MM/yyyy}", transaccion.fecha_inicio_traslado)); //' Fecha de inicio de transporte
                    writter.WriteEndElement();
                    writter.WriteStartElement("fechaFinTransporte");
                    writter.WriteString(string.Format("{0:dd/MM/yyyy}", transaccion.fecha_fin_transporte)); //' Fecha de final de transporte
                    writter.WriteEndElement();
                    writter.WriteStartElement("placa");
                    writter.WriteString(transaccion.placa_transporte); //' Placa del vehiculo
                    writter.WriteEndElement();
                    // Closes infoGuiaRemision; the remaining 204 elements sit outside it.
                    writter.WriteEndElement();

                    writter.WriteStartElement("destinatarios");
                    writter.WriteStartElement("destinatario");
                    writter.WriteStartElement("identificacionDestinatario");
                    writter.WriteString(transaccion.numero_identificacion_destinatario); //' identificacion del destinatario
                    writter.WriteEndElement();
                    writter.WriteStartElement("razonSocialDestinatario");
                    writter.WriteString(transaccion.nombres_destinatario); //' Razon social del destinatario
                    writter.WriteEndElement();
                    writter.WriteStartElement("dirDestinatario");
                    writter.WriteString(transaccion.direccion_destinatario); //' Direccion del destinatario
                    writter.WriteEndElement();
                    writter.WriteStartElement("motivoTraslado");
                    // Writes the catalog name of the transfer reason, not its code.
                    writter.WriteString(transaccion.gen_catalogo_general_motivo_traslado.nombre); //' Motivo de traslado
                    writter.WriteEndElement();
                    writter.WriteStartElement("docAduaneroUnico");
                    writter.WriteString(transaccion.documento_aduanero_unico); //' Documento Aduanero Unico
                    writter.WriteEndElement();
                    // codEstabDestino appears only when a destination establishment code is set.
                    if (!string.IsNullOrEmpty(transaccion.codigo_establecimiento_destino_sri))
                    {
                        writter.WriteStartElement("codEstabDestino");
                        writter.WriteString(transaccion.codigo_establecimiento_destino_sri); //' Codigo del establecimiento destino
                        writter.WriteEndElement();
                    }
                    writter.WriteStartElement("ruta");
                    writter.WriteString(transaccion.ruta_traslado); //' Ruta del traslado
                    writter.WriteEndElement();
                    writter.WriteStartElement("codDocSustento");
                    // Fixed literal; every guide gets the same support document code whatever the
                    // related document is.
                    writter.WriteString("01"); //' Codigo del documento sustento
                    writter.WriteEndElement();

                    // Built only to test its length: with three-character codes and a sequence
                    // padded to nine, e.g. "001" + "002" + "000000123", it has 15 characters and
                    // numDocSustento is written as 001-002-000000123. Any other length leaves the
                    // element out.
                    string numeroDocumenSustentoRelacionado = transaccion.codigo_establecimiento_relacionado_sri + transaccion.codigo_punto_emision_relacionado_sri + transaccion.secuencia_relacionada_sri.PadLeft(9, '0');

                    //Si el numero del documento relacionado tiene 15 digitos se procede a guardar en el xml
                    if (numeroDocumenSustentoRelacionado.Length == 15)
                    {
                        writter.WriteStartElement("numDocSustento");
                        writter.WriteString(transaccion.codigo_establecimiento_relacionado_sri + "-" + transaccion.codigo_punto_emision_relacionado_sri + "-" + transaccion.secuencia_relacionada_sri.PadLeft(9, '0')); //' Numero del documento sustento
                        writter.WriteEndElement();
                    }

                    // The related authorization is written only when its length is 10, 37 or 49;
                    // any other length, empty included, omits the element.
                    if (transaccion.autorizacion_relacionada_sri.Length == 10 || transaccion.autorizacion_relacionada_sri.Length == 37 || transaccion.autorizacion_relacionada_sri.Length == 49)
                    {
                        writter.WriteStartElement("numAutDocSustento");
                        writter.WriteString(transaccion.autorizacion_relacionada_sri); //' Autorizacion del documento sustento
                        writter.WriteEndElement();
                    }

                    // The support document date written here is the guide's own fecha_transaccion.
                    writter.WriteStartElement("fechaEmisionDocSustento");
                    writter.WriteString(string.Format("{0:dd/MM/yyyy}", transaccion.fecha_transaccion)); //' Fecha del documento sustento
                    writter.WriteEndElement();
                    writter.WriteStartElement("detalles");
                    // Guide lines carry only codes, description and quantity; codes are cut to 25
                    // characters and the description to 300, so a 30-character code keeps its
                    // first 25.
                    foreach (inv_detalle_transaccion detalle in listaDetalle)
                    {
                        writter.WriteStartElement("detalle");
                        writter.WriteStartElement("codigoInterno");
                        writter.WriteString(detalle.codigo_producto.Length > 25 ? detalle.codigo_producto.Substring(0, 25) : detalle.codigo_producto); //' Codigo Interno
                        writter.WriteEndElement();
                        if (!string.IsNullOrEmpty(detalle.inv_item.codigo_alterno))
                        {
                            writter.WriteStartElement("codigoAdicional");
                            writter.WriteString(detalle.inv_item.codigo_alterno.Length > 25 ? detalle.inv_item.codigo_alterno.Substring(0, 25) : detalle.inv_item.codigo_alterno); //'Codigo Adicional
                            writter.WriteEndElement();
                        }
                        writter.WriteStartElement("descripcion");
                        writter.WriteString(detalle.nombre_producto.Length > 300 ? detalle.nombre_producto.Substring(0, 300) : detalle.nombre_producto); //'Descripcion del item
                        writter.WriteEndElement();

                        writter.WriteStartElement("cantidad");
                        // Quantity decimals follow the voucher version: code 1.0.0 gives N2 and
                        // any other gives N6, so 3 becomes 3.00 or 3.000000. The N format uses the
                        // current culture; the text goes through
                        // obtenerNumeroConSeparadorDecimalSistema, and any remaining comma is
                        // replaced by a dot.
                        writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(detalle.cantidad.ToString("N" + (empresaControlador.genEmpresa.gen_catalogo_general_version_c_e.codigo.Equals("1.0.0") ? "2" : "6"))).Replace(',', '.')); //'Cantidad del item
                        writter.WriteEndElement();
                        writter.WriteEndElement();
                    }
                    // Closes detalles, then destinatario, then destinatarios; the root itself is
                    // closed at the end of the method.
                    writter.WriteEndElement();
                    writter.WriteEndElement();

                    writter.WriteEndElement();
                }

                // Codes 200, 202 and 111 share this section; 111 uses Proveedor element names
                // where the others use Comprador.
                if (transaccion.gen_tipo_transaccion.codigo.Equals("200") || transaccion.gen_tipo_transaccion.codigo.Equals("202") || transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                {
                    writter.WriteStartElement(transaccion.gen_tipo_transaccion.codigo.Equals("111") ? "tipoIdentificacionProveedor" : "tipoIdentificacionComprador");
                    // The identification type comes from the third party linked through the
                    // transaction's tipo tercero, the same value checked during validation.
                    writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.gen_tipo_tercero.gen_empresa_tercero.gen_tercero.gen_catalogo_general_tipo_identificacion.codigo); //' Tipo de Identificación del Comprador
                    writter.WriteEndElement();
                    writter.WriteStartElement(transaccion.gen_tipo_transaccion.codigo.Equals("111") ? "razonSocialProveedor" : "razonSocialComprador");
                    // When numero_identificacion equals the literal 9999999999999, the fixed name
                    // CONSUMIDOR FINAL replaces the stored razon_social.
                    writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.numero_identificacion.Equals("9999999999999") ? "CONSUMIDOR FINAL" : listaDetalle.FirstOrDefault().inv_transaccion.razon_social); //'Apellidos y Nombres del Cliente
                    writter.WriteEndElement();
                    writter.WriteStartElement(transaccion.gen_tipo_transaccion.codigo.Equals("111") ? "identificacionProveedor" : "identificacionComprador");
                    writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.numero_identificacion); //'Identificación del Cliente
                    writter.WriteEndElement();

                    // Credit note only: after the optional contribuyenteEspecial and the
                    // accounting flag, it names the modified document with a fixed 01 code and the
                    // related establishment, point and padded sequence joined with dashes, e.g.
                    // 001-002-000000123.
                    if (transaccion.gen_tipo_transaccion.codigo.Equals("202"))
                    {
                        if (!string.IsNullOrEmpty(empresaControlador.genEmpresa.resolucion_contribuyente_especial))
                        {
                            writter.WriteStartElement("contribuyenteEspecial");
                            writter.WriteString(empresaControlador.genEmpresa.resolucion_contribuyente_especial); //' Designación Contribuyente Especial
                            writter.WriteEndElement();
                        }

                        writter.WriteStartElement("obligadoContabilidad");
                        writter.WriteString(empresaControlador.genEmpresa.es_obligado_contabilidad ? "SI" : "NO"); //' Matriz Obligado a llevar la contabilidad
                        writter.WriteEndElement();

                        writter.WriteStartElement("codDocModificado");
                        writter.WriteString("01"); //' codigo  documento modificado--factura
                        writter.WriteEndElement();

                        writter.WriteStartElement("numDocModificado");
                        writter.WriteString(transaccion.codigo_establecimiento_relacionado_sri + "-" + transaccion.codigo_punto_emision_relacionado_sri + "-" + transaccion.secuencia_relacionada_sri.PadLeft(9, '0')); //' numero documento modificado
                        writter.WriteEndElement();

                        // fechaEmisionDocSustento takes the credit note's own fecha_transaccion.
                        writter.WriteStartElement("fechaEmisionDocSustento");
                        writter.WriteString(string.Format("{0:dd/MM/yyyy}", transaccion.fecha_transaccion)); //' Fecha del documento sustento
                        writter.WriteEndElement();
                    }

                    if (transaccion.gen_tipo_transaccion.codigo.Equals("200") || transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                    {
                        // The address is written for 200 and 111 even when empty, unlike the
                        // optional Dirección field in infoAdicional.
                        writter.WriteStartElement(transaccion.gen_tipo_transaccion.codigo.Equals("111") ? "direccionProveedor" : "direccionComprador");
                        writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.direccion); //'Direccion del comprador
                        writter.WriteEndElement();
                    }

                    writter.WriteStartElement("totalSinImpuestos");
                    // Sum of the lines' precio_total_neto as N2, e.g. lines of 10.00 and 5.25 give
                    // 15.25; Sum skips null values.
                    writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(listaDetalle.Sum(a => a.precio_total_neto).Value.ToString("N2")).Replace(',', '.')); //' Sina acumulacion del precio total si impuesto de los detalle
                    writter.WriteEndElement();

                    if (transaccion.gen_tipo_transaccion.codigo.Equals("202"))
                    {
                        writter.WriteStartElement("valorModificacion");
                        // For a credit note the modification value is the same net-price sum,
                        // followed by the company currency code.
                        writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(listaDetalle.Sum(a => a.precio_total_neto).Value.ToString("N2")).Replace(',', '.')); //' Sina acumulacion del precio total si impuesto de los detalle
                        writter.WriteEndElement();

                        writter.WriteStartElement("moneda");
                        writter.WriteString(empresaControlador.genEmpresa.gen_catalogo_general_moneda.codigo); //'Moneda del documento
                        writter.WriteEndElement();
                    }

                    if (transaccion.gen_tipo_transaccion.codigo.Equals("200") || transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                    {
                        writter.WriteStartElement("totalDescuento");
                        // Sum of descuento_total over all lines, in the same two-decimal form.
                        writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(listaDetalle.Sum(a => a.descuento_total).Value.ToString("N2")).Replace(',', '.')); //' Sumatoria del descuento de los detalle
                        writter.WriteEndElement();
                    }

                    #region Datos de impuestos

                    // One totalImpuesto per grouped entry of listaImpuestosGroup, in code then
                    // percentage order. Type 111 also gets a fixed descuentoAdicional of 0.00 and
                    // the fixed tarifa literal 12 in each entry; other types get only codigo,
                    // codigoPorcentaje, baseImponible and valor.
                    writter.WriteStartElement("totalConImpuestos");
                    foreach ((string codigo, string codigoPorcentaje, decimal? baseImponible, decimal? valor) impuesto in listaImpuestosGroup)
                    {
                        writter.WriteStartElement("totalImpuesto");
                        writter.WriteStartElement("codigo");
                        writter.WriteString(impuesto.codigo);
                        writter.WriteEndElement();

                        writter.WriteStartElement("codigoPorcentaje");
                        writter.WriteString(impuesto.codigoPorcentaje);
                        writter.WriteEndElement();

                        if (transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                        {
                            writter.WriteStartElement("descuentoAdicional");
                            writter.WriteString("0.00");
                            writter.WriteEndElement();
                        }

                        writter.WriteStartElement("baseImponible");
                        // Grouped base and amount go through the same N2 conversion and comma
                        // replacement as the other money fields.
                        writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(impuesto.baseImponible.Value.ToString("N2")).Replace(',', '.'));
                        writter.WriteEndElement();

                        if (transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                        {
                            writter.WriteStartElement("tarifa");
                            writter.WriteString("12");
                            writter.WriteEndElement();
                        }

                        writter.WriteStartElement("valor");
                        writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(impuesto.valor.Value.ToString("N2")).Replace(',', '.'));
                        writter.WriteEndElement();

                        writter.WriteEndElement();
                    }

                    writter.WriteEndElement();

                    #endregion Fin datos de impuestos

                    if (transaccion.gen_tipo_transaccion.codigo.Equals("202"))
                    {
                        // Every credit note gets the fixed reason DEVOLUCION.
                        writter.WriteStartElement("motivo");
                        writter.WriteString("DEVOLUCION"); //'Motivo de la nota de credito
                        writter.WriteEndElement();
                    }

                    if (transaccion.gen_tipo_transaccion.codigo.Equals("200") || transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                    {
                        if (transaccion.gen_tipo_transaccion.codigo.Equals("200"))
                        {
                            // The tip is a fixed 0.00, written only for 200.
                            writter.WriteStartElement("propina");
                            writter.WriteString("0.00"); // ' Pincipio de la propina
                            writter.WriteEndElement();
                        }

                        writter.WriteStartElement("importeTotal");
                        // importeTotal sums valor_total over all lines, separately from the
                        // grouped tax totals.
                        writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(listaDetalle.Sum(a => a.valor_total).Value.ToString("N2")).Replace(',', '.')); //' Sumatoria del valor total de los detalles
                        writter.WriteEndElement();
                    }

                    if (transaccion.gen_tipo_transaccion.codigo.Equals("200") || transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                    {
                        // For 200 and 111 moneda is the company currency code; the credit note
                        // wrote it earlier, after valorModificacion.
                        writter.WriteStartElement("moneda");
                        writter.WriteString(empresaControlador.genEmpresa.gen_catalogo_general_moneda.codigo);
                        writter.WriteEndElement();

                        if (transaccion.gen_tipo_transaccion.codigo.Equals("200"))
                        {
                            // The plate is optional for a factura and omitted when empty.
                            if (!string.IsNullOrEmpty(listaDetalle.FirstOrDefault().inv_transaccion.placa_transporte))
                            {
                                writter.WriteStartElement("placa");
                                writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.placa_transporte); //'Placa del vehiculo
                                writter.WriteEndElement();
                            }
                        }

                        // pagos appears only when a non-deleted payment row has a non-zero
                        // valor_pago. Rows are grouped by catalog form code and credit days, where
                        // form code 20 forces the days to 0, and each group sums valor_pago. E.g.
                        // two rows with the same code and 30 days paying 50 and 25 become one pago
                        // of 75.00 with plazo 30 and unidadTiempo DIAS.
                        if (listaDetalle.FirstOrDefault().inv_transaccion.gen_detalle_pago.Any(a => !a.borrado && !a.valor_pago.Equals(decimal.Zero)))
                        {
                            writter.WriteStartElement("pagos");
                            foreach ((string formaPago, decimal total, int? plazo, string unidadTiempo) pago in
                                    (from fila
                                         in listaDetalle.FirstOrDefault().inv_transaccion.gen_detalle_pago
                                     where !fila.borrado
                                     group fila by new
                                     {
                                         CODIGOSRI = fila.gen_forma_pago_empresa.gen_forma_pago.gen_catalogo_sri_codigo.codigo,
                                         DIASCREDITO = fila.gen_forma_pago_empresa.gen_forma_pago.gen_catalogo_sri_codigo.codigo.Equals("20") ? (int?)0 : fila.gen_forma_pago_empresa.gen_forma_pago.dias_credito
                                     } into g
                                     select (g.Key.CODIGOSRI, g.Sum(x => x.valor_pago), g.Key.DIASCREDITO, "DIAS")
                                 ).ToList())
                            {
                                //si el total del a suma es diferente a cero generar el pago en el xml
                                if (!pago.total.Equals(decimal.Zero))
                                {
                                    // Groups that sum to zero are skipped, so offsetting rows
                                    // produce no pago element.
                                    writter.WriteStartElement("pago");
                                    writter.WriteStartElement("formaPago");
                                    writter.WriteString(pago.formaPago); //' Forma de pago - Codigo de forma de pago SRI
                                    writter.WriteEndElement();
                                    writter.WriteStartElement("total");
                                    writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(pago.total.ToString("N2")).Replace(',', '.')); //' Forma de pago - Monto aplicado a la  FORMA DE PAGO
                                    writter.WriteEndElement();
                                    writter.WriteStartElement("plazo");
                                    // A null credit-day value prints as an empty plazo, since a
                                    // nullable int without a value converts to an empty string.
                                    writter.WriteString(pago.plazo.ToString()); //' Forma de pago - Plazo de la FORMA DE PAGO
                                    writter.WriteEndElement();
                                    writter.WriteStartElement("unidadTiempo");
                                    writter.WriteString(pago.unidadTiempo); //' Forma de pago - Unidad de tiempo del plazo
                                    writter.WriteEndElement();
                                    writter.WriteEndElement();
                                }
                            }
                            writter.WriteEndElement();
                        }
                    }

                    // Closes the info element for 200, 202 and 111; detalles follows as its
                    // sibling.
                    writter.WriteEndElement();

                    writter.WriteStartElement("detalles");
                    foreach (inv_detalle_transaccion detalle in listaDetalle)
                    {
                        writter.WriteStartElement("detalle");
                        // Code element names depend on the type: 200 and 111 use codigoPrincipal
                        // and codigoAuxiliar, 202 uses codigoInterno and codigoAdicional. The
                        // second code appears only when the item has a codigo_alterno, and both
                        // codes are cut to 25 characters.
                        writter.WriteStartElement(transaccion.gen_tipo_transaccion.codigo.Equals("200") || transaccion.gen_tipo_transaccion.codigo.Equals("111") ? "codigoPrincipal" : "codigoInterno");
                        writter.WriteString(detalle.codigo_producto.Length > 25 ? detalle.codigo_producto.Substring(0, 25) : detalle.codigo_producto); //' Codigo Interno
                        writter.WriteEndElement();
                        if (!string.IsNullOrEmpty(detalle.inv_item.codigo_alterno))
                        {
                            writter.WriteStartElement(transaccion.gen_tipo_transaccion.codigo.Equals("200") || transaccion.gen_tipo_transaccion.codigo.Equals("111") ? "codigoAuxiliar" : "codigoAdicional");
                            writter.WriteString(detalle.inv_item.codigo_alterno.Length > 25 ? detalle.inv_item.codigo_alterno.Substring(0, 25) : detalle.inv_item.codigo_alterno); //'Codigo Adicional
                            writter.WriteEndElement();
                        }
                        writter.WriteStartElement("descripcion");
                        writter.WriteString(detalle.nombre_producto.Length > 300 ? detalle.nombre_producto.Substring(0, 300) : detalle.nombre_producto); //'Descripcion del item
                        writter.WriteEndElement();

                        if (transaccion.gen_tipo_transaccion.codigo.Equals("111"))
                        {
                            // Only type 111 carries the line's unit of measure.
                            writter.WriteStartElement("unidadMedida");
                            writter.WriteString(detalle.unidad_medida); //'Unidad de medida del item
                            writter.WriteEndElement();
                        }

                        writter.WriteStartElement("cantidad");
                        writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(detalle.cantidad.ToString("N" + (empresaControlador.genEmpresa.gen_catalogo_general_version_c_e.codigo.Equals("1.0.0") ? "2" : "6"))).Replace(',', '.')); //'Cantidad del item
                        writter.WriteEndElement();

                        writter.WriteStartElement("precioUnitario");
                        // The unit price uses the same version-driven decimals as the quantity,
                        // while discount and line total always use two.
                        writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(detalle.precio_unitario.Value.ToString("N" + (empresaControlador.genEmpresa.gen_catalogo_general_version_c_e.codigo.Equals("1.0.0") ? "2" : "6"))).Replace(',', '.')); //'Valor unitario del item
                        writter.WriteEndElement();
                        writter.WriteStartElement("descuento");
                        // A null line discount is written as 0.00 without going through the
                        // conversion.
                        writter.WriteString(detalle.descuento_total.HasValue ? utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(detalle.descuento_total.Value.ToString("N2")).Replace(',', '.') : "0.00"); //' Descuento del item unitario
                        writter.WriteEndElement();
                        writter.WriteStartElement("precioTotalSinImpuesto");
                        writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(detalle.precio_total_neto.Value.ToString("N2")).Replace(',', '.')); //' Total precio del item
                        writter.WriteEndElement();

                        writter.WriteStartElement("impuestos");
                        // Per-line taxes skip rows marked borrado; each writes the same code pair
                        // as the grouped totals, plus a tarifa from the catalog valor passed
                        // through Convert.ToDecimal, which parses text with the current culture.
                        foreach (inv_detalle_transaccion_impuesto impuesto in detalle.inv_detalle_transaccion_impuesto.Where(a => !a.borrado))
                        {
                            writter.WriteStartElement("impuesto");
                            writter.WriteStartElement("codigo");
                            writter.WriteString(impuesto.gen_catalogo_sri.gen_catalogo_sri_up.codigo);
                            writter.WriteEndElement();

                            writter.WriteStartElement("codigoPorcentaje");
                            writter.WriteString(impuesto.gen_catalogo_sri.codigo);
                            writter.WriteEndElement();

                            writter.WriteStartElement("tarifa");
                            writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(Convert.ToDecimal(impuesto.gen_catalogo_sri.valor).ToString("N2")).Replace(',', '.'));
                            writter.WriteEndElement();

                            writter.WriteStartElement("baseImponible");
                            // Each tax on a line uses the whole line's precio_total_neto as its
                            // base, so a line with two taxes reports the same base twice.
                            writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(impuesto.inv_detalle_transaccion.precio_total_neto.Value.ToString("N2")).Replace(',', '.'));
                            writter.WriteEndElement();

                            writter.WriteStartElement("valor");
                            writter.WriteString(utilitarioControlador.obtenerNumeroConSeparadorDecimalSistema(impuesto.valor_total_impuesto_o_recargo.Value.ToString("N2")).Replace(',', '.'));
                            writter.WriteEndElement();
                            writter.WriteEndElement();
                        }
                        writter.WriteEndElement();
                        writter.WriteEndElement();
                    }
                    writter.WriteEndElement();

                }

                #region Datos adicionales
                // infoAdicional is written for every type; each campoAdicional appears only when
                // its transaction value is non-empty, so a transaction with no address, phone or
                // email gets an empty element.
                writter.WriteStartElement("infoAdicional");

                if (!string.IsNullOrEmpty(listaDetalle.FirstOrDefault().inv_transaccion.direccion))
                {
                    writter.WriteStartElement("campoAdicional");
                    writter.WriteAttributeString("nombre", "Dirección");
                    writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.direccion);
                    writter.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(listaDetalle.FirstOrDefault().inv_transaccion.telefono))
                {
                    writter.WriteStartElement("campoAdicional");
                    writter.WriteAttributeString("nombre", "Teléfono");
                    writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.telefono);
                    writter.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(listaDetalle.FirstOrDefault().inv_transaccion.email))
                {
                    writter.WriteStartElement("campoAdicional");
                    writter.WriteAttributeString("nombre", "Email");
                    writter.WriteString(listaDetalle.FirstOrDefault().inv_transaccion.email);
                    writter.WriteEndElement();
                }
                writter.WriteEndElement();

                #endregion

                // Closes the root element opened with the type-based name.
                writter.WriteEndElement();

                // Close flushes and releases the file; an exception before this point still releases
                // it when the writer is disposed, leaving the file incomplete.
                writter.Close(); // cierre del archivo
            }
            // True only when validation passed and the file was written; failures during the
            // writing phase surface as exceptions rather than as false.
            return respuesta;
        }

        #endregion
    }
}
