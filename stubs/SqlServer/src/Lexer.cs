// Stand-in for SQL Server, for this project's tests and runs: T-SQL tokenizer.
using System.Text;

namespace QxSqlServer;

public enum TK { Word, QIdent, Str, Num, Var, Op, LParen, RParen, Comma, Semi, Dot, Hex }

public sealed class Tok
{
    public TK K; public string V; public bool N; // N: N'..' literal
    public bool Space; // whitespace/comment before this token
    public bool NewLine; // a line break before this token
    public string Src; public int Pos; // source text and offset of the token
    public string Raw; // text as written (identifiers before case folding)
    public int Mark; // translator: 1 = string concatenation '+', 2 = unary '+' to drop
    public Tok(TK k, string v) { K = k; V = v; }
    public bool Is(string word) => K == TK.Word && V.Equals(word, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(string op) => K == TK.Op && V == op;
    public bool IsName => K == TK.Word || K == TK.QIdent;
    public string Lower => V.ToLowerInvariant();
    public Tok Clone() => (Tok)MemberwiseClone();
    public override string ToString() => K switch { TK.Str => "'" + V.Replace("'", "''") + "'", TK.QIdent => "[" + V + "]", _ => V };
    public static Tok W(string v) => new(TK.Word, v) { Space = true, Raw = v };
    public static Tok O(string v) => new(TK.Op, v) { Space = true };
}

public static class Lexer
{
    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>(); int i = 0; bool space = false, nl = false;
        while (i < s.Length)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { space = true; if (c == '\n') nl = true; i++; continue; }
            if (c == '-' && i + 1 < s.Length && s[i + 1] == '-') { while (i < s.Length && s[i] != '\n') i++; space = true; continue; }
            if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
            {
                int depth = 0;
                do
                {
                    if (i + 1 < s.Length && s[i] == '/' && s[i + 1] == '*') { depth++; i += 2; }
                    else if (i + 1 < s.Length && s[i] == '*' && s[i + 1] == '/') { depth--; i += 2; }
                    else i++;
                } while (depth > 0 && i < s.Length);
                space = true; continue;
            }
            Tok t; int st = i;
            if ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\'') { i++; t = new Tok(TK.Str, ReadQuoted(s, ref i, '\'', '\'')) { N = true }; }
            else if (c == '\'') t = new Tok(TK.Str, ReadQuoted(s, ref i, '\'', '\''));
            else if (c == '[') t = new Tok(TK.QIdent, ReadQuoted(s, ref i, '[', ']'));
            else if (c == '"') t = new Tok(TK.QIdent, ReadQuoted(s, ref i, '"', '"'));
            else if (c == '0' && i + 1 < s.Length && (s[i + 1] == 'x' || s[i + 1] == 'X'))
            {
                i += 2; while (i < s.Length && Uri.IsHexDigit(s[i])) i++;
                t = new Tok(TK.Hex, s[(st + 2)..i]);
            }
            else if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
            {
                while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                if (i < s.Length && (s[i] == 'e' || s[i] == 'E') && i + 1 < s.Length && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '-' || s[i + 1] == '+') && i + 2 < s.Length && char.IsDigit(s[i + 2]))))
                { i += 2; while (i < s.Length && char.IsDigit(s[i])) i++; }
                t = new Tok(TK.Num, s[st..i]);
            }
            else if (c == '@')
            {
                i++; while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                t = new Tok(TK.Var, s[st..i]);
            }
            else if (char.IsLetter(c) || c == '_' || c == '#')
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$' || s[i] == '@')) i++;
                t = new Tok(TK.Word, s[st..i]);
                if (t.V.StartsWith('#')) t.K = TK.QIdent;
            }
            else if (c == '(') { i++; t = new Tok(TK.LParen, "("); }
            else if (c == ')') { i++; t = new Tok(TK.RParen, ")"); }
            else if (c == ',') { i++; t = new Tok(TK.Comma, ","); }
            else if (c == ';') { i++; t = new Tok(TK.Semi, ";"); }
            else if (c == '.') { i++; t = new Tok(TK.Dot, "."); }
            else
            {
                string[] ops = { "<>", "!=", "<=", ">=", "!<", "!>", "+=", "-=", "*=", "/=", "::" };
                string op = ops.FirstOrDefault(o => string.CompareOrdinal(s, i, o, 0, 2) == 0);
                if (op == null) op = c.ToString();
                i += op.Length;
                t = new Tok(TK.Op, op);
            }
            t.Space = space; t.NewLine = nl; t.Raw = t.V; t.Src = s; t.Pos = st; space = false; nl = false;
            r.Add(t);
        }
        return r;
    }

    static string ReadQuoted(string s, ref int i, char open, char close)
    {
        var sb = new StringBuilder(); i++;
        while (i < s.Length)
        {
            if (s[i] == close)
            {
                if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i += 2; continue; }
                i++; return sb.ToString();
            }
            sb.Append(s[i++]);
        }
        throw new SqlError(105, $"Unclosed quotation mark after the character string '{sb}'.");
    }

    /// <summary>Index of the token matching the '(' at i.</summary>
    public static int Match(IList<Tok> t, int i)
    {
        int d = 0;
        for (int j = i; j < t.Count; j++)
        {
            if (t[j].K == TK.LParen) d++;
            else if (t[j].K == TK.RParen && --d == 0) return j;
        }
        throw new SqlError(102, "Incorrect syntax near '('.");
    }

    /// <summary>
    /// Render writes quoted identifiers in double quotes and a 0x hex literal as a '\x..'::bytea
    /// cast, which is PostgreSQL syntax, not the T-SQL that SQL Server accepts for these values.
    /// </summary>
    public static string Render(IEnumerable<Tok> toks)
    {
        var sb = new StringBuilder(); Tok prev = null;
        foreach (var t in toks)
        {
            if (prev != null && NeedSpace(prev, t)) sb.Append(' ');
            sb.Append(t.K switch
            {
                TK.Str => "'" + t.V.Replace("'", "''") + "'",
                TK.QIdent => "\"" + t.V.Replace("\"", "\"\"") + "\"",
                TK.Hex => "'\\x" + t.V + "'::bytea",
                _ => t.V
            });
            prev = t;
        }
        return sb.ToString();
    }
    static bool NeedSpace(Tok a, Tok b)
    {
        if (b.K is TK.Comma or TK.RParen or TK.Dot or TK.Semi || a.K is TK.Dot or TK.LParen) return false;
        if (b.K == TK.LParen && a.K == TK.Word && !b.Space) return false;
        return true;
    }
}

/// <summary>An error to report to the client as a SQL Server error.</summary>
public sealed class SqlError : Exception
{
    public int Number; public byte Class;
    public SqlError(int number, string msg, byte cls = 16) : base(msg) { Number = number; Class = cls; }
}
