/*
 * Entry points for licence generation: one builds a 25-character hardware fingerprint, and the
 * other turns a licence ID into a key through Encriptacion.generarClave.
 */
using System;

namespace Parametro
{
    public class GeneracionNumeroLicencia
    {
        /// <summary>
        /// Cadena
        /// </summary>
        /// <param name="nombreSistema">Nombre del sistema</param>
        /// <returns>Hash 25 caracteres del hardware</returns>
        public static String GenerarCadenaBase(string nombreSistema)
        {
            // These switches are static fields of InformacionComputadora, so turning them on here
            // also affects any later caller. The 25-character result keeps its length through the
            // chunk reversal and reindexacion.
            InformacionComputadora.UsarFabricanteTarjetaMadre = true;
            InformacionComputadora.UsarProductoTarjetaMadre = true;
            InformacionComputadora.UsarFabricateBios = true;
            InformacionComputadora.UsarVersionBios = true;
            InformacionComputadora.UsarFirmaControladorDisco = true;
            InformacionComputadora.UsarNumeroSerialMedioFisico = true;
            InformacionComputadora.UsarIdProcesador = true;
            InformacionComputadora.UsarTituloControladorVideo = true;
            InformacionComputadora.UsarNumeroSerialWindows = true;
            return Encriptacion.reindexacion(Encriptacion.invertirPorBase(InformacionComputadora.extraerInformacionComputadora(nombreSistema), 10));
        }

        /// <summary>
        /// Genera la clave
        /// </summary>
        /// <param name="ID">ID de la licencia</param>
        /// <param name="identificador">Identificador de la clave</param>
        /// <returns></returns>
        public static string GenerarClave(string ID, string identificador)
        {
            // identificador must be exactly three decimal digits, otherwise an exception is
            // thrown.
            return Encriptacion.generarClave(ID, identificador);
        }
    }
}
