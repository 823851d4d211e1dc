// Stand-in for SQL Server, for this project's tests and runs: the PostgreSQL side (helper schema, T-SQL functions, casts,
// operators, catalog of declared SQL Server types) and type mapping between the two.
using Npgsql;

namespace QxSqlServer;

public sealed class ColInfo
{
    public string PgName, Name; public int AttNum, Ordinal; public SqlType Type; public bool Identity, Nullable = true, Key;
}

public sealed class RelInfo
{
    public long Oid; public string Schema, PgName, Name; public char Kind;
    public List<ColInfo> Cols = new();
    public ColInfo Col(string pgName) => Cols.FirstOrDefault(c => c.PgName == pgName);
    public ColInfo ByAtt(int att) => Cols.FirstOrDefault(c => c.AttNum == att);
}

public static class Catalog
{
    static int _generation;
    static readonly Dictionary<long, RelInfo> _byOid = new();
    static readonly object _lock = new();
    public static int Generation => _generation;
    public static void Invalidate() { lock (_lock) { _byOid.Clear(); _generation++; } }

    /// <summary>Loads relation info for the given oids (cached until the next DDL).</summary>
    public static Dictionary<long, RelInfo> Load(NpgsqlConnection conn, IEnumerable<long> oids)
    {
        var want = oids.Where(o => o != 0).Distinct().ToList();
        var res = new Dictionary<long, RelInfo>();
        List<long> missing;
        lock (_lock) { foreach (var o in want) if (_byOid.TryGetValue(o, out var r)) res[o] = r; missing = want.Where(o => !res.ContainsKey(o)).ToList(); }
        if (missing.Count == 0) return res;
        using var cmd = new NpgsqlCommand(@"SELECT c.oid::int8, n.nspname, c.relname, c.relkind::text, coalesce(t.name, c.relname), a.attnum, a.attname,
  coalesce(q.name, a.attname), q.sqltype, format_type(a.atttypid, a.atttypmod), a.attnotnull, a.attidentity <> '',
  coalesce(q.ord, a.attnum),
  EXISTS (SELECT 1 FROM pg_index i WHERE i.indrelid = c.oid AND i.indisprimary AND a.attnum = ANY (i.indkey))
FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped
LEFT JOIN qx.tables t ON t.sch = n.nspname AND t.tbl = c.relname
LEFT JOIN qx.columns q ON q.sch = n.nspname AND q.tbl = c.relname AND q.col = a.attname
WHERE c.oid = ANY($1) ORDER BY c.oid, a.attnum", conn);
        cmd.Parameters.Add(new NpgsqlParameter { Value = missing.Select(o => (uint)o).ToArray(), NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Array | NpgsqlTypes.NpgsqlDbType.Oid });
        using (var rd = cmd.ExecuteReader())
        {
            while (rd.Read())
            {
                long oid = rd.GetInt64(0);
                if (!res.TryGetValue(oid, out var rel))
                    res[oid] = rel = new RelInfo { Oid = oid, Schema = rd.GetString(1), PgName = rd.GetString(2), Kind = rd.GetString(3)[0], Name = rd.GetString(4) };
                var ci = new ColInfo
                {
                    AttNum = rd.GetInt16(5), PgName = rd.GetString(6), Name = rd.GetString(7),
                    Type = rd.IsDBNull(8) ? FromPgTypeName(rd.GetString(9)) : SqlType.Parse(rd.GetString(8)),
                    Nullable = !rd.GetBoolean(10), Identity = rd.GetBoolean(11), Ordinal = rd.GetInt32(12), Key = rd.GetBoolean(13)
                };
                rel.Cols.Add(ci);
            }
        }
        lock (_lock) foreach (var o in missing) if (res.TryGetValue(o, out var r)) _byOid[o] = r;
        return res;
    }

    /// <summary>Resolves a (possibly schema-qualified, lower-case) relation name for the session's search_path.</summary>
    public static RelInfo Find(NpgsqlConnection conn, string schema, string name)
    {
        using var cmd = new NpgsqlCommand("SELECT to_regclass($1)::oid::int8", conn);
        string q = (schema != null ? Quote(schema) + "." : "") + Quote(name);
        cmd.Parameters.Add(new NpgsqlParameter { Value = q });
        var o = cmd.ExecuteScalar();
        if (o is not long oid) return null;
        return Load(conn, new[] { oid }).GetValueOrDefault(oid);
    }

    public static string Quote(string id) => "\"" + id.Replace("\"", "\"\"") + "\"";

    /// <summary>SQL Server type of a PostgreSQL type name as format_type prints it (domains keep their names).</summary>
    public static SqlType FromPgTypeName(string pg)
    {
        pg = pg.ToLowerInvariant();
        int p = pg.IndexOf('('); string baseName = p < 0 ? pg : pg[..p]; string args = p < 0 ? null : pg[(p + 1)..].TrimEnd(')');
        if (baseName.StartsWith("qx.")) baseName = baseName[3..];
        switch (baseName)
        {
            case "tinyint": return SqlType.TinyInt;
            case "smallint": return SqlType.SmallInt;
            case "integer": return SqlType.Int;
            case "bigint": return SqlType.BigInt;
            case "boolean": return SqlType.Bit;
            case "real": return SqlType.Real;
            case "double precision": return SqlType.Float;
            case "tsql_money": return SqlType.Money;
            case "smallmoney": return new SqlType("smallmoney");
            case "numeric":
                if (args == null) return new SqlType("decimal", 0, 38, 10);
                var a = args.Split(','); return new SqlType("decimal", 0, byte.Parse(a[0]), (byte)(a.Length > 1 ? byte.Parse(a[1]) : 0));
            case "datetime": return SqlType.DateTime;
            case "smalldatetime": return new SqlType("smalldatetime");
            case "timestamp without time zone": case "timestamp": return args == "3" ? SqlType.DateTime : new SqlType("datetime2", 0, 0, 7);
            case "date": return new SqlType("date");
            case "uuid": return new SqlType("uniqueidentifier");
            case "bytea": return new SqlType("varbinary", -1);
            case "character varying": return new SqlType("varchar", args == null ? -1 : int.Parse(args));
            case "character": return new SqlType("char", args == null ? 1 : int.Parse(args));
            default: return SqlType.VarcharMax;
        }
    }

    /// <summary>SQL Server type of a result column from its PostgreSQL type oid and modifiers.</summary>
    public static SqlType FromPgOid(uint oid, int? prec, int? scale, int? size) => oid switch
    {
        21 => SqlType.SmallInt, 23 => SqlType.Int, 20 => SqlType.BigInt, 16 => SqlType.Bit, 700 => SqlType.Real, 701 => SqlType.Float,
        1700 => new SqlType("decimal", 0, (byte)Math.Min(38, prec ?? 38), (byte)(scale ?? (prec == null ? 10 : 0))),
        1114 => (scale == 3 ? SqlType.DateTime : new SqlType("datetime2", 0, 0, 7)), 1184 => new SqlType("datetime2", 0, 0, 7), 1082 => new SqlType("date"),
        2950 => new SqlType("uniqueidentifier"), 17 => new SqlType("varbinary", -1), 26 => SqlType.Int, 18 => new SqlType("char", 1),
        1043 => new SqlType("varchar", size is > 0 and <= 8000 ? size.Value : -1),
        1042 => new SqlType("char", size is > 0 and <= 8000 ? size.Value : 1),
        _ => SqlType.VarcharMax
    };

    /// <summary>PostgreSQL column type for a SQL Server declared type.</summary>
    public static string PgType(SqlType t) => t.Name switch
    {
        "tinyint" => "qx.tinyint", "smallint" => "smallint", "int" => "integer", "bigint" => "bigint", "bit" => "boolean",
        "real" => "real", "float" => "double precision", "money" => "qx.tsql_money", "smallmoney" => "qx.smallmoney",
        "decimal" or "numeric" => $"numeric({t.Prec},{t.Scale})", "datetime" => "qx.datetime", "smalldatetime" => "qx.smalldatetime",
        "date" => "date", "time" => "time", "datetime2" => "timestamp", "datetimeoffset" => "timestamptz", "uniqueidentifier" => "uuid",
        "varbinary" or "binary" or "image" or "timestamp" => "bytea",
        _ => "qx.citext"
    };

    /// <summary>PostgreSQL type used inside CAST/CONVERT for a SQL Server type (strings keep their length for truncation).</summary>
    public static string PgCastType(SqlType t) => t.Name switch
    {
        "varchar" or "char" or "nvarchar" or "nchar" => t.Len < 0 ? "text" : $"varchar({t.Len})",
        "text" or "ntext" or "sql_variant" or "xml" or "sysname" => "text",
        _ => PgType(t)
    };

    public static int XType(SqlType t) => t.Name switch
    {
        "bit" => 104, "tinyint" => 48, "smallint" => 52, "int" => 56, "bigint" => 127, "real" => 59, "float" => 62, "money" => 60,
        "smallmoney" => 122, "decimal" => 106, "numeric" => 108, "datetime" => 61, "smalldatetime" => 58, "date" => 40, "time" => 41,
        "datetime2" => 42, "char" => 175, "varchar" => 167, "nchar" => 239, "nvarchar" => 231, "text" => 35, "ntext" => 99,
        "varbinary" => 165, "binary" => 173, "image" => 34, "uniqueidentifier" => 36, "timestamp" => 189, _ => 167
    };

    public static int ByteLength(SqlType t) => t.Name switch
    {
        "bit" or "tinyint" => 1, "smallint" => 2, "int" or "real" or "smallmoney" or "smalldatetime" => 4, "bigint" or "float" or "money" or "datetime" => 8,
        "decimal" or "numeric" => t.Prec <= 9 ? 5 : t.Prec <= 19 ? 9 : t.Prec <= 28 ? 13 : 17, "date" => 3, "uniqueidentifier" => 16,
        "nchar" or "nvarchar" => t.Len < 0 ? -1 : t.Len * 2, "text" or "ntext" or "image" => 16, _ => t.Len
    };

    /// <summary>Creates the helper schema and objects in the PostgreSQL database (idempotent).</summary>
    public static void Bootstrap(NpgsqlConnection conn)
    {
        void Run(string sql) { using var c = new NpgsqlCommand(sql, conn); c.ExecuteNonQuery(); }
        Run("SELECT pg_advisory_lock(4711)");
        try
        {
            Run("CREATE SCHEMA IF NOT EXISTS qx");
            bool hasMeta;
            using (var c = new NpgsqlCommand("SELECT to_regclass('qx.meta') IS NOT NULL", conn)) hasMeta = (bool)c.ExecuteScalar();
            if (hasMeta)
                using (var c = new NpgsqlCommand("SELECT v FROM qx.meta WHERE k = 'version'", conn))
                    if (c.ExecuteScalar() as string == BootstrapVersion) return;
            foreach (var part in BootstrapSql.Split("\n--;;\n")) if (part.Trim().Length > 0) Run(part);
            Run($"INSERT INTO qx.meta VALUES ('version', '{BootstrapVersion}') ON CONFLICT (k) DO UPDATE SET v = excluded.v");
        }
        finally { Run("SELECT pg_advisory_unlock(4711)"); }
    }

    const string BootstrapVersion = "11";

    /// <summary>The views every database (schema) has: sysobjects, syscolumns, systypes.</summary>
    public static string SchemaViews(string s)
    {
        // The sysobjects view gives every object the current time as crdate and 0 for status and
        // category, unlike SQL Server, which records each object's creation date. The syscolumns
        // view gives 0 for prec and scale of every column, where SQL Server reports the declared
        // precision and scale. Through qx.xlength, it also gives a length of 17 for every decimal
        // or numeric column, where SQL Server gives 5, 9, 13 or 17 depending on precision.
        string q = Quote(s), lit = "'" + s.Replace("'", "''") + "'";
        return $@"
CREATE OR REPLACE VIEW {q}.sysobjects AS
SELECT coalesce(t.name, c.relname)::qx.citext AS name, c.oid::int AS id,
  (CASE c.relkind WHEN 'v' THEN 'V' ELSE 'U' END)::qx.citext AS xtype, (CASE c.relkind WHEN 'v' THEN 'V' ELSE 'U' END)::qx.citext AS type,
  1::smallint AS uid, 0 AS parent_obj, qx.tsql_getdate() AS crdate, 0 AS status, 0 AS category
FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
LEFT JOIN qx.tables t ON t.sch = n.nspname AND t.tbl = c.relname
WHERE n.nspname = {lit} AND c.relkind IN ('r','v','p') AND c.relname NOT IN ('sysobjects','syscolumns','systypes')
UNION ALL
SELECT p.name::qx.citext, p.id, 'P'::qx.citext, 'P'::qx.citext, 1::smallint, 0, qx.tsql_getdate(), 0, 0 FROM qx.procs p WHERE p.sch = {lit}
UNION ALL
SELECT i.relname::qx.citext, i.oid::int, 'K'::qx.citext, 'K'::qx.citext, 1::smallint, c.oid::int, qx.tsql_getdate(), 0, 0
FROM pg_index x JOIN pg_class i ON i.oid = x.indexrelid JOIN pg_class c ON c.oid = x.indrelid JOIN pg_namespace n ON n.oid = c.relnamespace
WHERE n.nspname = {lit} AND x.indisprimary;
CREATE OR REPLACE VIEW {q}.syscolumns AS
SELECT coalesce(qc.name, a.attname)::qx.citext AS name, c.oid::int AS id,
  qx.xtype(coalesce(qc.sqltype, qx.sqltype_of(a.atttypid, a.atttypmod)))::qx.tinyint AS xtype,
  qx.xtype(coalesce(qc.sqltype, qx.sqltype_of(a.atttypid, a.atttypmod)))::smallint AS xusertype,
  qx.xlength(coalesce(qc.sqltype, qx.sqltype_of(a.atttypid, a.atttypmod)))::smallint AS length,
  a.attnum::smallint AS colid, a.attnum::smallint AS colorder, (NOT a.attnotnull)::int AS isnullable,
  0::smallint AS prec, 0 AS scale, 0::qx.tinyint AS typestat, 0::smallint AS usertype, 0::qx.tinyint AS status
FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid JOIN pg_namespace n ON n.oid = c.relnamespace
LEFT JOIN qx.columns qc ON qc.sch = n.nspname AND qc.tbl = c.relname AND qc.col = a.attname
WHERE n.nspname = {lit} AND c.relkind IN ('r','v','p') AND a.attnum > 0 AND NOT a.attisdropped;
CREATE OR REPLACE VIEW {q}.systypes AS SELECT * FROM qx.systypes_data;
";
    }

    /// <summary>
    /// qx.tsql_rand with a seed ignores the seed and returns random(), unlike SQL Server's RAND,
    /// which gives a repeatable value for a given seed. qx.tsql_checksum hashes the text form with
    /// hashtext, so its values need not match SQL Server's CHECKSUM. qx.tsql_str pads with lpad,
    /// which cuts a result longer than the given length down to that length, where SQL Server's STR
    /// returns asterisks instead.
    /// </summary>
    const string BootstrapSql = @"
CREATE EXTENSION IF NOT EXISTS citext SCHEMA qx;
--;;
DO $$ BEGIN
  IF to_regtype('qx.tinyint') IS NULL THEN CREATE DOMAIN qx.tinyint AS smallint CHECK (VALUE BETWEEN 0 AND 255); END IF;
  IF to_regtype('qx.tsql_money') IS NULL THEN CREATE DOMAIN qx.tsql_money AS numeric(19,4); END IF;
  IF to_regtype('qx.smallmoney') IS NULL THEN CREATE DOMAIN qx.smallmoney AS numeric(10,4); END IF;
  IF to_regtype('qx.datetime') IS NULL THEN CREATE DOMAIN qx.datetime AS timestamp(3); END IF;
  IF to_regtype('qx.smalldatetime') IS NULL THEN CREATE DOMAIN qx.smalldatetime AS timestamp(0); END IF;
END $$;
--;;
CREATE TABLE IF NOT EXISTS qx.meta (k text PRIMARY KEY, v text);
CREATE TABLE IF NOT EXISTS qx.tables (sch text, tbl text, name text, PRIMARY KEY (sch, tbl));
CREATE TABLE IF NOT EXISTS qx.columns (sch text, tbl text, col text, name text, ord int, sqltype text, PRIMARY KEY (sch, tbl, col));
CREATE SEQUENCE IF NOT EXISTS qx.proc_ids START 1900000001;
CREATE TABLE IF NOT EXISTS qx.procs (sch text, name text, lname text, params text, body text, id int DEFAULT nextval('qx.proc_ids')::int, PRIMARY KEY (sch, lname));
CREATE TABLE IF NOT EXISTS qx.systypes_data (name qx.citext, xtype qx.tinyint, xusertype smallint, length smallint, prec smallint, scale qx.tinyint);
--;;
TRUNCATE qx.systypes_data;
INSERT INTO qx.systypes_data VALUES ('bit',104,104,1,1,0),('tinyint',48,48,1,3,0),('smallint',52,52,2,5,0),('int',56,56,4,10,0),
 ('bigint',127,127,8,19,0),('real',59,59,4,24,0),('float',62,62,8,53,0),('money',60,60,8,19,4),('smallmoney',122,122,4,10,4),
 ('decimal',106,106,17,38,38),('numeric',108,108,17,38,38),('datetime',61,61,8,23,3),('smalldatetime',58,58,4,16,0),('date',40,40,3,10,0),
 ('char',175,175,8000,0,0),('varchar',167,167,8000,0,0),('nchar',239,239,8000,0,0),('nvarchar',231,231,8000,0,0),('text',35,35,16,0,0),
 ('ntext',99,99,16,0,0),('varbinary',165,165,8000,0,0),('binary',173,173,8000,0,0),('image',34,34,16,0,0),('uniqueidentifier',36,36,16,0,0),
 ('timestamp',189,189,8,0,0),('sysname',231,256,256,0,0);
--;;
CREATE OR REPLACE FUNCTION qx.xtype(t text) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE split_part(lower(t), '(', 1) WHEN 'bit' THEN 104 WHEN 'tinyint' THEN 48 WHEN 'smallint' THEN 52 WHEN 'int' THEN 56 WHEN 'bigint' THEN 127
   WHEN 'real' THEN 59 WHEN 'float' THEN 62 WHEN 'money' THEN 60 WHEN 'smallmoney' THEN 122 WHEN 'decimal' THEN 106 WHEN 'numeric' THEN 108
   WHEN 'datetime' THEN 61 WHEN 'smalldatetime' THEN 58 WHEN 'date' THEN 40 WHEN 'time' THEN 41 WHEN 'datetime2' THEN 42 WHEN 'char' THEN 175
   WHEN 'varchar' THEN 167 WHEN 'nchar' THEN 239 WHEN 'nvarchar' THEN 231 WHEN 'text' THEN 35 WHEN 'ntext' THEN 99 WHEN 'varbinary' THEN 165
   WHEN 'binary' THEN 173 WHEN 'image' THEN 34 WHEN 'uniqueidentifier' THEN 36 WHEN 'timestamp' THEN 189 ELSE 167 END $$;
CREATE OR REPLACE FUNCTION qx.xlength(t text) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE split_part(lower(t), '(', 1) WHEN 'bit' THEN 1 WHEN 'tinyint' THEN 1 WHEN 'smallint' THEN 2 WHEN 'int' THEN 4 WHEN 'bigint' THEN 8
   WHEN 'real' THEN 4 WHEN 'float' THEN 8 WHEN 'money' THEN 8 WHEN 'smallmoney' THEN 4 WHEN 'decimal' THEN 17 WHEN 'numeric' THEN 17
   WHEN 'datetime' THEN 8 WHEN 'smalldatetime' THEN 4 WHEN 'date' THEN 3 WHEN 'uniqueidentifier' THEN 16 WHEN 'text' THEN 16 WHEN 'ntext' THEN 16
   ELSE CASE WHEN t LIKE '%(max)%' THEN -1 WHEN t LIKE '%(%' THEN substring(t from '\((\d+)')::int * (CASE WHEN lower(t) LIKE 'n%' THEN 2 ELSE 1 END) ELSE 1 END END $$;
CREATE OR REPLACE FUNCTION qx.sqltype_of(oid, int) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT CASE format_type($1, $2) WHEN 'qx.tinyint' THEN 'tinyint' WHEN 'smallint' THEN 'smallint' WHEN 'integer' THEN 'int'
   WHEN 'bigint' THEN 'bigint' WHEN 'boolean' THEN 'bit' WHEN 'real' THEN 'real' WHEN 'double precision' THEN 'float' WHEN 'qx.tsql_money' THEN 'money'
   WHEN 'qx.datetime' THEN 'datetime' WHEN 'date' THEN 'date' WHEN 'uuid' THEN 'uniqueidentifier' WHEN 'bytea' THEN 'varbinary(max)'
   ELSE CASE WHEN format_type($1, $2) LIKE 'numeric%' THEN 'decimal' WHEN format_type($1, $2) LIKE 'timestamp%' THEN 'datetime' ELSE 'varchar(max)' END END $$;
--;;
CREATE OR REPLACE FUNCTION qx.tsql_isnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1, $2)';
CREATE OR REPLACE FUNCTION qx.tsql_isnull(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1, $2 <> 0)';
CREATE OR REPLACE FUNCTION qx.tsql_len(text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))';
CREATE OR REPLACE FUNCTION qx.tsql_getdate() RETURNS qx.datetime LANGUAGE sql STABLE AS 'SELECT localtimestamp(3)::qx.datetime';
CREATE OR REPLACE FUNCTION qx.tsql_rand() RETURNS double precision LANGUAGE sql VOLATILE AS 'SELECT random()';
CREATE OR REPLACE FUNCTION qx.tsql_rand(bigint) RETURNS double precision LANGUAGE sql VOLATILE AS 'SELECT random()';
CREATE OR REPLACE FUNCTION qx.tsql_checksum(anyelement) RETURNS integer LANGUAGE sql VOLATILE AS 'SELECT hashtext($1::text)';
CREATE OR REPLACE FUNCTION qx.tsql_checksum(uuid) RETURNS integer LANGUAGE sql VOLATILE AS 'SELECT hashtext($1::text)';
CREATE OR REPLACE FUNCTION qx.tsql_charindex(text, text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT strpos(lower($2), lower($1))';
CREATE OR REPLACE FUNCTION qx.tsql_charindex(text, text, integer) RETURNS integer LANGUAGE sql IMMUTABLE AS
  'SELECT CASE WHEN strpos(lower(substr($2, greatest($3,1))), lower($1)) = 0 THEN 0 ELSE strpos(lower(substr($2, greatest($3,1))), lower($1)) + greatest($3,1) - 1 END';
CREATE OR REPLACE FUNCTION qx.tsql_space(integer) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT repeat('' '', $1)';
CREATE OR REPLACE FUNCTION qx.tsql_isnumeric(text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$SELECT CASE WHEN $1 ~ '^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$' THEN 1 ELSE 0 END$$;
CREATE OR REPLACE FUNCTION qx.tsql_round(double precision, integer) RETURNS double precision LANGUAGE sql IMMUTABLE AS 'SELECT round($1::numeric, $2)::double precision';
CREATE OR REPLACE FUNCTION qx.tsql_round(double precision, integer, integer) RETURNS double precision LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $3 = 0 THEN round($1::numeric, $2) ELSE trunc($1::numeric, $2) END::double precision';
CREATE OR REPLACE FUNCTION qx.tsql_round(numeric, integer) RETURNS numeric LANGUAGE sql IMMUTABLE AS 'SELECT round($1, $2)';
CREATE OR REPLACE FUNCTION qx.tsql_round(numeric, integer, integer) RETURNS numeric LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $3 = 0 THEN round($1, $2) ELSE trunc($1, $2) END';
CREATE OR REPLACE FUNCTION qx.tsql_round(integer, integer) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT round($1::numeric, $2)::integer';
CREATE OR REPLACE FUNCTION qx.tsql_str(double precision, integer DEFAULT 10, integer DEFAULT 0) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT lpad(round($1::numeric, $3)::text, $2)';
CREATE OR REPLACE FUNCTION qx.tsql_stuff(text, integer, integer, text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT overlay($1 placing $4 from $2 for $3)';
CREATE OR REPLACE FUNCTION qx.tsql_quotename(text) RETURNS text LANGUAGE sql IMMUTABLE AS $$SELECT '[' || replace($1, ']', ']]') || ']'$$;
CREATE OR REPLACE FUNCTION qx.tsql_money_style1(numeric) RETURNS text LANGUAGE sql IMMUTABLE AS $$SELECT to_char($1, 'FM999,999,999,999,999,990.00')$$;
CREATE OR REPLACE FUNCTION qx.tsql_identity() RETURNS numeric LANGUAGE plpgsql VOLATILE AS $$BEGIN RETURN lastval(); EXCEPTION WHEN OTHERS THEN RETURN NULL; END$$;
CREATE OR REPLACE FUNCTION qx.tsql_datepart(text, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower($1) WHEN 'weekday' THEN extract(dow FROM $2)::int + 1 WHEN 'dayofyear' THEN extract(doy FROM $2)::int
   WHEN 'millisecond' THEN (extract(milliseconds FROM $2)::int % 1000) ELSE date_part(lower($1), $2)::int END $$;
CREATE OR REPLACE FUNCTION qx.tsql_dateadd(text, integer, timestamp) RETURNS qx.datetime LANGUAGE sql IMMUTABLE AS $$
  SELECT ($3 + CASE lower($1) WHEN 'quarter' THEN make_interval(months => 3 * $2) WHEN 'week' THEN make_interval(days => 7 * $2)
   WHEN 'dayofyear' THEN make_interval(days => $2) WHEN 'weekday' THEN make_interval(days => $2) WHEN 'millisecond' THEN make_interval(secs => $2 / 1000.0)
   ELSE ($2 || ' ' || lower($1))::interval END)::qx.datetime $$;
CREATE OR REPLACE FUNCTION qx.tsql_datediff(text, timestamp, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower($1)
   WHEN 'year' THEN extract(year FROM $3)::int - extract(year FROM $2)::int
   WHEN 'quarter' THEN (extract(year FROM $3)::int * 4 + extract(quarter FROM $3)::int) - (extract(year FROM $2)::int * 4 + extract(quarter FROM $2)::int)
   WHEN 'month' THEN (extract(year FROM $3)::int * 12 + extract(month FROM $3)::int) - (extract(year FROM $2)::int * 12 + extract(month FROM $2)::int)
   WHEN 'week' THEN (($3::date - extract(dow FROM $3)::int) - ($2::date - extract(dow FROM $2)::int)) / 7
   WHEN 'hour' THEN floor(extract(epoch FROM date_trunc('hour', $3) - date_trunc('hour', $2)) / 3600)::int
   WHEN 'minute' THEN floor(extract(epoch FROM date_trunc('minute', $3) - date_trunc('minute', $2)) / 60)::int
   WHEN 'second' THEN floor(extract(epoch FROM date_trunc('second', $3) - date_trunc('second', $2)))::int
   WHEN 'millisecond' THEN floor(extract(epoch FROM $3 - $2) * 1000)::int
   ELSE $3::date - $2::date END $$;
CREATE OR REPLACE FUNCTION qx.tsql_datename(text, timestamp) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower($1) WHEN 'month' THEN trim(to_char($2, 'Month')) WHEN 'weekday' THEN trim(to_char($2, 'Day')) ELSE qx.tsql_datepart($1, $2)::text END $$;
CREATE OR REPLACE FUNCTION qx.tsql_object_id(text) RETURNS integer LANGUAGE plpgsql STABLE AS $$
DECLARE parts text[]; nm text; sch text; r oid; p int;
BEGIN
  parts := string_to_array(replace(replace(replace(lower($1), '[', ''), ']', ''), '""', ''), '.');
  nm := parts[array_length(parts, 1)];
  IF array_length(parts, 1) >= 3 AND parts[1] <> '' AND parts[1] <> 'tempdb' THEN sch := parts[1]; END IF;
  IF left(nm, 1) = '#' THEN r := to_regclass(quote_ident(nm)); RETURN r::int; END IF;
  IF sch IS NULL THEN sch := current_schema(); END IF;
  r := to_regclass(quote_ident(sch) || '.' || quote_ident(nm));
  IF r IS NOT NULL THEN RETURN r::int; END IF;
  SELECT id INTO p FROM qx.procs WHERE qx.procs.sch = sch AND lname = nm;
  RETURN p;
END $$;
CREATE OR REPLACE FUNCTION qx.tsql_objectproperty(integer, text) RETURNS integer LANGUAGE sql STABLE AS $$
  SELECT CASE lower($2)
   WHEN 'isusertable' THEN (SELECT CASE WHEN relkind IN ('r','p') THEN 1 ELSE 0 END FROM pg_class WHERE oid = $1::oid)
   WHEN 'isview' THEN (SELECT CASE WHEN relkind = 'v' THEN 1 ELSE 0 END FROM pg_class WHERE oid = $1::oid)
   WHEN 'isprocedure' THEN (SELECT CASE WHEN EXISTS (SELECT 1 FROM qx.procs WHERE id = $1) THEN 1 ELSE 0 END)
   WHEN 'istable' THEN (SELECT CASE WHEN relkind IN ('r','p') THEN 1 ELSE 0 END FROM pg_class WHERE oid = $1::oid)
   ELSE NULL END $$;
CREATE OR REPLACE FUNCTION qx.tsql_col_length(text, text) RETURNS integer LANGUAGE sql STABLE AS $$
  SELECT qx.xlength(coalesce(qc.sqltype, qx.sqltype_of(a.atttypid, a.atttypmod))) FROM pg_attribute a
  LEFT JOIN pg_class c ON c.oid = a.attrelid LEFT JOIN pg_namespace n ON n.oid = c.relnamespace
  LEFT JOIN qx.columns qc ON qc.sch = n.nspname AND qc.tbl = c.relname AND qc.col = a.attname
  WHERE a.attrelid = qx.tsql_object_id($1)::oid AND a.attname = lower($2) AND NOT a.attisdropped $$;
CREATE OR REPLACE FUNCTION qx.tsql_db_id(text) RETURNS integer LANGUAGE sql STABLE AS 'SELECT oid::int FROM pg_namespace WHERE nspname = lower($1)';
CREATE OR REPLACE FUNCTION qx.tsql_db_id() RETURNS integer LANGUAGE sql STABLE AS 'SELECT oid::int FROM pg_namespace WHERE nspname = current_schema()';
CREATE OR REPLACE FUNCTION qx.sign(integer) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $1 > 0 THEN 1 WHEN $1 < 0 THEN -1 ELSE $1 END';
CREATE OR REPLACE FUNCTION qx.sign(smallint) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $1 > 0 THEN 1 WHEN $1 < 0 THEN -1 ELSE $1 END';
CREATE OR REPLACE FUNCTION qx.sign(bigint) RETURNS bigint LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $1 > 0 THEN 1 WHEN $1 < 0 THEN -1 ELSE $1 END';
CREATE OR REPLACE FUNCTION qx.uuid_bytes(uuid) RETURNS bytea LANGUAGE sql IMMUTABLE AS 'SELECT uuid_send($1)';
CREATE OR REPLACE FUNCTION qx.bytes_int(bytea) RETURNS integer LANGUAGE sql IMMUTABLE AS
  'SELECT (get_byte($1, length($1)-4)::bigint << 24 | get_byte($1, length($1)-3) << 16 | get_byte($1, length($1)-2) << 8 | get_byte($1, length($1)-1))::bit(32)::integer';
--;;
CREATE OR REPLACE FUNCTION qx.avg_int_final(bigint[]) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $1[1] = 0 THEN NULL ELSE trunc($1[2]::numeric / $1[1])::integer END';
CREATE OR REPLACE FUNCTION qx.sum_f4(double precision, real) RETURNS double precision LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $2 IS NULL THEN $1 ELSE coalesce($1, 0) + $2 END';
CREATE OR REPLACE FUNCTION qx.int4_final(bigint) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT $1::integer';
DO $$ BEGIN
  IF to_regprocedure('qx.tsql_sum(integer)') IS NULL THEN
    CREATE AGGREGATE qx.tsql_sum(integer) (SFUNC = int4_sum, STYPE = bigint, FINALFUNC = qx.int4_final, COMBINEFUNC = int8pl, PARALLEL = SAFE);
    CREATE AGGREGATE qx.tsql_sum(smallint) (SFUNC = int2_sum, STYPE = bigint, FINALFUNC = qx.int4_final, COMBINEFUNC = int8pl, PARALLEL = SAFE);
    CREATE AGGREGATE qx.tsql_sum(bigint) (SFUNC = int8pl, STYPE = bigint, COMBINEFUNC = int8pl, PARALLEL = SAFE);
    CREATE AGGREGATE qx.tsql_sum(double precision) (SFUNC = float8pl, STYPE = double precision, COMBINEFUNC = float8pl, PARALLEL = SAFE);
    CREATE AGGREGATE qx.tsql_sum(real) (SFUNC = qx.sum_f4, STYPE = double precision);
    CREATE AGGREGATE qx.tsql_sum(numeric) (SFUNC = numeric_add, STYPE = numeric, COMBINEFUNC = numeric_add, PARALLEL = SAFE);
    CREATE AGGREGATE qx.tsql_avg(integer) (SFUNC = int4_avg_accum, STYPE = bigint[], INITCOND = '{0,0}', FINALFUNC = qx.avg_int_final, COMBINEFUNC = int4_avg_combine, PARALLEL = SAFE);
    CREATE AGGREGATE qx.tsql_avg(smallint) (SFUNC = int2_avg_accum, STYPE = bigint[], INITCOND = '{0,0}', FINALFUNC = qx.avg_int_final, COMBINEFUNC = int4_avg_combine, PARALLEL = SAFE);
    CREATE AGGREGATE qx.tsql_avg(double precision) (SFUNC = float8_accum, STYPE = double precision[], INITCOND = '{0,0,0}', FINALFUNC = float8_avg, COMBINEFUNC = float8_combine, PARALLEL = SAFE);
    CREATE AGGREGATE qx.tsql_avg(real) (SFUNC = float4_accum, STYPE = double precision[], INITCOND = '{0,0,0}', FINALFUNC = float8_avg, COMBINEFUNC = float8_combine, PARALLEL = SAFE);
    CREATE AGGREGATE qx.tsql_avg(numeric) (SFUNC = numeric_avg_accum, STYPE = internal, FINALFUNC = numeric_avg);
    CREATE AGGREGATE qx.tsql_avg(bigint) (SFUNC = int8_avg_accum, STYPE = internal, FINALFUNC = numeric_avg);
    CREATE AGGREGATE qx.tsql_count(*) (SFUNC = int8inc, STYPE = bigint, INITCOND = '0', FINALFUNC = qx.int4_final, COMBINEFUNC = int8pl, PARALLEL = SAFE);
    CREATE AGGREGATE qx.tsql_count(""any"") (SFUNC = int8inc_any, STYPE = bigint, INITCOND = '0', FINALFUNC = qx.int4_final, COMBINEFUNC = int8pl, PARALLEL = SAFE);
  END IF;
END $$;
--;;
CREATE OR REPLACE FUNCTION qx.trunc_f8_i4(double precision) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS 'SELECT pg_catalog.int4(pg_catalog.trunc($1))';
CREATE OR REPLACE FUNCTION qx.trunc_f8_i2(double precision) RETURNS smallint LANGUAGE sql IMMUTABLE STRICT AS 'SELECT pg_catalog.int2(pg_catalog.trunc($1))';
CREATE OR REPLACE FUNCTION qx.trunc_f8_i8(double precision) RETURNS bigint LANGUAGE sql IMMUTABLE STRICT AS 'SELECT pg_catalog.int8(pg_catalog.trunc($1))';
CREATE OR REPLACE FUNCTION qx.trunc_f4_i4(real) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS 'SELECT pg_catalog.int4(pg_catalog.trunc(pg_catalog.float8($1)))';
CREATE OR REPLACE FUNCTION qx.trunc_f4_i2(real) RETURNS smallint LANGUAGE sql IMMUTABLE STRICT AS 'SELECT pg_catalog.int2(pg_catalog.trunc(pg_catalog.float8($1)))';
CREATE OR REPLACE FUNCTION qx.trunc_n_i4(numeric) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS 'SELECT pg_catalog.int4(pg_catalog.trunc($1))';
CREATE OR REPLACE FUNCTION qx.trunc_n_i2(numeric) RETURNS smallint LANGUAGE sql IMMUTABLE STRICT AS 'SELECT pg_catalog.int2(pg_catalog.trunc($1))';
CREATE OR REPLACE FUNCTION qx.trunc_n_i8(numeric) RETURNS bigint LANGUAGE sql IMMUTABLE STRICT AS 'SELECT pg_catalog.int8(pg_catalog.trunc($1))';
CREATE OR REPLACE FUNCTION qx.cat_cc(qx.citext, qx.citext) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1::text || $2::text';
CREATE OR REPLACE FUNCTION qx.cat_ct(qx.citext, text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1::text || $2';
CREATE OR REPLACE FUNCTION qx.cat_tc(text, qx.citext) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1 || $2::text';
CREATE OR REPLACE FUNCTION qx.bool_eq_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 = ($2 <> 0)';
CREATE OR REPLACE FUNCTION qx.bool_ne_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <> ($2 <> 0)';
CREATE OR REPLACE FUNCTION qx.int_eq_bool(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $2 = ($1 <> 0)';
CREATE OR REPLACE FUNCTION qx.int_ne_bool(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $2 <> ($1 <> 0)';
CREATE OR REPLACE FUNCTION qx.bool_to_int2(boolean) RETURNS smallint LANGUAGE sql IMMUTABLE AS 'SELECT $1::int::smallint';
CREATE OR REPLACE FUNCTION qx.int2_to_bool(smallint) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <> 0';
CREATE OR REPLACE FUNCTION qx.bool_to_float8(boolean) RETURNS double precision LANGUAGE sql IMMUTABLE AS 'SELECT $1::int::double precision';
CREATE OR REPLACE FUNCTION qx.bool_to_numeric(boolean) RETURNS numeric LANGUAGE sql IMMUTABLE AS 'SELECT $1::int::numeric';
DO $$
DECLARE st text; nt text; op text; fn text; ops text[] := ARRAY['=','<>','<','>','<=','>=']; names text[] := ARRAY['eq','ne','lt','gt','le','ge']; i int;
BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '=' AND oprleft = 'boolean'::regtype AND oprright = 'integer'::regtype) THEN
    CREATE OPERATOR qx.= (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = qx.bool_eq_int, COMMUTATOR = OPERATOR(qx.=));
    CREATE OPERATOR qx.= (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = qx.int_eq_bool, COMMUTATOR = OPERATOR(qx.=));
    CREATE OPERATOR qx.<> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = qx.bool_ne_int);
    CREATE OPERATOR qx.<> (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = qx.int_ne_bool);
  END IF;
  -- SQL Server truncates when it converts a fractional number to an integer type
  FOR i IN 1..1 LOOP
    UPDATE pg_cast SET castfunc = 'qx.trunc_f8_i4'::regproc WHERE castsource = 'double precision'::regtype AND casttarget = 'integer'::regtype;
    UPDATE pg_cast SET castfunc = 'qx.trunc_f8_i2'::regproc WHERE castsource = 'double precision'::regtype AND casttarget = 'smallint'::regtype;
    UPDATE pg_cast SET castfunc = 'qx.trunc_f8_i8'::regproc WHERE castsource = 'double precision'::regtype AND casttarget = 'bigint'::regtype;
    UPDATE pg_cast SET castfunc = 'qx.trunc_f4_i4'::regproc WHERE castsource = 'real'::regtype AND casttarget = 'integer'::regtype;
    UPDATE pg_cast SET castfunc = 'qx.trunc_f4_i2'::regproc WHERE castsource = 'real'::regtype AND casttarget = 'smallint'::regtype;
    UPDATE pg_cast SET castfunc = 'qx.trunc_n_i4'::regproc WHERE castsource = 'numeric'::regtype AND casttarget = 'integer'::regtype;
    UPDATE pg_cast SET castfunc = 'qx.trunc_n_i2'::regproc WHERE castsource = 'numeric'::regtype AND casttarget = 'smallint'::regtype;
    UPDATE pg_cast SET castfunc = 'qx.trunc_n_i8'::regproc WHERE castsource = 'numeric'::regtype AND casttarget = 'bigint'::regtype;
  END LOOP;
  -- '+' between strings concatenates (for expressions whose type the translator could not see)
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'text'::regtype) THEN
    CREATE OPERATOR qx.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
    CREATE OPERATOR qx.+ (LEFTARG = qx.citext, RIGHTARG = qx.citext, FUNCTION = qx.cat_cc);
    CREATE OPERATOR qx.+ (LEFTARG = qx.citext, RIGHTARG = text, FUNCTION = qx.cat_ct);
    CREATE OPERATOR qx.+ (LEFTARG = text, RIGHTARG = qx.citext, FUNCTION = qx.cat_tc);
  END IF;
  UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype;
  UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'boolean'::regtype AND casttarget = 'integer'::regtype;
  BEGIN CREATE CAST (boolean AS smallint) WITH FUNCTION qx.bool_to_int2(boolean) AS ASSIGNMENT; EXCEPTION WHEN duplicate_object THEN NULL; END;
  BEGIN CREATE CAST (smallint AS boolean) WITH FUNCTION qx.int2_to_bool(smallint) AS ASSIGNMENT; EXCEPTION WHEN duplicate_object THEN NULL; END;
  BEGIN CREATE CAST (boolean AS double precision) WITH FUNCTION qx.bool_to_float8(boolean) AS ASSIGNMENT; EXCEPTION WHEN duplicate_object THEN NULL; END;
  BEGIN CREATE CAST (boolean AS numeric) WITH FUNCTION qx.bool_to_numeric(boolean) AS ASSIGNMENT; EXCEPTION WHEN duplicate_object THEN NULL; END;
  BEGIN CREATE CAST (uuid AS bytea) WITH FUNCTION qx.uuid_bytes(uuid); EXCEPTION WHEN duplicate_object THEN NULL; END;
  BEGIN CREATE CAST (bytea AS integer) WITH FUNCTION qx.bytes_int(bytea); EXCEPTION WHEN duplicate_object THEN NULL; END;
  FOREACH st IN ARRAY ARRAY['text','qx.citext'] LOOP
    FOREACH nt IN ARRAY ARRAY['smallint','integer','bigint','numeric','real','double precision','boolean','timestamp','date','uuid'] LOOP
      BEGIN EXECUTE format('CREATE CAST (%s AS %s) WITH INOUT AS ASSIGNMENT', st, nt); EXCEPTION WHEN duplicate_object THEN NULL; END;
    END LOOP;
    FOREACH nt IN ARRAY ARRAY['smallint','integer','bigint','numeric','double precision'] LOOP
      FOR i IN 1..6 LOOP
        fn := format('qx.cmp_%s_%s_%s', CASE st WHEN 'text' THEN 't' ELSE 'c' END, replace(nt, ' ', '_'), names[i]);
        EXECUTE format('CREATE OR REPLACE FUNCTION %s(%s, %s) RETURNS boolean LANGUAGE sql IMMUTABLE AS %L', fn, st, nt,
          format('SELECT $1::text::%s %s $2', nt, ops[i]));
        EXECUTE format('CREATE OR REPLACE FUNCTION %s_r(%s, %s) RETURNS boolean LANGUAGE sql IMMUTABLE AS %L', fn, nt, st,
          format('SELECT $1 %s $2::text::%s', ops[i], nt));
        IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = ops[i] AND oprleft = st::regtype AND oprright = nt::regtype) THEN
          EXECUTE format('CREATE OPERATOR qx.%s (LEFTARG = %s, RIGHTARG = %s, FUNCTION = %s)', ops[i], st, nt, fn);
        END IF;
        IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = ops[i] AND oprleft = nt::regtype AND oprright = st::regtype) THEN
          EXECUTE format('CREATE OPERATOR qx.%s (LEFTARG = %s, RIGHTARG = %s, FUNCTION = %s_r)', ops[i], nt, st, fn);
        END IF;
      END LOOP;
    END LOOP;
  END LOOP;
END $$;
--;;
CREATE SCHEMA IF NOT EXISTS master;
";
}
