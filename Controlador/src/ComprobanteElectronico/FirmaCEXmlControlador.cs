/*
 * Signs an XML document with a certificate from a PKCS#12 file and checks whether that certificate
 * is still usable. firmarDocumentoXml loads the key and certificate through cargarCertificado and
 * parses the input with cargarXml. It then sets the library's static trust and policy managers,
 * signs an enveloped XAdES-BES signature and writes the result to a new file.
 * validarVigenciaCertificado opens the same kind of keystore on its own and compares the
 * certificate's validity window with the current time. PassStoreKS feeds the one keystore password
 * to the store manager.
 */
using System;
using System.Collections.Generic;
using java.io;
using java.security;
using java.security.cert;
using org.w3c.dom;
using java.util;
using es.mityc.firmaJava.libreria.xades;
using es.mityc.javasign.xml.refs;
using javax.xml.parsers;
using es.mityc.javasign.pkstore;
using es.mityc.javasign.pkstore.keystore;
using es.mityc.javasign.xml.xades.policy;
using es.mityc.firmaJava.libreria.utilidades;
using com.sun.org.apache.xerces.@internal.jaxp;
                                          
namespace Controlador.ComprobanteElectronico
{
    public class FirmaCEXmlControlador
    {
        public string mensaje { get; set; }

        /// <summary>
        /// Returns true and writes the signed file to rutaXmlFirmado. Any exception, such as a
        /// wrong password, a missing file or malformed XML, is caught; its text goes to the mensaje
        /// property and the method returns false.
        /// </summary>
        public bool firmarDocumentoXml(string rutaCertificado, string contraseniaCertificado, string rutaXml, string rutaXmlFirmado)
        {
            bool documentoFirmado = true;

            try
            {
                //Se carga el certificado que realizará la firma
                PrivateKey privateKey;
                Provider provider;

                X509Certificate certificado = cargarCertificado(rutaCertificado, contraseniaCertificado, out privateKey, out provider);

                if (certificado != null)
                {               
                    // These TrustFactory and PoliciesManager members are static, so every call
                    // here resets them for the whole process before signing.
                    global::es.mityc.javasign.trust.TrustFactory.instance = global::es.mityc.javasign.trust.TrustFactory.newInstance();

                    global::es.mityc.javasign.trust.TrustFactory.truster = global::es.mityc.javasign.trust.PropsTruster.getInstance();
                    /* Establecer el gestor de políticas de firma a utilizar: Facturae */
                    PoliciesManager.POLICY_SIGN = new es.mityc.javasign.xml.xades.policy.facturae.Facturae31Manager();

                    /* Establecer el gestor de políticas para la validación: Facturae */
                    PoliciesManager.POLICY_VALIDATION = new es.mityc.javasign.xml.xades.policy.facturae.Facturae31Manager();

                    /* Componente con toda la información necesaria para firmar: Tipo XAdES_BES */
                    DataToSign dataToSign = new DataToSign();
                    // XAdES-BES with the 1.3.2 schema and UTF-8 output. Enveloped means the
                    // signature is placed inside the signed document, not in a separate file.
                    dataToSign.setXadesFormat(EnumFormatoFirma.XAdES_BES);
                    dataToSign.setEsquema(XAdESSchemas.XAdES_132);
                    dataToSign.setPolicyKey("facturae31");
                    dataToSign.setAddPolicy(false);
                    dataToSign.setXMLEncoding("UTF-8");
                    dataToSign.setEnveloped(true);
                    // The content to sign is given as an internal reference to comprobante, a name
                    // the loaded document's content is expected to match.
                    dataToSign.addObject(new ObjectToSign(new InternObjectToSign("comprobante"), "contenido comprobante", null, "text/xml", null));

                    //Documento a firmar
                    Document documento = cargarXml(rutaXml);
                    dataToSign.setDocument(documento);

                    /* Se ejecuta el componente de firmar con la clave privada, el proveedor de seguridad y los datos para realizar la firma (que incluye el documento XML a firmar) */
                    FirmaXML signer = new FirmaXML();
                    // The first element of the returned array is read below as the signed
                    // Document.
                    Object[] res = signer.signFile(certificado, dataToSign, privateKey, provider);

                    /* Se obtiene el documento que contiene la firma  */
                    FileOutputStream file = new FileOutputStream(rutaXmlFirmado);

                    UtilidadTratarNodo.saveDocumentToOutputStream((Document)res[0], file, true);
                    file.close();
                }
            }
            catch (Exception ex)
            {
                mensaje = ex.Message;
                documentoFirmado = false;
            }
            return documentoFirmado;
        }

        /// <summary>
        /// Reads the keystore with the given password, which is used both to open the file and,
        /// through PassStoreKS, to reach the private key. The certificate, key and provider are
        /// filled only when the store holds exactly one signing certificate.
        /// </summary>
        private X509Certificate cargarCertificado(string rutaCertificado, string contraseniaCertificado,out PrivateKey privateKey,out Provider provider)
        {
            X509Certificate certificado = null;
            provider = null;
            privateKey = null;

            KeyStore ks;
            ks = KeyStore.getInstance("PKCS12");
            // Loading a PKCS#12 store with the wrong password throws, which reaches the catch in
            // firmarDocumentoXml.
            ks.load(new BufferedInputStream(new FileInputStream(rutaCertificado)), contraseniaCertificado.ToCharArray());

            IPKStoreManager storeManager = new KSStore(ks, new PassStoreKS(contraseniaCertificado));

            List certificados = storeManager.getSignCertificates();
            if (certificados.size() == 1)
            {
                certificado = (X509Certificate)certificados.get(0);
                privateKey = storeManager.getPrivateKey(certificado);
                provider = storeManager.getProvider(certificado);
            }
            java.util.Date to = certificado.getNotAfter();
            java.util.Date date = certificado.getNotBefore();

            return certificado;
        }

        /// <summary>
        /// Parsing is namespace aware so the DOM keeps element namespaces, which XML signatures
        /// depend on when canonicalizing the signed content.
        /// </summary>
        private Document cargarXml(string rutaXml)
        {
            SAXParserFactoryImpl f2 = new SAXParserFactoryImpl();
            DocumentBuilderFactory docBuilderFactory = DocumentBuilderFactory.newInstance();
            docBuilderFactory.setNamespaceAware(true);
            Document doc = docBuilderFactory.newDocumentBuilder().parse(new BufferedInputStream(new FileInputStream(rutaXml)));

            return doc;
        }

        /// <summary>
        /// The out parameter mensaje hides the class property, so error text from this method goes
        /// only to the caller's variable. On an error, or when there is no single signing
        /// certificate, both dates stay at the current time and the result is false.
        /// </summary>
        public bool validarVigenciaCertificado(string rutaCertificado, string contraseniaCertificado,out DateTime fechaDesde, out DateTime fechaHasta, out string mensaje)
        {
            bool vigente = true;
            fechaHasta = fechaDesde = DateTime.Now;
            mensaje = string.Empty;

            try
            {
                X509Certificate certificado = null;

                KeyStore ks;
                ks = KeyStore.getInstance("PKCS12");
                ks.load(new BufferedInputStream(new FileInputStream(rutaCertificado)), contraseniaCertificado.ToCharArray());

                IPKStoreManager storeManager = new KSStore(ks, new PassStoreKS(contraseniaCertificado));

                List certificados = storeManager.getSignCertificates();
                if (certificados.size() == 1)
                {
                    certificado = (X509Certificate)certificados.get(0);
                }
                if (certificado != null)
                {
                    // getTime gives milliseconds since the Unix epoch in UTC. Adding them to this
                    // UTC start and converting to local time yields the certificate dates as
                    // DateTime values.
                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    DateTime hoy = DateTime.Now;
                    fechaDesde = dt.AddMilliseconds(certificado.getNotBefore().getTime()).ToLocalTime();
                    fechaHasta = dt.AddMilliseconds(certificado.getNotAfter().getTime()).ToLocalTime();
                    // Example: if the certificate expires in three weeks, this threshold falls one
                    // week in the past, so hoy is past it and the certificate counts as not valid.
                    DateTime fechaUmbralmayorAHOy = fechaHasta.AddMonths(-1);

                    if (hoy < fechaDesde || fechaUmbralmayorAHOy < hoy)//en caso de que la fecha de hoy sea menor a la fecha desde, quiere decir que el certificado no esta vigente
                    {
                        vigente = false;//en caso de que falte menos de un mes para la fecha hasta, el certificado se considera no vigente
                    }
                }
                else
                {
                    // A store without exactly one signing certificate has none to be valid.
                    vigente = false;
                }
            }
            catch (Exception ex)
            {
                mensaje = ex.Message;
                vigente = false;
            }
            return vigente;
        }

    }

    /// <summary>
    /// Hands the same password back for any certificate and alias it is asked about.
    /// </summary>
    public class PassStoreKS : IPassStoreKS
    {

        private string _password;
        public PassStoreKS(string password)
        {
            _password = password;
        }

        public char[] getPassword(X509Certificate certificate, string alias)
        {
            return _password.ToCharArray();
        }
    }
}
