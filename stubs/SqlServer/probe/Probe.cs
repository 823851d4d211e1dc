// Development check for the SQL Server stand-in (this project's tests and runs): drives it with Mono's
// System.Data.SqlClient the way the program does. Build and run with probe/run.sh.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

static class Probe
{
    static string Port = Environment.GetEnvironmentVariable("QX_SQLPORT") ?? "14330";
    static string Cs(string db) { return "Data Source=127.0.0.1," + Port + ";Initial Catalog=" + db + ";User Id=qi;Password=qi;"; }
    static int pass, fail;

    static void Check(string name, Action a)
    {
        try { a(); pass++; Console.WriteLine("ok   " + name); }
        catch (Exception e) { fail++; Console.WriteLine("FAIL " + name + ": " + e.GetType().Name + ": " + e.Message.Replace("\n", " | ")); }
    }
    static void Eq(object expected, object actual, string what)
    {
        if (!object.Equals(expected, actual))
            throw new Exception(what + ": expected " + Show(expected) + " got " + Show(actual));
    }
    static string Show(object o) { return o == null ? "null" : o.GetType().Name + " " + o; }

    static SqlConnection Open(string db) { var c = new SqlConnection(Cs(db)); c.Open(); return c; }
    static int Exec(SqlConnection c, string sql) { using (var cmd = new SqlCommand(sql, c)) return cmd.ExecuteNonQuery(); }
    static object Scalar(SqlConnection c, string sql) { using (var cmd = new SqlCommand(sql, c)) return cmd.ExecuteScalar(); }

    static int Main()
    {
        Check("login master + create database", () =>
        {
            using (var c = Open("master"))
            {
                Exec(c, "IF DB_ID('qxprobe') IS NOT NULL DROP DATABASE qxprobe");
                Exec(c, "IF DB_ID('qxprobe2') IS NOT NULL DROP DATABASE qxprobe2");
                Exec(c, "CREATE DATABASE qxprobe");
                Exec(c, "CREATE DATABASE qxprobe2");
            }
        });
        Check("wrong password -> 18456", () =>
        {
            try { using (var c = new SqlConnection(Cs("master").Replace("Password=qi", "Password=no"))) c.Open(); throw new Exception("no error"); }
            catch (SqlException e) { Eq(18456, e.Number, "number"); }
        });
        Check("unknown catalog -> 4060", () =>
        {
            try { using (var c = Open("nosuchdb")) { } throw new Exception("no error"); }
            catch (SqlException e) { Eq(4060, e.Errors[0].Number, "number"); }
        });

        using (var c = Open("qxprobe"))
        {
            Check("create table with SQL Server types", () =>
            {
                Exec(c, @"CREATE TABLE [Typed] (id int IDENTITY(1,1) PRIMARY KEY, tiny tinyint NOT NULL, small smallint NULL, big bigint, flag bit NULL,
                          r real, f float, m money, d decimal(10,2), dt datetime, County_FIPS varchar(5) NOT NULL, c1 char(1) NOT NULL DEFAULT ('Y'), nv nvarchar(50), [Desc] varchar(100))");
                Eq(3, Exec(c, @"INSERT INTO Typed (tiny, small, big, flag, r, f, m, d, dt, County_FIPS, nv, [Desc]) VALUES (200, -5, 12345678901, 1, 1.5, 2.25, 12345.67, 3.14, '2008-02-03 04:05:06', '24001', N'héllo', 'first');
                                 INSERT INTO Typed (tiny, small, flag, County_FIPS, [Desc]) VALUES (1, 2, 0, '24003', 'second')
                                 INSERT INTO Typed (tiny, County_FIPS) VALUES (3, '51001')"), "rows");
            });
            Check("typed reads", () =>
            {
                using (var cmd = new SqlCommand("SELECT tiny, small, id, big, flag, r, f, m, d, dt, county_fips, c1, nv, [DESC] FROM typed WHERE id = 1", c))
                using (var r = cmd.ExecuteReader())
                {
                    if (!r.Read()) throw new Exception("no row");
                    Eq((byte)200, r.GetByte(0), "tinyint"); Eq((short)-5, r.GetInt16(1), "smallint"); Eq(1, r.GetInt32(2), "int"); Eq(12345678901L, r.GetInt64(3), "bigint");
                    Eq(true, r.GetBoolean(4), "bit"); Eq(1.5f, r.GetFloat(5), "real"); Eq(2.25, r.GetDouble(6), "float"); Eq(12345.67m, r.GetDecimal(7), "money");
                    Eq(3.14m, r.GetDecimal(8), "decimal"); Eq(new DateTime(2008, 2, 3, 4, 5, 6), r.GetDateTime(9), "datetime"); Eq("24001", r.GetString(10), "varchar");
                    Eq("Y", r.GetString(11), "char default"); Eq("héllo", r.GetString(12), "nvarchar"); Eq("first", r.GetString(13), "[Desc]");
                    Eq("tinyint", r.GetDataTypeName(0), "name0"); Eq("smallint", r.GetDataTypeName(1), "name1"); Eq("int", r.GetDataTypeName(2), "name2");
                    Eq("bit", r.GetDataTypeName(4), "name4"); Eq("real", r.GetDataTypeName(5), "name5"); Eq("float", r.GetDataTypeName(6), "name6");
                    Eq("money", r.GetDataTypeName(7), "name7"); Eq("datetime", r.GetDataTypeName(9), "name9"); Eq("varchar", r.GetDataTypeName(10), "name10");
                    Eq("County_FIPS", r.GetName(10), "declared column name"); Eq("Desc", r.GetName(13), "declared [Desc]");
                }
            });
            Check("aggregates are int", () =>
            {
                Eq(3, (int)Scalar(c, "SELECT COUNT(*) FROM Typed"), "count");
                Eq(3, (int)Scalar(c, "select case when sum(1) is null then 0 else sum(1) end from typed"), "sum(1)");
                Eq(204, (int)Scalar(c, "SELECT SUM(tiny) FROM Typed"), "sum(tinyint)");
                Eq(68, (int)Scalar(c, "SELECT AVG(CAST(tiny AS int)) FROM Typed"), "avg int");
                Eq((byte)200, (byte)Scalar(c, "SELECT MAX(tiny) FROM Typed"), "max tinyint");
                Eq(true, (bool)Scalar(c, "SELECT ISNULL(flag, 1) AS NOPOA FROM Typed WHERE id = 3"), "isnull bit");
                Eq((byte)1, (byte)Scalar(c, "SELECT CAST(flag AS tinyint) FROM Typed WHERE id = 1"), "cast bit tinyint");
                using (var r = new SqlCommand("SELECT County_FIPS, COUNT(*) OVER (PARTITION BY c1) AS n, ROW_NUMBER() OVER (ORDER BY id) rn FROM Typed", c).ExecuteReader())
                { r.Read(); Eq(3, (int)r["n"], "count over"); }
            });
            Check("case-insensitive strings", () =>
            {
                Eq(1, (int)Scalar(c, "SELECT COUNT(*) FROM TYPED WHERE [desc] = 'FIRST'"), "=");
                Eq(1, (int)Scalar(c, "SELECT COUNT(*) FROM typed WHERE [Desc] LIKE 'fir%'"), "like");
                Eq(1, (int)Scalar(c, "SELECT COUNT(*) FROM typed WHERE [Desc] = 'first   '"), "trailing blanks");
                Eq(2, (int)Scalar(c, "SELECT COUNT(*) FROM typed WHERE [Desc] IN ('First','SECOND')"), "in");
                Eq(5, (int)Scalar(c, "SELECT LEN('abcde   ')"), "len");
                Eq("x 24001", (string)Scalar(c, "SELECT 'x ' + County_FIPS FROM typed WHERE id = 1"), "concat");
                Eq("Hospital 1", (string)Scalar(c, "SELECT 'Hospital ' + CAST(id AS varchar) FROM typed WHERE id = 1"), "concat cast");
                Eq(1, (int)Scalar(c, "SELECT COUNT(*) FROM typed WHERE County_FIPS = 24001"), "varchar = int");
            });
            Check("parameters", () =>
            {
                using (var cmd = new SqlCommand("SELECT COUNT(*) FROM Typed WHERE County_FIPS = @f AND tiny >= @t", c))
                {
                    cmd.Parameters.AddWithValue("@f", "24001"); cmd.Parameters.Add("@t", SqlDbType.TinyInt).Value = 100;
                    Eq(1, (int)cmd.ExecuteScalar(), "count");
                }
                using (var cmd = new SqlCommand("UPDATE Typed SET [Desc] = @d, small = @s WHERE id = @id", c))
                {
                    cmd.Parameters.Add(new SqlParameter("@d", SqlDbType.VarChar, 100)).Value = "upd";
                    cmd.Parameters.Add(new SqlParameter("@s", SqlDbType.SmallInt)).Value = (short)7;
                    cmd.Parameters.AddWithValue("@id", "2");
                    Eq(1, cmd.ExecuteNonQuery(), "rows");
                }
                using (var cmd = new SqlCommand("INSERT INTO Typed (tiny, County_FIPS, dt, f) VALUES (@t, @c, @dt, @f)", c))
                {
                    cmd.Parameters.AddWithValue("@t", 9); cmd.Parameters.AddWithValue("@c", "99999"); cmd.Parameters.AddWithValue("@dt", new DateTime(2010, 1, 2)); cmd.Parameters.AddWithValue("@f", 1.25);
                    Eq(1, cmd.ExecuteNonQuery(), "insert");
                }
                using (var cmd = new SqlCommand("SELECT ISNULL(nv,'-qinull-') FROM Typed WHERE ISNULL(nv,'-qinull-') = ISNULL(@value,'-qinull-') AND id = 2", c))
                { cmd.Parameters.AddWithValue("@value", DBNull.Value); Eq("-qinull-", cmd.ExecuteScalar(), "isnull param"); }
            });
            Check("prepared command", () =>
            {
                Exec(c, "CREATE TABLE stage (row_number int, col1 varchar(50), col2 varchar(50))");
                using (var cmd = new SqlCommand("INSERT INTO stage (row_number, col1, col2) VALUES (@r, @a, @b)", c))
                {
                    cmd.Parameters.Add("@r", SqlDbType.Int); cmd.Parameters.Add("@a", SqlDbType.VarChar, 50); cmd.Parameters.Add("@b", SqlDbType.VarChar, 50);
                    cmd.Prepare();
                    for (int i = 1; i <= 5; i++) { cmd.Parameters[0].Value = i; cmd.Parameters[1].Value = "a" + i; cmd.Parameters[2].Value = i % 2 == 0 ? (object)DBNull.Value : "b"; Eq(1, cmd.ExecuteNonQuery(), "row " + i); }
                }
                Eq(5, (int)Scalar(c, "SELECT COUNT(*) FROM stage"), "count");
            });
            Check("multiple result sets, no semicolons", () =>
            {
                using (var r = new SqlCommand("SELECT 1 AS a\nSELECT 'x' AS b, 2 AS c\nWITH cte AS (SELECT id FROM Typed) SELECT COUNT(*) FROM cte", c).ExecuteReader())
                {
                    int sets = 0;
                    while (r.HasRows) { while (r.Read()) { } sets++; r.NextResult(); }
                    Eq(3, sets, "result sets");
                }
                Eq(2, Exec(c, " UPDATE stage SET col2 = 'z' WHERE row_number < 2 \n UPDATE stage SET col2 = 'y' WHERE row_number = 5"), "two updates");
            });
            Check("UPDATE FROM JOIN / DELETE JOIN", () =>
            {
                Exec(c, "CREATE TABLE h (provid varchar(12) PRIMARY KEY, ratio float, yr int)");
                Exec(c, "CREATE TABLE C2C_ratio (provid varchar(12), year int, C2C_ratio float)");
                Exec(c, "INSERT INTO h VALUES ('A', NULL, 1), ('B', NULL, 1), ('C', NULL, 1); INSERT INTO c2c_ratio VALUES ('a', 2008, 0.5), ('B', 2008, 0.25), ('B', 2007, 9)");
                Eq(2, Exec(c, "UPDATE h SET ratio = C2C_ratio From h JOIN C2C_ratio c on c.provid = h.provid AND c.year = 2008"), "update join");
                Eq(0.5, (double)Scalar(c, "SELECT ratio FROM h WHERE provid = 'A'"), "value");
                Eq(1, Exec(c, "UPDATE x SET x.yr = 5 FROM h AS x INNER JOIN C2C_ratio AS r ON x.provid = r.provid WHERE r.year = 2007"), "alias target");
                Eq(3, Exec(c, "UPDATE stage SET stage.col2 = NULL FROM stage JOIN stage s2 ON s2.row_number = stage.row_number - 1 WHERE stage.row_number > 2"), "self join");
                Eq(1, Exec(c, "UPDATE h SET yr = 7 FROM h LEFT JOIN C2C_ratio r ON r.provid = h.provid WHERE r.provid IS NULL"), "left join");
                Eq(1, Exec(c, "Delete c2c_ratio From c2c_ratio cr Join h on h.provid = cr.provid Where cr.year = 2007"), "delete join");
                Eq(2, Exec(c, "DELETE c2c_ratio"), "delete without from");
                Eq(1, Exec(c, "WITH cte AS (SELECT provid, 42 AS n FROM h WHERE provid = 'C') UPDATE h SET yr = n FROM h JOIN cte ON cte.provid = h.provid"), "cte update");
                Eq(1, Exec(c, "if not exists(Select provid From h Where provid = 'D') INSERT INTO h (provid) Values ('D')"), "if not exists");
                Eq(-1, Exec(c, "if not exists(Select provid From h Where provid = 'D') INSERT INTO h (provid) Values ('D')"), "if not exists 2");
                Eq("A", (string)Scalar(c, "SELECT TOP 1 [provid] FROM [h] ORDER BY ratio DESC"), "top");
            });
            Check("errors", () =>
            {
                try { Exec(c, "INSERT INTO h (provid) VALUES ('A')"); throw new Exception("no error"); } catch (SqlException e) { Eq(2627, e.Number, "dup"); }
                try { Exec(c, "SELECT * FROM nosuchtable"); throw new Exception("no error"); } catch (SqlException e) { Eq(208, e.Number, "208"); }
                try { Exec(c, "INSERT INTO h (provid) VALUES ('12345678901234')"); throw new Exception("no error"); } catch (SqlException e) { Eq(8152, e.Number, "8152"); }
            });
            Check("sysobjects / syscolumns / three-part names", () =>
            {
                Eq(1, (int)Scalar(c, "select case when sum(1) is null then 0 else sum(1) end from sysobjects where sysobjects.name='typed' and sysobjects.xtype = 'U'"), "sysobjects");
                Eq(1, (int)Scalar(c, "select count(*) from qxprobe.dbo.sysobjects where qxprobe.dbo.sysobjects.name='Typed'"), "3-part sysobjects");
                using (var r = new SqlCommand("select syscolumns.name, syscolumns.xtype from syscolumns, sysobjects where syscolumns.id = sysobjects.id and sysobjects.name = 'typed' order by syscolumns.colid", c).ExecuteReader())
                {
                    r.Read(); Eq("id", r.GetString(0), "col0"); Eq((byte)56, r.GetByte(1), "int xtype"); r.Read(); Eq((byte)48, r.GetByte(1), "tinyint xtype");
                }
                Exec(c, "CREATE TABLE qxprobe2.dbo.UT_X (a int, b varchar(3))");
                Exec(c, "INSERT INTO qxprobe2.dbo.UT_X SELECT 1, 'x'");
                Eq(1, (int)Scalar(c, "SELECT COUNT(*) FROM qxprobe2..ut_x"), "db..t");
                Exec(c, "CREATE INDEX UT_X_IDX ON qxprobe2.dbo.UT_X (a, b)");
            });
            Check("SqlBulkCopy by name and by ordinal", () =>
            {
                Exec(c, "CREATE TABLE discharge_main (row_number int PRIMARY KEY, age tinyint NOT NULL, los smallint, pstco varchar(5), PSI2 bit, totchg float, adate datetime)");
                var dt = new DataTable();
                new SqlDataAdapter("SELECT row_number, age, los, pstco, PSI2, totchg, adate FROM discharge_main", c).Fill(dt);
                for (int i = 0; i < 1000; i++) dt.Rows.Add(i, (byte)(i % 90), (short)(i % 30), (24000 + i % 20).ToString("00000"), i % 3 == 0 ? (object)DBNull.Value : i % 2 == 0, i * 1.5, new DateTime(2008, 1, 1).AddDays(i % 365));
                using (var bc = new SqlBulkCopy(c))
                {
                    bc.DestinationTableName = "discharge_main"; bc.BulkCopyTimeout = 60;
                    foreach (DataColumn col in dt.Columns) bc.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                    bc.WriteToServer(dt);
                }
                Eq(1000, (int)Scalar(c, "SELECT COUNT(*) FROM discharge_main"), "rows");
                Eq((short)11, (short)Scalar(c, "SELECT los FROM discharge_main WHERE row_number = 11"), "los");
                Exec(c, "CREATE TABLE FootNotes (FootNote varchar(10), txt varchar(200))");
                var fn = new DataTable();
                new SqlDataAdapter("SELECT * from FootNotes where FootNote = ''", c).Fill(fn);
                fn.Rows.Add("1", "one"); fn.Rows.Add("2", "two");
                using (var bc = new SqlBulkCopy(c)) { bc.DestinationTableName = "FootNotes"; bc.WriteToServer(fn); }
                Eq("two", (string)Scalar(c, "SELECT txt FROM FootNotes WHERE FootNote = '2'"), "ordinal");
                var ux = new DataTable(); ux.Columns.Add("a", typeof(int)); ux.Columns.Add("b", typeof(string)); ux.Rows.Add(5, "y");
                using (var bc = new SqlBulkCopy(c)) { bc.DestinationTableName = "qxprobe2.dbo.UT_X"; bc.WriteToServer(ux); }
                Eq(2, (int)Scalar(c, "SELECT COUNT(*) FROM qxprobe2.dbo.UT_X"), "second database");
            });
            Check("SqlDataAdapter + SqlCommandBuilder", () =>
            {
                Exec(c, "CREATE TABLE FIPS_Imported (FIPS varchar(5) PRIMARY KEY NOT NULL, County varchar(100), stays int, charges float, mean_LOS real, selected char(1) NOT NULL DEFAULT ('Y'))");
                Exec(c, "INSERT INTO FIPS_Imported (FIPS, County, stays, charges, mean_LOS) VALUES ('24001', 'Allegany', 10, 100.5, 3.5), ('24003', NULL, 5, 50, 2)");
                var da = new SqlDataAdapter("SELECT FIPS, County, stays, charges, selected FROM FIPS_Imported", c);
                var cb = new SqlCommandBuilder(da);
                var t = new DataTable(); da.Fill(t);
                Eq("FIPS", t.Columns[0].ColumnName, "column name");
                foreach (DataRow row in t.Rows) row["selected"] = "N";
                var changes = t.GetChanges();
                Eq(2, da.Update(changes), "updated");
                Eq(2, (int)Scalar(c, "SELECT COUNT(*) FROM FIPS_Imported WHERE selected = 'N'"), "persisted");
            });
            Check("stored procedure", () =>
            {
                Exec(c, @"CREATE PROCEDURE SetSel @V char(1), @F varchar(5) = NULL AS
                          SET NOCOUNT OFF
                          UPDATE FIPS_Imported SET selected = @V WHERE FIPS = ISNULL(@F, FIPS)
                          IF @V = 'Y' SELECT COUNT(*) AS n FROM FIPS_Imported WHERE selected = 'Y'");
                using (var cmd = new SqlCommand("SetSel", c))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@V", "X");
                    Eq(2, cmd.ExecuteNonQuery(), "rows");
                }
                using (var cmd = new SqlCommand("SetSel", c))
                {
                    cmd.CommandType = CommandType.StoredProcedure; cmd.Parameters.AddWithValue("@V", "Y"); cmd.Parameters.AddWithValue("@F", "24001");
                    Eq(1, (int)cmd.ExecuteScalar(), "result");
                }
                Exec(c, "EXEC SetSel 'Z'");
                Eq(2, (int)Scalar(c, "SELECT COUNT(*) FROM FIPS_Imported WHERE selected = 'Z'"), "exec");
            });
            Check("system procedures", () =>
            {
                using (var r = new SqlCommand("exec sp_helpfile", c).ExecuteReader()) { r.Read(); r["size"].ToString(); r["filename"].ToString(); }
                using (var r = new SqlCommand("sp_spaceused discharge_main", c).ExecuteReader()) { r.Read(); Eq("1000", r["rows"].ToString().Trim(), "rows"); r["data"].ToString(); r["index_size"].ToString(); r["reserved"].ToString(); }
            });
            Check("long strings, output parameters, control flow, transactions", () =>
            {
                Exec(c, "CREATE TABLE notes (id int IDENTITY(1,1) PRIMARY KEY, body varchar(max), t text, [row] int, [State] varchar(2), [KEY] varchar(10))");
                string big = new string('x', 9000) + "end";
                using (var cmd = new SqlCommand("INSERT INTO notes (body, t, [row], [State], [KEY]) VALUES (@b, @t, 1, 'MD', 'k')", c))
                {
                    cmd.Parameters.AddWithValue("@b", big); cmd.Parameters.Add("@t", SqlDbType.Text).Value = "text value";
                    Eq(1, cmd.ExecuteNonQuery(), "insert");
                }
                Eq(big, (string)Scalar(c, "SELECT body FROM notes WHERE id = 1"), "long value");
                Eq("text value", (string)Scalar(c, "SELECT t FROM notes WHERE [row] = 1 AND [State] = 'md'"), "text value");
                using (var r = new SqlCommand("SELECT [KEY], id as \"key2\" FROM notes ORDER BY [row]", c).ExecuteReader()) { r.Read(); Eq("KEY", r.GetName(0), "reserved name"); Eq("key2", r.GetName(1), "quoted alias"); }
                Exec(c, @"CREATE PROCEDURE Tally @n int, @total int OUTPUT AS
                          BEGIN
                            DECLARE @i int = 0, @s int
                            SET @s = 0
                            WHILE @i < @n
                            BEGIN
                              SET @i = @i + 1
                              IF @i = 3 CONTINUE
                              SET @s = @s + @i
                            END
                            SELECT @total = @s
                            RETURN 7
                          END");
                using (var cmd = new SqlCommand("Tally", c))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@n", 5);
                    var o = cmd.Parameters.Add("@total", SqlDbType.Int); o.Direction = ParameterDirection.Output;
                    var rv = cmd.Parameters.Add("@rv", SqlDbType.Int); rv.Direction = ParameterDirection.ReturnValue;
                    cmd.ExecuteNonQuery();
                    Eq(12, o.Value, "output"); Eq(7, rv.Value, "return value");
                }
                var tx = c.BeginTransaction();
                new SqlCommand("INSERT INTO notes ([row]) VALUES (2)", c, tx).ExecuteNonQuery();
                Eq(2, (int)new SqlCommand("SELECT COUNT(*) FROM notes", c, tx).ExecuteScalar(), "in transaction");
                tx.Rollback();
                Eq(1, (int)Scalar(c, "SELECT COUNT(*) FROM notes"), "rolled back");
                var dt = new DataTable();
                using (var r = new SqlCommand("SELECT provid, ratio FROM h", c).ExecuteReader()) dt.Load(r);
                Eq(4, dt.Rows.Count, "DataTable.Load");
                Eq(1, (int)Scalar(c, "DECLARE @x varchar(10) SET @x = 'ab' + 'c' IF @x = 'ABC' SELECT 1 ELSE SELECT 0"), "batch variables");
            });
            Check("misc T-SQL", () =>
            {
                Eq("12,345", (string)Scalar(c, "SELECT REPLACE(CONVERT(varchar(20),(CAST(12345 AS money)),1),'.00','')"), "convert money 1");
                Eq(4.0, (double)Scalar(c, "SELECT SQUARE(2)"), "square value");
                Eq(typeof(byte), Scalar(c, "SELECT Cast(99 * Rand(CHECKSUM(NEWID())) + 1 As tinyint)").GetType(), "rand");
                Scalar(c, "SELECT ABS(CAST(CAST(NEWID() AS VARBINARY) AS INT) + sign(1) -1) % 1000000");
                Eq((byte)3, (byte)Scalar(c, "select (select min(tiny) from typed where tiny > 1) As MinYear"), "select without from");
                using (var r = new SqlCommand("select (select min(tiny) from typed) As MinYear, (select max(tiny) from typed) As MaxYear", c).ExecuteReader()) { r.Read(); Eq("MinYear", r.GetName(0), "alias case"); }
                Eq(2, (int)Scalar(c, "SELECT COUNT(*) FROM typed WHERE (tiny & 8) > 0"), "bitwise");
                Eq(3, (int)Scalar(c, "SELECT COUNT(*) FROM typed WHERE flag != 1 OR flag IS NULL"), "!=");
                Exec(c, "TRUNCATE TABLE stage");
                Eq(0, (int)Scalar(c, "SELECT COUNT(*) FROM stage"), "truncate");
                Exec(c, "CREATE VIEW v_typed AS SELECT id, County_FIPS AS Fips FROM typed");
                using (var r = new SqlCommand("SELECT * FROM v_typed", c).ExecuteReader()) { r.Read(); Eq("Fips", r.GetName(1), "view col name"); }
                Eq("a", (string)Scalar(c, "SELECT 'a' UNION SELECT 'b' ORDER BY 1"), "union order by ordinal");
                Exec(c, "ALTER TABLE h ADD extra int NULL");
                Exec(c, "INSERT INTO FIPS_Imported SELECT '51000', 'X', 1, 2.5, 1, 'Y'");
                Eq(1, Exec(c, "UPDATE TOP (1) typed SET small = 1 WHERE small IS NULL"), "update top");
                Eq(2, (int)Scalar(c, "SELECT DATEPART(month, dt) FROM typed WHERE id = 1"), "datepart");
                Eq(2, (int)Scalar(c, "SELECT CAST(2.7 AS int)"), "cast truncates");
                Eq(typeof(DateTime), Scalar(c, "SELECT GETDATE()").GetType(), "getdate");
                Eq((byte)56, (byte)Scalar(c, "select xtype from systypes where name = 'int'"), "systypes");
                using (var cmd = new SqlCommand("INSERT INTO h (provid, yr) VALUES (@p, @y)", c)) { cmd.Parameters.AddWithValue("@p", "E"); cmd.Parameters.AddWithValue("@y", "12"); Eq(1, cmd.ExecuteNonQuery(), "string into int"); }
                Eq(12, (int)Scalar(c, "SELECT yr FROM h WHERE provid = 'e'"), "string into int value");
                Eq(-1, Exec(c, "SET NOCOUNT ON; UPDATE h SET yr = 13 WHERE provid = 'E'"), "nocount");
                Exec(c, "DROP VIEW v_typed"); Exec(c, "DROP PROCEDURE Tally"); Exec(c, "DROP TABLE notes");
                Eq(0, (int)Scalar(c, "SELECT COUNT(*) FROM sysobjects WHERE name IN ('v_typed', 'Tally', 'notes')"), "dropped");
            });
        }
        Check("command timeout", () =>
        {
            // Mono's client drops the connection when a command times out (a .NET Core client sends ATTENTION instead;
            // the stand-in cancels the PostgreSQL query in both cases)
            using (var c = Open("qxprobe"))
            using (var cmd = new SqlCommand("SELECT COUNT(*) FROM discharge_main a CROSS JOIN discharge_main b CROSS JOIN discharge_main d", c))
            {
                cmd.CommandTimeout = 2;
                var sw = System.Diagnostics.Stopwatch.StartNew();
                try { cmd.ExecuteScalar(); throw new Exception("no timeout"); }
                catch (SqlException) { if (sw.Elapsed.TotalSeconds > 15) throw new Exception("too slow " + sw.Elapsed); }
            }
            SqlConnection.ClearAllPools();
            using (var c = Open("qxprobe")) Eq(1000, (int)Scalar(c, "SELECT COUNT(*) FROM discharge_main"), "server usable");
        });
        Check("pooled connection reset + USE", () =>
        {
            using (var c = Open("qxprobe")) { Exec(c, "USE qxprobe2"); Eq("qxprobe2", c.Database, "database"); }
            using (var c = Open("qxprobe")) { Eq(1, (int)Scalar(c, "SELECT COUNT(*) FROM sysobjects WHERE name = 'typed'"), "back in qxprobe"); }
        });
        Console.WriteLine(pass + " passed, " + fail + " failed");
        return fail == 0 ? 0 : 1;
    }
}
