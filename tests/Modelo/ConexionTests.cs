/*
 * Checks Conexion.verificarConexion, which creates the database by restoring INIT.bak the first
 * time and afterwards only finds it, and checks how AccesoDatos queries fail. Conexion keeps its
 * settings in static fields shared by every test. The two tests that change them save each value
 * first and put it back in a finally, including VERSION_MOTOR_SQLSERVER, which a check may
 * overwrite.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Modelo;
using Xunit;

namespace Tests.Modelo
{
    /// <summary>
    /// The collection shares the database fixture and keeps these classes from running in parallel,
    /// which the shared static Conexion fields need.
    /// </summary>
    [Collection("BaseDatos")]
    public class ConexionTests
    {
        readonly BaseDatos baseDatos;

        public ConexionTests(BaseDatos baseDatos)
        {
            this.baseDatos = baseDatos;
        }

        [Fact]
        public void base_creada_desde_INIT_bak_y_encontrada_despues()
        {
            // The fixture pointed verificarConexion at a server without this database.
            Assert.True(baseDatos.creada);
            // The engine version starts with the major number, so a version such as "15.0..."
            // gives 15; 10 or above passes.
            Assert.True(int.Parse(Conexion.VERSION_MOTOR_SQLSERVER.Split('.')[0]) >= 10);
            // sys.databases lists every database on the server; the names are upper-cased so the
            // comparison ignores case.
            var bases = new AccesoDatos().ejecutarQry("SELECT UPPER(name) BASE FROM sys.databases").Tables[0].AsEnumerable().Select(a => a.Field<string>("BASE"));
            Assert.Contains(Conexion.NOMBRE_BASE_DATOS.ToUpper(), bases);
            // Now the database exists, so it is only found.
            Assert.True(Conexion.verificarConexion());
        }

        [Fact]
        public void restauracion_fallida_no_deja_una_base_vacia()
        {
            string ruta = Conexion.RUTA_APLICACION, nombre = Conexion.NOMBRE_BASE_DATOS, cadena = Conexion.CADENA_CONEXION, version = Conexion.VERSION_MOTOR_SQLSERVER;
            // The same server and login with the catalog set to master, because the test database
            // name will not exist.
            string master = new SqlConnectionStringBuilder(cadena) { InitialCatalog = "master" }.ConnectionString;
            try
            {
                // No INIT.bak in the application folder: the new database can't be restored.
                Conexion.RUTA_APLICACION = Apoyo.carpetaTemporal();
                // A timestamp down to milliseconds gives a name no earlier run has left behind.
                Conexion.NOMBRE_BASE_DATOS = "SIN_RESPALDO_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                Conexion.CADENA_CONEXION = master;
                Assert.False(Conexion.verificarConexion());
                // The failed restore must not leave an empty database behind under the new name.
                var bases = new AccesoDatos().ejecutarQryPorConexion("SELECT UPPER(name) BASE FROM sys.databases", master).Tables[0].AsEnumerable().Select(a => a.Field<string>("BASE"));
                Assert.DoesNotContain(Conexion.NOMBRE_BASE_DATOS.ToUpper(), bases);
            }
            finally
            {
                Conexion.RUTA_APLICACION = ruta;
                Conexion.NOMBRE_BASE_DATOS = nombre;
                Conexion.CADENA_CONEXION = cadena;
                Conexion.VERSION_MOTOR_SQLSERVER = version;
            }
        }

        [Fact]
        public void login_erroneo_cae_en_la_busqueda_de_instancias_locales()
        {
            string cadena = Conexion.CADENA_CONEXION, version = Conexion.VERSION_MOTOR_SQLSERVER;
            try
            {
                // Same server with a wrong password, so the login fails.
                Conexion.CADENA_CONEXION = new SqlConnectionStringBuilder(cadena) { Password = "otra" }.ConnectionString;
                // No SQLCMD here: no local instance is found, so the check fails.
                Assert.False(Conexion.verificarConexion());
                var error = Assert.Throws<SqlException>(() => new AccesoDatos().ejecutarQryPorConexion("SELECT 1", new SqlConnectionStringBuilder(cadena) { InitialCatalog = "NO_EXISTE" }.ConnectionString));
                // 4060 is SQL Server's error for a database that cannot be opened, which shows the
                // real credentials still log in.
                Assert.Equal(4060, error.Number);
            }
            finally
            {
                Conexion.CADENA_CONEXION = cadena;
                Conexion.VERSION_MOTOR_SQLSERVER = version;
            }
        }
    }
}
