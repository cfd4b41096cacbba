// Stand-in for SQL Server: the TDS 7.4 wire format that SqlClient speaks (packets, PRELOGIN and
// LOGIN7 fields, result tokens, and the typed values of RPC parameters and result rows).
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;
using NpgsqlTypes;

namespace SqlServer
{
    enum TipoTds { Bit, SmallInt, Int, BigInt, Decimal, Float, Real, NVarChar, DateTime, Date, DateTime2, Time, VarBinary, Guid }

    class Columna
    {
        public string Nombre;
        public TipoTds Tipo;
        /// <summary>NVARCHAR length in characters, VARBINARY length in bytes; 0 means max (PLP).</summary>
        public int Largo;
        public byte Precision = 38, Escala;
        public bool Nula = true;
    }

    class Valor
    {
        public NpgsqlDbType Tipo;
        public string TipoPg;
        public object Dato;
    }

    /// <summary>Reads and writes whole TDS messages on one client connection.</summary>
    class Canal
    {
        readonly Stream _flujo;
        public int TamanoPaquete = 4096;

        public Canal(Stream flujo) { _flujo = flujo; }

        /// <summary>Returns the message type, the status of its first packet and its payload; null at end of stream.</summary>
        public (byte Tipo, byte Estado, byte[] Datos)? Leer()
        {
            var datos = new MemoryStream();
            byte tipo = 0, estado = 0;
            bool primero = true;
            var cab = new byte[8];
            while (true)
            {
                if (!LeerExacto(cab)) return null;
                var cuerpo = new byte[((cab[2] << 8) | cab[3]) - 8];
                if (!LeerExacto(cuerpo)) return null;
                if (primero) { tipo = cab[0]; estado = cab[1]; primero = false; }
                datos.Write(cuerpo);
                if ((cab[1] & 1) != 0) return (tipo, estado, datos.ToArray());
            }
        }

        bool LeerExacto(byte[] b)
        {
            int leido = 0;
            while (leido < b.Length)
            {
                int n = _flujo.Read(b, leido, b.Length - leido);
                if (n <= 0) return false;
                leido += n;
            }
            return true;
        }

        public void Enviar(byte tipo, byte[] datos)
        {
            int max = TamanoPaquete - 8, pos = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(max, datos.Length - pos);
                bool ultimo = pos + n >= datos.Length;
                int largo = n + 8;
                // Bytes 4 and 5, the SPID, are always 0 here, where SQL Server puts the session's
                // process id.
                var cab = new byte[] { tipo, (byte)(ultimo ? 1 : 0), (byte)(largo >> 8), (byte)largo, 0, 0, id++, 0 };
                _flujo.Write(cab, 0, 8);
                _flujo.Write(datos, pos, n);
                pos += n;
            } while (pos < datos.Length);
            _flujo.Flush();
        }
    }

    /// <summary>Cursor over a client message.</summary>
    class Lector
    {
        readonly byte[] _b;
        public int Pos;
        public Lector(byte[] b, int pos = 0) { _b = b; Pos = pos; }
        public bool Fin => Pos >= _b.Length;
        public byte Byte() => _b[Pos++];
        public ushort UShort() { var v = BitConverter.ToUInt16(_b, Pos); Pos += 2; return v; }
        public int Int() { var v = BitConverter.ToInt32(_b, Pos); Pos += 4; return v; }
        public long Long() { var v = BitConverter.ToInt64(_b, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var v = new byte[n]; Array.Copy(_b, Pos, v, 0, n); Pos += n; return v; }
        public string Ucs2(int caracteres) { var v = Encoding.Unicode.GetString(_b, Pos, caracteres * 2); Pos += caracteres * 2; return v; }
        public string BVarChar() => Ucs2(Byte());
        public void SaltarCabeceras() { int total = BitConverter.ToInt32(_b, Pos); Pos += total; }

        /// <summary>Reads the TYPE_INFO and value of one RPC parameter.</summary>
        public Valor Parametro()
        {
            byte tipo = Byte();
            int largo = 0;
            byte escala = 0;
            Encoding cod = Encoding.Unicode;
            switch (tipo)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    largo = Byte(); break;
                case 0x6A: case 0x6C:
                    largo = Byte(); Byte(); escala = Byte(); break;
                case 0x29: case 0x2A: case 0x2B:
                    escala = Byte(); break;
                case 0xE7: case 0xEF:
                    largo = UShort(); Bytes(5); break;
                case 0xA7: case 0xAF:
                    largo = UShort(); Bytes(5); cod = Encoding.GetEncoding(1252); break;
                case 0xA5: case 0xAD:
                    largo = UShort(); break;
                case 0x63: case 0x23:
                    Int(); Bytes(5); cod = tipo == 0x23 ? Encoding.GetEncoding(1252) : cod; break;
                case 0x22:
                    Int(); break;
                case 0x30: case 0x32: case 0x34: case 0x38: case 0x7F: case 0x3B: case 0x3E: case 0x3D: case 0x28:
                    break;
                default:
                    // Types not listed, among them table-valued parameters, xml and sql_variant,
                    // throw here, while SQL Server accepts them.
                    throw new NotSupportedException("Tipo de parámetro TDS no soportado: 0x" + tipo.ToString("X2"));
            }
            switch (tipo)
            {
                case 0x30: return new Valor { Tipo = NpgsqlDbType.Smallint, Dato = (short)Byte() };
                case 0x34: return new Valor { Tipo = NpgsqlDbType.Smallint, Dato = (short)UShort() };
                case 0x38: return new Valor { Tipo = NpgsqlDbType.Integer, Dato = Int() };
                case 0x7F: return new Valor { Tipo = NpgsqlDbType.Bigint, Dato = Long() };
                case 0x32: return new Valor { Tipo = NpgsqlDbType.Boolean, Dato = Byte() != 0 };
                case 0x3E: return new Valor { Tipo = NpgsqlDbType.Double, Dato = BitConverter.Int64BitsToDouble(Long()) };
                case 0x3B: return new Valor { Tipo = NpgsqlDbType.Real, Dato = BitConverter.Int32BitsToSingle(Int()) };
                case 0x3D: return new Valor { Tipo = NpgsqlDbType.Timestamp, Dato = FechaHora(Int(), Int()) };
                case 0x26:
                    {
                        var t = largo == 8 ? NpgsqlDbType.Bigint : largo == 4 ? NpgsqlDbType.Integer : NpgsqlDbType.Smallint;
                        int n = Byte();
                        object d = n switch { 0 => null, 1 => (short)Byte(), 2 => (short)UShort(), 4 => Int(), _ => Long() };
                        return new Valor { Tipo = t, Dato = d };
                    }
                case 0x68:
                    return new Valor { Tipo = NpgsqlDbType.Boolean, Dato = Byte() == 0 ? null : Byte() != 0 };
                case 0x6D:
                    {
                        int n = Byte();
                        object d = n == 0 ? null : n == 4 ? BitConverter.Int32BitsToSingle(Int()) : BitConverter.Int64BitsToDouble(Long());
                        return new Valor { Tipo = largo == 4 ? NpgsqlDbType.Real : NpgsqlDbType.Double, Dato = d };
                    }
                case 0x6E:
                    {
                        int n = Byte();
                        object d = n == 0 ? null : n == 4 ? Int() / 10000m : (((long)Int() << 32) | (uint)Int()) / 10000m;
                        return new Valor { Tipo = NpgsqlDbType.Numeric, Dato = d };
                    }
                case 0x6F:
                    {
                        int n = Byte();
                        object d = n == 0 ? null : n == 4 ? new DateTime(1900, 1, 1).AddDays(UShort()).AddMinutes(UShort()) : FechaHora(Int(), Int());
                        return new Valor { Tipo = NpgsqlDbType.Timestamp, Dato = d };
                    }
                case 0x6A: case 0x6C:
                    {
                        int n = Byte();
                        if (n == 0) return new Valor { Tipo = NpgsqlDbType.Numeric };
                        bool positivo = Byte() == 1;
                        var magnitud = new BigInteger(Bytes(n - 1), isUnsigned: true);
                        decimal d = (decimal)magnitud / (decimal)BigInteger.Pow(10, escala);
                        return new Valor { Tipo = NpgsqlDbType.Numeric, Dato = positivo ? d : -d };
                    }
                case 0x28:
                    {
                        int n = Byte();
                        return new Valor { Tipo = NpgsqlDbType.Date, Dato = n == 0 ? null : Dias(Bytes(3)) };
                    }
                case 0x29: case 0x2A: case 0x2B:
                    {
                        int n = Byte();
                        var t = tipo == 0x29 ? NpgsqlDbType.Time : tipo == 0x2A ? NpgsqlDbType.Timestamp : NpgsqlDbType.TimestampTz;
                        if (n == 0) return new Valor { Tipo = t };
                        int bt = escala <= 2 ? 3 : escala <= 4 ? 4 : 5;
                        var b = Bytes(bt);
                        long unidades = 0;
                        for (int i = bt - 1; i >= 0; i--) unidades = (unidades << 8) | b[i];
                        var hora = new TimeSpan(unidades * (long)Math.Pow(10, 7 - escala));
                        if (tipo == 0x29) return new Valor { Tipo = t, Dato = hora };
                        var fecha = Dias(Bytes(3)).Add(hora);
                        // The offset in minutes is read but dropped, so the value keeps only its
                        // UTC instant, whereas SQL Server keeps the offset in a datetimeoffset.
                        if (tipo == 0x2B) { short minutos = (short)UShort(); return new Valor { Tipo = t, Dato = new DateTimeOffset(fecha, TimeSpan.Zero).ToUniversalTime() }; }
                        return new Valor { Tipo = t, Dato = fecha };
                    }
                case 0x24:
                    {
                        int n = Byte();
                        return new Valor { Tipo = NpgsqlDbType.Uuid, Dato = n == 0 ? null : new Guid(Bytes(16)) };
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    {
                        bool binario = tipo == 0xA5 || tipo == 0xAD;
                        byte[] b;
                        if (largo == 0xFFFF) b = Plp();
                        else { int n = UShort(); b = n == 0xFFFF ? null : Bytes(n); }
                        object d = b == null ? null : binario ? b : cod.GetString(b);
                        return new Valor { Tipo = binario ? NpgsqlDbType.Bytea : NpgsqlDbType.Text, Dato = d };
                    }
                default:
                    {
                        int n = Int();
                        byte[] b = n < 0 ? null : Bytes(n);
                        object d = b == null ? null : tipo == 0x22 ? b : cod.GetString(b);
                        return new Valor { Tipo = tipo == 0x22 ? NpgsqlDbType.Bytea : NpgsqlDbType.Text, Dato = d };
                    }
            }
        }

        byte[] Plp()
        {
            ulong total = (ulong)Long();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int n = Int();
                if (n == 0) break;
                ms.Write(Bytes(n));
            }
            return ms.ToArray();
        }

        static DateTime FechaHora(int dias, int tercios) => new DateTime(1900, 1, 1).AddDays(dias).AddTicks((long)Math.Round((uint)tercios * (10000000.0 / 300)));
        static DateTime Dias(byte[] b) => new DateTime(1, 1, 1).AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
    }

    /// <summary>Builds the tokens of one server response.</summary>
    class Respuesta
    {
        public const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
        public const ushort Mas = 0x01, ConError = 0x02, ConCuenta = 0x10, Atencion = 0x20;
        // Modern_Spanish_CI_AS: LCID 0x0C0A, ignore case, width and kana.
        public static readonly byte[] Intercalacion = { 0x0A, 0x0C, 0xD0, 0x00, 0x00 };

        readonly MemoryStream _ms = new MemoryStream();
        readonly BinaryWriter _w;
        public bool Vacia => _ms.Length == 0;

        public Respuesta() { _w = new BinaryWriter(_ms, Encoding.Unicode); }
        public byte[] Bytes() => _ms.ToArray();

        void BVarChar(BinaryWriter w, string s) { s ??= ""; w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
        void USVarChar(BinaryWriter w, string s) { s ??= ""; w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

        /// <summary>Writes token t with a USHORT length before the body that escribir produces.</summary>
        void ConLargo(byte t, Action<BinaryWriter> escribir)
        {
            var ms = new MemoryStream();
            escribir(new BinaryWriter(ms, Encoding.Unicode));
            _w.Write(t);
            _w.Write((ushort)ms.Length);
            _w.Write(ms.ToArray());
        }

        public void CambioEntorno(byte tipo, string nuevo, string viejo) => ConLargo(0xE3, w => { w.Write(tipo); BVarChar(w, nuevo); BVarChar(w, viejo); });

        public void CambioEntornoBytes(byte tipo, byte[] nuevo, byte[] viejo) => ConLargo(0xE3, w =>
        {
            w.Write(tipo);
            w.Write((byte)nuevo.Length); w.Write(nuevo);
            w.Write((byte)viejo.Length); w.Write(viejo);
        });

        public void AccesoAceptado() => ConLargo(0xAD, w =>
        {
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(w, "Microsoft SQL Server");
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        });

        public void Error(int numero, string mensaje, byte clase = 16, byte estado = 1) => ConLargo(0xAA, w =>
        {
            w.Write(numero); w.Write(estado); w.Write(clase);
            // The server name is the local machine name, the procedure name is always empty and
            // the line number is always 1, where SQL Server reports the procedure and line that
            // raised the error.
            USVarChar(w, mensaje); BVarChar(w, Environment.MachineName); BVarChar(w, ""); w.Write(1);
        });

        public void Fin(byte token, ushort estado, ushort comando, long filas)
        {
            _w.Write(token); _w.Write(estado); _w.Write(comando); _w.Write(filas);
        }

        public void EstadoRetorno(int valor) { _w.Write((byte)0x79); _w.Write(valor); }

        public void Metadatos(List<Columna> columnas)
        {
            _w.Write((byte)0x81);
            _w.Write((ushort)columnas.Count);
            foreach (var c in columnas)
            {
                _w.Write(0);
                _w.Write((ushort)(c.Nula ? 0x0009 : 0x0008));
                if (!c.Nula && Fijo(c.Tipo) != 0) { _w.Write(Fijo(c.Tipo)); BVarChar(_w, c.Nombre); continue; }
                switch (c.Tipo)
                {
                    case TipoTds.Bit: _w.Write((byte)0x68); _w.Write((byte)1); break;
                    case TipoTds.SmallInt: _w.Write((byte)0x26); _w.Write((byte)2); break;
                    case TipoTds.Int: _w.Write((byte)0x26); _w.Write((byte)4); break;
                    case TipoTds.BigInt: _w.Write((byte)0x26); _w.Write((byte)8); break;
                    case TipoTds.Decimal: _w.Write((byte)0x6A); _w.Write((byte)LargoDecimal(c.Precision)); _w.Write(c.Precision); _w.Write(c.Escala); break;
                    case TipoTds.Float: _w.Write((byte)0x6D); _w.Write((byte)8); break;
                    case TipoTds.Real: _w.Write((byte)0x6D); _w.Write((byte)4); break;
                    case TipoTds.NVarChar: _w.Write((byte)0xE7); _w.Write((ushort)(c.Largo == 0 ? 0xFFFF : c.Largo * 2)); _w.Write(Intercalacion); break;
                    case TipoTds.DateTime: _w.Write((byte)0x6F); _w.Write((byte)8); break;
                    case TipoTds.Date: _w.Write((byte)0x28); break;
                    // Date-and-time and time columns always go out with scale 7, whatever the
                    // source column's own precision, unlike SQL Server, which sends each column's
                    // declared scale.
                    case TipoTds.DateTime2: _w.Write((byte)0x2A); _w.Write((byte)7); break;
                    case TipoTds.Time: _w.Write((byte)0x29); _w.Write((byte)7); break;
                    case TipoTds.VarBinary: _w.Write((byte)0xA5); _w.Write((ushort)(c.Largo == 0 ? 0xFFFF : c.Largo)); break;
                    case TipoTds.Guid: _w.Write((byte)0x24); _w.Write((byte)16); break;
                }
                BVarChar(_w, c.Nombre);
            }
        }

        /// <summary>SqlClient wants the fixed-length types (no length byte) for columns that are never null.</summary>
        static byte Fijo(TipoTds t) => t switch
        {
            TipoTds.Bit => 0x32, TipoTds.SmallInt => 0x34, TipoTds.Int => 0x38, TipoTds.BigInt => 0x7F,
            TipoTds.Float => 0x3E, TipoTds.Real => 0x3B, TipoTds.DateTime => 0x3D, _ => 0
        };

        static int LargoDecimal(byte precision) => precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17;

        public void Fila(List<Columna> columnas, object[] valores)
        {
            _w.Write((byte)0xD1);
            for (int i = 0; i < columnas.Count; i++)
            {
                var c = columnas[i];
                object v = valores[i];
                bool nulo = v == null || v is DBNull;
                switch (c.Tipo)
                {
                    case TipoTds.NVarChar:
                        {
                            byte[] b = nulo ? null : Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                            Variable(c, b);
                            continue;
                        }
                    case TipoTds.VarBinary:
                        Variable(c, nulo ? null : (byte[])v);
                        continue;
                }
                if (nulo) { _w.Write((byte)0); continue; }
                bool fijo = !c.Nula && Fijo(c.Tipo) != 0;
                switch (c.Tipo)
                {
                    case TipoTds.Bit: Largo(fijo, 1); _w.Write((byte)(Convert.ToBoolean(v) ? 1 : 0)); break;
                    case TipoTds.SmallInt: Largo(fijo, 2); _w.Write(Convert.ToInt16(v)); break;
                    case TipoTds.Int: Largo(fijo, 4); _w.Write(Convert.ToInt32(v)); break;
                    case TipoTds.BigInt: Largo(fijo, 8); _w.Write(Convert.ToInt64(v)); break;
                    case TipoTds.Float: Largo(fijo, 8); _w.Write(Convert.ToDouble(v)); break;
                    case TipoTds.Real: Largo(fijo, 4); _w.Write(Convert.ToSingle(v)); break;
                    case TipoTds.Decimal:
                        {
                            decimal d = Convert.ToDecimal(v);
                            int largo = LargoDecimal(c.Precision);
                            var entero = new BigInteger(Math.Round(Math.Abs(d) * Potencia(c.Escala), 0));
                            var b = new byte[largo - 1];
                            var eb = entero.ToByteArray(isUnsigned: true);
                            Array.Copy(eb, b, Math.Min(eb.Length, b.Length));
                            _w.Write((byte)largo); _w.Write((byte)(d < 0 ? 0 : 1)); _w.Write(b);
                            break;
                        }
                    case TipoTds.DateTime:
                        {
                            var f = (DateTime)v;
                            var dias = (f.Date - new DateTime(1900, 1, 1)).Days;
                            Largo(fijo, 8); _w.Write(dias); _w.Write((uint)Math.Round(f.TimeOfDay.Ticks * 300.0 / 10000000));
                            break;
                        }
                    case TipoTds.Date:
                        _w.Write((byte)3); Dias((DateTime)v);
                        break;
                    case TipoTds.DateTime2:
                        {
                            var f = (DateTime)v;
                            _w.Write((byte)8); Hora(f.TimeOfDay); Dias(f);
                            break;
                        }
                    case TipoTds.Time:
                        _w.Write((byte)5); Hora((TimeSpan)v);
                        break;
                    case TipoTds.Guid:
                        _w.Write((byte)16); _w.Write(((Guid)v).ToByteArray());
                        break;
                }
            }
        }

        void Largo(bool fijo, byte largo) { if (!fijo) _w.Write(largo); }

        static decimal Potencia(int escala) { decimal p = 1; for (int i = 0; i < escala; i++) p *= 10; return p; }

        void Dias(DateTime f)
        {
            int d = (f.Date - DateTime.MinValue).Days;
            _w.Write((byte)d); _w.Write((byte)(d >> 8)); _w.Write((byte)(d >> 16));
        }

        void Hora(TimeSpan h)
        {
            long u = h.Ticks;
            for (int i = 0; i < 5; i++) { _w.Write((byte)u); u >>= 8; }
        }

        void Variable(Columna c, byte[] b)
        {
            if (c.Largo != 0)
            {
                if (b == null) _w.Write((ushort)0xFFFF);
                else { _w.Write((ushort)b.Length); _w.Write(b); }
                return;
            }
            if (b == null) { _w.Write(ulong.MaxValue); return; }
            _w.Write((ulong)b.Length);
            if (b.Length > 0) { _w.Write(b.Length); _w.Write(b); }
            _w.Write(0);
        }
    }
}
