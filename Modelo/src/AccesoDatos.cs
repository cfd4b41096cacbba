/*
 * Runs SQL Server commands and returns every result set in a DataSet. ejecutarSP and ejecutarQry
 * read the connection string from a new INIT context, while ejecutarQryPorConexion takes it from
 * the caller. Each call opens its own SqlConnection, fills the DataSet through a SqlDataAdapter
 * with no command timeout, and closes the connection in finally, so no connection outlives a call
 * and errors reach the caller.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace Modelo
{
    public class AccesoDatos
    {
        public DataSet ejecutarSP(string strNOMBRESP, Hashtable htPARAMETROS)
        {
            // The context is used only to read its connection string.
            INIT contexto = new INIT();
            SqlConnection sqlCon = new SqlConnection();
            sqlCon.ConnectionString = contexto.Database.Connection.ConnectionString;

            try
            {
                var sqlDa = new SqlDataAdapter(strNOMBRESP, sqlCon);
                sqlCon.Open();
                sqlDa.SelectCommand.CommandType = CommandType.StoredProcedure;
                IDictionaryEnumerator ide = htPARAMETROS.GetEnumerator();

                while (ide.MoveNext())
                {
                    sqlDa.SelectCommand.Parameters.AddWithValue((String)ide.Key, ide.Value);
                }

                // Zero lets the command run with no time limit.
                sqlDa.SelectCommand.CommandTimeout = 0;
                DataSet ds = new DataSet();
                // Fill adds one DataTable for each result set returned.
                sqlDa.Fill(ds);

                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // A failed Open leaves the state Closed, so Close is skipped in that case.
                if (sqlCon.State == ConnectionState.Open) sqlCon.Close();
            }
        }

        public DataSet ejecutarQry(string strQuery)
        {
            INIT contexto = new INIT();
            SqlConnection sqlCon = new SqlConnection();
            sqlCon.ConnectionString = contexto.Database.Connection.ConnectionString;

            try
            {
                var sqlDa = new SqlDataAdapter(strQuery, sqlCon);
                sqlCon.Open();
                sqlDa.SelectCommand.CommandType = CommandType.Text;
                sqlDa.SelectCommand.CommandTimeout = 0;
                DataSet dsMain = new DataSet();
                sqlDa.Fill(dsMain);

                return dsMain;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (sqlCon.State == ConnectionState.Open) sqlCon.Close();
            }
        }

        /// <summary>
        /// Lets Conexion reach servers or catalogs that are not yet in the configuration, such as
        /// master on a newly found instance.
        /// </summary>
        public DataSet ejecutarQryPorConexion(string strQuery, string cadenaConexion)
        {
            SqlConnection sqlCon = new SqlConnection();
            sqlCon.ConnectionString = cadenaConexion;

            try
            {
                var sqlDa = new SqlDataAdapter(strQuery, sqlCon);
                sqlCon.Open();
                sqlDa.SelectCommand.CommandType = CommandType.Text;
                sqlDa.SelectCommand.CommandTimeout = 0;
                DataSet dsMain = new DataSet();
                sqlDa.Fill(dsMain);

                return dsMain;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (sqlCon.State == ConnectionState.Open) sqlCon.Close();
            }
        }
    }
}
