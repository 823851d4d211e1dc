/*
 * The core part of the partial CubeBuilder: its fields, constructor, setters and the entry point
 * generateSQLStatements(). The other parts, each named for its cubes (CubeBuilder.DrgMdc.cs, ...),
 * append the statements of those cubes to SQLStatements, and CubeBuilder.Statements.cs hands them
 * out; WebMaker then runs the list on its own connection.
 *
 * generateSQLStatements() first builds, on this object's connection, the inputs those statements
 * read: <schema>UT_DISCH (one row per discharge of a selected hospital, with the columns the cubes
 * group and sum), <schema>UT_DEDUP_DXCCS / UT_DEDUP_PRCCS (the distinct CCS categories of all
 * listed diagnoses / procedures of each discharge) and UT_POPSTATECAT (the sum of UT_POPCNTYCAT,
 * the county population by category, over the region's counties). It then appends the cubes in
 * the order they depend on each other and finally the statements that drop the discharge-level
 * helpers.
 *
 * Categories (CATVAR, CATVAL): 0/0 all discharges, 1/1000000+age group, 2/2000000+SEX,
 * 3/3000000+PAYER, 4/4000000+RACE; a code of 0 or none is stored as 999999 (missing). A patient
 * county (PSTCO) outside the region's states, or not in Lookup_County, is 99999.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using static QUALANIX.global;

namespace Util
{
    public partial class CubeBuilder
    {
        private SqlConnection Conn;
        private int stateCode = 0;
        private string regionStateFips = "";

        // about 1,700 statements at most with every option on
        private string[] SQLStatements = new string[5000];
        private int nSQLStatements = 0;
        private string lastErrorMessage = "";
        private string lastSQLStatement = "";
        private string altDBSchema = "";

        private bool calculateMedians = false;
        private bool calculateRates = false;
        private bool calculateUtilization = false;
        private bool keepHospitalCountyTables = false;

        private string hospidDef = "HOSPID varchar(12) NOT NULL";
        private string catDef = "CATVAR int NOT NULL, CATVAL int NOT NULL";

        // age groups: under 18, 18-44, 45-64, 65-84, 85 and over (AGEGRP 1 to 5 in UT_DISCH; 0 = no age)
        private string[] ageAgg = { "AGEGRP", "AGEGRP", "AGEGRP", "AGEGRP", "AGEGRP" };
        private string[] ageAggWhere = { "AGEGRP = 1", "AGEGRP = 2", "AGEGRP = 3", "AGEGRP = 4", "AGEGRP = 5" };

        private string[] medFields = { "MEDLOS", "MEDCHG", "MEDCOS", "MEDAGE" };
        // as float, so that AVG of the two middle values keeps its fraction
        private string[] medValues = { "LOS * 1.0", "TOTCHG", "TOTCHG * cost_charge_ratio", "AGE * 1.0" };

        /// <summary>
        /// Outcome columns: name, type, aggregate over discharge rows, aggregate over rows already
        /// aggregated (hospital, county). The median columns are filled later by UPDATEs.
        /// </summary>
        private static readonly string[,] outcomes = {
            { "N", "int", "COUNT(*)", "SUM(N)" },
            { "NDIED", "int", "SUM(CASE WHEN DISP = 20 THEN 1 ELSE 0 END)", "SUM(NDIED)" },
            { "NLOS", "int", "COUNT(LOS)", "SUM(NLOS)" },
            { "SUMLOS", "float", "SUM(LOS * 1.0)", "SUM(SUMLOS)" },
            { "NCHG", "int", "COUNT(TOTCHG)", "SUM(NCHG)" },
            { "SUMCHG", "float", "SUM(TOTCHG)", "SUM(SUMCHG)" },
            { "NCOS", "int", "COUNT(TOTCHG * cost_charge_ratio)", "SUM(NCOS)" },
            { "SUMCOS", "float", "SUM(TOTCHG * cost_charge_ratio)", "SUM(SUMCOS)" },
            { "SUMAGE", "float", "SUM(AGE * 1.0)", "SUM(SUMAGE)" },
            { "MEANLOS", "float", "AVG(LOS * 1.0)", "SUM(SUMLOS) / NULLIF(SUM(NLOS), 0)" },
            { "MEANCHG", "float", "AVG(TOTCHG)", "SUM(SUMCHG) / NULLIF(SUM(NCHG), 0)" },
            { "MEANCOS", "float", "AVG(TOTCHG * cost_charge_ratio)", "SUM(SUMCOS) / NULLIF(SUM(NCOS), 0)" },
            { "MEANAGE", "float", "AVG(AGE * 1.0)", "SUM(SUMAGE) / NULLIF(SUM(N), 0)" },
            { "MEDLOS", "float", null, null },
            { "MEDCHG", "float", null, null },
            { "MEDCOS", "float", null, null },
            { "MEDAGE", "float", null, null }
        };

        // hospital-level tables (no hospital count) and aggregated tables (NHOSP = rows aggregated);
        // the "All" versions lead with NALL, the all-listed count of the CCS cubes
        private string outcomeDefNoHospNoAll = outcomeList(1, "");
        private string outcomeDefHospNoAll = outcomeList(1, "") + ", NHOSP int";
        private string outcomeDefNoHospAll = "NALL int, " + outcomeList(1, "");
        private string outcomeDefHospAll = "NALL int, " + outcomeList(1, "") + ", NHOSP int";
        private string statcalc = outcomeList(2, "CAST(NULL AS float)");
        private string statagg = outcomeList(3, "CAST(NULL AS float)") + ", COUNT(*)";
        private string stataggall = "SUM(NALL), " + outcomeList(3, "CAST(NULL AS float)") + ", COUNT(*)";
        private string statlisthosp = outcomeList(0, null) + ", NHOSP";
        private string statlistall = "NALL, " + outcomeList(0, null);
        private string statlistallhosp = "NALL, " + outcomeList(0, null) + ", NHOSP";

        private static string outcomeList(int part, string nullValue)
        {
            List<string> items = new List<string>();
            for (int i = 0; i < outcomes.GetLength(0); i++)
            {
                if (part == 1)
                    items.Add(outcomes[i, 0] + " " + outcomes[i, 1]);
                else
                    items.Add(outcomes[i, part] ?? nullValue ?? outcomes[i, 0]);
            }
            return string.Join(", ", items.ToArray());
        }

        public CubeBuilder(string connString, int stateCode, string regionStateFips)
        {
            this.stateCode = stateCode;
            this.regionStateFips = regionStateFips ?? "";
            try
            {
                Conn = new SqlConnection(connString);
                Conn.Open();
            }
            catch (Exception error)
            {
                Logger.ShowError("Could not open connection in cube builder", error);
                lastErrorMessage = error.ToString();
            }
        }

        public void setCalculateMedians(bool value)
        {
            calculateMedians = value;
        }

        public void setAltDBSchema(string schema)
        {
            altDBSchema = schema ?? "";
        }

        public void setCalculateRates(bool value)
        {
            calculateRates = value;
        }

        public void setCalculateUtilization(bool value)
        {
            calculateUtilization = value;
        }

        /// <summary>
        /// Builds the cube inputs now and the list of cube statements for getSQLStatements().
        /// Returns 0 when done, 1 after an error (logged; see lastErrorMessage).
        /// </summary>
        public int generateSQLStatements()
        {
            nSQLStatements = 0;
            if (lastErrorMessage.Length > 0)
                return 1;

            if (buildInputs() != 0)
                return 1;

            genSQLAllDxPr();
            genSQLDRGMDC("DRG", "DRG");
            genSQLDRGMDC("MDC", "MDC");
            genSQLOneCCS("DXCCS", "DXCCS");
            genSQLOneCCS("PRCCS", "PRCCS");
            // the county cubes read UT_ALLDXPR, UT_DRG, UT_MDC, UT_DXCCS and UT_PRCCS for POP
            if (calculateRates)
            {
                genSQLAllDxPrByCounty("PSTCO");
                genSQLOneDRGMDCByCounty("DRG", "DRG", "PSTCO");
                genSQLOneDRGMDCByCounty("MDC", "MDC", "PSTCO");
                genSQLOneCCSByCounty("DXCCS", "DXCCS", "PSTCO");
                genSQLOneCCSByCounty("PRCCS", "PRCCS", "PSTCO");
            }

            if (lastErrorMessage.Length > 0)
                return 1;

            SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_DEDUP_DXCCS";
            SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_DEDUP_PRCCS";
            SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_DISCH";
            Logger.Log(nSQLStatements + " SQL statements generated for the data cubes");
            return 0;
        }

        /// <summary>
        /// The region's state FIPS codes, from the single state code or the quoted list ('24','51').
        /// </summary>
        private List<string> regionStates()
        {
            List<string> states = new List<string>();
            if (stateCode > 0)
            {
                states.Add(stateCode.ToString("00"));
                return states;
            }
            foreach (string part in regionStateFips.Split(','))
            {
                string s = part.Trim().Trim('\'').Trim();
                if (s.Length > 0 && !states.Contains(s))
                    states.Add(s);
            }
            return states;
        }

        private int buildInputs()
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            string stateFilter = "";
            foreach (string s in regionStates())
            {
                string name = "@state" + parms.Count;
                parms.Add(new SqlParameter(name, s));
                stateFilter += (stateFilter.Length > 0 ? ", " : "") + name;
            }
            if (stateFilter.Length > 0)
                stateFilter = " AND lc.State_FIPS IN (" + stateFilter + ")";

            bool dxMap = hasTable("DXICDCCS");
            bool prMap = hasTable("PRICDCCS");
            int rc = 0;

            // one row per discharge of a selected hospital
            if (hasTable(altDBSchema, "UT_DISCH"))
                rc += runSQL("DROP TABLE " + altDBSchema + "UT_DISCH");
            rc += runSQL("CREATE TABLE " + altDBSchema + "UT_DISCH (row_number int NOT NULL, " + hospidDef + ", REGION_ID int, PSTCO int NOT NULL, " +
                "AGE int, AGEGRP int NOT NULL, SEX int NOT NULL, PAYER int NOT NULL, RACE int NOT NULL, DISP int, LOS int, TOTCHG float, cost_charge_ratio float, " +
                "DRG int NOT NULL, MDC int NOT NULL, DXCCS1 int, PRCCS1 int)");
            rc += runSQL("INSERT INTO " + altDBSchema + "UT_DISCH SELECT dm.row_number, dm.hospid, dh.region_id, " +
                "CASE WHEN lc.County_FIPS IS NULL THEN 99999 ELSE CAST(lc.County_FIPS AS int) END, dm.age, " +
                "CASE WHEN dm.age IS NULL THEN 0 WHEN dm.age < 18 THEN 1 WHEN dm.age < 45 THEN 2 WHEN dm.age < 65 THEN 3 WHEN dm.age < 85 THEN 4 ELSE 5 END, " +
                "COALESCE(dm.sex, 0), COALESCE(dm.payer, 0), COALESCE(dm.race, 0), dm.disp, dm.los, dm.totchg, dh.cost_charge_ratio, " +
                "COALESCE(CASE WHEN dm.drg_ver > 24 THEN dm.ms_drg ELSE dm.drg END, dm.drg, 0), COALESCE(dm.mdc, 0), " +
                (dxMap ? "dx.DXCCS" : "CAST(NULL AS int)") + ", " + (prMap ? "px.PRCCS" : "CAST(NULL AS int)") +
                " FROM discharge_main dm INNER JOIN discharge_hospital dh ON dh.hospid = dm.hospid" +
                " LEFT JOIN Lookup_County lc ON lc.County_FIPS = dm.pstco" + stateFilter +
                (dxMap ? " LEFT JOIN discharge_diagnoses dd ON dd.row_number = dm.row_number AND dd.num = 1 LEFT JOIN DXICDCCS dx ON dx.DXICD = dd.code" : "") +
                (prMap ? " LEFT JOIN discharge_procedures dp ON dp.row_number = dm.row_number AND dp.num = 1 LEFT JOIN PRICDCCS px ON px.PRICD = dp.code" : "") +
                " WHERE dh.selected = 'Y'", parms);

            // distinct CCS categories of all listed codes of each discharge
            rc += buildDedup("DXCCS", "discharge_diagnoses", "DXICDCCS", "DXICD", dxMap);
            rc += buildDedup("PRCCS", "discharge_procedures", "PRICDCCS", "PRICD", prMap);

            // county population by category is reference data (kept as loaded); the state's is its
            // sum over the region's counties
            if (!hasTable("UT_POPCNTYCAT"))
                rc += runSQL("CREATE TABLE UT_POPCNTYCAT (STCO int NOT NULL, CATVAL int NOT NULL, POP float)");
            if (hasTable("UT_POPSTATECAT"))
                rc += runSQL("DELETE FROM UT_POPSTATECAT");
            else
                rc += runSQL("CREATE TABLE UT_POPSTATECAT (CATVAL int NOT NULL, POP float)");
            rc += runSQL("INSERT INTO UT_POPSTATECAT SELECT CATVAL, SUM(POP) FROM UT_POPCNTYCAT " +
                "WHERE STCO IN (SELECT CAST(lc.County_FIPS AS int) FROM Lookup_County lc WHERE 1 = 1" + stateFilter + ") GROUP BY CATVAL", copy(parms));

            if (rc != 0)
            {
                Logger.ShowError("An error occurred building the inputs of the data cubes: " + lastErrorMessage);
                return 1;
            }
            return 0;
        }

        private int buildDedup(string ccs, string codeTable, string mapTable, string icd, bool hasMap)
        {
            int rc = 0;
            if (hasTable(altDBSchema, "UT_DEDUP_" + ccs))
                rc += runSQL("DROP TABLE " + altDBSchema + "UT_DEDUP_" + ccs);
            rc += runSQL("CREATE TABLE " + altDBSchema + "UT_DEDUP_" + ccs + " (row_number int NOT NULL, " + ccs + " smallint NOT NULL)");
            if (hasMap)
                rc += runSQL("INSERT INTO " + altDBSchema + "UT_DEDUP_" + ccs + " SELECT DISTINCT c.row_number, m." + ccs +
                    " FROM " + codeTable + " c INNER JOIN " + mapTable + " m ON m." + icd + " = c.code" +
                    " INNER JOIN " + altDBSchema + "UT_DISCH u ON u.row_number = c.row_number");
            return rc;
        }

        private static List<SqlParameter> copy(List<SqlParameter> parms)
        {
            List<SqlParameter> result = new List<SqlParameter>();
            foreach (SqlParameter p in parms)
                result.Add(new SqlParameter(p.ParameterName, p.Value));
            return result;
        }

        private bool hasTable(string table)
        {
            return hasTable("", table);
        }

        private bool hasTable(string DBSchema, string table)
        {
            int n = 0;

            string sql = "select case when sum(1) is null then 0 else sum(1) end from " + DBSchema + "sysobjects where " + DBSchema + "sysobjects.name=@table and " + DBSchema + "sysobjects.xtype = 'U'";

            SqlCommand comm = new SqlCommand(sql, Conn);
            comm.Parameters.AddWithValue("@table", table);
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

        private int runSQL(string sql)
        {
            return runSQL(sql, null);
        }

        private int runSQL(string sql, List<SqlParameter> parms)
        {
            lastSQLStatement = sql;
            try
            {
                SqlCommand comm = new SqlCommand(sql, Conn);
                comm.CommandTimeout = 1200;
                if (parms != null)
                    comm.Parameters.AddRange(parms.ToArray());
                comm.ExecuteNonQuery();
                return 0;
            }
            catch (Exception error)
            {
                Logger.ShowQuery("building the data cubes", sql);
                lastErrorMessage = error.ToString();
                return 1;
            }
        }

        /// <summary>
        /// Notes one executed cube statement in the log: every statement when the log is verbose,
        /// else only those that took ten seconds or more.
        /// </summary>
        public static void SQLNote(SqlConnection conn, string sql, DateTime started)
        {
            double seconds = (DateTime.Now - started).TotalSeconds;
            if (Logger == null || (!options.VerboseLog && seconds < 10))
                return;
            string text = sql.Length > 100 ? sql.Substring(0, 100) + " ..." : sql;
            Logger.LogWithTimeStamp(text, started);
        }
    }
}
