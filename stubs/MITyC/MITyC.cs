// Stand-in for the MITyC XAdES library: only the members FirmaCEXmlControlador calls. It makes an
// XAdES-BES enveloped signature (RSA-SHA1) as the SRI asks, with System.Security.Cryptography.Xml.
using System;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using java.io;
using java.security;
using java.util;
using org.w3c.dom;
using es.mityc.javasign.xml.refs;
using X509Certificate = java.security.cert.X509Certificate;

namespace es.mityc.javasign.trust
{
    // Trust is only needed to validate signatures, which this stand-in does not do.
    public class TrustFactory
    {
        public static TrustFactory instance;
        public static PropsTruster truster;
        public static TrustFactory newInstance() => new TrustFactory();
    }

    public class PropsTruster
    {
        public static PropsTruster getInstance() => new PropsTruster();
    }
}

namespace es.mityc.javasign.xml.xades.policy
{
    public class PoliciesManager
    {
        public static facturae.Facturae31Manager POLICY_SIGN;
        public static facturae.Facturae31Manager POLICY_VALIDATION;
    }
}

namespace es.mityc.javasign.xml.xades.policy.facturae
{
    // The policy is never added to the signature (setAddPolicy(false)).
    public class Facturae31Manager { }
}

namespace es.mityc.javasign.pkstore
{
    public interface IPassStoreKS
    {
        char[] getPassword(X509Certificate certificate, string alias);
    }

    public interface IPKStoreManager
    {
        List getSignCertificates();
        PrivateKey getPrivateKey(X509Certificate certificate);
        Provider getProvider(X509Certificate certificate);
    }
}

namespace es.mityc.javasign.pkstore.keystore
{
    public class KSStore : IPKStoreManager
    {
        private readonly KeyStore almacen;
        private readonly IPassStoreKS claves;

        public KSStore(KeyStore ks, IPassStoreKS passStore)
        {
            almacen = ks;
            claves = passStore;
        }

        // Certificates with a private key whose key usage (if given) allows signing.
        public List getSignCertificates()
        {
            var lista = new List();
            foreach (X509Certificate2 certificado in almacen.certificados)
            {
                var uso = certificado.Extensions.OfType<X509KeyUsageExtension>().FirstOrDefault();
                if (certificado.HasPrivateKey && (uso == null || (uso.KeyUsages & (X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation)) != 0))
                    lista.elementos.Add(new X509Certificate(certificado));
            }
            return lista;
        }

        /// <summary>
        /// The alias handed to the password store is the certificate's FriendlyName, which may be
        /// empty, rather than the keystore alias the library passes.
        /// </summary>
        public PrivateKey getPrivateKey(X509Certificate certificate) =>
            almacen.getKey(certificate.certificado, claves.getPassword(certificate, certificate.certificado.FriendlyName));

        public Provider getProvider(X509Certificate certificate) => almacen.proveedor;
    }
}

namespace es.mityc.javasign.xml.refs
{
    public class InternObjectToSign
    {
        internal readonly string id;
        public InternObjectToSign(string id) { this.id = id; }
    }

    public class ObjectToSign
    {
        internal readonly InternObjectToSign objeto;
        internal readonly string descripcion, tipoMime;

        /// <summary>
        /// The identifier and encoding arguments are dropped here, so no reference takes its Id
        /// from them.
        /// </summary>
        public ObjectToSign(InternObjectToSign objeto, string descripcion, object identificador, string tipoMime, object codificacion)
        {
            this.objeto = objeto;
            this.descripcion = descripcion;
            this.tipoMime = tipoMime;
        }
    }
}

namespace es.mityc.firmaJava.libreria.xades
{
    public enum EnumFormatoFirma { XAdES_BES }

    public enum XAdESSchemas { XAdES_132 }

    public class DataToSign
    {
        internal EnumFormatoFirma formato;
        internal XAdESSchemas esquema;
        internal string politica, codificacion;
        internal bool agregarPolitica, envuelta;
        internal readonly System.Collections.Generic.List<ObjectToSign> objetos = new System.Collections.Generic.List<ObjectToSign>();
        internal Document documento;

        public void setXadesFormat(EnumFormatoFirma valor) => formato = valor;
        public void setEsquema(XAdESSchemas valor) => esquema = valor;
        public void setPolicyKey(string valor) => politica = valor;
        public void setAddPolicy(bool valor) => agregarPolitica = valor;
        public void setXMLEncoding(string valor) => codificacion = valor;
        public void setEnveloped(bool valor) => envuelta = valor;
        public void addObject(ObjectToSign objeto) => objetos.Add(objeto);
        public void setDocument(Document valor) => documento = valor;
    }

    public class FirmaXML
    {
        private const string Etsi = "http://uri.etsi.org/01903/v1.3.2#";
        private const string Ds = SignedXml.XmlDsigNamespaceUrl;

        // SignedXml only resolves Ids in the document; the SignedProperties sit in the ds:Object.
        private class FirmaXades : SignedXml
        {
            private readonly XmlElement objeto;
            public FirmaXades(XmlDocument documento, XmlElement objeto) : base(documento) { this.objeto = objeto; }
            public override XmlElement GetIdElement(XmlDocument documento, string id) =>
                base.GetIdElement(documento, id) ?? objeto.SelectSingleNode(".//*[@Id='" + id + "']") as XmlElement;
        }

        /// <summary>
        /// Appends an XAdES-BES signature as the last child of the root; the result holds the document.
        /// </summary>
        public object[] signFile(X509Certificate certificado, DataToSign datos, PrivateKey clavePrivada, Provider proveedor)
        {
            // Only enveloped XAdES-BES is made here; any other format or a detached signature
            // throws, whereas the library also makes other XAdES forms. The Provider argument and
            // the schema, policy and XML encoding settings of DataToSign are never read, and
            // RSA-SHA1 is always used.
            if (datos.formato != EnumFormatoFirma.XAdES_BES || !datos.envuelta) throw new NotSupportedException("Only enveloped XAdES-BES");
            XmlDocument xml = datos.documento.xml;
            X509Certificate2 cert = certificado.certificado;
            string n = new System.Random().Next(100000, 999999).ToString();
            string idFirma = "Signature" + n, idPropiedades = idFirma + "-SignedProperties" + n;

            // The ds:Object is built under copies of its final ancestors (root, Signature), so the
            // SignedProperties are digested with the namespaces in scope where the verifier finds them.
            XmlElement objeto = xml.CreateElement("Object", Ds);
            XmlElement firmaTemporal = xml.CreateElement("Signature", Ds);
            firmaTemporal.SetAttribute("xmlns", Ds);
            ((XmlElement)xml.DocumentElement.CloneNode(false)).AppendChild(firmaTemporal).AppendChild(objeto);
            objeto.SetAttribute("Id", idFirma + "-Object" + n);
            XmlElement calificadas = Agregar(objeto, "etsi:QualifyingProperties", Etsi, null);
            calificadas.SetAttribute("xmlns:etsi", Etsi);
            calificadas.SetAttribute("Target", "#" + idFirma);
            XmlElement propiedades = Agregar(calificadas, "etsi:SignedProperties", Etsi, null);
            propiedades.SetAttribute("Id", idPropiedades);
            XmlElement propiedadesFirma = Agregar(propiedades, "etsi:SignedSignatureProperties", Etsi, null);
            Agregar(propiedadesFirma, "etsi:SigningTime", Etsi, DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture));
            XmlElement cer = Agregar(Agregar(propiedadesFirma, "etsi:SigningCertificate", Etsi, null), "etsi:Cert", Etsi, null);
            XmlElement resumen = Agregar(cer, "etsi:CertDigest", Etsi, null);
            Agregar(resumen, "DigestMethod", Ds, null).SetAttribute("Algorithm", SignedXml.XmlDsigSHA1Url);
            Agregar(resumen, "DigestValue", Ds, Convert.ToBase64String(SHA1.Create().ComputeHash(cert.RawData)));
            XmlElement emisor = Agregar(cer, "etsi:IssuerSerial", Etsi, null);
            Agregar(emisor, "X509IssuerName", Ds, cert.IssuerName.Decode(X500DistinguishedNameFlags.None));
            Agregar(emisor, "X509SerialNumber", Ds, BigInteger.Parse("0" + cert.SerialNumber, NumberStyles.HexNumber).ToString());
            XmlElement propiedadesDatos = Agregar(propiedades, "etsi:SignedDataObjectProperties", Etsi, null);

            var firma = new FirmaXades(xml, objeto) { SigningKey = clavePrivada.clave };
            firma.Signature.Id = idFirma;
            firma.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigC14NTransformUrl;
            firma.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
            firma.AddReference(new Reference("#" + idPropiedades) { Type = "http://uri.etsi.org/01903#SignedProperties", DigestMethod = SignedXml.XmlDsigSHA1Url });
            foreach (ObjectToSign objetoFirmar in datos.objetos)
            {
                var referencia = new Reference("#" + objetoFirmar.objeto.id) { Id = "Reference-ID-" + n + datos.objetos.IndexOf(objetoFirmar), DigestMethod = SignedXml.XmlDsigSHA1Url };
                referencia.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                firma.AddReference(referencia);
                XmlElement formato = Agregar(propiedadesDatos, "etsi:DataObjectFormat", Etsi, null);
                formato.SetAttribute("ObjectReference", "#" + referencia.Id);
                Agregar(formato, "etsi:Description", Etsi, objetoFirmar.descripcion);
                Agregar(formato, "etsi:MimeType", Etsi, objetoFirmar.tipoMime);
            }
            firma.KeyInfo = new KeyInfo();
            firma.KeyInfo.AddClause(new KeyInfoX509Data(cert));
            firma.KeyInfo.AddClause(new RSAKeyValue((RSA)cert.PublicKey.Key));
            firma.ComputeSignature();

            XmlElement elementoFirma = (XmlElement)xml.ImportNode(firma.GetXml(), true);
            elementoFirma.AppendChild(objeto);
            xml.DocumentElement.AppendChild(elementoFirma);
            return new object[] { datos.documento };
        }

        private static XmlElement Agregar(XmlElement padre, string nombre, string espacio, string texto)
        {
            XmlElement elemento = padre.OwnerDocument.CreateElement(nombre, espacio);
            if (texto != null) elemento.InnerText = texto;
            return (XmlElement)padre.AppendChild(elemento);
        }
    }
}

namespace es.mityc.firmaJava.libreria.utilidades
{
    public class UtilidadTratarNodo
    {
        // Writes the document as UTF-8 without a byte order mark, with or without the XML declaration.
        public static void saveDocumentToOutputStream(Document document, OutputStream outputStream, bool addPreamble)
        {
            var ajustes = new XmlWriterSettings { Encoding = new UTF8Encoding(false), OmitXmlDeclaration = !addPreamble };
            using (XmlWriter escritor = XmlWriter.Create(outputStream.flujo, ajustes))
                document.xml.Save(escritor);
        }
    }
}
