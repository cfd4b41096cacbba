/*
 * Helpers for the controller layer. They convert numeric text to the current culture's decimal
 * separator, resize images and encode them as JPEG, and append a mod-11 check digit to a digit
 * string. They also copy the public properties of a list into a DataTable, send HTML mail through
 * the company's configured SMTP accounts, deserialize JSON, append timestamped log entries, and
 * decide whether the system is locked for non-payment. The mail method and the payment check read
 * shared settings from ConstantesGlobales. Errors from sending mail are left in the mensaje
 * property, which the caller reads after a false result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Mail;
using Controlador.General;
using Dto.General;
using Modelo;
using Newtonsoft.Json;

namespace Controlador
{
    public class UtilitarioControlador
    {
        /// <summary>
        /// Error text from enviarCorreoElectronico: a bad sender address overwrites it, and each
        /// failed send appends a new line. Nothing in this class clears it, so it keeps growing
        /// across calls.
        /// </summary>
        public string mensaje { get; set; }

        /// <summary>
        /// Treats whichever of '.' or ',' appears later as the decimal separator and deletes the
        /// other as a thousands separator. For example, "1.234,56" becomes "1234,56" and then
        /// "1234.56" under a '.' culture. A lone "1.234" keeps its dot as the decimal point. A null
        /// value throws at Trim.
        /// </summary>
        public string obtenerNumeroConSeparadorDecimalSistema(string valor)
        {
            valor = valor.Trim();
            int indexPuntoDecimal = valor.IndexOf('.');
            int indexComa = valor.IndexOf(',');
            // IndexOf returns -1 when a character is absent, so "12.5" takes this branch. "12,5"
            // and text with neither separator take the else branch.
            if (indexPuntoDecimal > indexComa)
            {
                valor = valor.Replace(",", "");
            }
            else
            {
                valor = valor.Replace(".", "");
            }


            // The remaining separator is then swapped to the one the running culture's parsers
            // expect.
            if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals("."))
            {
                valor = valor.Replace(",", ".");
            }
            else
            {
                valor = valor.Replace(".", ",");
            }

            return valor;
        }

        /// <summary>
        /// Stretches the image to exactly width×height without keeping the aspect ratio. The
        /// returned Bitmap belongs to the caller, who must dispose it.
        /// </summary>
        public Bitmap redimensionarImagen(Image image, int width, int height)
        {
            Rectangle destRect = new Rectangle(0, 0, width, height);
            Bitmap destImage = new Bitmap(width, height);

            // Copies the source DPI so the resized bitmap carries the same resolution metadata.
            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (Graphics graphics = Graphics.FromImage(destImage))
            {
                // SourceCopy writes the source pixels straight over the blank bitmap instead of
                // blending with it.
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (var wrapMode = new ImageAttributes())
                {
                    // Mirroring at the edges gives the bicubic filter real pixels to sample past
                    // the border, avoiding faint halos along the sides.
                    wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                    graphics.Dispose();
                }
            }

            return destImage;
        }

        /// <summary>
        /// Always encodes as JPEG, whatever the source format, so any transparency is lost.
        /// </summary>
        public byte[] convertirImagen2Array(Image imagen)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                imagen.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Weights cycle 7,6,5,4,3,2 from the left, and the check digit is 11 minus the sum mod 11.
        /// Results of 11 and 10 map to 0 and 1. For "123": 1·7+2·6+3·5=34, 34 mod 11=1, 11−1=10,
        /// which becomes 1, giving "1231". A non-digit character makes int.Parse throw.
        /// </summary>
        public string obtenerClaveAccesoConDigitoVerificadorMod11(string claveAcceso)
        {
            int factor = 7, sumatoria = 0, resultado;

            for (int i = 0; i < claveAcceso.Length; i++)
            {
                // The reset runs before the multiply, so a weight of 1 is never used and 2 is
                // followed by 7.
                if (factor.Equals(1)) factor = 7;

                int numero = int.Parse(claveAcceso.Substring(i, 1));
                numero *= factor;

                sumatoria += numero;
                factor--;
            }

            resultado = 11 - (sumatoria % 11);

            switch (resultado)
            {
                case 10: resultado = 1; break;
                case 11: resultado = 0; break;
            }

            claveAcceso += resultado.ToString();

            return claveAcceso;
        }

        /// <summary>
        /// Builds the columns with CrearDataTable so names and types line up with the properties
        /// read here. An empty list yields a table with columns and no rows.
        /// </summary>
        public DataTable ConvertirA<T>(IList<T> list)
        {
            DataTable table = CrearDataTable<T>();
            Type entityType = typeof(T);
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(entityType);

            foreach (T item in list)
            {
                DataRow row = table.NewRow();

                foreach (PropertyDescriptor prop in properties)
                {
                    // DataRow cells do not accept null, so missing values are stored as
                    // DBNull.Value.
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// The table is named after the type's simple name, with one column per public property.
        /// </summary>
        public static DataTable CrearDataTable<T>()
        {
            Type entityType = typeof(T);
            DataTable table = new DataTable(entityType.Name);
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(entityType);

            foreach (PropertyDescriptor prop in properties)
            {
                // DataColumn cannot hold Nullable<T>, so an int? property becomes an int column
                // whose empty cells are DBNull.
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }

            return table;
        }


        /// <summary>
        /// Tries each mail account listed for ConstantesGlobales.ID_EMPRESA in order and stops at
        /// the first successful send. If the list is empty, the loop never runs and the initial
        /// true is returned.
        /// </summary>
        public bool enviarCorreoElectronico(List<string> listaCuentasDestinos, string asunto, string cuerpoCorreo,
            List<string> listaArchivos)
        {
            bool isSent = true;

            ClienteCorreoControlador clienteCorreoControlador = new ClienteCorreoControlador();
            foreach (var clienteCorreo in clienteCorreoControlador.listarPorIdEmpresa(ConstantesGlobales.ID_EMPRESA))
            {
                string id_usuario_email = clienteCorreo.email;
                string nombreParaMostrar = clienteCorreo.nombre_mostrar;
                string user_name = clienteCorreo.usuario;
                string password = clienteCorreo.contrasenia;
                string smtpAddress = clienteCorreo.servidor_email;
                string puerto = clienteCorreo.puerto;

                // The client and the message (with its attachments' files) are released at the end
                // of each account's attempt, whether it sends or not.
                using SmtpClient smtp = new SmtpClient(smtpAddress);
                smtp.UseDefaultCredentials = false;
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;

                // An empty port keeps SmtpClient's default. A non-numeric port throws outside any
                // try, which ends the whole method.
                if (!puerto.Equals(string.Empty))
                {
                    smtp.Port = Convert.ToInt32(puerto);
                }

                smtp.Credentials = new NetworkCredential(user_name, password);

                // SSL is turned off only for sender addresses in the one domain tested here.
                if (id_usuario_email.EndsWith("@selbeza.example"))
                {
                    smtp.EnableSsl = false;
                }
                else
                {
                    smtp.EnableSsl = true;
                }

                // The timeout is in milliseconds, so each account gets 20 seconds per attempt.
                smtp.Timeout = 20000;

                using MailMessage mail = new MailMessage();
                // Mono's MailMessage.Dispose leaves the attachments' files open; they go too.
                using AttachmentCollection adjuntos = mail.Attachments;
                mail.Subject = asunto;

                foreach (string cuenta in listaCuentasDestinos)
                {
                    // A malformed recipient makes MailAddress throw here, outside any try, so the
                    // exception leaves the method.
                    mail.To.Add(new MailAddress(cuenta));
                }

                if (nombreParaMostrar.Equals(string.Empty))
                {
                    try
                    {
                        mail.From = new MailAddress(id_usuario_email);
                    }
                    catch (Exception ex)
                    {
                        mensaje = ex.Message;
                        isSent = false;
                    }
                }
                else
                {
                    mail.From = new MailAddress(id_usuario_email, nombreParaMostrar);
                }


                //adjuntar archivos
                if (listaArchivos != null)
                {
                    if (!listaArchivos.Count.Equals(0))
                    {
                        foreach (var archivo in listaArchivos)
                        {
                            // Missing files are skipped, and a file that fails to attach is
                            // silently dropped. The mail still goes out without it.
                            if (File.Exists(archivo.ToString()))
                            {
                                try
                                {
                                    mail.Attachments.Add(new Attachment(archivo.ToString()));
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                // The caller's body is followed by a fixed HTML footer. Because IsBodyHtml is set,
                // the caller's text is also read as HTML.
                mail.Body = cuerpoCorreo;
                mail.Body += "<br/>";


                mail.Body += "<p><span style='color: #000080;'><strong>Mensaje generado autom&aacute;ticamente desde Sistema SELBEZA</strong></span></p>";

                // Each footer line pairs a small inline image, embedded as a data URI, with
                // contact text.
                mail.Body += "<p><img src='data:image/png;base64,/9j/4AAQSkZJRgABAQEASABIAAD/2wBDAAYEBAQFBAYFBQYJBgUGCQsIBgYICwwKCgsKCgwQDAwMDAwMEAwODxAPDgwTExQUExMcGxsbHCAgICAgICAgICD/2wBDAQcHBw0MDRgQEBgaFREVGiAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICD/wAARCAAQABADAREAAhEBAxEB/8QAFgABAQEAAAAAAAAAAAAAAAAAAAEH/8QAIxAAAgICAgIBBQAAAAAAAAAAAQIDBQQRBhITITIAFBUiMf/EABYBAQEBAAAAAAAAAAAAAAAAAAADBP/EAB0RAAEFAQADAAAAAAAAAAAAACEAAQIRMXEiUZH/2gAMAwEAAhEDEQA/ANn5EmRmWoi5HJXfjV7Tx1ORYNCrID1jMsawt3A0zPsld6H8B3eGC1mmXNV1KBMjDtenHHrvsHCzy1GNYNMgXenaKJoVCBgQy9SF2Pfy9JYb+JAP41XVbmbOq7RZeQy4rVxSTFS2ysBZlEcnx80qOnTspZJNgLvWh7OkSwSVs5ziVM2daWrPx6XEXAWNMWS3xa9YlKLrYhld3D+NVCRgBl2TsfqPo4YpG3cZ7pf/2Q==' /> <a href='http://www.selbeza.example'><strong><span style='color: #000080;'>www.selbeza.example</span></strong></a></p>";
                mail.Body += "<p><img src='data:image/png;base64,/9j/4AAQSkZJRgABAQEASABIAAD/2wBDAAYEBAQFBAYFBQYJBgUGCQsIBgYICwwKCgsKCgwQDAwMDAwMEAwODxAPDgwTExQUExMcGxsbHCAgICAgICAgICD/2wBDAQcHBw0MDRgQEBgaFREVGiAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICD/wAARCAAQABADAREAAhEBAxEB/8QAFgABAQEAAAAAAAAAAAAAAAAABQEH/8QAIhAAAQQBBAIDAAAAAAAAAAAAAgEDBAURABITIQYjFCIz/8QAFwEBAQEBAAAAAAAAAAAAAAAAAwUAAf/EACMRAAIBAwMEAwAAAAAAAAAAAAECEgARwQMiQTEysfAEEyH/2gAMAwEAAhEDEQA/ANjtrJm5mRStG5EqisrEquvgxzVtouLIuSZJDgjy4C7QzhBTPa6majzIlcqWsBk1K1NSZErlGaIGTSlhAY8KjBaVjjjVGyYDZ1hmTrYtOEgczO/cQEBEiqiLhUz1nTOv0CS9vIyKZ0HxxJezkZFFQJtY9WWdfLq7B6icnvvQJsdgyFoFPkRxsg9v7byAgFcJjK6FWUqQQ0Lmxt7zQI6lSpVoSNjb09atfSTrcX635NnOo5jzT0+bbJxZaZ+wx4zSiB+wkTkPaiYTrtdZNIvt3FT1LeBmuppF9t2KE/pbwM1//9k=' /> <strong><span style='color: #000080;'>0990000000</span></strong></p>";
                mail.Body += "<p><img src='data:image/png;base64,/9j/4AAQSkZJRgABAQEASABIAAD/2wBDAAYEBAQFBAYFBQYJBgUGCQsIBgYICwwKCgsKCgwQDAwMDAwMEAwODxAPDgwTExQUExMcGxsbHCAgICAgICAgICD/2wBDAQcHBw0MDRgQEBgaFREVGiAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICD/wAARCAAQABADAREAAhEBAxEB/8QAFgABAQEAAAAAAAAAAAAAAAAAAAEI/8QAIRAAAgICAgIDAQAAAAAAAAAAAQIDBBESBSEAFBMxQSP/xAAXAQEBAQEAAAAAAAAAAAAAAAAAAQQF/8QAIhEAAQIGAQUAAAAAAAAAAAAAAQIhAAMSMVGBQWFxkaHw/9oADAMBAAIRAxEAPwDQnsV+VIltxSWKU/dWDISHTYqjSZK7O5UkZ6x19+baTLsxF8xzKxNdQJSbDjfU/PD2IOKJlqRSV6MPdqDIeHTYKzR4LaumwJx0RkffikzLuTbMKxKdIISLjjXUfPEatX4sfBckaHj4hrXlKh4CmxZVl6JDJsQNuiMfvlqK3Dq96iUCUymQLY328QWtX5T+FORpuPkGtiUKEgCbBmWLoEs+oB16Az++Kihyyve4UCayXQb4138R/9k=' /> <span style='color: #000080;'>i<strong>nfo@selbeza.example</strong></span></p>";
                mail.Priority = MailPriority.High;
                mail.IsBodyHtml = true;
                try
                {
                    smtp.Send(mail);
                    isSent = true;
                    // The break skips the remaining accounts once one has delivered.
                    break;
                }
                catch (Exception ex)
                {
                    // Appending rather than assigning keeps one error line per failed account.
                    mensaje = mensaje + "\n" + ex.Message;
                    isSent = false;
                }
            }

            return isSent;
        }

        public T JSonAObjeto<T>(string cadenaJSon) where T : class
        {
            // Uses Newtonsoft's default settings, since no settings object is passed.
            return JsonConvert.DeserializeObject<T>(cadenaJSon);
        }

        /// <summary>
        /// AppendText creates the file if needed and appends to it otherwise. Any failure, such as
        /// a missing resources folder, is swallowed so that logging never interrupts the caller.
        /// </summary>
        public void escribirLog(string logMensaje)
        {
            try
            {
                
                using (StreamWriter w = File.AppendText(Conexion.RUTA_APLICACION+"\\resources\\log.txt"))
                {
                    this.Log(logMensaje, w);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes one entry as a header with the local time and date, the message and a dashed
        /// separator. The caller owns the writer and disposes it.
        /// </summary>
        public void Log(string logMensaje, TextWriter txtWriter)
        {
            try
            {
                txtWriter.Write("\r\nLog Entry : ");
                txtWriter.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(),
                    DateTime.Now.ToLongDateString());
                txtWriter.WriteLine("  :");
                txtWriter.WriteLine("  :{0}", logMensaje);
                txtWriter.WriteLine("-------------------------------");
            }
            catch
            {
            }
        }


        /// <summary>
        /// True only when the plan is not "PERPETUO", payment is not flagged, and the payment date
        /// is strictly earlier than today. Only the dates are compared, so a payment date equal to
        /// today still returns false, and the next day returns true.
        /// </summary>
        public Boolean bloquearPorFaltaPago()
        {
            return !ConstantesGlobales.PLAN_PAGO.Equals("PERPETUO") && !ConstantesGlobales.PAGADO  &&
                   ConstantesGlobales.FECHA_PAGO.Date < ConstantesGlobales.FECHA_ACTUAL.Date;
        }


    }
}
