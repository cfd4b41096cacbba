using System;
using System.Configuration;
using System.Data.SqlClient;
using Modelo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Restores a database of its own from INIT.bak through Conexion, as the program's first start
    /// does, and points the program's connection at it. The SQL Server stand-in must be running.
    /// </summary>
    public class BaseDatos
    {
        public bool creada;

        public BaseDatos()
        {
            var cadena = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["INIT"].ConnectionString) { InitialCatalog = "master" };
            Conexion.RUTA_APLICACION = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + "/";
            Conexion.NOMBRE_BASE_DATOS = "PRUEBAS_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
            Conexion.CADENA_CONEXION = cadena.ConnectionString;
            creada = Conexion.verificarConexion();
            cadena.InitialCatalog = Conexion.NOMBRE_BASE_DATOS;
            Conexion.CADENA_CONEXION = cadena.ConnectionString;
        }
    }

    [CollectionDefinition("BaseDatos")]
    public class ColeccionBaseDatos : ICollectionFixture<BaseDatos>
    {
    }
}
