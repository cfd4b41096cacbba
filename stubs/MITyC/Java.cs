// Stand-in for the IKVM Java class library: only the java.*, org.w3c.dom, javax.xml.parsers and
// com.sun.* members that FirmaCEXmlControlador calls, done on .NET (streams, PKCS#12, XML DOM).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace java.io
{
    public class InputStream
    {
        internal Stream flujo;
        public void close() => flujo.Close();
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(string ruta) { flujo = new FileStream(ruta, FileMode.Open, FileAccess.Read); }
    }

    public class BufferedInputStream : InputStream
    {
        public BufferedInputStream(InputStream entrada) { flujo = new BufferedStream(entrada.flujo); }
    }

    public class OutputStream
    {
        internal Stream flujo;
        public void close() => flujo.Close();
    }

    public class FileOutputStream : OutputStream
    {
        public FileOutputStream(string ruta) { flujo = new FileStream(ruta, FileMode.Create, FileAccess.Write); }
    }

    /// <summary>
    /// Derives from System.IO.IOException here, so a .NET catch of System.IO.IOException also
    /// catches it. Under IKVM, java.io.IOException does not derive from that class.
    /// </summary>
    public class IOException : System.IO.IOException
    {
        public IOException(string mensaje, Exception causa) : base(mensaje, causa) { }
    }
}

namespace java.util
{
    public class Date
    {
        private readonly long milisegundos;
        public Date(long milisegundos) { this.milisegundos = milisegundos; }
        // Milliseconds since the Unix epoch, UTC.
        public long getTime() => milisegundos;
    }

    /// <summary>
    /// A class here, whereas java.util.List is an interface; only size and get exist.
    /// </summary>
    public class List
    {
        internal readonly System.Collections.Generic.List<object> elementos = new System.Collections.Generic.List<object>();
        public int size() => elementos.Count;
        public object get(int indice) => elementos[indice];
    }
}

namespace java.security
{
    public class Provider { }

    public class PrivateKey
    {
        internal readonly AsymmetricAlgorithm clave;
        internal PrivateKey(AsymmetricAlgorithm clave) { this.clave = clave; }
    }

    public class KeyStore
    {
        internal X509Certificate2Collection certificados;
        internal readonly Provider proveedor = new Provider();
        private string contrasenia;

        public static KeyStore getInstance(string tipo)
        {
            // Any type other than PKCS12 throws NotSupportedException here, whereas Java's
            // KeyStore.getInstance throws KeyStoreException.
            if (tipo != "PKCS12") throw new NotSupportedException(tipo + " not found");
            return new KeyStore();
        }

        // Mono reads only PKCS#12 files with the older PBE algorithms (3DES/RC2 with SHA-1).
        public void load(java.io.InputStream entrada, char[] password)
        {
            byte[] datos;
            // A null stream fails here, whereas Java's load with a null stream makes an empty
            // keystore. This stub also closes the stream after reading it, which Java leaves to
            // the caller.
            using (var memoria = new MemoryStream()) { entrada.flujo.CopyTo(memoria); datos = memoria.ToArray(); }
            entrada.close();
            contrasenia = new string(password);
            try
            {
                certificados = new X509Certificate2Collection();
                certificados.Import(datos, contrasenia, X509KeyStorageFlags.Exportable);
            }
            catch (CryptographicException ex)
            {
                throw new java.io.IOException("keystore password was incorrect", ex);
            }
        }

        internal PrivateKey getKey(X509Certificate2 certificado, char[] password)
        {
            if (new string(password) != contrasenia) throw new CryptographicException("Get Key failed: password was incorrect");
            return new PrivateKey(certificado.PrivateKey);
        }
    }
}

namespace java.security.cert
{
    public class X509Certificate
    {
        internal readonly X509Certificate2 certificado;
        internal X509Certificate(X509Certificate2 certificado) { this.certificado = certificado; }
        public java.util.Date getNotBefore() => new java.util.Date(new DateTimeOffset(certificado.NotBefore).ToUnixTimeMilliseconds());
        public java.util.Date getNotAfter() => new java.util.Date(new DateTimeOffset(certificado.NotAfter).ToUnixTimeMilliseconds());
    }
}

namespace org.w3c.dom
{
    public class Document
    {
        internal readonly XmlDocument xml;
        internal Document(XmlDocument xml) { this.xml = xml; }
    }
}

namespace javax.xml.parsers
{
    public class DocumentBuilderFactory
    {
        private bool conEspaciosNombres;
        public static DocumentBuilderFactory newInstance() => new DocumentBuilderFactory();
        public void setNamespaceAware(bool valor) => conEspaciosNombres = valor;
        public DocumentBuilder newDocumentBuilder() => new DocumentBuilder(conEspaciosNombres);
    }

    public class DocumentBuilder
    {
        private readonly bool conEspaciosNombres;
        internal DocumentBuilder(bool conEspaciosNombres) { this.conEspaciosNombres = conEspaciosNombres; }

        // Whitespace is kept, as in a DOM, so the signed content is the file's; the stream is closed.
        public org.w3c.dom.Document parse(java.io.InputStream entrada)
        {
            var xml = new XmlDocument { PreserveWhitespace = true };
            using (var lector = new XmlTextReader(entrada.flujo) { Namespaces = conEspaciosNombres, DtdProcessing = DtdProcessing.Ignore })
                xml.Load(lector);
            entrada.close();
            return new org.w3c.dom.Document(xml);
        }
    }
}

namespace com.sun.org.apache.xerces.@internal.jaxp
{
    public class SAXParserFactoryImpl { }
}
