/*
 * Finds a SQL Server database for the application and makes sure it exists, keeping every outcome
 * in static properties that the methods read and overwrite. obtenerCadenaConexion has to run
 * first, because it fills the machine name, the application folder and CADENA_CONEXION from the
 * executable's "INIT" connection string. verificarConexion then checks the configured server, and
 * when its major version is below 10 or any step throws, obtenerInstanciaRequerida searches the
 * local instances listed by sqlcmd, picks one, and saves the new connection string into the config
 * file. A missing database is created by restoring INIT.bak, and obtenerConexion wraps
 * CADENA_CONEXION for Entity Framework.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Modelo
{
    public class Conexion
    {
        /// <summary>
        /// Folder of the executable with a trailing separator; INIT.bak and the config file path
        /// are built by appending file names to it.
        /// </summary>
        public static string RUTA_APLICACION { get; set; } = string.Empty;

        /// <summary>
        /// Plain SqlClient connection string; read from the config file and replaced when
        /// obtenerInstanciaRequerida picks an instance.
        /// </summary>
        public static string CADENA_CONEXION { get; set; } = string.Empty;
        /// <summary>
        /// Set by obtenerInstanciaRequerida only when an instance of major version 10 or above
        /// answers.
        /// </summary>
        public static string DATA_SOURCE_SQLSERVER { get; set; } = string.Empty;
        /// <summary>
        /// Full text of SERVERPROPERTY('ProductVersion'), such as "15.0.2000.5"; only the part
        /// before the first dot is ever compared.
        /// </summary>
        public static string VERSION_MOTOR_SQLSERVER { get; set; } = string.Empty;
        /// <summary>
        /// Filled from Environment.MachineName; the instance filter matches sqlcmd output lines
        /// against it.
        /// </summary>
        public static string NOMBRE_DISPOSITIVO { get; set; } = string.Empty;
        /// <summary>
        /// Database name used for the existence check, CREATE, RESTORE, the file names and the
        /// final Initial Catalog.
        /// </summary>
        public static string NOMBRE_BASE_DATOS { get; set; } = "INITSIBACF";

        /// <summary>
        /// Reads CADENA_CONEXION when called, so it has to be called after that property is set or
        /// replaced.
        /// </summary>
        public static string obtenerConexion()
        {
            EntityConnectionStringBuilder efBuilder = new EntityConnectionStringBuilder();
            efBuilder.Provider = "System.Data.SqlClient";
            // The three model resources are looked up in any loaded assembly, as the * says.
            efBuilder.Metadata = @"res://*/Modelo.csdl|res://*/Modelo.ssdl|res://*/Modelo.msl";
            efBuilder.ProviderConnectionString = CADENA_CONEXION;
            return efBuilder.ConnectionString;
        }

        public static void obtenerCadenaConexion()
        {
            NOMBRE_DISPOSITIVO = Environment.MachineName;
            // Combine returns argv[0] itself when it is already a full path; removing the friendly
            // name, which is the executable's file name, then leaves its folder with the separator
            // still on the end.
            RUTA_APLICACION = System.IO.Path.Combine(Environment.CurrentDirectory, Environment.GetCommandLineArgs()[0]).Replace(AppDomain.CurrentDomain.FriendlyName, "");
            Configuration configuracion = ConfigurationManager.OpenExeConfiguration(RUTA_APLICACION + AppDomain.CurrentDomain.FriendlyName);
            // The indexer gives null for a missing "INIT" entry, so reading ConnectionString then
            // throws.
            CADENA_CONEXION = configuracion.ConnectionStrings.ConnectionStrings["INIT"].ConnectionString;
        }

        /// <summary>
        /// Returns true when the configured server has major version 10 or more and the database
        /// exists or was created; every other path ends in the instance search.
        /// </summary>
        public static bool verificarConexion()
        {
            AccesoDatos accesoDatos = new AccesoDatos();

            try
            {
                // The version query goes through ejecutarQry and the INIT context, while the
                // database check below uses CADENA_CONEXION directly. With no row, FirstOrDefault
                // gives null and reading VERSION throws into the catch.
                VERSION_MOTOR_SQLSERVER = accesoDatos.ejecutarQry("SELECT SERVERPROPERTY('ProductVersion') VERSION").Tables[0].AsEnumerable().Select(v => new { VERSION = v.Field<string>("VERSION") }).FirstOrDefault().VERSION;

                // "10.50.1600.1" splits to "10", which passes; "9.00.5000.00" gives 9 and leads to
                // the instance search.
                if (Convert.ToInt32(VERSION_MOTOR_SQLSERVER.Split('.')[0]) >= 10)
                {
                    StringBuilder cadQuery = new StringBuilder();
                    cadQuery.Append("SELECT UPPER(name) BASE FROM sys.databases");
                    // textoSql doubles quotes so the name stays one string literal.
                    cadQuery.Append(" WHERE name = '" + textoSql(NOMBRE_BASE_DATOS) + "'");
                    var consulta = accesoDatos.ejecutarQryPorConexion(cadQuery.ToString(), CADENA_CONEXION);

                    if (consulta.Tables[0].Rows.Count.Equals(0))
                    {
                        EscritorLog.escribirLog("1.- Se crea la base de datos porque no existe");
                        // crearBaseDatos returns true or throws, and a throw lands in the bare
                        // catch below, which then tries the local instances.
                        return crearBaseDatos(CADENA_CONEXION);
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return obtenerInstanciaRequerida();
                }
            }
            catch
            {
                return obtenerInstanciaRequerida();
            }
        }

        /// <summary>
        /// Returns true once an instance is chosen, its database exists or was restored, and the
        /// config file was saved; returns false when no instance qualifies or any later step
        /// throws.
        /// </summary>
        public static bool obtenerInstanciaRequerida()
        {
            AccesoDatos accesoDatos = new AccesoDatos();
            // The version read from the configured server (below 10, or from an earlier call) is
            // no baseline for the instances found here.
            VERSION_MOTOR_SQLSERVER = string.Empty;
            // An empty list, for instance when sqlcmd is missing or times out, skips the loop and
            // ends in the false branch unless DATA_SOURCE_SQLSERVER already holds a value.
            var listaInstanciaSqlServer = listarInstanciasLocalesSqlServerPorLineaComando();
            EscritorLog.escribirLog("3.- Instancias Sql Server encontradas: " + string.Join(", ", listaInstanciaSqlServer.ToArray()));

            foreach (string instancia in listaInstanciaSqlServer)
            {
                try
                {
                    // Each instance is asked through Windows authentication on master; an instance
                    // that cannot be reached throws and is only logged.
                    var VERSION_MOTOR_SQLSERVER_ACTUAL = accesoDatos.ejecutarQryPorConexion("SELECT SERVERPROPERTY('ProductVersion') VERSION", "Data Source=" + instancia + ";Integrated Security=True;Initial Catalog=master").Tables[0].AsEnumerable().Select(v => new { VERSION = v.Field<string>("VERSION") }).FirstOrDefault().VERSION;

                    if (Convert.ToInt32(VERSION_MOTOR_SQLSERVER_ACTUAL.Split('.')[0]) >= 10)
                    {
                        // The first qualifying instance sets the baseline.
                        if (string.IsNullOrEmpty(VERSION_MOTOR_SQLSERVER))
                        {
                            VERSION_MOTOR_SQLSERVER = VERSION_MOTOR_SQLSERVER_ACTUAL;
                            DATA_SOURCE_SQLSERVER = instancia;
                        }
                        else
                        {
                            // Keeps the lowest major version, and a tie goes to the later
                            // instance. For versions 15, 11 and 13 in that order: 15 sets the
                            // baseline, 11 <= 15 replaces it, 13 <= 11 fails, so the instance at
                            // 11 is chosen.
                            if (Convert.ToInt32(VERSION_MOTOR_SQLSERVER_ACTUAL.Split('.')[0]) <= Convert.ToInt32(VERSION_MOTOR_SQLSERVER.Split('.')[0]))
                            {
                                VERSION_MOTOR_SQLSERVER = VERSION_MOTOR_SQLSERVER_ACTUAL;
                                DATA_SOURCE_SQLSERVER = instancia;
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    EscritorLog.escribirLog(ex.Message);
                }
            }

            EscritorLog.escribirLog("4.- Instancia Sql Server Seleccionada: " + DATA_SOURCE_SQLSERVER + ", Version del motor Sql Server: " + VERSION_MOTOR_SQLSERVER);

            if (string.IsNullOrEmpty(DATA_SOURCE_SQLSERVER))
            {
                EscritorLog.escribirLog("4.1.- No tiene datasource");
                return false;
            }
            else
            {
                EscritorLog.escribirLog("5.- Asignación de cadena nueva de conexión");
                // Starts on master because the target database may not exist yet.
                SqlConnectionStringBuilder cadenaConexion = new SqlConnectionStringBuilder("Data Source=" + DATA_SOURCE_SQLSERVER + ";Integrated Security=True;Initial Catalog=master");

                try
                {

                    StringBuilder cadQuery = new StringBuilder();
                    cadQuery.Append("SELECT UPPER(name) BASE FROM sys.databases");
                    cadQuery.Append(" WHERE name = '" + textoSql(NOMBRE_BASE_DATOS) + "'");
                    var consulta = accesoDatos.ejecutarQryPorConexion(cadQuery.ToString(), cadenaConexion.ConnectionString).Tables[0];
                    // BASE stays null when no database of that name was listed.
                    var BASE = consulta.Rows.Count.Equals(0) ? null : consulta.AsEnumerable().Select(v => new { BASE = v.Field<string>("BASE") }).FirstOrDefault();

                    if (BASE == null)
                    {
                        EscritorLog.escribirLog("6.- Ingresa a crear la base de datos");
                        // The result is not checked; a failure throws into the catch below, which
                        // returns false before CADENA_CONEXION or the config file change.
                        crearBaseDatos(cadenaConexion.ConnectionString);
                    }

                    // Only after the database exists does the catalog switch from master to it.
                    cadenaConexion.InitialCatalog = NOMBRE_BASE_DATOS;
                    CADENA_CONEXION = cadenaConexion.ConnectionString;
                    // Reopens the executable's configuration from the same path that
                    // obtenerCadenaConexion used.
                    Configuration configuracion = ConfigurationManager.OpenExeConfiguration(RUTA_APLICACION + AppDomain.CurrentDomain.FriendlyName);
                    ConnectionStringsSection seccionConexiones = configuracion.ConnectionStrings;
                    seccionConexiones.ConnectionStrings["INIT"].ConnectionString = cadenaConexion.ConnectionString;
                    // Writing the file means the next call to obtenerCadenaConexion reads the
                    // chosen instance.
                    configuracion.Save();
                    return true;
                }
                catch (Exception ex)
                {
                    EscritorLog.escribirLog("n.- " + ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Creates the database, then overwrites it with INIT.bak from the application folder,
        /// moving its files next to master's files. It always returns true; any failure is thrown,
        /// and a failure after the creation drops the new database again, so a later check does
        /// not take the empty database for a restored one.
        /// </summary>
        public static bool crearBaseDatos(string cadenaConexion)
        {
            AccesoDatos accesoDatos = new AccesoDatos();
            StringBuilder queryBase = new StringBuilder();
            // Doubling "]" keeps the name inside one bracketed identifier.
            queryBase.Append("USE master; CREATE DATABASE [" + NOMBRE_BASE_DATOS.Replace("]", "]]") + "];");
            // Runs outside the try, so a failed CREATE throws without attempting the DROP below.
            accesoDatos.ejecutarQryPorConexion(queryBase.ToString(), cadenaConexion);

            try
            {
                queryBase = new StringBuilder();
                queryBase.Append("SELECT physical_name ruta FROM sys.master_files WHERE name = 'master';");
                // Takes the path of master's data file and strips "master.mdf", leaving its folder
                // with the trailing separator; the restored files are placed there.
                string rutaMaster = accesoDatos.ejecutarQryPorConexion(queryBase.ToString(), cadenaConexion).Tables[0].AsEnumerable().Select(v => new { ruta = v.Field<string>("ruta") }).FirstOrDefault().ruta.Replace("master.mdf", "");
                string rutaArchivo = RUTA_APLICACION + "INIT.bak";
                string nombreLogico = string.Empty;
                string nombreLogicoLog = string.Empty;
                // RESTORE FILELISTONLY lists the logical files inside the backup, giving each
                // one's Type and LogicalName.
                var archivosBase = accesoDatos.ejecutarQryPorConexion("RESTORE FILELISTONLY FROM DISK = N'" + textoSql(rutaArchivo) + "' WITH NOUNLOAD", cadenaConexion).Tables[0];

                foreach (var nombreLogicoArchivo in archivosBase.AsEnumerable().Select(row => new { tipo = row.Field<string>("Type"), nombreLogico = row.Field<string>("LogicalName") }))
                {
                    // Type "D" marks a data file; any other type is taken as the log. With several
                    // files of one kind, the last one listed wins.
                    if (nombreLogicoArchivo.tipo.Equals("D"))
                    {
                        nombreLogico = nombreLogicoArchivo.nombreLogico;
                    }
                    else
                    {
                        nombreLogicoLog = nombreLogicoArchivo.nombreLogico;
                    }
                }

                // MOVE renames both files to the database name plus .mdf and .ldf in master's
                // folder, with double quotes in the name turned into underscores; REPLACE lets the
                // restore overwrite the database just created.
                accesoDatos.ejecutarQryPorConexion(
                "USE master;" +
                "RESTORE DATABASE [" + NOMBRE_BASE_DATOS.Replace("]", "]]") + "] FROM  DISK = N'" + textoSql(rutaArchivo) + "' WITH  MOVE N'" + textoSql(nombreLogico) + "' TO N'" + textoSql(rutaMaster + NOMBRE_BASE_DATOS.Replace("\"", "_")) + ".mdf',  MOVE N'" + textoSql(nombreLogicoLog) + "' TO N'" + textoSql(rutaMaster + NOMBRE_BASE_DATOS.Replace("\"", "_")) + ".ldf',  NOUNLOAD,  REPLACE,  STATS = 10", cadenaConexion);
            }
            catch
            {
                // The database created above is dropped, then the original exception is rethrown.
                accesoDatos.ejecutarQryPorConexion("USE master; DROP DATABASE [" + NOMBRE_BASE_DATOS.Replace("]", "]]") + "];", cadenaConexion);
                throw;
            }
            return true;
        }

        private static string textoSql(string valor)
        {
            // Doubles single quotes for use inside a T-SQL string literal, so a'b becomes a''b;
            // null is returned unchanged.
            return valor == null ? valor : valor.Replace("'", "''");
        }

        /// <summary>
        /// Returns an empty list when sqlcmd exits with a non-zero code, times out or cannot be
        /// started.
        /// </summary>
        private static List<string> listarInstanciasLocalesSqlServerPorLineaComando()
        {
            var listaInstanciasEncontradas = new List<string>();

            try
            {
                int codigoConsola = 0;
                string resultadoComando = "";
                // Waits 200 ms for the exit, counted only after all output has been read.
                obtenerPorLineaComando("SQLCMD.exe", "-L", 200, out codigoConsola, out resultadoComando);

                if (codigoConsola == 0)
                {
                    // Keeps "(local)", mapped to the machine name, and lines starting with the
                    // machine name in any case, such as PC1\SQLEXPRESS on PC1, then removes
                    // duplicates ignoring case. With NOMBRE_DISPOSITIVO still empty every line
                    // passes, since any string starts with "".
                    listaInstanciasEncontradas = resultadoComando
                    .Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => v.Trim())
                    .Where(v => !string.IsNullOrEmpty(v))
                    .Where(v => string.Equals(v, "(local)", StringComparison.Ordinal) || v.StartsWith(NOMBRE_DISPOSITIVO, StringComparison.OrdinalIgnoreCase))
                    .Select(v => string.Equals(v, "(local)", StringComparison.Ordinal) ? NOMBRE_DISPOSITIVO : v)
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToList();
                }
            } catch(Exception ex)
            {
                Console.WriteLine(ex);
                return new List<string>();
            }

            return listaInstanciasEncontradas;
        }

        /// <summary>
        /// Blocks until the process closes its output; codigoSalida is -1 when the process has not
        /// exited within the timeout.
        /// </summary>
        private static void obtenerPorLineaComando(string nombreEjecutable, string argumentos, int timeOutMillisegundos, out int codigoSalida, out string resultadoSalida)
        {
            using (var proceso = new Process())
            {
                proceso.StartInfo.FileName = nombreEjecutable;
                proceso.StartInfo.Arguments = argumentos;
                // Output redirection requires UseShellExecute to be false.
                proceso.StartInfo.UseShellExecute = false;
                proceso.StartInfo.RedirectStandardOutput = true;
                proceso.StartInfo.CreateNoWindow = true;
                proceso.Start();
                // Reading to the end first keeps the child from blocking on a full output pipe, so
                // WaitForExit only covers the time left after output closes.
                resultadoSalida = proceso.StandardOutput.ReadToEnd();
                bool terminoATiempo = proceso.WaitForExit(timeOutMillisegundos);

                if (terminoATiempo)
                {
                    codigoSalida = proceso.ExitCode;
                }
                else
                {
                    codigoSalida = -1;
                }
            }
        }
    }
}
