/*
 * Exercises the XML signer and the certificate validity check against PKCS#12 files that
 * Apoyo.crearCertificado builds in a temporary folder, with a chosen validity window and
 * optionally a key usage. The signing test writes a small invoice and has FirmaCEXmlControlador
 * sign it. It then reloads the file and checks the result on its own with the framework's
 * SignedXml, not only through the signer's return value. The other tests cover the failure paths,
 * where the controller answers false and fills its mensaje property instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Xml;
using Controlador.ComprobanteElectronico;
using Xunit;

namespace Tests.ComprobanteElectronico
{
    public class FirmaCEXmlControladorTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test calls carpetaTemporal again.
        /// Paths are formed by plain concatenation, so the folder it returns must end in a
        /// separator.
        /// </summary>
        readonly string carpeta = Apoyo.carpetaTemporal();

        [Fact]
        public void firma_xades_bes_verifica_con_su_certificado()
        {
            // The window opens a day back so the certificate is already valid when signing runs.
            string certificado = Apoyo.crearCertificado(carpeta, "firma.p12", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1));
            string xml = carpeta + "comprobante.xml";
            File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<factura id=\"comprobante\" version=\"1.1.0\"><infoTributaria><ambiente>1</ambiente></infoTributaria></factura>");

            var firma = new FirmaCEXmlControlador();
            // The program signs the file in place.
            Assert.True(firma.firmarDocumentoXml(certificado, Apoyo.CONTRASENIA, xml, xml), firma.mensaje);

            // Whitespace must be kept on reload because the digest covers the text as it was
            // signed. Dropping insignificant whitespace would change that text and make
            // CheckSignature fail.
            var documento = new XmlDocument { PreserveWhitespace = true };
            documento.Load(xml);
            var firmaXml = new SignedXml(documento);
            firmaXml.LoadXml((XmlElement)documento.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            // CheckSignature with no key argument takes the key from the signature's KeyInfo, so
            // this passes only if the signer embeds its certificate or key.
            Assert.True(firmaXml.CheckSignature());
            // The reference must point at the root's id attribute, so the whole comprobante is
            // covered by the digest.
            Assert.Contains(firmaXml.SignedInfo.References.Cast<Reference>(), r => r.Uri == "#comprobante");
            var ns = new XmlNamespaceManager(documento.NameTable);
            ns.AddNamespace("etsi", "http://uri.etsi.org/01903/v1.3.2#");
            Assert.NotNull(documento.SelectSingleNode("//etsi:SignedProperties/etsi:SignedSignatureProperties/etsi:SigningTime", ns));
            Assert.NotNull(documento.SelectSingleNode("//etsi:SigningCertificate", ns));
            Assert.Equal(SignedXml.XmlDsigRSASHA1Url, firmaXml.SignatureMethod);
        }

        [Fact]
        public void contrasenia_erronea_o_archivo_inexistente_no_firman()
        {
            string certificado = Apoyo.crearCertificado(carpeta, "firma.p12", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1));
            string xml = carpeta + "comprobante.xml";
            File.WriteAllText(xml, "<factura id=\"comprobante\"/>");

            var firma = new FirmaCEXmlControlador();
            // A wrong password must fail before anything is written. A separate output path lets
            // the test see that no firmado.xml appears.
            Assert.False(firma.firmarDocumentoXml(certificado, "otra", xml, carpeta + "firmado.xml"));
            Assert.False(string.IsNullOrEmpty(firma.mensaje));
            Assert.False(File.Exists(carpeta + "firmado.xml"));

            firma = new FirmaCEXmlControlador();
            // A missing certificate file is reported the same way, through the return value and
            // mensaje.
            Assert.False(firma.firmarDocumentoXml(carpeta + "no-existe.p12", Apoyo.CONTRASENIA, xml, carpeta + "firmado.xml"));
            Assert.False(string.IsNullOrEmpty(firma.mensaje));
        }

        [Fact]
        public void vigencia_del_certificado()
        {
            var firma = new FirmaCEXmlControlador();
            DateTime hoy = DateTime.UtcNow, desde, hasta;
            string mensaje;

            string vigente = Apoyo.crearCertificado(carpeta, "vigente.p12", hoy.AddDays(-10), hoy.AddDays(200));
            Assert.True(firma.validarVigenciaCertificado(vigente, Apoyo.CONTRASENIA, out desde, out hasta, out mensaje));
            Assert.Equal(hoy.AddDays(200).ToLocalTime().Date, hasta.Date);

            // Less than a month before its end a certificate no longer counts as valid.
            string porVencer = Apoyo.crearCertificado(carpeta, "porvencer.p12", hoy.AddDays(-10), hoy.AddDays(20));
            Assert.False(firma.validarVigenciaCertificado(porVencer, Apoyo.CONTRASENIA, out desde, out hasta, out mensaje));

            string futuro = Apoyo.crearCertificado(carpeta, "futuro.p12", hoy.AddDays(10), hoy.AddDays(400));
            Assert.False(firma.validarVigenciaCertificado(futuro, Apoyo.CONTRASENIA, out desde, out hasta, out mensaje));
            Assert.Equal(string.Empty, mensaje);

            Assert.False(firma.validarVigenciaCertificado(vigente, "otra", out desde, out hasta, out mensaje));
            Assert.NotEqual(string.Empty, mensaje);

            // A store with no signing certificate has none that is valid.
            string cifrado = Apoyo.crearCertificado(carpeta, "cifrado.p12", hoy.AddDays(-10), hoy.AddDays(200), "keyEncipherment");
            Assert.False(firma.validarVigenciaCertificado(cifrado, Apoyo.CONTRASENIA, out desde, out hasta, out mensaje));
        }
    }
}
