// Stand-in for Microsoft SQL Server, which can't be had here. It listens on 127.0.0.1, speaks
// the part of TDS that Mono's System.Data.SqlClient uses (PRELOGIN without encryption, LOGIN7,
// SQL batches, sp_executesql RPCs, result sets, DONE tokens, ERROR) and hands the SQL, rewritten
// from T-SQL where PaintingPC needs it (TSql.cs), to one SQLite file that holds every catalog.
//
// Usage: SqlServer [--port 14330] [--db paintingpc.db] [script.sql ...]
// The scripts run only when the database file is new.
using System.Net;
using System.Net.Sockets;
using System.Text;
using SqlServerStandIn;

// Each accepted socket gets its own background thread, but all threads share one Engine, so
// requests from different connections never run at the same time.
int port = 14330;
string dbFile = "paintingpc.db";
var scripts = new List<string>();
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--port") port = int.Parse(args[++i]);
    else if (args[i] == "--db") dbFile = args[++i];
    else scripts.Add(args[i]);
}

bool isNew = !File.Exists(dbFile);
var engine = new Engine(dbFile);
if (isNew)
    foreach (string script in scripts) engine.RunScript(File.ReadAllText(script));

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{port}, database {dbFile}");
while (true)
{
    var client = listener.AcceptTcpClient();
    client.NoDelay = true;
    new Thread(() => new TdsSession(client, engine).Run()) { IsBackground = true }.Start();
}

/// <summary>One client connection.</summary>
class TdsSession(TcpClient client, Engine engine)
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly Encoding Cp1252 = CodePagesEncodingProvider.Instance.GetEncoding(1252);
    readonly NetworkStream _stream = client.GetStream();

    public void Run()
    {
        try
        {
            while (ReadMessage(out byte type, out byte[] data))
            {
                var w = new TdsWriter();
                switch (type)
                {
                    case 0x12: Prelogin(w); break;
                    case 0x10: Login(w); break;
                    case 0x01: Batch(w, data); break;
                    case 0x03: Rpc(w, data); break;
                    case 0x06: w.Done(0xFD, 0x20, 0, 0); break;
                    default: w.Done(0xFD, 0, 0, 0); break;
                }
                Send(w.ToArray());
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        finally { client.Close(); }
    }

    bool ReadMessage(out byte type, out byte[] data)
    {
        var body = new MemoryStream();
        type = 0;
        var header = new byte[8];
        while (true)
        {
            if (!ReadExactly(header)) { data = null; return false; }
            type = header[0];
            var part = new byte[((header[2] << 8) | header[3]) - 8];
            if (!ReadExactly(part)) { data = null; return false; }
            body.Write(part);
            if ((header[1] & 0x01) != 0) break;
        }
        data = body.ToArray();
        return true;
    }

    bool ReadExactly(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = _stream.Read(buffer, read, buffer.Length - read);
            if (n <= 0) return false;
            read += n;
        }
        return true;
    }

    void Send(byte[] message)
    {
        const int max = 4096 - 8;
        var packets = new MemoryStream();
        byte packet = 1;
        int offset = 0;
        do
        {
            int len = Math.Min(max, message.Length - offset);
            bool last = offset + len >= message.Length;
            packets.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((len + 8) >> 8), (byte)(len + 8), 0, 0, packet++, 0 });
            packets.Write(message, offset, len);
            offset += len;
        } while (offset < message.Length);
        _stream.Write(packets.ToArray());
    }

    static void Prelogin(TdsWriter w)
    {
        // option table: VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID, MARS; then the data
        byte[][] options = { new byte[] { 0x0F, 0x00, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[0], new byte[] { 0x00 } };
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            w.Byte((byte)i);
            w.Byte((byte)(offset >> 8)); w.Byte((byte)offset);
            w.Byte((byte)(options[i].Length >> 8)); w.Byte((byte)options[i].Length);
            offset += options[i].Length;
        }
        w.Byte(0xFF);
        foreach (var o in options) w.Bytes(o);
    }

    /// <summary>
    /// The LOGIN7 data is never read: any user name and password are accepted and PaintingPC is
    /// always reported as the database, unlike SQL Server, which checks the credentials and opens
    /// the requested catalog.
    /// </summary>
    static void Login(TdsWriter w)
    {
        // ENVCHANGE database
        w.Byte(0xE3); w.UShort((ushort)(1 + 1 + 2 * "PaintingPC".Length + 1 + 2 * "master".Length));
        w.Byte(1); w.BVarChar("PaintingPC"); w.BVarChar("master");
        // ENVCHANGE collation (mandatory for Mono's client)
        w.Byte(0xE3); w.UShort(8); w.Byte(7); w.Byte(5); w.Bytes(Collation); w.Byte(0);
        // LOGINACK
        const string program = "Microsoft SQL Server";
        w.Byte(0xAD); w.UShort((ushort)(1 + 4 + 1 + 2 * program.Length + 4));
        w.Byte(1); w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); w.BVarChar(program); w.Bytes(new byte[] { 0x0F, 0x00, 0x07, 0xD0 });
        w.Done(0xFD, 0, 0, 0);
    }

    void Batch(TdsWriter w, byte[] data)
    {
        int headers = BitConverter.ToInt32(data, 0);
        string sql = Encoding.Unicode.GetString(data, headers, data.Length - headers);
        var results = engine.Execute(sql, new Dictionary<string, object>());
        for (int i = 0; i < results.Count; i++)
        {
            var r = results[i];
            if (r.Error != null)
            {
                w.Error(r.Error);
                w.Done(0xFD, 0x02, 0, 0);
                return;
            }
            WriteResult(w, r);
            ushort status = (ushort)((r.Command != 0 ? 0x10 : 0) | (i < results.Count - 1 ? 0x01 : 0));
            w.Done(0xFD, status, r.Command, r.Count);
        }
        if (results.Count == 0) w.Done(0xFD, 0, 0, 0);
    }

    void Rpc(TdsWriter w, byte[] data)
    {
        string error = null;
        var results = new List<StatementResult>();
        try
        {
            var r = new TdsReader(data, BitConverter.ToInt32(data, 0));
            ushort nameLength = r.UShort();
            if (nameLength != 0xFFFF || r.UShort() != 10) throw new NotSupportedException("only sp_executesql is served");
            r.UShort(); // option flags
            var values = new List<KeyValuePair<string, object>>();
            while (!r.End) values.Add(ReadParameter(r));
            var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // The second sp_executesql argument, the declaration list, is skipped, so values keep
            // the type they arrived with instead of being converted to the declared types as SQL
            // Server does.
            foreach (var p in values.Skip(2)) parameters[p.Key] = p.Value;
            results = engine.Execute((string)values[0].Value, parameters);
        }
        catch (Exception ex) { error = ex.Message; }
        foreach (var r in results)
        {
            if (r.Error != null) { error = r.Error; break; }
            WriteResult(w, r);
            w.Done(0xFF, (ushort)(0x01 | (r.Command != 0 ? 0x10 : 0)), r.Command, r.Count);
        }
        if (error != null)
        {
            w.Error(error);
            w.Done(0xFF, 0x03, 0, 0);
        }
        w.Byte(0x79); w.Int(0);
        w.Done(0xFE, (ushort)(error != null ? 0x02 : 0), 0xE0, 0);
    }

    static KeyValuePair<string, object> ReadParameter(TdsReader r)
    {
        string name = r.BVarChar();
        byte status = r.Byte();
        if ((status & 0x02) != 0) throw new InvalidOperationException("参数 " + name + " 未提供值 (8178)");
        byte type = r.Byte();
        switch (type)
        {
            case 0xE7: case 0xA7: case 0xEF: case 0xAF:
            {
                ushort max = r.UShort();
                r.Bytes(5);
                byte[] bytes = max == 0xFFFF ? r.Plp() : r.UShortBytes();
                if (bytes == null) return new(name, null);
                bool unicode = type == 0xE7 || type == 0xEF;
                return new(name, unicode ? Encoding.Unicode.GetString(bytes) : Cp1252.GetString(bytes));
            }
            case 0x26:
            {
                r.Byte();
                byte len = r.Byte();
                byte[] b = r.Bytes(len);
                return new(name, len switch { 0 => null, 1 => (long)b[0], 2 => (long)BitConverter.ToInt16(b), 4 => (long)BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) });
            }
            case 0x6D:
            {
                r.Byte();
                byte len = r.Byte();
                byte[] b = r.Bytes(len);
                return new(name, len switch { 0 => null, 4 => (double)BitConverter.ToSingle(b), _ => BitConverter.ToDouble(b) });
            }
            case 0x68:
            {
                r.Byte();
                byte len = r.Byte();
                byte[] b = r.Bytes(len);
                return new(name, len == 0 ? null : (long)b[0]);
            }
            default:
                throw new NotSupportedException($"parameter type 0x{type:X2} is not served");
        }
    }

    /// <summary>COLMETADATA and ROWs: whole numbers as bigint, other numbers as float, the rest as nvarchar.</summary>
    static void WriteResult(TdsWriter w, StatementResult r)
    {
        if (r.Columns == null) return;
        int n = r.Columns.Count;
        var kinds = new byte[n];
        for (int c = 0; c < n; c++)
        {
            var values = r.Rows.Select(row => row[c]).Where(v => v != null && v is not DBNull).ToList();
            // Each column's type comes from the values in this result, not from the table: a
            // column with only nulls or mixed kinds goes out as nvarchar, so the same column can
            // come back as bigint in one call and nvarchar in another, unlike SQL Server, which
            // sends the declared type.
            kinds[c] = values.Count == 0 ? (byte)0xE7
                : values.All(v => v is long) ? (byte)0x26
                : values.All(v => v is long || v is double) ? (byte)0x6D : (byte)0xE7;
        }
        w.Byte(0x81); w.UShort((ushort)n);
        for (int c = 0; c < n; c++)
        {
            w.Int(0); w.UShort(0x0001);
            w.Byte(kinds[c]);
            if (kinds[c] == 0xE7) { w.UShort(8000); w.Bytes(Collation); }
            else w.Byte(8);
            w.BVarChar(r.Columns[c]);
        }
        foreach (var row in r.Rows)
        {
            w.Byte(0xD1);
            for (int c = 0; c < n; c++)
            {
                object v = row[c];
                bool isNull = v == null || v is DBNull;
                if (kinds[c] == 0x26) { if (isNull) w.Byte(0); else { w.Byte(8); w.Bytes(BitConverter.GetBytes((long)v)); } }
                else if (kinds[c] == 0x6D) { if (isNull) w.Byte(0); else { w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); } }
                else if (isNull) w.UShort(0xFFFF);
                else
                {
                    // Binary values become hex text, and strings are cut at 32000 characters,
                    // whereas SQL Server returns binary columns as binary data.
                    string text = v is byte[] b ? Convert.ToHexString(b) : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                    if (text.Length > 32000) text = text.Substring(0, 32000);
                    w.UShort((ushort)(text.Length * 2)); w.Bytes(Encoding.Unicode.GetBytes(text));
                }
            }
        }
    }
}

class TdsWriter
{
    readonly MemoryStream _m = new();
    public void Byte(byte b) => _m.WriteByte(b);
    public void Bytes(byte[] b) => _m.Write(b);
    public void UShort(ushort v) => Bytes(BitConverter.GetBytes(v));
    public void Int(int v) => Bytes(BitConverter.GetBytes(v));
    public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public byte[] ToArray() => _m.ToArray();

    public void Done(byte token, ushort status, ushort command, long count)
    {
        Byte(token); UShort(status); UShort(command); Bytes(BitConverter.GetBytes(count));
    }

    public void Error(string message)
    {
        if (message.Length > 2000) message = message.Substring(0, 2000);
        const string server = "SqlServerStandIn";
        Byte(0xAA);
        UShort((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 4));
        // Every error carries number 50000, state 1 and class 16 whatever its cause, unlike SQL
        // Server, which reports the real error number and severity.
        Int(50000); Byte(1); Byte(16);
        UShort((ushort)message.Length); Bytes(Encoding.Unicode.GetBytes(message));
        BVarChar(server); BVarChar("");
        Int(1);
    }
}

class TdsReader(byte[] data, int position)
{
    int _pos = position;
    public bool End => _pos >= data.Length;
    public byte Byte() => data[_pos++];
    public ushort UShort() { ushort v = BitConverter.ToUInt16(data, _pos); _pos += 2; return v; }
    public byte[] Bytes(int n) { var b = data.AsSpan(_pos, n).ToArray(); _pos += n; return b; }
    public string BVarChar() => Encoding.Unicode.GetString(Bytes(Byte() * 2));

    public byte[] UShortBytes()
    {
        ushort len = UShort();
        return len == 0xFFFF ? null : Bytes(len);
    }

    public byte[] Plp()
    {
        ulong total = BitConverter.ToUInt64(data, _pos); _pos += 8;
        if (total == ulong.MaxValue) return null;
        var m = new MemoryStream();
        while (true)
        {
            int chunk = BitConverter.ToInt32(data, _pos); _pos += 4;
            if (chunk == 0) break;
            m.Write(Bytes(chunk));
        }
        return m.ToArray();
    }
}
