/*
 * Queues, without running them, SQL statements that roll discharge rows from UT_DISCH up to the
 * hospital-by-county, county and in-state levels, each broken out overall and by age bucket, sex
 * and race. Each statement is appended to SQLStatements through nSQLStatements and must run in
 * order, since each level is built from tables made earlier in the list. UT_HOSPCNTY feeds both
 * UT_CNTYX/UT_CNTY and UT_INSTATE, and UT_INSTATE takes its population from UT_ALLDXPR, which must
 * exist when the statements run. Medians are optional, and each level recomputes them from the
 * discharge rows.
 */
using System;
using static QUALANIX.global;

namespace Util
{
    public partial class CubeBuilder
    {
        /// <summary>
        /// The countyField argument is not read anywhere in this body; the county code always comes
        /// from the PSTCO column of UT_DISCH.
        /// </summary>
        private void genSQLAllDxPrByCounty(string countyField)
        {
            // A failure part-way leaves the statements already appended in SQLStatements and
            // nSQLStatements already advanced; the catch below does not roll them back.
            try
            {
                #region T_HOSPNTY

                // Loop counters shared by every section below; each loop resets its counter before
                // use.
                int i, j, k, n;

                //Create a temp table to hold the hospital data
                if (hasTable(altDBSchema, "UT_HOSPCNTY"))
                    SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY";
                // hasTable is checked while the statements are generated, not when they run, so
                // the DROP is queued only if the table exists at generation time.
                SQLStatements[nSQLStatements++] = "CREATE TABLE " + altDBSchema + "UT_HOSPCNTY (" + hospidDef +
                    ", STCO int NOT NULL, " + catDef + "," + outcomeDefNoHospNoAll + ")";
                // The overall row per hospital and county has CATVAR 0 and CATVAL 0. PSTCO from
                // the discharge rows lands in the STCO column, and statcalc supplies the outcome
                // columns declared by outcomeDefNoHospNoAll.
                SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY SELECT discharge_main.HOSPID, PSTCO, 0, 0, " +
                    statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main GROUP BY discharge_main.HOSPID, PSTCO";
                
                // ageAgg and ageAggWhere are read as parallel arrays: entry i gives the age bucket
                // expression and its filter. CATVAL is 1000000 plus the bucket value, so a bucket
                // value of 3 becomes 1000003 under CATVAR 1.
                for (i = 0; i < ageAgg.Length; ++i)
                    SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY SELECT discharge_main.HOSPID, PSTCO, 1, 1000000 + " +
                        ageAgg[i] + ", " + statcalc +
                        " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE (" + ageAggWhere[i] + ") GROUP BY discharge_main.HOSPID, PSTCO, 1000000 + " + ageAgg[i];

                // Sex rows use CATVAR 2 and CATVAL 2000000 plus SEX, with SEX 0 mapped to 999999,
                // so SEX 2 gives 2000002 and SEX 0 gives 2999999. The GROUP BY repeats the same
                // expression so each coded value forms its own group.
                SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY SELECT discharge_main.HOSPID, PSTCO, 2, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END, " +
                    statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main GROUP BY discharge_main.HOSPID, PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END";

                // Race rows follow the sex pattern with CATVAR 4 and offset 4000000. RACE 0
                // becomes 4999999.
                SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY SELECT discharge_main.HOSPID, PSTCO, 4, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END, " +
                    statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main GROUP BY discharge_main.HOSPID, PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END";


                #endregion

                #region Calculate Median (Equivalent of "SELECT LEAST(AVG(X),MAX(X)) FROM (SELECT X FROM A ORDER BY X LIMIT 2 - A%2 OFFSET (A - 1) DIV 2) as M;": )
                // Hospital-by-county medians are queued only when calculateMedians and
                // keepHospitalCountyTables are both true. Otherwise the median columns of
                // UT_HOSPCNTY are never filled by this method.
                if (calculateMedians)
                {
                    if (keepHospitalCountyTables)
                    {
                        // medFields and medValues are parallel: medFields[j] names the column and
                        // scratch table, and medValues[j] is the SQL expression being ranked.
                        for (j = 0; j < medFields.Length; ++j)
                        {
                            if (hasTable(altDBSchema, "UT_HOSPCNTY_" + medFields[j]))
                                SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY_" + medFields[j];
                            // A scratch table per median field mirrors UT_HOSPCNTY's key columns
                            // and holds one median per hospital, county and category. It is
                            // dropped again after its values are copied back.
                            SQLStatements[nSQLStatements++] = "CREATE TABLE " + altDBSchema + "UT_HOSPCNTY_" + medFields[j] + " (" + hospidDef + ", STCO int NOT NULL,"
                                + catDef + ", " + medFields[j] + " float)";

                            // Nulls are filtered out before ranking, so row_count counts only
                            // non-null values. With integer division, 5 rows give (5+1)/2 = 3 and
                            // 5/2+1 = 3, so only the middle row survives. 4 rows give 2 and 3, and
                            // AVG of those two is the median. A single row gives 1 and 1.
                            SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY_" + medFields[j] + " SELECT SRT.HOSPID, SRT.PSTCO, 0, 0, AVG(MEDVAL) FROM " +
                                "    (SELECT discharge_main.HOSPID, PSTCO, " + medValues[j] + " AS MEDVAL" +
                                "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, PSTCO ORDER BY " + medValues[j] + ") AS row_num" +
                                "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, PSTCO) AS row_count " +
                                "       FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[j] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY HOSPID, PSTCO";

                            // One median insert per age bucket, partitioned by hospital, county
                            // and bucket. The bucket filter and the non-null filter are both
                            // applied before row numbers are assigned.
                            for (k = 0; k < ageAgg.Length; ++k)
                                SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY_" + medFields[j] + " SELECT SRT.HOSPID, SRT.PSTCO, 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
                                    "    (SELECT discharge_main.HOSPID, PSTCO, 1000000 + " + ageAgg[k] + " AS CATVAL, " + medValues[j] + " AS MEDVAL" +
                                    "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, PSTCO, 1000000 + " + ageAgg[k] + " ORDER BY " + medValues[j] + ") AS row_num" +
                                    "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, PSTCO, 1000000 + " + ageAgg[k] + ") AS row_count " +
                                    "       FROM " + altDBSchema + "UT_DISCH as discharge_main" +
                                    "       WHERE (" + ageAggWhere[k] + ") AND (" + medValues[j] + " IS NOT NULL)) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY HOSPID, PSTCO, CATVAL";

                            // Sex medians partition on the same coded CATVAL used in UT_HOSPCNTY,
                            // so SEX 0 rows rank together under 2999999.
                            SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY_" + medFields[j] + " SELECT SRT.HOSPID, SRT.PSTCO, 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
                                "    (SELECT discharge_main.HOSPID, PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + medValues[j] + " AS MEDVAL" +
                                "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + medValues[j] + ") AS row_num" +
                                "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count " +
                                "       FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[j] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY HOSPID, PSTCO, CATVAL";

                            // Race medians use the 4000000 offset and the 999999 code for RACE 0,
                            // matching the rows inserted into UT_HOSPCNTY.
                            SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY_" + medFields[j] + " SELECT SRT.HOSPID, SRT.PSTCO, 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
                                "    (SELECT discharge_main.HOSPID, PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + medValues[j] + " AS MEDVAL" +
                                "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + medValues[j] + ") AS row_num" +
                                "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count " +
                                "       FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[j] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY HOSPID, PSTCO, CATVAL";

                            // The correlated subquery matches on HOSPID, STCO and CATVAL but not
                            // CATVAR, so it relies on the offsets keeping CATVAL distinct across
                            // categories. Rows with no match, such as groups whose values are all
                            // null, are set to NULL.
                            SQLStatements[nSQLStatements++] = "UPDATE " + altDBSchema + "UT_HOSPCNTY SET " + medFields[j] + "=(SELECT " + medFields[j] + " FROM " + altDBSchema + "UT_HOSPCNTY_" + medFields[j] +
                                " WHERE " + altDBSchema + "UT_HOSPCNTY.HOSPID=" + altDBSchema
                                + "UT_HOSPCNTY_" + medFields[j] + ".HOSPID AND " + altDBSchema + "UT_HOSPCNTY.STCO=" + altDBSchema + "UT_HOSPCNTY_" + medFields[j] + ".STCO AND " + altDBSchema +
                                "UT_HOSPCNTY.CATVAL=" + altDBSchema + "UT_HOSPCNTY_" + medFields[j] + ".CATVAL)";

                            // The scratch table is dropped right after its values are copied into
                            // UT_HOSPCNTY, so each field's table exists only between its CREATE
                            // and this DROP.
                            SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY_" + medFields[j];
                        }
                    }
                }
                #endregion

                #region T_CNTY

                //Create a temp table to hold the county data
                if (hasTable("UT_CNTYX")) SQLStatements[nSQLStatements++] = "DROP TABLE UT_CNTYX";
                // UT_CNTYX is an intermediate county table. It is neither schema-qualified nor
                // checked with altDBSchema, unlike the UT_HOSPCNTY tables.
                SQLStatements[nSQLStatements++] = "CREATE TABLE UT_CNTYX (STCO int NOT NULL, " + catDef + ", " + outcomeDefHospNoAll + ")";
                // Hospital rows are combined per county and category with statagg, which drops
                // HOSPID from the key.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTYX SELECT STCO, CATVAR, CATVAL, " + statagg + " FROM " + altDBSchema + "UT_HOSPCNTY GROUP BY STCO, CATVAR, CATVAL";
                // UT_CNTY is the county result. It adds population columns to the aggregates
                // collected in UT_CNTYX.
                if (hasTable("UT_CNTY")) SQLStatements[nSQLStatements++] = "DROP TABLE UT_CNTY";
                // POP_2000 and N_ADJ are created here but are filled with 0 by the insert below.
                SQLStatements[nSQLStatements++] = "CREATE TABLE UT_CNTY (STCO int NOT NULL, " + catDef + ", POP float, POP_2000 float, N_ADJ float, " + outcomeDefHospNoAll + ")";
                // The LEFT JOIN keeps counties that have no row in UT_POPCNTYCAT, and for them the
                // CASE turns the missing POP into 0 instead of NULL.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTY SELECT UT_CNTYX.STCO, CATVAR, UT_CNTYX.CATVAL, CASE WHEN POP IS NULL THEN 0 ELSE POP END, 0, 0, " + statlisthosp + " FROM UT_CNTYX LEFT JOIN UT_POPCNTYCAT ON UT_CNTYX.STCO=UT_POPCNTYCAT.STCO AND UT_CNTYX.CATVAL=UT_POPCNTYCAT.CATVAL";

                #region Calculate Median (Equivalent of SELECT (MAX(x) + MIN(x)) / 2 FROM (SELECT x FROM a ORDER BY x LIMIT 2 - (SELECT COUNT(*) FROM a) % 2 OFFSET (SELECT (COUNT(*) - 1) / 2 as offset FROM a)) as t: )
                // County medians depend only on calculateMedians. They are ranked straight from
                // UT_DISCH, because a median cannot be combined from per-hospital medians.
                if (calculateMedians)
                {
                    for (k = 0; k < medFields.Length; ++k)
                    {
                        // The per-field county scratch table is dropped first if it exists at
                        // generation time, then recreated with STCO, the category key and one
                        // float column.
                        if (hasTable("UT_CNTY_"+medFields[k]))SQLStatements[nSQLStatements++] = "DROP TABLE UT_CNTY_" + medFields[k];
                        SQLStatements[nSQLStatements++] = "CREATE TABLE UT_CNTY_" + medFields[k] + " (STCO int NOT NULL, " + catDef + ", " +
                            medFields[k] + " float)";

                        // The overall county median partitions only by PSTCO, which pools every
                        // hospital's discharges for that county. It uses the same middle-row test
                        // traced above.
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTY_" + medFields[k] + " SELECT SRT.PSTCO, 0, 0, AVG(MEDVAL) FROM " +
                            "    (SELECT PSTCO, " + medValues[k] + " AS MEDVAL" +
                            "       ,ROW_NUMBER() OVER (PARTITION BY PSTCO ORDER BY " + medValues[k] + ") AS row_num" +
                            "       ,COUNT(*) OVER (PARTITION BY PSTCO) AS row_count " +
                            "       FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[k] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY PSTCO";

                        // Age bucket medians per county use ageAgg[n] and ageAggWhere[n] as a
                        // parallel pair, keyed by 1000000 plus the bucket value.
                        for (n = 0; n < ageAgg.Length; ++n)
                            SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTY_" + medFields[k] + " SELECT SRT.PSTCO, 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
                                "    (SELECT PSTCO, 1000000 + " + ageAgg[n] + " AS CATVAL, " + medValues[k] + " AS MEDVAL" +
                                "       ,ROW_NUMBER() OVER (PARTITION BY PSTCO, 1000000 + " + ageAgg[n] + " ORDER BY " + medValues[k] + ") AS row_num" +
                                "       ,COUNT(*) OVER (PARTITION BY PSTCO, 1000000 + " + ageAgg[n] + ") AS row_count " +
                                "       FROM " + altDBSchema + "UT_DISCH as discharge_main" +
                                "       WHERE (" + ageAggWhere[n] + ") AND (" + medValues[k] + " IS NOT NULL)) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY PSTCO, CATVAL";

                        // Sex medians per county reuse the 2000000 offset and the 999999 code for
                        // SEX 0.
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTY_" + medFields[k] + " SELECT SRT.PSTCO, 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
                            "    (SELECT PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + medValues[k] + " AS MEDVAL" +
                            "       ,ROW_NUMBER() OVER (PARTITION BY PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + medValues[k] + ") AS row_num" +
                            "       ,COUNT(*) OVER (PARTITION BY PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count " +
                            "       FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[k] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY PSTCO, CATVAL";

                        // Race medians per county reuse the 4000000 offset and the 999999 code for
                        // RACE 0.
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTY_" + medFields[k] + " SELECT SRT.PSTCO, 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
                            "    (SELECT PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + medValues[k] + " AS MEDVAL" +
                            "       ,ROW_NUMBER() OVER (PARTITION BY PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + medValues[k] + ") AS row_num" +
                            "       ,COUNT(*) OVER (PARTITION BY PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count " +
                            "       FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[k] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY PSTCO, CATVAL";

                        // The update matches on STCO and CATVAL. Counties or categories with no
                        // median row receive NULL.
                        SQLStatements[nSQLStatements++] = "UPDATE UT_CNTY SET " + medFields[k] + "=(SELECT " + medFields[k] + " FROM UT_CNTY_" + medFields[k] +
                            " WHERE UT_CNTY.STCO=UT_CNTY_" + medFields[k] + ".STCO AND UT_CNTY.CATVAL=UT_CNTY_" + medFields[k] + ".CATVAL)";

                        // Dropping here means a later hasTable check for this scratch table only
                        // sees it if a previous run stopped before this statement.
                        SQLStatements[nSQLStatements++] = "DROP TABLE UT_CNTY_" + medFields[k];
                    }
                }

                #endregion

                #endregion

                #region T_STATE

                //Create a temp table to hold the state data
                if (hasTable("UT_INSTATE")) SQLStatements[nSQLStatements++] = "DROP TABLE UT_INSTATE";
                // UT_INSTATE has no county or hospital key: one row per category for the whole
                // state.
                SQLStatements[nSQLStatements++] = "CREATE TABLE UT_INSTATE (" + catDef + ", POP float, POP_2000 float, N_ADJ float, " + outcomeDefHospNoAll + ")";
                // STCO < 99999 leaves out county codes of 99999 and above, so only those below it
                // count toward the state totals. POP, POP_2000 and N_ADJ start as NULL.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_INSTATE SELECT CATVAR, CATVAL, NULL, NULL, NULL, " + statagg +
                    " FROM " + altDBSchema + "UT_HOSPCNTY WHERE STCO < 99999 GROUP BY CATVAR, CATVAL";
                // POP is copied from UT_ALLDXPR on CATVAR and CATVAL, so that table must already
                // hold its rows when this runs. Categories missing from it keep POP as NULL.
                SQLStatements[nSQLStatements++] = "UPDATE UT_INSTATE SET POP=(SELECT POP FROM UT_ALLDXPR WHERE UT_ALLDXPR.CATVAR=UT_INSTATE.CATVAR AND UT_ALLDXPR.CATVAL=UT_INSTATE.CATVAL)";

                #region Calculate Median
                // State medians also go back to UT_DISCH and apply the same PSTCO < 99999 filter
                // as the state aggregates, so both draw on the same discharges.
                if (calculateMedians)
                {
                    for (i = 0; i < medFields.Length; ++i)
                    {
                        // The per-field state scratch table holds only the category key and one
                        // float column.
                        if (hasTable("UT_INSTATE_"+medFields[i]))SQLStatements[nSQLStatements++] = "DROP TABLE UT_INSTATE_" + medFields[i];
                        SQLStatements[nSQLStatements++] = "CREATE TABLE UT_INSTATE_" + medFields[i] + " (" + catDef + ", " +
                            medFields[i] + " float)";

                        // With no PARTITION BY, the window spans all remaining discharges, giving
                        // a single overall median with CATVAR 0 and CATVAL 0. There is no GROUP
                        // BY, so AVG runs over the one or two middle rows.
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_INSTATE_" + medFields[i] + " SELECT 0, 0, AVG(MEDVAL) FROM " +
                            "    (SELECT " + medValues[i] + " AS MEDVAL" +
                            "       ,ROW_NUMBER() OVER (ORDER BY " + medValues[i] + ") AS row_num" +
                            "       ,COUNT(*) OVER () AS row_count " +
                            "       FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE (PSTCO < 99999) AND " + medValues[i] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1";

                        // Age bucket state medians partition only by the bucket code. Each bucket
                        // applies its own filter plus the county and non-null filters.
                        for (j = 0; j < ageAgg.Length; ++j)
                            SQLStatements[nSQLStatements++] = "INSERT INTO UT_INSTATE_" + medFields[i] + " SELECT 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
                                "    (SELECT 1000000 + " + ageAgg[j] + " AS CATVAL, " + medValues[i] + " AS MEDVAL" +
                                "       ,ROW_NUMBER() OVER (PARTITION BY 1000000 + " + ageAgg[j] + " ORDER BY " + medValues[i] + ") AS row_num" +
                                "       ,COUNT(*) OVER (PARTITION BY 1000000 + " + ageAgg[j] + ") AS row_count " +
                                "       FROM " + altDBSchema + "UT_DISCH as discharge_main" +
                                "       WHERE (" + ageAggWhere[j] + ") AND (PSTCO < 99999) AND (" + medValues[i] + " IS NOT NULL)) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY CATVAL";

                        // Sex state medians keep the 2000000 offset and the 999999 code, matching
                        // the category rows in UT_INSTATE.
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_INSTATE_" + medFields[i] + " SELECT 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
                            "    (SELECT 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + medValues[i] + " AS MEDVAL" +
                            "       ,ROW_NUMBER() OVER (PARTITION BY 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + medValues[i] + ") AS row_num" +
                            "       ,COUNT(*) OVER (PARTITION BY 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count " +
                            "       FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE (PSTCO < 99999) AND " + medValues[i] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY CATVAL";

                        // Race state medians keep the 4000000 offset and the 999999 code for RACE
                        // 0.
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_INSTATE_" + medFields[i] + " SELECT 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
                            "    (SELECT 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + medValues[i] + " AS MEDVAL" +
                            "       ,ROW_NUMBER() OVER (PARTITION BY 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + medValues[i] + ") AS row_num" +
                            "       ,COUNT(*) OVER (PARTITION BY 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count " +
                            "       FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE (PSTCO < 99999) AND " + medValues[i] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY CATVAL";

                        // The update matches on CATVAL alone, which is the only key these scratch
                        // rows share with UT_INSTATE.
                        SQLStatements[nSQLStatements++] = "UPDATE UT_INSTATE SET " + medFields[i] + "=(SELECT " + medFields[i] + " FROM UT_INSTATE_" + medFields[i] +
                            " WHERE UT_INSTATE.CATVAL=UT_INSTATE_" + medFields[i] + ".CATVAL)";

                        // Each state scratch table is removed once its column in UT_INSTATE is
                        // set.
                        SQLStatements[nSQLStatements++] = "DROP TABLE UT_INSTATE_" + medFields[i];
                    }
                }
                #endregion
                #endregion

                // UT_CNTYX is no longer needed once UT_CNTY and UT_INSTATE are built. This drop is
                // queued unconditionally because the CREATE above always runs first.
                SQLStatements[nSQLStatements++] = "DROP TABLE UT_CNTYX";
                // UT_HOSPCNTY survives only when keepHospitalCountyTables is set, which is also
                // the only case where its median columns were filled.
                if (!keepHospitalCountyTables)
                    SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY";
            }
            catch (Exception e)
            {
                // The error is reported through Logger and the method returns normally, so callers
                // see the failure only through lastErrorMessage.
                Logger.ShowError("An error occurred generating SQL statements by county", e);
                // The full exception text, including the stack trace, is kept in lastErrorMessage.
                lastErrorMessage = e.ToString();
            }
        }
    }
}
