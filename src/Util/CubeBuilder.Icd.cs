/*
 * Queues, without running them, the SQL statements that build per-hospital and overall summary
 * tables for one diagnosis or procedure code field. Each statement is appended to SQLStatements at
 * index nSQLStatements. Three working tables under altDBSchema are rebuilt first: a deduplicated
 * list of discharge and code pairs, per-hospital statistics over rows with num=1, and per-hospital
 * counts of every listed occurrence. These are joined into UT_HOSP<table>, summed by code into
 * UT_<table>, and then dropped, so the statements must run in the order queued.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;


namespace Util
{
    public partial class CubeBuilder
    {
        /// <summary>
        /// DxPrField names the code column in every table created here and selects the source
        /// table; DxPrTable is the suffix shared by all the table names. Statements queued before
        /// an exception stay in SQLStatements.
        /// </summary>
        private void genSQLOneICD(string DxPrField, string DxPrTable) 
        {
            try
            {
                // Only the exact value "PRICD" reads from discharge_procedures; any other field
                // reads from discharge_diagnoses.
                string tbl = "diagnoses";
                if (DxPrField.Equals("PRICD"))
                    tbl = "procedures";
                // hasTable is checked when statements are queued, not when they run, so a DROP is
                // queued only for a table that exists now; without it the CREATE below would fail
                // on a leftover table.
                if (hasTable(altDBSchema, "UT_DEDUP_" + DxPrTable))
                {
                    SQLStatements[nSQLStatements++] =
            "DROP TABLE " + altDBSchema + "UT_DEDUP_" + DxPrTable;
                }

                SQLStatements[nSQLStatements++] =
                    "CREATE TABLE " + altDBSchema + "UT_DEDUP_" + DxPrTable + " (row_number int NOT NULL, " + DxPrField + " varchar(5) NOT NULL)";

                if (hasTable(altDBSchema, "UT_HOSP" + DxPrTable + "X"))
                {
                    SQLStatements[nSQLStatements++] =
                        "DROP TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "X";
                }
                SQLStatements[nSQLStatements++] =
                    "CREATE TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "X (" +
                    hospidDef + ", " + DxPrField + " varchar(5) NOT NULL, " +
                    catDef + ", " + outcomeDefNoHospNoAll + ")";
                if (hasTable(altDBSchema, "UT_HOSP" + DxPrTable + "A"))
                {
                    SQLStatements[nSQLStatements++] =
            "DROP TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "A";
                }
                SQLStatements[nSQLStatements++] =
                    "CREATE TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "A (" +
                    hospidDef + ", " + DxPrField + " varchar(5) NOT NULL, " +
                    catDef + ", NALL int)";

                // Grouping by row_number and code keeps one row per discharge and code, so a
                // discharge that lists the same code twice counts once in NALL below. Only
                // discharges that pass both selection flags are kept.
                SQLStatements[nSQLStatements++] =
                    "INSERT INTO " + altDBSchema + "UT_DEDUP_" + DxPrTable + " " +
                    "SELECT discharge_" + tbl + ".row_number, code AS " + DxPrField + " FROM discharge_" + tbl + " " +
                    "LEFT JOIN discharge_main ON discharge_" + tbl + ".row_number=discharge_main.row_number " +
                    "LEFT JOIN discharge_hospital ON discharge_main.hospid=discharge_hospital.hospid " +
                    "LEFT JOIN UT_YEAR_QUARTER ON discharge_main.year=UT_YEAR_QUARTER.year AND discharge_main.dqtr=UT_YEAR_QUARTER.dqtr " +
                    "WHERE selected='Y' AND IS_SELECTED_UT='Y' " +
                    "GROUP BY discharge_" + tbl + ".row_number, code";

                // UT_HOSP<table> and UT_<table> carry no altDBSchema prefix and are not dropped at
                // the end, unlike the working tables.
                if (hasTable("UT_HOSP" + DxPrTable))
                {
                    SQLStatements[nSQLStatements++] =
                        "DROP TABLE UT_HOSP" + DxPrTable;
                }
                SQLStatements[nSQLStatements++] =
                    "CREATE TABLE UT_HOSP" + DxPrTable + " (" +
                    hospidDef + ", " + DxPrField + " varchar(5) NOT NULL, " +
                    catDef + ", " + outcomeDefNoHospAll + ")";
                // Only rows with num=1 feed these statistics; the two zeros fill the columns
                // catDef defines, which the join below reads as CATVAR and CATVAL.
                SQLStatements[nSQLStatements++] =
                    "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable + "X " +
                    "SELECT discharge_main.HOSPID, code AS " + DxPrField + ", 0, 0, " + statcalc +
                    " FROM discharge_main " +
                    "INNER JOIN discharge_" + tbl + " ON discharge_main.row_number=discharge_" + tbl + ".row_number " +
                    "LEFT JOIN UT_DRG_MEANS ON discharge_main.DRG=UT_DRG_MEANS.DRG " +
                    "LEFT JOIN discharge_hospital ON discharge_main.hospid=discharge_hospital.hospid " +
                    "LEFT JOIN UT_YEAR_QUARTER ON discharge_main.year=UT_YEAR_QUARTER.year AND discharge_main.dqtr=UT_YEAR_QUARTER.dqtr " +
                    "WHERE selected='Y' AND IS_SELECTED_UT='Y' AND num=1 " +
                    "GROUP BY discharge_main.HOSPID, code";
                // SUM(1) counts deduplicated discharges per hospital and code; e.g. three selected
                // discharges at one hospital that each list a code, one of them twice, give NALL
                // 3.
                SQLStatements[nSQLStatements++] =
                    "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable + "A " +
                    "SELECT discharge_main.HOSPID, " + DxPrField + ", 0, 0, " +
                    "SUM(1) as NALL " +
                    "FROM discharge_main " +
                    "INNER JOIN " + altDBSchema + "UT_DEDUP_" + DxPrTable + " ON discharge_main.row_number=" + altDBSchema + "UT_DEDUP_" + DxPrTable + ".row_number " +
                    "LEFT JOIN discharge_hospital ON discharge_main.hospid=discharge_hospital.hospid " +
                    "LEFT JOIN UT_YEAR_QUARTER ON discharge_main.year=UT_YEAR_QUARTER.year AND discharge_main.dqtr=UT_YEAR_QUARTER.dqtr " +
                    "WHERE selected='Y' AND IS_SELECTED_UT='Y' " +
                    "GROUP BY discharge_main.HOSPID, " + DxPrField;
                // The A table drives this left join, so a hospital and code pair that never
                // appears with num=1 still gets a row, with nulls from the X side.
                SQLStatements[nSQLStatements++] =
                    "INSERT INTO UT_HOSP" + DxPrTable + " " +
                    "SELECT " + altDBSchema + "UT_HOSP" + DxPrTable + "A.HOSPID, " +
                    altDBSchema + "UT_HOSP" + DxPrTable + "A." + DxPrField + ", " +
                    altDBSchema + "UT_HOSP" + DxPrTable + "A.CATVAR, " +
                    altDBSchema + "UT_HOSP" + DxPrTable + "A.CATVAL, " + statlistall +
                    " FROM " + altDBSchema + "UT_HOSP" + DxPrTable + "A " +
                    "LEFT JOIN " + altDBSchema + "UT_HOSP" + DxPrTable + "X ON " +
                    altDBSchema + "UT_HOSP" + DxPrTable + "A.HOSPID=" + altDBSchema + "UT_HOSP" + DxPrTable + "X.HOSPID AND " +
                    altDBSchema + "UT_HOSP" + DxPrTable + "A." + DxPrField + "=" +
                    altDBSchema + "UT_HOSP" + DxPrTable + "X." + DxPrField + " AND " +
                    altDBSchema + "UT_HOSP" + DxPrTable + "A.CATVAR=" +
                    altDBSchema + "UT_HOSP" + DxPrTable + "X.CATVAR AND " +
                    altDBSchema + "UT_HOSP" + DxPrTable + "A.CATVAL=" +
                    altDBSchema + "UT_HOSP" + DxPrTable + "X.CATVAL";
                SQLStatements[nSQLStatements++] =
                    "CREATE INDEX UT_HOSP" + DxPrTable + "_IDX ON " +
                    "UT_HOSP" + DxPrTable + " (" + DxPrField + ")";
                if (hasTable("UT_" + DxPrTable))
                {
                    SQLStatements[nSQLStatements++] =
                        "DROP TABLE UT_" + DxPrTable;
                }
                SQLStatements[nSQLStatements++] =
                    "CREATE TABLE UT_" + DxPrTable + " (" + DxPrField + " varchar(5) NOT NULL, " +
                    catDef + ", " + outcomeDefHospAll + ")";
                // One row per code, CATVAR and CATVAL, aggregated over all hospitals with
                // stataggall.
                SQLStatements[nSQLStatements++] =
                    "INSERT INTO UT_" + DxPrTable + " " +
                    "SELECT " + DxPrField + ", CATVAR, CATVAL, " + stataggall +
                    " FROM UT_HOSP" + DxPrTable + " GROUP BY " + DxPrField + ", CATVAR, CATVAL";
                // These drops are unconditional because the statements above always create the
                // working tables.
                SQLStatements[nSQLStatements++] =
                    "DROP TABLE " + altDBSchema + "UT_DEDUP_" + DxPrTable;
                SQLStatements[nSQLStatements++] =
                    "DROP TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "X";
                SQLStatements[nSQLStatements++] =
                    "DROP TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "A";
            }
            catch (Exception e)
            {

                // The error is shown and kept in lastErrorMessage; the method does not rethrow.
                QUALANIX.global.Logger.ShowError("An error occurred generating SQL statements by " + DxPrField, e );
                lastErrorMessage = e.ToString();
            }
        }

    }
}
