using System;
using Parametro;
using Xunit;

namespace Tests.Parametro
{
    /// <summary>
    /// The rules the licence check rests on: the key derived from a licence id and the 25-character
    /// hardware fingerprint. Expected values are worked out by hand from the code's steps.
    /// </summary>
    public class LicenciaTests
    {
        [Fact]
        public void generarClave_reindexa_invierte_por_cada_digito_y_cambia_caracteres()
        {
            Assert.Equal("EI577059056F5", GeneracionNumeroLicencia.GenerarClave("LIC-2024-0001", "123"));
            Assert.Equal("T3GH20S0I4U", Encriptacion.generarClave("abc-xyz-789", "357"));
        }

        [Fact]
        public void generarClave_exige_identificador_de_tres_digitos()
        {
            Assert.Throws<ArgumentException>(() => Encriptacion.generarClave("ABC", "12"));
            Assert.Throws<FormatException>(() => Encriptacion.generarClave("ABC", "1A3"));
        }

        [Fact]
        public void pasos_de_la_clave()
        {
            Assert.Equal("DCBAFE", Encriptacion.invertirPorBase("ABCDEF", 4));
            Assert.Equal("BA", Encriptacion.reindexacion("AB"));
            Assert.Equal("A45B", Encriptacion.ConvertToLetterDigit("A-B"));
        }

        [Fact]
        public void huella_se_reduce_a_25_caracteres()
        {
            InformacionComputadora.UsarIdProcesador = false;
            InformacionComputadora.UsarProductoTarjetaMadre = false;
            InformacionComputadora.UsarVersionBios = false;
            // 30 letters and digits: the first 18 plus the MD5 of the rest are folded pairwise.
            Assert.Equal("JO4RQR488CV1A2FIXIVEM422T", InformacionComputadora.extraerInformacionComputadora("abcdefghijklmnopqrstuvwxyz-1234"));
            // Exactly 50 characters are only uppercased and cut to 25.
            Assert.Equal(new string('A', 25), InformacionComputadora.extraerInformacionComputadora(new string('a', 50)));
        }

        [Fact]
        public void cadena_base_del_sistema_es_estable_y_de_25_caracteres()
        {
            string cadena = GeneracionNumeroLicencia.GenerarCadenaBase(ConstantesParemetrosLicencia.NOMBRE_SISTEMA);
            Assert.Matches("^[A-Z0-9]{25}$", cadena);
            Assert.Equal(cadena, GeneracionNumeroLicencia.GenerarCadenaBase(ConstantesParemetrosLicencia.NOMBRE_SISTEMA));
        }
    }
}
