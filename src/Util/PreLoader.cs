/*
 * Rebuilds a fixed set of SQL Server lookup and regional utilization tables from tab-separated
 * .DAT files in a data directory. The constructor opens one connection that every later query
 * shares. loadData then calls loadTable once per table in a set order. Each call drops the table
 * if it exists, runs its CREATE statement, reads the new columns' type codes back from the system
 * catalog, and inserts one row per file line through a single reused parameterized INSERT.
 * Failures set a result code of 1 and store the exception text in lastErrorMessage, and
 * lastSQLStatement keeps the statement that was being run.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using static QUALANIX.global;

namespace Util
{
    public class PreLoader
    {
        /// <summary>
        /// Opened once in the constructor and used by every query, so all loads run on this one
        /// connection until Close or the finalizer shuts it.
        /// </summary>
        private SqlConnection Conn;
        private String connectionString = "";
        /// <summary>
        /// Folder holding the TABLE.DAT files; loadTable joins it to the table name with a
        /// backslash.
        /// </summary>
        private String dataDir = "";

        /// <summary>
        /// Text of the most recent caught exception. Each failure overwrites it and loadData clears
        /// it first, so after a failed load it describes the step that stopped the run.
        /// </summary>
        private String lastErrorMessage = "";
        /// <summary>
        /// Set only before DROP, CREATE and INSERT statements, not before the catalog queries, so
        /// after a failure it shows the last of those that was attempted.
        /// </summary>
        private String lastSQLStatement = "";

        /// <summary>
        /// Opens the connection at once. If opening fails, the error is shown and recorded but the
        /// object is still built, and later commands fail and record their own errors. dataDir is
        /// assigned after the try so it is set either way.
        /// </summary>
        public PreLoader(String connString, String datDir)
        {
            connectionString = connString;
            try
            {
                Conn = new SqlConnection(connectionString);
                Conn.Open();
            }
            catch (Exception error)
            {
                Logger.ShowError("Could not open connection in preloader", error);
                lastErrorMessage = error.ToString();
            }
            dataDir = datDir;
        }

        /// <summary>
        /// Closes the connection if Close was never called. Any exception is swallowed, including
        /// the one raised when the constructor could not create the connection at all.
        /// </summary>
        ~PreLoader()
        {
            try
            {
                Conn.Close();
            }
            catch { }
        }

        public String getConnectionString()
        {
            return connectionString;
        }

        public String getLastErrorMessage()
        {
            return lastErrorMessage;
        }

        public String getLastSQLStatement()
        {
            return lastSQLStatement;
        }

        public String getDataDir()
        {
            return dataDir;
        }

        /// <summary>
        /// Returns the syscolumns.xtype code of each column of a user table, in colid order, or
        /// null when the table is not found or the count query fails. The first query sizes the
        /// array and the second fills it.
        /// </summary>
        private int[] getFieldTypes(String table)
        {
            int[] types = null;
            int nFlds = 0;

            // sum(1) over no matching rows is NULL, which ExecuteScalar returns as DBNull. The int
            // cast then throws, the catch records it, nFlds stays 0 and null is returned. A table
            // with 4 columns gives nFlds 4.
            String sql = "select sum(1) from syscolumns left join sysobjects on syscolumns.id=sysobjects.id where sysobjects.name=@table" +
                " and sysobjects.xtype = 'U'";

            SqlCommand comm = new SqlCommand(sql, Conn);
            comm.Parameters.AddWithValue("@table", table);
            try
            {
                nFlds = (int)comm.ExecuteScalar();
            }
            catch (Exception error)
            {
                lastErrorMessage = error.ToString();
            }

            if (nFlds > 0)
            {
                // Ordering by colid matters because loadTable builds an INSERT with no column
                // list, so @P0 must be the table's first column and the first field of each file
                // line.
                sql = "select syscolumns.name as fldname, syscolumns.xtype as fldtype from syscolumns left join sysobjects on syscolumns.id=sysobjects.id where sysobjects.name=@table" +
                      " and sysobjects.xtype = 'U' order by syscolumns.colid";

                comm = new SqlCommand(sql, Conn);
                comm.Parameters.AddWithValue("@table", table);

                SqlDataReader columns = null;

                try
                {
                    columns = comm.ExecuteReader();

                    types = new int[nFlds];

                    int i = 0;
                    while (columns.Read())
                    {
                        // xtype is a one-byte value, hence GetByte. The array holds exactly nFlds
                        // entries because both queries use the same filter.
                        types[i++] = columns.GetByte(1);
                    }

                    columns.Close();
                }
                catch (Exception error)
                {
                    // If reading fails after the array was allocated, the partly filled array is
                    // still returned below.
                    if (columns != null)
                        columns.Close();
                    lastErrorMessage = error.ToString();
                    nFlds = 0;
                }
            }

            return types;
          }

        /// <summary>
        /// Works like getFieldTypes, but returns each column's type name from systypes. The join
        /// matches both xtype and xusertype so each column pairs with a single systypes row.
        /// </summary>
        private String[] getFieldTypesSave(String table)
        {
            String[] types = null;
            int nFlds = 0;

            String sql = "select sum(1) from syscolumns left join sysobjects on syscolumns.id=sysobjects.id where sysobjects.name=@table" +
                " and sysobjects.xtype = 'U'";

            SqlCommand comm = new SqlCommand(sql, Conn);
            comm.Parameters.AddWithValue("@table", table);
            try
            {
                nFlds = (int)comm.ExecuteScalar();
            }
            catch (Exception error)
            {
                lastErrorMessage = error.ToString();
            }

            if (nFlds > 0)
            {
                sql = "select syscolumns.name as fldname, systypes.name as fldtype from syscolumns left join sysobjects on syscolumns.id=sysobjects.id left join systypes on syscolumns.xtype=systypes.xtype and syscolumns.xusertype = systypes.xusertype " +
                      "where sysobjects.name=@table and sysobjects.xtype = 'U' order by syscolumns.colid";

                comm = new SqlCommand(sql, Conn);
                comm.Parameters.AddWithValue("@table", table);

                SqlDataReader columns = null;

                try
                {
                    columns = comm.ExecuteReader();

                    types = new String[nFlds];

                    int i = 0;
                    while (columns.Read())
                    {
                        types[i++] = (string)columns.GetSqlString(1);
                    }

                    columns.Close();
                }
                catch (Exception error)
                {
                    lastErrorMessage = error.ToString();
                    nFlds = 0;
                }
            }

            return types;
        }

        /// <summary>
        /// Passes an empty prefix, so the catalog of the connection's current database is queried.
        /// </summary>
        private bool hasTable(String table)
        {
            return hasTable("", table);
        }

        /// <summary>
        /// True when a user table (xtype 'U') with this name exists. DBSchema is pasted before
        /// every sysobjects reference, so it must be empty or end with a dot, for example
        /// "OtherDb.dbo.". The table name itself goes in as a parameter.
        /// </summary>
        private bool hasTable(String DBSchema, String table)
        {
            int n = 0;

            // The CASE turns the NULL sum of a missing table into 0, so the int cast does not
            // throw in that case.
            String sql = "select case when sum(1) is null then 0 else sum(1) end from " + DBSchema + "sysobjects where " + DBSchema + "sysobjects.name=@table and " + DBSchema + "sysobjects.xtype = 'U'";

            SqlCommand comm = new SqlCommand(sql, Conn);
            comm.Parameters.AddWithValue("@table", table);
            try
            {
                n = (int)comm.ExecuteScalar();
            }
            catch (Exception error)
            {
                lastErrorMessage = error.ToString();
                // Any query failure is reported as the table not existing.
                n = 0;
            }

            return n > 0;
        }

        private bool hasField(String table, String field)
        {
            return hasField("", table, field);
        }

        /// <summary>
        /// True when the named user table has a column with this name. DBSchema is used as a
        /// prefix, the same way as in hasTable.
        /// </summary>
        private bool hasField(string DBSchema, String table, String field)
        {
            int n = 0;

            String sql = "select case when sum(1) is null then 0 else sum(1) end from " + DBSchema + "syscolumns left join " + DBSchema + "sysobjects on " + DBSchema + "syscolumns.id=" + DBSchema + "sysobjects.id where " + DBSchema + "sysobjects.name=@table" +
                " and " + DBSchema + "syscolumns.name=@field and " + DBSchema + "sysobjects.xtype = 'U'";

            SqlCommand comm = new SqlCommand(sql, Conn);
            comm.Parameters.AddWithValue("@table", table);
            comm.Parameters.AddWithValue("@field", field);
            try
            {
                n = (int)comm.ExecuteScalar();
            }
            catch (Exception error)
            {
                lastErrorMessage = error.ToString();
                n = 0;
            }

            return n > 0;
        }

        /// <summary>
        /// Rebuilds one table and returns 0 on success or 1 at the first failing step. Nothing is
        /// rolled back, so a failure during insertion leaves the new table holding the rows
        /// inserted before it.
        /// </summary>
        private int loadTable(string table, String createTableStmt)
        {
            int resultCode = 0;
            String sql = "";

            SqlCommand comm = null;

            // Now drop and recreate the table.
            if (hasTable(table))
            {
                try
                {
                    // Table names cannot be parameters, so the name goes straight into the
                    // statement text.
                    sql = "DROP TABLE " + table;
                    lastSQLStatement = sql;
                    comm = new SqlCommand(sql, Conn);
                    comm.ExecuteNonQuery();
                }
                catch (Exception error)
                {
                    lastErrorMessage = error.ToString();
                    resultCode = 1;
                }
            }

            // A failed drop skips create and load, so the existing table stays as it was.
            if (resultCode == 0)
            {
                try
                {
                    sql = createTableStmt;
                    lastSQLStatement = sql;
                    comm = new SqlCommand(sql, Conn);
                    comm.ExecuteNonQuery();
                }
                catch (Exception error)
                {
                    lastErrorMessage = error.ToString();
                    resultCode = 1;
                }
            }

            if (resultCode == 0)
            {
                StreamReader inFile = null;
                try
                {
                    // Codes are read back after creation, so parameter types follow the CREATE
                    // statement exactly. If null comes back, types.Length throws and the outer
                    // catch returns 1.
                    int[] types = getFieldTypes(table);

                    // Adds one placeholder per column. Three columns give "INSERT INTO T VALUES
                    // (@P0, @P1, @P2)", so values go in by column position.
                    sql = "INSERT INTO " + table + " VALUES (";
                    for (int i = 0; i < types.Length; i++)
                    {
                        if (i > 0)
                            sql += ", ";

                        sql += "@P" + i;
                    }
                    sql += ")";

                    lastSQLStatement = sql;
                    comm = new SqlCommand(sql, Conn);

                    // Maps each xtype code to the SqlDbType in its branch. Parameters are created
                    // once here, and only their values change for each line. Every column type
                    // used by the tables needs a branch, because the row loop looks each @P
                    // parameter up by name.
                    for (int fld = 0; fld < types.Length; fld++)
                    {
                        if (types[fld] == 35)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.Text);
                        }
                        else if (types[fld] == 48)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.TinyInt);
                        }
                        else if (types[fld] == 52)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.SmallInt);
                        }
                        else if (types[fld] == 56)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.Int);
                        }
                        else if (types[fld] == 58)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.SmallDateTime);
                        }
                        else if (types[fld] == 59)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.Real);
                        }
                        else if (types[fld] == 60)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.Money);
                        }
                        else if (types[fld] == 61)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.DateTime);
                        }
                        else if (types[fld] == 62)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.Float);
                        }
                        else if (types[fld] == 99)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.NText);
                        }
                        else if (types[fld] == 104)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.Bit);
                        }
                        else if (types[fld] == 106)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.Decimal);
                        }
                        else if (types[fld] == 122)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.SmallMoney);
                        }
                        else if (types[fld] == 127)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.BigInt);
                        }
                        else if (types[fld] == 167)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.VarChar);
                        }
                        else if (types[fld] == 175)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.Char);
                        }
                        else if (types[fld] == 189)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.Timestamp);
                        }
                        else if (types[fld] == 231)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.NVarChar);
                        }
                        else if (types[fld] == 239)
                        {
                            comm.Parameters.Add("@P" + fld, SqlDbType.NChar);
                        }
                    }

                    // The path is the table name plus .DAT inside dataDir, for example
                    // DRG_LABEL.DAT.
                    inFile = new StreamReader(dataDir + "\\" + table + ".DAT");

                    string line = "";
                    string value = "";

                    char[] fieldSep = { '\t' };
                    String[] fieldValues;

                    // Each line becomes one row, with tab-separated fields in column order.
                    while ((line = inFile.ReadLine()) != null)
                    {
                        fieldValues = line.Split(fieldSep);

                        for (int fld = 0; fld < types.Length; fld++)
                        {
                            // Missing trailing fields become empty strings, and extra fields are
                            // ignored. A line "12\tAbc" loaded into a four-column table sets @P2
                            // and @P3 to "".
                            if (fld < fieldValues.Length)
                                value = fieldValues[fld];
                            else
                                value = "";
                            try
                            {
                                // For non-character columns, the word null in any letter case
                                // becomes a database NULL. For text, ntext, char, varchar, nchar
                                // and nvarchar columns it is kept as the literal string. Empty
                                // strings are passed as they are.
                                if (types[fld] != 35 && types[fld] != 99 && types[fld] != 175 &&
                                    types[fld] != 239 && types[fld] != 167 && types[fld] != 231 &&
                                    value.ToLower().Equals("null"))
                                    comm.Parameters["@P" + fld].Value = DBNull.Value;
                                else
                                    comm.Parameters["@P" + fld].Value = value;
                            }
                            catch
                            {
                                // Falls back to NULL if assigning the value throws.
                                comm.Parameters["@P" + fld].Value = DBNull.Value;
                            }
                        }

                        // Each row runs as its own command with no transaction, so a failing row
                        // ends the load with the earlier rows already stored.
                        comm.ExecuteNonQuery();
                    }

                    // Closing on both the success and error paths releases the file.
                    inFile.Close();
                }
                catch (Exception error)
                {
                    if (inFile != null)
                        inFile.Close();
                    lastErrorMessage = error.ToString();
                    resultCode = 1;
                }
            }

            return resultCode;
        }

        /// <summary>
        /// Clears the error state, then loads the tables in the listed order, each only if all
        /// before it succeeded. A result of 1 means lastErrorMessage describes the first failing
        /// table and later tables were not touched.
        /// </summary>
        public int loadData()
        {
            lastErrorMessage = "";
            lastSQLStatement = "";

            int resultCode = 0;

            try
            {

                // The label tables share one shape: a code column, LABEL, FIRSTYEAR and LASTYEAR.
                // Each table's .DAT file must list its fields in this order.
                if (resultCode == 0)
                resultCode = loadTable("DXCCS_LABEL", "CREATE TABLE DXCCS_LABEL (" +
                    "DXCCS smallint NOT NULL, " +
                    "LABEL varchar(120) NOT NULL, " +
                    "FIRSTYEAR smallint, " +
                    "LASTYEAR smallint)");

            if (resultCode == 0)
                resultCode = loadTable("PRCCS_LABEL", "CREATE TABLE PRCCS_LABEL (" +
                    "PRCCS smallint NOT NULL, " +
                    "LABEL varchar(120) NOT NULL, " +
                    "FIRSTYEAR smallint, " +
                    "LASTYEAR smallint)");

            if (resultCode == 0)
                resultCode = loadTable("DXICD_LABEL", "CREATE TABLE DXICD_LABEL (" +
                    "DXICD varchar(5) NOT NULL, " +
                    "LABEL varchar(120) NOT NULL, " +
                    "FIRSTYEAR smallint, " +
                    "LASTYEAR smallint)");

            if (resultCode == 0)
                resultCode = loadTable("PRICD_LABEL", "CREATE TABLE PRICD_LABEL (" +
                    "PRICD varchar(5) NOT NULL, " +
                    "LABEL varchar(120) NOT NULL, " +
                    "FIRSTYEAR smallint, " +
                    "LASTYEAR smallint)");

            if (resultCode == 0)
                resultCode = loadTable("DRG_LABEL", "CREATE TABLE DRG_LABEL (" +
                    "DRG smallint NOT NULL, " +
                    "LABEL varchar(120) NOT NULL, " +
                    "FIRSTYEAR smallint, " +
                    "LASTYEAR smallint)");

            if (resultCode == 0)
                resultCode = loadTable("MDC_LABEL", "CREATE TABLE MDC_LABEL (" +
                    "MDC smallint NOT NULL, " +
                    "LABEL varchar(120) NOT NULL, " +
                    "FIRSTYEAR smallint, " +
                    "LASTYEAR smallint)");

            // The code column is the primary key, so a duplicate code in DXICDCCS.DAT makes its
            // insert fail and ends the load with 1.
            if (resultCode == 0)
                resultCode = loadTable("DXICDCCS", "CREATE TABLE DXICDCCS (" +
                    "DXICD varchar(5) PRIMARY KEY NOT NULL, " +
                    "DXCCS smallint NOT NULL)");

            // Same as DXICDCCS: a duplicate PRICD in the file ends the load with 1.
            if (resultCode == 0)
                resultCode = loadTable("PRICDCCS", "CREATE TABLE PRICDCCS (" +
                    "PRICD varchar(5) PRIMARY KEY NOT NULL, " +
                    "PRCCS smallint NOT NULL)");

            // ZIPCODE is text up to 10 characters and is the primary key, so duplicate ZIP codes
            // in the file end the load.
            if (resultCode == 0)
                resultCode = loadTable("ZIPCODEHSA", "CREATE TABLE ZIPCODEHSA (" +
                    "ZIPCODE varchar(10) PRIMARY KEY NOT NULL, " +
                    "HSANUM int NOT NULL)");

            if (resultCode == 0)
                resultCode = loadTable("LOOKUP_HSA", "CREATE TABLE LOOKUP_HSA (" +
                    "HSANUM int NOT NULL, " +
                    "HSACITY varchar(24) NOT NULL, " +
                    "HSASTATE varchar(2) NOT NULL)");

            // Holds one POP value per REGION. Only REGION is NOT NULL, so POP may be given as null
            // in the file.
            if (resultCode == 0)
                resultCode = loadTable("UT_POP_REGION", "CREATE TABLE UT_POP_REGION (" +
                    "REGION smallint NOT NULL, " +
                    "POP float)");

            // Column list shared by the four UT_*_REGION tables, which differ only in the leading
            // key column placed before it. Changing it changes all four tables and the field
            // layout their .DAT files must follow.
            String ZUTILIZE_VARS = "REGION smallint NOT NULL, " +
             "UAN float, UN float, AN float, SEAN float, N float, SEN float, " +
             "MEANCHG float, SEMEANCHG float, SUMCHX float, SESUMCHX float, " +
             "MEANCOS float, SEMEANCOS float, SUMCOX float, SESUMCOX float, " +
             "MEANLOS float, SEMEANLOS float, SUMLOX float, SESUMLOX float, " +
             "MEANCHD float, SEMEANCHD float, MEANCOD float, SEMEANCOD float, " +
             "MEANAGE float, SEMEANAGE float, PROUT float, SEPROUT float, " +
             "PSHTH float, SEPSHTH float, POTHF float, SEPOTHF float, " +
             "PHHC float, SEPHHC float, PAMA float, SEPAMA float, " +
             "PDIED float, SEPDIED float, PMISD float, SEPMISD float, " +
             "PERDP float, SEPERDP float, POTHH float, SEPOTHH float, " +
             "PLTC float, SEPLTC float, PMALE float, SEPMALE float, " +
             "MEDCHG float, MEDCOS float, MEDLOS float, MEDAGE float";

            // The key column comes first, so each line of these files starts with the code and
            // then follows ZUTILIZE_VARS in order.
            if (resultCode == 0)
              resultCode = loadTable("UT_DXCCS_REGION", "CREATE TABLE UT_DXCCS_REGION (" + "DXCCS smallint NOT NULL, " + ZUTILIZE_VARS + ")");

            if (resultCode == 0)
              resultCode = loadTable("UT_PRCCS_REGION", "CREATE TABLE UT_PRCCS_REGION (" + "PRCCS smallint NOT NULL, " + ZUTILIZE_VARS + ")");

            if (resultCode == 0)
              resultCode = loadTable("UT_DRG_REGION", "CREATE TABLE UT_DRG_REGION (" + "DRG smallint NOT NULL, " + ZUTILIZE_VARS + ")");

            if (resultCode == 0)
              resultCode = loadTable("UT_MDC_REGION", "CREATE TABLE UT_MDC_REGION (" + "MDC smallint NOT NULL, " + ZUTILIZE_VARS + ")");

            }
            catch (Exception e)
            {
                // Catches anything not already handled inside loadTable, shows it, and reports
                // failure the same way as loadTable.
                Logger.ShowError(e);
                lastErrorMessage = e.ToString();
                resultCode = 1;
            }

            return resultCode;
        }


        /// <summary>
        /// Closes the shared connection and ignores any error. A later Close by the finalizer on an
        /// already closed connection has no effect.
        /// </summary>
        public void Close()
        {
            try
            {
                Conn.Close();
            }
            catch
            {}
        }


    }
}
