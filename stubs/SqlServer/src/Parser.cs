// Stand-in for SQL Server, for this project's tests and runs: splits a T-SQL batch into statements (with or without semicolons)
// and builds the control-flow tree (IF/ELSE, BEGIN..END).
namespace QxSqlServer;

public abstract class Stmt { }
public sealed class SimpleStmt : Stmt { public List<Tok> T; public SimpleStmt(List<Tok> t) { T = t; } public override string ToString() => Lexer.Render(T); }
public sealed class IfStmt : Stmt { public List<Tok> Cond; public Stmt Then, Else; }
public sealed class BlockStmt : Stmt { public List<Stmt> Body = new(); }

public sealed class Parser
{
    readonly List<Tok> _t; int _i;
    Parser(List<Tok> t) { _t = t; }

    /// <summary>
    /// WHILE, PRINT, RAISERROR and other T-SQL statements are not in this list, so unlike in SQL
    /// Server they do not start a new statement and are absorbed into the preceding one when no
    /// semicolon separates them.
    /// </summary>
    static readonly HashSet<string> Starts = new(StringComparer.OrdinalIgnoreCase)
    {
        "SELECT","INSERT","UPDATE","DELETE","CREATE","DROP","ALTER","TRUNCATE","DECLARE","SET","EXEC","EXECUTE","USE","IF","ELSE",
        "BEGIN","END","RETURN","WITH","GO","COMMIT","ROLLBACK"
    };

    public static bool IsStart(string w) => Starts.Contains(w);

    public static List<Stmt> Parse(string sql)
    {
        var p = new Parser(Lexer.Lex(sql));
        var r = new List<Stmt>();
        while (true) { var s = p.Statement(); if (s == null) break; r.Add(s); }
        return r;
    }

    Tok Peek(int k = 0) => _i + k < _t.Count ? _t[_i + k] : null;

    Stmt Statement()
    {
        while (_i < _t.Count && (_t[_i].K == TK.Semi || _t[_i].Is("GO"))) _i++;
        if (_i >= _t.Count) return null;
        var t = _t[_i];
        if (t.Is("IF"))
        {
            _i++;
            var cond = Until(stopAtSelect: true);
            var body = Statement() ?? throw new SqlError(102, "Incorrect syntax near the end of the batch.");
            var st = new IfStmt { Cond = cond, Then = body };
            int save = _i;
            while (_i < _t.Count && _t[_i].K == TK.Semi) _i++;
            if (Peek()?.Is("ELSE") == true) { _i++; st.Else = Statement(); } else _i = save;
            return st;
        }
        if (t.Is("BEGIN") && !(Peek(1)?.Is("TRAN") == true || Peek(1)?.Is("TRANSACTION") == true || Peek(1)?.Is("DISTRIBUTED") == true))
        {
            _i++;
            return Block();
        }
        // The rest of the batch becomes one statement here, with no check that CREATE or ALTER
        // PROCEDURE, FUNCTION or TRIGGER is the first statement in the batch, which SQL Server
        // requires and reports as an error otherwise.
        if ((t.Is("CREATE") || t.Is("ALTER")) && (Peek(1)?.Is("PROC") == true || Peek(1)?.Is("PROCEDURE") == true || Peek(1)?.Is("FUNCTION") == true || Peek(1)?.Is("TRIGGER") == true))
        {
            var all = _t.GetRange(_i, _t.Count - _i); _i = _t.Count;
            return new SimpleStmt(all);
        }
        _i++;
        var rest = Until(stopAtSelect: false, first: t);
        rest.Insert(0, t);
        return new SimpleStmt(rest);
    }

    BlockStmt Block()
    {
        var b = new BlockStmt();
        while (true)
        {
            while (_i < _t.Count && _t[_i].K == TK.Semi) _i++;
            if (_i >= _t.Count) throw new SqlError(102, "Incorrect syntax near the end of the batch (missing END).");
            if (_t[_i].Is("END")) { _i++; return b; }
            b.Body.Add(Statement());
        }
    }

    /// <summary>Collects tokens of one statement (or of an IF/WHILE condition) up to the next statement start.</summary>
    List<Tok> Until(bool stopAtSelect, Tok first = null)
    {
        var r = new List<Tok>();
        int depth = 0, caseDepth = 0;
        string kind = first?.V.ToUpperInvariant();
        bool sawSet = false, sawBody = false, cteMain = kind != "WITH";
        bool isView = kind is "CREATE" or "ALTER" && (Peek()?.Is("VIEW") == true);
        Tok prev = first;
        while (_i < _t.Count)
        {
            var t = _t[_i];
            if (t.K == TK.LParen) depth++;
            else if (t.K == TK.RParen) depth--;
            else if (t.Is("CASE")) caseDepth++;
            else if (t.Is("END") && caseDepth > 0) { caseDepth--; r.Add(t); prev = t; _i++; continue; }
            if (depth == 0 && t.K == TK.Semi) break;
            if (depth == 0 && t.K == TK.Word && caseDepth == 0 && Starts.Contains(t.V))
            {
                string w = t.V.ToUpperInvariant(); string p = prev?.K == TK.Word ? prev.V.ToUpperInvariant() : "";
                bool absorb = false;
                if (stopAtSelect) absorb = false;
                else if (w == "SELECT")
                {
                    if (p is "UNION" or "ALL" or "EXCEPT" or "INTERSECT" or "FOR") absorb = true;
                    else if (kind == "INSERT" && !sawBody) { absorb = true; sawBody = true; }
                    else if (isView && p == "AS") absorb = true;
                    else if (!cteMain) { absorb = true; cteMain = true; kind = "SELECT"; }
                }
                else if (w == "SET") absorb = (kind == "UPDATE" && !sawSet) || p is "DELETE" or "UPDATE";
                else if (w is "INSERT" or "UPDATE" or "DELETE")
                {
                    if (!cteMain) { absorb = true; cteMain = true; kind = w; }
                    else absorb = p is "ON" or "FOR" or "AFTER" or "OF" || (w == "DELETE" && p == ",") || (w == "UPDATE" && p == ",");
                }
                else if (w == "WITH")
                {
                    var n1 = _i + 1 < _t.Count ? _t[_i + 1] : null; var n2 = _i + 2 < _t.Count ? _t[_i + 2] : null;
                    absorb = !(n1 != null && n1.IsName && n2 != null && (n2.Is("AS") || n2.K == TK.LParen)) || kind == "CREATE";
                }
                else if (w is "EXEC" or "EXECUTE") absorb = (kind == "INSERT" && !sawBody) || p == "WITH";
                else if (w is "ALTER" or "DROP") absorb = kind == "ALTER" && (_i + 1 < _t.Count && (_t[_i + 1].Is("COLUMN") || _t[_i + 1].Is("CONSTRAINT") || _t[_i + 1].IsName && w == "DROP" && !_t[_i + 1].Is("TABLE")));
                else if (w == "IF") absorb = p is "TABLE" or "VIEW" or "PROCEDURE" or "PROC" or "INDEX" or "FUNCTION" or "DATABASE" or "SCHEMA";
                if (!absorb) break;
                if (w == "SET") sawSet = true;
            }
            if (kind == "INSERT" && depth == 0 && (t.Is("VALUES") || t.Is("DEFAULT"))) sawBody = true;
            r.Add(t); prev = t; _i++;
            if (depth < 0) throw new SqlError(102, "Incorrect syntax near ')'.");
        }
        return r;
    }
}
