/*
 * Makes sure a local SQL Server Express instance and the SAP Crystal Reports runtime are present
 * before opening the main window. It loads the connection settings from Conexion and tests the
 * connection. If that fails and no data source is configured, it installs the bundled SQL Server
 * Express package, but only under the Spanish (Spain) region; in every other failing case it shows
 * a message and exits. It then looks through the machine's uninstall registry entries for Crystal
 * Reports, runs the bundled MSI when none is found, and finally starts FormBase.
 */
using Modelo;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Vista
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Conexion.obtenerCadenaConexion();

            if (!Conexion.verificarConexion())
            {
                // An empty data source means no server is configured, so setup is attempted; a
                // configured server that fails the check is reported as not started instead.
                if (string.IsNullOrEmpty(Conexion.DATA_SOURCE_SQLSERVER))
                {
                    // The bundled package is the Spanish edition, and the agent account below uses
                    // the Spanish name of the network service account, so setup is only attempted
                    // under the ES region.
                    if (RegionInfo.CurrentRegion.Name.Equals("ES"))
                    {
                        ProcessStartInfo processStartInfo = new ProcessStartInfo(Conexion.RUTA_APLICACION + Path.Combine("resources\\SqlSrv2008R2Express", "SQLEXPR_x64_ESN.exe"));
                        Process processExe = new Process();

                        // The self-extracting package is run with /x only when setup.exe is
                        // absent, so later launches reuse the files already unpacked.
                        if (!File.Exists(Conexion.RUTA_APLICACION + Path.Combine("resources\\SqlSrv2008R2Express", "setup.exe")))
                        {
                            processStartInfo.Arguments = "/x ";
                            processStartInfo.WorkingDirectory = Conexion.RUTA_APLICACION + Path.Combine("resources\\SqlSrv2008R2Express");
                            processStartInfo.UseShellExecute = false;

                            processExe.StartInfo = processStartInfo;
                            processExe.Start();
                            processExe.WaitForExit();
                        }
                        processExe.Close();
                        processExe.Dispose();

                        // Setup runs unattended: license accepted, database engine only, instance
                        // SQLEXPRESS, and the current Windows user added as sysadmin.
                        processStartInfo = new ProcessStartInfo(Conexion.RUTA_APLICACION + Path.Combine("resources\\SqlSrv2008R2Express", "setup.exe"));

                        // Each switch is a separate argument; only the account names are quoted.
                        string argumentos = " /IACCEPTSQLSERVERLICENSETERMS=True /ACTION=install /FEATURES=SQL" +
                                                           " /INSTANCENAME=SQLEXPRESS /SQLSVCACCOUNT=\"NT AUTHORITY\\NETWORK SERVICE\"" +
                                                           " /SQLSYSADMINACCOUNTS=\"" + Environment.MachineName + "\\" + Environment.UserName + "\"" +
                                                           " /AGTSVCACCOUNT=\"NT AUTHORITY\\Servicio de red\" /HIDECONSOLE=True";

                        processStartInfo.Arguments = argumentos;
                        processStartInfo.WorkingDirectory = Conexion.RUTA_APLICACION + Path.Combine("resources\\SqlSrv2008R2Express");
                        processStartInfo.UseShellExecute = false;
                        processStartInfo.RedirectStandardError = true;
                        processStartInfo.RedirectStandardOutput = true;

                        processExe = new Process();
                        processExe.StartInfo = processStartInfo;
                        processExe.Start();
                        // Both redirected streams are drained while setup runs, so a full pipe
                        // cannot block it.
                        processExe.BeginOutputReadLine();
                        processExe.BeginErrorReadLine();
                        processExe.WaitForExit();

                        processExe.Close();
                        processExe.Dispose();

                        Conexion.verificarConexion();
                    }
                    else
                    {
                        MessageBox.Show("Para la instalación de la base de datos, es necesario cambiar la configuración regional de Windows a \"Español (España)\"", "Información");
                        return;
                    }
                    
                }
                else
                {
                    MessageBox.Show("El servidor de base de datos " + Conexion.DATA_SOURCE_SQLSERVER + " no se encuentra iniciado", "Información");
                    return;
                }
            }

            // Assumed missing until an uninstall entry matches.
            bool faltaCrystalReport = true;
            String keyRoot = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyRoot))
            {
                // Matching is case-insensitive on a substring of DisplayName, so an entry named
                // "sap crystal reports runtime" also counts.
                foreach (string subkeyName in key.GetSubKeyNames())
                {
                    using (var subKey = key.OpenSubKey(subkeyName))
                    {
                        // Errors from any single subkey, including one that cannot be opened, are
                        // swallowed so the scan goes on to the remaining entries.
                        try
                        {
                            if (subKey.GetValue("DisplayName") != null)
                            {
                                if (subKey.GetValue("DisplayName").ToString().ToUpper().Contains("SAP Crystal Reports".ToUpper()))
                                {
                                    faltaCrystalReport = false;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }


            if (faltaCrystalReport)
            {
                // Process.Start opens the MSI through its file association; waiting here keeps the
                // main form from opening before the installer finishes.
                Process process = Process.Start(Conexion.RUTA_APLICACION + Path.Combine("resources\\reports", "CR13SP32MSI32_0-80007712.MSI"));
                process.WaitForExit();
                process.Close();
                process.Dispose();
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs the message loop with FormBase as the main form; Main returns when that form
            // closes.
            Application.Run(new FormBase());
        }
    }
}
