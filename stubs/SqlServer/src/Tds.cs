// Stand-in for SQL Server, for this project's tests and runs: TDS packet framing, tokens and type encodings (MS-TDS 7.4).
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;

namespace QxSqlServer;

/// <summary>A SQL Server data type as the client sees it (name, length in characters or bytes; -1 = max).</summary>
public sealed class SqlType
{
    public string Name; public int Len; public byte Prec, Scale;
    public SqlType(string name, int len = 0, byte prec = 0, byte scale = 0) { Name = name; Len = len; Prec = prec; Scale = scale; }
    public bool IsString => Name is "varchar" or "char" or "nvarchar" or "nchar" or "text" or "ntext";
    public bool IsUnicode => Name is "nvarchar" or "nchar" or "ntext";
    public bool IsFixedChar => Name is "char" or "nchar";
    public bool IsNumeric => Name is "tinyint" or "smallint" or "int" or "bigint" or "real" or "float" or "money" or "smallmoney" or "decimal" or "numeric" or "bit";
    public override string ToString() => Name switch
    {
        "varchar" or "char" or "nvarchar" or "nchar" or "varbinary" or "binary" => $"{Name}({(Len < 0 ? "max" : Len.ToString())})",
        "decimal" or "numeric" => $"{Name}({Prec},{Scale})",
        _ => Name
    };
    public static readonly SqlType Int = new("int"), BigInt = new("bigint"), SmallInt = new("smallint"), TinyInt = new("tinyint"),
        Bit = new("bit"), Float = new("float"), Real = new("real"), DateTime = new("datetime"), VarcharMax = new("varchar", -1),
        NVarchar128 = new("nvarchar", 128), Money = new("money");

    /// <summary>Parses "varchar(20)", "decimal(10,2)", "int" etc.</summary>
    public static SqlType Parse(string s)
    {
        s = s.Trim().ToLowerInvariant();
        string name = s, args = null;
        int p = s.IndexOf('(');
        if (p >= 0) { name = s[..p].Trim(); args = s[(p + 1)..].TrimEnd(')', ' '); }
        name = Normalize(name);
        var t = new SqlType(name);
        string[] a = args?.Split(',') ?? Array.Empty<string>();
        switch (name)
        {
            case "varchar": case "char": case "nvarchar": case "nchar": case "varbinary": case "binary":
                // A varchar, nvarchar, varbinary or binary written without a length gets 30
                // characters here in every context, and char, nchar or binary gets 1; SQL Server
                // gives 30 only inside CAST and CONVERT and gives 1 in column and variable
                // declarations.
                t.Len = a.Length == 0 ? (name is "char" or "nchar" or "binary" ? 1 : 30) : a[0].Trim() == "max" ? -1 : int.Parse(a[0]);
                break;
            case "text": case "ntext": case "image": t.Len = -1; break;
            case "decimal": case "numeric":
                t.Prec = (byte)(a.Length > 0 ? int.Parse(a[0]) : 18); t.Scale = (byte)(a.Length > 1 ? int.Parse(a[1]) : 0); break;
            case "float":
                if (a.Length > 0 && int.Parse(a[0]) <= 24) t.Name = "real"; break;
            case "datetime2": case "time": t.Scale = (byte)(a.Length > 0 ? int.Parse(a[0]) : 7); break;
        }
        return t;
    }
    public static string Normalize(string name) => name switch
    {
        "integer" => "int", "dec" => "decimal", "character" => "char", "sysname" => "nvarchar", "double" => "float",
        "rowversion" => "timestamp", _ => name
    };
}

/// <summary>A TDS message read from the client.</summary>
public sealed class TdsMessage { public byte Type; public byte Status; public byte[] Data; public bool Reset => (Status & 0x08) != 0; }

public static class Tds
{
    public const byte SqlBatch = 1, Rpc = 3, TabularResult = 4, Attention = 6, BulkLoad = 7, TransMgr = 14, Login7 = 16, PreLogin = 18;
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    public const string CollationName = "SQL_Latin1_General_CP1_CI_AS";
    public static readonly Encoding Ansi;
    static Tds() { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); Ansi = Encoding.GetEncoding(1252); }

    public static async Task<TdsMessage> ReadMessage(Stream s, CancellationToken ct = default)
    {
        var hdr = new byte[8];
        var ms = new MemoryStream();
        TdsMessage m = null;
        while (true)
        {
            if (!await ReadExact(s, hdr, 8, ct)) return null;
            int len = BinaryPrimitives.ReadUInt16BigEndian(hdr.AsSpan(2));
            var body = new byte[len - 8];
            if (!await ReadExact(s, body, body.Length, ct)) return null;
            m ??= new TdsMessage { Type = hdr[0], Status = hdr[1] };
            ms.Write(body);
            if ((hdr[1] & 0x01) != 0) break;
        }
        m.Data = ms.ToArray();
        return m;
    }

    static async Task<bool> ReadExact(Stream s, byte[] buf, int n, CancellationToken ct)
    {
        int off = 0;
        while (off < n)
        {
            int r = await s.ReadAsync(buf.AsMemory(off, n - off), ct);
            if (r <= 0) return false;
            off += r;
        }
        return true;
    }
}

/// <summary>Writes a server response as TDS packets of the negotiated size.</summary>
public sealed class TdsWriter
{
    readonly Stream _s; readonly object _lock = new();
    static readonly bool Dump = Environment.GetEnvironmentVariable("QX_SQLDUMP") == "1";
    byte[] _buf; int _pos = 8; byte _packetId = 1;
    public int PacketSize { get => _buf.Length; set { Flush(false); _buf = new byte[value]; } }
    public TdsWriter(Stream s, int packetSize = 4096) { _s = s; _buf = new byte[packetSize]; }

    void Flush(bool eom)
    {
        if (_pos == 8 && !eom) return;
        _buf[0] = Tds.TabularResult; _buf[1] = (byte)(eom ? 1 : 0);
        BinaryPrimitives.WriteUInt16BigEndian(_buf.AsSpan(2), (ushort)_pos);
        // Bytes 4 and 5 of the header hold the session id, and this stub sends the same fixed id
        // in every packet of every connection, whereas SQL Server puts the connection's own
        // session id there.
        _buf[4] = 0; _buf[5] = 0x33; _buf[6] = _packetId++; _buf[7] = 0;
        if (Dump) Console.Error.WriteLine("OUT " + Convert.ToHexString(_buf, 0, _pos));
        lock (_lock) _s.Write(_buf, 0, _pos);
        _pos = 8;
    }
    public void EndMessage() { Flush(true); _s.Flush(); _packetId = 1; }

    public void Byte(byte b) { if (_pos == _buf.Length) Flush(false); _buf[_pos++] = b; }
    public void Bytes(ReadOnlySpan<byte> b)
    {
        while (b.Length > 0)
        {
            if (_pos == _buf.Length) Flush(false);
            int n = Math.Min(b.Length, _buf.Length - _pos);
            b[..n].CopyTo(_buf.AsSpan(_pos)); _pos += n; b = b[n..];
        }
    }
    public void UShort(int v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)v); Bytes(b); }
    public void Int(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); Bytes(b); }
    public void UInt(uint v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(b, v); Bytes(b); }
    public void Long(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); Bytes(b); }
    public void BVarChar(string s) { s ??= ""; Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { s ??= ""; UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    // ---- tokens ----
    public void Done(byte token, int status, int curCmd, long count) { Byte(token); UShort(status); UShort(curCmd); Long(count); }
    public const int DoneMore = 0x1, DoneError = 0x2, DoneInXact = 0x4, DoneCount = 0x10, DoneAttn = 0x20, DoneSrvError = 0x100;
    public const byte TokDone = 0xFD, TokDoneProc = 0xFE, TokDoneInProc = 0xFF;

    public void Message(bool error, int number, byte state, byte cls, string text, string proc = "", int line = 1)
    {
        // Every INFO and ERROR token names the server QXSQL, whereas SQL Server reports its own
        // server name in this field.
        var t = Encoding.Unicode.GetBytes(text ?? ""); var srv = Encoding.Unicode.GetBytes("QXSQL"); var p = Encoding.Unicode.GetBytes(proc ?? "");
        Byte(error ? (byte)0xAA : (byte)0xAB);
        UShort(4 + 1 + 1 + 2 + t.Length + 1 + srv.Length + 1 + p.Length + 4);
        Int(number); Byte(state); Byte(cls);
        UShort(t.Length / 2); Bytes(t);
        Byte((byte)(srv.Length / 2)); Bytes(srv);
        Byte((byte)(p.Length / 2)); Bytes(p);
        Int(line);
    }

    public void EnvChange(byte type, string newV, string oldV)
    {
        var n = Encoding.Unicode.GetBytes(newV); var o = Encoding.Unicode.GetBytes(oldV);
        Byte(0xE3); UShort(1 + 1 + n.Length + 1 + o.Length); Byte(type);
        Byte((byte)(n.Length / 2)); Bytes(n); Byte((byte)(o.Length / 2)); Bytes(o);
    }
    public void EnvChangeBytes(byte type, byte[] newV, byte[] oldV)
    {
        Byte(0xE3); UShort(1 + 1 + newV.Length + 1 + oldV.Length); Byte(type);
        Byte((byte)newV.Length); Bytes(newV); Byte((byte)oldV.Length); Bytes(oldV);
    }

    public void LoginAck()
    {
        var prog = Encoding.Unicode.GetBytes("Microsoft SQL Server");
        Byte(0xAD); UShort(1 + 4 + 1 + prog.Length + 4);
        Byte(1); Byte(0x74); Byte(0); Byte(0); Byte(4);
        Byte((byte)(prog.Length / 2)); Bytes(prog);
        Byte(13); Byte(0); Byte(0x10); Byte(0x00); // 13.0.4096
    }

    public void ReturnStatus(int v) { Byte(0x79); Int(v); }

    public void ReturnValue(int ordinal, string name, SqlType t, object v)
    {
        Byte(0xAC); UShort(ordinal); BVarChar(name); Byte(0x01); UInt(0); UShort(0);
        TypeInfo(t); Value(t, v);
    }

    /// <summary>Result column description.</summary>
    public sealed class Column { public string Name; public SqlType Type; public bool Nullable = true, Identity, Key, Updatable; public int TableNum; public string BaseName; public bool Expression; }

    public void ColMetadata(IList<Column> cols)
    {
        Byte(0x81); UShort(cols.Count);
        foreach (var c in cols)
        {
            UInt(0);
            int flags = 0x1 | /* always nullable: the client reads NOT NULL columns as fixed-length types */ (c.Updatable ? 0x8 : 0) | (c.Identity ? 0x10 : 0) | (c.Key ? 0x4000 : 0);
            UShort(flags);
            TypeInfo(c.Type);
            BVarChar(c.Name);
        }
    }
    public void NoMetadata() { Byte(0x81); UShort(0xFFFF); }

    public void TabName(IList<string> tables)
    {
        var parts = tables.Select(t => Encoding.Unicode.GetBytes(t)).ToList();
        Byte(0xA4); UShort(parts.Sum(p => 1 + 2 + p.Length));
        foreach (var p in parts) { Byte(1); UShort(p.Length / 2); Bytes(p); }
    }
    public void ColInfo(IList<Column> cols)
    {
        int len = 0;
        foreach (var c in cols) len += 3 + (c.BaseName != null && c.BaseName != c.Name ? 1 + 2 * c.BaseName.Length : 0);
        Byte(0xA5); UShort(len);
        for (int i = 0; i < cols.Count; i++)
        {
            var c = cols[i]; bool diff = c.BaseName != null && c.BaseName != c.Name;
            Byte((byte)(i + 1)); Byte((byte)c.TableNum);
            Byte((byte)((c.Expression ? 0x04 : 0) | (c.Key ? 0x08 : 0) | (diff ? 0x20 : 0)));
            if (diff) BVarChar(c.BaseName);
        }
    }

    public void TypeInfo(SqlType t)
    {
        switch (t.Name)
        {
            case "tinyint": Byte(0x26); Byte(1); break;
            case "smallint": Byte(0x26); Byte(2); break;
            case "int": Byte(0x26); Byte(4); break;
            case "bigint": Byte(0x26); Byte(8); break;
            case "bit": Byte(0x68); Byte(1); break;
            case "real": Byte(0x6D); Byte(4); break;
            case "float": Byte(0x6D); Byte(8); break;
            case "money": Byte(0x6E); Byte(8); break;
            case "smallmoney": Byte(0x6E); Byte(4); break;
            case "decimal": Byte(0x6A); Byte(17); Byte(t.Prec); Byte(t.Scale); break;
            case "numeric": Byte(0x6C); Byte(17); Byte(t.Prec); Byte(t.Scale); break;
            case "datetime": Byte(0x6F); Byte(8); break;
            case "smalldatetime": Byte(0x6F); Byte(4); break;
            case "date": Byte(0x28); break;
            case "datetime2": Byte(0x2A); Byte(t.Scale); break;
            case "uniqueidentifier": Byte(0x24); Byte(16); break;
            case "varbinary": case "image": case "timestamp": Byte(0xA5); UShort(t.Len < 0 || t.Len > 8000 ? 0xFFFF : t.Len); break;
            case "binary": Byte(0xAD); UShort(t.Len); break;
            case "char": Byte(0xAF); UShort(t.Len); Bytes(Tds.Collation); break;
            case "nchar": Byte(0xEF); UShort(t.Len * 2); Bytes(Tds.Collation); break;
            case "nvarchar": case "ntext": Byte(0xE7); UShort(t.Len < 0 || t.Len > 4000 ? 0xFFFF : t.Len * 2); Bytes(Tds.Collation); break;
            default: Byte(0xA7); UShort(t.Len < 0 || t.Len > 8000 ? 0xFFFF : t.Len); Bytes(Tds.Collation); break; // varchar, text
        }
    }

    static bool IsPlp(SqlType t) => t.Name switch
    {
        "varbinary" or "image" or "timestamp" => t.Len < 0 || t.Len > 8000,
        "nvarchar" or "ntext" => t.Len < 0 || t.Len > 4000,
        "varchar" or "text" => t.Len < 0 || t.Len > 8000,
        _ => false
    };

    static readonly DateTime Base1900 = new(1900, 1, 1);

    public void Value(SqlType t, object v)
    {
        if (v is DBNull) v = null;
        switch (t.Name)
        {
            case "tinyint": if (v == null) Byte(0); else { Byte(1); Byte(Convert.ToByte(v)); } break;
            case "smallint": if (v == null) Byte(0); else { Byte(2); UShort((ushort)Convert.ToInt16(v)); } break;
            case "int": if (v == null) Byte(0); else { Byte(4); Int(Convert.ToInt32(v)); } break;
            case "bigint": if (v == null) Byte(0); else { Byte(8); Long(Convert.ToInt64(v)); } break;
            case "bit": if (v == null) Byte(0); else { Byte(1); Byte(ToBool(v) ? (byte)1 : (byte)0); } break;
            case "real": if (v == null) Byte(0); else { Byte(4); Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteSingleLittleEndian(b, Convert.ToSingle(v)); Bytes(b); } break;
            case "float": if (v == null) Byte(0); else { Byte(8); Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteDoubleLittleEndian(b, Convert.ToDouble(v)); Bytes(b); } break;
            case "money":
                if (v == null) Byte(0);
                else { long m = (long)Math.Round(Convert.ToDecimal(v) * 10000m); Byte(8); Int((int)(m >> 32)); UInt((uint)(m & 0xFFFFFFFF)); }
                break;
            case "smallmoney": if (v == null) Byte(0); else { Byte(4); Int((int)Math.Round(Convert.ToDecimal(v) * 10000m)); } break;
            case "decimal": case "numeric":
                if (v == null) Byte(0);
                else
                {
                    decimal d = Math.Round(Convert.ToDecimal(v), Math.Min((int)t.Scale, 28), MidpointRounding.AwayFromZero);
                    var m = System.Numerics.BigInteger.Parse(Math.Abs(d).ToString("F" + t.Scale, System.Globalization.CultureInfo.InvariantCulture).Replace(".", ""));
                    Byte(17); Byte(d < 0 ? (byte)0 : (byte)1);
                    var mb = m.ToByteArray(true, false); var b16 = new byte[16]; Array.Copy(mb, b16, Math.Min(16, mb.Length)); Bytes(b16);
                }
                break;
            case "datetime":
                if (v == null) Byte(0);
                else
                {
                    var d = ToDateTime(v); int days = (int)(d.Date - Base1900).TotalDays;
                    long ticks = (long)Math.Round((d - d.Date).Ticks / (TimeSpan.TicksPerSecond / 300.0));
                    if (ticks >= 300L * 86400) { days++; ticks -= 300L * 86400; }
                    Byte(8); Int(days); UInt((uint)ticks);
                }
                break;
            case "smalldatetime":
                if (v == null) Byte(0);
                else { var d = ToDateTime(v); Byte(4); UShort((int)(d.Date - Base1900).TotalDays); UShort((int)Math.Round((d - d.Date).TotalMinutes)); }
                break;
            case "date":
                if (v == null) Byte(0);
                else { var d = ToDateTime(v); int days = (int)(d.Date - DateTime.MinValue).TotalDays; Byte(3); Byte((byte)days); Byte((byte)(days >> 8)); Byte((byte)(days >> 16)); }
                break;
            case "datetime2":
                if (v == null) Byte(0);
                else
                {
                    var d = ToDateTime(v); long t100 = (d - d.Date).Ticks / (long)Math.Pow(10, 7 - t.Scale);
                    int tl = t.Scale <= 2 ? 3 : t.Scale <= 4 ? 4 : 5; int days = (int)(d.Date - DateTime.MinValue).TotalDays;
                    Byte((byte)(tl + 3)); for (int i = 0; i < tl; i++) Byte((byte)(t100 >> (8 * i)));
                    Byte((byte)days); Byte((byte)(days >> 8)); Byte((byte)(days >> 16));
                }
                break;
            case "uniqueidentifier": if (v == null) Byte(0); else { Byte(16); Bytes((v is Guid g ? g : Guid.Parse(v.ToString())).ToByteArray()); } break;
            default:
                byte[] data = null;
                if (v != null)
                {
                    if (t.Name is "varbinary" or "binary" or "image" or "timestamp") data = v as byte[] ?? Tds.Ansi.GetBytes(v.ToString());
                    else
                    {
                        string s = v is string str ? str : ToText(v);
                        if (t.IsFixedChar && s.Length < t.Len) s = s.PadRight(t.Len);
                        data = t.IsUnicode ? Encoding.Unicode.GetBytes(s) : Tds.Ansi.GetBytes(s);
                    }
                }
                if (IsPlp(t))
                {
                    if (data == null) { Long(-1); break; }
                    Long(data.Length);
                    if (data.Length > 0) { Int(data.Length); Bytes(data); }
                    Int(0);
                }
                else if (data == null) UShort(0xFFFF);
                else
                {
                    int max = t.Len <= 0 ? 8000 : (t.IsUnicode ? t.Len * 2 : t.Len);
                    if (data.Length > max) data = data[..max];
                    UShort(data.Length); Bytes(data);
                }
                break;
        }
    }

    /// <summary>Converts a value to the column's type before anything is written (NULL when it does not fit).</summary>
    public static object Fit(SqlType t, object v)
    {
        // A value that overflows or cannot be converted becomes NULL here, so a tinyint of 300 or
        // an int of "abc" is silently stored as NULL, where SQL Server would raise an arithmetic
        // overflow or conversion error.
        if (v == null || v is DBNull) return null;
        try
        {
            return t.Name switch
            {
                "tinyint" => Convert.ToByte(v is bool b0 ? (b0 ? 1 : 0) : v), "smallint" => Convert.ToInt16(v is bool b1 ? (b1 ? 1 : 0) : v),
                "int" => Convert.ToInt32(v is bool b2 ? (b2 ? 1 : 0) : v), "bigint" => Convert.ToInt64(v is bool b3 ? (b3 ? 1 : 0) : v),
                "bit" => ToBool(v), "real" => Convert.ToSingle(v), "float" => Convert.ToDouble(v),
                "money" or "smallmoney" or "decimal" or "numeric" => Convert.ToDecimal(v),
                "datetime" or "smalldatetime" or "date" or "datetime2" => ToDateTime(v),
                _ => v
            };
        }
        catch (Exception e) when (e is OverflowException or FormatException or InvalidCastException) { return null; }
    }

    /// <summary>
    /// Strings convert to 1 only when they are "1" or "true" in any case; any other text, such as
    /// "2" or "abc", gives false, whereas SQL Server turns a nonzero numeric string into 1 and
    /// rejects text that is neither a number nor TRUE or FALSE.
    /// </summary>
    public static bool ToBool(object v) => v switch { bool b => b, string s => s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase), _ => Convert.ToInt64(v) != 0 };
    public static DateTime ToDateTime(object v) => v switch { DateTime d => d, DateOnly d => d.ToDateTime(TimeOnly.MinValue), DateTimeOffset o => o.DateTime, _ => DateTime.Parse(v.ToString(), System.Globalization.CultureInfo.InvariantCulture) };
    public static string ToText(object v) => v switch
    {
        bool b => b ? "1" : "0",
        DateTime d => d.ToString("MMM d yyyy h:mmtt", System.Globalization.CultureInfo.InvariantCulture),
        double d => d.ToString("R", System.Globalization.CultureInfo.InvariantCulture),
        float f => f.ToString("R", System.Globalization.CultureInfo.InvariantCulture),
        IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
        _ => v.ToString()
    };
}

/// <summary>Reads client data (LOGIN7, RPC parameters, bulk rows).</summary>
public sealed class TdsReader
{
    readonly byte[] _d; public int Pos;
    public TdsReader(byte[] d, int pos = 0) { _d = d; Pos = pos; }
    public bool Eof => Pos >= _d.Length;
    public byte Byte() => _d[Pos++];
    public byte Peek() => _d[Pos];
    public ushort UShort() { var v = BinaryPrimitives.ReadUInt16LittleEndian(_d.AsSpan(Pos)); Pos += 2; return v; }
    public int Int() { var v = BinaryPrimitives.ReadInt32LittleEndian(_d.AsSpan(Pos)); Pos += 4; return v; }
    public uint UInt() { var v = BinaryPrimitives.ReadUInt32LittleEndian(_d.AsSpan(Pos)); Pos += 4; return v; }
    public long Long() { var v = BinaryPrimitives.ReadInt64LittleEndian(_d.AsSpan(Pos)); Pos += 8; return v; }
    public byte[] Bytes(int n) { var b = _d.AsSpan(Pos, n).ToArray(); Pos += n; return b; }
    public string UStr(int chars) { var s = Encoding.Unicode.GetString(_d, Pos, chars * 2); Pos += chars * 2; return s; }
    public string BVarChar() => UStr(Byte());
    public string UsVarChar() => UStr(UShort());

    public sealed class TypeInfo { public byte Type; public int MaxLen; public byte Prec, Scale; public byte[] Collation; }

    public TypeInfo ReadTypeInfo()
    {
        var ti = new TypeInfo { Type = Byte() };
        switch (ti.Type)
        {
            case 0x1F: case 0x30: case 0x32: case 0x34: case 0x38: case 0x3A: case 0x3B: case 0x3C: case 0x3D: case 0x3E: case 0x7A: case 0x7F:
                ti.MaxLen = ti.Type switch { 0x30 or 0x32 => 1, 0x34 => 2, 0x38 or 0x3A or 0x3B or 0x7A => 4, 0x1F => 0, _ => 8 };
                break;
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: ti.MaxLen = Byte(); break;
            case 0x6A: case 0x6C: case 0x37: case 0x3F: ti.MaxLen = Byte(); ti.Prec = Byte(); ti.Scale = Byte(); break;
            case 0x28: break;
            case 0x29: case 0x2A: case 0x2B: ti.Scale = Byte(); break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: ti.MaxLen = UShort(); ti.Collation = Bytes(5); break;
            case 0xA5: case 0xAD: ti.MaxLen = UShort(); break;
            case 0x23: case 0x63: ti.MaxLen = Int(); ti.Collation = Bytes(5); break;
            case 0x22: ti.MaxLen = Int(); break;
            case 0x62: ti.MaxLen = Int(); break;
            // Type codes outside this list, among them xml, CLR user-defined types and
            // table-valued parameters, throw NotSupportedException here, while SQL Server accepts
            // them as RPC parameters.
            default: throw new NotSupportedException($"TDS type 0x{ti.Type:X2}");
        }
        return ti;
    }

    public static SqlType ToSqlType(TypeInfo ti) => ti.Type switch
    {
        0x30 => SqlType.TinyInt, 0x34 => SqlType.SmallInt, 0x38 => SqlType.Int, 0x7F => SqlType.BigInt,
        0x26 => ti.MaxLen switch { 1 => SqlType.TinyInt, 2 => SqlType.SmallInt, 4 => SqlType.Int, _ => SqlType.BigInt },
        0x32 or 0x68 => SqlType.Bit,
        0x3B => SqlType.Real, 0x3E => SqlType.Float, 0x6D => ti.MaxLen == 4 ? SqlType.Real : SqlType.Float,
        0x3C => SqlType.Money, 0x7A => new SqlType("smallmoney"), 0x6E => ti.MaxLen == 4 ? new SqlType("smallmoney") : SqlType.Money,
        0x3D => SqlType.DateTime, 0x3A => new SqlType("smalldatetime"), 0x6F => ti.MaxLen == 4 ? new SqlType("smalldatetime") : SqlType.DateTime,
        0x6A or 0x37 => new SqlType("decimal", 0, ti.Prec, ti.Scale), 0x6C or 0x3F => new SqlType("numeric", 0, ti.Prec, ti.Scale),
        0x28 => new SqlType("date"), 0x29 => new SqlType("time", 0, 0, ti.Scale), 0x2A => new SqlType("datetime2", 0, 0, ti.Scale), 0x2B => new SqlType("datetimeoffset", 0, 0, ti.Scale),
        0x24 => new SqlType("uniqueidentifier"),
        0xA7 => new SqlType("varchar", ti.MaxLen == 0xFFFF ? -1 : ti.MaxLen), 0xAF => new SqlType("char", ti.MaxLen),
        0xE7 => new SqlType("nvarchar", ti.MaxLen == 0xFFFF ? -1 : ti.MaxLen / 2), 0xEF => new SqlType("nchar", ti.MaxLen / 2),
        0xA5 => new SqlType("varbinary", ti.MaxLen == 0xFFFF ? -1 : ti.MaxLen), 0xAD => new SqlType("binary", ti.MaxLen),
        0x23 => new SqlType("text", -1), 0x63 => new SqlType("ntext", -1), 0x22 => new SqlType("image", -1),
        _ => SqlType.VarcharMax
    };

    byte[] ReadPlp()
    {
        long total = Long();
        if (total == -1) return null;
        var ms = new MemoryStream();
        while (true) { int n = Int(); if (n == 0) break; ms.Write(_d, Pos, n); Pos += n; }
        return ms.ToArray();
    }

    static readonly DateTime Base1900 = new(1900, 1, 1);

    /// <summary>Reads one value of the given type; null for SQL NULL. bulk: text/image values carry a text pointer.</summary>
    public object ReadValue(TypeInfo ti, bool bulk = false)
    {
        switch (ti.Type)
        {
            case 0x1F: return null;
            case 0x30: return Byte();
            case 0x32: return Byte() != 0;
            case 0x34: return (short)UShort();
            case 0x38: return Int();
            case 0x7F: return Long();
            case 0x3B: { var v = BinaryPrimitives.ReadSingleLittleEndian(_d.AsSpan(Pos)); Pos += 4; return v; }
            case 0x3E: { var v = BinaryPrimitives.ReadDoubleLittleEndian(_d.AsSpan(Pos)); Pos += 8; return v; }
            case 0x3C: return Money(8);
            case 0x7A: return Money(4);
            case 0x3D: return DateTimeV(8);
            case 0x3A: return DateTimeV(4);
        }
        int len;
        switch (ti.Type)
        {
            case 0x26: len = Byte(); return len switch { 0 => null, 1 => Byte(), 2 => (short)UShort(), 4 => Int(), _ => (object)Long() };
            case 0x68: len = Byte(); return len == 0 ? null : Byte() != 0;
            case 0x6D:
                len = Byte(); if (len == 0) return null;
                if (len == 4) { var v = BinaryPrimitives.ReadSingleLittleEndian(_d.AsSpan(Pos)); Pos += 4; return v; }
                { var v = BinaryPrimitives.ReadDoubleLittleEndian(_d.AsSpan(Pos)); Pos += 8; return v; }
            case 0x6E: len = Byte(); return len == 0 ? null : Money(len);
            case 0x6F: len = Byte(); return len == 0 ? null : DateTimeV(len);
            case 0x6A: case 0x6C: case 0x37: case 0x3F:
                {
                    len = Byte(); if (len == 0) return null;
                    bool pos = Byte() == 1; var mag = new System.Numerics.BigInteger(Bytes(len - 1), true, false);
                    decimal d = (decimal)mag; for (int i = 0; i < ti.Scale; i++) d /= 10;
                    return pos ? d : -d;
                }
            case 0x28: len = Byte(); if (len == 0) return null; { int days = Byte() | Byte() << 8 | Byte() << 16; return DateTime.MinValue.AddDays(days); }
            case 0x29: case 0x2A: case 0x2B:
                {
                    len = Byte(); if (len == 0) return null;
                    int tl = ti.Scale <= 2 ? 3 : ti.Scale <= 4 ? 4 : 5; long t = 0;
                    for (int i = 0; i < tl; i++) t |= (long)Byte() << (8 * i);
                    t *= (long)Math.Pow(10, 7 - ti.Scale);
                    if (ti.Type == 0x29) return new TimeSpan(t);
                    int days = Byte() | Byte() << 8 | Byte() << 16; var dt = DateTime.MinValue.AddDays(days).AddTicks(t);
                    // The offset is added to the stored time, and a plain DateTime is returned, so
                    // the offset itself is not kept; SQL Server keeps a datetimeoffset value
                    // together with its offset.
                    if (ti.Type == 0x2B) { short off = (short)UShort(); return dt.AddMinutes(off); }
                    return dt;
                }
            case 0x24: len = Byte(); return len == 0 ? null : new Guid(Bytes(16));
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
                {
                    byte[] data;
                    if (ti.MaxLen == 0xFFFF) data = ReadPlp();
                    else { len = UShort(); data = len == 0xFFFF ? null : Bytes(len); }
                    if (data == null) return null;
                    if (ti.Type is 0xA5 or 0xAD) return data;
                    return ti.Type is 0xE7 or 0xEF ? Encoding.Unicode.GetString(data) : Tds.Ansi.GetString(data);
                }
            case 0x23: case 0x63: case 0x22:
                {
                    if (bulk) { int pl = Byte(); if (pl == 0) return null; Pos += pl + 8; }
                    len = Int(); if (len == -1) return null;
                    var data = Bytes(len);
                    return ti.Type == 0x22 ? data : ti.Type == 0x63 ? Encoding.Unicode.GetString(data) : Tds.Ansi.GetString(data);
                }
            // sql_variant values are skipped over and always read as NULL, whereas SQL Server
            // keeps the value and its base type.
            case 0x62: { len = Int(); if (len == 0) return null; Pos += len; return null; }
        }
        throw new NotSupportedException($"TDS type 0x{ti.Type:X2}");
    }

    decimal Money(int len)
    {
        if (len == 4) return Int() / 10000m;
        long hi = Int(); long lo = UInt();
        return ((hi << 32) | lo) / 10000m;
    }
    object DateTimeV(int len)
    {
        if (len == 4) { int days = UShort(); int mins = UShort(); return Base1900.AddDays(days).AddMinutes(mins); }
        int d = Int(); uint t = UInt();
        return Base1900.AddDays(d).AddTicks((long)Math.Round(t * (TimeSpan.TicksPerSecond / 300.0)));
    }
}
