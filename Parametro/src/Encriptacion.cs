/*
 * String transformations used to derive licence keys. generarClave chains them: it reorders the
 * input with reindexacion, reverses it in chunks three times with invertirPorBase, and then
 * substitutes every character through cambiarCaracter. Each chunk size is one digit of the
 * identifier, and invertirCadena does the reversing. These steps keep the string length, while
 * ConvertToLetterDigit is a separate helper that can lengthen its input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Parametro
{
    public class Encriptacion
    {
        #region Methods
        /// <summary>
        /// Metodo que invierte una cadena por base
        /// </summary>
        /// <param name="cadena"></param>
        /// <param name="baseMovimiento"></param>
        /// <returns></returns>
        public static string invertirPorBase(string cadena, int baseMovimiento)
        {
            var sb = new StringBuilder();
            var NewLenght = 0;
            for (var i = 0; i < cadena.Length; i += baseMovimiento)
            {
                // Splits the text into consecutive chunks of baseMovimiento characters and
                // reverses each one; the last chunk may be shorter. "ABCDEFG" with base 3 gives
                // chunks of 3, 3 and 1 and yields "CBAFEDG".
                NewLenght = i + baseMovimiento > cadena.Length - 1 ? (cadena.Length - i) : baseMovimiento;
                sb.Append(invertirCadena(cadena.Substring(i, NewLenght)));
            }
            return sb.ToString();
        }

        /// <summary> 
        ///Invierte una cadena completa
        /// </summary>
        /// <param name="cadena"></param>
        /// <returns></returns>
        public static string invertirCadena(string cadena)
        {
            var sb = new StringBuilder();
            for (var i = cadena.Length - 1; i >= 0; i--)
            {
                sb.Append(cadena[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Transforma a ASCII caracteres especiales
        /// </summary>
        /// <param name="st"></param>
        /// <returns></returns>
        public static string ConvertToLetterDigit(string st)
        {
            var sb = new StringBuilder();
            var LettDif = st as string;
            for (var i = 0; i < LettDif.Length; i++)
            {
                char ch = LettDif[i];
                // Any character that is not a letter or digit becomes its decimal UTF-16 code, so
                // "a-b" becomes "a45b".
                if (!Char.IsLetterOrDigit(ch))
                    sb.Append(Convert.ToInt16(ch).ToString());
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reacomoda una cadena segun su valor ASCII
        /// </summary>
        /// <param name="cadena"></param>
        /// <returns></returns>
        public static string reindexacion(string cadena)
        {
            int newIndex;
            char ch;
            for (var i = 0; i < cadena.Length; i++)
            {
                // Each character moves to (index × its code) mod length in the already modified
                // string, so later indices see characters that have been moved, and index 0 never
                // moves. For "AB": i=1, 'B'=66, 66 mod 2 = 0, giving "BA".
                newIndex = (i * Convert.ToUInt16(cadena[i]));
                newIndex %= cadena.Length;
                ch = cadena[i];
                cadena = cadena.Remove(i, 1);
                cadena = cadena.Insert(newIndex, ch.ToString());
            }
            return cadena;
        }

        /// <summary>
        ///Genera una clave dependiendo de un Identificacador
        /// </summary>
        /// <param name="cadena"></param>
        /// <param name="identificador"></param>
        /// <returns></returns>
        public static string generarClave(string cadena, string identificador)
        {
            var check = identificador.Length == 3;
            if (!check)
                throw new ArgumentException("Identifier must be 3 character length");
            var Code = new int[3];
            // Each identifier character must be a decimal digit or Convert throws; the three
            // digits become the chunk sizes below and the shift amounts used in cambiarCaracter.
            Code[0] = Convert.ToInt32(identificador[0].ToString(), 10);
            Code[1] = Convert.ToInt32(identificador[1].ToString(), 10);
            Code[2] = Convert.ToInt32(identificador[2].ToString(), 10);
            cadena = reindexacion(cadena);

            cadena = invertirPorBase(cadena, Code[0]);
            cadena = invertirPorBase(cadena, Code[1]);
            cadena = invertirPorBase(cadena, Code[2]);

            var sb = new StringBuilder();
            var newString = cadena as string;
            foreach (var ch in newString)
            {
                sb.Append(cambiarCaracter(ch, Code));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Uppercases the character, then shifts it by range: A–H up by twice EnCode[0], I–P down
        /// by EnCode[2], Q–Z down by EnCode[1]. Digits 0–4 and 5–9 swap halves ('3' gives '8'), and
        /// anything else becomes '0'. With {1,2,3}: 'B' gives 'D', 'K' gives 'H', 'S' gives 'Q'.
        /// </summary>
        private static char cambiarCaracter(char ch, int[] EnCode)
        {
            ch = Char.ToUpper(ch);
            if (ch >= 'A' && ch <= 'H')
                return Convert.ToChar(Convert.ToInt16(ch) + (2 * EnCode[0]));
            if (ch >= 'I' && ch <= 'P')
                return Convert.ToChar(Convert.ToInt16(ch) - EnCode[2]);
            if (ch >= 'Q' && ch <= 'Z')
                return Convert.ToChar(Convert.ToInt16(ch) - EnCode[1]);
            if (ch >= '0' && ch <= '4')
                return Convert.ToChar(Convert.ToInt16(ch) + 5);
            if (ch >= '5' && ch <= '9')
                return Convert.ToChar(Convert.ToInt16(ch) - 5);
            return '0';
        }
        #endregion
    }
}
