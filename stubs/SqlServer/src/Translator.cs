// Stand-in for SQL Server, for this project's tests and runs: rewrites one T-SQL statement (token list) into PostgreSQL SQL.
namespace QxSqlServer;

public interface IHost
{
    string Db { get; }
    SqlType VarType(string name);
    RelInfo FindRel(string schema, string name);
    bool SchemaExists(string name);
    object AtAt(string name); // @@rowcount etc.
}

public sealed class SelItem { public string Name; public bool Star, ColRef, Assign; public string Var; public SqlType Hint; public string Qual; }

public sealed class Translated
{
    public string Sql; public List<string> Params = new(); public string Kind = "OTHER";
    public List<SelItem> Items; public RelInfo Target; public string CreatedRel; public List<(string col, string name, SqlType type)> CreatedCols;
    public List<Tok> TopDml; public bool NoCache; public List<RelInfo> Rels;
    public bool Returns => Kind == "SELECT";
}

public sealed class Translator
{
    readonly IHost _h;
    readonly Dictionary<string, RelInfo> _scope = new();
    readonly List<RelInfo> _rels = new();
    Translated _r;
    public Translator(IHost h) { _h = h; }

    static readonly HashSet<string> PgReserved = new()
    {
        "analyse","analyze","array","asymmetric","both","deferrable","do","initially","lateral","leading","limit","localtime","localtimestamp",
        "placing","returning","symmetric","trailing","variadic","window","false","true","binary","freeze","verbose","ilike","notnull","overlaps",
        "similar","tablesample","concurrently","collation","current_catalog","current_role","current_schema"
    };
    static readonly HashSet<string> Keywords = new()
    {
        "select","from","where","and","or","not","as","on","join","inner","left","right","full","outer","cross","group","by","order","having","union","all",
        "distinct","top","case","when","then","else","end","is","null","in","exists","between","like","asc","desc","into","values","set","update","delete",
        "insert","with","over","partition","except","intersect","apply","percent","ties","option","nolock","escape","collate"
    };
    static readonly HashSet<string> Hints = new() { "nolock","readuncommitted","updlock","rowlock","tablock","tablockx","holdlock","index","noexpand","readpast","xlock","paglock","serializable","repeatableread","readcommitted","forceseek","nowait" };

    public Translated Translate(List<Tok> src)
    {
        var t = src.Select(x => x.Clone()).ToList();
        _r = new Translated();
        Names(t);
        Scope(t);
        MarkPlus(t);
        Top(t);
        int main = MainStart(t);
        string k = main < t.Count ? t[main].Lower : "";
        if (k == "select") { _r.Kind = "SELECT"; _r.Items = SelectItems(t, main); if (IntoPos(t, main) >= 0) { _r.Kind = "SELECTINTO"; } }
        t = X(t);
        NullsOrder(t);
        main = MainStart(t);
        switch (k)
        {
            case "update": _r.Kind = "UPDATE"; t = Update(t, main); break;
            case "delete": _r.Kind = "DELETE"; t = Delete(t, main); break;
            case "insert": _r.Kind = "INSERT"; t = Insert(t, main); break;
            case "select": if (_r.Kind == "SELECTINTO") t = SelectInto(t, main); break;
            case "truncate": t.Add(Tok.W("restart")); t.Add(Tok.W("identity")); _r.Kind = "DDL"; break;
        }
        _r.Sql = Lexer.Render(t);
        _r.Rels = _rels;
        return _r;
    }

    // ---------- names ----------
    /// <summary>Folds identifiers to lower case, drops the dbo schema and empty name parts (db..t), quotes PostgreSQL-reserved words.</summary>
    void Names(List<Tok> t)
    {
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            if (x.K == TK.Word) { x.V = x.V.ToLowerInvariant(); if (PgReserved.Contains(x.V) && !(i > 0 && t[i - 1].K == TK.Word && (t[i - 1].V == "cast" || t[i - 1].V == "as"))) x.K = TK.QIdent; }
            else if (x.K == TK.QIdent) x.V = x.V.ToLowerInvariant();
        }
        // dotted chains
        for (int i = 0; i < t.Count; i++)
        {
            if (!(t[i].IsName || t[i].K == TK.Dot)) continue;
            if (i > 0 && (t[i - 1].K == TK.Dot || t[i - 1].IsName && t[i].K == TK.Dot)) continue;
            int j = i; var parts = new List<Tok>();
            // parse name (. name?)*
            if (t[j].IsName) { parts.Add(t[j]); j++; } else { parts.Add(null); }
            while (j < t.Count && t[j].K == TK.Dot)
            {
                j++;
                if (j < t.Count && t[j].IsName) { parts.Add(t[j]); j++; }
                else if (j < t.Count && t[j].IsOp("*")) { parts.Add(t[j]); j++; break; }
                else parts.Add(null);
            }
            if (parts.Count < 2) continue;
            var keep = new List<Tok>();
            for (int p = 0; p < parts.Count; p++)
            {
                var pt = parts[p];
                if (pt == null) continue;
                if (p < parts.Count - 1 && (pt.V == "dbo" || pt.V == "tempdb" || (pt.V == "sys" && p == parts.Count - 2))) continue;
                keep.Add(pt);
            }
            // a leading database name that is the current database is kept (schema), others are kept too (schemas)
            var repl = new List<Tok>();
            for (int p = 0; p < keep.Count; p++) { if (p > 0) repl.Add(new Tok(TK.Dot, ".")); repl.Add(keep[p]); }
            repl[0].Space = t[i].Space;
            t.RemoveRange(i, j - i); t.InsertRange(i, repl);
            i += repl.Count - 1;
        }
    }

    static bool IsNameChainStart(List<Tok> t, int i) => t[i].IsName && !(i > 0 && t[i - 1].K == TK.Dot);
    static int ChainEnd(List<Tok> t, int i) { int j = i + 1; while (j + 1 < t.Count && t[j].K == TK.Dot && (t[j + 1].IsName || t[j + 1].IsOp("*"))) j += 2; return j; }
    static List<string> Chain(List<Tok> t, int i, int e) { var r = new List<string>(); for (int k = i; k < e; k += 2) r.Add(t[k].V); return r; }

    // ---------- scope (tables referenced and their aliases) ----------
    void Scope(List<Tok> t)
    {
        for (int i = 0; i < t.Count; i++)
        {
            if (!IsNameChainStart(t, i)) continue;
            var prev = i > 0 ? t[i - 1] : null;
            bool tablePos = prev != null && prev.K == TK.Word && prev.V is "from" or "join" or "update" or "into" or "table" or "delete" or "apply"
                || prev != null && prev.K == TK.Comma && InFromClause(t, i);
            if (!tablePos) continue;
            int e = ChainEnd(t, i); var ch = Chain(t, i, e);
            var rel = ch.Count == 1 ? _h.FindRel(null, ch[0]) : _h.FindRel(ch[^2], ch[^1]);
            if (rel == null) continue;
            _rels.Add(rel);
            _scope[ch[^1]] = rel;
            int a = e; if (a < t.Count && t[a].Is("as")) a++;
            if (a < t.Count && t[a].IsName && !Keywords.Contains(t[a].V) && !(t[a].K == TK.Word && t[a].V is "where" or "set" or "left" or "right" or "inner" or "join" or "on" or "group" or "order" or "full" or "cross" or "outer" or "with" or "union" or "values" or "select" or "option"))
                _scope[t[a].V] = rel;
        }
    }
    static bool InFromClause(List<Tok> t, int i)
    {
        int d = 0;
        for (int k = i - 1; k >= 0; k--)
        {
            if (t[k].K == TK.RParen) d++;
            else if (t[k].K == TK.LParen) { if (d == 0) return false; d--; }
            else if (d == 0 && t[k].K == TK.Word)
            {
                if (t[k].V is "from") return true;
                if (t[k].V is "select" or "where" or "set" or "on" or "by" or "having" or "values") return false;
            }
        }
        return false;
    }

    ColInfo LookupCol(List<string> chain)
    {
        if (chain.Count >= 2)
        {
            if (_scope.TryGetValue(chain[^2], out var rel)) return rel.Col(chain[^1]);
            return null;
        }
        foreach (var r in _rels) { var c = r.Col(chain[0]); if (c != null) return c; }
        return null;
    }

    // ---------- expression typing ----------
    static readonly HashSet<string> StrFns = new() { "ltrim","rtrim","upper","lower","substring","replace","left","right","str","space","replicate","reverse","stuff","char","nchar","concat","quotename","datename","format","trim","db_name","user_name","suser_sname","object_name","col_name","type_name" };
    static readonly HashSet<string> IntFns = new() { "len","charindex","datalength","count","datepart","year","month","day","datediff","checksum","patindex","isnumeric","object_id","ascii","unicode","sign" };

    SqlType TypeOf(List<Tok> t, int s, int e)
    {
        while (s < e && t[s].K == TK.LParen && Lexer.Match(t, s) == e - 1) { s++; e--; }
        if (s >= e) return null;
        // concatenation marked inside this span makes it a string
        int d = 0;
        for (int k = s; k < e; k++)
        {
            if (t[k].K == TK.LParen) d++; else if (t[k].K == TK.RParen) d--;
            else if (d == 0 && t[k].Mark == 1) return SqlType.VarcharMax;
        }
        var x = t[s];
        if (e - s == 1)
        {
            switch (x.K)
            {
                case TK.Str: return x.N ? new SqlType("nvarchar", Math.Max(1, x.V.Length)) : new SqlType("varchar", Math.Max(1, x.V.Length));
                case TK.Num: return x.V.Contains('e') || x.V.Contains('E') ? SqlType.Float : x.V.Contains('.') ? new SqlType("numeric", 0, 38, 10) : SqlType.Int;
                case TK.Var: return x.V.Equals("@@identity", StringComparison.OrdinalIgnoreCase) ? new SqlType("numeric", 0, 38, 0) : x.V.StartsWith("@@") ? null : _h.VarType(x.V);
            }
        }
        if (x.Is("select"))
        {
            int k = s + 1, dd = 0;
            while (k < e && (t[k].Is("distinct") || t[k].Is("all"))) k++;
            int st = k;
            while (k < e && !(dd == 0 && (t[k].K == TK.Comma || t[k].Is("from") || t[k].Is("as") || t[k].Is("where")))) { if (t[k].K == TK.LParen) dd++; else if (t[k].K == TK.RParen) dd--; k++; }
            return k > st ? TypeOf(t, st, k) : null;
        }
        if (x.K == TK.Word && x.V is "case")
        {
            for (int k = s + 1; k < e; k++) if (t[k].Is("then")) { int st = k + 1, en = st, dd = 0; while (en < e && !(dd == 0 && (t[en].Is("when") || t[en].Is("else") || t[en].Is("end")))) { if (t[en].K == TK.LParen) dd++; else if (t[en].K == TK.RParen) dd--; en++; } return TypeOf(t, st, en); }
            return null;
        }
        if (x.K == TK.Word && s + 1 < e && t[s + 1].K == TK.LParen)
        {
            int m = Lexer.Match(t, s + 1);
            if (m == e - 1) return FnType(x.V, t, s + 2, m);
        }
        if (x.IsName && IsNameChainStart(t, s))
        {
            int ce = ChainEnd(t, s);
            if (ce == e) return LookupCol(Chain(t, s, ce))?.Type;
            // arithmetic: first operand decides, float/numeric win
            var first = LookupCol(Chain(t, s, ce))?.Type;
            return first?.IsString == true ? null : first;
        }
        return null;
    }

    SqlType FnType(string fn, List<Tok> t, int s, int e)
    {
        var args = Args(t, s, e);
        switch (fn)
        {
            case "cast":
                {
                    int a = -1, d = 0;
                    for (int k = s; k < e; k++) { if (t[k].K == TK.LParen) d++; else if (t[k].K == TK.RParen) d--; else if (d == 0 && t[k].Is("as")) a = k; }
                    return a < 0 ? null : ParseType(t, a + 1, e);
                }
            case "convert": return args.Count > 0 ? ParseType(t, args[0].s, args[0].e) : null;
            case "isnull": case "coalesce":
                foreach (var a in args) { var ty = TypeOf(t, a.s, a.e); if (ty != null) return ty; }
                return null;
            case "nullif": case "min": case "max": case "abs": case "round": case "floor": case "ceiling":
                return args.Count > 0 ? TypeOf(t, args[0].s, args[0].e) : null;
            case "sum": case "avg":
                {
                    var a = args.Count > 0 ? TypeOf(t, args[0].s, args[0].e) : null;
                    if (a == null) return null;
                    if (a.Name is "tinyint" or "smallint" or "int") return SqlType.Int;
                    if (a.Name == "real") return SqlType.Float;
                    return a;
                }
            case "getdate": case "dateadd": case "getutcdate": return SqlType.DateTime;
            case "square": case "sqrt": case "power": case "rand": case "log": case "exp": case "log10": return SqlType.Float;
            case "newid": return new SqlType("uniqueidentifier");
            case "scope_identity": case "ident_current": return new SqlType("numeric", 0, 38, 0);
        }
        if (StrFns.Contains(fn)) return SqlType.VarcharMax;
        if (IntFns.Contains(fn)) return SqlType.Int;
        return null;
    }

    List<(int s, int e)> Args(List<Tok> t, int s, int e)
    {
        var r = new List<(int, int)>(); int d = 0, st = s;
        for (int k = s; k < e; k++)
        {
            if (t[k].K == TK.LParen) d++; else if (t[k].K == TK.RParen) d--;
            else if (d == 0 && t[k].K == TK.Comma) { r.Add((st, k)); st = k + 1; }
        }
        if (e > s) r.Add((st, e));
        return r;
    }

    static SqlType ParseType(List<Tok> t, int s, int e)
    {
        if (s >= e) return null;
        var txt = string.Concat(t.Skip(s).Take(e - s).Select(x => x.K == TK.Comma ? "," : x.V));
        try { return SqlType.Parse(txt); } catch { return null; }
    }

    // ---------- '+' typing ----------
    void MarkPlus(List<Tok> t)
    {
        for (int i = 0; i < t.Count; i++)
        {
            if (!t[i].IsOp("+")) continue;
            var p = i > 0 ? t[i - 1] : null;
            if (p == null || p.K is TK.Op or TK.LParen or TK.Comma || p.K == TK.Word && p.V is "select" or "where" or "and" or "or" or "then" or "else" or "when" or "return" or "set" or "on" or "by" or "in" or "not" or "is" or "case" or "values")
            { t[i].Mark = 2; continue; }
            int ls = PrimaryStart(t, i - 1);
            bool chain = ls > 0 && t[ls - 1].IsOp("+") && t[ls - 1].Mark == 1;
            int rs = i + 1; while (rs < t.Count && (t[rs].IsOp("+") || t[rs].IsOp("-"))) rs++;
            int re = PrimaryEnd(t, rs);
            var lt = TypeOf(t, ls, i); var rt = rs < re ? TypeOf(t, rs, re) : null;
            if (chain || lt?.IsString == true || rt?.IsString == true) t[i].Mark = 1;
        }
    }
    static int PrimaryStart(List<Tok> t, int i)
    {
        if (i < 0) return 0;
        if (t[i].K == TK.RParen)
        {
            int d = 0, k = i;
            for (; k >= 0; k--) { if (t[k].K == TK.RParen) d++; else if (t[k].K == TK.LParen && --d == 0) break; }
            if (k > 0 && t[k - 1].K == TK.Word && !Keywords.Contains(t[k - 1].V)) k--;
            return Math.Max(k, 0);
        }
        if (t[i].Is("end"))
        {
            int d = 0, k = i;
            for (; k >= 0; k--) { if (t[k].Is("end")) d++; else if (t[k].Is("case") && --d == 0) break; }
            return Math.Max(k, 0);
        }
        int j = i;
        while (j >= 2 && t[j - 1].K == TK.Dot && t[j - 2].IsName) j -= 2;
        return j;
    }
    static int PrimaryEnd(List<Tok> t, int i)
    {
        if (i >= t.Count) return i;
        if (t[i].K == TK.LParen) return Lexer.Match(t, i) + 1;
        if (t[i].Is("case")) { int d = 0; for (int k = i; k < t.Count; k++) { if (t[k].Is("case")) d++; else if (t[k].Is("end") && --d == 0) return k + 1; } return t.Count; }
        if (t[i].K == TK.Word && i + 1 < t.Count && t[i + 1].K == TK.LParen) return Lexer.Match(t, i + 1) + 1;
        if (t[i].IsName) return ChainEnd(t, i);
        return i + 1;
    }

    // ---------- TOP n -> LIMIT n ----------
    void Top(List<Tok> t)
    {
        for (int i = 0; i < t.Count; i++)
        {
            if (!t[i].Is("top")) continue;
            var p = i > 0 ? t[i - 1] : null;
            if (p == null || !(p.Is("select") || p.Is("distinct") || p.Is("all") || p.Is("update") || p.Is("delete") || p.Is("insert"))) continue;
            int j = i + 1; List<Tok> n;
            if (t[j].K == TK.LParen) { int m = Lexer.Match(t, j); n = t.GetRange(j, m - j + 1); j = m + 1; }
            else { n = new List<Tok> { t[j] }; j++; }
            bool percent = false;
            if (j < t.Count && t[j].Is("percent")) { percent = true; j++; }
            // WITH TIES is removed here, so only n rows are kept. SQL Server also returns the
            // further rows that tie with the last one on the ORDER BY values.
            if (j + 1 < t.Count && t[j].Is("with") && t[j + 1].Is("ties")) j += 2;
            t.RemoveRange(i, j - i);
            if (p.Is("update") || p.Is("delete") || p.Is("insert")) { _r.TopDml = n; i--; continue; }
            // In this stub TOP n PERCENT is removed with no LIMIT put in its place, so the query
            // returns all its rows. SQL Server returns only that percentage of them.
            if (percent) { i--; continue; }
            // end of this query: closing paren of the enclosing level, a set operator at this level, or the statement end
            int d = 0, e = i;
            for (; e < t.Count; e++)
            {
                if (t[e].K == TK.LParen) d++;
                else if (t[e].K == TK.RParen) { if (d == 0) break; d--; }
                else if (d == 0 && (t[e].Is("union") || t[e].Is("except") || t[e].Is("intersect") || t[e].K == TK.Semi)) break;
            }
            var lim = new List<Tok> { Tok.W("limit") }; lim.AddRange(n.Select(x => x.Clone()));
            t.InsertRange(e, lim);
            i--;
        }
    }

    /// <summary>SQL Server sorts NULLs first ascending and last descending.</summary>
    static void NullsOrder(List<Tok> t)
    {
        for (int i = 0; i + 1 < t.Count; i++)
        {
            if (!(t[i].Is("order") && t[i + 1].Is("by"))) continue;
            int d = 0, k = i + 2, itemStart = k;
            var ends = new List<int>();
            for (; k < t.Count; k++)
            {
                var x = t[k];
                if (x.K == TK.LParen) d++;
                else if (x.K == TK.RParen) { if (d == 0) break; d--; }
                else if (d == 0 && (x.K == TK.Semi || x.K == TK.Word && x.V is "limit" or "offset" or "fetch" or "for" or "option" or "union" or "except" or "intersect" or "rows" or "range" or "groups")) break;
                else if (d == 0 && x.K == TK.Comma) ends.Add(k);
            }
            ends.Add(k);
            for (int q = ends.Count - 1; q >= 0; q--)
            {
                int end = ends[q]; var last = t[end - 1];
                if (last.Is("first") || last.Is("last")) continue;
                t.InsertRange(end, new[] { Tok.W("nulls"), Tok.W(last.Is("desc") ? "last" : "first") });
            }
        }
    }

    int MainStart(List<Tok> t)
    {
        if (t.Count == 0 || !t[0].Is("with")) return 0;
        int d = 0;
        for (int i = 1; i < t.Count; i++)
        {
            if (t[i].K == TK.LParen) d++; else if (t[i].K == TK.RParen) d--;
            else if (d == 0 && t[i].K == TK.Word && t[i].V is "select" or "insert" or "update" or "delete") return i;
        }
        return 0;
    }

    static int IntoPos(List<Tok> t, int sel)
    {
        int d = 0;
        for (int i = sel + 1; i < t.Count; i++)
        {
            if (t[i].K == TK.LParen) d++; else if (t[i].K == TK.RParen) d--;
            else if (d == 0 && t[i].Is("into")) return i;
            else if (d == 0 && (t[i].Is("from") || t[i].Is("union"))) return -1;
        }
        return -1;
    }

    // ---------- select list ----------
    List<SelItem> SelectItems(List<Tok> t, int sel)
    {
        int s = sel + 1;
        while (s < t.Count && (t[s].Is("distinct") || t[s].Is("all"))) s++;
        int e = s, d = 0;
        for (; e < t.Count; e++)
        {
            if (t[e].K == TK.LParen) d++; else if (t[e].K == TK.RParen) { if (d == 0) break; d--; }
            else if (d == 0 && t[e].K == TK.Word && t[e].V is "from" or "into" or "where" or "group" or "order" or "union" or "having" or "except" or "intersect" or "limit" or "option") break;
        }
        var items = new List<SelItem>();
        var spans = Args(t, s, e);
        // rebuild the list with aliases normalised to "expr AS alias"
        var rebuilt = new List<Tok>();
        foreach (var (a, b) in spans)
        {
            var it = new SelItem(); var seg = t.GetRange(a, b - a);
            if (seg.Count >= 3 && seg[0].K == TK.Var && seg[1].IsOp("=")) { it.Assign = true; it.Var = seg[0].V; seg = seg.GetRange(2, seg.Count - 2); }
            else if (seg.Count >= 3 && seg[0].IsName && seg[1].IsOp("=") && !(seg.Count > 2 && seg[2].IsOp("="))) { it.Name = seg[0].Raw ?? seg[0].V; var al = seg[0]; seg = seg.GetRange(2, seg.Count - 2); seg.Add(Tok.W("as")); seg.Add(AliasTok(al)); }
            else if (seg.Count >= 2 && seg[^1].IsName && seg[^2].Is("as")) { it.Name = seg[^1].Raw; seg[^1] = AliasTok(seg[^1]); }
            else if (seg.Count >= 2 && seg[^1].IsName && !Keywords.Contains(seg[^1].V) && (seg[^2].K is TK.RParen or TK.Str or TK.Num or TK.Var || seg[^2].IsName || seg[^2].Is("end")) && seg[^2].K != TK.Dot)
            { it.Name = seg[^1].Raw; var al = seg[^1]; seg.RemoveAt(seg.Count - 1); seg.Add(Tok.W("as")); seg.Add(AliasTok(al)); }
            int exprEnd = seg.Count; if (it.Name != null && !it.Assign) exprEnd -= 2;
            if (exprEnd == 1 && seg[0].IsOp("*")) it.Star = true;
            else if (exprEnd >= 3 && seg[exprEnd - 1].IsOp("*") && seg[exprEnd - 2].K == TK.Dot) { it.Star = true; it.Qual = seg[exprEnd - 3].V; }
            else if (exprEnd > 0 && seg[0].IsName && ChainEnd(seg, 0) == exprEnd)
            { it.ColRef = true; it.Name ??= seg[exprEnd - 1].Raw; it.Hint = LookupCol(Chain(seg, 0, exprEnd))?.Type; }
            else { it.Name ??= ""; it.Hint = TypeOf(seg, 0, exprEnd); }
            if (rebuilt.Count > 0) rebuilt.Add(new Tok(TK.Comma, ","));
            rebuilt.AddRange(seg);
            items.Add(it);
        }
        t.RemoveRange(s, e - s); t.InsertRange(s, rebuilt);
        return items;
    }
    static Tok AliasTok(Tok a) => new(TK.QIdent, a.V.ToLowerInvariant()) { Space = true, Raw = a.Raw };

    // ---------- expression translation ----------
    static readonly Dictionary<string, string> DateParts = new()
    {
        ["yy"] = "year", ["yyyy"] = "year", ["year"] = "year", ["qq"] = "quarter", ["q"] = "quarter", ["quarter"] = "quarter", ["mm"] = "month", ["m"] = "month", ["month"] = "month",
        ["dy"] = "dayofyear", ["y"] = "dayofyear", ["dayofyear"] = "dayofyear", ["dd"] = "day", ["d"] = "day", ["day"] = "day", ["wk"] = "week", ["ww"] = "week", ["week"] = "week",
        ["dw"] = "weekday", ["w"] = "weekday", ["weekday"] = "weekday", ["hh"] = "hour", ["hour"] = "hour", ["mi"] = "minute", ["n"] = "minute", ["minute"] = "minute",
        ["ss"] = "second", ["s"] = "second", ["second"] = "second", ["ms"] = "millisecond", ["millisecond"] = "millisecond"
    };
    static readonly Dictionary<string, string> Renames = new()
    {
        ["len"] = "qx.tsql_len", ["newid"] = "gen_random_uuid", ["getdate"] = "qx.tsql_getdate", ["getutcdate"] = "qx.tsql_getdate",
        ["sysdatetime"] = "qx.tsql_getdate", ["rand"] = "qx.tsql_rand", ["checksum"] = "qx.tsql_checksum", ["charindex"] = "qx.tsql_charindex", ["space"] = "qx.tsql_space",
        ["replicate"] = "repeat", ["datalength"] = "octet_length", ["isnumeric"] = "qx.tsql_isnumeric", ["round"] = "qx.tsql_round", ["str"] = "qx.tsql_str",
        ["stuff"] = "qx.tsql_stuff", ["quotename"] = "qx.tsql_quotename", ["ceiling"] = "ceil", ["log10"] = "log", ["count"] = "qx.tsql_count", ["count_big"] = "count",
        ["sum"] = "qx.tsql_sum", ["avg"] = "qx.tsql_avg", ["stdev"] = "stddev_samp", ["stdevp"] = "stddev_pop", ["var"] = "var_samp", ["varp"] = "var_pop",
        ["object_id"] = "qx.tsql_object_id", ["objectproperty"] = "qx.tsql_objectproperty", ["col_length"] = "qx.tsql_col_length", ["scope_identity"] = "qx.tsql_identity",
        ["ident_current"] = "qx.tsql_identity", ["db_name"] = "current_schema", ["char"] = "chr", ["nchar"] = "chr", ["unicode"] = "ascii", ["datename"] = "qx.tsql_datename",
        ["db_id"] = "qx.tsql_db_id", ["datepart"] = "qx.tsql_datepart", ["dateadd"] = "qx.tsql_dateadd", ["datediff"] = "qx.tsql_datediff"
    };

    List<Tok> X(List<Tok> t) => X(t, 0, t.Count);

    List<Tok> X(List<Tok> t, int s, int e)
    {
        var o = new List<Tok>(); var inList = new Stack<bool>();
        for (int i = s; i < e; i++)
        {
            var x = t[i];
            switch (x.K)
            {
                case TK.Var:
                    if (x.V.Equals("@@identity", StringComparison.OrdinalIgnoreCase)) { o.Add(new Tok(TK.Word, "qx.tsql_identity()") { Space = x.Space }); break; }
                    if (x.V.StartsWith("@@")) { _r.NoCache = true; o.Add(Literal(_h.AtAt(x.V.ToLowerInvariant()), x.Space)); break; }
                    {
                        string n = x.V.ToLowerInvariant(); int idx = _r.Params.IndexOf(n);
                        if (idx < 0) { _r.Params.Add(n); idx = _r.Params.Count - 1; }
                        o.Add(new Tok(TK.Word, "$" + (idx + 1)) { Space = x.Space });
                    }
                    break;
                case TK.Op:
                    if (x.V == "+" && x.Mark == 2) break;
                    if (x.V == "+" && x.Mark == 1) { o.Add(new Tok(TK.Op, "||") { Space = true }); break; }
                    if (x.V == "!<") { o.Add(new Tok(TK.Op, ">=") { Space = true }); break; }
                    if (x.V == "!>") { o.Add(new Tok(TK.Op, "<=") { Space = true }); break; }
                    o.Add(x); break;
                case TK.Str:
                    x.N = false;
                    {
                        var pv = i > s ? t[i - 1] : null; var nx = i + 1 < e ? t[i + 1] : null;
                        bool cmp = pv != null && pv.K == TK.Op && pv.V is "=" or "<>" or "!=" or "<" or ">" or "<=" or ">="
                                || nx != null && nx.K == TK.Op && nx.V is "=" or "<>" or "!=" or "<" or ">" or "<=" or ">="
                                || pv != null && (pv.K == TK.LParen || pv.K == TK.Comma) && inList.Count > 0 && inList.Peek();
                        if (cmp && !(nx != null && nx.K == TK.Op && nx.V == "+") && x.V.EndsWith(' ')) { x = x.Clone(); x.V = x.V.TrimEnd(' '); }
                    }
                    o.Add(x); break;
                case TK.Word:
                    {
                        var v = x.V;
                        var prev = i > s ? t[i - 1] : null;
                        // The COLLATE keyword and the collation name after it are both skipped in
                        // this stub, so no collation is applied. SQL Server compares and sorts by
                        // the named collation.
                        if (v == "collate" && i + 1 < e) { i++; break; }
                        // The ~* operator built here always matches case-insensitively. SQL
                        // Server's LIKE follows the collation, and it is case-sensitive under a
                        // case-sensitive one.
                        if (v == "like" && i + 1 < e && t[i + 1].K == TK.Str && t[i + 1].V.Contains('['))
                        {   // T-SQL LIKE character classes: use a case-insensitive regular expression
                            bool not = o.Count > 0 && o[^1].Is("not"); if (not) o.RemoveAt(o.Count - 1);
                            o.Add(Tok.O(not ? "!~*" : "~*")); o.Add(new Tok(TK.Str, LikeToRegex(t[i + 1].V)) { Space = true }); i++; break;
                        }
                        if (v is "current_timestamp") { o.Add(Tok.W("qx.tsql_getdate()")); break; }
                        // These three functions become a fixed string literal in this stub. SQL
                        // Server returns the name of the current login or database user.
                        if (v is "system_user" or "current_user" or "session_user") { o.Add(new Tok(TK.Str, "qi") { Space = true }); break; }
                        // Table hints such as NOLOCK, UPDLOCK or HOLDLOCK are dropped together
                        // with their parentheses, so they change no locking or isolation here. In
                        // SQL Server, NOLOCK reads uncommitted rows and UPDLOCK takes update
                        // locks.
                        if (v == "with" && i + 1 < e && t[i + 1].K == TK.LParen && i + 2 < e && t[i + 2].K == TK.Word && Hints.Contains(t[i + 2].V)) { i = Lexer.Match(t, i + 1); break; }
                        // A query-level OPTION (...) clause is dropped whole in this stub. SQL
                        // Server applies those options, for example MAXRECURSION, which limits how
                        // deep a recursive common table expression may go.
                        if (v == "option" && i + 1 < e && t[i + 1].K == TK.LParen && (prev == null || prev.K != TK.Comma)) { i = Lexer.Match(t, i + 1); break; }
                        if (v == "cross" && i + 1 < e && t[i + 1].Is("apply")) { o.Add(Tok.W("cross")); o.Add(Tok.W("join")); o.Add(Tok.W("lateral")); i++; break; }
                        if (v == "outer" && i + 1 < e && t[i + 1].Is("apply") && i + 2 < e && t[i + 2].K == TK.LParen)
                        {
                            int m = Lexer.Match(t, i + 2); int a = m + 1; if (a < e && t[a].Is("as")) a++;
                            o.Add(Tok.W("left")); o.Add(Tok.W("join")); o.Add(Tok.W("lateral"));
                            o.AddRange(X(t, i + 2, m + 1)); if (a < e && t[a].IsName) { o.Add(Tok.W("as")); o.Add(t[a]); } else a--;
                            o.Add(Tok.W("on")); o.Add(Tok.W("true")); i = a; break;
                        }
                        if (i + 1 < e && t[i + 1].K == TK.LParen && !(prev != null && prev.K == TK.Word && prev.V is "into" or "table" or "update" or "join" or "from" or "view" or "exists" or "index" or "insert" or "as") && Fn(t, i, o)) { i = Lexer.Match(t, i + 1); break; }
                        o.Add(x); break;
                    }
                case TK.RParen: if (inList.Count > 0) inList.Pop(); o.Add(x); break;
                case TK.LParen:
                    // a table hint without WITH: name (NOLOCK)
                    if (i + 2 < e && t[i + 1].K == TK.Word && Hints.Contains(t[i + 1].V) && t[i + 2].K == TK.RParen && i > s && t[i - 1].IsName) { i += 2; break; }
                    inList.Push(i > s && t[i - 1].Is("in"));
                    o.Add(x); break;
                default: o.Add(x); break;
            }
        }
        return o;
    }

    static string LikeToRegex(string p)
    {
        var sb = new System.Text.StringBuilder("^");
        for (int k = 0; k < p.Length; k++)
        {
            char c = p[k];
            if (c == '%') sb.Append(".*");
            else if (c == '_') sb.Append('.');
            else if (c == '[') { int j = p.IndexOf(']', k + 1); if (j < 0) { sb.Append("\\["); continue; } sb.Append('[').Append(p.Substring(k + 1, j - k - 1).Replace("\\", "\\\\")).Append(']'); k = j; }
            else if ("\\.^$|?*+(){}".Contains(c)) sb.Append('\\').Append(c);
            else sb.Append(c);
        }
        return sb.Append('$').ToString();
    }

    static Tok Literal(object v, bool space) => v switch
    {
        null => new Tok(TK.Word, "null") { Space = space },
        string s => new Tok(TK.Str, s) { Space = space },
        _ => new Tok(TK.Word, Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)) { Space = space }
    };

    /// <summary>Translates a function call at t[i] (name) with arguments in the parentheses at i+1; appends to o.</summary>
    bool Fn(List<Tok> t, int i, List<Tok> o)
    {
        string name = t[i].V; int m = Lexer.Match(t, i + 1);
        var args = Args(t, i + 2, m);
        List<Tok> A(int k) => X(t, args[k].s, args[k].e);
        void Call(string fn, IEnumerable<List<Tok>> a)
        {
            o.Add(new Tok(TK.Word, fn) { Space = t[i].Space }); o.Add(new Tok(TK.LParen, "("));
            bool first = true;
            foreach (var x in a) { if (!first) o.Add(new Tok(TK.Comma, ",")); first = false; o.AddRange(x); }
            o.Add(new Tok(TK.RParen, ")"));
        }
        IEnumerable<List<Tok>> All() => Enumerable.Range(0, args.Count).Select(A);
        switch (name)
        {
            case "cast":
                {
                    int a = -1, d = 0;
                    for (int k = i + 2; k < m; k++) { if (t[k].K == TK.LParen) d++; else if (t[k].K == TK.RParen) d--; else if (d == 0 && t[k].Is("as")) a = k; }
                    if (a < 0) return false;
                    var ty = ParseType(t, a + 1, m); var inner = X(t, i + 2, a);
                    o.AddRange(Cast(inner, ty, TypeOf(t, i + 2, a), t[i].Space));
                    return true;
                }
            case "convert":
                {
                    if (args.Count < 2) return false;
                    var ty = ParseType(t, args[0].s, args[0].e); var inner = A(1);
                    int style = args.Count > 2 && int.TryParse(string.Concat(t.Skip(args[2].s).Take(args[2].e - args[2].s).Select(x => x.V)), out var st) ? st : -1;
                    var srcType = TypeOf(t, args[1].s, args[1].e);
                    if (ty != null && ty.IsString && style >= 0)
                    {
                        // A style that is not in this table gives no format, and the value is then
                        // cast without formatting. The one exception is style 1 on a non-date
                        // source. SQL Server formats by further styles that this table does not
                        // list.
                        string fmt = style switch
                        {
                            101 => "MM/DD/YYYY", 1 => srcType?.Name is "datetime" or "date" or "smalldatetime" ? "MM/DD/YY" : null, 103 => "DD/MM/YYYY", 3 => "DD/MM/YY", 102 => "YYYY.MM.DD",
                            104 => "DD.MM.YYYY", 110 => "MM-DD-YYYY", 111 => "YYYY/MM/DD", 112 => "YYYYMMDD", 108 => "HH24:MI:SS", 120 => "YYYY-MM-DD HH24:MI:SS",
                            121 => "YYYY-MM-DD HH24:MI:SS.MS", 23 => "YYYY-MM-DD", 126 => "YYYY-MM-DD\"T\"HH24:MI:SS.MS", _ => null
                        };
                        var wrapped = new List<Tok>();
                        if (style == 1 && fmt == null) { wrapped.Add(Tok.W("qx.tsql_money_style1")); wrapped.Add(new Tok(TK.LParen, "(")); wrapped.AddRange(inner); wrapped.Add(new Tok(TK.RParen, ")")); }
                        else if (fmt != null) { wrapped.Add(Tok.W("to_char")); wrapped.Add(new Tok(TK.LParen, "(")); wrapped.AddRange(inner); wrapped.Add(new Tok(TK.Comma, ",")); wrapped.Add(new Tok(TK.Str, fmt) { Space = true }); wrapped.Add(new Tok(TK.RParen, ")")); }
                        else wrapped = inner;
                        o.AddRange(Cast(wrapped, ty, SqlType.VarcharMax, t[i].Space)); return true;
                    }
                    if (ty == null) return false;
                    o.AddRange(Cast(inner, ty, srcType, t[i].Space)); return true;
                }
            case "isnull":
                {
                    if (args.Count != 2) return false;
                    var a0 = TypeOf(t, args[0].s, args[0].e);
                    var b = A(1);
                    if (a0?.Name == "bit") { b.Insert(0, Tok.W("cast")); b.Insert(1, new Tok(TK.LParen, "(")); b.Add(Tok.W("as")); b.Add(Tok.W("boolean")); b.Add(new Tok(TK.RParen, ")")); }
                    Call("coalesce", new[] { A(0), b }); return true;
                }
            case "square": Call("power", new[] { A(0), new List<Tok> { new Tok(TK.Num, "2") { Space = true } } }); return true;
            case "log": if (args.Count == 1) { Call("ln", All()); return true; } Call("log", new[] { A(1), A(0) }); return true;
            case "iif":
                if (args.Count != 3) return false;
                o.Add(Tok.W("case")); o.Add(Tok.W("when")); o.AddRange(A(0)); o.Add(Tok.W("then")); o.AddRange(A(1)); o.Add(Tok.W("else")); o.AddRange(A(2)); o.Add(Tok.W("end"));
                return true;
            case "year": case "month": case "day":
                Call("qx.tsql_datepart", new[] { new List<Tok> { new Tok(TK.Str, name) }, A(0) }); return true;
            case "datepart": case "dateadd": case "datediff": case "datename":
                {
                    var part = t[args[0].s].V.ToLowerInvariant().Trim('\'');
                    if (!DateParts.TryGetValue(part, out var p)) p = part;
                    var rest = Enumerable.Range(1, args.Count - 1).Select(A).ToList();
                    rest.Insert(0, new List<Tok> { new Tok(TK.Str, p) });
                    Call(Renames[name], rest); return true;
                }
            // The argument is ignored here and a fixed string literal is returned. SQL Server
            // looks up the name for the given user or login id, or returns the current one when no
            // argument is given.
            case "user_name": case "suser_sname": case "suser_name": o.Add(new Tok(TK.Str, "qi") { Space = true }); return true;
            case "count":
                if (args.Count == 1 && args[0].e - args[0].s == 1 && t[args[0].s].IsOp("*")) { o.Add(new Tok(TK.Word, "qx.tsql_count") { Space = t[i].Space }); o.Add(new Tok(TK.LParen, "(")); o.Add(new Tok(TK.Op, "*")); o.Add(new Tok(TK.RParen, ")")); return true; }
                break;
        }
        if (Renames.TryGetValue(name, out var rn)) { Call(rn, All()); return true; }
        return false;
    }

    /// <summary>CAST to a SQL Server type in PostgreSQL terms (strings keep length truncation but compare case-insensitively).</summary>
    static List<Tok> Cast(List<Tok> inner, SqlType ty, SqlType src, bool space)
    {
        var r = new List<Tok>();
        void Open() { r.Add(new Tok(TK.Word, "cast") { Space = space }); r.Add(new Tok(TK.LParen, "(")); }
        if (ty == null) { r.AddRange(inner); return r; }
        bool toInt = ty.Name is "int" or "smallint" or "tinyint" or "bigint";
        if (ty.IsString && ty.Len >= 0 && ty.Name is not ("text" or "ntext"))
        {
            Open(); Open(); r.AddRange(inner); r.Add(Tok.W("as")); r.Add(Tok.W($"varchar({ty.Len})")); r.Add(new Tok(TK.RParen, ")"));
            r.Add(Tok.W("as")); r.Add(Tok.W("qx.citext")); r.Add(new Tok(TK.RParen, ")")); return r;
        }
        if (ty.IsString) { Open(); r.AddRange(inner); r.Add(Tok.W("as")); r.Add(Tok.W("qx.citext")); r.Add(new Tok(TK.RParen, ")")); return r; }
        Open();
        if (toInt && src != null && src.Name is "float" or "real" or "decimal" or "numeric" or "money")
        { r.Add(Tok.W("trunc")); r.Add(new Tok(TK.LParen, "(")); r.AddRange(inner); r.Add(new Tok(TK.RParen, ")")); }
        else r.AddRange(inner);
        r.Add(Tok.W("as")); r.Add(Tok.W(ty.Name == "varbinary" || ty.Name == "binary" ? "bytea" : Catalog.PgType(ty))); r.Add(new Tok(TK.RParen, ")"));
        return r;
    }

    // ---------- UPDATE / DELETE with FROM ----------
    sealed class FromItem { public List<Tok> Src; public string Name, Alias; public string Join; public List<Tok> On; }

    static int FindTop(List<Tok> t, int from, params string[] words)
    {
        int d = 0;
        for (int i = from; i < t.Count; i++)
        {
            if (t[i].K == TK.LParen) d++; else if (t[i].K == TK.RParen) d--;
            else if (d == 0 && t[i].K == TK.Word && words.Contains(t[i].V)) return i;
        }
        return -1;
    }

    List<FromItem> ParseFrom(List<Tok> t)
    {
        var items = new List<FromItem>(); int i = 0; string join = null;
        while (i < t.Count)
        {
            var it = new FromItem { Join = join };
            int s = i;
            if (t[i].K == TK.LParen) i = Lexer.Match(t, i) + 1;
            else if (t[i].IsName) { int ce = ChainEnd(t, i); it.Name = t[ce - 1].V; i = ce; }
            else i++;
            if (i < t.Count && t[i].Is("as")) i++;
            if (i < t.Count && t[i].IsName && !(t[i].K == TK.Word && t[i].V is "on" or "join" or "inner" or "left" or "right" or "full" or "cross" or "outer" or "where" or "with"))
            { it.Alias = t[i].V; i++; }
            it.Src = t.GetRange(s, i - s);
            // join keywords / ON condition
            int d = 0, st = -1; string nextJoin = null; int k = i;
            for (; k < t.Count; k++)
            {
                if (t[k].K == TK.LParen) d++; else if (t[k].K == TK.RParen) d--;
                if (d != 0) continue;
                if (t[k].Is("on") && st < 0) { st = k + 1; continue; }
                if (t[k].K == TK.Comma) { nextJoin = ","; break; }
                if (t[k].K == TK.Word && t[k].V is "join" or "inner" or "left" or "right" or "full" or "cross" && !(k + 1 < t.Count && t[k + 1].K == TK.LParen))
                {
                    int j = k; var sb = new List<string>();
                    while (j < t.Count && t[j].K == TK.Word && t[j].V is "inner" or "left" or "right" or "full" or "cross" or "outer") { sb.Add(t[j].V); j++; }
                    if (j < t.Count && t[j].Is("join")) { sb.Add("join"); j++; }
                    nextJoin = string.Join(" ", sb);
                    if (st >= 0) it.On = t.GetRange(st, k - st);
                    st = -2; i = j; break;
                }
            }
            if (st >= 0) it.On = t.GetRange(st, k - st);
            items.Add(it);
            if (nextJoin == null) break;
            if (nextJoin == ",") i = k + 1;
            join = nextJoin;
        }
        return items;
    }

    List<Tok> Update(List<Tok> t, int main)
    {
        var prefix = t.GetRange(0, main);
        int set = FindTop(t, main, "set"); if (set < 0) return t;
        var target = t.GetRange(main + 1, set - main - 1);
        int from = FindTop(t, set, "from"), where = FindTop(t, set, "where");
        if (from >= 0 && where >= 0 && where < from) from = -1;
        int setEnd = from >= 0 ? from : where >= 0 ? where : t.Count;
        var sets = StripSetQualifiers(t.GetRange(set + 1, setEnd - set - 1));
        var whereToks = where >= 0 ? t.GetRange(where + 1, t.Count - where - 1) : null;
        var tname = target.Count > 0 ? target[^1].V : "";
        _r.Target = FindTarget(target);
        var r = new List<Tok>(prefix);
        if (from < 0)
        {
            r.Add(Tok.W("update")); r.AddRange(target); r.Add(Tok.W("set")); r.AddRange(sets);
            AppendWhere(r, null, whereToks, target, null);
            return r;
        }
        var fromToks = t.GetRange(from + 1, (where >= 0 ? where : t.Count) - from - 1);
        var items = ParseFrom(fromToks);
        var (tgt, idx) = MatchTarget(items, tname);
        if (tgt == null)
        {
            r.Add(Tok.W("update")); r.AddRange(target); r.Add(Tok.W("set")); r.AddRange(sets); r.Add(Tok.W("from")); r.AddRange(fromToks);
            AppendWhere(r, null, whereToks, target, null); return r;
        }
        var tgtName = tgt.Src.Take(tgt.Src.Count - (tgt.Alias != null ? (tgt.Src.Count >= 2 && tgt.Src[^2].Is("as") ? 2 : 1) : 0)).ToList();
        bool inner = items.All(x => x.Join == null || x.Join is "," or "join" or "inner join" or "cross join");
        r.Add(Tok.W("update"));
        if (inner)
        {
            r.AddRange(tgtName); if (tgt.Alias != null) { r.Add(Tok.W("as")); r.Add(new Tok(TK.QIdent, tgt.Alias)); }
            r.Add(Tok.W("set")); r.AddRange(sets);
            var others = items.Where(x => x != tgt).ToList();
            if (others.Count > 0) { r.Add(Tok.W("from")); for (int k = 0; k < others.Count; k++) { if (k > 0) r.Add(new Tok(TK.Comma, ",")); r.AddRange(others[k].Src); } }
            AppendWhere(r, items.Where(x => x.On != null).Select(x => x.On).ToList(), whereToks, null, null);
        }
        else
        {
            r.AddRange(tgtName); r.Add(Tok.W("as")); r.Add(new Tok(TK.QIdent, "_qx_t"));
            r.Add(Tok.W("set")); r.AddRange(sets); r.Add(Tok.W("from")); r.AddRange(fromToks);
            AppendWhere(r, new List<List<Tok>> { CtidEq(tgt) }, whereToks, null, null);
        }
        return r;
    }

    static List<Tok> CtidEq(FromItem tgt) => new() { new Tok(TK.QIdent, "_qx_t"), new Tok(TK.Dot, "."), Tok.W("ctid"), Tok.O("="), new Tok(TK.QIdent, tgt.Alias ?? tgt.Name) { Space = true }, new Tok(TK.Dot, "."), Tok.W("ctid") };

    RelInfo FindTarget(List<Tok> target)
    {
        if (target.Count == 0) return null;
        var ch = Chain(target, 0, ChainEnd(target, 0));
        if (_scope.TryGetValue(ch[^1], out var rel)) return rel;
        return ch.Count == 1 ? _h.FindRel(null, ch[0]) : _h.FindRel(ch[^2], ch[^1]);
    }

    static (FromItem, int) MatchTarget(List<FromItem> items, string tname)
    {
        for (int k = 0; k < items.Count; k++) if (items[k].Alias == tname) return (items[k], k);
        for (int k = 0; k < items.Count; k++) if (items[k].Name == tname && items[k].Alias == null) return (items[k], k);
        for (int k = 0; k < items.Count; k++) if (items[k].Name == tname) return (items[k], k);
        return (null, -1);
    }

    static List<Tok> StripSetQualifiers(List<Tok> sets)
    {
        var r = new List<Tok>(); int d = 0; bool atStart = true;
        for (int i = 0; i < sets.Count; i++)
        {
            var x = sets[i];
            if (x.K == TK.LParen) d++; else if (x.K == TK.RParen) d--;
            if (d == 0 && atStart && x.IsName)
            {
                int ce = ChainEnd(sets, i);
                if (ce < sets.Count && (sets[ce].IsOp("=") || sets[ce].K == TK.Op && sets[ce].V.EndsWith("=")))
                {
                    var col = sets[ce - 1]; r.Add(col);
                    if (sets[ce].V.Length == 2) { r.Add(Tok.O("=")); r.Add(col); r.Add(Tok.O(sets[ce].V[..1])); i = ce; atStart = false; continue; }
                    i = ce - 1; atStart = false; continue;
                }
            }
            atStart = d == 0 && x.K == TK.Comma;
            r.Add(x);
        }
        return r;
    }

    void AppendWhere(List<Tok> r, List<List<Tok>> conds, List<Tok> where, List<Tok> topTarget, object _)
    {
        var all = new List<List<Tok>>();
        if (conds != null) all.AddRange(conds);
        if (where != null && where.Count > 0) all.Add(where);
        if (_r.TopDml != null && topTarget != null)
        {
            var sub = new List<Tok> { Tok.W("ctid"), Tok.W("in"), new Tok(TK.LParen, "("), Tok.W("select"), Tok.W("ctid"), Tok.W("from") };
            sub.AddRange(topTarget.Select(x => x.Clone()));
            if (where != null && where.Count > 0) { sub.Add(Tok.W("where")); sub.AddRange(where.Select(x => x.Clone())); }
            sub.Add(Tok.W("limit")); sub.AddRange(_r.TopDml); sub.Add(new Tok(TK.RParen, ")"));
            all.Add(sub);
        }
        if (all.Count == 0) return;
        r.Add(Tok.W("where"));
        for (int k = 0; k < all.Count; k++)
        {
            if (k > 0) r.Add(Tok.W("and"));
            r.Add(new Tok(TK.LParen, "(") { Space = true }); r.AddRange(all[k]); r.Add(new Tok(TK.RParen, ")"));
        }
    }

    List<Tok> Delete(List<Tok> t, int main)
    {
        var prefix = t.GetRange(0, main);
        int i = main + 1;
        if (i < t.Count && t[i].Is("from")) i++;
        int te = i < t.Count && t[i].IsName ? ChainEnd(t, i) : i;
        var target = t.GetRange(i, te - i);
        int from = FindTop(t, te, "from"), where = FindTop(t, te, "where");
        if (from >= 0 && where >= 0 && where < from) from = -1;
        var whereToks = where >= 0 ? t.GetRange(where + 1, t.Count - where - 1) : null;
        _r.Target = FindTarget(target);
        var r = new List<Tok>(prefix) { Tok.W("delete"), Tok.W("from") };
        if (from < 0)
        {
            // DELETE t alias WHERE ... is not T-SQL; a name after the target is ignored
            r.AddRange(target); AppendWhere(r, null, whereToks, target, null); return r;
        }
        var fromToks = t.GetRange(from + 1, (where >= 0 ? where : t.Count) - from - 1);
        var items = ParseFrom(fromToks);
        var (tgt, _) = MatchTarget(items, target.Count > 0 ? target[^1].V : "");
        if (tgt == null) { r.AddRange(target); r.Add(Tok.W("using")); r.AddRange(fromToks); AppendWhere(r, null, whereToks, null, null); return r; }
        var tgtName = tgt.Src.Take(tgt.Src.Count - (tgt.Alias != null ? (tgt.Src.Count >= 2 && tgt.Src[^2].Is("as") ? 2 : 1) : 0)).ToList();
        bool inner = items.All(x => x.Join == null || x.Join is "," or "join" or "inner join" or "cross join");
        if (inner)
        {
            r.AddRange(tgtName); if (tgt.Alias != null) { r.Add(Tok.W("as")); r.Add(new Tok(TK.QIdent, tgt.Alias)); }
            var others = items.Where(x => x != tgt).ToList();
            if (others.Count > 0) { r.Add(Tok.W("using")); for (int k = 0; k < others.Count; k++) { if (k > 0) r.Add(new Tok(TK.Comma, ",")); r.AddRange(others[k].Src); } }
            AppendWhere(r, items.Where(x => x.On != null).Select(x => x.On).ToList(), whereToks, null, null);
        }
        else
        {
            r.AddRange(tgtName); r.Add(Tok.W("as")); r.Add(new Tok(TK.QIdent, "_qx_t")); r.Add(Tok.W("using")); r.AddRange(fromToks);
            AppendWhere(r, new List<List<Tok>> { CtidEq(tgt) }, whereToks, null, null);
        }
        return r;
    }

    List<Tok> Insert(List<Tok> t, int main)
    {
        int i = main + 1;
        if (i < t.Count && !t[i].Is("into")) t.Insert(i, Tok.W("into"));
        i++;
        if (i >= t.Count || !t[i].IsName) return t;
        int te = ChainEnd(t, i);
        _r.Target = FindTarget(t.GetRange(i, te - i));
        // This stub rejects INSERT ... EXEC with error 50000. SQL Server runs the procedure and
        // inserts the rows of its result set.
        if (te < t.Count && t[te].K == TK.Word && t[te].V is "exec" or "execute") throw new SqlError(50000, "INSERT ... EXEC is not supported by this server.");
        bool hasCols = te < t.Count && t[te].K == TK.LParen && !(te + 1 < t.Count && t[te + 1].Is("select"));
        if (!hasCols && _r.Target != null && _r.Target.Cols.Any(c => c.Identity))
        {
            var cols = new List<Tok> { new Tok(TK.LParen, "(") { Space = true } };
            foreach (var c in _r.Target.Cols.Where(c => !c.Identity).OrderBy(c => c.AttNum)) { if (cols.Count > 1) cols.Add(new Tok(TK.Comma, ",")); cols.Add(new Tok(TK.QIdent, c.PgName)); }
            cols.Add(new Tok(TK.RParen, ")"));
            t.InsertRange(te, cols);
        }
        return t;
    }

    List<Tok> SelectInto(List<Tok> t, int main)
    {
        int p = IntoPos(t, main); if (p < 0) return t;
        var n = t[p + 1];
        if (n.K == TK.QIdent && n.V.StartsWith('#')) { t.Insert(p + 1, Tok.W("temp")); t.Insert(p + 2, Tok.W("table")); }
        int ns = p + 1 + (t[p + 1].Is("temp") ? 2 : 0);
        _r.CreatedRel = string.Join(".", Chain(t, ns, ChainEnd(t, ns)));
        return t;
    }
}
