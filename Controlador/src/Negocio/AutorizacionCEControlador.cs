/*
 * Drives the electronic voucher of one transaction through XML generation, signing, sending and
 * authorization queries to a web service, and keeps its progress in a ce_autorizacion record found
 * by transaction type and reference. Each controller instance has its own INIT context and a
 * current ce_autorizacion, and persistir saves that record through that context, so a record must
 * be loaded and saved on the same instance. generarFirmarAutorizarCE loads or creates the record,
 * then moves it on by its state code from the catalogue entries under parent "EST": GEN, DEV or
 * RECH regenerate and sign the XML, FIR sends it, RECP and PND query the result, and AUT ends the
 * work. The record is saved after each step, so a later call resumes from the last stored state;
 * failures are kept as ce_mensaje_error rows and their text is copied into mensaje.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controlador.ComprobanteElectronico;
using Dto.General;
using Modelo;
using ClienteServicioWeb.PorHttpWebRequest;
using System.Threading;
using System.IO;
using System.Text;

namespace Controlador.Negocio
{
    /// <summary>
    /// Holds one authorization record together with the data context that tracks it. Callers read
    /// mensaje after a false or failed result to get the error text.
    /// </summary>
    public class AutorizacionCEControlador
    {
        /// <summary>
        /// Current record. The constructor sets it to an empty entity, and each lookup replaces it,
        /// with null when no row matches.
        /// </summary>
        public ce_autorizacion ceAutorizacion;
        public string mensaje { get; set; }

        /// <summary>
        /// Each instance opens its own context, so only records loaded or added through this
        /// instance are written by its persistir.
        /// </summary>
        INIT dbContext = new INIT();

        public AutorizacionCEControlador()
        {
            ceAutorizacion = new ce_autorizacion();
        }
        /// <summary>
        /// Returns true when the save succeeds. On any exception it returns false and leaves the
        /// exception text in mensaje instead of throwing.
        /// </summary>
        public bool persistir()
        {
            bool respuesta;

            try
            {
                if (ceAutorizacion != null)
                {
                    // A record whose id is still 0 has not been stored yet, so it is added to the
                    // context. Any other record is expected to have been loaded by this instance,
                    // and it is not added again.
                    if (ceAutorizacion.id_autorizacion.Equals(0))
                    {
                        dbContext.ce_autorizacion.Add(ceAutorizacion);
                    }
                }
                // This runs even when the record was not added, so changes made to a loaded record
                // are written here.
                dbContext.SaveChanges();

                respuesta = true;
            }
            catch (Exception e)
            {
                mensaje = e.Message;
                respuesta = false;
            }


            return respuesta;
        }
        /// <summary>
        /// Skips rows marked borrado and takes the first match, in no set order. The result is also
        /// kept in ceAutorizacion, so a later persistir on this instance saves changes made to it.
        /// </summary>
        public ce_autorizacion obtenerPorIdTipoTransaccionPorIdReferencia(int idTipoTransaccion, int idReferencia)
        {
            ceAutorizacion = dbContext.ce_autorizacion.Where(a => !a.borrado
                                           && a.id_tipo_transaccion.Equals(idTipoTransaccion)
                                           && a.id_referencia.Equals(idReferencia)).FirstOrDefault();

            return ceAutorizacion;
        }
        /// <summary>
        /// Returns the last list of label and value pairs received from the web service. The list
        /// stays empty when no service call happens, for example when the record is already in AUT.
        /// Paths are built by joining text, and the temporary XML is named after the access key.
        /// </summary>
        public List<GenericoDto> generarFirmarAutorizarCE(gen_empresa entidadEmpresa, gen_tipo_transaccion entidadTipoTransaccion, int idTransaccion, List<gen_catalogo_general> listaCatalogoGeneral, string rutaTemporal, string rutaFinal)
        {
            List<GenericoDto> listaResultado = new List<GenericoDto>();
            // A second controller is used so the record it loads lives in its own ceAutorizacion
            // field; the null check below tests that field, not the return value of the lookup.
            AutorizacionCEControlador autorizacionCEControlador = new AutorizacionCEControlador();
            // One service client is used for every query and send in this call.
            AutorizacionCESRIWS autorizacionWS = new AutorizacionCESRIWS();
            // Stays empty for a new record until XML generation returns a key. For a stored record
            // it takes the key saved earlier.
            string claveAcceso = string.Empty;
            autorizacionCEControlador.obtenerPorIdTipoTransaccionPorIdReferencia(entidadTipoTransaccion.id_tipo_transaccion, idTransaccion);
            // Starting state for a new record: the catalogue entry with code "GEN" under the
            // parent "EST".
            gen_catalogo_general entidadCatalogoGeneral = listaCatalogoGeneral.FirstOrDefault(a => a.gen_catalogo_general_padre_up.nemonico.Equals("EST")
                                                                                                    && a.nemonico.Equals("GEN"));

            if (autorizacionCEControlador.ceAutorizacion == null)
            {
                // The controller is replaced so the new record gets a fresh context and entity,
                // with id 0, and persistir adds it.
                autorizacionCEControlador = new AutorizacionCEControlador();
                autorizacionCEControlador.ceAutorizacion.usuario_crea = ConstantesGlobales.USUARIO_AUTENTICADO;
                autorizacionCEControlador.ceAutorizacion.fecha_crea = DateTime.Now;
                autorizacionCEControlador.ceAutorizacion.borrado = false;
                autorizacionCEControlador.ceAutorizacion.id_tipo_transaccion = entidadTipoTransaccion.id_tipo_transaccion;
                autorizacionCEControlador.ceAutorizacion.id_referencia = idTransaccion;
                // State GEN later sends the record into XML generation and signing in this same
                // call.
                autorizacionCEControlador.ceAutorizacion.id_estado_comprobante = entidadCatalogoGeneral.id_catalogo_general;
                autorizacionCEControlador.ceAutorizacion.fecha_autorizacion = DateTime.Now;
                autorizacionCEControlador.ceAutorizacion.clave_acceso = string.Empty;
                autorizacionCEControlador.ceAutorizacion.numero_autorizacion = string.Empty;
            }
            else
            {
                // Maps the stored state id back to its catalogue entry, because the following
                // steps choose their work by the entry's code.
                entidadCatalogoGeneral = listaCatalogoGeneral.FirstOrDefault(a => a.gen_catalogo_general_padre_up.nemonico.Equals("EST")
                                                                                    && a.id_catalogo_general.Equals(autorizacionCEControlador.ceAutorizacion.id_estado_comprobante));

                claveAcceso = autorizacionCEControlador.ceAutorizacion.clave_acceso;

                // Only a record left in "RECP" is queried again at the start. Other stored states
                // go on to the steps after the save below with their existing state and access key.
                if (entidadCatalogoGeneral.nemonico.Equals("RECP"))
                {
                    // The flag passed is true only when the company's environment catalogue code
                    // is "PRU". The same rule is used for every service call in this method.
                    listaResultado = autorizacionWS.consultarComprobante(claveAcceso, entidadEmpresa.gen_catalogo_general_ambiente_c_e.nemonico.Equals("PRU"));

                    // The "Estado" value becomes a state code. The masculine and feminine forms of
                    // each word are treated alike, and the tests run in order, with the first
                    // match winning. For example, Estado "DEVUELTA" gives "DEV", and a response
                    // with no known Estado gives "PND".
                    entidadCatalogoGeneral = listaCatalogoGeneral.FirstOrDefault(a => a.gen_catalogo_general_padre_up.nemonico.Equals("EST")
                                                                                    && (a.nemonico.Equals(listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECIBIDO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECIBIDA")) ? "RECP" :
                                                                                        listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("DEVUELTO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("DEVUELTA")) ? "DEV" :
                                                                                        listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECHAZADO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECHAZADA")) ? "RECH" :
                                                                                        listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("AUTORIZADO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("AUTORIZADA")) ? "AUT" :
                                                                                        "PND"
                                                                                                        )
                                                                                    ));

                    // The state chosen from the query is saved by the persistir below. A record
                    // that is now "DEV" or "RECH" is regenerated in this same call.
                    autorizacionCEControlador.ceAutorizacion.id_estado_comprobante = entidadCatalogoGeneral.id_catalogo_general;

                    if (listaResultado.Any(a => a.Texto.Equals("Estado") && (a.Valor.Equals("AUTORIZADO") || a.Valor.Equals("AUTORIZADA"))))
                    {
                        // rutaFinal is joined to the key here with no separator added.
                        string rutaFinalXML = rutaFinal + claveAcceso + ".xml";
                        // The authorized XML text returned in "DocumentoXML" is written as UTF-8
                        // to the final folder. The temporary copy is then removed.
                        File.WriteAllText(rutaFinalXML, listaResultado.First(a => a.Texto.Equals("DocumentoXML")).Valor, Encoding.UTF8);

                        if (File.Exists(rutaTemporal + claveAcceso + ".xml"))
                        {
                            File.Delete(rutaTemporal + claveAcceso + ".xml");
                        }

                        autorizacionCEControlador.ceAutorizacion.numero_autorizacion = listaResultado.FirstOrDefault(a => a.Texto.Equals("NumeroAutorizacion")).Valor;
                        // Convert.ToDateTime reads the returned date text with the current
                        // culture.
                        autorizacionCEControlador.ceAutorizacion.fecha_autorizacion = Convert.ToDateTime(listaResultado.FirstOrDefault(a => a.Texto.Equals("FechaAutorizacion")).Valor);
                    }
                }
            }

            // Audit fields and the company's environment and emission type are refreshed on every
            // run, whether the record is new or loaded.
            autorizacionCEControlador.ceAutorizacion.usuario_actualiza = ConstantesGlobales.USUARIO_AUTENTICADO;
            autorizacionCEControlador.ceAutorizacion.fecha_actualiza = DateTime.Now;
            autorizacionCEControlador.ceAutorizacion.id_ambiente_comprobante_electronico = entidadEmpresa.id_ambiente_comprobante_electronico;
            autorizacionCEControlador.ceAutorizacion.id_tipo_emision_comprobante_electronico = entidadEmpresa.id_tipo_emision_comprobante_electronico;

            // Only this first save decides whether the steps go on. If it fails, the inner
            // controller's error text is copied out and the list collected so far is returned.
            if (autorizacionCEControlador.persistir())
            {
                // An authorized record needs no more work. The step blocks below run in order, and
                // each one may change entidadCatalogoGeneral for the next.
                if (!entidadCatalogoGeneral.nemonico.Equals("AUT"))
                {
                    bool estadoProceso = true;


                    // EndsWith is used for the match, so any state code ending in one of these
                    // three suffixes also leads to regeneration.
                    if (entidadCatalogoGeneral.nemonico.EndsWith("GEN") || entidadCatalogoGeneral.nemonico.EndsWith("DEV") || entidadCatalogoGeneral.nemonico.EndsWith("RECH"))
                    {

                        GeneracionCEXmlControlador generacionXmlControlador = new GeneracionCEXmlControlador();
                        // The generator writes the XML into rutaTemporal and returns through
                        // claveAcceso the key that names the file.
                        bool respuestaXml = generacionXmlControlador.generarDocumentoElectronicoXml(idTransaccion, entidadTipoTransaccion.codigo, rutaTemporal, out claveAcceso);

                        if (respuestaXml)
                        {
                            // The new key is saved before signing, so a later run can find the
                            // file even if signing fails.
                            autorizacionCEControlador.ceAutorizacion.clave_acceso = claveAcceso;
                            autorizacionCEControlador.persistir();


                            FirmaCEXmlControlador firmaXmlControlador = new FirmaCEXmlControlador();
                            // The certificate path is folder plus "\\" plus file name. The same
                            // temporary file is passed as both input and output, so the signed XML
                            // takes the place of the unsigned one.
                            bool respuestaFirma = firmaXmlControlador.firmarDocumentoXml(entidadEmpresa.ruta_certificado_electronico + "\\" + entidadEmpresa.nombre_certificado_electronico,
                                                                        entidadEmpresa.contrasenia_certificado_electronico,
                                                                        rutaTemporal + claveAcceso + ".xml",
                                                                        rutaTemporal + claveAcceso + ".xml");

                            if (respuestaFirma)
                            {
                                // State FIR lets the send block below run in this same call.
                                entidadCatalogoGeneral = listaCatalogoGeneral.FirstOrDefault(a => a.gen_catalogo_general_padre_up.nemonico.Equals("EST")
                                                                                && a.nemonico.Equals("FIR"));
                                autorizacionCEControlador.ceAutorizacion.id_estado_comprobante = entidadCatalogoGeneral.id_catalogo_general;
                                autorizacionCEControlador.persistir();
                            }
                            else
                            {
                                // The signing error is added to the record's ce_mensaje_error
                                // collection and saved with the next persistir.
                                ce_mensaje_error entidadMensajeError = new ce_mensaje_error();
                                entidadMensajeError.usuario_crea = ConstantesGlobales.USUARIO_AUTENTICADO;
                                entidadMensajeError.usuario_actualiza = ConstantesGlobales.USUARIO_AUTENTICADO;
                                entidadMensajeError.fecha_crea = DateTime.Now;
                                entidadMensajeError.fecha_actualiza = DateTime.Now;
                                entidadMensajeError.borrado = false;
                                entidadMensajeError.mensaje = firmaXmlControlador.mensaje;
                                autorizacionCEControlador.ceAutorizacion.ce_mensaje_error.Add(entidadMensajeError);
                                autorizacionCEControlador.persistir();

                                // Clearing estadoProceso stops the send and query blocks. The
                                // stored state keeps its old value, GEN, DEV or RECH, so a later
                                // call regenerates the file.
                                estadoProceso = false;
                                mensaje = firmaXmlControlador.mensaje;
                            }

                        }
                        else
                        {
                            // The generation error is recorded the same way as a signing error,
                            // and the following steps are skipped.
                            ce_mensaje_error entidadMensajeError = new ce_mensaje_error();
                            entidadMensajeError.usuario_crea = ConstantesGlobales.USUARIO_AUTENTICADO;
                            entidadMensajeError.usuario_actualiza = ConstantesGlobales.USUARIO_AUTENTICADO;
                            entidadMensajeError.fecha_crea = DateTime.Now;
                            entidadMensajeError.fecha_actualiza = DateTime.Now;
                            entidadMensajeError.borrado = false;
                            entidadMensajeError.mensaje = generacionXmlControlador.mensaje;
                            autorizacionCEControlador.ceAutorizacion.ce_mensaje_error.Add(entidadMensajeError);
                            autorizacionCEControlador.persistir();

                            estadoProceso = false;
                            mensaje = generacionXmlControlador.mensaje;
                        }
                    }

                    // Runs after a signing success in this call, or for a loaded record already
                    // stored as FIR, which sends with its saved key.
                    if (estadoProceso && entidadCatalogoGeneral.nemonico.Equals("FIR"))
                    {
                        // Sends the signed temporary XML. The response is mapped to a state with
                        // the same rules as the query.
                        listaResultado = autorizacionWS.enviarComprobante(rutaTemporal + claveAcceso + ".xml",
                                                            entidadEmpresa.gen_catalogo_general_ambiente_c_e.nemonico.Equals("PRU"));

                        entidadCatalogoGeneral = listaCatalogoGeneral.FirstOrDefault(a => a.gen_catalogo_general_padre_up.nemonico.Equals("EST")
                                                                                        && (a.nemonico.Equals(listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECIBIDO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECIBIDA")) ? "RECP" :
                                                                                            listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("DEVUELTO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("DEVUELTA")) ? "DEV" :
                                                                                            listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECHAZADO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECHAZADA")) ? "RECH" :
                                                                                            listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("AUTORIZADO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("AUTORIZADA")) ? "AUT" :
                                                                                            "PND"
                                                                                                            )
                                                                                        ));
                        autorizacionCEControlador.ceAutorizacion.id_estado_comprobante = entidadCatalogoGeneral.id_catalogo_general;
                        autorizacionCEControlador.ceAutorizacion.fecha_actualiza = DateTime.Now;

                        // A non-empty "Mensaje" from the service is kept as an error row. When
                        // "informacionAdicional" is also present, it is added to the text after
                        // one space.
                        if (listaResultado.Any(b => b.Texto.Equals("Mensaje") && !string.IsNullOrEmpty(b.Valor)))
                        {
                            ce_mensaje_error entidadMensajeError = new ce_mensaje_error();
                            entidadMensajeError.usuario_crea = ConstantesGlobales.USUARIO_AUTENTICADO;
                            entidadMensajeError.usuario_actualiza = ConstantesGlobales.USUARIO_AUTENTICADO;
                            entidadMensajeError.fecha_crea = DateTime.Now;
                            entidadMensajeError.fecha_actualiza = DateTime.Now;
                            entidadMensajeError.borrado = false;
                            entidadMensajeError.mensaje = listaResultado.FirstOrDefault(b => b.Texto.Equals("Mensaje")).Valor;

                            if (listaResultado.Any(b => b.Texto.Equals("informacionAdicional") && !string.IsNullOrEmpty(b.Valor)))
                            {
                                entidadMensajeError.mensaje += " " + listaResultado.FirstOrDefault(b => b.Texto.Equals("informacionAdicional")).Valor;
                            }

                            autorizacionCEControlador.ceAutorizacion.ce_mensaje_error.Add(entidadMensajeError);
                        }

                        // The state after sending is saved here. A "DEV" or "RECH" result ends
                        // this call, and the next call regenerates the voucher.
                        autorizacionCEControlador.persistir();

                    }

                    // After one second the result is queried a single time. If it is still "RECP"
                    // or "PND", that state is saved and a later call picks it up through the check
                    // for "RECP" at the start.
                    if (estadoProceso && (entidadCatalogoGeneral.nemonico.Equals("RECP") || entidadCatalogoGeneral.nemonico.Equals("PND")))
                    {
                        Thread.Sleep(1000);
                        // A "PND" state stored earlier is first queried here, because the check at
                        // the start handles only "RECP".
                        listaResultado = autorizacionWS.consultarComprobante(claveAcceso, entidadEmpresa.gen_catalogo_general_ambiente_c_e.nemonico.Equals("PRU"));
                        entidadCatalogoGeneral = listaCatalogoGeneral.FirstOrDefault(a => a.gen_catalogo_general_padre_up.nemonico.Equals("EST")
                                                                                        && (a.nemonico.Equals(listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECIBIDO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECIBIDA")) ? "RECP" :
                                                                                            listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("DEVUELTO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("DEVUELTA")) ? "DEV" :
                                                                                            listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECHAZADO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("RECHAZADA")) ? "RECH" :
                                                                                            listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("AUTORIZADO")) || listaResultado.Any(b => b.Texto.Equals("Estado") && b.Valor.Equals("AUTORIZADA")) ? "AUT" :
                                                                                            "PND"
                                                                                                            )
                                                                                        ));
                        autorizacionCEControlador.ceAutorizacion.id_estado_comprobante = entidadCatalogoGeneral.id_catalogo_general;

                        // Service messages from the query are stored in the same way as messages
                        // from the send.
                        if (listaResultado.Any(b => b.Texto.Equals("Mensaje") && !string.IsNullOrEmpty(b.Valor)))
                        {
                            ce_mensaje_error entidadMensajeError = new ce_mensaje_error();
                            entidadMensajeError.usuario_crea = ConstantesGlobales.USUARIO_AUTENTICADO;
                            entidadMensajeError.usuario_actualiza = ConstantesGlobales.USUARIO_AUTENTICADO;
                            entidadMensajeError.fecha_crea = DateTime.Now;
                            entidadMensajeError.fecha_actualiza = DateTime.Now;
                            entidadMensajeError.borrado = false;
                            entidadMensajeError.mensaje = listaResultado.FirstOrDefault(b => b.Texto.Equals("Mensaje")).Valor;

                            if (listaResultado.Any(b => b.Texto.Equals("informacionAdicional") && !string.IsNullOrEmpty(b.Valor)))
                            {
                                entidadMensajeError.mensaje += " " + listaResultado.FirstOrDefault(b => b.Texto.Equals("informacionAdicional")).Valor;
                            }

                            autorizacionCEControlador.ceAutorizacion.ce_mensaje_error.Add(entidadMensajeError);
                        }

                        if (listaResultado.Any(a => a.Texto.Equals("Estado") && (a.Valor.Equals("AUTORIZADO") || a.Valor.Equals("AUTORIZADA"))))
                        {
                            // Unlike the query at the start, this path puts "\\" between the
                            // folder and the key, and so does the temporary file path below.
                            string rutaFinalXML = rutaFinal + "\\" + claveAcceso + ".xml";
                            File.WriteAllText(rutaFinalXML, listaResultado.First(a => a.Texto.Equals("DocumentoXML")).Valor, Encoding.UTF8);

                            if (File.Exists(rutaTemporal + "\\" + claveAcceso + ".xml"))
                            {
                                File.Delete(rutaTemporal + "\\" + claveAcceso + ".xml");
                            }

                            autorizacionCEControlador.ceAutorizacion.numero_autorizacion = listaResultado.FirstOrDefault(a => a.Texto.Equals("NumeroAutorizacion")).Valor;
                            // The authorization number and date come from the query response,
                            // replacing the placeholders set when the record was created.
                            autorizacionCEControlador.ceAutorizacion.fecha_autorizacion = Convert.ToDateTime(listaResultado.FirstOrDefault(a => a.Texto.Equals("FechaAutorizacion")).Valor);
                        }

                        autorizacionCEControlador.ceAutorizacion.fecha_actualiza = DateTime.Now;
                        // Saves the queried state with any message and authorization data. When
                        // the state is still "RECP" or "PND", it is left for a later call.
                        autorizacionCEControlador.persistir();

                    }


                }

            }
            else
            {
                mensaje = autorizacionCEControlador.mensaje;
            }

            // On a failed first save, the outer controller's mensaje holds the error text.
            // Failures in the later steps are set only by generation or signing.
            return listaResultado;
        }


    }
}
