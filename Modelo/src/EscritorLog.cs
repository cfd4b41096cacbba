/*
 * Appends a timestamped entry to a text file: escribirLog opens resources\log.txt under
 * Conexion.RUTA_APLICACION for appending, hands the writer to Log, and the using block closes it;
 * each method catches and drops every exception, so logging never throws to its caller.
 */
using System;
using System.IO;

namespace Modelo
{
    public class EscritorLog
    {
        /// <summary>
        /// Escribe una nueva linea al final del archivo se log
        /// </summary>
        public static void escribirLog(string logMensaje)
        {
            try
            {
                using (StreamWriter escritor = File.AppendText(Conexion.RUTA_APLICACION + @"\resources" + @"\log.txt"))
                {
                    Log(logMensaje, escritor);
                }
            }catch(Exception )
            {

            }
        }

        private static void Log(string logMensaje, TextWriter txtWriter)
        {
            try
            {
                // The leading CRLF separates this entry from any earlier text in the file.
                txtWriter.Write("\r\nLog Entry : ");
                txtWriter.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                txtWriter.WriteLine("  :");
                txtWriter.WriteLine("  :{0}", logMensaje);
                txtWriter.WriteLine("-------------------------------");
            }
            catch
            { }
        }
    }
}
