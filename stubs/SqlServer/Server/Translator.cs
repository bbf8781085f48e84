// Part of the stand-in for SQL Server: T-SQL tokenizer and the T-SQL -> PostgreSQL rewriter.
// Each SQL Server database is a PostgreSQL schema; identifiers are folded to lower case
// (original case is kept in tsql_sys.names and in the query's own words for result names);
// helper functions and case-insensitive string operators live in schema tsql (runtime.sql).
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

enum TK { Word, QIdent, Str, Num, Var, Op }

sealed class Tok
{
    public TK K;
    public string T;   // text as written (identifier/string value for QIdent/Str)
    public Tok(TK k, string t) { K = k; T = t; }
    public bool Is(string w) => K == TK.Word && string.Equals(T, w, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(string o) => K == TK.Op && T == o;
    public bool IsName => K == TK.QIdent || (K == TK.Word && !Translator.Keywords.Contains(T));
    public string Lower => T.ToLowerInvariant();
    public override string ToString() => K switch { TK.QIdent => "[" + T + "]", TK.Str => "'" + T.Replace("'", "''") + "'", _ => T };
}

static class Lexer
{
    public static List<Tok> Tokenize(string s)
    {
        var list = new List<Tok>();
        int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            // An unclosed block comment silently swallows the rest of the text here, whereas SQL
            // Server reports a missing end comment mark.
            if (c == '/' && i + 1 < n && s[i + 1] == '*')
            {
                int depth = 0;
                while (i < n)
                {
                    if (i + 1 < n && s[i] == '/' && s[i + 1] == '*') { depth++; i += 2; }
                    else if (i + 1 < n && s[i] == '*' && s[i + 1] == '/') { depth--; i += 2; if (depth == 0) break; }
                    else i++;
                }
                continue;
            }
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
            if (c == '\'') { list.Add(new Tok(TK.Str, Quoted(s, ref i, '\'', '\''))); continue; }
            if (c == '[') { list.Add(new Tok(TK.QIdent, Quoted(s, ref i, '[', ']'))); continue; }
            if (c == '"') { list.Add(new Tok(TK.QIdent, Quoted(s, ref i, '"', '"'))); continue; }
            // A 0x binary literal, which SQL Server accepts, is split here into the number 0
            // followed by a word.
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                int st = i;
                while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+'))
                { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                list.Add(new Tok(TK.Num, s[st..i])); continue;
            }
            if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
            {
                int st = i; i++;
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                list.Add(new Tok(c == '@' ? TK.Var : TK.Word, s[st..i])); continue;
            }
            string two = i + 1 < n ? s.Substring(i, 2) : "";
            if (two is "<=" or ">=" or "<>" or "!=") { list.Add(new Tok(TK.Op, two)); i += 2; continue; }
            list.Add(new Tok(TK.Op, c.ToString())); i++;
        }
        return list;
    }

    static string Quoted(string s, ref int i, char open, char close)
    {
        var sb = new StringBuilder();
        i++;
        while (i < s.Length)
        {
            if (s[i] == close)
            {
                if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i += 2; continue; }
                i++; return sb.ToString();
            }
            sb.Append(s[i++]);
        }
        throw new SqlError(105, 15, $"Unclosed quotation mark after the character string '{sb}'.");
    }
}

/// <summary>A T-SQL type as declared, and its PostgreSQL counterpart.</summary>
sealed record SqlType(string Name, string Pg, int Len, int Prec, int Scale)
{
    public bool IsString => Pg.StartsWith("char") || Pg.StartsWith("varchar");
}

sealed class Translator
{
    public static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase)
    {
        "select", "from", "where", "and", "or", "not", "in", "is", "null", "like", "between", "exists", "case", "when", "then", "else", "end",
        "as", "on", "join", "inner", "left", "right", "outer", "full", "cross", "group", "by", "order", "having", "union", "all", "distinct",
        "top", "insert", "into", "values", "update", "set", "delete", "asc", "desc", "escape", "any", "some", "with", "collate", "except",
        "intersect", "default", "create", "table", "view", "primary", "key", "constraint", "references", "foreign", "unique", "check",
        "drop", "alter", "add", "function", "returns", "return", "begin", "declare", "if", "while", "percent", "ties", "over", "partition",
        "clustered", "nonclustered", "identity", "column", "index", "use", "exec", "execute", "print", "go", "cast", "convert"
    };
    static readonly HashSet<string> PgReserved = new(StringComparer.OrdinalIgnoreCase)
    {
        "all", "analyse", "analyze", "and", "any", "array", "as", "asc", "asymmetric", "both", "case", "cast", "check", "collate", "column",
        "constraint", "create", "current_catalog", "current_date", "current_role", "current_time", "current_timestamp", "current_user",
        "default", "deferrable", "desc", "distinct", "do", "else", "end", "except", "false", "fetch", "for", "foreign", "from", "grant",
        "group", "having", "in", "initially", "intersect", "into", "lateral", "leading", "limit", "localtime", "localtimestamp", "not",
        "null", "offset", "on", "only", "or", "order", "placing", "primary", "references", "returning", "select", "session_user", "some",
        "symmetric", "table", "then", "to", "trailing", "true", "union", "unique", "user", "using", "variadic", "when", "where", "window",
        "with", "authorization", "binary", "collation", "concurrently", "cross", "current_schema", "freeze", "full", "ilike", "inner", "is",
        "isnull", "join", "left", "like", "natural", "notnull", "outer", "overlaps", "right", "similar", "tablesample", "verbose", "year", "month", "day", "value", "position"
    };
    static readonly HashSet<string> ListEnders = new(StringComparer.OrdinalIgnoreCase)
    { "from", "into", "where", "group", "order", "having", "union", "except", "intersect", "option", "for" };
    /// <summary>
    /// Table hints in this set are dropped from the output by Emit, so they have no effect here,
    /// while SQL Server applies them to locking and index use.
    /// </summary>
    static readonly HashSet<string> Hints = new(StringComparer.OrdinalIgnoreCase)
    { "nolock", "readuncommitted", "readcommitted", "updlock", "rowlock", "holdlock", "nowait", "readpast", "tablock", "tablockx", "xlock", "paglock", "noexpand", "index", "forceseek", "serializable", "repeatableread" };
    static readonly Dictionary<string, string> Functions = new(StringComparer.OrdinalIgnoreCase)
    {
        ["isnull"] = "coalesce", ["len"] = "tsql.len", ["charindex"] = "tsql.charindex", ["str"] = "tsql.str", ["getdate"] = "tsql.getdate",
        ["fn_varbintohexstr"] = "tsql.fn_varbintohexstr",
    };
    static readonly HashSet<string> DateFunctions = new(StringComparer.OrdinalIgnoreCase) { "datediff", "datepart", "datename" };
    static readonly Dictionary<string, string> SysViews = new(StringComparer.OrdinalIgnoreCase)
    {
        ["sysobjects"] = "sysobjects", ["sys.columns"] = "columns", ["sys.tables"] = "tables", ["information_schema.columns"] = "is_columns",
    };

    public string Db = "master";                     // current database (schema)
    public string Login = "sa";
    public Func<string, string> Variable;            // @name -> SQL text
    public List<string> AssignVars;                  // collects @v of "select @v = expr"
    public readonly Dictionary<string, string> Names = new(); // lower -> as written
    public bool NameUnnamed = true;                  // outermost select: unnamed items get an empty name
    int _nest;

    public static string QuoteId(string name)
    {
        var l = name.ToLowerInvariant();
        return Regex.IsMatch(l, "^[a-z_][a-z0-9_$]*$") && !PgReserved.Contains(l) ? l : "\"" + l.Replace("\"", "\"\"") + "\"";
    }

    public static string Lit(string s) => "'" + s.Replace("'", "''") + "'";

    void Note(string name) { if (name.Length > 0 && !Names.ContainsKey(name.ToLowerInvariant())) Names[name.ToLowerInvariant()] = name; }
    // An alias names a result column exactly as written, whatever case the same word has elsewhere.
    void NoteAlias(string name) { if (name.Length > 0) Names[name.ToLowerInvariant()] = name; }

    public static int Match(List<Tok> t, int open)
    {
        int d = 0;
        for (int i = open; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++;
            else if (t[i].IsOp(")") && --d == 0) return i;
        }
        throw new SqlError(102, 15, "Incorrect syntax near '('.");
    }

    /// <summary>Split [a,b) on commas at paren depth 0.</summary>
    public static List<(int a, int b)> SplitCommas(List<Tok> t, int a, int b)
    {
        var res = new List<(int, int)>();
        int d = 0, st = a;
        for (int i = a; i < b; i++)
        {
            if (t[i].IsOp("(")) d++;
            else if (t[i].IsOp(")")) d--;
            else if (d == 0 && t[i].IsOp(",")) { res.Add((st, i)); st = i + 1; }
        }
        if (b > st) res.Add((st, b));
        return res;
    }

    // ---------------- types ----------------
    public static SqlType ParseType(List<Tok> t, ref int i, bool inCast)
    {
        string name = t[i].T.ToLowerInvariant();
        i++;
        string a1 = null, a2 = null;
        if (i < t.Count && t[i].IsOp("("))
        {
            a1 = t[i + 1].T.ToLowerInvariant(); i += 2;
            if (t[i].IsOp(",")) { a2 = t[i + 1].T; i += 2; }
            i++; // ')'
        }
        int n = a1 == null ? (inCast ? 30 : 1) : int.Parse(a1);
        // Only these types are known. Types that SQL Server accepts, such as nvarchar, bit,
        // bigint, float, money or date, fail here with error 2715.
        switch (name)
        {
            case "char": return new(name, $"char({n})", n, 0, 0);
            case "varchar": return new(name, $"varchar({n})", n, 0, 0);
            case "int": return new("int", "int", 4, 10, 0);
            case "smallint": return new(name, "smallint", 2, 5, 0);
            case "tinyint": return new(name, "smallint", 1, 3, 0);
            case "decimal": case "numeric":
                int p = a1 == null ? 18 : int.Parse(a1), s = a2 == null ? 0 : int.Parse(a2);
                // Len is 17 whatever the precision, while SQL Server's storage size for decimal
                // grows with precision (9 bytes for the default 18).
                return new(name, $"numeric({p},{s})", 17, p, s);
            // SQL Server's datetime keeps time in steps of one three-hundredth of a second, while
            // timestamp(3) keeps whole milliseconds, so fractional values can differ.
            case "datetime": return new(name, "timestamp(3)", 8, 23, 3);
            case "varbinary": return new(name, "bytea", n, 0, 0);
            default: throw new SqlError(2715, 16, $"Column, parameter, or variable: Cannot find data type {name}.");
        }
    }

    static string CastTo(string expr, SqlType ty, string style) =>
        ty.IsString ? $"cast(tsql.tostr({expr}{(style != null ? ", " + style : "")}) as {ty.Pg})" : $"cast({expr} as {ty.Pg})";

    // ---------------- names ----------------
    sealed class Sel
    {
        public int Depth, ItemStart;
        public bool InList, Outer;
        public string Limit, PendingAlias;
    }

    /// <summary>Translate the token range [a,b) of an expression, query or DML statement.</summary>
    public string Emit(List<Tok> t, int a, int b)
    {
        var sb = new List<string>();
        var sel = new List<Sel>();
        int depth = 0;
        _nest++;
        try
        {
            for (int i = a; i < b; i++)
            {
                var k = t[i];
                var cur = sel.Count > 0 ? sel[^1] : null;
                bool atSel = cur != null && cur.Depth == depth;
                if (k.IsOp("("))
                {
                    // A parenthesised hint list such as (nolock) is skipped whole, unlike SQL
                    // Server, which honours it.
                    if (i + 2 < b && t[i + 1].K == TK.Word && Hints.Contains(t[i + 1].T) && (t[i + 2].IsOp(")") || t[i + 2].IsOp(","))) { i = Match(t, i); continue; }
                    depth++; sb.Add("("); continue;
                }
                if (k.IsOp(")"))
                {
                    while (sel.Count > 0 && sel[^1].Depth >= depth) EndSelect(sel, t, i, sb);
                    depth--; sb.Add(")"); continue;
                }
                if (k.IsOp(";")) continue;
                if (k.IsOp(",") && atSel && cur.InList)
                {
                    EndItem(cur, t, i, sb); sb.Add(",");
                    StartItem(cur, t, ref i, b); continue;
                }
                if (k.K == TK.Word && Keywords.Contains(k.T))
                {
                    string w = k.Lower;
                    if (atSel && cur.InList && ListEnders.Contains(w)) { EndItem(cur, t, i, sb); cur.InList = false; }
                    if (atSel && w is "union" or "except" or "intersect") { EndSelect(sel, t, i, sb); }
                    switch (w)
                    {
                        case "select":
                            var s = new Sel { Depth = depth, Outer = _nest == 1 && depth == 0 && NameUnnamed && sel.Count == 0 };
                            sel.Add(s); sb.Add("select");
                            while (i + 1 < b && (t[i + 1].Is("distinct") || t[i + 1].Is("all"))) { sb.Add(t[++i].Lower); }
                            // Only the single token after TOP becomes the limit. SQL Server also
                            // accepts a parenthesised expression, PERCENT and WITH TIES, which are
                            // not turned into a limit here.
                            if (i + 1 < b && t[i + 1].Is("top"))
                            {
                                i += 2;
                                s.Limit = Emit(t, i, i + 1);
                            }
                            s.InList = true; StartItem(s, t, ref i, b); continue;
                        case "with":
                            if (i + 2 < b && t[i + 1].IsOp("(") && t[i + 2].K == TK.Word && Hints.Contains(t[i + 2].T)) { i = Match(t, i + 1); continue; }
                            break;
                        case "as":
                            sb.Add("as");
                            if (i + 1 < b && (t[i + 1].K == TK.Str || t[i + 1].K == TK.QIdent || t[i + 1].K == TK.Word)) { NoteAlias(t[i + 1].T); sb.Add(QuoteId(t[++i].T)); }
                            continue;
                        case "cast":
                            {
                                int c = Match(t, i + 1), asAt = -1, d = 0;
                                for (int j = i + 2; j < c; j++) { if (t[j].IsOp("(")) d++; else if (t[j].IsOp(")")) d--; else if (d == 0 && t[j].Is("as")) asAt = j; }
                                int ti = asAt + 1;
                                sb.Add(CastTo(Emit(t, i + 2, asAt), ParseType(t, ref ti, true), null));
                                i = c; continue;
                            }
                        case "convert":
                            {
                                int c = Match(t, i + 1);
                                var args = SplitCommas(t, i + 2, c);
                                int ti = args[0].a;
                                var ty = ParseType(t, ref ti, true);
                                sb.Add(CastTo(Emit(t, args[1].a, args[1].b), ty, args.Count > 2 ? Emit(t, args[2].a, args[2].b) : null));
                                i = c; continue;
                            }
                        case "left": case "right":
                            if (i + 1 < b && t[i + 1].IsOp("(")) { sb.Add(w); continue; }
                            break;
                    }
                    sb.Add(w);
                    continue;
                }
                switch (k.K)
                {
                    case TK.Num: sb.Add(k.T); continue;
                    case TK.Var:
                        sb.Add(Variable?.Invoke(k.T.ToLowerInvariant()) ?? throw new SqlError(137, 15, $"Must declare the scalar variable \"{k.T}\"."));
                        continue;
                    case TK.Str:
                        // 'alias' written after an expression in a select list
                        if (atSel && cur.InList && i > cur.ItemStart && IsItemEnd(t, i + 1, b, depth) && (t[i - 1].IsOp(")") || t[i - 1].IsName || t[i - 1].K == TK.Num))
                        { NoteAlias(k.T); sb.Add("as " + QuoteId(k.T)); continue; }
                        sb.Add(Lit(k.T)); continue;
                    case TK.Op:
                        sb.Add(k.T);
                        continue;
                }
                // a (multi-part) name: object, column or function
                var parts = new List<string> { k.T };
                int j2 = i;
                while (j2 + 2 < b + 1 && j2 + 1 < b && t[j2 + 1].IsOp("."))
                {
                    if (j2 + 2 < b && (t[j2 + 2].K == TK.Word || t[j2 + 2].K == TK.QIdent)) { parts.Add(t[j2 + 2].T); j2 += 2; }
                    else if (j2 + 2 < b && t[j2 + 2].IsOp(".")) { parts.Add(""); j2 += 1; }
                    else if (j2 + 2 < b && t[j2 + 2].IsOp("*")) { parts.Add("*"); j2 += 2; break; }
                    else break;
                }
                i = j2;
                foreach (var p in parts) Note(p);
                bool call = i + 1 < b && t[i + 1].IsOp("(");
                sb.Add(call ? Function(parts, t, ref i, b) : ObjectName(parts, t, i + 1, b));
            }
            while (sel.Count > 0) EndSelect(sel, t, b, sb);
        }
        finally { _nest--; }
        return string.Join(" ", sb);
    }

    static bool IsItemEnd(List<Tok> t, int i, int b, int depth) =>
        i >= b || t[i].IsOp(",") || t[i].IsOp(")") || t[i].IsOp(";") || (t[i].K == TK.Word && ListEnders.Contains(t[i].T));

    void StartItem(Sel s, List<Tok> t, ref int i, int b)
    {
        s.PendingAlias = null;
        if (i + 2 < b && t[i + 2].IsOp("="))
        {
            var n = t[i + 1];
            if (n.K == TK.Var && AssignVars != null && _nest == 1 && s.Depth == 0)
            { s.PendingAlias = "@@c" + AssignVars.Count; AssignVars.Add(n.T.ToLowerInvariant()); i += 2; }
            else if (n.K is TK.QIdent or TK.Str || (n.K == TK.Word && !Keywords.Contains(n.T))) { s.PendingAlias = n.T; NoteAlias(n.T); i += 2; }
        }
        s.ItemStart = i + 1;
    }

    void EndItem(Sel s, List<Tok> t, int end, List<string> sb)
    {
        if (s.PendingAlias != null) { sb.Add("as " + QuoteId(s.PendingAlias)); s.PendingAlias = null; return; }
        if (!s.Outer) return;
        int n = end - s.ItemStart;
        if (n <= 0) return;
        bool simple = true, alias = false;
        for (int j = s.ItemStart; j < end; j++)
        {
            var k = t[j];
            bool nameTok = k.K == TK.QIdent || (k.K == TK.Word && !Keywords.Contains(k.T)) || k.IsOp("*");
            if ((j - s.ItemStart) % 2 == 0 ? !nameTok : !k.IsOp(".")) simple = false;
            if (k.Is("as")) alias = true;
        }
        var last = t[end - 1];
        if (n >= 2 && (last.K == TK.QIdent || last.K == TK.Str || (last.K == TK.Word && !Keywords.Contains(last.T))) && !t[end - 2].IsOp(".") && (t[end - 2].K != TK.Op || t[end - 2].IsOp(")")))
            alias = true;
        if (!simple && !alias) sb.Add("as \"?column?\"");
    }

    void EndSelect(List<Sel> sel, List<Tok> t, int at, List<string> sb)
    {
        var s = sel[^1];
        if (s.InList) EndItem(s, t, at, sb);
        if (s.Limit != null) sb.Add("limit " + s.Limit);
        sel.RemoveAt(sel.Count - 1);
    }

    string Function(List<string> parts, List<Tok> t, ref int i, int b)
    {
        string name = parts[^1], lname = name.ToLowerInvariant();
        int open = i + 1, close = Match(t, open);
        string Args(int from) => from < close ? Emit(t, from, close) : "";
        string result;
        if (parts.Count == 1 && DateFunctions.Contains(lname))
            result = $"tsql.{lname}({Lit(t[open + 1].T.Trim('"', '\''))}{(close > open + 2 ? ", " + Args(open + 3) : "")})";
        else if (parts.Count == 1 && lname == "object_id") result = $"tsql.object_id({Lit(Db)}, {Args(open + 1)})";
        else if (parts.Count == 1 && lname == "suser_name" && close == open + 1) result = Lit(Login);
        else if (parts.Count == 1) result = (Functions.TryGetValue(lname, out var f) ? f : QuoteId(name)) + "(" + Args(open + 1) + ")";
        else
        {
            // dbo.f(...), db.dbo.f(...), db..f(...), master.dbo.fn_varbintohexstr(...)
            string schema = parts.Count >= 3 && parts[^3].Length > 0 ? parts[^3] : parts.Count == 2 && !parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase) ? parts[0] : Db;
            result = Functions.TryGetValue(lname, out var f2) && f2.StartsWith("tsql.") ? f2 + "(" + Args(open + 1) + ")"
                : QuoteId(schema) + "." + QuoteId(name) + "(" + Args(open + 1) + ")";
        }
        i = close;
        return result;
    }

    string ObjectName(List<string> parts, List<Tok> t, int next, int b)
    {
        if (parts.Count == 4) parts.RemoveAt(0);
        string db = null, obj;
        string schema = null;
        if (parts.Count == 3) { db = parts[0]; schema = parts[1]; obj = parts[2]; }
        else if (parts.Count == 2) { schema = parts[0]; obj = parts[1]; }
        else obj = parts[0];
        bool aliasFollows = next < b && (t[next].Is("as") || t[next].IsName);
        string key = (schema is null or "" || schema.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? "" : schema.ToLowerInvariant() + ".") + obj.ToLowerInvariant();
        if (SysViews.TryGetValue(key, out var view) && (parts.Count == 3 || parts.Count == 2 && schema.Length > 0 && !schema.Equals("dbo", StringComparison.OrdinalIgnoreCase) || parts.Count == 1))
        {
            return $"(select * from tsql_sys.{view} where db = {Lit((db ?? Db).ToLowerInvariant())})" + (aliasFollows ? "" : " " + QuoteId(obj));
        }
        if (parts.Count == 3) return QuoteId(db) + "." + (obj == "*" ? "*" : QuoteId(obj));
        if (parts.Count == 2 && schema.Equals("dbo", StringComparison.OrdinalIgnoreCase)) return QuoteId(obj);
        return string.Join(".", parts.Select(p => p == "*" ? "*" : QuoteId(p)));
    }

    // ---------------- statements ----------------
    /// <summary>Translate a SELECT/INSERT/UPDATE/DELETE statement.</summary>
    public string Dml(List<Tok> t)
    {
        var s = new List<Tok>(t);
        if (s[0].Is("insert") && !s[1].Is("into")) s.Insert(1, new Tok(TK.Word, "into"));
        if (s[0].Is("select")) UnionOrderBySourceColumns(s);
        return Emit(s, 0, s.Count);
    }

    /// <summary>
    /// After a UNION, T-SQL's ORDER BY may name the source column of an aliased item of the first
    /// query (`select X as Y ... union ... order by X`); PostgreSQL knows only the output names.
    /// </summary>
    static void UnionOrderBySourceColumns(List<Tok> s)
    {
        int d = 0, union = -1, order = -1;
        for (int i = 0; i < s.Count; i++)
        {
            if (s[i].IsOp("(")) d++; else if (s[i].IsOp(")")) d--;
            else if (d == 0 && union < 0 && s[i].Is("union")) union = i;
            else if (d == 0 && union >= 0 && s[i].Is("order") && i + 1 < s.Count && s[i + 1].Is("by")) order = i + 2;
        }
        if (order < 0) return;
        // source column -> alias, from the first query's items written `[t.]column as alias`
        var aliases = new Dictionary<string, Tok>(StringComparer.OrdinalIgnoreCase);
        d = 0;
        for (int i = 1; i < union && !(d == 0 && s[i].Is("from")); i++)
        {
            if (s[i].IsOp("(")) d++; else if (s[i].IsOp(")")) d--;
            else if (d == 0 && s[i].Is("as") && i + 1 < union && s[i - 1].IsName) aliases.TryAdd(s[i - 1].T, s[i + 1]);
        }
        for (int i = order; i < s.Count; i++)
            if (s[i].IsName && !(i > 0 && s[i - 1].IsOp(".")) && !(i + 1 < s.Count && s[i + 1].IsOp(".")) && aliases.TryGetValue(s[i].T, out var alias))
                s[i] = new Tok(TK.QIdent, alias.T);
    }

    /// <summary>Name of a created/dropped object: (schema, name).</summary>
    public (string db, string name) ObjectRef(List<Tok> t, ref int i)
    {
        var parts = new List<string> { t[i].T };
        while (i + 1 < t.Count && t[i + 1].IsOp("."))
        {
            if (t[i + 2].IsOp(".")) { parts.Add(""); i++; }
            else { parts.Add(t[i + 2].T); i += 2; }
        }
        i++;
        string db = parts.Count >= 3 && parts[^3].Length > 0 ? parts[^3] : Db;
        if (parts.Count == 2 && !parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase)) db = parts[0];
        return (db.ToLowerInvariant(), parts[^1]);
    }

    /// <summary>CREATE TABLE: returns the PostgreSQL DDL and the declared column types.</summary>
    public (string sql, string db, string name, List<(string col, SqlType type)> cols) CreateTable(List<Tok> t, int i)
    {
        var (db, name) = ObjectRef(t, ref i);
        int close = Match(t, i);
        var cols = new List<(string, SqlType)>();
        var defs = new List<string>();
        foreach (var (a, b) in SplitCommas(t, i + 1, close))
        {
            int j = a;
            string col = t[j].T; j++;
            Note(col);
            var ty = ParseType(t, ref j, false);
            cols.Add((col, ty));
            var def = new List<string> { QuoteId(col), ty.Pg };
            for (; j < b; j++)
            {
                def.Add(t[j].IsOp("(") ? "(" : t[j].IsOp(")") ? ")" : t[j].K == TK.Word ? t[j].Lower : Emit(t, j, j + 1));
            }
            defs.Add(string.Join(" ", def));
        }
        return ($"create table {QuoteId(db)}.{QuoteId(name)} ({string.Join(", ", defs)})", db, name, cols);
    }
}
