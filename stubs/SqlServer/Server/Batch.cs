// Part of the stand-in for SQL Server: sessions (logins, current database, reset) and the batch
// interpreter: splits a T-SQL batch into statements, runs control flow (declare/set/if/while/
// begin-end/return/use) itself and hands each query or DML statement, translated, to PostgreSQL.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using Npgsql;

namespace SqlServerStandIn;

sealed class SqlError : Exception
{
    public int Number; public byte Class;
    public SqlError(int number, int cls, string message) : base(message) { Number = number; Class = (byte)cls; }
}

enum ColType { Int, Bit, Decimal, Float, DateTime, NVarChar, VarBinary }
sealed class Column { public string Name; public ColType Type; public byte Size, Scale; }
sealed class ResultSet { public List<Column> Columns = new(); public List<object[]> Rows = new(); }

interface IResultSink
{
    void OnResultSet(ResultSet rs);
    void OnDone(long? rowCount);
    void OnError(SqlError e);
    void OnInfo(string text);
    void OnDatabaseChanged(string oldDb, string newDb);
}

// ---------------- statement tree ----------------
abstract class Stmt { }
sealed class SimpleStmt : Stmt { public List<Tok> T; }
sealed class IfStmt : Stmt { public List<Tok> Cond; public Stmt Then, Else; }
sealed class WhileStmt : Stmt { public List<Tok> Cond; public Stmt Body; }
sealed class BlockStmt : Stmt { public List<Stmt> Body = new(); }
sealed class ReturnStmt : Stmt { public List<Tok> Expr; }

static class Parser
{
    static readonly HashSet<string> Starters = new(StringComparer.OrdinalIgnoreCase)
    {
        "select", "insert", "update", "delete", "declare", "set", "if", "while", "begin", "return", "use", "create", "alter"
    };

    public static List<Stmt> Parse(List<Tok> t)
    {
        var list = new List<Stmt>();
        int i = 0;
        while (i < t.Count)
        {
            if (t[i].IsOp(";")) { i++; continue; }
            if (t[i].Is("end") || t[i].Is("else")) throw new SqlError(156, 15, $"Incorrect syntax near the keyword '{t[i].T}'.");
            list.Add(Statement(t, ref i));
        }
        return list;
    }

    public static Stmt Statement(List<Tok> t, ref int i)
    {
        var k = t[i];
        if (k.Is("begin"))
        {
            i++;
            var block = new BlockStmt();
            while (i < t.Count && !t[i].Is("end"))
            {
                if (t[i].IsOp(";")) { i++; continue; }
                block.Body.Add(Statement(t, ref i));
            }
            if (i >= t.Count) throw new SqlError(102, 15, "Incorrect syntax near 'BEGIN': missing END.");
            i++;
            return block;
        }
        if (k.Is("if") || k.Is("while"))
        {
            i++;
            var cond = Until(t, ref i, true);
            var body = Statement(t, ref i);
            if (k.Is("while")) return new WhileStmt { Cond = cond, Body = body };
            var s = new IfStmt { Cond = cond, Then = body };
            while (i < t.Count && t[i].IsOp(";")) i++;
            if (i < t.Count && t[i].Is("else")) { i++; s.Else = Statement(t, ref i); }
            return s;
        }
        if (k.Is("return")) { i++; return new ReturnStmt { Expr = Until(t, ref i, true) }; }
        return new SimpleStmt { T = Until(t, ref i, false) };
    }

    /// <summary>Tokens up to the start of the next statement (paren and CASE depth 0).</summary>
    static List<Tok> Until(List<Tok> t, ref int i, bool cond)
    {
        var res = new List<Tok>();
        string kind = cond ? "" : t[i].Lower;
        bool rest = kind == "create" && i + 1 < t.Count && (t[i + 1].Is("view") || t[i + 1].Is("function"));
        bool sawSelect = false, sawSet = false, sawValues = false;
        int depth = 0, cases = 0;
        if (!cond) res.Add(t[i++]);
        for (; i < t.Count; i++)
        {
            var k = t[i];
            if (rest) { res.Add(k); continue; }
            if (k.IsOp("(")) depth++;
            else if (k.IsOp(")")) depth--;
            else if (k.Is("case")) cases++;
            else if (k.Is("end")) { if (cases > 0) cases--; else if (depth == 0) break; }
            else if (depth == 0 && cases == 0)
            {
                if (k.IsOp(";")) { i++; break; }
                if (k.Is("else")) break;
                if (k.Is("values")) sawValues = true;
                if (k.K == TK.Word && Starters.Contains(k.T))
                {
                    var prev = res.Count > 0 ? res[^1] : null;
                    bool cont = k.Is("select") && prev != null && (prev.Is("union") || prev.Is("all") || prev.Is("except") || prev.Is("intersect") || prev.IsOp("("))
                        || k.Is("select") && kind == "insert" && !sawSelect && !sawValues
                        || k.Is("set") && kind == "update" && !sawSet;
                    if (k.Is("select")) sawSelect = true;
                    if (k.Is("set")) sawSet = true;
                    if (!cont && (res.Count > 0 || !cond)) break;
                    if (!cont && cond && res.Count == 0) break;
                }
            }
            res.Add(k);
        }
        return res;
    }
}

// ---------------- session and interpreter ----------------
sealed class Var { public SqlType Type; public object Value; }

sealed class Session : IDisposable
{
    static readonly ConcurrentDictionary<string, string> GlobalNames = new();

    public string Login, Database, LoginDatabase, App;
    readonly NpgsqlConnection _pg;
    Dictionary<string, Var> _vars = new();

    Session(NpgsqlConnection pg) { _pg = pg; }

    public string DatabaseDisplay => GlobalNames.TryGetValue(Database, out var n) ? n : Database;

    public static void LoadNames(NpgsqlConnection pg)
    {
        using var cmd = new NpgsqlCommand("select lname, name from tsql_sys.names", pg);
        using var r = cmd.ExecuteReader();
        while (r.Read()) GlobalNames[r.GetString(0)] = r.GetString(1);
    }

    public static Session Open(Settings settings, string user, string password, string database, string app)
    {
        var pg = new NpgsqlConnection(settings.Postgres);
        pg.Open();
        var s = new Session(pg) { App = app };
        try
        {
            if (GlobalNames.IsEmpty) LoadNames(pg);
            using (var cmd = new NpgsqlCommand("select name, password, default_db from tsql_sys.logins where lower(name) operator(pg_catalog.=) lower(@n)", pg))
            {
                cmd.Parameters.AddWithValue("n", user);
                using var r = cmd.ExecuteReader();
                if (!r.Read() || r.GetString(1) != password) throw new SqlError(18456, 14, $"Login failed for user '{user}'.");
                s.Login = r.GetString(0);
                if (string.IsNullOrEmpty(database)) database = r.GetString(2);
            }
            if (!s.DbExists(database)) throw new SqlError(4060, 11, $"Cannot open database \"{database}\" requested by the login. The login failed.");
            s.UseDb(database, null);
            s.LoginDatabase = s.Database;
            return s;
        }
        catch { pg.Dispose(); throw; }
    }

    /// <summary>A session for the script loader (no login check).</summary>
    public static Session Loader(NpgsqlConnection pg)
    {
        var s = new Session(pg) { Login = "sa", App = "loader", _borrowed = true };
        s.UseDb("master", null);
        s.LoginDatabase = "master";
        return s;
    }

    bool _borrowed;
    public void Dispose() { if (!_borrowed) _pg.Dispose(); }

    /// <summary>
    /// Only the current database is restored here. SQL Server's connection reset also drops
    /// temporary tables, rolls back open transactions and restores SET options.
    /// </summary>
    public void Reset()
    {
        if (Database != LoginDatabase) UseDb(LoginDatabase, null);
    }

    bool DbExists(string db)
    {
        using var cmd = new NpgsqlCommand("select count(*) from pg_namespace where nspname = @n and tsql.is_user_schema(nspname)", _pg);
        cmd.Parameters.AddWithValue("n", db.ToLowerInvariant());
        return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
    }

    void UseDb(string db, IResultSink sink)
    {
        db = db.ToLowerInvariant();
        if (!DbExists(db)) throw new SqlError(911, 16, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
        string old = Database == null ? "master" : DatabaseDisplay;
        NonQuery($"set search_path = {Translator.QuoteId(db)}, tsql, pg_catalog");
        Database = db;
        sink?.OnDatabaseChanged(old, DatabaseDisplay);
    }

    // ---- running a batch ----
    enum Flow { Next, Return }

    public void Execute(string sql, IResultSink sink, Dictionary<string, Var> vars = null)
    {
        _vars = vars ?? new Dictionary<string, Var>();
        _last = null;
        // Any error aborts the rest of the batch here, because the first exception leaves the
        // foreach. In SQL Server many statement-level errors, such as a duplicate key, end only
        // that statement and the batch goes on.
        try
        {
            foreach (var st in Parser.Parse(Lexer.Tokenize(sql)))
                if (Run(st, sink) == Flow.Return) break;
        }
        catch (SqlError e) { Report(e, sink); }
        catch (PostgresException e) { Report(MapError(e), sink); }
        catch (NpgsqlException e) { Report(new SqlError(50000, 16, e.Message), sink); }
    }

    /// <summary>sp_executesql: binds the @params declarations ("@a int, @b nvarchar(10) output") to the
    /// passed values (by name, else by position) as declared variables and runs @stmt; returns the variables.</summary>
    public Dictionary<string, Var> ExecuteSql(string stmt, string decl, List<(string Name, object Value)> args, IResultSink sink)
    {
        var vars = new Dictionary<string, Var>();
        try
        {
            _vars = vars;
            var t = Lexer.Tokenize(decl ?? "");
            int n = 0;
            foreach (var (a, b) in Translator.SplitCommas(t, 0, t.Count))
            {
                int i = a + 1;
                if (t[i].Is("as")) i++;
                string name = t[a].T.ToLowerInvariant();
                var v = vars[name] = new Var { Type = Translator.ParseType(t, ref i, false) };
                int k = args.FindIndex(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                if (k < 0 && n < args.Count && string.IsNullOrEmpty(args[n].Name)) k = n;
                n++;
                if (k >= 0) v.Value = args[k].Value;
                else if (i < b && t[i].IsOp("=")) v.Value = Eval(t, i + 1, b, v.Type);
                else if (!(i < b && (t[i].Is("output") || t[i].Is("out"))))
                    throw new SqlError(8178, 16, $"The parameterized query '({decl})' expects the parameter '{t[a].T}', which was not supplied.");
            }
        }
        catch (SqlError e) { Report(e, sink); return vars; }
        catch (PostgresException e) { Report(MapError(e), sink); return vars; }
        Execute(stmt, sink, vars);
        return vars;
    }

    void Report(SqlError e, IResultSink sink)
    {
        sink.OnError(e);
    }

    SqlError MapError(PostgresException e)
    {
        string Orig(string n) => _last != null && _last.Names.TryGetValue(n, out var w) ? w : GlobalNames.TryGetValue(n, out var o) ? o : n;
        var m = System.Text.RegularExpressions.Regex.Match(e.MessageText, "\"([^\"]+)\"");
        string name = m.Success ? Orig(m.Groups[1].Value.Split('.')[^1]) : "";
        return e.SqlState switch
        {
            "42P01" => new SqlError(208, 16, $"Invalid object name '{name}'."),
            "42703" => new SqlError(207, 16, $"Invalid column name '{name}'."),
            "42883" => new SqlError(4121, 16, "Cannot find the function or operator: " + e.MessageText),
            "23505" => new SqlError(2627, 14, "Violation of PRIMARY KEY or UNIQUE constraint. Cannot insert duplicate key. " + e.Detail),
            "23502" => new SqlError(515, 16, "Cannot insert the value NULL into a column: " + e.MessageText),
            "22012" => new SqlError(8134, 16, "Divide by zero error encountered."),
            "42P07" => new SqlError(2714, 16, $"There is already an object named '{name}' in the database."),
            "42601" => new SqlError(102, 15, "Incorrect syntax: " + e.MessageText),
            "22P02" or "22007" or "22008" => new SqlError(245, 16, "Conversion failed: " + e.MessageText),
            _ => new SqlError(50000, 16, e.MessageText),
        };
    }

    Translator _last;
    Translator NewTranslator(bool outer = true) => _last = new Translator { Db = Database, Login = Login, Variable = VarSql, NameUnnamed = outer };

    string VarSql(string name)
    {
        if (!_vars.TryGetValue(name, out var v)) return null;
        string pg = v.Type.Pg;
        return v.Value switch
        {
            null or DBNull => $"cast(null as {pg})",
            string s => $"cast({Translator.Lit(s)} as {pg})",
            bool b => $"cast({(b ? "true" : "false")} as {pg})",
            DateTime d => $"cast('{d:yyyy-MM-dd HH:mm:ss.fff}' as {pg})",
            byte[] bytes => $"cast('\\x{Convert.ToHexString(bytes)}'::bytea as {pg})",
            IFormattable f => $"cast({f.ToString(null, CultureInfo.InvariantCulture)} as {pg})",
            _ => $"cast({Translator.Lit(v.Value.ToString())} as {pg})",
        };
    }

    Flow Run(Stmt st, IResultSink sink)
    {
        switch (st)
        {
            case BlockStmt b:
                foreach (var s in b.Body) { var f = Run(s, sink); if (f != Flow.Next) return f; }
                return Flow.Next;
            case IfStmt s:
                if (Condition(s.Cond)) return Run(s.Then, sink);
                return s.Else != null ? Run(s.Else, sink) : Flow.Next;
            case WhileStmt w:
                for (int guard = 0; Condition(w.Cond); guard++)
                {
                    // After 1,000,000 iterations the loop fails with error 50000. SQL Server sets
                    // no such limit and keeps looping while the condition holds.
                    if (guard > 1_000_000) throw new SqlError(50000, 16, "WHILE loop ran away.");
                    var f = Run(w.Body, sink);
                    if (f == Flow.Return) return f;
                }
                return Flow.Next;
            case ReturnStmt: return Flow.Return;
            case SimpleStmt s: Simple(s.T, sink); return Flow.Next;
        }
        return Flow.Next;
    }

    bool Condition(List<Tok> cond)
    {
        var tr = NewTranslator(false);
        return Convert.ToInt32(Scalar($"select case when {tr.Emit(cond, 0, cond.Count)} then 1 else 0 end")) == 1;
    }

    object Scalar(string sql)
    {
        using var cmd = new NpgsqlCommand(sql, _pg);
        var v = cmd.ExecuteScalar();
        return v is DBNull ? null : v;
    }

    int NonQuery(string sql)
    {
        using var cmd = new NpgsqlCommand(sql, _pg);
        return cmd.ExecuteNonQuery();
    }

    void Simple(List<Tok> t, IResultSink sink)
    {
        string w = t[0].Lower;
        switch (w)
        {
            case "select":
                {
                    var tr = NewTranslator();
                    tr.AssignVars = new List<string>();
                    string sql = tr.Dml(t);
                    if (tr.AssignVars.Count > 0)
                    {
                        var rs = Query(sql, tr.Names);
                        if (rs.Rows.Count > 0)
                            for (int i = 0; i < tr.AssignVars.Count; i++) Assign(tr.AssignVars[i], rs.Rows[^1][i]);
                        sink.OnDone(rs.Rows.Count);
                    }
                    else
                    {
                        var rs = Query(sql, tr.Names);
                        sink.OnResultSet(rs);
                    }
                    return;
                }
            case "insert": case "update": case "delete":
                {
                    int n = NonQuery(NewTranslator(false).Dml(t));
                    sink.OnDone(Math.Max(n, 0));
                    return;
                }
            case "declare":
                foreach (var (a, b) in Translator.SplitCommas(t, 1, t.Count))
                {
                    if (t[a].K != TK.Var) throw new SqlError(102, 15, $"Incorrect syntax near '{t[a].T}'.");
                    int i = a + 1;
                    if (t[i].Is("as")) i++;
                    var v = new Var { Type = Translator.ParseType(t, ref i, false) };
                    _vars[t[a].T.ToLowerInvariant()] = v;
                    if (i < b && t[i].IsOp("=")) v.Value = Eval(t, i + 1, b, v.Type);
                }
                sink.OnDone(null);
                return;
            case "set":
                if (t.Count > 1 && t[1].K == TK.Var)
                {
                    string name = t[1].T.ToLowerInvariant();
                    if (!_vars.TryGetValue(name, out var v)) throw new SqlError(137, 15, $"Must declare the scalar variable \"{t[1].T}\".");
                    if (!t[2].IsOp("=")) throw new SqlError(102, 15, $"Incorrect syntax near '{t[2].T}'.");
                    v.Value = Eval(t, 3, t.Count, v.Type);
                }
                sink.OnDone(null); // SET options (transaction isolation level, ...) have no effect here
                return;
            case "use":
                UseDb(t[1].T, sink);
                sink.OnDone(null);
                return;
            case "create": case "alter":
                Ddl(t, sink);
                return;
        }
        // Statements that are not listed, such as EXEC, PRINT, DROP or MERGE, fail here with error
        // 156. SQL Server accepts all of these.
        throw new SqlError(156, 15, $"Incorrect syntax near the keyword '{t[0].T}'.");
    }

    object Eval(List<Tok> t, int a, int b, SqlType type) =>
        Scalar($"select cast(({NewTranslator(false).Emit(t, a, b)}) as {type.Pg})");

    void Assign(string name, object value)
    {
        if (!_vars.TryGetValue(name, out var v)) throw new SqlError(137, 15, $"Must declare the scalar variable \"{name}\".");
        v.Value = value is DBNull ? null : value;
    }

    // ---- DDL, logins, databases ----
    void SaveName(string name, bool overwrite = true)
    {
        if (!overwrite && GlobalNames.ContainsKey(name.ToLowerInvariant())) return;
        GlobalNames[name.ToLowerInvariant()] = name;
        using var cmd = new NpgsqlCommand("insert into tsql_sys.names values (lower(@n), @n) on conflict (lname) do update set name = excluded.name", _pg);
        cmd.Parameters.AddWithValue("n", name);
        cmd.ExecuteNonQuery();
    }

    string LiteralArg(List<Tok> t, string key)
    {
        for (int i = 0; i + 2 < t.Count; i++)
            if (t[i].Is(key) && t[i + 1].IsOp("=")) return t[i + 2].T;
        return null;
    }

    void Ddl(List<Tok> t, IResultSink sink)
    {
        string verb = t[0].Lower, what = t[1].Lower;
        int i = 2;
        switch (verb + " " + what)
        {
            // CREATE DATABASE only adds a PostgreSQL schema inside the same PostgreSQL database,
            // and no options or files are read. In SQL Server it creates a separate database.
            case "create database":
                NonQuery($"create schema if not exists {Translator.QuoteId(t[2].T)}");
                SaveName(t[2].T);
                break;
            case "alter login":
                {
                    string pw = LiteralArg(t, "password"), old = LiteralArg(t, "old_password");
                    // ALTER LOGIN without PASSWORD = does nothing here. SQL Server also applies
                    // forms such as ENABLE, DISABLE or WITH NAME =.
                    if (pw == null) break;
                    using var cmd = new NpgsqlCommand("update tsql_sys.logins set password = @p where lower(name) operator(pg_catalog.=) lower(@n)" + (old != null ? " and password operator(pg_catalog.=) @o" : ""), _pg);
                    cmd.Parameters.AddWithValue("n", t[2].T); cmd.Parameters.AddWithValue("p", pw); cmd.Parameters.AddWithValue("o", old ?? "");
                    if (cmd.ExecuteNonQuery() == 0)
                        throw new SqlError(15151, 16, old != null ? $"Cannot alter the login '{t[2].T}', because the old password is not correct or the login does not exist." : $"Cannot alter the login '{t[2].T}', because it does not exist or you do not have permission.");
                    break;
                }
            case "create table":
                {
                    var tr = NewTranslator(false);
                    var (sql, db, name, cols) = tr.CreateTable(t, 2);
                    NonQuery(sql);
                    SaveName(name);
                    foreach (var (col, ty) in cols)
                    {
                        SaveName(col);
                        using var cmd = new NpgsqlCommand("insert into tsql_sys.coltypes values (@d, lower(@t), lower(@c), @ty, @l, @p, @s) on conflict do nothing", _pg);
                        cmd.Parameters.AddWithValue("d", db); cmd.Parameters.AddWithValue("t", name); cmd.Parameters.AddWithValue("c", col);
                        cmd.Parameters.AddWithValue("ty", ty.Name); cmd.Parameters.AddWithValue("l", ty.Len); cmd.Parameters.AddWithValue("p", ty.Prec); cmd.Parameters.AddWithValue("s", ty.Scale);
                        cmd.ExecuteNonQuery();
                    }
                    break;
                }
            case "create view":
                {
                    var tr = NewTranslator(false);
                    var (db, name) = tr.ObjectRef(t, ref i);
                    string cols = "";
                    if (t[i].IsOp("(")) { int c = Translator.Match(t, i); cols = "(" + tr.Emit(t, i + 1, c) + ")"; i = c + 1; }
                    while (!t[i].Is("as")) i++;
                    string target = $"{Translator.QuoteId(db)}.{Translator.QuoteId(name)}";
                    string sql = $"create view {target} {cols} as {tr.Dml(t.GetRange(i + 1, t.Count - i - 1))}";
                    NonQuery(sql);
                    SaveName(name);
                    foreach (var n in tr.Names.Values) SaveName(n, false);
                    break;
                }
            case "create function":
                {
                    var (sql, name) = CompileFunction(t, i);
                    NonQuery(sql);
                    SaveName(name);
                    break;
                }
            default:
                // Other CREATE and ALTER forms, such as CREATE PROCEDURE, CREATE INDEX or ALTER
                // TABLE, are rejected here. SQL Server supports them.
                throw new SqlError(156, 15, $"Incorrect syntax near the keyword '{t[1].T}' (not supported by the stand-in).");
        }
        sink.OnDone(null);
    }

    /// <summary>CREATE FUNCTION returning a scalar: compiled to PL/pgSQL with variables named "@v".</summary>
    (string sql, string name) CompileFunction(List<Tok> t, int i)
    {
        var tr = new Translator { Db = Database, Login = Login, NameUnnamed = false, Variable = n => "\"" + n.Replace("\"", "") + "\"" };
        var (db, name) = tr.ObjectRef(t, ref i);
        int close = Translator.Match(t, i);
        var pars = new List<string>();
        foreach (var (a, _) in Translator.SplitCommas(t, i + 1, close))
        {
            int j = a + 1;
            if (t[j].Is("as")) j++;
            var ty = Translator.ParseType(t, ref j, false);
            string pg = ty.Pg == "smallint" ? "int" : ty.Pg;
            pars.Add($"\"{t[a].T.ToLowerInvariant()}\" {pg}");
        }
        i = close + 1;
        // Table-valued functions fail here. SQL Server also accepts inline and multi-statement
        // table-valued functions.
        if (!t[i].Is("returns")) throw new SqlError(50000, 16, "Only scalar functions are supported by the stand-in.");
        i++;
        var ret = Translator.ParseType(t, ref i, false);
        while (!t[i].Is("as")) i++;
        i++;
        var body = Parser.Statement(t, ref i);
        var decls = new List<string> { "\"@@r\" record;" };
        string code = Plpgsql(body, tr, decls);
        string sql = $"create or replace function {Translator.QuoteId(db)}.{Translator.QuoteId(name)}({string.Join(", ", pars)}) returns {Regex(ret.Pg)} language plpgsql " +
                     $"set search_path = {Translator.QuoteId(db)}, tsql, pg_catalog as $fn$\ndeclare {string.Join(" ", decls)}\nbegin\n{code}\nend $fn$";
        return (sql, name);
        static string Regex(string pg) => System.Text.RegularExpressions.Regex.Replace(pg, @"\(.*\)", "");
    }

    string Plpgsql(Stmt st, Translator tr, List<string> decls)
    {
        string E(List<Tok> t, int a, int b) => tr.Emit(t, a, b);
        switch (st)
        {
            case BlockStmt b: return string.Join("\n", b.Body.Select(s => Plpgsql(s, tr, decls)));
            case ReturnStmt r: return r.Expr.Count == 0 ? "return null;" : $"return ({E(r.Expr, 0, r.Expr.Count)});";
            case SimpleStmt s:
                var t = s.T;
                if (t[0].Is("declare"))
                {
                    var sb = new StringBuilder();
                    foreach (var (a, b) in Translator.SplitCommas(t, 1, t.Count))
                    {
                        int i = a + 1;
                        if (t[i].Is("as")) i++;
                        var ty = Translator.ParseType(t, ref i, false);
                        decls.Add($"\"{t[a].T.ToLowerInvariant()}\" {ty.Pg};");
                        if (i < b && t[i].IsOp("=")) sb.Append($"\"{t[a].T.ToLowerInvariant()}\" := ({E(t, i + 1, b)});\n");
                    }
                    return sb.ToString();
                }
                if (t[0].Is("set") && t[1].K == TK.Var) return $"\"{t[1].T.ToLowerInvariant()}\" := ({E(t, 3, t.Count)});";
                if (t[0].Is("select"))
                {
                    tr.AssignVars = new List<string>();
                    string q = tr.Dml(t);
                    var vars = tr.AssignVars;
                    tr.AssignVars = null;
                    return $"for \"@@r\" in {q} loop\n" + string.Concat(vars.Select((v, n) => $"\"{v}\" := \"@@r\".\"@@c{n}\"; ")) + "\nend loop;";
                }
                return tr.Dml(t) + ";";
        }
        return "";
    }

    // ---- result sets ----
    ResultSet Query(string sql, Dictionary<string, string> names)
    {
        var rs = new ResultSet();
        using var cmd = new NpgsqlCommand(sql, _pg);
        using var r = cmd.ExecuteReader();
        var schema = r.GetColumnSchema();
        int n = r.FieldCount;
        var pgTypes = new string[n];
        for (int i = 0; i < n; i++)
        {
            pgTypes[i] = System.Text.RegularExpressions.Regex.Replace(r.GetDataTypeName(i), @"\(.*?\)", "");
            string pgName = r.GetName(i);
            string name = pgName == "?column?" ? "" : names.TryGetValue(pgName, out var o) ? o : GlobalNames.TryGetValue(pgName, out var g) ? g : pgName;
            rs.Columns.Add(new Column { Name = name });
        }
        while (r.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++)
            {
                if (r.IsDBNull(i)) { row[i] = null; continue; }
                try { row[i] = r.GetValue(i); }
                catch (OverflowException) { row[i] = (decimal)r.GetDouble(i); }
                if (row[i] is DateOnly d) row[i] = d.ToDateTime(TimeOnly.MinValue);
                else if (row[i] is DateTimeOffset dto) row[i] = dto.LocalDateTime;
            }
            rs.Rows.Add(row);
        }
        for (int i = 0; i < n; i++)
        {
            var c = rs.Columns[i];
            var vals = rs.Rows.Select(row => row[i]).Where(v => v != null);
            switch (pgTypes[i])
            {
                case "integer": c.Type = ColType.Int; c.Size = 4; break;
                case "smallint": c.Type = ColType.Int; c.Size = 2; break;
                case "bigint":
                    c.Type = ColType.Int;
                    // A bigint column is reported as a 4-byte int whenever every returned value
                    // fits in int. SQL Server reports the declared bigint type whatever the values
                    // are.
                    c.Size = (byte)(vals.All(v => Convert.ToInt64(v) is >= int.MinValue and <= int.MaxValue) ? 4 : 8);
                    break;
                case "boolean": c.Type = ColType.Bit; break;
                case "numeric":
                    c.Type = ColType.Decimal;
                    // The scale is capped at 28, because a .NET decimal can hold no more. SQL
                    // Server decimal columns allow a scale of up to 38.
                    c.Scale = (byte)Math.Min(28, schema[i].NumericScale ?? vals.Select(v => (int)((decimal)v).Scale).DefaultIfEmpty(0).Max());
                    break;
                case "double precision": case "real": c.Type = ColType.Float; break;
                // The size is only a flag here, 0 for max and 1 otherwise, and it comes from the
                // values returned rather than from a declared length. For example, one 9000-byte
                // value turns the whole column into max.
                case "bytea": c.Type = ColType.VarBinary; c.Size = (byte)(vals.Any(v => ((byte[])v).Length > 8000) ? 0 : 1); break;
                default:
                    // PostgreSQL date and timestamp columns both come back as DateTime here, while
                    // SQL Server keeps date and datetime as distinct types.
                    if (pgTypes[i].StartsWith("timestamp") || pgTypes[i] == "date") { c.Type = ColType.DateTime; break; }
                    // Every other PostgreSQL type, such as uuid or time, is sent as nvarchar text
                    // formatted with the invariant culture, where SQL Server would return its own
                    // uniqueidentifier or time types.
                    c.Type = ColType.NVarChar;
                    for (int k = 0; k < rs.Rows.Count; k++) if (rs.Rows[k][i] is { } v && v is not string) rs.Rows[k][i] = Convert.ToString(v, CultureInfo.InvariantCulture);
                    c.Size = (byte)(vals.Any(v => ((string)v).Length > 4000) ? 0 : 1);
                    break;
            }
        }
        return rs;
    }
}
