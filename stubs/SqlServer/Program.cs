// Stand-in for SQL Server: a small TDS 7.4 server on 127.0.0.1:1433 that hands every statement on
// to PostgreSQL. Each SQL Server database is one PostgreSQL database; tables live in its schema dbo.
// Settings (environment): SQLSERVER_PG (Npgsql connection string without database),
// SQLSERVER_PUERTO (1433), SQLSERVER_USUARIO / SQLSERVER_CLAVE (the one SQL login, sa / Init2024*),
// SQLSERVER_BASE and SQLSERVER_BAK (database restored from that INIT.bak at start-up when missing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Npgsql;
using NpgsqlTypes;

namespace SqlServer
{
    class SqlServerException : Exception
    {
        public int Numero;
        public SqlServerException(int numero, string mensaje) : base(mensaje) { Numero = numero; }
    }

    static class Program
    {
        public static string CadenaPg;
        /// <summary>
        /// Only this one login exists here, unlike SQL Server, which can hold any number of logins.
        /// </summary>
        public static string Usuario, Clave;

        static void Main()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            AppContext.SetSwitch("Npgsql.EnableSqlRewriting", false);
            CadenaPg = Entorno("SQLSERVER_PG", "Host=127.0.0.1;Port=55432;Username=postgres");
            Usuario = Entorno("SQLSERVER_USUARIO", "sa");
            Clave = Entorno("SQLSERVER_CLAVE", "Init2024*");
            int puerto = int.Parse(Entorno("SQLSERVER_PUERTO", "1433"));

            Bases.InstalarAyudas();
            string baseInicial = Entorno("SQLSERVER_BASE", "");
            string bak = Entorno("SQLSERVER_BAK", "");
            if (baseInicial != "" && bak != "" && File.Exists(bak) && Bases.NombrePg(baseInicial) == null)
            {
                Console.WriteLine("Restaurando " + baseInicial + " desde " + bak);
                Bases.Restaurar(baseInicial, bak);
            }

            // This listens on loopback only, so no other machine can connect, whereas SQL Server
            // can accept TCP connections from other hosts.
            var escucha = new TcpListener(IPAddress.Loopback, puerto);
            escucha.Start();
            Console.WriteLine("Escuchando en 127.0.0.1:" + puerto);
            while (true)
            {
                var cliente = escucha.AcceptTcpClient();
                cliente.NoDelay = true;
                new Thread(() => new Sesion(cliente).Atender()) { IsBackground = true }.Start();
            }
        }

        static string Entorno(string nombre, string porDefecto)
        {
            var v = Environment.GetEnvironmentVariable(nombre);
            return string.IsNullOrEmpty(v) ? porDefecto : v;
        }
    }

    /// <summary>Databases: names, helper objects, CREATE DATABASE and RESTORE from the script backup format.</summary>
    static class Bases
    {
        public static string Cadena(string basePg)
        {
            var b = new NpgsqlConnectionStringBuilder(Program.CadenaPg) { Database = basePg, Enlist = false, IncludeErrorDetail = true };
            string zona = TimeZoneInfo.Local.Id;
            b.Options = "-c DateStyle=ISO,DMY -c search_path=dbo,public,pg_catalog" + (zona.Contains('/') || zona == "UTC" ? " -c TimeZone=" + zona : "");
            return b.ToString();
        }

        public static NpgsqlConnection Abrir(string basePg)
        {
            var c = new NpgsqlConnection(Cadena(basePg));
            c.Open();
            return c;
        }

        /// <summary>The PostgreSQL database behind a SQL Server name (case-insensitive), or null.</summary>
        public static string NombrePg(string nombre)
        {
            if (nombre.Equals("master", StringComparison.OrdinalIgnoreCase)) return "postgres";
            using var c = Abrir("postgres");
            using var cmd = new NpgsqlCommand("SELECT datname FROM pg_database WHERE lower(datname) = lower($1) AND NOT datistemplate AND datname <> 'postgres'", c);
            cmd.Parameters.Add(new NpgsqlParameter { Value = nombre });
            return cmd.ExecuteScalar() as string;
        }

        public static string Comillas(string nombre) => "\"" + nombre.Replace("\"", "\"\"") + "\"";

        public static void Crear(NpgsqlConnection c, string nombre)
        {
            if (NombrePg(nombre) != null)
                throw new SqlServerException(1801, "Database '" + nombre + "' already exists. Choose a different database name.");
            using var cmd = new NpgsqlCommand("CREATE DATABASE " + Comillas(nombre), c);
            cmd.ExecuteNonQuery();
        }

        public static void Borrar(NpgsqlConnection c, string nombre)
        {
            string pg = NombrePg(nombre);
            // Dropping master also gives error 3701 here, whereas SQL Server refuses it with its
            // own error saying system databases cannot be dropped.
            if (pg == null || pg == "postgres")
                throw new SqlServerException(3701, "Cannot drop the database '" + nombre + "', because it does not exist or you do not have permission.");
            NpgsqlConnection.ClearAllPools();
            // WITH (FORCE) ends other sessions on the database and drops it anyway, unlike SQL
            // Server, whose DROP DATABASE fails while the database is in use.
            using var cmd = new NpgsqlCommand("DROP DATABASE " + Comillas(pg) + " WITH (FORCE)", c);
            cmd.ExecuteNonQuery();
        }

        /// <summary>Client paths may be Windows-looking: backslashes and a drive letter.</summary>
        public static string RutaLocal(string ruta)
        {
            string r = ruta.Replace('\\', '/');
            // Backslashes become slashes and a drive letter is cut off, so C:\datos\INIT.bak opens
            // /datos/INIT.bak on this machine rather than a path on a Windows drive.
            if (r.Length > 1 && r[1] == ':') r = r.Substring(2);
            return r;
        }

        public static string ArchivoBackup(string ruta)
        {
            string r = RutaLocal(ruta);
            if (!File.Exists(r))
                throw new SqlServerException(3201, "Cannot open backup device '" + ruta + "'. Operating system error 2(El sistema no puede encontrar el archivo especificado.).");
            return r;
        }

        /// <summary>Drops and recreates the database and runs the backup script (batches separated by GO lines).</summary>
        public static void Restaurar(string nombre, string ruta)
        {
            string archivo = ArchivoBackup(ruta);
            string pg = NombrePg(nombre) ?? nombre;
            using (var c = Abrir("postgres"))
            {
                NpgsqlConnection.ClearAllPools();
                using (var cmd = new NpgsqlCommand("DROP DATABASE IF EXISTS " + Comillas(pg) + " WITH (FORCE)", c)) cmd.ExecuteNonQuery();
                using (var cmd = new NpgsqlCommand("CREATE DATABASE " + Comillas(pg), c)) cmd.ExecuteNonQuery();
            }
            var lote = new StringBuilder();
            using var con = Abrir(pg);
            using var tx = con.BeginTransaction();
            try
            {
                foreach (var linea in File.ReadLines(archivo, Encoding.UTF8).Append("GO"))
                {
                    if (!linea.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase)) { lote.AppendLine(linea); continue; }
                    foreach (var s in Traductor.TraducirLote(lote.ToString()).Sentencias)
                    {
                        if (s.Tipo != TipoSentencia.Sql) continue;
                        using var cmd = new NpgsqlCommand(s.Sql, con, tx);
                        foreach (var p in s.Parametros) cmd.Parameters.Add(new NpgsqlParameter { Value = p.Substring(1) });
                        cmd.ExecuteNonQuery();
                    }
                    lote.Clear();
                }
                using (var cmd = new NpgsqlCommand("SELECT mss_reiniciar_identidades(NULL)", con, tx)) cmd.ExecuteNonQuery();
                tx.Commit();
            }
            catch (PostgresException e)
            {
                throw new SqlServerException(3013, "RESTORE DATABASE is terminating abnormally. " + e.MessageText);
            }
        }

        /// <summary>Installs the helper objects (schemas dbo and sys, functions, the text + operator) in every database.</summary>
        public static void InstalarAyudas()
        {
            var bases = new List<string>();
            for (int intento = 0; ; intento++)
            {
                try
                {
                    using var c = Abrir("postgres");
                    using var cmd = new NpgsqlCommand("SELECT datname FROM pg_database WHERE datallowconn", c);
                    using var r = cmd.ExecuteReader();
                    while (r.Read()) bases.Add(r.GetString(0));
                    break;
                }
                catch (Exception) when (intento < 60) { Thread.Sleep(1000); }
            }
            foreach (var b in bases)
            {
                using var c = Abrir(b);
                foreach (var sql in Ayudas.Split("\n;\n"))
                {
                    using var cmd = new NpgsqlCommand(sql, c);
                    cmd.ExecuteNonQuery();
                }
            }
            // CREATE DATABASE copies template1, which must have no open (pooled) connection.
            NpgsqlConnection.ClearAllPools();
        }

        /// <summary>
        /// These helpers differ from SQL Server in three ways. DATENAME always gives Spanish month
        /// and weekday names, whatever the session language. DATEPART with weekday counts Monday as
        /// 1 rather than following SET DATEFIRST. SERVERPROPERTY returns fixed values rather than
        /// those of a real server.
        /// </summary>
        const string Ayudas = @"CREATE SCHEMA IF NOT EXISTS dbo
;
CREATE SCHEMA IF NOT EXISTS sys
;
UPDATE pg_cast SET castcontext = 'i' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype
;
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'text'::regtype) THEN
    CREATE OPERATOR public.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
  END IF;
  IF NOT EXISTS (SELECT 1 FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace WHERE n.nspname = 'public' AND p.proname = 'sum') THEN
    CREATE AGGREGATE public.sum(integer) (SFUNC = int4pl, STYPE = integer);
    CREATE AGGREGATE public.sum(bigint) (SFUNC = int8pl, STYPE = bigint);
  END IF;
END $$
;
CREATE OR REPLACE FUNCTION public.mss_isnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1, $2)'
;
CREATE OR REPLACE FUNCTION public.mss_isnull(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1, $2::boolean)'
;
CREATE OR REPLACE FUNCTION public.mss_isnull(integer, integer) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1, $2)'
;
CREATE OR REPLACE FUNCTION public.mss_isnumeric(text) RETURNS integer LANGUAGE sql IMMUTABLE AS
  $f$SELECT CASE WHEN $1 ~ '^\s*[-+]?\$?(\d+\.?\d*|\.\d+)([eEdD][-+]?\d+)?\s*$' THEN 1 ELSE 0 END$f$
;
CREATE OR REPLACE FUNCTION public.mss_isnumeric(numeric) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $1 IS NULL THEN 0 ELSE 1 END'
;
CREATE OR REPLACE FUNCTION public.mss_len(text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))'
;
CREATE OR REPLACE FUNCTION public.mss_charindex(text, text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT position($1 in $2)'
;
CREATE OR REPLACE FUNCTION public.mss_charindex(text, text, integer) RETURNS integer LANGUAGE sql IMMUTABLE AS
  'SELECT CASE WHEN $3 <= 1 THEN position($1 in $2) WHEN position($1 in substr($2, $3)) = 0 THEN 0 ELSE position($1 in substr($2, $3)) + $3 - 1 END'
;
CREATE OR REPLACE FUNCTION public.mss_day(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT CAST(EXTRACT(day FROM $1) AS integer)'
;
CREATE OR REPLACE FUNCTION public.mss_month(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT CAST(EXTRACT(month FROM $1) AS integer)'
;
CREATE OR REPLACE FUNCTION public.mss_year(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT CAST(EXTRACT(year FROM $1) AS integer)'
;
CREATE OR REPLACE FUNCTION public.round(double precision, integer) RETURNS double precision LANGUAGE sql IMMUTABLE AS 'SELECT CAST(round(CAST($1 AS numeric), $2) AS double precision)'
;
CREATE OR REPLACE FUNCTION public.mss_datepart(text, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $f$
  SELECT CAST(CASE
    WHEN $1 IN ('year', 'yy', 'yyyy') THEN EXTRACT(year FROM $2)
    WHEN $1 IN ('quarter', 'qq', 'q') THEN EXTRACT(quarter FROM $2)
    WHEN $1 IN ('month', 'mm', 'm') THEN EXTRACT(month FROM $2)
    WHEN $1 IN ('dayofyear', 'dy', 'y') THEN EXTRACT(doy FROM $2)
    WHEN $1 IN ('day', 'dd', 'd') THEN EXTRACT(day FROM $2)
    WHEN $1 IN ('week', 'wk', 'ww') THEN EXTRACT(week FROM $2)
    WHEN $1 IN ('weekday', 'dw') THEN EXTRACT(isodow FROM $2)
    WHEN $1 IN ('hour', 'hh') THEN EXTRACT(hour FROM $2)
    WHEN $1 IN ('minute', 'mi', 'n') THEN EXTRACT(minute FROM $2)
    WHEN $1 IN ('second', 'ss', 's') THEN floor(EXTRACT(second FROM $2))
    WHEN $1 IN ('millisecond', 'ms') THEN floor(EXTRACT(milliseconds FROM $2)) - 1000 * floor(EXTRACT(second FROM $2))
  END AS integer)$f$
;
CREATE OR REPLACE FUNCTION public.mss_datename(text, timestamp) RETURNS text LANGUAGE sql IMMUTABLE AS $f$
  SELECT CASE
    WHEN $1 IN ('month', 'mm', 'm') THEN (ARRAY['Enero', 'Febrero', 'Marzo', 'Abril', 'Mayo', 'Junio', 'Julio', 'Agosto', 'Septiembre', 'Octubre', 'Noviembre', 'Diciembre'])[EXTRACT(month FROM $2)]
    WHEN $1 IN ('weekday', 'dw') THEN (ARRAY['lunes', 'martes', 'miércoles', 'jueves', 'viernes', 'sábado', 'domingo'])[EXTRACT(isodow FROM $2)]
    ELSE CAST(mss_datepart($1, $2) AS text)
  END$f$
;
CREATE OR REPLACE FUNCTION public.mss_formato_estilo(integer) RETURNS text LANGUAGE sql IMMUTABLE AS $f$
  SELECT CASE $1 % 100
    WHEN 1 THEN 'MM/DD/YYYY' WHEN 2 THEN 'YYYY.MM.DD' WHEN 3 THEN 'DD/MM/YYYY' WHEN 4 THEN 'DD.MM.YYYY'
    WHEN 5 THEN 'DD-MM-YYYY' WHEN 8 THEN 'HH24:MI:SS' WHEN 10 THEN 'MM-DD-YYYY' WHEN 11 THEN 'YYYY/MM/DD'
    WHEN 12 THEN 'YYYYMMDD' WHEN 20 THEN 'YYYY-MM-DD HH24:MI:SS' WHEN 21 THEN 'YYYY-MM-DD HH24:MI:SS.MS'
    WHEN 23 THEN 'YYYY-MM-DD' WHEN 26 THEN 'YYYY-MM-DD""T""HH24:MI:SS.MS' ELSE 'YYYY-MM-DD HH24:MI:SS' END$f$
;
CREATE OR REPLACE FUNCTION public.mss_convertir_texto(timestamp, integer) RETURNS text LANGUAGE sql STABLE AS
  'SELECT to_char($1, mss_formato_estilo(CASE WHEN $2 < 100 AND $2 NOT IN (8, 20, 21, 23, 26) THEN $2 + 100 ELSE $2 END))'
;
CREATE OR REPLACE FUNCTION public.mss_convertir_texto(numeric, integer) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT CAST($1 AS text)'
;
CREATE OR REPLACE FUNCTION public.mss_convertir_texto(double precision, integer) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT CAST($1 AS text)'
;
CREATE OR REPLACE FUNCTION public.mss_convertir_texto(text, integer) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1'
;
CREATE OR REPLACE FUNCTION public.mss_convertir_fecha(text, integer) RETURNS timestamp LANGUAGE sql STABLE AS
  'SELECT CAST(to_timestamp($1, mss_formato_estilo($2)) AS timestamp)'
;
CREATE OR REPLACE FUNCTION public.mss_db_name() RETURNS text LANGUAGE sql STABLE AS
  $f$SELECT CASE current_database() WHEN 'postgres' THEN 'master' ELSE current_database() END$f$
;
CREATE OR REPLACE FUNCTION public.mss_serverproperty(text) RETURNS text LANGUAGE sql STABLE AS $f$
  SELECT CASE lower($1)
    WHEN 'productversion' THEN '15.0.2000.5' WHEN 'productlevel' THEN 'RTM' WHEN 'edition' THEN 'Express Edition (64-bit)'
    WHEN 'engineedition' THEN '4' WHEN 'collation' THEN 'Modern_Spanish_CI_AS' WHEN 'ismixedmode' THEN '1'
    WHEN 'machinename' THEN split_part(inet_server_addr()::text, '/', 1) WHEN 'servername' THEN 'localhost'
    WHEN 'version' THEN 'Microsoft SQL Server 2019 (RTM) - 15.0.2000.5 Express Edition (64-bit) (stand-in over PostgreSQL)'
  END$f$
;
CREATE OR REPLACE FUNCTION public.mss_reiniciar_identidades(tabla text) RETURNS void LANGUAGE plpgsql AS $f$
DECLARE r record;
BEGIN
  FOR r IN SELECT table_name, column_name FROM information_schema.columns
           WHERE table_schema = 'dbo' AND is_identity = 'YES' AND (tabla IS NULL OR table_name = tabla) LOOP
    EXECUTE format('SELECT setval(pg_get_serial_sequence(%L, %L), COALESCE(MAX(%I), 0) + 1, false) FROM dbo.%I',
                   'dbo.' || quote_ident(r.table_name), r.column_name, r.column_name, r.table_name);
  END LOOP;
END $f$
;
CREATE OR REPLACE VIEW sys.databases AS
  SELECT CAST(CASE WHEN datname = 'postgres' THEN 'master' ELSE datname END AS text) AS name, CAST(oid AS integer) AS database_id,
         CAST('Modern_Spanish_CI_AS' AS text) AS collation_name, 0 AS state
  FROM pg_database WHERE NOT datistemplate
;
CREATE OR REPLACE VIEW sys.master_files AS
  SELECT 1 AS database_id, 1 AS file_id, CAST('master' AS text) AS name, current_setting('data_directory') || '/master.mdf' AS physical_name, 0 AS type
  UNION ALL SELECT 1, 2, 'mastlog', current_setting('data_directory') || '/mastlog.ldf', 1
;
CREATE OR REPLACE VIEW sys.tables AS
  SELECT CAST(c.relname AS text) AS name, CAST(c.oid AS integer) AS object_id, 1 AS schema_id
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE n.nspname = 'dbo' AND c.relkind = 'r'";
    }
}
