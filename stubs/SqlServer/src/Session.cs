// Stand-in for SQL Server, for this project's tests and runs: one client connection (login, request loop, attention,
// SQL batches, RPC calls, bulk load) with its own PostgreSQL connection.
using System.Data;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace QxSqlServer;

/// <summary>
/// Serves one SQL Server client connection on top of its own PostgreSQL connection: Run answers
/// pre-login and Login7, then reads requests in a loop, running each on a worker task while still
/// reading the socket so that an attention or a closed connection can cancel the running PostgreSQL
/// command. Handle dispatches SQL batches, RPC calls, bulk loads and transaction-manager requests,
/// and each of its responses is closed by FinishMessage. Batches are split, lexed, parsed and run
/// statement by statement; control statements are handled here, and the rest are translated to
/// PostgreSQL SQL, with their rows or counts written back as TDS tokens. Each DONE token is held in
/// the pending fields until the next token is known, so that the earlier one can be flagged
/// DONE_MORE. Variables live in the Frame of a batch or call, and database names map to PostgreSQL
/// schemas in lowercase.
/// </summary>
public sealed class Var { public SqlType Type; public object Value; public bool Output; }
public sealed class Frame { public Dictionary<string, Var> Vars = new(StringComparer.OrdinalIgnoreCase); public bool InProc; public int Depth; }

public sealed partial class Session : IHost
{
    readonly TcpClient _client; readonly Stream _s; readonly TdsWriter W; readonly Server _srv;
    NpgsqlConnection Pg;
    string _db = "master", _loginDb = "master";
    bool _noCount, _fmtOnly, _browse;
    long _rowCount; int _tranCount; int _lastError;
    volatile bool _attn; volatile NpgsqlCommand _current;
    readonly Dictionary<int, (string stmt, string decl)> _prepared = new(); int _nextHandle = 1;
    RelInfo _bulkTarget; List<string> _bulkCols;
    readonly Dictionary<string, RelInfo> _relCache = new(); int _relGen = -1;
    readonly int _spid;
    // pending DONE (written with DONE_MORE when another token follows)
    bool _hasPending; byte _pTok; int _pStatus, _pCmd; long _pCount;

    public Session(Server srv, TcpClient c, int spid) { _srv = srv; _client = c; _s = c.GetStream(); W = new TdsWriter(_s); _spid = spid; }

    public string Db => _db;

    public async Task Run()
    {
        try
        {
            var m = await Tds.ReadMessage(_s);
            if (m == null) return;
            if (m.Type == Tds.PreLogin) { PreLoginReply(); m = await Tds.ReadMessage(_s); if (m == null) return; }
            if (m.Type != Tds.Login7 || !Login(m.Data)) return;
            TdsMessage pending = null;
            while (true)
            {
                var msg = pending ?? await Tds.ReadMessage(_s);
                pending = null;
                if (msg == null) return;
                if (msg.Type == Tds.Attention) { AttnAck(); continue; }
                _attn = false;
                var exec = Task.Run(() => Handle(msg));
                var read = Tds.ReadMessage(_s);
                while (true)
                {
                    var done = await Task.WhenAny(exec, read);
                    if (done == exec) break;
                    var next = await read;
                    if (next == null) { _srv.Trace(_spid, "client closed the connection during a request: cancelling"); _attn = true; CancelCurrent(); await exec; return; }
                    _srv.Trace(_spid, $"message type {next.Type} during a request");
                    if (next.Type == Tds.Attention) { _attn = true; CancelCurrent(); await exec; read = null; break; }
                    pending = next; read = null; await exec; break;
                }
                bool acked = await exec;
                if (_attn && !acked) AttnAck();
                if (read != null) { pending = await read; }
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        catch (Exception e) { _srv.Log($"session {_spid}: {e}"); }
        finally
        {
            try { Pg?.Dispose(); } catch { }
            _client.Dispose();
        }
    }

    void CancelCurrent() { try { _current?.Cancel(); } catch { } }
    void AttnAck() { W.Done(TdsWriter.TokDone, TdsWriter.DoneAttn, 0, 0); W.EndMessage(); }

    // ---------------- login ----------------
    void PreLoginReply()
    {
        // VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID, MARS
        var opts = new (byte tok, byte[] data)[] { (0, new byte[] { 13, 0, 0x10, 0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, BitConverter.GetBytes(_spid)), (4, new byte[] { 0 }) };
        var ms = new MemoryStream(); int off = opts.Length * 5 + 1;
        foreach (var (tok, data) in opts) { ms.WriteByte(tok); ms.WriteByte((byte)(off >> 8)); ms.WriteByte((byte)off); ms.WriteByte((byte)(data.Length >> 8)); ms.WriteByte((byte)data.Length); off += data.Length; }
        ms.WriteByte(0xFF);
        foreach (var (_, data) in opts) ms.Write(data);
        W.Bytes(ms.ToArray()); W.EndMessage();
    }

    bool Login(byte[] d)
    {
        var r = new TdsReader(d);
        string Field(int at) { r.Pos = at; int off = r.UShort(), len = r.UShort(); r.Pos = off; return r.UStr(len); }
        r.Pos = 8; int packetSize = r.Int();
        r.Pos = 25; byte flags2 = r.Byte();
        string user = Field(40), db = Field(68);
        r.Pos = 44; int poff = r.UShort(), plen = r.UShort();
        var pw = new byte[plen * 2]; Array.Copy(d, poff, pw, 0, pw.Length);
        for (int i = 0; i < pw.Length; i++) { byte b = (byte)(pw[i] ^ 0xA5); pw[i] = (byte)((b << 4) | (b >> 4)); }
        string password = Encoding.Unicode.GetString(pw);
        // Only a SQL login matching the one user and password the server holds is accepted. An
        // integrated-authentication login with an empty user name is refused with 18452, whereas
        // SQL Server can authenticate Windows accounts this way.
        if ((flags2 & 0x80) != 0 && user.Length == 0)
            return LoginFail(18452, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication.");
        if (user != _srv.User || password != _srv.Password) return LoginFail(18456, $"Login failed for user '{user}'.");
        try
        {
            Pg = _srv.OpenPg();
        }
        catch (Exception e) { return LoginFail(18456, $"Login failed for user '{user}'. ({e.Message})"); }
        if (db.Length == 0) db = "master";
        string schema = db.ToLowerInvariant();
        if (!SchemaExists(schema))
        {
            W.Message(true, 4060, 1, 11, $"Cannot open database \"{db}\" requested by the login. The login failed.");
            return LoginFail(18456, $"Login failed for user '{user}'.");
        }
        SetSchema(schema); _loginDb = schema;
        packetSize = packetSize is >= 512 and <= 32767 ? packetSize : 4096;
        W.EnvChange(1, db, "master");
        W.Message(false, 5701, 2, 0, $"Changed database context to '{db}'.");
        W.EnvChangeBytes(7, Tds.Collation, Array.Empty<byte>());
        W.EnvChange(2, "us_english", "");
        W.Message(false, 5703, 1, 0, "Changed language setting to us_english.");
        W.LoginAck();
        W.EnvChange(4, packetSize.ToString(), "4096");
        W.Done(TdsWriter.TokDone, 0, 0, 0);
        W.EndMessage();
        W.PacketSize = packetSize;
        return true;
    }

    bool LoginFail(int number, string msg)
    {
        W.Message(true, number, 1, 14, msg);
        W.Done(TdsWriter.TokDone, TdsWriter.DoneError, 0, 0); W.EndMessage();
        return false;
    }

    public bool SchemaExists(string name)
    {
        using var c = new NpgsqlCommand("SELECT count(*) FROM pg_namespace WHERE nspname = $1", Pg);
        c.Parameters.Add(new NpgsqlParameter { Value = name });
        return Convert.ToInt64(c.ExecuteScalar()) > 0;
    }

    void SetSchema(string schema)
    {
        using var c = new NpgsqlCommand($"SET search_path TO {Catalog.Quote(schema)}, qx", Pg); c.ExecuteNonQuery();
        _db = schema;
    }

    // ---------------- request dispatch ----------------
    /// <summary>Handles one request; returns true when an attention was acknowledged in the response.</summary>
    bool Handle(TdsMessage m)
    {
        _hasPending = false;
        try
        {
            if (m.Reset) ResetConnection();
            switch (m.Type)
            {
                case Tds.SqlBatch:
                    {
                        var r = new TdsReader(m.Data); SkipHeaders(r);
                        var text = Encoding.Unicode.GetString(m.Data, r.Pos, m.Data.Length - r.Pos);
                        _srv.Trace(_spid, text);
                        Batch(text, new Frame());
                        break;
                    }
                case Tds.Rpc: Rpc(m.Data); break;
                case Tds.BulkLoad: BulkLoad(m.Data); break;
                case Tds.TransMgr: TransMgr(m.Data); break;
                default: Error(new SqlError(50000, $"Unsupported TDS message type {m.Type}.")); break;
            }
        }
        catch (Exception e) when (e is not IOException)
        {
            if (e is not (SqlError or PostgresException)) _srv.Log($"session {_spid}: {e}");
            Error(e);
        }
        bool attn = _attn;
        FinishMessage(attn);
        return attn;
    }

    static void SkipHeaders(TdsReader r)
    {
        if (r.Eof) return;
        int total = r.Int();
        if (total >= 4 && total < 1000) r.Pos = total; else r.Pos = 0;
    }

    void ResetConnection()
    {
        try
        {
            using (var c = new NpgsqlCommand("DISCARD TEMP", Pg)) c.ExecuteNonQuery();
            if (_tranCount > 0) { using var c = new NpgsqlCommand("ROLLBACK", Pg); c.ExecuteNonQuery(); _tranCount = 0; }
        }
        catch { }
        if (_db != _loginDb) SetSchema(_loginDb);
        _noCount = _fmtOnly = _browse = false;
        W.EnvChangeBytes(18, Array.Empty<byte>(), Array.Empty<byte>());
    }

    void FinishMessage(bool attn)
    {
        if (_hasPending) { _hasPending = false; W.Done(_pTok, _pStatus | (attn ? TdsWriter.DoneAttn : 0), _pCmd, _pCount); }
        else W.Done(TdsWriter.TokDone, attn ? TdsWriter.DoneAttn : 0, 0, 0);
        W.EndMessage();
    }

    /// <summary>Writes a DONE-type token; the previous one gets DONE_MORE.</summary>
    void Done(byte tok, int status, int cmd, long count)
    {
        FlushPending();
        _hasPending = true; _pTok = tok; _pStatus = status; _pCmd = cmd; _pCount = count;
    }
    void FlushPending() { if (_hasPending) { W.Done(_pTok, _pStatus | TdsWriter.DoneMore, _pCmd, _pCount); _hasPending = false; } }
    void StmtDone(Frame f, int cmd, long count, bool hasCount)
        => Done(f.InProc ? TdsWriter.TokDoneInProc : TdsWriter.TokDone, (hasCount && !_noCount ? TdsWriter.DoneCount : 0) | (_tranCount > 0 ? TdsWriter.DoneInXact : 0), cmd, count);

    void Error(Exception e)
    {
        AbortedTransaction(e);
        if (_attn) return; // an attention ends the request without an error
        var (num, cls, msg) = MapError(e);
        _lastError = num;
        FlushPending();
        W.Message(true, num, 1, cls, msg);
        Done(TdsWriter.TokDone, TdsWriter.DoneError, 0, 0);
    }

    /// <summary>A PostgreSQL error aborts the open transaction; roll it back so the session stays usable.</summary>
    void AbortedTransaction(Exception e)
    {
        // Any PostgreSQL error inside an open transaction rolls back the whole transaction and
        // sets the nesting count to zero. SQL Server, with XACT_ABORT off, keeps the transaction
        // open after most statement errors.
        if (_tranCount == 0 || e is not PostgresException) return;
        try { using var c = new NpgsqlCommand("ROLLBACK", Pg); c.ExecuteNonQuery(); } catch { }
        _tranCount = 0;
    }

    // ---------------- SQL batch ----------------
    void Batch(string text, Frame f)
    {
        // a line holding only GO separates batches
        var parts = System.Text.RegularExpressions.Regex.Split(text, @"^\s*GO\s*;?\s*$", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        // Unlike SQL Server, which treats GO as a syntax error because it is a batch separator of
        // client tools, this server splits the text itself and runs each part as its own batch. A
        // failing part stops the rest.
        foreach (var p0 in parts)
        {
            var part = p0;
            if (part.Trim().Length == 0) continue;
            var toks = Lexer.Lex(part);
            if (toks.Count >= 2 && toks[0].Is("insert") && toks[1].Is("bulk")) { InsertBulk(toks); continue; }
            List<Stmt> stmts;
            // a procedure name as the first word of a batch is an EXEC
            if (toks.Count > 0 && (toks[0].K == TK.QIdent || toks[0].K == TK.Word && !Parser.IsStart(toks[0].V)) && !(toks.Count > 1 && (toks[1].K == TK.Dot && toks.Count > 2 && toks[2].K == TK.Dot)))
                part = "EXEC " + part;
            try { stmts = Parser.Parse(part); }
            catch (SqlError e) { Error(e); return; }
            try { Exec(stmts, f); }
            catch (ReturnSignal) { }
            catch (Exception e) when (e is not IOException) { if (!_attn) Error(e); return; }
            if (_attn) return;
        }
    }

    sealed class ReturnSignal : Exception { public int Code; }

    void Exec(List<Stmt> stmts, Frame f) { foreach (var s in stmts) { if (_attn) return; ExecStmt(s, f); } }

    void ExecStmt(Stmt s, Frame f)
    {
        switch (s)
        {
            case SimpleStmt ss: Simple(ss.T, f); break;
            case BlockStmt b: Exec(b.Body, f); break;
            case IfStmt i:
                if (Cond(i.Cond, f)) ExecStmt(i.Then, f); else if (i.Else != null) ExecStmt(i.Else, f);
                break;
        }
    }

    bool Cond(List<Tok> cond, Frame f)
    {
        var toks = new List<Tok> { Tok.W("select"), Tok.W("case"), Tok.W("when") };
        toks.AddRange(cond); toks.Add(Tok.W("then")); toks.Add(new Tok(TK.Num, "1") { Space = true }); toks.Add(Tok.W("else")); toks.Add(new Tok(TK.Num, "0") { Space = true }); toks.Add(Tok.W("end"));
        return Convert.ToInt32(Scalar(toks, f)) == 1;
    }

    /// <summary>Evaluates "SELECT expr" and returns the first value.</summary>
    object Scalar(List<Tok> toks, Frame f)
    {
        var tr = new Translator(new HostFor(this, f)).Translate(toks);
        using var cmd = Command(tr, f);
        _current = cmd;
        try { using var rd = ExecReader(cmd, tr, f); return rd.Read() ? (rd.IsDBNull(0) ? null : rd.GetValue(0)) : null; }
        finally { _current = null; }
    }

    // ---------------- statements ----------------
    void Simple(List<Tok> t, Frame f)
    {
        if (t.Count == 0) return;
        string k = t[0].V.ToLowerInvariant(), k1 = t.Count > 1 ? t[1].V.ToLowerInvariant() : "";
        switch (k)
        {
            case "use": { var db = t[1].V; UseDb(db); StmtDoneNoCount(f); return; }
            case "set": SetStmt(t, f); return;
            case "declare": Declare(t, f); return;
            case "exec": case "execute": ExecCall(t, f); return;
            case "return":
                {
                    int code = 0; if (t.Count > 1) code = Convert.ToInt32(Scalar(Prepend("select", t.GetRange(1, t.Count - 1)), f) ?? 0);
                    throw new ReturnSignal { Code = code };
                }
            case "begin": case "commit": case "rollback": Tran(k, k1, f); return;
            case "create": case "alter": case "drop":
                if (Ddl(k, t, f)) return;
                break;
        }
        RunTranslated(t, f);
    }

    static List<Tok> Prepend(string w, List<Tok> t) { var r = new List<Tok> { Tok.W(w) }; r.AddRange(t); return r; }
    void StmtDoneNoCount(Frame f) => StmtDone(f, 0, 0, false);

    void RunPg(string sql)
    {
        using var c = new NpgsqlCommand(sql, Pg); _current = c;
        try { c.ExecuteNonQuery(); } finally { _current = null; }
    }

    void UseDb(string db)
    {
        var s = db.ToLowerInvariant();
        if (!SchemaExists(s)) throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
        var old = _db; SetSchema(s);
        FlushPending(); W.EnvChange(1, db, old); W.Message(false, 5701, 1, 0, $"Changed database context to '{db}'.");
    }

    void Tran(string k, string k1, Frame f)
    {
        if (k == "begin") { if (_tranCount++ == 0) RunPg("BEGIN"); }
        else if (k == "commit") { if (_tranCount > 0 && --_tranCount == 0) RunPg("COMMIT"); }
        else if (k == "rollback") { if (_tranCount > 0) { _tranCount = 0; RunPg("ROLLBACK"); } }
        StmtDoneNoCount(f);
    }

    void SetStmt(List<Tok> t, Frame f)
    {
        if (t.Count > 1 && t[1].K == TK.Var)
        {
            var name = t[1].V; var op = t[2].V;
            if (!f.Vars.TryGetValue(name, out var v)) throw new SqlError(137, $"Must declare the scalar variable \"{name}\".");
            var expr = t.GetRange(3, t.Count - 3);
            if (op.Length == 2) { expr.Insert(0, new Tok(TK.Op, op[..1]) { Space = true }); expr.Insert(0, new Tok(TK.Var, name)); }
            v.Value = Coerce(Scalar(Prepend("select", expr), f), v.Type);
            StmtDoneNoCount(f); return;
        }
        string opt = t.Count > 1 ? t[1].V.ToLowerInvariant() : "";
        string val = t.Count > 2 ? t[^1].V.ToLowerInvariant() : "";
        // Only NOCOUNT, FMTONLY, NO_BROWSETABLE and IDENTITY_INSERT have an effect here. Any other
        // option, including ones SQL Server acts on or rejects, still gets a plain DONE and is
        // otherwise ignored.
        switch (opt)
        {
            case "nocount": _noCount = val == "on"; break;
            case "fmtonly": _fmtOnly = val == "on"; break;
            case "no_browsetable": _browse = val == "on"; break;
            // The ON or OFF value is not read. Either form only moves the column's sequence past
            // the current maximum, and no per-session IDENTITY_INSERT state is kept as SQL Server
            // does.
            case "identity_insert": { int i = 2; var (sch, name) = Name(t, ref i); ResyncIdentity(sch, name); break; }
        }
        StmtDoneNoCount(f);
    }

    /// <summary>After explicit values went into an identity column, the next generated value follows the largest one.</summary>
    void ResyncIdentity(string sch, string name)
    {
        var rel = FindRel(sch, name.ToLowerInvariant());
        var col = rel?.Cols.FirstOrDefault(c => c.Identity);
        if (col == null) return;
        string q = Catalog.Quote(rel.Schema) + "." + Catalog.Quote(rel.PgName);
        RunPg($"SELECT setval(pg_get_serial_sequence('{q.Replace("'", "''")}', '{col.PgName.Replace("'", "''")}'), coalesce((SELECT max({Catalog.Quote(col.PgName)}) FROM {q}), 0) + 1, false)");
    }

    void Declare(List<Tok> t, Frame f)
    {
        int i = 1;
        while (i < t.Count)
        {
            var name = t[i].V; i++;
            if (i < t.Count && t[i].Is("as")) i++;
            int s = i, d = 0;
            while (i < t.Count && !(d == 0 && (t[i].K == TK.Comma || t[i].IsOp("=")))) { if (t[i].K == TK.LParen) d++; else if (t[i].K == TK.RParen) d--; i++; }
            // SQL Server supports table variables and cursors. This server refuses them with error
            // 50000.
            if (t[s].Is("table") || t[s].Is("cursor")) throw new SqlError(50000, "Table variables and cursors are not supported by this server.");
            var type = SqlType.Parse(string.Concat(t.GetRange(s, i - s).Select(x => x.K == TK.Comma ? "," : x.V)));
            var v = new Var { Type = type };
            f.Vars[name] = v;
            if (i < t.Count && t[i].IsOp("="))
            {
                i++; int es = i; d = 0;
                while (i < t.Count && !(d == 0 && t[i].K == TK.Comma)) { if (t[i].K == TK.LParen) d++; else if (t[i].K == TK.RParen) d--; i++; }
                v.Value = Coerce(Scalar(Prepend("select", t.GetRange(es, i - es)), f), type);
            }
            if (i < t.Count && t[i].K == TK.Comma) i++;
        }
        StmtDoneNoCount(f);
    }

    // ---------------- translated statements ----------------
    NpgsqlCommand Command(Translated tr, Frame f)
    {
        var cmd = new NpgsqlCommand(tr.Sql, Pg) { CommandTimeout = 0 };
        foreach (var p in tr.Params)
        {
            if (!f.Vars.TryGetValue(p, out var v)) throw new SqlError(137, $"Must declare the scalar variable \"{p}\".");
            cmd.Parameters.Add(PgParam(v));
        }
        return cmd;
    }

    /// <summary>Strings go as citext (case-insensitive comparisons); mode 1 sends them untyped, mode 2 as text.</summary>
    static NpgsqlParameter PgParam(Var v, int stringMode = 0)
    {
        var p = new NpgsqlParameter();
        var val = v.Value ?? DBNull.Value;
        var t = v.Type ?? SqlType.VarcharMax;
        p.NpgsqlDbType = t.Name switch
        {
            "tinyint" or "smallint" => NpgsqlDbType.Smallint, "int" => NpgsqlDbType.Integer, "bigint" => NpgsqlDbType.Bigint, "bit" => NpgsqlDbType.Boolean,
            "real" => NpgsqlDbType.Real, "float" => NpgsqlDbType.Double, "decimal" or "numeric" or "money" or "smallmoney" => NpgsqlDbType.Numeric,
            "datetime" or "smalldatetime" or "datetime2" => NpgsqlDbType.Timestamp, "date" => NpgsqlDbType.Date, "uniqueidentifier" => NpgsqlDbType.Uuid,
            "varbinary" or "binary" or "image" or "timestamp" => NpgsqlDbType.Bytea, "time" => NpgsqlDbType.Time,
            _ => stringMode == 0 ? NpgsqlDbType.Citext : stringMode == 1 ? NpgsqlDbType.Unknown : NpgsqlDbType.Text
        };
        if (val != DBNull.Value)
        {
            try
            {
                val = p.NpgsqlDbType switch
                {
                    NpgsqlDbType.Smallint => Convert.ToInt16(val), NpgsqlDbType.Integer => Convert.ToInt32(val), NpgsqlDbType.Bigint => Convert.ToInt64(val),
                    NpgsqlDbType.Boolean => TdsWriter.ToBool(val), NpgsqlDbType.Real => Convert.ToSingle(val), NpgsqlDbType.Double => Convert.ToDouble(val),
                    NpgsqlDbType.Numeric => Convert.ToDecimal(val), NpgsqlDbType.Timestamp => DateTime.SpecifyKind(TdsWriter.ToDateTime(val), DateTimeKind.Unspecified),
                    NpgsqlDbType.Date => TdsWriter.ToDateTime(val).Date, NpgsqlDbType.Uuid => val is Guid ? val : Guid.Parse(val.ToString()),
                    NpgsqlDbType.Unknown or NpgsqlDbType.Text or NpgsqlDbType.Citext => (val is string sv ? sv : TdsWriter.ToText(val)).TrimEnd(' '),
                    _ => val
                };
            }
            catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException)
            { throw new SqlError(245, $"Conversion failed when converting the value '{val}' to data type {t.Name}."); }
        }
        p.Value = val;
        return p;
    }

    readonly Dictionary<List<Tok>, (int gen, string db, string sig, Translated tr)> _trCache = new(ReferenceEqualityComparer.Instance);

    /// <summary>Translates a statement, reusing the translation while the catalog, database and variable types are unchanged.</summary>
    Translated Translate(List<Tok> t, Frame f)
    {
        string sig = string.Join(",", f.Vars.Select(v => v.Key + ":" + v.Value.Type));
        if (_trCache.TryGetValue(t, out var c) && c.gen == Catalog.Generation && c.db == _db && c.sig == sig) return c.tr;
        var tr = new Translator(new HostFor(this, f)).Translate(t);
        if (tr.NoCache) return tr;
        if (_trCache.Count > 2000) _trCache.Clear();
        _trCache[t] = (Catalog.Generation, _db, sig, tr);
        return tr;
    }

    /// <summary>Runs a command; when PostgreSQL cannot type a string parameter sent as citext, retries it untyped, then as text.</summary>
    NpgsqlDataReader ExecReader(NpgsqlCommand cmd, Translated tr, Frame f, CommandBehavior b = CommandBehavior.Default)
    {
        for (int mode = 0; ; mode++)
        {
            try { return cmd.ExecuteReader(b); }
            catch (PostgresException e) when (mode < 2 && _tranCount == 0 && e.SqlState is "42883" or "42804" or "42P18" or "42725" && tr.Params.Any(p => f.Vars[p].Type?.IsString != false))
            {
                cmd.Parameters.Clear();
                foreach (var p in tr.Params) cmd.Parameters.Add(PgParam(f.Vars[p], mode + 1));
            }
        }
    }

    void RunTranslated(List<Tok> t, Frame f)
    {
        var tr = Translate(t, f);
        _srv.Trace(_spid, "  pg: " + tr.Sql);
        if (_fmtOnly)
        {
            if (tr.Kind == "SELECT") { using var c = Command(tr, f); using var rd = ExecReader(c, tr, f, CommandBehavior.SchemaOnly); SendResult(rd, tr, f, true); }
            return;
        }
        using var cmd = Command(tr, f);
        _current = cmd;
        try
        {
            NpgsqlDataReader rd = ExecReader(cmd, tr, f);
            using (rd)
            {
                if (rd.FieldCount > 0 && tr.Items != null && tr.Items.Any(i => i.Assign)) { AssignSelect(rd, tr, f); return; }
                if (rd.FieldCount > 0) { SendResult(rd, tr, f, false); return; }
                long n = tr.Kind == "SELECTINTO" ? (long)rd.Rows : rd.RecordsAffected;
                _rowCount = Math.Max(0, n);
                int cmdCode = tr.Kind switch { "INSERT" => 0xC3, "UPDATE" => 0xC5, "DELETE" => 0xC4, "SELECTINTO" => 0xC3, _ => 0 };
                StmtDone(f, cmdCode, Math.Max(0, n), tr.Kind is "INSERT" or "UPDATE" or "DELETE" or "SELECTINTO");
            }
        }
        finally { _current = null; }
        if (tr.Kind == "SELECTINTO" && tr.CreatedRel != null) { Catalog.Invalidate(); RegisterFromQuery(tr.CreatedRel); }
        if (tr.Kind == "DDL") Catalog.Invalidate();
    }

    void AssignSelect(NpgsqlDataReader rd, Translated tr, Frame f)
    {
        long n = 0;
        while (rd.Read())
        {
            n++;
            for (int i = 0; i < tr.Items.Count && i < rd.FieldCount; i++)
                if (tr.Items[i].Assign && f.Vars.TryGetValue(tr.Items[i].Var, out var v)) v.Value = Coerce(rd.IsDBNull(i) ? null : rd.GetValue(i), v.Type);
        }
        _rowCount = n;
        StmtDone(f, 0xC1, n, true);
    }

    public static object Coerce(object v, SqlType t)
    {
        if (v == null || v is DBNull || t == null) return v is DBNull ? null : v;
        try
        {
            return t.Name switch
            {
                "tinyint" => Convert.ToByte(v is bool b0 ? (b0 ? 1 : 0) : v), "smallint" => Convert.ToInt16(v is bool b1 ? (b1 ? 1 : 0) : v),
                "int" => Convert.ToInt32(v is bool b2 ? (b2 ? 1 : 0) : v is double d2 ? Math.Truncate(d2) : v), "bigint" => Convert.ToInt64(v is bool b3 ? (b3 ? 1 : 0) : v),
                "bit" => TdsWriter.ToBool(v), "real" => Convert.ToSingle(v), "float" => Convert.ToDouble(v),
                "decimal" or "numeric" or "money" or "smallmoney" => Convert.ToDecimal(v),
                "datetime" or "smalldatetime" or "datetime2" or "date" => TdsWriter.ToDateTime(v),
                "uniqueidentifier" => v is Guid ? v : Guid.Parse(v.ToString()),
                "varbinary" or "binary" or "image" => v,
                _ => Truncate(v is string s ? s : TdsWriter.ToText(v), t.Len)
            };
        }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException)
        { throw new SqlError(245, $"Conversion failed when converting the value '{v}' to data type {t.Name}."); }
    }
    static string Truncate(string s, int len) => len > 0 && s.Length > len ? s[..len] : s;

    /// <summary>Registers the columns of a table created by SELECT INTO or a view in the catalog (declared names from the query).</summary>
    void RegisterFromQuery(string rel)
    {
        try
        {
            var parts = rel.Split('.'); var info = parts.Length > 1 ? FindRel(parts[0], parts[1]) : FindRel(null, parts[0]);
            if (info == null) return;
            // strings compare case-insensitively: make text columns citext
            using (var q = new NpgsqlCommand("SELECT attname FROM pg_attribute WHERE attrelid = $1::bigint::oid AND attnum > 0 AND NOT attisdropped AND atttypid IN ('text'::regtype, 'varchar'::regtype, 'bpchar'::regtype)", Pg))
            {
                q.Parameters.Add(new NpgsqlParameter { Value = info.Oid });
                var cols = new List<string>();
                using (var rd = q.ExecuteReader()) while (rd.Read()) cols.Add(rd.GetString(0));
                string qn = Catalog.Quote(info.Schema) + "." + Catalog.Quote(info.PgName);
                foreach (var col in cols) RunPg($"ALTER TABLE {qn} ALTER COLUMN {Catalog.Quote(col)} TYPE qx.citext");
                if (cols.Count > 0) { Catalog.Invalidate(); info = parts.Length > 1 ? FindRel(parts[0], parts[1]) : FindRel(null, parts[0]); }
            }
            using var c = new NpgsqlCommand("INSERT INTO qx.columns (sch, tbl, col, name, ord, sqltype) VALUES ($1,$2,$3,$4,$5,$6) ON CONFLICT (sch, tbl, col) DO UPDATE SET name = excluded.name, sqltype = excluded.sqltype, ord = excluded.ord", Pg);
            foreach (var col in info.Cols)
            {
                c.Parameters.Clear();
                foreach (var v in new object[] { info.Schema, info.PgName, col.PgName, col.Name, col.AttNum, col.Type.ToString() }) c.Parameters.Add(new NpgsqlParameter { Value = v });
                c.ExecuteNonQuery();
            }
            Catalog.Invalidate();
        }
        catch (Exception e) { _srv.Log("register: " + e.Message); }
    }

    // ---------------- result sets ----------------
    void SendResult(NpgsqlDataReader rd, Translated tr, Frame f, bool schemaOnly)
    {
        var schema = rd.GetColumnSchema();
        var rels = Catalog.Load(Pg, schema.Select(c => (long)(c.TableOID)));
        int n = schema.Count;
        var cols = new List<TdsWriter.Column>(n);
        // map result columns to select-list items
        var items = tr.Items; int stars = items?.Count(i => i.Star) ?? 0;
        SelItem ItemFor(int k)
        {
            if (items == null || stars > 1) return null;
            if (stars == 0) return items.Count == n ? items[k] : null;
            int si = items.FindIndex(i => i.Star); int after = items.Count - si - 1;
            if (k < si) return items[k];
            if (k >= n - after) return items[items.Count - (n - k)];
            return null;
        }
        var tables = new List<long>();
        for (int k = 0; k < n; k++)
        {
            var sc = schema[k]; var it = ItemFor(k);
            RelInfo rel = sc.TableOID != 0 ? rels.GetValueOrDefault(sc.TableOID) : null;
            var bc = rel?.ByAtt(sc.ColumnAttributeNumber ?? 0);
            ColInfo guess = null; // a column of the same name in a table of the statement (set operations, CTEs)
            if (bc == null && (it == null || it.Star) && tr.Rels != null)
                foreach (var r in tr.Rels) { guess = r.Col(sc.ColumnName); if (guess != null) break; }
            SqlType pgType = Catalog.FromPgOid(sc.TypeOID, sc.NumericPrecision, sc.NumericScale, sc.ColumnSize);
            if (sc.DataTypeName == "citext" || sc.DataTypeName == "qx.citext") pgType = SqlType.VarcharMax;
            SqlType type = bc?.Type ?? (it?.Hint != null && Compatible(it.Hint, pgType) ? it.Hint : pgType);
            if (bc != null && !Compatible(type, pgType)) type = pgType;
            if (guess != null && bc == null && guess.Type.Name != "tinyint" && Compatible(guess.Type, pgType)) type = guess.Type;
            string name = it != null && !it.Star ? (it.ColRef && bc != null && string.Equals(it.Name, bc.PgName, StringComparison.OrdinalIgnoreCase) ? bc.Name : it.Name) : (bc != null && string.Equals(bc.PgName, sc.ColumnName, StringComparison.OrdinalIgnoreCase) ? bc.Name : null) ?? (bc == null ? guess?.Name : null) ?? sc.ColumnName;
            var col = new TdsWriter.Column { Name = name ?? "", Type = type, Nullable = bc?.Nullable ?? true, Identity = bc?.Identity ?? false };
            if (bc != null)
            {
                col.Updatable = !col.Identity; col.BaseName = bc.Name;
                int ti = tables.IndexOf(rel.Oid); if (ti < 0) { tables.Add(rel.Oid); ti = tables.Count - 1; }
                col.TableNum = ti + 1;
                col.Key = bc.Key || (!rel.Cols.Any(c => c.Key) && bc.Identity);
            }
            else col.Expression = true;
            cols.Add(col);
        }
        FlushPending();
        W.ColMetadata(cols);
        if (_browse)
        {
            W.TabName(tables.Select(o => rels[o].Name).ToList());
            W.ColInfo(cols);
        }
        long rows = 0;
        if (!schemaOnly)
        {
            var types = cols.Select(c => c.Type).ToArray();
            while (!_attn && rd.Read())
            {
                W.Byte(0xD1);
                for (int k = 0; k < n; k++)
                {
                    object v;
                    try { v = rd.IsDBNull(k) ? null : rd.GetValue(k); }
                    catch (Exception e) when (e is InvalidCastException or OverflowException or NotSupportedException)
                    {
                        try { v = types[k].IsNumeric ? Convert.ToDecimal(Math.Round(rd.GetDouble(k), 10)) : rd.GetFieldValue<string>(k); } catch { v = null; }
                    }
                    W.Value(types[k], TdsWriter.Fit(types[k], v));
                }
                rows++;
            }
        }
        _rowCount = rows;
        StmtDone(f, 0xC1, rows, true);
    }

    static bool Compatible(SqlType hint, SqlType pg)
    {
        string H(SqlType t) => t.Name switch
        {
            "tinyint" or "smallint" => "i2", "int" => "i4", "bigint" => "i8", "bit" => "b", "real" => "f4", "float" => "f8",
            "decimal" or "numeric" or "money" or "smallmoney" => "n", "datetime" or "smalldatetime" or "datetime2" => "ts", "date" => "d",
            "uniqueidentifier" => "u", "varbinary" or "binary" or "image" => "bin", _ => "s"
        };
        return H(hint) == H(pg);
    }

    // ---------------- IHost ----------------
    public SqlType VarType(string name) => null;
    public RelInfo FindRel(string schema, string name)
    {
        if (_relGen != Catalog.Generation) { _relCache.Clear(); _relGen = Catalog.Generation; }
        string key = (schema ?? "") + "." + name + "@" + _db;
        if (_relCache.TryGetValue(key, out var r)) return r;
        try { r = Catalog.Find(Pg, schema, name); } catch { r = null; }
        _relCache[key] = r;
        return r;
    }
    public object AtAt(string name) => name switch
    {
        "@@rowcount" => (int)_rowCount, "@@trancount" => _tranCount, "@@error" => _lastError, "@@spid" => _spid, "@@identity" => null,
        "@@version" => "Microsoft SQL Server 2016 (SP1) - 13.0.4001.0 (X64) QUALANIX stand-in on PostgreSQL", "@@servername" => "QXSQL",
        "@@language" => "us_english", "@@max_precision" => 38, "@@textsize" => 2147483647, "@@options" => 5496,
        _ => null
    };

    /// <summary>Host view of the session with the variables of one frame.</summary>
    sealed class HostFor : IHost
    {
        readonly Session _s; readonly Frame _f;
        public HostFor(Session s, Frame f) { _s = s; _f = f; }
        public string Db => _s.Db;
        public SqlType VarType(string name) => _f.Vars.TryGetValue(name, out var v) ? v.Type : null;
        public RelInfo FindRel(string schema, string name) => _s.FindRel(schema, name);
        public bool SchemaExists(string name) => _s.SchemaExists(name);
        public object AtAt(string name) => name == "@@identity" ? null : _s.AtAt(name);
    }

    // ---------------- errors ----------------
    (int num, byte cls, string msg) MapError(Exception e)
    {
        switch (e)
        {
            case SqlError s: return (s.Number, s.Class, s.Message);
            case PostgresException p:
                string obj(string s) => s ?? "";
                switch (p.SqlState)
                {
                    case "42P01": return (208, 16, $"Invalid object name '{ExtractQuoted(p.MessageText)}'.");
                    case "42703": return (207, 16, $"Invalid column name '{ExtractQuoted(p.MessageText)}'.");
                    case "23505":
                        {
                            bool pk = obj(p.ConstraintName).EndsWith("_pkey");
                            string dup = p.Detail != null ? System.Text.RegularExpressions.Regex.Match(p.Detail, @"=\((.*)\)").Groups[1].Value : "";
                            return pk ? (2627, (byte)14, $"Violation of PRIMARY KEY constraint '{p.ConstraintName}'. Cannot insert duplicate key in object 'dbo.{p.TableName}'. The duplicate key value is ({dup}).")
                                      : (2601, (byte)14, $"Cannot insert duplicate key row in object 'dbo.{p.TableName}' with unique index '{p.ConstraintName}'. The duplicate key value is ({dup}).");
                        }
                    case "23502": return (515, 16, $"Cannot insert the value NULL into column '{p.ColumnName}', table '{_db}.dbo.{p.TableName}'; column does not allow nulls. INSERT fails.");
                    case "23514":
                        if (obj(p.ConstraintName).StartsWith("qx_len_")) return (8152, 16, "String or binary data would be truncated.");
                        return (547, 16, $"The statement conflicted with the CHECK constraint \"{p.ConstraintName}\". The conflict occurred in database \"{_db}\", table \"dbo.{p.TableName}\".");
                    case "23503": return (547, 16, $"The statement conflicted with the FOREIGN KEY constraint \"{p.ConstraintName}\". The conflict occurred in database \"{_db}\", table \"dbo.{p.TableName}\".");
                    case "22001": return (8152, 16, "String or binary data would be truncated.");
                    case "42601": return (102, 15, $"Incorrect syntax near '{SyntaxNear(p)}'. ({p.MessageText})");
                    case "22012": return (8134, 16, "Divide by zero error encountered.");
                    case "22003": return (8115, 16, "Arithmetic overflow error converting expression to data type int.");
                    case "22P02": case "22007": case "22008": return (245, 16, $"Conversion failed: {p.MessageText}.");
                    case "42P07": return (2714, 16, $"There is already an object named '{ExtractQuoted(p.MessageText)}' in the database.");
                    case "42883": return (195, 15, $"{p.MessageText}.");
                    case "42702": return (209, 16, $"Ambiguous column name '{ExtractQuoted(p.MessageText)}'.");
                    case "57014": return (0, 11, "Operation cancelled by user.");
                    case "3F000": return (2760, 16, p.MessageText);
                    default: return (50000, 16, $"{p.MessageText} [{p.SqlState}]");
                }
            case NpgsqlException n: return (50000, 16, n.Message);
            case ArgumentException or IndexOutOfRangeException or InvalidOperationException or NullReferenceException or FormatException:
                return (102, 15, $"Incorrect syntax in the statement ({e.Message}).");
            default: return (50000, 16, e.Message);
        }
    }
    static string ExtractQuoted(string s)
    {
        var m = System.Text.RegularExpressions.Regex.Match(s ?? "", "\"([^\"]*)\"");
        if (m.Success) return m.Groups[1].Value;
        m = System.Text.RegularExpressions.Regex.Match(s ?? "", @"(?:column|relation) (\S+) does not exist");
        return m.Success ? m.Groups[1].Value.Split('.')[^1] : s;
    }
    static string SyntaxNear(PostgresException p)
    {
        var m = System.Text.RegularExpressions.Regex.Match(p.MessageText ?? "", "at or near \"([^\"]*)\"");
        return m.Success ? m.Groups[1].Value : "end of statement";
    }
}
