// Part of the stand-in for SQL Server: the TDS 7.x wire protocol (PRELOGIN without encryption,
// LOGIN7, SQL batches, attention, reset-connection) and the token stream written back
// (LOGINACK, ENVCHANGE, ERROR/INFO, COLMETADATA, ROW, DONE); RPC requests for sp_executesql and
// sp_prepexec/sp_execute (how SqlClient sends parameterized commands), answered with DONEINPROC,
// RETURNSTATUS, RETURNVALUE for output parameters and DONEPROC.
using System.Buffers.Binary;
using System.Data.SqlTypes;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

/// <summary>One client connection: reads TDS messages, runs them through a Session, writes tokens.</summary>
sealed class TdsConnection : IResultSink
{
    const byte PktBatch = 1, PktRpc = 3, PktReply = 4, PktAttention = 6, PktTransMgr = 14, PktLogin7 = 16, PktPrelogin = 18;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    static int _nextSpid = 51;

    readonly NetworkStream _net;
    readonly Settings _settings;
    readonly MemoryStream _out = new();
    readonly int _spid = Interlocked.Increment(ref _nextSpid);
    int _packetSize = 4096;
    Session _session;
    bool _anyError;

    public TdsConnection(TcpClient client, Settings settings)
    {
        _net = client.GetStream();
        _settings = settings;
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, status, data) = ReadMessage();
                if (data == null) return;
                switch (type)
                {
                    case PktPrelogin: SendPrelogin(); break;
                    case PktLogin7: if (!Login(data)) return; break;
                    case PktBatch: Batch(data, (status & 0x18) != 0); break;
                    case PktAttention: Done(0xFD, 0x20, 0, 0); Flush(); break;
                    case PktRpc: Rpc(data, (status & 0x18) != 0); break;
                    case PktTransMgr:
                        if ((status & 0x18) != 0) _session?.Reset();
                        Error(new SqlError(40000, 16, "Transactions are not supported by the stand-in."));
                        Done(0xFD, 0x02, 0, 0); Flush(); break;
                    default: return;
                }
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine($"[{_spid}] connection error: {e}"); }
        finally { _session?.Dispose(); _net.Dispose(); }
    }

    // ---- packets ----
    (byte type, byte status, byte[] data) ReadMessage()
    {
        var body = new MemoryStream();
        var header = new byte[8];
        byte type = 0, firstStatus = 0;
        bool first = true;
        while (true)
        {
            if (!ReadExact(header, 8)) return (0, 0, null);
            int len = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
            var chunk = new byte[len - 8];
            if (!ReadExact(chunk, chunk.Length)) return (0, 0, null);
            if (first) { type = header[0]; firstStatus = header[1]; first = false; }
            body.Write(chunk);
            if ((header[1] & 1) != 0) return (type, firstStatus, body.ToArray());
        }
    }

    bool ReadExact(byte[] buf, int n)
    {
        int got = 0;
        while (got < n) { int r = _net.Read(buf, got, n - got); if (r <= 0) return false; got += r; }
        return true;
    }

    void Flush()
    {
        var data = _out.ToArray();
        _out.SetLength(0);
        int max = _packetSize - 8, pos = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - pos);
            var pkt = new byte[n + 8];
            pkt[0] = PktReply;
            pkt[1] = (byte)(pos + n >= data.Length ? 1 : 0);
            BinaryPrimitives.WriteUInt16BigEndian(pkt.AsSpan(2), (ushort)(n + 8));
            BinaryPrimitives.WriteUInt16BigEndian(pkt.AsSpan(4), (ushort)_spid);
            pkt[6] = id++;
            Array.Copy(data, pos, pkt, 8, n);
            _net.Write(pkt);
            pos += n;
        } while (pos < data.Length);
    }

    // ---- primitive writers ----
    void B(int v) => _out.WriteByte((byte)v);
    void U16(int v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(s, (ushort)v); _out.Write(s); }
    void U32(uint v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(s, v); _out.Write(s); }
    void U64(ulong v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteUInt64LittleEndian(s, v); _out.Write(s); }
    void Bytes(byte[] b) => _out.Write(b);
    void BVarChar(string s) { B(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    void USVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    // ---- PRELOGIN / LOGIN7 ----
    void SendPrelogin()
    {
        // options: VERSION(6 bytes), ENCRYPTION(1) = NOT_SUP, INSTOPT(1) = 0, THREADID(0), MARS(1) = 0
        var opts = new (byte id, byte[] val)[] { (0, new byte[] { 16, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, Array.Empty<byte>()), (4, new byte[] { 0 }) };
        int offset = opts.Length * 5 + 1;
        foreach (var (id, val) in opts)
        {
            B(id); B(offset >> 8); B(offset & 0xFF); B(val.Length >> 8); B(val.Length & 0xFF);
            offset += val.Length;
        }
        B(0xFF);
        foreach (var (_, val) in opts) Bytes(val);
        Flush();
    }

    bool Login(byte[] d)
    {
        string Field(int at, bool password = false)
        {
            int off = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at)), len = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at + 2));
            var raw = d.AsSpan(off, len * 2).ToArray();
            if (password) for (int i = 0; i < raw.Length; i++) { byte b = (byte)(raw[i] ^ 0xA5); raw[i] = (byte)((b << 4) | (b >> 4)); }
            return Encoding.Unicode.GetString(raw);
        }
        int requested = (int)BinaryPrimitives.ReadUInt32LittleEndian(d.AsSpan(8));
        string user = Field(40), password = Field(44, true), app = Field(48), database = Field(68);
        try
        {
            _session = Session.Open(_settings, user, password, database, app);
        }
        catch (SqlError e)
        {
            Console.WriteLine($"[{_spid}] login refused: {user} ({app}) db '{database}': {e.Message}");
            Error(e);
            Done(0xFD, 0x02, 0, 0);
            Flush();
            return false;
        }
        Console.WriteLine($"[{_spid}] login {user} ({app}) db {_session.Database}");
        EnvChange(1, _session.DatabaseDisplay, "master");
        Message(false, 5701, 0, $"Changed database context to '{_session.DatabaseDisplay}'.");
        B(0xE3); U16(3 + Collation.Length); B(7); B(Collation.Length); Bytes(Collation); B(0);
        EnvChange(2, "us_english", "");
        // LOGINACK: interface SQL_TSQL, TDS 7.4, program name and version
        const string prog = "SQL Server stand-in";
        B(0xAD); U16(1 + 4 + 1 + prog.Length * 2 + 4); B(1); B(0x74); B(0x00); B(0x00); B(0x04); BVarChar(prog); B(16); B(0); B(0x07); B(0xD0);
        _packetSize = requested is >= 512 and <= 32767 ? requested : 4096;
        EnvChange(4, _packetSize.ToString(), "4096");
        Done(0xFD, 0, 0, 0);
        Flush();
        return true;
    }

    // ---- batches ----
    void Batch(byte[] d, bool reset)
    {
        int pos = 0;
        if (d.Length >= 4)
        {
            uint total = BinaryPrimitives.ReadUInt32LittleEndian(d);
            if (total >= 4 && total <= d.Length && total < 4096) pos = (int)total; // ALL_HEADERS
        }
        string sql = Encoding.Unicode.GetString(d, pos, d.Length - pos);
        if (_session == null) return;
        if (reset)
        {
            _session.Reset();
            B(0xE3); U16(3); B(18); B(0); B(0);
        }
        _anyError = false;
        _pending = null;
        _session.Execute(sql, this);
        FinishBatch();
        Flush();
    }

    // ---- RPC: sp_executesql, sp_prepare/sp_prepexec/sp_execute/sp_unprepare ----
    static readonly Encoding Ansi = CodePagesEncodingProvider.Instance.GetEncoding(1252);
    readonly Dictionary<int, (string stmt, string decl)> _prepared = new();

    sealed class Reader(byte[] d, int pos)
    {
        public bool More => pos < d.Length;
        public byte Peek => d[pos];
        public byte[] Bytes(int n) { pos += n; return d.AsSpan(pos - n, n).ToArray(); }
        public byte U8() => d[pos++];
        public int U16() => BinaryPrimitives.ReadUInt16LittleEndian(Bytes(2));
        public uint U32() => BinaryPrimitives.ReadUInt32LittleEndian(Bytes(4));
        public ulong U64() => BinaryPrimitives.ReadUInt64LittleEndian(Bytes(8));
        public string Str(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
        public void End() => pos = d.Length;
    }

    void Rpc(byte[] d, bool reset)
    {
        if (_session == null) return;
        uint headers = d.Length >= 4 ? BinaryPrimitives.ReadUInt32LittleEndian(d) : 0;
        var r = new Reader(d, headers >= 4 && headers <= d.Length && headers < 4096 ? (int)headers : 0);
        if (reset) { _session.Reset(); B(0xE3); U16(3); B(18); B(0); B(0); }
        while (r.More)
        {
            _anyError = false;
            _pending = null;
            _doneToken = 0xFF;
            try
            {
                int len = r.U16();
                string proc = len == 0xFFFF ? r.U16().ToString() : r.Str(len);
                r.U16(); // option flags
                var args = new List<(string Name, object Value, bool Out)>();
                while (r.More && r.Peek is not (0xFF or 0x80 or 0xFE)) args.Add(Param(r));
                if (r.More && r.U8() == 0xFE) throw new SqlError(50000, 16, "RPC NoExec is not supported by the stand-in.");
                string S(int i) => i < args.Count ? args[i].Value as string : null;
                int handle = 0, first;
                string stmt, decl;
                switch (proc.Split('.')[^1].Trim('[', ']').ToLowerInvariant())
                {
                    case "10" or "sp_executesql": (stmt, decl, first) = (S(0), S(1), 2); break;
                    case "11" or "sp_prepare" or "13" or "sp_prepexec":
                        handle = _prepared.Count == 0 ? 1 : _prepared.Keys.Max() + 1;
                        _prepared[handle] = (S(2), S(1));
                        (stmt, decl, first) = (proc is "11" or "sp_prepare" ? null : S(2), S(1), 3);
                        break;
                    case "12" or "sp_execute":
                        if (args.Count == 0 || !_prepared.TryGetValue(Convert.ToInt32(args[0].Value), out var pr)) throw new SqlError(8179, 16, "Could not find prepared statement with handle.");
                        (stmt, decl, first) = (pr.stmt, pr.decl, 1);
                        break;
                    case "15" or "sp_unprepare":
                        if (args.Count > 0) _prepared.Remove(Convert.ToInt32(args[0].Value));
                        (stmt, decl, first) = (null, null, 0);
                        break;
                    default: throw new SqlError(2812, 16, $"Could not find stored procedure '{proc}'.");
                }
                var vals = args.Skip(first).ToList();
                var vars = stmt == null ? new() : _session.ExecuteSql(stmt, decl, vals.Select(a => (a.Name, a.Value)).ToList(), this);
                if (_pending is { } p) Done(p.token, p.status, p.cmd, p.count); // last DONEINPROC keeps DONE_MORE
                _pending = null;
                B(0x79); U32(_anyError ? unchecked((uint)-6) : 0); // RETURNSTATUS
                if (handle != 0) ReturnValue(0, args[0].Name, new Column { Type = ColType.Int, Size = 4 }, handle);
                for (int i = 0; i < vals.Count; i++)
                    if (vals[i].Out && vars.TryGetValue(vals[i].Name.ToLowerInvariant(), out var v)) ReturnValue(first + i, vals[i].Name, ColumnFor(v.Type), v.Value);
            }
            catch (SqlError e) { OnError(e); r.End(); }
            catch (Exception e) when (e is ArgumentException or IndexOutOfRangeException or InvalidCastException or FormatException or OverflowException)
            { OnError(new SqlError(8009, 16, "The incoming RPC request could not be read by the stand-in: " + e.Message)); r.End(); }
            _pending = null;
            Done(0xFE, (ushort)((r.More ? 1 : 0) | (_anyError ? 2 : 0)), 0xE0, 0);
        }
        _doneToken = 0xFD;
        Flush();
    }

    void ReturnValue(int ordinal, string name, Column c, object value)
    {
        B(0xAC); U16(ordinal); BVarChar(name); B(1); U32(0); U16(0x0001);
        TypeInfo(c);
        WriteValue(c, value);
    }

    static Column ColumnFor(SqlType ty) => ty.Pg switch
    {
        "int" or "smallint" or "bigint" => new Column { Type = ColType.Int, Size = (byte)ty.Len },
        "boolean" => new Column { Type = ColType.Bit },
        "real" or "double precision" => new Column { Type = ColType.Float },
        "bytea" => new Column { Type = ColType.VarBinary, Size = (byte)(ty.Len < 0 ? 0 : 1) },
        _ when ty.Pg.StartsWith("numeric") => new Column { Type = ColType.Decimal, Scale = (byte)ty.Scale },
        _ when ty.Pg.StartsWith("timestamp") => new Column { Type = ColType.DateTime },
        _ => new Column { Type = ColType.NVarChar, Size = (byte)(ty.Len < 0 ? 0 : 1) },
    };

    /// <summary>One RPC parameter: name, status (by-ref = output), TYPE_INFO and value, decoded to a .NET value (null for NULL).</summary>
    static (string Name, object Value, bool Out) Param(Reader r)
    {
        string name = r.Str(r.U8());
        bool output = (r.U8() & 1) != 0;
        byte t = r.U8(), prec = 0, scale = 0;
        int kind; // > 0: fixed length; -1/-2/-4: byte/ushort/long length prefix; -8: PLP
        switch (t)
        {
            case 0x1F: return (name, null, output);
            case 0x30 or 0x32: kind = 1; break;
            case 0x34: kind = 2; break;
            case 0x38 or 0x3B or 0x7A or 0x3A: kind = 4; break;
            case 0x7F or 0x3E or 0x3C or 0x3D: kind = 8; break;
            case 0x24 or 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x25 or 0x2D or 0x27 or 0x2F: r.U8(); kind = -1; break;
            case 0x6A or 0x6C: r.U8(); prec = r.U8(); scale = r.U8(); kind = -1; break;
            case 0x28: kind = -1; break;
            case 0x29 or 0x2A or 0x2B: scale = r.U8(); kind = -1; break;
            case 0xA5 or 0xAD: kind = r.U16() == 0xFFFF ? -8 : -2; break;
            case 0xA7 or 0xAF or 0xE7 or 0xEF: kind = r.U16() == 0xFFFF ? -8 : -2; r.Bytes(5); break;
            case 0x22 or 0x62: r.U32(); kind = -4; break;
            case 0x23 or 0x63: r.U32(); r.Bytes(5); kind = -4; break;
            case 0xF1: if (r.U8() != 0) { r.Str(r.U8()); r.Str(r.U8()); r.Str(r.U16()); } kind = -8; break;
            default: throw new SqlError(8016, 16, $"The incoming RPC parameter {name} has a data type (0x{t:X2}) not supported by the stand-in.");
        }
        byte[] v;
        if (kind > 0) v = r.Bytes(kind);
        else if (kind == -1) { int n = r.U8(); v = n == 0 ? null : r.Bytes(n); }
        else if (kind == -2) { int n = r.U16(); v = n == 0xFFFF ? null : r.Bytes(n); }
        else if (kind == -4) { uint n = r.U32(); v = n == uint.MaxValue || (t == 0x62 && n == 0) ? null : r.Bytes((int)n); }
        else if (r.U64() == ulong.MaxValue) v = null;
        else { var ms = new MemoryStream(); for (uint n; (n = r.U32()) != 0;) ms.Write(r.Bytes((int)n)); v = ms.ToArray(); }
        return (name, v == null ? null : Decode(t, prec, scale, v), output);
    }

    static object Decode(byte t, byte prec, byte scale, byte[] v)
    {
        ulong U(int a, int n) { ulong x = 0; for (int i = a + n - 1; i >= a; i--) x = x << 8 | v[i]; return x; }
        long S(int n) => n == 1 ? v[0] : (long)U(0, n) << (64 - 8 * n) >> (64 - 8 * n);
        var day0 = new DateTime(1900, 1, 1);
        switch (t)
        {
            case 0x30 or 0x34 or 0x38 or 0x7F or 0x26: return S(v.Length);
            case 0x32 or 0x68: return v[0] != 0;
            case 0x3B or 0x3E or 0x6D: return v.Length == 4 ? BitConverter.ToSingle(v) : BitConverter.ToDouble(v);
            case 0x3C or 0x7A or 0x6E: return (v.Length == 4 ? S(4) : (long)(U(0, 4) << 32 | U(4, 4))) / 10000m;
            case 0x3A or 0x3D or 0x6F:
                return v.Length == 4 ? day0.AddDays(U(0, 2)).AddMinutes(U(2, 2)) : day0.AddDays((int)U(0, 4)).AddMilliseconds(Math.Round(U(4, 4) * 10 / 3.0));
            case 0x6A or 0x6C:
                var sd = new SqlDecimal(prec, scale, v[0] == 1, Enumerable.Range(0, 4).Select(i => (int)U(1 + 4 * i, Math.Clamp(v.Length - 1 - 4 * i, 0, 4))).ToArray());
                try { return sd.Value; } catch (OverflowException) { return sd.ToString(); }
            case 0x28: return DateTime.MinValue.AddDays(U(0, 3));
            case 0x29 or 0x2A or 0x2B:
                int tl = v.Length - (t == 0x29 ? 0 : t == 0x2A ? 3 : 5);
                var time = TimeSpan.FromTicks((long)U(0, tl) * (long)Math.Pow(10, 7 - Math.Min(scale, (byte)7)));
                if (t == 0x29) return time.ToString("c");
                var dt = DateTime.MinValue.AddDays(U(tl, 3)) + time;
                return t == 0x2B ? dt.AddMinutes((short)U(tl + 3, 2)) : dt;
            case 0x24: return new Guid(v).ToString();
            case 0xE7 or 0xEF or 0x63 or 0xF1: return Encoding.Unicode.GetString(v);
            case 0xA7 or 0xAF or 0x23 or 0x27 or 0x2F: return Ansi.GetString(v);
            case 0x62: int pl = v[1]; return Decode(v[0], pl > 0 ? v[2] : (byte)0, pl > 1 ? v[3] : pl > 0 ? v[2] : (byte)0, v[(2 + pl)..]);
            default: return v; // binary, varbinary, image
        }
    }

    // Each statement's DONE is held back so that the last one can be sent as final.
    (ushort token, ushort status, ushort cmd, ulong count)? _pending;
    byte _doneToken = 0xFD; // DONEINPROC (0xFF) inside an RPC

    void FinishBatch()
    {
        if (_pending is { } p) Done(p.token, (ushort)(p.status & ~1), p.cmd, p.count);
        else Done(0xFD, (ushort)(_anyError ? 2 : 0), 0, 0);
        _pending = null;
    }

    void QueueDone(ushort status, ushort cmd, ulong count)
    {
        if (_pending is { } p) Done(p.token, p.status, p.cmd, p.count);
        _pending = (_doneToken, (ushort)(status | 1 | (_anyError ? 2 : 0)), cmd, count);
    }

    void Done(ushort token, ushort status, ushort cmd, ulong count) { B(token); U16(status); U16(cmd); U64(count); }

    void EnvChange(byte type, string newValue, string oldValue)
    {
        B(0xE3); U16(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2); B(type); BVarChar(newValue); BVarChar(oldValue);
    }

    void Message(bool error, int number, byte cls, string text)
    {
        string server = "STANDIN";
        B(error ? 0xAA : 0xAB);
        U16(4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length * 2 + 1 + 4);
        U32((uint)number); B(1); B(cls); USVarChar(text); BVarChar(server); BVarChar(""); U32(1);
    }

    void Error(SqlError e) { _anyError = true; Message(true, e.Number, e.Class, e.Message); }

    // ---- IResultSink ----
    public void OnError(SqlError e)
    {
        if (_pending is { } p) { Done(p.token, p.status, p.cmd, p.count); _pending = null; }
        Error(e);
    }

    public void OnInfo(string text) => Message(false, 0, 0, text);

    public void OnDatabaseChanged(string oldDb, string newDb)
    {
        EnvChange(1, newDb, oldDb);
        Message(false, 5701, 0, $"Changed database context to '{newDb}'.");
    }

    public void OnDone(long? rowCount) => QueueDone((ushort)(rowCount.HasValue ? 0x10 : 0), rowCount.HasValue ? (ushort)0xC3 : (ushort)0, (ulong)(rowCount ?? 0));

    public void OnResultSet(ResultSet rs)
    {
        if (_pending is { } p) { Done(p.token, p.status, p.cmd, p.count); _pending = null; }
        B(0x81); U16(rs.Columns.Count);
        foreach (var c in rs.Columns)
        {
            U32(0); U16(0x0009); // user type, flags: nullable | updateable-unknown
            TypeInfo(c);
            BVarChar(c.Name);
        }
        foreach (var row in rs.Rows)
        {
            B(0xD1);
            for (int i = 0; i < row.Length; i++) WriteValue(rs.Columns[i], row[i]);
        }
        QueueDone(0x10, 0xC1, (ulong)rs.Rows.Count);
    }

    void TypeInfo(Column c)
    {
        switch (c.Type)
        {
            case ColType.Int: B(0x26); B(c.Size); break;
            case ColType.Bit: B(0x68); B(1); break;
            case ColType.Decimal: B(0x6A); B(17); B(38); B(c.Scale); break;
            case ColType.Float: B(0x6D); B(8); break;
            case ColType.DateTime: B(0x6F); B(8); break;
            case ColType.NVarChar: B(0xE7); U16(c.Size == 0 ? 0xFFFF : 8000); Bytes(Collation); break;
            case ColType.VarBinary: B(0xA5); U16(c.Size == 0 ? 0xFFFF : 8000); break;
        }
    }

    void WriteValue(Column c, object v)
    {
        bool isNull = v == null || v is DBNull;
        switch (c.Type)
        {
            case ColType.Int:
                if (isNull) { B(0); break; }
                long l = Convert.ToInt64(v);
                B(c.Size);
                if (c.Size == 1) B((byte)l); else if (c.Size == 2) U16((ushort)(short)l); else if (c.Size == 4) U32((uint)(int)l); else U64((ulong)l);
                break;
            case ColType.Bit:
                if (isNull) B(0); else { B(1); B((bool)v ? 1 : 0); }
                break;
            case ColType.Decimal:
                if (isNull) { B(0); break; }
                var sd = SqlDecimal.ConvertToPrecScale(new SqlDecimal(Convert.ToDecimal(v, System.Globalization.CultureInfo.InvariantCulture)), 38, c.Scale);
                B(17); B(sd.IsPositive ? 1 : 0);
                foreach (int part in sd.Data) U32((uint)part);
                break;
            case ColType.Float:
                if (isNull) B(0); else { B(8); U64((ulong)BitConverter.DoubleToInt64Bits(Convert.ToDouble(v))); }
                break;
            case ColType.DateTime:
                if (isNull) { B(0); break; }
                var dt = (DateTime)v;
                var days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                var ticks = (uint)Math.Round((dt - dt.Date).Ticks / (TimeSpan.TicksPerMillisecond * 10 / 3.0));
                B(8); U32((uint)days); U32(ticks);
                break;
            case ColType.NVarChar:
            case ColType.VarBinary:
                byte[] bytes = isNull ? null : c.Type == ColType.NVarChar ? Encoding.Unicode.GetBytes(v.ToString()) : (byte[])v;
                if (c.Size != 0) { if (bytes == null) U16(0xFFFF); else { U16(bytes.Length); Bytes(bytes); } break; }
                // PLP (max types)
                if (bytes == null) { U64(ulong.MaxValue); break; }
                U64((ulong)bytes.Length);
                if (bytes.Length > 0) { U32((uint)bytes.Length); Bytes(bytes); }
                U32(0);
                break;
        }
    }
}
