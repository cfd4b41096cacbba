/*
 * Checks the helpers of UtilitarioControlador: number normalisation by culture, image resizing and
 * JPEG encoding, the modulo 11 check digit of access keys, list-to-DataTable and JSON conversion,
 * and the unpaid-plan lock. The thread culture and the static ConstantesGlobales are process-wide.
 * Tests that change them therefore save the old values and restore them in a finally block, so
 * other tests never see leftover settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using Controlador;
using Dto.General;
using Xunit;

namespace Tests.Controlador
{
    public class UtilitarioControladorTests
    {
        readonly UtilitarioControlador utilitario = new UtilitarioControlador();

        [Fact]
        public void separador_decimal_queda_el_ultimo_y_toma_el_de_la_cultura()
        {
            CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("es-EC");
                // Spaces are trimmed and the last separator is taken as the decimal one. Earlier
                // separators are dropped and the culture's own separator is put in, so " 1.234,56
                // " becomes "1234,56".
                Assert.Equal("1234,56", utilitario.obtenerNumeroConSeparadorDecimalSistema(" 1.234,56 "));
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Assert.Equal("1234.56", utilitario.obtenerNumeroConSeparadorDecimalSistema("1,234.56"));
                // A lone separator is read as the decimal one, so "1,234" becomes "1.234" and not
                // a thousands value.
                Assert.Equal("1.234", utilitario.obtenerNumeroConSeparadorDecimalSistema("1,234"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = cultura;
            }
        }

        [Fact]
        public void imagen_redimensionada_y_convertida_a_jpeg()
        {
            using (Bitmap original = new Bitmap(40, 20))
            {
                // An image read from a file carries its resolution; a new Bitmap under Mono has none.
                original.SetResolution(96, 96);
                using (Bitmap reducida = utilitario.redimensionarImagen(original, 10, 12))
                {
                    Assert.Equal(new Size(10, 12), reducida.Size);
                    byte[] bytes = utilitario.convertirImagen2Array(reducida);
                    // 0xFF followed by 0xD8 is the JPEG start-of-image marker, which shows the
                    // array holds JPEG data.
                    Assert.Equal(0xFF, bytes[0]);
                    Assert.Equal(0xD8, bytes[1]);
                }
            }
        }

        [Fact]
        public void clave_de_acceso_lleva_digito_modulo_11()
        {
            // The check digit is appended to the key unchanged, so the result is always one
            // character longer than the input.
            Assert.Equal("123", utilitario.obtenerClaveAccesoConDigitoVerificadorMod11("12"));
            // A 48-digit key with the SRI's weights 2..7 from the right.
            Assert.Equal("1412202601123456789000110010010000000011234567814",
                utilitario.obtenerClaveAccesoConDigitoVerificadorMod11("141220260112345678900011001001000000001123456781"));
            // 11 - 0 folds to 0 and 11 - 1 folds to 1.
            Assert.Equal("00", utilitario.obtenerClaveAccesoConDigitoVerificadorMod11("0"));
            Assert.Equal("31", utilitario.obtenerClaveAccesoConDigitoVerificadorMod11("3"));
        }

        [Fact]
        public void lista_a_tabla_y_json_a_objeto()
        {
            // The table takes the type's name and gets one column per property, typed as the
            // property. A property left null becomes DBNull in its cell.
            var tabla = utilitario.ConvertirA(new List<GenericoDto> { new GenericoDto("Estado", "RECIBIDA") });
            Assert.Equal("GenericoDto", tabla.TableName);
            Assert.Equal("RECIBIDA", tabla.Rows[0]["Valor"]);
            Assert.Equal(DBNull.Value, tabla.Rows[0]["aux"]);
            Assert.Equal(typeof(byte[]), tabla.Columns["Imagen"].DataType);

            // Properties are filled by name, so Valor comes back exactly as written in the JSON.
            GenericoDto dto = utilitario.JSonAObjeto<GenericoDto>("{\"Texto\":\"Mensaje\",\"Valor\":\"FIRMA INVALIDA\"}");
            Assert.Equal("FIRMA INVALIDA", dto.Valor);
        }

        [Fact]
        public void bloqueo_por_falta_de_pago_solo_vencido_e_impago_y_no_perpetuo()
        {
            string plan = ConstantesGlobales.PLAN_PAGO;
            bool pagado = ConstantesGlobales.PAGADO;
            DateTime fechaPago = ConstantesGlobales.FECHA_PAGO, hoy = ConstantesGlobales.FECHA_ACTUAL;
            try
            {
                ConstantesGlobales.PLAN_PAGO = "MENSUAL";
                ConstantesGlobales.PAGADO = false;
                ConstantesGlobales.FECHA_ACTUAL = new DateTime(2026, 12, 21);
                ConstantesGlobales.FECHA_PAGO = new DateTime(2026, 12, 20, 23, 0, 0);
                // On an unpaid monthly plan, a due time one hour before the current date blocks.
                // Moving the due time to later on the current day lifts the block.
                Assert.True(utilitario.bloquearPorFaltaPago());
                ConstantesGlobales.FECHA_PAGO = new DateTime(2026, 12, 21, 23, 0, 0);
                Assert.False(utilitario.bloquearPorFaltaPago());
                ConstantesGlobales.FECHA_PAGO = new DateTime(2026, 12, 1);
                ConstantesGlobales.PAGADO = true;
                // Once paid, an earlier due date no longer blocks.
                Assert.False(utilitario.bloquearPorFaltaPago());
                ConstantesGlobales.PAGADO = false;
                ConstantesGlobales.PLAN_PAGO = "PERPETUO";
                // A perpetual plan is not blocked here, even though it is unpaid and past its due
                // date.
                Assert.False(utilitario.bloquearPorFaltaPago());
            }
            finally
            {
                ConstantesGlobales.PLAN_PAGO = plan;
                ConstantesGlobales.PAGADO = pagado;
                ConstantesGlobales.FECHA_PAGO = fechaPago;
                ConstantesGlobales.FECHA_ACTUAL = hoy;
            }
        }
    }
}
