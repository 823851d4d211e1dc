/*
 * Queues SQL statements, without running them, that build hospital-level, optional region-level
 * and state-level outcome tables for one grouping field of the discharge data. Each statement is
 * appended to SQLStatements and nSQLStatements is advanced. Counts are first made per hospital and
 * field value in UT_HOSP{table}, once for all discharges and once per category (age bucket, sex,
 * payer, race). The state tables are then summed from that hospital table, so the statements must
 * run in the order they are queued. Medians, when enabled, are filled through a scratch table per
 * median field. Errors are logged, not rethrown.
 */
using System;
using System.Windows.Forms;
using System.Data.Odbc;
using System.Data.Sql;
using System.Data.Common;
using static QUALANIX.global;

namespace Util
{
    public partial class CubeBuilder
    {
        /// <summary>
        /// DxPrField names the UT_DISCH column to group by and DxPrTable is the suffix of every
        /// table name built here; both are pasted into the SQL text as they are. For a suffix ABC
        /// the tables are UT_HOSPABC, UT_HREGABC, UT_ABCX and UT_ABC, plus scratch tables such as
        /// UT_HOSPABC_{medField}.
        /// </summary>
        private void genSQLDRGMDC(string DxPrField, string DxPrTable)
        {
            try
            {
                int b, c, e, h, n, r;
                // hasTable runs now, while the list is being built, not when the statements
                // execute. The DROP is queued only if the table exists at this moment, so the
                // CREATE that follows does not collide with a table left from an earlier build.
                if (hasTable("UT_HOSP" + DxPrTable))
                {
                    SQLStatements[nSQLStatements++] = "DROP TABLE UT_HOSP" + DxPrTable;
                }
                // Every category table shares one key layout. CATVAR names the breakdown (0 all, 1
                // age, 2 sex, 3 payer, 4 race) and CATVAL is CATVAR times 1000000 plus the
                // category value. CATVAL alone is therefore unique across breakdowns, which the
                // later UPDATE and population joins rely on.
                SQLStatements[nSQLStatements++] = "CREATE TABLE UT_HOSP" + DxPrTable + " (" + hospidDef + ", " + DxPrField + " smallint NOT NULL, " + catDef + ", " + outcomeDefNoHospNoAll + ")";
                // Overall rows get CATVAR 0 and CATVAL 0: one row per hospital and field value,
                // with the outcome columns computed by statcalc over the group.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + " SELECT discharge_main.HOSPID, discharge_main." + DxPrField + ", 0, 0, " + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main GROUP BY discharge_main.HOSPID, discharge_main." + DxPrField;
	            // ageAgg and ageAggWhere are parallel arrays: entry b is the bucket's value
	            // expression and the filter that picks its discharges, and each bucket gets its
	            // own INSERT. A discharge matching no filter is missing from the age rows but is
	            // still counted in the overall row.
	            for (b=0; b<ageAgg.Length; b++)
	            {
		            // If ageAgg[b] evaluates to 3, the rows of that bucket get CATVAL 1000003.
		            SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + " SELECT discharge_main.HOSPID, discharge_main." + DxPrField + ", 1, 1000000 + " + ageAgg[b] + ", " + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE (" + ageAggWhere[b] + ") GROUP BY discharge_main.HOSPID, discharge_main." + DxPrField + ", 1000000 + " + ageAgg[b];
                }
                // A SEX of 0 is mapped to 999999, so SEX 1 gives CATVAL 2000001 while SEX 0 gives
                // 2999999, the last value of the 2000000 block.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + " SELECT discharge_main.HOSPID, discharge_main." + DxPrField + ", 2, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END, " + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main GROUP BY discharge_main.HOSPID, discharge_main." + DxPrField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END";
                // Payer uses the same mapping under 3000000: PAYER 2 gives 3000002 and PAYER 0
                // gives 3999999.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + " SELECT discharge_main.HOSPID, discharge_main." + DxPrField + ", 3, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END, " + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main GROUP BY discharge_main.HOSPID, discharge_main." + DxPrField + ", 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END";
                // Race uses the same mapping under 4000000: RACE 5 gives 4000005 and RACE 0 gives
                // 4999999.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + " SELECT discharge_main.HOSPID, discharge_main." + DxPrField + ", 4, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END, " + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main GROUP BY discharge_main.HOSPID, discharge_main." + DxPrField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END";
                // Queued after every INSERT into UT_HOSP, so the index is built once over the
                // loaded rows.
                SQLStatements[nSQLStatements++] = "CREATE INDEX UT_HOSP" + DxPrTable + "_IDX ON UT_HOSP" + DxPrTable + " (" + DxPrField + ")";

	            // medFields and medValues are parallel: medFields[c] names the output column and
	            // medValues[c] is the SQL expression whose median fills it. For each pair a
	            // scratch table is filled, copied into UT_HOSP by an UPDATE, then dropped.
	            if (calculateMedians)
	            {
		            for (c=0; c<medFields.Length; c++)
		            {
                        if (hasTable("UT_HOSP" + DxPrTable + "_" + medFields[c]))
                        {
                            SQLStatements[nSQLStatements++] = "DROP TABLE UT_HOSP" + DxPrTable + "_" + medFields[c];
                        }
                        // The scratch table repeats the key columns of UT_HOSP and adds one float
                        // column named after the median field.
                        SQLStatements[nSQLStatements++] = "CREATE TABLE UT_HOSP" + DxPrTable + "_" + medFields[c] + " (" + hospidDef + ", " + DxPrField + " smallint NOT NULL," + catDef + ", " + medFields[c] + " float)";

                        // Median per hospital and field value. Rows with a null value are left
                        // out, the rest are numbered in value order within the group, and only the
                        // middle row or the two middle rows are kept and averaged. With integer
                        // division, row_count 5 keeps row 3 ((5+1)/2 = 3 and 5/2+1 = 3), while
                        // row_count 4 keeps rows 2 and 3, whose average is the median.
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + "_" + medFields[c] + " SELECT SRT.HOSPID, SRT." + DxPrField + ", 0, 0, AVG(MEDVAL) FROM     " +
                            "(SELECT discharge_main.HOSPID, " + DxPrField + ", " + medValues[c] + " AS MEDVAL       " +
                            ",ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + " ORDER BY " + medValues[c] + ") AS row_num       " +
                            ",COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ") AS row_count       " +
                            "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[c] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY HOSPID, " + DxPrField;

	                    // Age medians repeat the ranking inside each bucket. The filter
	                    // ageAggWhere[e] restricts a bucket's median to its own discharges.
	                    for (e=0; e<ageAgg.Length; e++)
	                    {
                            SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + "_" + medFields[c] + " SELECT SRT.HOSPID, SRT." + DxPrField + ", 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM     " +
                                "(SELECT discharge_main.HOSPID, " + DxPrField + ", 1000000 + " + ageAgg[e] + " AS CATVAL, " + medValues[c] + " AS MEDVAL       " +
                                ",ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", 1000000 + " + ageAgg[e] + " ORDER BY " + medValues[c] + ") AS row_num       " +
                                ",COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", 1000000 + " + ageAgg[e] + ") AS row_count       " +
                                "FROM " + altDBSchema + "UT_DISCH as discharge_main       " +
                                "WHERE (" + ageAggWhere[e] + ") AND (" + medValues[c] + " IS NOT NULL)) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY HOSPID, " + DxPrField + ", CATVAL";
                        }
                        // The sex, payer and race medians partition by the same CATVAL expressions
                        // as the count inserts above. This keeps their CATVAL values aligned with
                        // the UT_HOSP rows, so both places must be changed together.
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + "_" + medFields[c] + " SELECT SRT.HOSPID, SRT." + DxPrField + ", 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM     " +
                            "(SELECT discharge_main.HOSPID, " + DxPrField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + medValues[c] + " AS MEDVAL       " +
                            ",ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + medValues[c] + ") AS row_num       " +
                            ",COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count       " +
                            "FROM " + altDBSchema + "UT_DISCH as discharge_main " +
                            "WHERE " + medValues[c] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY HOSPID, " + DxPrField + ", CATVAL";
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + "_" + medFields[c] + " SELECT SRT.HOSPID, SRT." + DxPrField + ", 3 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM     " +
                            "(SELECT discharge_main.HOSPID, " + DxPrField + ", 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END AS CATVAL, " + medValues[c] + " AS MEDVAL       " +
                            ",ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END ORDER BY " + medValues[c] + ") AS row_num       " +
                            ",COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END) AS row_count       " +
                            "FROM " + altDBSchema + "UT_DISCH as discharge_main " +
                            "WHERE " + medValues[c] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY HOSPID, " + DxPrField + ", CATVAL";
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + "_" + medFields[c] + " SELECT SRT.HOSPID, SRT." + DxPrField + ", 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM     " +
                            "(SELECT discharge_main.HOSPID, " + DxPrField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + medValues[c] + " AS MEDVAL       " +
                            ",ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + medValues[c] + ") AS row_num       " +
                            ",COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count       " +
                            "FROM " + altDBSchema + "UT_DISCH as discharge_main " +
                            "WHERE " + medValues[c] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY HOSPID, " + DxPrField + ", CATVAL";

                        // Rows are matched on HOSPID, field value and CATVAL; CATVAR is not needed
                        // because CATVAL already carries the breakdown prefix. A UT_HOSP row
                        // without a scratch row, such as a group whose values are all null, gets
                        // NULL from the subquery. The column named medFields[c] must be one
                        // UT_HOSP was created with, or the UPDATE fails.
                        SQLStatements[nSQLStatements++] = "UPDATE UT_HOSP" + DxPrTable + " SET " + medFields[c] + "=(SELECT " + medFields[c] + " FROM UT_HOSP" + DxPrTable + "_" + medFields[c] +
			                        " WHERE UT_HOSP" + DxPrTable + ".HOSPID=UT_HOSP" + DxPrTable + "_" + medFields[c] + ".HOSPID AND UT_HOSP" + DxPrTable + "." + DxPrField + "=UT_HOSP" + DxPrTable + "_" + medFields[c] + "." + DxPrField + 
			                        " AND UT_HOSP" + DxPrTable + ".CATVAL=UT_HOSP" + DxPrTable + "_" + medFields[c] + ".CATVAL)";
                        // Dropped right after the copy, so the next median field, or the next
                        // build, starts from a fresh scratch table.
                        SQLStatements[nSQLStatements++] = "DROP TABLE UT_HOSP" + DxPrTable + "_" + medFields[c];
		            }
	            }

	            // The region table is dropped whenever it exists, even when calculateUtilization
	            // is off and no new one is created. With that flag off, no region table is left
	            // afterwards.
	            if (hasTable("UT_HREG" + DxPrTable))
                {
                    SQLStatements[nSQLStatements++] = "DROP TABLE UT_HREG" + DxPrTable;
                }
	            if (calculateUtilization)
	            {
                    SQLStatements[nSQLStatements++] = "CREATE TABLE UT_HREG" + DxPrTable + " (REGION_ID int, " + DxPrField + " smallint NOT NULL, " + catDef + ", " + outcomeDefHospNoAll + ")";
                    // Region rows are summed with statagg from the overall hospital rows only
                    // (CATVAR 0, CATVAL 0), so the region table has no category breakdown. The
                    // LEFT JOIN keeps hospitals missing from discharge_hospital; their REGION_ID
                    // is NULL and they fall into one NULL-region group.
                    SQLStatements[nSQLStatements++] = "INSERT INTO UT_HREG" + DxPrTable + " SELECT REGION_ID, " + DxPrField + ", 0, 0, " + statagg + " FROM UT_HOSP" + DxPrTable + " LEFT JOIN discharge_hospital ON UT_HOSP" + DxPrTable + ".hospid=discharge_hospital.hospid " +
                                                    "WHERE CATVAR=0 AND CATVAL=0 GROUP BY REGION_ID," + DxPrField;
			        if (calculateMedians)
			        {
				        for (h=0; h<medFields.Length; h++)
				        {
                            if (hasTable("UT_HREG" + DxPrTable + "_" + medFields[h]))
                            {
                                SQLStatements[nSQLStatements++] = "DROP TABLE UT_HREG" + DxPrTable + "_" + medFields[h];
                            }
                            SQLStatements[nSQLStatements++] = "CREATE TABLE UT_HREG" + DxPrTable + "_" + medFields[h] + " (REGION_ID int, " + DxPrField + " smallint NOT NULL," + catDef + ", " + medFields[h] + " float)";
                            // Region medians are ranked directly from the discharge rows by their
                            // own REGION_ID, not from the hospital table, and only for the overall
                            // category.
                            SQLStatements[nSQLStatements++] = "INSERT INTO UT_HREG" + DxPrTable + "_" + medFields[h] + " SELECT SRT.REGION_ID, SRT." + DxPrField + ", 0, 0, AVG(MEDVAL) FROM     " +
                                "(SELECT discharge_main.REGION_ID, " + DxPrField + ", " + medValues[h] + " AS MEDVAL       " +
                                ",ROW_NUMBER() OVER (PARTITION BY discharge_main.REGION_ID, " + DxPrField + " ORDER BY " + medValues[h] + ") AS row_num       " +
                                ",COUNT(*) OVER (PARTITION BY discharge_main.REGION_ID, " + DxPrField + ") AS row_count       " +
                                "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[h] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY REGION_ID, " + DxPrField;
                            // Rows are matched on REGION_ID, field value and CATVAL. A region row
                            // whose REGION_ID is NULL finds no match, because NULL never equals
                            // NULL, and keeps a NULL median.
                            SQLStatements[nSQLStatements++] = "UPDATE UT_HREG" + DxPrTable + " SET " + medFields[h] + "=(SELECT " + medFields[h] + " FROM UT_HREG" + DxPrTable + "_" + medFields[h] + " WHERE UT_HREG" + DxPrTable + ".REGION_ID=UT_HREG" + DxPrTable + "_" + medFields[h] +
                                ".REGION_ID AND UT_HREG" + DxPrTable + "." + DxPrField + "=UT_HREG" + DxPrTable + "_" + medFields[h] + "." + DxPrField + " AND UT_HREG" + DxPrTable + ".CATVAL=UT_HREG" + DxPrTable + "_" + medFields[h] + ".CATVAL)";
                            SQLStatements[nSQLStatements++] = "DROP TABLE UT_HREG" + DxPrTable + "_" + medFields[h];
				        }
			        }
	            }

	            if (hasTable("UT_" + DxPrTable + "X"))
                {
                    SQLStatements[nSQLStatements++] = "DROP TABLE UT_" + DxPrTable + "X";
                }
                SQLStatements[nSQLStatements++] = "CREATE TABLE UT_" + DxPrTable + "X (" + DxPrField + " smallint NOT NULL, " + catDef + ", " + outcomeDefHospNoAll + ")";
                // State-wide rows are summed with statagg from every hospital row of each field
                // value and category. This must therefore run after UT_HOSP is filled, which the
                // queue order guarantees.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "X SELECT " + DxPrField + ", CATVAR, CATVAL, " + statagg + " FROM UT_HOSP" + DxPrTable + " GROUP BY " + DxPrField + ", CATVAR, CATVAL";
		
	            if (hasTable("UT_" + DxPrTable))
                {
                    SQLStatements[nSQLStatements++] = "DROP TABLE UT_" + DxPrTable;
                }
                // POP_2000, NALL_ADJ and N_ADJ are created here and set to 0 by the INSERT below.
                SQLStatements[nSQLStatements++] = "CREATE TABLE UT_" + DxPrTable + " (" + DxPrField + " smallint NOT NULL, " + catDef + ", POP float, POP_2000 float, NALL_ADJ float, N_ADJ float, " + outcomeDefHospNoAll + ")";
                // POP comes from UT_POPSTATECAT matched on CATVAL alone, which is enough because
                // CATVAL encodes the breakdown. A category with no population row gets POP 0
                // instead of NULL. Outcome columns are taken through statlisthosp, and UT_{table}X
                // is left in place after this method.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + " SELECT UT_" + DxPrTable + "X." + DxPrField + ", CATVAR, UT_" + DxPrTable + "X.CATVAL, CASE WHEN POP IS NULL THEN 0 ELSE POP END, 0, 0, 0, " + statlisthosp + " FROM UT_" + DxPrTable + "X LEFT JOIN UT_POPSTATECAT ON UT_" + DxPrTable + "X.CATVAL=UT_POPSTATECAT.CATVAL";
                
	            if (calculateMedians)
	            {
		            // State medians are ranked over all discharges of each field value rather than
		            // taken from the hospital medians, because a median of medians would generally
		            // differ from the true median.
		            for (n=0; n<medFields.Length; n++)
		            {
                        if (hasTable("UT_" + DxPrTable + "_" + medFields[n]))
                        {
                            SQLStatements[nSQLStatements++] = "DROP TABLE UT_" + DxPrTable + "_" + medFields[n];
                        }
                        SQLStatements[nSQLStatements++] = "CREATE TABLE UT_" + DxPrTable + "_" + medFields[n] + " (" + DxPrField + " smallint NOT NULL," + catDef + ", " + medFields[n] + " float)";

                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "_" + medFields[n] + " SELECT SRT." + DxPrField + ", 0, 0, AVG(MEDVAL) FROM     " +
                            "(SELECT " + DxPrField + ", " + medValues[n] + " AS MEDVAL       " +
                            ",ROW_NUMBER() OVER (PARTITION BY " + DxPrField + " ORDER BY " + medValues[n] + ") AS row_num       " +
                            ",COUNT(*) OVER (PARTITION BY " + DxPrField + ") AS row_count       " +
                            "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[n] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY " + DxPrField;

			            // The age buckets use the same ageAgg and ageAggWhere pairing as the state
			            // count rows, so their CATVAL values line up with UT_{table}.
			            for (r=0; r<ageAgg.Length; r++)
			            {
                            SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "_" + medFields[n] + " SELECT SRT." + DxPrField + ", 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM     " +
                                "(SELECT " + DxPrField + ", 1000000 + " + ageAgg[r] + " AS CATVAL, " + medValues[n] + " AS MEDVAL       " +
                                ",ROW_NUMBER() OVER (PARTITION BY " + DxPrField + ", 1000000 + " + ageAgg[r] + " ORDER BY " + medValues[n] + ") AS row_num       " +
                                ",COUNT(*) OVER (PARTITION BY " + DxPrField + ", 1000000 + " + ageAgg[r] + ") AS row_count       " +
                                "FROM " + altDBSchema + "UT_DISCH as discharge_main       " +
                                "WHERE (" + ageAggWhere[r] + ") AND (" + medValues[n] + " IS NOT NULL)) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY " + DxPrField + ", CATVAL";
                        }
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "_" + medFields[n] + " SELECT SRT." + DxPrField + ", 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM     " +
                            "(SELECT " + DxPrField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + medValues[n] + " AS MEDVAL       " +
                            ",ROW_NUMBER() OVER (PARTITION BY " + DxPrField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + medValues[n] + ") AS row_num       " +
                            ",COUNT(*) OVER (PARTITION BY " + DxPrField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count       " +
                            "FROM " + altDBSchema + "UT_DISCH as discharge_main " +
                            "WHERE " + medValues[n] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY " + DxPrField + ", CATVAL";
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "_" + medFields[n] + " SELECT SRT." + DxPrField + ", 3 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM     " +
                            "(SELECT " + DxPrField + ", 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END AS CATVAL, " + medValues[n] + " AS MEDVAL       " +
                            ",ROW_NUMBER() OVER (PARTITION BY " + DxPrField + ", 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END ORDER BY " + medValues[n] + ") AS row_num       " +
                            ",COUNT(*) OVER (PARTITION BY " + DxPrField + ", 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END) AS row_count       " +
                            "FROM " + altDBSchema + "UT_DISCH as discharge_main " +
                            "WHERE " + medValues[n] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY " + DxPrField + ", CATVAL";
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "_" + medFields[n] + " SELECT SRT." + DxPrField + ", 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM     " +
                            "(SELECT " + DxPrField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + medValues[n] + " AS MEDVAL       " +
                            ",ROW_NUMBER() OVER (PARTITION BY " + DxPrField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + medValues[n] + ") AS row_num       " +
                            ",COUNT(*) OVER (PARTITION BY " + DxPrField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count       " +
                            "FROM " + altDBSchema + "UT_DISCH as discharge_main " +
                            "WHERE " + medValues[n] + " IS NOT NULL) AS SRT WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 GROUP BY " + DxPrField + ", CATVAL";

                        // Rows are matched on field value and CATVAL. Categories with no non-null
                        // values keep a NULL median.
                        SQLStatements[nSQLStatements++] = "UPDATE UT_" + DxPrTable + " SET " + medFields[n] + "=(SELECT " + medFields[n] + " FROM UT_" + DxPrTable + "_" + medFields[n] +
			                        " WHERE UT_" + DxPrTable + "." + DxPrField + "=UT_" + DxPrTable + "_" + medFields[n] + "." + DxPrField + 
			                        " AND UT_" + DxPrTable + ".CATVAL=UT_" + DxPrTable + "_" + medFields[n] + ".CATVAL)";
                        SQLStatements[nSQLStatements++] = "DROP TABLE UT_" + DxPrTable + "_" + medFields[n];
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller continues. Statements queued before
                // the failure stay in SQLStatements, and lastErrorMessage keeps the full exception
                // text for later checks.
                Logger.ShowError("An error occurred generating SQL statements by " + DxPrField, ex);
                lastErrorMessage = ex.ToString();
            }
        }

    }
}
