// Stand-in for SQL Server: turns the T-SQL that the program and Entity Framework 6 send into
// PostgreSQL. A tokenizer-based rewriter, not a full parser: each batch is cut into statements and
// each statement rewritten token by token.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServer
{
    /// <summary>
    /// TraducirLote tokenizes the batch once, records each identifier's spelling in Grafias, splits
    /// the tokens into statements with Dividir and passes each one to Traducir. Traducir returns
    /// control statements (USE, database, transaction, DECLARE and SET kinds) as they are, and
    /// sends the rest through Emitir. There each T-SQL variable becomes a numbered $n placeholder
    /// whose lowercase name is kept, in order, in Parametros.
    /// </summary>
    enum TipoToken { Palabra, Identificador, Cadena, Numero, Binario, Variable, Simbolo }

    class Token
    {
        public TipoToken Tipo;
        public string Texto;
        public string Mayus => Texto.ToUpperInvariant();
        public bool Es(string palabra) => Tipo == TipoToken.Palabra && string.Equals(Texto, palabra, StringComparison.OrdinalIgnoreCase);
        public bool EsSimbolo(string s) => Tipo == TipoToken.Simbolo && Texto == s;
        public override string ToString() => Texto;
    }

    enum TipoSentencia { Sql, Declarar, Asignar, Usar, CrearBase, BorrarBase, ListarArchivos, Restaurar, SinCuenta, Iniciar, Confirmar, Revertir, Nada }

    class Variable
    {
        public string Nombre;
        public string TipoPg;
        public string Expresion;
        public List<string> Parametros = new List<string>();
    }

    class Sentencia
    {
        public TipoSentencia Tipo;
        public string Sql;
        public List<string> Parametros = new List<string>();
        /// <summary>DONE CurCmd: 0xC1 select, 0xC3 insert, 0xC4 delete, 0xC5 update.</summary>
        public ushort Comando;
        /// <summary>Run without sending rows or counts (internal steps such as SET IDENTITY_INSERT).</summary>
        public bool Silenciosa;
        public string Nombre;
        public string Ruta;
        public bool Valor;
        public List<Variable> Variables = new List<Variable>();
        public override string ToString() => Tipo + ": " + Sql;
    }

    class Lote
    {
        public List<Sentencia> Sentencias = new List<Sentencia>();
        /// <summary>Spelling of each identifier as the T-SQL wrote it, by its lowercase form.</summary>
        public Dictionary<string, string> Grafias = new Dictionary<string, string>();
    }

    static class Traductor
    {
        static readonly HashSet<string> Inicios = new HashSet<string> {
            "SELECT", "INSERT", "UPDATE", "DELETE", "DECLARE", "SET", "USE", "CREATE", "ALTER", "DROP",
            "RESTORE", "TRUNCATE", "BEGIN", "COMMIT", "ROLLBACK", "EXEC", "EXECUTE", "PRINT" };

        // PostgreSQL keywords that may appear as plain identifiers or aliases in T-SQL.
        static readonly HashSet<string> ReservadasPg = new HashSet<string> {
            "YEAR", "MONTH", "DAY", "HOUR", "MINUTE", "SECOND", "LIMIT", "ARRAY", "BOTH", "LEADING", "TRAILING",
            "DO", "ANALYZE", "WINDOW", "LATERAL", "RETURNING", "SIMILAR", "VARIADIC", "PLACING", "SYMMETRIC",
            "ASYMMETRIC", "FREEZE", "VERBOSE", "INITIALLY", "DEFERRABLE", "CONCURRENTLY", "NOTNULL", "LOCALTIME",
            "LOCALTIMESTAMP", "WITHOUT", "VARYING", "ISNULL", "ILIKE" };

        static readonly Dictionary<string, string> Funciones = new Dictionary<string, string> {
            ["ISNULL"] = "mss_isnull", ["ISNUMERIC"] = "mss_isnumeric", ["LEN"] = "mss_len",
            ["CHARINDEX"] = "mss_charindex", ["DAY"] = "mss_day", ["MONTH"] = "mss_month", ["YEAR"] = "mss_year",
            ["COUNT_BIG"] = "count", ["SERVERPROPERTY"] = "mss_serverproperty", ["DB_NAME"] = "mss_db_name" };

        // ----------------------------------------------------------------- tokens
        public static List<Token> Tokenizar(string sql)
        {
            var t = new List<Token>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int fin = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = fin < 0 ? n : fin + 2;
                    continue;
                }
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    var sb = new StringBuilder();
                    i++;
                    while (i < n)
                    {
                        if (sql[i] == '\'') { if (i + 1 < n && sql[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                        sb.Append(sql[i++]);
                    }
                    t.Add(new Token { Tipo = TipoToken.Cadena, Texto = sb.ToString() });
                    continue;
                }
                if (c == '[' || c == '"')
                {
                    char cierre = c == '[' ? ']' : '"';
                    var sb = new StringBuilder();
                    i++;
                    while (i < n)
                    {
                        if (sql[i] == cierre) { if (i + 1 < n && sql[i + 1] == cierre) { sb.Append(cierre); i += 2; continue; } i++; break; }
                        sb.Append(sql[i++]);
                    }
                    t.Add(new Token { Tipo = TipoToken.Identificador, Texto = sb.ToString() });
                    continue;
                }
                if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X'))
                {
                    int ini = i + 2; i = ini;
                    while (i < n && Uri.IsHexDigit(sql[i])) i++;
                    t.Add(new Token { Tipo = TipoToken.Binario, Texto = sql.Substring(ini, i - ini) });
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    int ini = i;
                    while (i < n && char.IsDigit(sql[i])) i++;
                    if (i < n && sql[i] == '.') { i++; while (i < n && char.IsDigit(sql[i])) i++; }
                    if (i + 1 < n && (sql[i] == 'e' || sql[i] == 'E') && (char.IsDigit(sql[i + 1]) || ((sql[i + 1] == '+' || sql[i + 1] == '-') && i + 2 < n && char.IsDigit(sql[i + 2]))))
                    {
                        i += 2;
                        while (i < n && char.IsDigit(sql[i])) i++;
                    }
                    t.Add(new Token { Tipo = TipoToken.Numero, Texto = sql.Substring(ini, i - ini) });
                    continue;
                }
                if (c == '@')
                {
                    int ini = i++;
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    t.Add(new Token { Tipo = TipoToken.Variable, Texto = sql.Substring(ini, i - ini) });
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    int ini = i++;
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$' || sql[i] == '@')) i++;
                    t.Add(new Token { Tipo = TipoToken.Palabra, Texto = sql.Substring(ini, i - ini) });
                    continue;
                }
                string dos = i + 1 < n ? sql.Substring(i, 2) : "";
                if (dos == "<=" || dos == ">=" || dos == "<>" || dos == "!=" || dos == "!<" || dos == "!>" || dos == "||")
                {
                    t.Add(new Token { Tipo = TipoToken.Simbolo, Texto = dos == "!<" ? ">=" : dos == "!>" ? "<=" : dos });
                    i += 2;
                    continue;
                }
                t.Add(new Token { Tipo = TipoToken.Simbolo, Texto = c.ToString() });
                i++;
            }
            return t;
        }

        // ----------------------------------------------------------------- batches
        public static Lote TraducirLote(string sql)
        {
            var lote = new Lote();
            var tokens = Tokenizar(sql);
            for (int i = 0; i < tokens.Count; i++)
            {
                var k = tokens[i];
                bool funcion = i + 1 < tokens.Count && tokens[i + 1].EsSimbolo("(");
                // An alias in capitals (the program's style) wins over a lowercase column reference.
                string clave = k.Texto.ToLowerInvariant();
                if (((k.Tipo == TipoToken.Palabra && !funcion) || k.Tipo == TipoToken.Identificador)
                    && (!lote.Grafias.TryGetValue(clave, out var previa) || (previa == clave && k.Texto != clave)))
                    lote.Grafias[clave] = k.Texto;
            }
            foreach (var s in Dividir(tokens))
                lote.Sentencias.Add(Traducir(s));
            return lote;
        }

        /// <summary>Cuts a batch into statements at ';' and where a statement keyword starts a new one.</summary>
        static List<List<Token>> Dividir(List<Token> t)
        {
            var res = new List<List<Token>>();
            var actual = new List<Token>();
            int prof = 0;
            bool vioSelect = false, vioSet = false;
            for (int i = 0; i < t.Count; i++)
            {
                var k = t[i];
                if (k.EsSimbolo("(")) prof++;
                if (k.EsSimbolo(")")) prof--;
                if (prof == 0 && k.EsSimbolo(";"))
                {
                    if (actual.Count > 0) res.Add(actual);
                    actual = new List<Token>(); vioSelect = vioSet = false;
                    continue;
                }
                if (prof == 0 && k.Tipo == TipoToken.Palabra && actual.Count > 0 && Inicios.Contains(k.Mayus))
                {
                    string primera = actual[0].Mayus;
                    var previo = actual[actual.Count - 1];
                    bool sigue = false;
                    switch (k.Mayus)
                    {
                        case "SELECT":
                            sigue = previo.Es("UNION") || previo.Es("ALL") || previo.Es("EXCEPT") || previo.Es("INTERSECT") || previo.Es("AS")
                                || ((primera == "INSERT" || primera == "WITH") && !vioSelect);
                            break;
                        case "SET":
                            sigue = (primera == "UPDATE" && !vioSet) || previo.Es("DELETE") || previo.Es("UPDATE");
                            break;
                        case "UPDATE":
                        case "DELETE":
                            sigue = previo.Es("ON");
                            break;
                        case "DROP":
                            sigue = primera == "ALTER";
                            break;
                    }
                    if (!sigue)
                    {
                        res.Add(actual);
                        actual = new List<Token>(); vioSelect = vioSet = false;
                    }
                }
                if (prof == 0 && (k.Es("SELECT") || k.Es("VALUES")) && actual.Count > 0) vioSelect = true;
                if (prof == 0 && k.Es("SET") && actual.Count > 0) vioSet = true;
                actual.Add(k);
            }
            if (actual.Count > 0) res.Add(actual);
            return res;
        }

        // ----------------------------------------------------------------- statements
        static Sentencia Traducir(List<Token> t)
        {
            var s = new Sentencia { Tipo = TipoSentencia.Sql };
            string p0 = t[0].Mayus, p1 = t.Count > 1 ? t[1].Mayus : "";
            switch (p0)
            {
                case "USE":
                    return new Sentencia { Tipo = TipoSentencia.Usar, Nombre = t[1].Texto };
                case "CREATE" when p1 == "DATABASE":
                    return new Sentencia { Tipo = TipoSentencia.CrearBase, Nombre = t[2].Texto };
                case "DROP" when p1 == "DATABASE":
                    return new Sentencia { Tipo = TipoSentencia.BorrarBase, Nombre = t[2].Texto };
                case "RESTORE":
                    {
                        int d = t.FindIndex(x => x.Es("DISK"));
                        string ruta = d >= 0 && d + 2 < t.Count ? t[d + 2].Texto : "";
                        if (p1 == "FILELISTONLY") return new Sentencia { Tipo = TipoSentencia.ListarArchivos, Ruta = ruta };
                        return new Sentencia { Tipo = TipoSentencia.Restaurar, Nombre = t[2].Texto, Ruta = ruta };
                    }
                case "BEGIN" when p1.StartsWith("TRAN"):
                    return new Sentencia { Tipo = TipoSentencia.Iniciar };
                case "COMMIT":
                    return new Sentencia { Tipo = TipoSentencia.Confirmar };
                case "ROLLBACK":
                    return new Sentencia { Tipo = TipoSentencia.Revertir };
                case "PRINT":
                    // PRINT is mapped to kind Nada and its expression is dropped, while SQL Server
                    // sends the printed text to the client as a message.
                    return new Sentencia { Tipo = TipoSentencia.Nada };
                case "DECLARE":
                    return Declarar(t);
                case "SET":
                    return Fijar(t);
            }
            var ctx = new Contexto { Tokens = t, Ddl = p0 == "CREATE" || p0 == "ALTER" };
            s.Sql = Unir(Emitir(ctx, 0, t.Count));
            s.Parametros = ctx.Parametros;
            s.Comando = p0 switch { "SELECT" => (ushort)0xC1, "INSERT" => (ushort)0xC3, "DELETE" => (ushort)0xC4, "UPDATE" => (ushort)0xC5, _ => (ushort)0 };
            return s;
        }

        static Sentencia Declarar(List<Token> t)
        {
            var s = new Sentencia { Tipo = TipoSentencia.Declarar };
            foreach (var (a, b) in Argumentos(t, 1, t.Count))
            {
                var v = new Variable { Nombre = t[a].Texto.ToLowerInvariant() };
                int igual = -1;
                for (int i = a + 1; i < b; i++) if (t[i].EsSimbolo("=")) { igual = i; break; }
                int finTipo = igual < 0 ? b : igual;
                int ini = a + 1;
                if (ini < finTipo && t[ini].Es("AS")) ini++;
                // Table variables are rejected with NotSupportedException, whereas SQL Server
                // accepts DECLARE @t TABLE (...).
                if (ini < finTipo && t[ini].Es("TABLE")) throw new NotSupportedException("DECLARE ... TABLE no está soportado");
                v.TipoPg = TipoPg(t, ini, finTipo, false);
                if (igual >= 0)
                {
                    var ctx = new Contexto { Tokens = t };
                    v.Expresion = Unir(Emitir(ctx, igual + 1, b));
                    v.Parametros = ctx.Parametros;
                }
                s.Variables.Add(v);
            }
            return s;
        }

        static Sentencia Fijar(List<Token> t)
        {
            if (t.Count > 1 && t[1].Tipo == TipoToken.Variable)
            {
                var ctx = new Contexto { Tokens = t };
                var v = new Variable { Nombre = t[1].Texto.ToLowerInvariant(), Expresion = Unir(Emitir(ctx, 3, t.Count)) };
                v.Parametros = ctx.Parametros;
                var s = new Sentencia { Tipo = TipoSentencia.Asignar };
                s.Variables.Add(v);
                return s;
            }
            string opcion = t.Count > 1 ? t[1].Mayus : "";
            string valor = t.Count > 2 ? t[t.Count - 1].Mayus : "";
            switch (opcion)
            {
                case "DATEFORMAT":
                    // Only YMD, MDY and DMY reach DateStyle: YDM is treated as YMD and any other
                    // order, such as MYD or DYM, as DMY, while SQL Server keeps all six orders
                    // distinct.
                    string orden = valor == "YMD" || valor == "YDM" ? "YMD" : valor == "MDY" ? "MDY" : "DMY";
                    return new Sentencia { Tipo = TipoSentencia.Sql, Sql = "SET DateStyle TO ISO, " + orden, Silenciosa = true };
                case "NOCOUNT":
                    return new Sentencia { Tipo = TipoSentencia.SinCuenta, Valor = valor == "ON" };
                case "IDENTITY_INSERT" when valor == "OFF":
                    // SQL Server moves the identity on after explicit values; PostgreSQL needs telling.
                    var tabla = t.Skip(2).Take(t.Count - 3).Where(x => !x.EsSimbolo(".")).Last().Texto.ToLowerInvariant();
                    var s = new Sentencia { Tipo = TipoSentencia.Sql, Sql = "SELECT mss_reiniciar_identidades($1)", Silenciosa = true };
                    s.Parametros.Add("=" + tabla);
                    return s;
            }
            // Every other SET option, including IDENTITY_INSERT ON, is accepted and ignored here,
            // while SQL Server applies such options to the session and only accepts explicit
            // identity values while IDENTITY_INSERT is ON.
            return new Sentencia { Tipo = TipoSentencia.Nada };
        }

        // ----------------------------------------------------------------- rewriting
        class Contexto
        {
            public List<Token> Tokens;
            public bool Ddl;
            public List<string> Parametros = new List<string>();

            public string Parametro(string nombre)
            {
                int i = Parametros.IndexOf(nombre);
                if (i < 0) { Parametros.Add(nombre); i = Parametros.Count - 1; }
                return "$" + (i + 1);
            }
        }

        static string Unir(List<string> partes)
        {
            var sb = new StringBuilder();
            string previo = null;
            foreach (var p in partes)
            {
                if (previo != null && !(previo == "(" || previo == "." || p == ")" || p == "," || p == "." || (p == "(" && char.IsLetter(previo[previo.Length - 1]))))
                    sb.Append(' ');
                sb.Append(p);
                previo = p;
            }
            return sb.ToString();
        }

        static int Cierre(List<Token> t, int abre)
        {
            int prof = 0;
            for (int i = abre; i < t.Count; i++)
            {
                if (t[i].EsSimbolo("(")) prof++;
                else if (t[i].EsSimbolo(")") && --prof == 0) return i;
            }
            return t.Count - 1;
        }

        /// <summary>Ranges of the comma-separated items between a and b at depth 0.</summary>
        static List<(int, int)> Argumentos(List<Token> t, int a, int b)
        {
            var res = new List<(int, int)>();
            int prof = 0, ini = a;
            for (int i = a; i < b; i++)
            {
                if (t[i].EsSimbolo("(")) prof++;
                else if (t[i].EsSimbolo(")")) prof--;
                else if (prof == 0 && t[i].EsSimbolo(",")) { res.Add((ini, i)); ini = i + 1; }
            }
            if (b > ini) res.Add((ini, b));
            return res;
        }

        static string Ident(string nombre)
        {
            string n = nombre.ToLowerInvariant();
            bool simple = n.Length > 0 && (char.IsAsciiLetterLower(n[0]) || n[0] == '_') && n.All(c => char.IsAsciiLetterLower(c) || char.IsAsciiDigit(c) || c == '_');
            return simple && !ReservadasPg.Contains(nombre.ToUpperInvariant()) ? n : "\"" + n.Replace("\"", "\"\"") + "\"";
        }

        static string Cadena(string valor) => "'" + valor.Replace("'", "''") + "'";

        static string TextoDe(Contexto c, int a, int b) => Unir(Emitir(c, a, b));

        static List<string> Emitir(Contexto c, int a, int b)
        {
            var t = c.Tokens;
            var o = new List<string>();
            string limite = null;
            bool ddl = c.Ddl;
            for (int i = a; i < b; i++)
            {
                var k = t[i];
                var sig = i + 1 < b ? t[i + 1] : null;
                switch (k.Tipo)
                {
                    case TipoToken.Cadena:
                        o.Add(Cadena(k.Texto));
                        continue;
                    case TipoToken.Numero:
                        o.Add(k.Texto);
                        continue;
                    case TipoToken.Binario:
                        o.Add("'\\x" + k.Texto + "'::bytea");
                        continue;
                    case TipoToken.Variable:
                        switch (k.Mayus)
                        {
                            case "@@IDENTITY": o.Add("lastval()"); break;
                            case "@@SPID": o.Add("pg_backend_pid()"); break;
                            case "@@VERSION": o.Add("mss_serverproperty('Version')"); break;
                            case "@@SERVERNAME": o.Add("mss_serverproperty('ServerName')"); break;
                            default: o.Add(c.Parametro(k.Texto.ToLowerInvariant())); break;
                        }
                        continue;
                    case TipoToken.Identificador:
                        if (k.Texto.Equals("dbo", StringComparison.OrdinalIgnoreCase) && sig != null && sig.EsSimbolo(".")) { i++; continue; }
                        if (ddl && k.Texto.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase) && o.Count > 0 && (o[^1] == "on" || o[^1] == "textimage_on")) { o.RemoveAt(o.Count - 1); continue; }
                        o.Add(Ident(k.Texto));
                        if (ddl) i = TipoColumna(c, o, i, b);
                        continue;
                    case TipoToken.Simbolo:
                        if (k.Texto == "(")
                        {
                            int cierre = Math.Min(Cierre(t, i), b - 1);
                            bool clave = o.Count > 0 && (o[^1] == "key" || o[^1] == "unique");
                            o.Add("(");
                            var dentro = Emitir(c, i + 1, cierre);
                            if (clave) dentro.RemoveAll(x => x == "asc" || x == "desc");
                            o.AddRange(dentro);
                            o.Add(")");
                            i = cierre;
                            continue;
                        }
                        if (k.Texto == "{" || k.Texto == "}") continue;
                        o.Add(k.Texto);
                        continue;
                }

                // Words.
                string m = k.Mayus;
                if (m == "DBO" && sig != null && sig.EsSimbolo(".")) { i++; continue; }
                if (sig != null && sig.EsSimbolo("(") && !ddl)
                {
                    int cierre = Math.Min(Cierre(t, i + 1), b - 1);
                    var f = Funcion(c, m, i + 2, cierre);
                    if (f != null) { o.Add(f); i = cierre; continue; }
                }
                switch (m)
                {
                    case "TOP":
                        {
                            int j = i + 1;
                            if (j < b && t[j].EsSimbolo("(")) { int ci = Cierre(t, j); limite = TextoDe(c, j + 1, ci); j = ci + 1; }
                            else { limite = TextoDe(c, j, j + 1); j++; }
                            // PERCENT is skipped, so TOP (10) PERCENT limits the result to 10 rows
                            // rather than to ten percent of the rows as in SQL Server.
                            if (j < b && t[j].Es("PERCENT")) j++;
                            i = j - 1;
                            continue;
                        }
                    case "LIKE":
                        o.Add("ilike");
                        continue;
                    case "UNION":
                    case "EXCEPT":
                    case "INTERSECT":
                        if (limite != null) { o.Add("limit " + limite); limite = null; }
                        break;
                    case "OUTER":
                    case "CROSS":
                        if (sig != null && sig.Es("APPLY"))
                        {
                            o.Add(m == "OUTER" ? "left join lateral" : "cross join lateral");
                            i++;
                            if (m == "OUTER" && i + 1 < b && t[i + 1].EsSimbolo("("))
                            {
                                int ci = Cierre(t, i + 1);
                                o.Add("(");
                                o.AddRange(Emitir(c, i + 2, ci));
                                o.Add(")");
                                i = ci;
                                if (i + 1 < b && t[i + 1].Es("AS")) { o.Add("as"); i++; }
                                if (i + 1 < b && (t[i + 1].Tipo == TipoToken.Identificador || t[i + 1].Tipo == TipoToken.Palabra)) { o.Add(Ident(t[i + 1].Texto)); i++; }
                                o.Add("on true");
                            }
                            continue;
                        }
                        break;
                    case "INSERT":
                        o.Add("insert");
                        if (sig == null || !sig.Es("INTO")) o.Add("into");
                        continue;
                    case "DELETE":
                        o.Add("delete");
                        if (i == 0 && (sig == null || !sig.Es("FROM"))) o.Add("from");
                        continue;
                    case "INTO":
                        o.Add("into");
                        // Names beginning with ## also start with #, so a global temporary table
                        // becomes a session-private temp table here, unlike SQL Server, where
                        // other sessions can see it.
                        if (sig != null && sig.Texto.StartsWith("#") && t[0].Es("SELECT")) o.Add("temp");
                        continue;
                    case "TABLE":
                        if (sig != null && sig.Texto.StartsWith("#") && t[0].Es("CREATE")) o.Add("temp");
                        o.Add("table");
                        continue;
                    case "CLUSTERED":
                    case "NONCLUSTERED":
                        if (ddl) continue;
                        break;
                    case "WITH":
                        if (ddl && sig != null && (sig.Es("CHECK") || sig.Es("NOCHECK"))) { i++; continue; }
                        if (ddl && sig != null && sig.EsSimbolo("(")) { i = Cierre(t, i + 1); continue; }
                        break;
                    case "PRIMARY":
                        if (ddl && o.Count > 0 && (o[^1] == "on" || o[^1] == "textimage_on")) { o.RemoveAt(o.Count - 1); continue; }
                        break;
                    case "IDENTITY":
                        if (ddl)
                        {
                            o.Add("generated by default as identity");
                            // The seed and increment of IDENTITY(seed, increment) are skipped, so
                            // the column takes PostgreSQL's defaults of starting at 1 and stepping
                            // by 1; SQL Server honours both values.
                            if (sig != null && sig.EsSimbolo("(")) i = Cierre(t, i + 1);
                            continue;
                        }
                        break;
                    case "GETDATE":
                    case "CURRENT_TIMESTAMP":
                        if (m == "CURRENT_TIMESTAMP" || (sig != null && sig.EsSimbolo("(")))
                        {
                            o.Add("CAST(statement_timestamp() AS timestamp(3))");
                            if (m == "GETDATE") i += 2;
                            continue;
                        }
                        break;
                }
                if (k.Texto.StartsWith("#")) { o.Add("\"" + k.Texto.ToLowerInvariant() + "\""); continue; }
                o.Add(Ident(k.Texto));
                if (ddl) i = TipoColumna(c, o, i, b);
            }
            if (limite != null) o.Add("limit " + limite);
            return o;
        }

        /// <summary>In CREATE/ALTER TABLE, the type after a column name becomes its PostgreSQL type.</summary>
        static int TipoColumna(Contexto c, List<string> o, int i, int b)
        {
            var t = c.Tokens;
            if (i + 1 >= b || t[i + 1].Tipo != TipoToken.Palabra || TipoPgBase(t[i + 1].Mayus) == null) return i;
            int fin = i + 2;
            if (fin < b && t[fin].EsSimbolo("(")) fin = Cierre(t, fin) + 1;
            o.Add(TipoPg(t, i + 1, fin, false));
            return fin - 1;
        }

        /// <summary>
        /// TINYINT maps to smallint, which also holds negatives and values above 255, while SQL
        /// Server limits tinyint to 0..255. ROWVERSION and TIMESTAMP map to a plain bytea column,
        /// while SQL Server generates a new value for them on every insert and update.
        /// </summary>
        static string TipoPgBase(string m) => m switch
        {
            "BIGINT" => "bigint", "INT" or "INTEGER" => "integer", "SMALLINT" or "TINYINT" => "smallint",
            "BIT" => "boolean", "DECIMAL" or "NUMERIC" => "numeric", "MONEY" => "numeric(19,4)", "SMALLMONEY" => "numeric(10,4)",
            "FLOAT" => "double precision", "REAL" => "real",
            "NVARCHAR" or "VARCHAR" or "SYSNAME" => "varchar", "NCHAR" or "CHAR" => "char",
            "NTEXT" or "TEXT" or "XML" or "SQL_VARIANT" => "text",
            "DATETIME" or "SMALLDATETIME" => "timestamp(3)", "DATETIME2" => "timestamp", "DATE" => "date", "TIME" => "time",
            "DATETIMEOFFSET" => "timestamptz", "VARBINARY" or "BINARY" or "IMAGE" or "ROWVERSION" or "TIMESTAMP" => "bytea",
            "UNIQUEIDENTIFIER" => "uuid", _ => null
        };

        /// <summary>PostgreSQL type for the T-SQL type in tokens a..b, e.g. NVARCHAR(MAX) or DECIMAL(18,2).</summary>
        static string TipoPg(List<Token> t, int a, int b, bool conversion)
        {
            if (a >= b) return "text";
            string m = t[a].Mayus;
            string pg = TipoPgBase(m) ?? t[a].Texto.ToLowerInvariant();
            var args = new List<string>();
            if (a + 1 < b && t[a + 1].EsSimbolo("("))
                for (int i = a + 2; i < b && !t[i].EsSimbolo(")"); i++)
                    if (!t[i].EsSimbolo(",")) args.Add(t[i].Mayus);
            switch (pg)
            {
                case "numeric":
                    return args.Count == 0 ? "numeric(18,0)" : "numeric(" + args[0] + "," + (args.Count > 1 ? args[1] : "0") + ")";
                case "varchar":
                case "char":
                    // VARCHAR or NVARCHAR without a length becomes unbounded varchar, while SQL
                    // Server gives it length 1 in a declaration and 30 in CAST or CONVERT.
                    if (args.Count == 0) return conversion || pg == "varchar" ? "varchar" : "char(1)";
                    return args[0] == "MAX" ? "text" : pg + "(" + args[0] + ")";
                case "double precision":
                    return args.Count > 0 && int.TryParse(args[0], out int bits) && bits <= 24 ? "real" : pg;
            }
            return pg;
        }

        /// <summary>Rewrites the call m(args in a..b), or returns null to emit it as written.</summary>
        static string Funcion(Contexto c, string m, int a, int b)
        {
            var t = c.Tokens;
            var args = Argumentos(t, a, b);
            string Arg(int n) => TextoDe(c, args[n].Item1, args[n].Item2);
            string Todos() => string.Join(", ", args.Select((x, n) => Arg(n)));
            switch (m)
            {
                case "CAST":
                    {
                        int como = -1, prof = 0;
                        for (int i = a; i < b; i++)
                        {
                            if (t[i].EsSimbolo("(")) prof++;
                            else if (t[i].EsSimbolo(")")) prof--;
                            else if (prof == 0 && t[i].Es("AS")) como = i;
                        }
                        if (como < 0) return null;
                        return "CAST(" + TextoDe(c, a, como) + " AS " + TipoPg(t, como + 1, b, true) + ")";
                    }
                case "CONVERT":
                    {
                        string tipo = TipoPg(t, args[0].Item1, args[0].Item2, true);
                        string valor = Arg(1);
                        if (args.Count > 2)
                        {
                            string estilo = Arg(2);
                            if (tipo.StartsWith("varchar") || tipo.StartsWith("char") || tipo == "text")
                                return "CAST(mss_convertir_texto(" + valor + ", " + estilo + ") AS " + tipo + ")";
                            if (tipo.StartsWith("timestamp") || tipo == "date")
                                return "CAST(mss_convertir_fecha(CAST(" + valor + " AS text), " + estilo + ") AS " + tipo + ")";
                        }
                        // A style argument is only used when the target is a text, timestamp or
                        // date type and is dropped otherwise, whereas SQL Server also applies
                        // styles when converting character data to binary types.
                        return "CAST(" + valor + " AS " + tipo + ")";
                    }
                case "COUNT":
                    return "CAST(count(" + TextoDe(c, a, b) + ") AS integer)";
                case "DATENAME":
                case "DATEPART":
                    return "mss_" + m.ToLowerInvariant() + "(" + Cadena(t[args[0].Item1].Texto.ToLowerInvariant()) + ", "
                        + string.Join(", ", args.Skip(1).Select((x, n) => Arg(n + 1))) + ")";
                case "SCOPE_IDENTITY":
                case "IDENT_CURRENT":
                    // IDENT_CURRENT's table argument is ignored and both functions give lastval(),
                    // the last sequence value taken in this session. SQL Server's IDENT_CURRENT
                    // returns the last identity for the named table from any session, and
                    // SCOPE_IDENTITY returns only one generated in the current scope.
                    return "lastval()";
            }
            if (Funciones.TryGetValue(m, out var nombre)) return nombre + "(" + Todos() + ")";
            return null;
        }
    }
}
