using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>Test helpers: temporary folders and PKCS#12 certificates made with openssl.</summary>
    public static class Apoyo
    {
        public const string CONTRASENIA = "clave123";

        public static string carpetaTemporal()
        {
            string ruta = Path.Combine(Path.GetTempPath(), "pruebas-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(ruta);
            return ruta;
        }

        /// <summary>Makes carpeta/nombre, valid from desde to hasta (UTC), for signing unless uso names other key usages.</summary>
        public static string crearCertificado(string carpeta, string nombre, DateTime desde, DateTime hasta, string uso = "digitalSignature, nonRepudiation")
        {
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "certificado.sh");
            var proceso = Process.Start(new ProcessStartInfo("bash", $"\"{script}\" \"{carpeta}\" \"{nombre}\" {CONTRASENIA} {desde:yyyyMMddHHmmss}Z {hasta:yyyyMMddHHmmss}Z \"{uso}\"") { UseShellExecute = false });
            proceso.WaitForExit();
            if (proceso.ExitCode != 0) throw new InvalidOperationException("openssl no creó el certificado");
            return Path.Combine(carpeta, nombre);
        }
    }
}
