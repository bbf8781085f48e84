// Part of the stand-in for SQL Server: the TDS 7.x wire protocol (PRELOGIN without encryption,
// LOGIN7, SQL batches, attention, reset-connection) and the token stream written back
// (LOGINACK, ENVCHANGE, ERROR/INFO, COLMETADATA, ROW, DONE).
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
                    case PktRpc:
                    case PktTransMgr:
                        if ((status & 0x18) != 0) _session?.Reset();
                        Error(new SqlError(40000, 16, type == PktRpc ? "RPC requests are not supported by the stand-in." : "Transactions are not supported by the stand-in."));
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
        const string prog = "Microsoft SQL Server";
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

    // Each statement's DONE is held back so that the last one can be sent as final.
    (ushort token, ushort status, ushort cmd, ulong count)? _pending;

    void FinishBatch()
    {
        if (_pending is { } p) Done(p.token, (ushort)(p.status & ~1), p.cmd, p.count);
        else Done(0xFD, (ushort)(_anyError ? 2 : 0), 0, 0);
        _pending = null;
    }

    void QueueDone(ushort status, ushort cmd, ulong count)
    {
        if (_pending is { } p) Done(p.token, p.status, p.cmd, p.count);
        _pending = (0xFD, (ushort)(status | 1 | (_anyError ? 2 : 0)), cmd, count);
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
            BVarChar(c.Name);
        }
        foreach (var row in rs.Rows)
        {
            B(0xD1);
            for (int i = 0; i < row.Length; i++) WriteValue(rs.Columns[i], row[i]);
        }
        QueueDone(0x10, 0xC1, (ulong)rs.Rows.Count);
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
                var sd = SqlDecimal.ConvertToPrecScale(new SqlDecimal((decimal)v), 38, c.Scale);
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
