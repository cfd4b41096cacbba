// Stand-in for SQL Server: one client connection. It answers PRELOGIN and LOGIN7, runs SQL batches,
// sp_executesql calls and transaction requests on its own PostgreSQL connection, and sends the
// results back as SQL Server types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using Npgsql.Schema;
using NpgsqlTypes;

namespace SqlServer
{
    class Sesion
    {
        readonly TcpClient _cliente;
        readonly Canal _canal;
        NpgsqlConnection _pg;
        string _base, _baseLogin;
        bool _enTransaccion, _sinCuenta, _cerrar;
        long _transaccion, _filas;
        int _paquete;
        Dictionary<string, Valor> _variables = new Dictionary<string, Valor>();
        readonly Dictionary<(uint, short), bool> _admiteNulos = new Dictionary<(uint, short), bool>();

        public Sesion(TcpClient cliente)
        {
            _cliente = cliente;
            _canal = new Canal(cliente.GetStream());
        }

        public void Atender()
        {
            try
            {
                using (_cliente)
                    while (!_cerrar)
                    {
                        var m = _canal.Leer();
                        if (m == null) break;
                        Procesar(m.Value.Tipo, m.Value.Estado, m.Value.Datos);
                    }
            }
            catch (IOException) { }
            catch (Exception e) { Console.Error.WriteLine(e); }
            finally { _pg?.Dispose(); }
        }

        void Procesar(byte tipo, byte estado, byte[] datos)
        {
            var r = new Respuesta();
            if (tipo == 0x12) { _canal.Enviar(0x04, Prelogin()); return; }
            if ((estado & 0x08) != 0 && _pg != null) Reiniciar(r);
            switch (tipo)
            {
                case 0x10: Login(datos, r); break;
                case 0x01:
                    {
                        var l = new Lector(datos);
                        l.SaltarCabeceras();
                        Ejecutar(Encoding.Unicode.GetString(datos, l.Pos, datos.Length - l.Pos), new Dictionary<string, Valor>(), false, r);
                        break;
                    }
                case 0x03: Rpc(datos, r); break;
                case 0x0E: Transaccion(datos, r); break;
                case 0x06: r.Fin(Respuesta.Done, Respuesta.Atencion, 0, 0); break;
                default:
                    r.Error(50000, "Tipo de mensaje TDS no soportado: " + tipo);
                    r.Fin(Respuesta.Done, Respuesta.ConError, 0, 0);
                    break;
            }
            _canal.Enviar(0x04, r.Bytes());
            // The packet size agreed at login applies from the next message on.
            if (_paquete > 0) { _canal.TamanoPaquete = _paquete; _paquete = 0; }
        }

        static byte[] Prelogin()
        {
            // VERSION, ENCRYPTION (ENCRYPT_NOT_SUP: no TLS), INSTOPT, THREADID, MARS.
            var opciones = new (byte, byte[])[] {
                (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }),
                (3, new byte[4]), (4, new byte[] { 0 }) };
            var cab = new MemoryStream();
            var cuerpo = new MemoryStream();
            int inicio = opciones.Length * 5 + 1;
            foreach (var (token, valor) in opciones)
            {
                int pos = inicio + (int)cuerpo.Length;
                cab.Write(new byte[] { token, (byte)(pos >> 8), (byte)pos, 0, (byte)valor.Length });
                cuerpo.Write(valor);
            }
            cab.WriteByte(0xFF);
            cab.Write(cuerpo.ToArray());
            return cab.ToArray();
        }

        void Login(byte[] d, Respuesta r)
        {
            string Campo(int pos) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, pos), BitConverter.ToUInt16(d, pos + 2) * 2);
            string usuario = Campo(40);
            var clave = new byte[BitConverter.ToUInt16(d, 46) * 2];
            Array.Copy(d, BitConverter.ToUInt16(d, 44), clave, 0, clave.Length);
            for (int i = 0; i < clave.Length; i++)
            {
                int b = clave[i] ^ 0xA5;
                clave[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
            }
            string nombreBase = Campo(68);
            if (nombreBase == "") nombreBase = "master";
            _cerrar = true;
            if (usuario != Program.Usuario || Encoding.Unicode.GetString(clave) != Program.Clave)
            {
                r.Error(18456, "Login failed for user '" + usuario + "'.", 14);
                r.Fin(Respuesta.Done, Respuesta.ConError, 0, 0);
                return;
            }
            string pg = Bases.NombrePg(nombreBase);
            if (pg == null)
            {
                r.Error(4060, "Cannot open database \"" + nombreBase + "\" requested by the login. The login failed.", 11);
                r.Error(18456, "Login failed for user '" + usuario + "'.", 14);
                r.Fin(Respuesta.Done, Respuesta.ConError, 0, 0);
                return;
            }
            _cerrar = false;
            _pg = Bases.Abrir(pg);
            _base = _baseLogin = pg == "postgres" ? "master" : pg;
            int paquete = BitConverter.ToInt32(d, 8);
            if (paquete < 512 || paquete > 32767) paquete = 4096;
            r.CambioEntorno(1, _base, "master");
            r.CambioEntornoBytes(7, Respuesta.Intercalacion, new byte[0]);
            r.CambioEntorno(2, "Español", "us_english");
            r.AccesoAceptado();
            r.CambioEntorno(4, paquete.ToString(), "4096");
            r.Fin(Respuesta.Done, 0, 0, 0);
            _paquete = paquete;
        }

        /// <summary>The reset-connection flag of a pooled connection: back to the state of a new login.</summary>
        void Reiniciar(Respuesta r)
        {
            if (_enTransaccion) { Sql("ROLLBACK"); _enTransaccion = false; }
            Sql("DISCARD ALL");
            _sinCuenta = false;
            if (_base != _baseLogin) CambiarBase(_baseLogin, r);
        }

        void Sql(string sql)
        {
            using var cmd = new NpgsqlCommand(sql, _pg);
            cmd.ExecuteNonQuery();
        }

        void CambiarBase(string nombre, Respuesta r)
        {
            string pg = Bases.NombrePg(nombre)
                ?? throw new SqlServerException(911, "Database '" + nombre + "' does not exist. Make sure that the name is entered correctly.");
            if (_enTransaccion) throw new SqlServerException(226, "USE statement not allowed within multi-statement transaction.");
            var nueva = Bases.Abrir(pg);
            _pg.Dispose();
            _pg = nueva;
            string anterior = _base;
            _base = pg == "postgres" ? "master" : pg;
            r.CambioEntorno(1, _base, anterior);
        }

        void Rpc(byte[] d, Respuesta r)
        {
            var l = new Lector(d);
            l.SaltarCabeceras();
            int largo = l.UShort();
            string proc = largo == 0xFFFF ? (l.UShort() == 10 ? "sp_executesql" : "?") : l.Ucs2(largo);
            l.UShort();
            var parametros = new List<(string, Valor)>();
            while (!l.Fin)
            {
                byte b = d[l.Pos];
                if (b == 0xFF || b == 0x80) break;
                string nombre = l.BVarChar();
                l.Byte();
                parametros.Add((nombre.ToLowerInvariant(), l.Parametro()));
            }
            // Only sp_executesql is run, whether sent by name or as procedure id 10; any other
            // procedure name or id gets error 2812, while SQL Server runs every stored procedure
            // and other special procedures such as sp_prepare.
            if (!proc.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase) || parametros.Count == 0)
            {
                r.Error(2812, "Could not find stored procedure '" + proc + "'.");
                r.Fin(Respuesta.DoneProc, Respuesta.ConError, 0, 0);
                return;
            }
            var variables = new Dictionary<string, Valor>();
            // The first parameter is the statement. The second, the parameter definition list, is
            // never read, so each variable's type comes only from its TDS type info, whereas SQL
            // Server parses that list to declare and check the parameters.
            foreach (var (nombre, valor) in parametros.Skip(2)) variables[nombre] = valor;
            Ejecutar((string)parametros[0].Item2.Dato, variables, true, r);
        }

        void Transaccion(byte[] d, Respuesta r)
        {
            var l = new Lector(d);
            l.SaltarCabeceras();
            ushort tipo = l.UShort();
            try
            {
                // Only begin (5), commit (7) and rollback (8) do anything. Any other request type,
                // such as a savepoint, is answered with a plain DONE and has no effect, unlike SQL
                // Server.
                switch (tipo)
                {
                    case 5: Iniciar(r); break;
                    case 7:
                    case 8:
                        l.BVarChar();
                        bool nueva = !l.Fin && l.Byte() != 0;
                        if (tipo == 7) Confirmar(r); else Revertir(r);
                        if (nueva) Iniciar(r);
                        break;
                }
                r.Fin(Respuesta.Done, 0, 0, 0);
            }
            catch (Exception e)
            {
                Errores(e, r);
                r.Fin(Respuesta.Done, Respuesta.ConError, 0, 0);
            }
        }

        void Iniciar(Respuesta r)
        {
            // A second begin is ignored, so there is only one level and @@trancount never exceeds
            // 1; SQL Server nests transactions and counts each BEGIN.
            if (_enTransaccion) return;
            Sql("BEGIN");
            _enTransaccion = true;
            _transaccion++;
            r.CambioEntornoBytes(8, BitConverter.GetBytes(_transaccion), new byte[0]);
        }

        void Confirmar(Respuesta r)
        {
            if (!_enTransaccion) throw new SqlServerException(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            _enTransaccion = false;
            Sql("COMMIT");
            r.CambioEntornoBytes(9, new byte[0], BitConverter.GetBytes(_transaccion));
        }

        void Revertir(Respuesta r)
        {
            if (!_enTransaccion) throw new SqlServerException(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            _enTransaccion = false;
            Sql("ROLLBACK");
            r.CambioEntornoBytes(10, new byte[0], BitConverter.GetBytes(_transaccion));
        }

        // ----------------------------------------------------------------- statements
        void Ejecutar(string sql, Dictionary<string, Valor> variables, bool rpc, Respuesta r)
        {
            _variables = variables;
            byte fin = rpc ? Respuesta.DoneInProc : Respuesta.Done;
            bool error = false;
            Sentencia actual = null;
            // The first statement that fails ends the whole batch, unlike SQL Server, where many
            // statement-level errors such as a key violation let the batch go on with the next
            // statement.
            try
            {
                var lote = Traductor.TraducirLote(sql);
                foreach (var s in lote.Sentencias)
                {
                    actual = s;
                    Sentencia(s, lote, fin, r);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Error en: " + sql.Trim() + "\n  PostgreSQL: " + actual?.Sql + "\n  " + e.Message);
                Errores(e, r);
                error = true;
            }
            if (rpc)
            {
                r.EstadoRetorno(error ? -6 : 0);
                r.Fin(Respuesta.DoneProc, error ? Respuesta.ConError : (ushort)0, 0, 0);
            }
            else r.Fin(Respuesta.Done, error ? Respuesta.ConError : (ushort)0, 0, 0);
        }

        static void Errores(Exception e, Respuesta r)
        {
            switch (e)
            {
                case SqlServerException s:
                    r.Error(s.Numero, s.Message);
                    break;
                case PostgresException p:
                    int numero = p.SqlState switch
                    {
                        "42P01" => 208, "42703" => 207, "23505" => 2627, "23503" => 547, "23502" => 515, "42601" => 102,
                        "22012" => 8134, "22P02" => 245, "22007" or "22008" => 241, "42883" => 195, "3D000" => 911, "42P04" => 1801,
                        "22001" => 8152, "40P01" => 1205, _ => 50000
                    };
                    // Messages carry PostgreSQL's text and detail, not SQL Server's wording, and
                    // every error goes out with class 16 and state 1; SQLSTATEs outside the table
                    // become 50000.
                    r.Error(numero, p.MessageText + (p.Detail != null ? " " + p.Detail : ""));
                    break;
                default:
                    r.Error(50000, e.Message);
                    break;
            }
        }

        void Sentencia(Sentencia s, Lote lote, byte fin, Respuesta r)
        {
            ushort cuenta = _sinCuenta ? (ushort)0 : Respuesta.ConCuenta;
            switch (s.Tipo)
            {
                case TipoSentencia.Sql:
                    {
                        using var cmd = Comando(s.Sql, s.Parametros);
                        if (s.Silenciosa) { cmd.ExecuteNonQuery(); return; }
                        List<Columna> columnas = null;
                        var filas = new List<object[]>();
                        int afectadas;
                        using (var lector = cmd.ExecuteReader())
                        {
                            if (lector.FieldCount > 0)
                            {
                                var esquema = lector.GetColumnSchema();
                                while (lector.Read())
                                {
                                    var fila = new object[lector.FieldCount];
                                    for (int i = 0; i < fila.Length; i++) fila[i] = Dato(lector, i);
                                    filas.Add(fila);
                                }
                                lector.Close();
                                columnas = Describir(esquema, lote, filas);
                            }
                            lector.Close();
                            afectadas = lector.RecordsAffected;
                        }
                        if (columnas != null)
                        {
                            r.Metadatos(columnas);
                            foreach (var f in filas) r.Fila(columnas, f);
                            _filas = filas.Count;
                            r.Fin(fin, (ushort)(Respuesta.Mas | cuenta), 0xC1, filas.Count);
                        }
                        else
                        {
                            _filas = Math.Max(afectadas, 0);
                            r.Fin(fin, (ushort)(Respuesta.Mas | (afectadas >= 0 ? cuenta : 0)), s.Comando, _filas);
                        }
                        break;
                    }
                case TipoSentencia.Declarar:
                    foreach (var v in s.Variables)
                        _variables[v.Nombre] = new Valor
                        {
                            Tipo = TipoNpgsql(v.TipoPg),
                            TipoPg = v.TipoPg,
                            Dato = v.Expresion == null ? null : Escalar("SELECT CAST((" + v.Expresion + ") AS " + v.TipoPg + ")", v.Parametros)
                        };
                    break;
                case TipoSentencia.Asignar:
                    {
                        var v = s.Variables[0];
                        if (!_variables.TryGetValue(v.Nombre, out var actual))
                            throw new SqlServerException(137, "Must declare the scalar variable \"" + v.Nombre + "\".");
                        actual.Dato = Escalar("SELECT CAST((" + v.Expresion + ") AS " + (actual.TipoPg ?? "text") + ")", v.Parametros);
                        break;
                    }
                case TipoSentencia.Usar:
                    CambiarBase(s.Nombre, r);
                    r.Fin(fin, Respuesta.Mas, 0, 0);
                    break;
                case TipoSentencia.CrearBase:
                    Bases.Crear(_pg, s.Nombre);
                    r.Fin(fin, Respuesta.Mas, 0, 0);
                    break;
                case TipoSentencia.BorrarBase:
                    Bases.Borrar(_pg, s.Nombre);
                    r.Fin(fin, Respuesta.Mas, 0, 0);
                    break;
                case TipoSentencia.ListarArchivos:
                    ListarArchivos(s.Ruta, fin, r);
                    break;
                case TipoSentencia.Restaurar:
                    if (string.Equals(Bases.NombrePg(s.Nombre), _base, StringComparison.Ordinal))
                        throw new SqlServerException(3101, "Exclusive access could not be obtained because the database is in use.");
                    Bases.Restaurar(s.Nombre, s.Ruta);
                    r.Fin(fin, Respuesta.Mas, 0, 0);
                    break;
                case TipoSentencia.SinCuenta:
                    _sinCuenta = s.Valor;
                    break;
                case TipoSentencia.Iniciar:
                    Iniciar(r);
                    r.Fin(fin, Respuesta.Mas, 0, 0);
                    break;
                case TipoSentencia.Confirmar:
                    Confirmar(r);
                    r.Fin(fin, Respuesta.Mas, 0, 0);
                    break;
                case TipoSentencia.Revertir:
                    Revertir(r);
                    r.Fin(fin, Respuesta.Mas, 0, 0);
                    break;
            }
        }

        /// <summary>RESTORE FILELISTONLY: the backup script holds one data file and one log file.</summary>
        void ListarArchivos(string ruta, byte fin, Respuesta r)
        {
            string archivo = Bases.ArchivoBackup(ruta);
            string logico = Path.GetFileNameWithoutExtension(archivo);
            string carpeta = Path.GetDirectoryName(archivo);
            // Only seven columns are returned, where SQL Server's RESTORE FILELISTONLY returns
            // many more, and the two rows are built from the script file's name and size rather
            // than read from a backup set.
            var columnas = new List<Columna> {
                new Columna { Nombre = "LogicalName", Tipo = TipoTds.NVarChar, Largo = 128, Nula = false },
                new Columna { Nombre = "PhysicalName", Tipo = TipoTds.NVarChar, Largo = 260, Nula = false },
                new Columna { Nombre = "Type", Tipo = TipoTds.NVarChar, Largo = 1, Nula = false },
                new Columna { Nombre = "FileGroupName", Tipo = TipoTds.NVarChar, Largo = 128 },
                new Columna { Nombre = "Size", Tipo = TipoTds.Decimal, Precision = 20, Nula = false },
                new Columna { Nombre = "MaxSize", Tipo = TipoTds.Decimal, Precision = 20, Nula = false },
                new Columna { Nombre = "FileId", Tipo = TipoTds.BigInt, Nula = false } };
            long tamano = new FileInfo(archivo).Length;
            r.Metadatos(columnas);
            r.Fila(columnas, new object[] { logico, Path.Combine(carpeta, logico + ".mdf"), "D", "PRIMARY", (decimal)tamano, 35184372080640m, 1L });
            r.Fila(columnas, new object[] { logico + "_log", Path.Combine(carpeta, logico + "_log.ldf"), "L", null, 0m, 2199023255552m, 2L });
            r.Fin(fin, (ushort)(Respuesta.Mas | Respuesta.ConCuenta), 0xC1, 2);
        }

        NpgsqlCommand Comando(string sql, List<string> nombres)
        {
            var cmd = new NpgsqlCommand(sql, _pg);
            foreach (var n in nombres)
            {
                Valor v;
                if (n.StartsWith("=")) v = new Valor { Tipo = NpgsqlDbType.Text, Dato = n.Substring(1) };
                else if (n == "@@rowcount") v = new Valor { Tipo = NpgsqlDbType.Integer, Dato = (int)_filas };
                else if (n == "@@trancount") v = new Valor { Tipo = NpgsqlDbType.Integer, Dato = _enTransaccion ? 1 : 0 };
                else if (!_variables.TryGetValue(n, out v))
                    throw new SqlServerException(137, "Must declare the scalar variable \"" + n + "\".");
                cmd.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = v.Tipo, Value = v.Dato ?? DBNull.Value });
            }
            return cmd;
        }

        object Escalar(string sql, List<string> nombres)
        {
            using var cmd = Comando(sql, nombres);
            var v = cmd.ExecuteScalar();
            return v is DBNull ? null : v;
        }

        static NpgsqlDbType TipoNpgsql(string pg)
        {
            if (pg.StartsWith("timestamptz")) return NpgsqlDbType.TimestampTz;
            if (pg.StartsWith("timestamp")) return NpgsqlDbType.Timestamp;
            if (pg.StartsWith("numeric")) return NpgsqlDbType.Numeric;
            return pg switch
            {
                "date" => NpgsqlDbType.Date, "bigint" => NpgsqlDbType.Bigint, "integer" => NpgsqlDbType.Integer,
                "smallint" => NpgsqlDbType.Smallint, "boolean" => NpgsqlDbType.Boolean, "double precision" => NpgsqlDbType.Double,
                "real" => NpgsqlDbType.Real, "bytea" => NpgsqlDbType.Bytea, "uuid" => NpgsqlDbType.Uuid, "time" => NpgsqlDbType.Time,
                _ => NpgsqlDbType.Text
            };
        }

        static object Dato(NpgsqlDataReader lector, int i)
        {
            if (lector.IsDBNull(i)) return null;
            var v = lector.GetValue(i);
            return v switch
            {
                DateOnly d => d.ToDateTime(TimeOnly.MinValue),
                TimeOnly t => t.ToTimeSpan(),
                DateTime f when f.Kind == DateTimeKind.Utc => f.ToLocalTime(),
                _ => v
            };
        }

        /// <summary>SQL Server column types and names for a PostgreSQL result.</summary>
        List<Columna> Describir(IReadOnlyList<NpgsqlDbColumn> esquema, Lote lote, List<object[]> filas)
        {
            var faltan = esquema.Where(e => e.TableOID != 0 && e.ColumnAttributeNumber != null && !_admiteNulos.ContainsKey((e.TableOID, e.ColumnAttributeNumber.Value)))
                .Select(e => (long)e.TableOID).Distinct().ToArray();
            if (faltan.Length > 0)
            {
                using var cmd = new NpgsqlCommand("SELECT attrelid, attnum, attnotnull FROM pg_attribute WHERE attrelid = ANY(CAST($1 AS oid[])) AND attnum > 0", _pg);
                cmd.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Array | NpgsqlDbType.Bigint, Value = faltan });
                using var rd = cmd.ExecuteReader();
                while (rd.Read()) _admiteNulos[((uint)rd.GetFieldValue<uint>(0), rd.GetInt16(1))] = !rd.GetBoolean(2);
            }
            var res = new List<Columna>();
            for (int i = 0; i < esquema.Count; i++)
            {
                var e = esquema[i];
                string n = e.ColumnName;
                string nombre = n == "?column?" ? "" : lote.Grafias.TryGetValue(n.ToLowerInvariant(), out var g) ? g : e.TableOID != 0 ? n : "";
                var c = new Columna { Nombre = nombre };
                if (e.TableOID != 0 && e.ColumnAttributeNumber != null && _admiteNulos.TryGetValue((e.TableOID, e.ColumnAttributeNumber.Value), out bool nula))
                    c.Nula = nula || filas.Any(f => f[i] == null);
                string tipo = e.PostgresType.Name;
                switch (tipo)
                {
                    case "boolean": c.Tipo = TipoTds.Bit; break;
                    case "smallint": c.Tipo = TipoTds.SmallInt; break;
                    case "integer": c.Tipo = TipoTds.Int; break;
                    case "bigint": case "oid": c.Tipo = TipoTds.BigInt; break;
                    case "real": c.Tipo = TipoTds.Real; break;
                    case "double precision": c.Tipo = TipoTds.Float; break;
                    case "date": c.Tipo = TipoTds.Date; break;
                    case "time without time zone": c.Tipo = TipoTds.Time; break;
                    case "timestamp without time zone":
                        c.Tipo = e.DataTypeName.Contains("(3)") ? TipoTds.DateTime : TipoTds.DateTime2;
                        break;
                    case "timestamp with time zone": c.Tipo = TipoTds.DateTime2; break;
                    case "bytea": c.Tipo = TipoTds.VarBinary; break;
                    case "uuid": c.Tipo = TipoTds.Guid; break;
                    case "numeric":
                        c.Tipo = TipoTds.Decimal;
                        if (e.NumericPrecision is int p && p > 0 && p <= 38)
                        {
                            c.Precision = (byte)p;
                            c.Escala = (byte)(e.NumericScale ?? 0);
                        }
                        else
                            c.Escala = (byte)Math.Min(18, filas.Select(f => f[i] is decimal d ? d.Scale : 0).DefaultIfEmpty(0).Max());
                        break;
                    default:
                        c.Tipo = TipoTds.NVarChar;
                        c.Largo = e.ColumnSize is int largo && largo > 0 && largo <= 4000 ? largo : 0;
                        break;
                }
                res.Add(c);
            }
            return res;
        }
    }
}
