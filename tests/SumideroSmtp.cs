/*
 * Runs a minimal SMTP receiver for tests on a loopback port chosen by the operating system, which
 * puerto reads back. A background thread accepts one client at a time and answers each command
 * line with a fixed reply. For each message it collects the MAIL and RCPT lines, then the DATA
 * lines, into one string in mensajes. Callers read mensajes under a lock on the list, because the
 * thread appends to it. Dispose stops the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// A one-connection-at-a-time SMTP server on 127.0.0.1: answers 220/250/354/221 (or refuses
    /// every mail with 550) and keeps each message: its MAIL and RCPT lines, then its DATA.
    /// </summary>
    public sealed class SumideroSmtp : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, so parallel runs do not clash.
        /// </summary>
        readonly TcpListener escucha = new TcpListener(IPAddress.Loopback, 0);
        public readonly List<string> mensajes = new List<string>();
        readonly bool rechazar;

        public int puerto => ((IPEndPoint)escucha.LocalEndpoint).Port;

        public SumideroSmtp(bool rechazar = false)
        {
            this.rechazar = rechazar;
            escucha.Start();
            // IsBackground keeps the thread from holding the process open after the tests.
            new Thread(atender) { IsBackground = true }.Start();
        }

        void atender()
        {
            while (true)
            {
                TcpClient cliente;
                // Once Dispose stops the listener, AcceptTcpClient throws and the thread returns.
                try { cliente = escucha.AcceptTcpClient(); }
                catch (Exception) { return; }
                try
                {
                    using (cliente)
                    using (var flujo = cliente.GetStream())
                    using (var lector = new StreamReader(flujo, Encoding.UTF8))
                    using (var escritor = new StreamWriter(flujo, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true })
                    {
                        // A client that stops sending for 10 s makes ReadLine throw, which drops
                        // only this connection.
                        cliente.ReceiveTimeout = 10000;
                        escritor.WriteLine("220 sumidero");
                        var datos = new StringBuilder();
                        string linea;
                        while ((linea = lector.ReadLine()) != null)
                        {
                            string orden = linea.ToUpperInvariant();
                            if (orden.StartsWith("DATA"))
                            {
                                escritor.WriteLine("354 fin con .");
                                while ((linea = lector.ReadLine()) != null && linea != ".") datos.Append(linea).Append("\n");
                                lock (mensajes) mensajes.Add(datos.ToString());
                                // Clearing the buffer lets several messages on one connection each
                                // start empty.
                                datos.Clear();
                                escritor.WriteLine("250 aceptado");
                            }
                            else if (orden.StartsWith("QUIT")) { escritor.WriteLine("221 adios"); break; }
                            else if (orden.StartsWith("STARTTLS")) escritor.WriteLine("454 TLS no disponible");
                            else if (rechazar && orden.StartsWith("MAIL")) escritor.WriteLine("550 buzon no disponible");
                            else
                            {
                                // Only MAIL and RCPT are recorded; EHLO, AUTH and other commands
                                // get "250 ok" and are dropped.
                                if (orden.StartsWith("MAIL") || orden.StartsWith("RCPT")) datos.Append(linea).Append("\n");
                                escritor.WriteLine("250 ok");
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        public void Dispose() => escucha.Stop();
    }
}
