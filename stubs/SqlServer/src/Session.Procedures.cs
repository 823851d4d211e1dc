// Stand-in for SQL Server, for this project's tests and runs: DDL with a catalog of declared types, stored procedures,
// RPC calls (sp_executesql, prepared statements, procedures by name), system procedures and the bulk load (SqlBulkCopy).
using System.Data;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace QxSqlServer;

public sealed class Arg { public string Name; public object Value; public SqlType Type; public bool Output; public string VarRef; public bool Default; }

public sealed partial class Session
{
    // ---------------- names ----------------
    /// <summary>Reads a multi-part name at t[i]: returns (schema or null, declared name). Drops dbo and empty parts.</summary>
    (string schema, string name) Name(List<Tok> t, ref int i)
    {
        var parts = new List<string>();
        while (i < t.Count && t[i].K == TK.Dot) { parts.Add(null); i++; }
        while (i < t.Count && t[i].IsName)
        {
            parts.Add(t[i].Raw ?? t[i].V); i++;
            if (i < t.Count && t[i].K == TK.Dot) { i++; while (i < t.Count && t[i].K == TK.Dot) { parts.Add(null); i++; } } else break;
        }
        var keep = parts.Where((p, k) => p != null && !(k < parts.Count - 1 && (p.Equals("dbo", StringComparison.OrdinalIgnoreCase) || p.Equals("tempdb", StringComparison.OrdinalIgnoreCase)))).ToList();
        if (keep.Count == 0) throw new SqlError(102, "Incorrect syntax: name expected.");
        // A SQL Server database maps to a PostgreSQL schema here, so the next-to-last kept part is
        // read as the database, and any schema other than dbo in db.schema.name is dropped
        // (sales.t becomes database sales).
        return (keep.Count > 1 ? keep[^2].ToLowerInvariant() : null, keep[^1]);
    }

    string Qualified(string schema, string name) => name.StartsWith('#') ? Catalog.Quote(name.ToLowerInvariant()) : Catalog.Quote(schema ?? _db) + "." + Catalog.Quote(name.ToLowerInvariant());

    string TempSchema()
    {
        using var c = new NpgsqlCommand("SELECT nspname FROM pg_namespace WHERE oid = pg_my_temp_schema()", Pg);
        return c.ExecuteScalar() as string;
    }

    // ---------------- DDL ----------------
    bool Ddl(string k, List<Tok> t, Frame f)
    {
        string obj = t.Count > 1 ? t[1].V.ToLowerInvariant() : "";
        switch (obj)
        {
            case "database":
                {
                    int i = 2; var (_, name) = Name(t, ref i); string s = name.ToLowerInvariant();
                    if (k == "create")
                    {
                        if (SchemaExists(s)) throw new SqlError(1801, $"Database '{name}' already exists. Choose a different database name.");
                        // CREATE DATABASE only adds a PostgreSQL schema with its catalog views,
                        // unlike SQL Server, which creates a separate database with its own files.
                        RunPg($"CREATE SCHEMA {Catalog.Quote(s)}"); RunPg(Catalog.SchemaViews(s));
                    }
                    else if (k == "drop")
                    {
                        if (!SchemaExists(s)) throw new SqlError(3701, $"Cannot drop the database '{name}', because it does not exist or you do not have permission.");
                        if (s == _db || s == "master") throw new SqlError(3702, $"Cannot drop database \"{name}\" because it is currently in use.");
                        RunPg($"DROP SCHEMA {Catalog.Quote(s)} CASCADE");
                        RunPg($"DELETE FROM qx.tables WHERE sch = '{s.Replace("'", "''")}'; DELETE FROM qx.columns WHERE sch = '{s.Replace("'", "''")}'; DELETE FROM qx.procs WHERE sch = '{s.Replace("'", "''")}'");
                    }
                    Catalog.Invalidate(); StmtDoneNoCount(f); return true;
                }
            case "proc": case "procedure":
                if (k == "drop") { DropProc(t); Catalog.Invalidate(); StmtDoneNoCount(f); return true; }
                CreateProc(t, k == "alter"); Catalog.Invalidate(); StmtDoneNoCount(f); return true;
            case "function": case "trigger":
                // CREATE or ALTER FUNCTION and TRIGGER always fail with error 50000 here, whereas
                // SQL Server creates the object.
                throw new SqlError(50000, $"{k.ToUpperInvariant()} {obj.ToUpperInvariant()} is not supported by this server.");
            case "table":
                if (k == "create") { CreateTable(t); Catalog.Invalidate(); StmtDoneNoCount(f); return true; }
                if (k == "drop") { DropTable(t); Catalog.Invalidate(); StmtDoneNoCount(f); return true; }
                if (k == "alter") { AlterTable(t); Catalog.Invalidate(); StmtDoneNoCount(f); return true; }
                return false;
            case "view":
                if (k == "drop") { DropObjects(t, "VIEW"); Catalog.Invalidate(); StmtDoneNoCount(f); return true; }
                CreateView(t, k == "alter"); Catalog.Invalidate(); StmtDoneNoCount(f); return true;
            case "unique": case "clustered": case "nonclustered": case "index":
                if (k == "create") { CreateIndex(t); Catalog.Invalidate(); StmtDoneNoCount(f); return true; }
                if (k == "drop" && obj == "index") { DropIndex(t); Catalog.Invalidate(); StmtDoneNoCount(f); return true; }
                return false;
            // These statements only report completion and create or change nothing, unlike SQL
            // Server, where CREATE SCHEMA, LOGIN, USER, ROLE and STATISTICS create real objects.
            case "schema": case "statistics": case "login": case "user": case "role": StmtDoneNoCount(f); return true;
        }
        return false;
    }

    string TranslateExpr(List<Tok> expr)
    {
        var sql = new Translator(new HostFor(this, new Frame())).Translate(Prepend("select", expr)).Sql;
        return sql.StartsWith("select ") ? sql[7..] : sql;
    }

    void CreateTable(List<Tok> t)
    {
        int i = 2; var (schema, name) = Name(t, ref i);
        bool temp = name.StartsWith('#');
        if (schema != null && !SchemaExists(schema)) throw new SqlError(2760, $"The specified schema name \"{schema}\" either does not exist or you do not have permission to use it.");
        if (i >= t.Count || t[i].K != TK.LParen) throw new SqlError(102, $"Incorrect syntax near '{name}'.");
        int m = Lexer.Match(t, i);
        var elems = Split(t, i + 1, m);
        var defs = new List<string>(); var cols = new List<(string pg, string decl, SqlType type)>();
        string tbl = name.ToLowerInvariant();
        foreach (var e in elems)
        {
            if (e.Count == 0) continue;
            string w = e[0].V.ToLowerInvariant();
            if (e[0].K == TK.Word && w is "constraint" or "primary" or "unique" or "foreign" or "check" or "index")
            {
                // An inline INDEX clause in CREATE TABLE is skipped, so no index is built, unlike
                // SQL Server, which creates it with the table.
                if (w == "index") continue;
                defs.Add(Constraint(e, 0)); continue;
            }
            string colDecl = e[0].Raw ?? e[0].V, col = colDecl.ToLowerInvariant();
            var sb = new StringBuilder(Catalog.Quote(col));
            int j = 1;
            if (j < e.Count && e[j].Is("as"))
            {
                // A computed column here is always stored as text and computed at write time,
                // whereas SQL Server computes it on read unless PERSISTED and types it by its
                // expression.
                defs.Add($"{Catalog.Quote(col)} text GENERATED ALWAYS AS (({TranslateExpr(e.GetRange(j + 1, e.Count - j - 1))})::text) STORED");
                cols.Add((col, colDecl, SqlType.VarcharMax)); continue;
            }
            int ts = j; j++;
            if (j < e.Count && e[j].K == TK.Word && (e[j].V.Equals("precision", StringComparison.OrdinalIgnoreCase) || e[j].V.Equals("varying", StringComparison.OrdinalIgnoreCase))) j++;
            if (j < e.Count && e[j].K == TK.LParen) j = Lexer.Match(e, j) + 1;
            var type = SqlType.Parse(string.Concat(e.GetRange(ts, j - ts).Select(x => x.K == TK.Comma ? "," : x.V + (x.K == TK.Word ? " " : ""))).Replace(" (", "(").Replace(" precision", "").Replace(" varying", "").Trim());
            if (type.Name == "char" && e[ts].V.Equals("character", StringComparison.OrdinalIgnoreCase) && e.Count > ts + 1 && e[ts + 1].Is("varying")) type.Name = "varchar";
            sb.Append(' ').Append(Catalog.PgType(type));
            string pending = null;
            while (j < e.Count)
            {
                var x = e[j]; string xv = x.V.ToLowerInvariant();
                if (x.Is("identity"))
                {
                    long seed = 1, inc = 1; j++;
                    if (j < e.Count && e[j].K == TK.LParen) { int mm = Lexer.Match(e, j); var a = Split(e, j + 1, mm); if (a.Count == 2) { seed = long.Parse(string.Concat(a[0].Select(z => z.V))); inc = long.Parse(string.Concat(a[1].Select(z => z.V))); } j = mm + 1; }
                    sb.Append($" GENERATED BY DEFAULT AS IDENTITY (START WITH {seed} INCREMENT BY {inc})"); continue;
                }
                if (x.Is("not") && j + 1 < e.Count && e[j + 1].Is("null")) { sb.Append(" NOT NULL"); j += 2; continue; }
                if (x.Is("not") && j + 1 < e.Count && e[j + 1].Is("for")) { j += 3; continue; }
                if (x.Is("null")) { sb.Append(" NULL"); j++; continue; }
                if (x.Is("constraint")) { pending = e[j + 1].V.ToLowerInvariant(); j += 2; continue; }
                if (x.Is("primary")) { j += 2; sb.Append(pending != null ? $" CONSTRAINT {Catalog.Quote(pending)}" : "").Append(" PRIMARY KEY"); pending = null; SkipIndexOptions(e, ref j); continue; }
                if (x.Is("unique")) { j++; sb.Append(pending != null ? $" CONSTRAINT {Catalog.Quote(pending)}" : "").Append(" UNIQUE"); pending = null; SkipIndexOptions(e, ref j); continue; }
                if (x.Is("default"))
                {
                    j++; int s0 = j;
                    if (j < e.Count && e[j].K == TK.LParen) j = Lexer.Match(e, j) + 1;
                    else if (j < e.Count && e[j].K == TK.Word && j + 1 < e.Count && e[j + 1].K == TK.LParen) j = Lexer.Match(e, j + 1) + 1;
                    else { if (j < e.Count && e[j].IsOp("-")) j++; j++; }
                    sb.Append(" DEFAULT (").Append(TranslateExpr(e.GetRange(s0, j - s0))).Append(')'); pending = null; continue;
                }
                if (x.Is("check")) { int mm = Lexer.Match(e, j + 1); sb.Append(" CHECK (").Append(TranslateExpr(e.GetRange(j + 2, mm - j - 2))).Append(')'); j = mm + 1; continue; }
                if (x.Is("references"))
                {
                    j++; var (rs, rn) = Name(e, ref j); sb.Append(" REFERENCES ").Append(Qualified(rs, rn));
                    if (j < e.Count && e[j].K == TK.LParen) { int mm = Lexer.Match(e, j); sb.Append(" (").Append(string.Join(", ", Split(e, j + 1, mm).Select(a => Catalog.Quote(a[0].V.ToLowerInvariant())))).Append(')'); j = mm + 1; }
                    continue;
                }
                // COLLATE is read past and ignored, unlike SQL Server, which gives the column that
                // collation.
                if (x.Is("collate")) { j += 2; continue; }
                if (x.Is("on") && j + 2 < e.Count && (e[j + 1].Is("delete") || e[j + 1].Is("update")))
                { sb.Append(" ON ").Append(e[j + 1].V.ToUpperInvariant()).Append(' '); j += 2; if (e[j].Is("no")) { sb.Append("NO ACTION"); j += 2; } else if (e[j].Is("set")) { sb.Append("SET ").Append(e[j + 1].V.ToUpperInvariant()); j += 2; } else { sb.Append(e[j].V.ToUpperInvariant()); j++; } continue; }
                j++; // ROWGUIDCOL, SPARSE, etc.
            }
            // The declared length is kept by a CHECK on the trailing-space-trimmed length, named
            // qx_len_ plus the column and cut to 63 characters, not by the column type as in SQL
            // Server.
            if (type.IsString && type.Len > 0 && type.Name is not ("text" or "ntext"))
                sb.Append($" CONSTRAINT {Catalog.Quote(("qx_len_" + col).Length > 63 ? ("qx_len_" + col)[..63] : "qx_len_" + col)} CHECK (char_length(rtrim({Catalog.Quote(col)})) <= {type.Len})");
            defs.Add(sb.ToString());
            cols.Add((col, colDecl, type));
        }
        string q = temp ? Catalog.Quote(tbl) : Qualified(schema, name);
        // Every name starting with # becomes a PostgreSQL TEMP table on this session's own
        // connection, so a ## table is not seen by other sessions, unlike a SQL Server global
        // temporary table.
        RunPg($"CREATE {(temp ? "TEMP " : "")}TABLE {q} ({string.Join(", ", defs)})");
        string sch = temp ? TempSchema() : schema ?? _db;
        SaveCatalog(sch, tbl, name, cols);
    }

    void SaveCatalog(string sch, string tbl, string name, List<(string pg, string decl, SqlType type)> cols, bool replace = true)
    {
        void Run(string sql, params object[] args)
        {
            using var c = new NpgsqlCommand(sql, Pg);
            foreach (var v in args) c.Parameters.Add(new NpgsqlParameter { Value = v });
            c.ExecuteNonQuery();
        }
        if (replace) Run("DELETE FROM qx.columns WHERE sch = $1 AND tbl = $2", sch, tbl);
        Run("INSERT INTO qx.tables VALUES ($1, $2, $3) ON CONFLICT (sch, tbl) DO UPDATE SET name = excluded.name", sch, tbl, name);
        using var ins = new NpgsqlCommand("INSERT INTO qx.columns (sch, tbl, col, name, ord, sqltype) VALUES ($1,$2,$3,$4,(SELECT attnum FROM pg_attribute WHERE attrelid = to_regclass(quote_ident($1)||'.'||quote_ident($2)) AND attname = $3),$5) ON CONFLICT (sch, tbl, col) DO UPDATE SET name = excluded.name, sqltype = excluded.sqltype", Pg);
        foreach (var (pg, decl, type) in cols)
        {
            ins.Parameters.Clear();
            foreach (var v in new object[] { sch, tbl, pg, decl, type.ToString() }) ins.Parameters.Add(new NpgsqlParameter { Value = v });
            ins.ExecuteNonQuery();
        }
    }

    static void SkipIndexOptions(List<Tok> e, ref int j)
    {
        while (j < e.Count && (e[j].Is("clustered") || e[j].Is("nonclustered") || e[j].Is("asc") || e[j].Is("desc"))) j++;
        if (j < e.Count && e[j].Is("with") && j + 1 < e.Count && e[j + 1].K == TK.LParen) j = Lexer.Match(e, j + 1) + 1;
        if (j + 1 < e.Count && e[j].Is("on") && !(e[j + 1].Is("delete") || e[j + 1].Is("update"))) j += 2;
    }

    string Constraint(List<Tok> e, int j)
    {
        var sb = new StringBuilder();
        if (e[j].Is("constraint")) { sb.Append("CONSTRAINT ").Append(Catalog.Quote(e[j + 1].V.ToLowerInvariant())).Append(' '); j += 2; }
        if (e[j].Is("primary") || e[j].Is("unique"))
        {
            sb.Append(e[j].Is("primary") ? "PRIMARY KEY" : "UNIQUE"); j += e[j].Is("primary") ? 2 : 1;
            while (e[j].K == TK.Word && !(e[j].K == TK.LParen)) j++;
            int mm = Lexer.Match(e, j);
            sb.Append(" (").Append(string.Join(", ", Split(e, j + 1, mm).Select(a => Catalog.Quote(a[0].V.ToLowerInvariant())))).Append(')');
            return sb.ToString();
        }
        if (e[j].Is("foreign"))
        {
            int mm = Lexer.Match(e, j + 2);
            sb.Append("FOREIGN KEY (").Append(string.Join(", ", Split(e, j + 3, mm).Select(a => Catalog.Quote(a[0].V.ToLowerInvariant())))).Append(')');
            j = mm + 1;
            if (j < e.Count && e[j].Is("references"))
            {
                j++; var (rs, rn) = Name(e, ref j); sb.Append(" REFERENCES ").Append(Qualified(rs, rn));
                if (j < e.Count && e[j].K == TK.LParen) { int m2 = Lexer.Match(e, j); sb.Append(" (").Append(string.Join(", ", Split(e, j + 1, m2).Select(a => Catalog.Quote(a[0].V.ToLowerInvariant())))).Append(')'); }
            }
            return sb.ToString();
        }
        if (e[j].Is("check")) { int mm = Lexer.Match(e, j + 1); return sb.Append("CHECK (").Append(TranslateExpr(e.GetRange(j + 2, mm - j - 2))).Append(')').ToString(); }
        throw new SqlError(102, $"Incorrect syntax near '{e[j].V}'.");
    }

    static List<List<Tok>> Split(List<Tok> t, int s, int e)
    {
        var r = new List<List<Tok>>(); var cur = new List<Tok>(); int d = 0;
        for (int k = s; k < e; k++)
        {
            if (t[k].K == TK.LParen) d++; else if (t[k].K == TK.RParen) d--;
            if (d == 0 && t[k].K == TK.Comma) { r.Add(cur); cur = new(); } else cur.Add(t[k]);
        }
        if (cur.Count > 0 || r.Count > 0) r.Add(cur);
        return r;
    }

    void DropTable(List<Tok> t) => DropObjects(t, "TABLE");

    void DropObjects(List<Tok> t, string kind)
    {
        int i = 2; bool ifExists = false;
        if (i + 1 < t.Count && t[i].Is("if") && t[i + 1].Is("exists")) { ifExists = true; i += 2; }
        while (i < t.Count)
        {
            var (schema, name) = Name(t, ref i);
            string q = Qualified(schema, name);
            // CASCADE also drops dependent views and foreign keys, whereas SQL Server refuses to
            // drop a table that a foreign key references.
            try { RunPg($"DROP {kind} {(ifExists ? "IF EXISTS " : "")}{q} CASCADE"); }
            catch (PostgresException e) when (e.SqlState is "42P01" or "42809")
            { throw new SqlError(3701, $"Cannot drop the {kind.ToLowerInvariant()} '{name}', because it does not exist or you do not have permission."); }
            if (!name.StartsWith('#'))
                RunPg($"DELETE FROM qx.columns WHERE sch = '{(schema ?? _db).Replace("'", "''")}' AND tbl = '{name.ToLowerInvariant().Replace("'", "''")}'; DELETE FROM qx.tables WHERE sch = '{(schema ?? _db).Replace("'", "''")}' AND tbl = '{name.ToLowerInvariant().Replace("'", "''")}'");
            if (i < t.Count && t[i].K == TK.Comma) i++; else break;
        }
    }

    void AlterTable(List<Tok> t)
    {
        int i = 2; var (schema, name) = Name(t, ref i);
        string q = Qualified(schema, name); string sch = schema ?? _db, tbl = name.ToLowerInvariant();
        if (i >= t.Count) return;
        var act = t[i].V.ToLowerInvariant(); i++;
        if (act == "add")
        {
            var elems = Split(t, i, t.Count);
            foreach (var e in elems)
            {
                if (e.Count == 0) continue;
                if (e[0].K == TK.Word && e[0].V.ToLowerInvariant() is "constraint" or "primary" or "unique" or "foreign" or "check")
                {
                    if (e[0].Is("constraint") && e.Count > 3 && e[2].Is("default"))
                    { // ADD CONSTRAINT x DEFAULT v FOR col
                        // The constraint name is not kept: the default is set straight on the
                        // column, unlike SQL Server, which creates a named default constraint.
                        int f = e.FindIndex(z => z.Is("for"));
                        RunPg($"ALTER TABLE {q} ALTER COLUMN {Catalog.Quote(e[f + 1].V.ToLowerInvariant())} SET DEFAULT ({TranslateExpr(e.GetRange(3, f - 3))})");
                        continue;
                    }
                    RunPg($"ALTER TABLE {q} ADD {Constraint(e, 0)}"); continue;
                }
                // reuse CREATE TABLE column parsing on a one-column scratch definition
                var fake = Lexer.Lex("CREATE TABLE #qx_scratch_col (x int)");
                var ct = new List<Tok>(fake.GetRange(0, 4)); ct.AddRange(e); ct.Add(new Tok(TK.RParen, ")"));
                string def = ColumnDef(ct, out var decl, out var type);
                RunPg($"ALTER TABLE {q} ADD COLUMN {def}");
                SaveCatalog(sch, tbl, TableDeclName(sch, tbl) ?? name, new() { (decl.ToLowerInvariant(), decl, type) }, false);
            }
        }
        else if (act == "alter" && t[i].Is("column"))
        {
            i++; var colTok = t[i]; string col = colTok.V.ToLowerInvariant(); i++;
            int ts = i; while (i < t.Count && !(t[i].Is("null") || t[i].Is("not") || t[i].Is("collate"))) i++;
            var type = SqlType.Parse(string.Concat(t.GetRange(ts, i - ts).Select(x => x.K == TK.Comma ? "," : x.V)));
            RunPg($"ALTER TABLE {q} DROP CONSTRAINT IF EXISTS {Catalog.Quote("qx_len_" + col)}");
            // After ALTER COLUMN the qx_len_ check is gone and is not rebuilt, so the new declared
            // length is not enforced, unlike SQL Server.
            RunPg($"ALTER TABLE {q} ALTER COLUMN {Catalog.Quote(col)} TYPE {Catalog.PgType(type)} USING {Catalog.Quote(col)}::{Catalog.PgType(type)}");
            if (i + 1 < t.Count && t[i].Is("not")) RunPg($"ALTER TABLE {q} ALTER COLUMN {Catalog.Quote(col)} SET NOT NULL");
            else if (i < t.Count && t[i].Is("null")) RunPg($"ALTER TABLE {q} ALTER COLUMN {Catalog.Quote(col)} DROP NOT NULL");
            SaveCatalog(sch, tbl, TableDeclName(sch, tbl) ?? name, new() { (col, colTok.Raw, type) }, false);
        }
        else if (act == "drop")
        {
            if (t[i].Is("column")) i++;
            if (t[i].Is("constraint")) { i++; RunPg($"ALTER TABLE {q} DROP CONSTRAINT {Catalog.Quote(t[i].V.ToLowerInvariant())}"); return; }
            foreach (var e in Split(t, i, t.Count))
            {
                string col = e[0].V.ToLowerInvariant();
                RunPg($"ALTER TABLE {q} DROP COLUMN {Catalog.Quote(col)}");
                RunPg($"DELETE FROM qx.columns WHERE sch = '{sch.Replace("'", "''")}' AND tbl = '{tbl.Replace("'", "''")}' AND col = '{col.Replace("'", "''")}'");
            }
        }
        else throw new SqlError(102, $"Incorrect syntax near '{act}'.");
    }

    string TableDeclName(string sch, string tbl)
    {
        using var c = new NpgsqlCommand("SELECT name FROM qx.tables WHERE sch = $1 AND tbl = $2", Pg);
        c.Parameters.Add(new NpgsqlParameter { Value = sch }); c.Parameters.Add(new NpgsqlParameter { Value = tbl });
        return c.ExecuteScalar() as string;
    }

    /// <summary>Column definition text of a one-column CREATE TABLE token list (used by ALTER TABLE ADD).</summary>
    string ColumnDef(List<Tok> ct, out string decl, out SqlType type)
    {
        // run the CREATE TABLE path against a temp scratch table and read back the definition
        RunPg("DROP TABLE IF EXISTS \"#qx_scratch_col\"");
        CreateTable(ct);
        using var c = new NpgsqlCommand(@"SELECT a.attname, format_type(a.atttypid, a.atttypmod), a.attnotnull, pg_get_expr(d.adbin, d.adrelid), a.attidentity
FROM pg_attribute a LEFT JOIN pg_attrdef d ON d.adrelid = a.attrelid AND d.adnum = a.attnum WHERE a.attrelid = to_regclass('""#qx_scratch_col""') AND a.attnum > 0", Pg);
        string def;
        using (var rd = c.ExecuteReader())
        {
            rd.Read();
            decl = ct[4].Raw ?? ct[4].V;
            def = $"{Catalog.Quote(rd.GetString(0))} {rd.GetString(1)}{(rd.GetBoolean(2) ? " NOT NULL" : "")}{(rd.IsDBNull(3) ? "" : " DEFAULT " + rd.GetString(3))}{(rd.GetChar(4) != '\0' ? " GENERATED BY DEFAULT AS IDENTITY" : "")}";
        }
        int ts = 5, j = 6; if (j < ct.Count && ct[j].K == TK.LParen) j = Lexer.Match(ct, j) + 1;
        type = SqlType.Parse(string.Concat(ct.GetRange(ts, j - ts).Select(x => x.K == TK.Comma ? "," : x.V)));
        if (type.IsString && type.Len > 0 && type.Name is not ("text" or "ntext"))
            def += $" CONSTRAINT {Catalog.Quote("qx_len_" + decl.ToLowerInvariant())} CHECK (char_length(rtrim({Catalog.Quote(decl.ToLowerInvariant())})) <= {type.Len})";
        RunPg("DROP TABLE IF EXISTS \"#qx_scratch_col\"");
        return def;
    }

    void CreateIndex(List<Tok> t)
    {
        int i = 1; bool unique = false;
        while (!t[i].Is("index")) { if (t[i].Is("unique")) unique = true; i++; }
        i++; string idx = t[i].V.ToLowerInvariant(); i++;
        if (!t[i].Is("on")) throw new SqlError(102, "Incorrect syntax near 'INDEX'.");
        i++; var (schema, name) = Name(t, ref i);
        int m = Lexer.Match(t, i);
        var cols = Split(t, i + 1, m).Select(a => Catalog.Quote(a[0].V.ToLowerInvariant()) + (a.Count > 1 && a[1].Is("desc") ? " DESC" : ""));
        string include = "";
        int j = m + 1;
        // Only INCLUDE is read after the key columns: a filtering WHERE clause and WITH options
        // are ignored, and CLUSTERED has no effect, unlike SQL Server.
        if (j < t.Count && t[j].Is("include")) { int mm = Lexer.Match(t, j + 1); include = " INCLUDE (" + string.Join(", ", Split(t, j + 2, mm).Select(a => Catalog.Quote(a[0].V.ToLowerInvariant()))) + ")"; }
        string pgName = IndexName(name, idx);
        RunPg($"CREATE {(unique ? "UNIQUE " : "")}INDEX {Catalog.Quote(pgName)} ON {Qualified(schema, name)} ({string.Join(", ", cols)}){include}");
    }

    /// <summary>
    /// PostgreSQL index names are unique per schema, not per table as in SQL Server, so the table
    /// name is put in front unless the index name already starts with it.
    /// </summary>
    static string IndexName(string table, string idx) { var n = idx.StartsWith(table.ToLowerInvariant()) ? idx : table.ToLowerInvariant() + "_" + idx; return n.Length > 63 ? n[..63] : n; }

    void DropIndex(List<Tok> t)
    {
        int i = 2; bool ifExists = false;
        if (t[i].Is("if") && t[i + 1].Is("exists")) { ifExists = true; i += 2; }
        var (s1, n1) = Name(t, ref i);
        string table, idx, schema;
        if (i < t.Count && t[i].Is("on")) { i++; var (s2, n2) = Name(t, ref i); table = n2; idx = n1; schema = s2; }
        else { table = s1 ?? ""; idx = n1; schema = null; }
        string sch = schema ?? _db;
        try { RunPg($"DROP INDEX {(ifExists ? "IF EXISTS " : "")}{Catalog.Quote(sch)}.{Catalog.Quote(IndexName(table, idx.ToLowerInvariant()))}"); }
        catch (PostgresException e) when (e.SqlState == "42704") { throw new SqlError(3701, $"Cannot drop the index '{table}.{idx}', because it does not exist or you do not have permission."); }
    }

    void CreateView(List<Tok> t, bool alter)
    {
        int i = 2; var (schema, name) = Name(t, ref i);
        if (i < t.Count && t[i].K == TK.LParen) i = Lexer.Match(t, i) + 1;
        while (i < t.Count && !t[i].Is("as")) i++;
        var body = t.GetRange(i + 1, t.Count - i - 1);
        var tr = new Translator(new HostFor(this, new Frame())).Translate(body);
        string q = Qualified(schema, name);
        // ALTER VIEW on a view that does not exist creates it here, whereas SQL Server fails with
        // an invalid object name error.
        if (alter) RunPg($"DROP VIEW IF EXISTS {q}");
        RunPg($"CREATE VIEW {q} AS {tr.Sql}");
        Catalog.Invalidate();
        var rel = FindRel(schema, name.ToLowerInvariant());
        if (rel == null) return;
        var cols = new List<(string, string, SqlType)>();
        for (int k = 0; k < rel.Cols.Count; k++)
        {
            var c = rel.Cols[k]; var it = tr.Items != null && tr.Items.Count == rel.Cols.Count ? tr.Items[k] : null;
            var ty = it?.Hint != null && !it.Star ? it.Hint : c.Type;
            cols.Add((c.PgName, string.IsNullOrEmpty(it?.Name) ? c.Name : it.Name, ty));
        }
        SaveCatalog(schema ?? _db, name.ToLowerInvariant(), name, cols);
    }

    // ---------------- stored procedures ----------------
    void CreateProc(List<Tok> t, bool alter)
    {
        int i = 2; var (schema, name) = Name(t, ref i);
        if (i < t.Count && t[i].K == TK.Semi) i += 2;
        int ps = i, d = 0, asAt = -1;
        for (int k = i; k < t.Count; k++)
        {
            if (t[k].K == TK.LParen) d++; else if (t[k].K == TK.RParen) d--;
            else if (d == 0 && t[k].Is("as") && !(k > 0 && (t[k - 1].Is("execute") || t[k - 1].Is("exec")))) { asAt = k; break; }
        }
        if (asAt < 0 || asAt + 1 >= t.Count) throw new SqlError(102, $"Incorrect syntax near '{name}'.");
        int pe = asAt;
        for (int k = ps; k < asAt; k++) if (t[k].Is("with") && d == 0) { pe = k; break; }
        var pt = t.GetRange(ps, pe - ps);
        if (pt.Count >= 2 && pt[0].K == TK.LParen && Lexer.Match(pt, 0) == pt.Count - 1) pt = pt.GetRange(1, pt.Count - 2);
        string paramText = pt.Count == 0 ? "" : pt[0].Src.Substring(pt[0].Pos, pt[^1].Pos + SrcLen(pt[^1]) - pt[0].Pos);
        var bt = t[asAt + 1]; string body = bt.Src.Substring(bt.Pos);
        string sch = schema ?? _db, lname = name.ToLowerInvariant();
        using (var c = new NpgsqlCommand("SELECT count(*) FROM qx.procs WHERE sch = $1 AND lname = $2", Pg))
        {
            c.Parameters.Add(new NpgsqlParameter { Value = sch }); c.Parameters.Add(new NpgsqlParameter { Value = lname });
            bool exists = Convert.ToInt64(c.ExecuteScalar()) > 0;
            // ALTER PROCEDURE on a procedure that does not exist creates it here, whereas SQL
            // Server fails with an invalid object name error.
            if (exists && !alter) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
        }
        using var ins = new NpgsqlCommand("INSERT INTO qx.procs (sch, name, lname, params, body) VALUES ($1,$2,$3,$4,$5) ON CONFLICT (sch, lname) DO UPDATE SET name = excluded.name, params = excluded.params, body = excluded.body", Pg);
        foreach (var v in new object[] { sch, name, lname, paramText, body }) ins.Parameters.Add(new NpgsqlParameter { Value = v });
        ins.ExecuteNonQuery();
        lock (_procCache) _procCache.Clear();
    }

    static int SrcLen(Tok t)
    {
        // length of the token in its source text
        int p = t.Pos, n = t.Src.Length;
        if (t.K is TK.Str or TK.QIdent)
        {
            char close = t.K == TK.QIdent ? (t.Src[p] == '[' ? ']' : '"') : '\'';
            int k = p + (t.N ? 2 : 1);
            while (k < n) { if (t.Src[k] == close) { if (k + 1 < n && t.Src[k + 1] == close) { k += 2; continue; } return k + 1 - p; } k++; }
            return n - p;
        }
        return t.V.Length;
    }

    void DropProc(List<Tok> t)
    {
        int i = 2; bool ifExists = false;
        if (t[i].Is("if") && t[i + 1].Is("exists")) { ifExists = true; i += 2; }
        while (i < t.Count)
        {
            var (schema, name) = Name(t, ref i);
            using var c = new NpgsqlCommand("DELETE FROM qx.procs WHERE sch = $1 AND lname = $2", Pg);
            c.Parameters.Add(new NpgsqlParameter { Value = schema ?? _db }); c.Parameters.Add(new NpgsqlParameter { Value = name.ToLowerInvariant() });
            if (c.ExecuteNonQuery() == 0 && !ifExists) throw new SqlError(3701, $"Cannot drop the procedure '{name}', because it does not exist or you do not have permission.");
            if (i < t.Count && t[i].K == TK.Comma) i++; else break;
        }
        lock (_procCache) _procCache.Clear();
    }

    sealed class ProcDef { public string Name; public List<(string name, SqlType type, List<Tok> def, bool output)> Params; public List<Stmt> Body; }
    static readonly Dictionary<string, ProcDef> _procCache = new();

    ProcDef LoadProc(string schema, string lname)
    {
        string key = schema + "." + lname;
        lock (_procCache) if (_procCache.TryGetValue(key, out var p)) return p;
        using var c = new NpgsqlCommand("SELECT name, params, body FROM qx.procs WHERE sch = $1 AND lname = $2", Pg);
        c.Parameters.Add(new NpgsqlParameter { Value = schema }); c.Parameters.Add(new NpgsqlParameter { Value = lname });
        string name, ptext, body;
        using (var rd = c.ExecuteReader()) { if (!rd.Read()) return null; name = rd.GetString(0); ptext = rd.GetString(1); body = rd.GetString(2); }
        var def = new ProcDef { Name = name, Params = ParseDecl(ptext), Body = Parser.Parse(body) };
        lock (_procCache) _procCache[key] = def;
        return def;
    }

    /// <summary>Parses a parameter declaration list: "@a int = 5 OUTPUT, @b varchar(10)".</summary>
    static List<(string name, SqlType type, List<Tok> def, bool output)> ParseDecl(string text)
    {
        var r = new List<(string, SqlType, List<Tok>, bool)>();
        if (string.IsNullOrWhiteSpace(text)) return r;
        var t = Lexer.Lex(text);
        foreach (var e in Split(t, 0, t.Count))
        {
            if (e.Count == 0) continue;
            int j = 1; if (j < e.Count && e[j].Is("as")) j++;
            int ts = j; j++;
            if (j < e.Count && e[j].K == TK.LParen) j = Lexer.Match(e, j) + 1;
            var type = SqlType.Parse(string.Concat(e.GetRange(ts, j - ts).Select(x => x.K == TK.Comma ? "," : x.V)));
            List<Tok> def = null; bool output = false;
            while (j < e.Count)
            {
                if (e[j].IsOp("=")) { j++; int s = j; while (j < e.Count && !(e[j].Is("output") || e[j].Is("out") || e[j].Is("readonly"))) j++; def = e.GetRange(s, j - s); continue; }
                if (e[j].Is("output") || e[j].Is("out")) output = true;
                j++;
            }
            r.Add((e[0].V, type, def, output));
        }
        return r;
    }

    // ---------------- EXEC ----------------
    void ExecCall(List<Tok> t, Frame f)
    {
        int i = 1; string rcVar = null;
        if (i + 1 < t.Count && t[i].K == TK.Var && t[i + 1].IsOp("=")) { rcVar = t[i].V; i += 2; }
        if (i < t.Count && t[i].K == TK.LParen)
        {
            int m = Lexer.Match(t, i);
            var sql = Scalar(Prepend("select", t.GetRange(i + 1, m - i - 1)), f)?.ToString() ?? "";
            Batch(sql, new Frame { InProc = f.InProc, Depth = f.Depth + 1 });
            return;
        }
        string pname, pdb = null;
        if (i < t.Count && t[i].K == TK.Var) { pname = f.Vars.TryGetValue(t[i].V, out var pv) ? pv.Value?.ToString() : t[i].V; i++; }
        else { var (sch, n) = Name(t, ref i); pname = n; pdb = sch; }
        var args = new List<Arg>();
        foreach (var e in Split(t, i, t.Count))
        {
            if (e.Count == 0) continue;
            var a = new Arg(); int j = 0;
            if (e.Count > 2 && e[0].K == TK.Var && e[1].IsOp("=")) { a.Name = e[0].V; j = 2; }
            int end = e.Count;
            if (end > j && (e[end - 1].Is("output") || e[end - 1].Is("out"))) { a.Output = true; end--; }
            var v = e.GetRange(j, end - j);
            if (v.Count == 1 && v[0].K == TK.Var && !v[0].V.StartsWith("@@"))
            {
                if (!f.Vars.TryGetValue(v[0].V, out var var)) throw new SqlError(137, $"Must declare the scalar variable \"{v[0].V}\".");
                a.VarRef = v[0].V; a.Value = var.Value; a.Type = var.Type;
            }
            else if (v.Count == 1 && v[0].Is("default")) a.Default = true;
            else if (v.Count == 1 && v[0].K == TK.Str) { a.Value = v[0].V; a.Type = new SqlType(v[0].N ? "nvarchar" : "varchar", Math.Max(1, v[0].V.Length)); }
            else if (v.Count == 1 && v[0].K == TK.Word && !v[0].Is("null")) { a.Value = v[0].V; a.Type = new SqlType("nvarchar", Math.Max(1, v[0].V.Length)); }
            else { a.Value = Scalar(Prepend("select", v), f); a.Type = a.Value switch { int => SqlType.Int, long => SqlType.BigInt, decimal => new SqlType("decimal", 0, 38, 10), double => SqlType.Float, bool => SqlType.Bit, DateTime => SqlType.DateTime, null => null, _ => SqlType.VarcharMax }; }
            args.Add(a);
        }
        int rc = Proc(pname, args, f, false, pdb);
        foreach (var a in args.Where(a => a.Output && a.VarRef != null)) f.Vars[a.VarRef].Value = Coerce(a.Value, f.Vars[a.VarRef].Type);
        if (rcVar != null && f.Vars.TryGetValue(rcVar, out var rv)) rv.Value = rc;
    }

    /// <summary>Runs a procedure (system or user); writes RETURNSTATUS/RETURNVALUE/DONEPROC. Returns the status.</summary>
    int Proc(string name, List<Arg> args, Frame caller, bool rpc, string db = null)
    {
        string ln = name.ToLowerInvariant();
        int status = 0;
        switch (ln)
        {
            case "sp_executesql":
                {
                    var stmt = args.Count > 0 ? args[0].Value?.ToString() ?? "" : "";
                    var decl = args.Count > 1 ? args[1].Value?.ToString() ?? "" : "";
                    ExecuteSql(stmt, decl, args.Skip(2).ToList(), caller);
                    break;
                }
            case "sp_prepexec":
                {
                    int h = _nextHandle++; _prepared[h] = (args[2].Value?.ToString() ?? "", args[1].Value?.ToString() ?? "");
                    ExecuteSql(_prepared[h].stmt, _prepared[h].decl, args.Skip(3).ToList(), caller);
                    args[0].Value = h; args[0].Type = SqlType.Int; args[0].Output = true;
                    break;
                }
            case "sp_prepare":
                {
                    int h = _nextHandle++; _prepared[h] = (args[2].Value?.ToString() ?? "", args[1].Value?.ToString() ?? "");
                    args[0].Value = h; args[0].Type = SqlType.Int; args[0].Output = true;
                    break;
                }
            case "sp_execute":
                {
                    int h = Convert.ToInt32(args[0].Value);
                    if (!_prepared.TryGetValue(h, out var p)) throw new SqlError(8179, $"Could not find prepared statement with handle {h}.");
                    ExecuteSql(p.stmt, p.decl, args.Skip(1).ToList(), caller);
                    break;
                }
            case "sp_unprepare": if (args.Count > 0 && args[0].Value != null) _prepared.Remove(Convert.ToInt32(args[0].Value)); break;
            // sp_reset_connection does nothing here, unlike SQL Server, which resets session state
            // such as temp tables, SET options and open transactions.
            case "sp_reset_connection": break;
            case "sp_tablecollations_100": case "sp_tablecollations_90": case "sp_tablecollations": TableCollations(args.Count > 0 ? args[0].Value?.ToString() : "", caller, db); break;
            case "sp_helpfile": HelpFile(caller); break;
            case "sp_spaceused": SpaceUsed(args.Count > 0 ? args[0].Value?.ToString() : null, caller); break;
            default:
                {
                    var def = LoadProc(db ?? _db, ln);
                    if (def == null) throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
                    var f = new Frame { InProc = true, Depth = caller.Depth + 1 };
                    if (f.Depth > 32) throw new SqlError(217, "Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32).");
                    for (int k = 0; k < def.Params.Count; k++)
                    {
                        var (pn, pt, pd, _) = def.Params[k];
                        var a = args.FirstOrDefault(x => x.Name != null && x.Name.Length > 0 && x.Name.Equals(pn, StringComparison.OrdinalIgnoreCase))
                                ?? (k < args.Count && string.IsNullOrEmpty(args[k].Name) ? args[k] : null);
                        var v = new Var { Type = pt };
                        if (a != null && !a.Default) v.Value = Coerce(a.Value, pt);
                        else if (pd != null) v.Value = Coerce(Scalar(Prepend("select", pd), f), pt);
                        else if (a == null) throw new SqlError(201, $"Procedure or function '{def.Name}' expects parameter '{pn}', which was not supplied.");
                        f.Vars[pn] = v;
                    }
                    foreach (var a in args.Where(a => !string.IsNullOrEmpty(a.Name) && !def.Params.Any(p => p.name.Equals(a.Name, StringComparison.OrdinalIgnoreCase))))
                        throw new SqlError(8145, $"{a.Name} is not a parameter for procedure {def.Name}.");
                    bool noCount = _noCount; // SET options made in a procedure end with it
                    try { Exec(def.Body, f); }
                    catch (ReturnSignal r) { status = r.Code; }
                    finally { _noCount = noCount; }
                    for (int k = 0; k < def.Params.Count; k++)
                    {
                        var (pn, _, _, _) = def.Params[k];
                        var a = args.FirstOrDefault(x => x.Name != null && x.Name.Equals(pn, StringComparison.OrdinalIgnoreCase)) ?? (k < args.Count && string.IsNullOrEmpty(args[k].Name) ? args[k] : null);
                        if (a != null && a.Output) { a.Value = f.Vars[pn].Value; a.Type ??= f.Vars[pn].Type; }
                    }
                    break;
                }
        }
        FlushPending();
        W.ReturnStatus(status);
        if (rpc)
            for (int k = 0; k < args.Count; k++)
                if (args[k].Output) W.ReturnValue(k, args[k].Name ?? "", args[k].Type ?? SqlType.Int, args[k].Value);
        Done(TdsWriter.TokDoneProc, _tranCount > 0 ? TdsWriter.DoneInXact : 0, 0xE0, 0);
        return status;
    }

    readonly Dictionary<string, List<Stmt>> _parseCache = new();

    void ExecuteSql(string stmt, string decl, List<Arg> values, Frame caller)
    {
        var f = new Frame { InProc = true, Depth = caller.Depth + 1 };
        var ps = ParseDecl(decl);
        for (int k = 0; k < ps.Count; k++)
        {
            var (pn, pt, _, _) = ps[k];
            var a = values.FirstOrDefault(x => !string.IsNullOrEmpty(x.Name) && x.Name.Equals(pn, StringComparison.OrdinalIgnoreCase)) ?? (k < values.Count && string.IsNullOrEmpty(values[k].Name) ? values[k] : null);
            f.Vars[pn] = new Var { Type = pt, Value = a == null ? null : Coerce(a.Value, pt) };
        }
        _srv.Trace(_spid, stmt);
        if (!_parseCache.TryGetValue(stmt, out var parts))
        {
            parts = Parser.Parse(stmt);
            if (_parseCache.Count > 500) _parseCache.Clear();
            _parseCache[stmt] = parts;
        }
        bool noCount = _noCount;
        try { Exec(parts, f); }
        catch (ReturnSignal) { }
        finally { _noCount = noCount; }
        // Only OUTPUT arguments given by name get their values back, whereas SQL Server also fills
        // positional OUTPUT arguments of sp_executesql.
        foreach (var a in values.Where(a => a.Output && !string.IsNullOrEmpty(a.Name)))
            if (f.Vars.TryGetValue(a.Name, out var v)) a.Value = v.Value;
    }

    // ---------------- system procedures ----------------
    void SendRows(List<(string name, SqlType type)> cols, List<object[]> rows, Frame f)
    {
        FlushPending();
        W.ColMetadata(cols.Select(c => new TdsWriter.Column { Name = c.name, Type = c.type }).ToList());
        foreach (var r in rows) { W.Byte(0xD1); for (int k = 0; k < cols.Count; k++) W.Value(cols[k].type, r[k]); }
        _rowCount = rows.Count;
        StmtDone(f, 0xC1, rows.Count, true);
    }

    static string LastPart(string n)
    {
        n = (n ?? "").Trim();
        var parts = n.Split('.');
        return parts[^1].Trim().Trim('[', ']', '"');
    }

    void TableCollations(string table, Frame f, string db)
    {
        var raw = table ?? ""; var parts = raw.Split('.').Select(p => p.Trim().Trim('[', ']', '"')).Where(p => p.Length > 0).ToList();
        string name = parts.Count > 0 ? parts[^1] : raw;
        string schema = parts.Count >= 3 ? parts[0].ToLowerInvariant() : db;
        var rel = name.StartsWith('#') ? FindRel(null, name.ToLowerInvariant()) : FindRel(schema, name.ToLowerInvariant());
        if (rel == null) throw new SqlError(208, $"Invalid object name '{raw}'.");
        var rows = rel.Cols.OrderBy(c => c.AttNum).Select((c, k) => new object[]
        {
            k + 1, c.Name, c.Type.IsString ? Tds.Collation : null, c.Type.IsString ? Tds.CollationName : null
        }).ToList();
        SendRows(new() { ("colid", SqlType.Int), ("name", SqlType.NVarchar128), ("tds_collation_100", new SqlType("binary", 5)), ("collation_100", SqlType.NVarchar128) }, rows, f);
    }

    // size of the schema's tables and where PostgreSQL keeps them; no maxsize/growth, and no log row (the WAL is the cluster's)
    void HelpFile(Frame f)
    {
        object[] row;
        using (var c = new NpgsqlCommand("SELECT (SELECT coalesce(sum(pg_total_relation_size(c.oid)), 0) FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE n.nspname = $1 AND c.relkind = 'r')::int8 / 1024, " +
            "current_setting('data_directory') || '/base/' || d.oid, t.spcname FROM pg_database d JOIN pg_tablespace t ON t.oid = d.dattablespace WHERE d.datname = current_database()", Pg))
        {
            c.Parameters.Add(new NpgsqlParameter { Value = _db });
            using var rd = c.ExecuteReader(); rd.Read();
            row = new object[] { _db, (short)1, rd.GetString(1), rd.GetString(2), $"{rd.GetInt64(0)} KB", null, null, "data only" };
        }
        var cols = new List<(string, SqlType)> { ("name", SqlType.NVarchar128), ("fileid", SqlType.SmallInt), ("filename", new SqlType("nchar", 260)), ("filegroup", SqlType.NVarchar128), ("size", new SqlType("nvarchar", 18)), ("maxsize", new SqlType("nvarchar", 18)), ("growth", new SqlType("nvarchar", 18)), ("usage", new SqlType("varchar", 9)) };
        SendRows(cols, new List<object[]> { row }, f);
    }

    void SpaceUsed(string table, Frame f)
    {
        if (string.IsNullOrEmpty(table))
        {
            using var c0 = new NpgsqlCommand("SELECT coalesce(sum(pg_total_relation_size(c.oid)), 0)::int8 FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE n.nspname = $1 AND c.relkind = 'r'", Pg);
            c0.Parameters.Add(new NpgsqlParameter { Value = _db });
            long kb = Convert.ToInt64(c0.ExecuteScalar()) / 1024;
            // Unallocated space is always reported as 0.00 MB, and only this one result set is
            // sent, whereas SQL Server sends a second result set with reserved, data, index and
            // unused sizes.
            SendRows(new() { ("database_name", SqlType.NVarchar128), ("database_size", new SqlType("varchar", 18)), ("unallocated space", new SqlType("varchar", 18)) }, new() { new object[] { _db, $"{kb / 1024.0:0.00} MB", "0.00 MB" } }, f);
            return;
        }
        var name = LastPart(table).ToLowerInvariant();
        var rel = FindRel(null, name) ?? throw new SqlError(15009, $"The object '{table}' does not exist in database '{_db}' or is invalid for this operation.");
        string q = Catalog.Quote(rel.Schema) + "." + Catalog.Quote(rel.PgName);
        using var c = new NpgsqlCommand($"SELECT (SELECT count(*) FROM {q}), pg_relation_size('{q.Replace("'", "''")}'), pg_indexes_size('{q.Replace("'", "''")}'), pg_total_relation_size('{q.Replace("'", "''")}')", Pg);
        using var rd = c.ExecuteReader(); rd.Read();
        long rows = rd.GetInt64(0), data = rd.GetInt64(1) / 1024, idx = rd.GetInt64(2) / 1024, total = rd.GetInt64(3) / 1024;
        rd.Close();
        SendRows(new() { ("name", SqlType.NVarchar128), ("rows", new SqlType("char", 20)), ("reserved", new SqlType("varchar", 18)), ("data", new SqlType("varchar", 18)), ("index_size", new SqlType("varchar", 18)), ("unused", new SqlType("varchar", 18)) },
            new() { new object[] { rel.Name, rows.ToString(), $"{total} KB", $"{data} KB", $"{idx} KB", $"{Math.Max(0, total - data - idx)} KB" } }, f);
    }

    // ---------------- RPC ----------------
    static readonly string[] ProcIds = { null, "sp_cursor", "sp_cursoropen", "sp_cursorprepare", "sp_cursorexecute", "sp_cursorprepexec", "sp_cursorunprepare", "sp_cursorfetch", "sp_cursoroption", "sp_cursorclose", "sp_executesql", "sp_prepare", "sp_execute", "sp_prepexec", "sp_prepexecrpc", "sp_unprepare" };

    void Rpc(byte[] d)
    {
        var r = new TdsReader(d); SkipHeaders(r);
        var root = new Frame();
        while (!r.Eof)
        {
            int nl = r.UShort(); string name;
            // The sp_cursor procedures named by these ids have no case in Proc, so they are looked
            // up as user procedures and normally fail with 2812, unlike SQL Server.
            if (nl == 0xFFFF) { int id = r.UShort(); name = id < ProcIds.Length ? ProcIds[id] : $"proc#{id}"; }
            else name = r.UStr(nl);
            r.UShort();
            var args = new List<Arg>();
            while (!r.Eof && r.Peek() is not (0xFF or 0xFE or 0x80))
            {
                var a = new Arg { Name = r.BVarChar() }; byte st = r.Byte();
                var ti = r.ReadTypeInfo(); a.Type = TdsReader.ToSqlType(ti); a.Value = r.ReadValue(ti);
                a.Output = (st & 1) != 0; a.Default = (st & 2) != 0;
                args.Add(a);
            }
            _srv.Trace(_spid, $"RPC {name} ({string.Join(", ", args.Select(a => $"{a.Name}={a.Value}"))})");
            try { Proc(name, args, root, true); }
            catch (ReturnSignal) { }
            if (!r.Eof) r.Pos++;
            if (_attn) return;
        }
    }

    // ---------------- bulk load ----------------
    void InsertBulk(List<Tok> t)
    {
        int i = 2; var (schema, name) = Name(t, ref i);
        var rel = name.StartsWith('#') ? FindRel(null, name.ToLowerInvariant()) : FindRel(schema, name.ToLowerInvariant());
        if (rel == null) throw new SqlError(208, $"Invalid object name '{name}'.");
        _bulkTarget = rel; _bulkCols = new();
        // Only the column names are read from INSERT BULK; its type list and WITH options such as
        // CHECK_CONSTRAINTS, FIRE_TRIGGERS or KEEP_NULLS are ignored.
        if (i < t.Count && t[i].K == TK.LParen) foreach (var e in Split(t, i + 1, Lexer.Match(t, i))) _bulkCols.Add(e[0].V);
        StmtDone(new Frame(), 0, 0, false);
    }

    void BulkLoad(byte[] d)
    {
        var rel = _bulkTarget ?? throw new SqlError(4804, "While reading current row from host, a premature end-of-message was encountered.");
        _bulkTarget = null;
        var r = new TdsReader(d);
        if (r.Byte() != 0x81) throw new SqlError(4804, "Bulk load: COLMETADATA expected.");
        int n = r.UShort();
        var tis = new TdsReader.TypeInfo[n]; var names = new string[n];
        for (int k = 0; k < n; k++)
        {
            r.UInt(); r.UShort(); tis[k] = r.ReadTypeInfo();
            if (tis[k].Type is 0x22 or 0x23 or 0x63) { int parts = r.Byte(); for (int p = 0; p < parts; p++) r.UsVarChar(); }
            names[k] = r.BVarChar();
        }
        var targets = names.Select(nm => rel.Cols.FirstOrDefault(c => c.Name.Equals(nm, StringComparison.OrdinalIgnoreCase) || c.PgName.Equals(nm, StringComparison.OrdinalIgnoreCase))
                                         ?? throw new SqlError(4819, $"Cannot bulk load. The bulk data stream was incorrectly specified as sorted or the column '{nm}' is unknown.")).ToArray();
        // COPY always enforces CHECK and foreign key constraints, including the qx_len_ length
        // checks, whereas SQL Server skips them in a bulk load unless CHECK_CONSTRAINTS is given.
        string copy = $"COPY {Catalog.Quote(rel.Schema)}.{Catalog.Quote(rel.PgName)} ({string.Join(", ", targets.Select(c => Catalog.Quote(c.PgName)))}) FROM STDIN (FORMAT BINARY)";
        long rows = 0;
        using (var imp = Pg.BeginBinaryImport(copy))
        {
            while (!r.Eof)
            {
                byte tok = r.Byte();
                if (tok == 0xD1)
                {
                    imp.StartRow();
                    for (int k = 0; k < n; k++)
                    {
                        var v = r.ReadValue(tis[k], true);
                        if (v == null) { imp.WriteNull(); continue; }
                        var (val, type) = ForPg(v, targets[k].Type);
                        imp.Write(val, type);
                    }
                    rows++;
                }
                else if (tok == TdsWriter.TokDone) break;
                else throw new SqlError(4804, $"Bulk load: unexpected token 0x{tok:X2}.");
            }
            imp.Complete();
        }
        _rowCount = rows;
        StmtDone(new Frame(), 0xC3, rows, true);
    }

    static (object, NpgsqlDbType) ForPg(object v, SqlType t)
    {
        try
        {
            switch (t.Name)
            {
                case "tinyint": case "smallint": return (Convert.ToInt16(v is bool b ? (b ? 1 : 0) : v), NpgsqlDbType.Smallint);
                case "int": return (Convert.ToInt32(v is bool b2 ? (b2 ? 1 : 0) : v is double dd ? Math.Truncate(dd) : v), NpgsqlDbType.Integer);
                case "bigint": return (Convert.ToInt64(v), NpgsqlDbType.Bigint);
                case "bit": return (TdsWriter.ToBool(v), NpgsqlDbType.Boolean);
                case "real": return (Convert.ToSingle(v), NpgsqlDbType.Real);
                case "float": return (Convert.ToDouble(v), NpgsqlDbType.Double);
                case "decimal": case "numeric": case "money": case "smallmoney": return (Convert.ToDecimal(v), NpgsqlDbType.Numeric);
                case "datetime": case "smalldatetime": case "datetime2": return (DateTime.SpecifyKind(TdsWriter.ToDateTime(v), DateTimeKind.Unspecified), NpgsqlDbType.Timestamp);
                case "date": return (TdsWriter.ToDateTime(v).Date, NpgsqlDbType.Date);
                case "uniqueidentifier": return (v is Guid ? v : Guid.Parse(v.ToString()), NpgsqlDbType.Uuid);
                case "varbinary": case "binary": case "image": case "timestamp": return (v as byte[] ?? Encoding.UTF8.GetBytes(v.ToString()), NpgsqlDbType.Bytea);
                // Trailing spaces are cut from every text value, whereas SQL Server keeps them in
                // varchar columns with ANSI_PADDING on.
                default: return ((v is string s ? s : TdsWriter.ToText(v)).TrimEnd(' '), NpgsqlDbType.Text);
            }
        }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException)
        { throw new SqlError(4867, $"Bulk load data conversion error for value '{v}' (type {t}).", 16); }
    }

    // ---------------- transaction manager requests (SqlConnection.BeginTransaction) ----------------
    void TransMgr(byte[] d)
    {
        var r = new TdsReader(d); SkipHeaders(r);
        int req = r.UShort();
        var desc = BitConverter.GetBytes((long)_spid << 16 | 1);
        // Only begin, commit and rollback requests take effect, and the isolation level and
        // transaction or savepoint name in the request are not read; a save request just gets
        // DONE, and a rollback always ends the whole transaction, unlike SQL Server.
        switch (req)
        {
            case 5: RunPg("BEGIN"); _tranCount = 1; FlushPending(); W.EnvChangeBytes(8, desc, Array.Empty<byte>()); break;
            case 7: if (_tranCount > 0) RunPg("COMMIT"); _tranCount = 0; FlushPending(); W.EnvChangeBytes(9, Array.Empty<byte>(), desc); break;
            case 8: if (_tranCount > 0) RunPg("ROLLBACK"); _tranCount = 0; FlushPending(); W.EnvChangeBytes(10, Array.Empty<byte>(), desc); break;
        }
        Done(TdsWriter.TokDone, 0, 0, 0);
    }
}
