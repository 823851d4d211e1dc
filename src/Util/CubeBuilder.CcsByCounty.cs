/*
 * Builds, without executing them, the SQL statements for county-level outcome cubes for one code
 * column, appending them to the shared SQLStatements buffer. Discharge rows are summarized per
 * hospital, code and county into a statistics work table and a deduplicated-count work table,
 * which are left-joined into the hospital-county table UT_HOSPCNTY<suffix>. That table is rolled
 * up into the county cube UT_CNTY<suffix>, and counties below 99999 are summed from there into
 * UT_INSTATE<suffix>. Median columns are filled at each level from ranked discharge rows. The
 * in-state step reads population from the state cube UT_<suffix>, so that table must exist when
 * these statements run.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using static QUALANIX.global;

namespace Util {
    public partial class CubeBuilder
    {
        /// <summary>
        /// countyField is SQL text placed in the SELECT and GROUP BY lists and stored in the STCO
        /// column. The median queries instead read the PSTCO column of UT_DISCH directly. Only the
        /// overall, age (CATVAR 1), sex (CATVAR 2) and race (CATVAR 4) slices are generated here.
        /// </summary>
        private void genSQLOneCCSByCounty(string DxPrField, string DxPrTable, string countyField) {
			// Loop counters, one per loop: a for age slices, b and c for hospital-county medians,
			// e and f for county medians, and g and h for in-state medians.
			int a, b, c, e, f, g, h;
			// A failure at any point stops generation. The handler logs it and leaves any
			// statements already appended in the buffer.
			try {
				// The statistics work table lives under altDBSchema and is keyed by hospital,
				// code, county (STCO) and slice.
				if (hasTable(altDBSchema, "UT_HOSPCNTY" + DxPrTable + "X")) {
					SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X";
				}
				SQLStatements[nSQLStatements++] = "CREATE TABLE " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X (" + hospidDef + ", " + DxPrField + " smallint NOT NULL, STCO int NOT NULL, " + catDef + ", " +
					                              outcomeDefNoHospNoAll + ")";
				// The count work table has the same keys and a single NALL column.
				if (hasTable(altDBSchema, "UT_HOSPCNTY" + DxPrTable + "A")) {
					SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A";
				}
				SQLStatements[nSQLStatements++] = "CREATE TABLE " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A (" + hospidDef + ", " + DxPrField + " smallint NOT NULL, STCO int NOT NULL, " + catDef + ", NALL int)";
				// Overall
				SQLStatements[nSQLStatements++] = "INSERT INTO " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X SELECT discharge_main.HOSPID, " + DxPrField + "1, " + countyField + ", 0, 0, " + statcalc + " FROM " +
					                              altDBSchema + "UT_DISCH as discharge_main WHERE " + DxPrField + "1 IS NOT NULL GROUP BY discharge_main.HOSPID, " + DxPrField + "1, " + countyField;
				// Overall counts per hospital, code and county come from deduplicated rows. Only
				// discharge rows whose row_number appears in UT_DEDUP_<suffix> join, and SUM(1)
				// counts them. The statistics insert above reads DxPrField + "1" and skips NULL
				// codes, while this one groups on the unsuffixed DxPrField column.
				SQLStatements[nSQLStatements++] = "INSERT INTO " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A SELECT discharge_main.HOSPID, " + DxPrField + ", " + countyField + ", 0, 0, SUM(1) AS NALL FROM " +
					                              altDBSchema + "UT_DISCH as discharge_main INNER JOIN " +
					                              altDBSchema + "UT_DEDUP_" + DxPrTable + " ON discharge_main.row_number=" + altDBSchema + "UT_DEDUP_" + DxPrTable + ".row_number GROUP BY discharge_main.HOSPID, " +
					                              DxPrField + ", " + countyField;
				// By age group
				for (a = 0; a < ageAgg.Length; a++) {
					// Age slices store CATVAL as 1000000 plus the group value from ageAgg[a], with
					// ageAggWhere[a] restricting rows to the group. Group 2, for instance, yields
					// 1000002.
					SQLStatements[nSQLStatements++] = "INSERT INTO " +
						                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X SELECT discharge_main.HOSPID, " + DxPrField + "1, " + countyField + ", 1, 1000000 + " + ageAgg[a] + ", " + statcalc + " FROM " +
						                              altDBSchema + "UT_DISCH as discharge_main WHERE " + DxPrField + "1 IS NOT NULL AND (" + ageAggWhere[a] + ") GROUP BY discharge_main.HOSPID, " +
						                              DxPrField + "1, " + countyField + ", 1000000 + " + ageAgg[a];
					// The age filter applies to the deduplicated join, so counts include only
					// deduplicated rows of that age group.
					SQLStatements[nSQLStatements++] = "INSERT INTO " +
						                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A SELECT discharge_main.HOSPID, " + DxPrField + ", " + countyField + ", 1, 1000000 + " + ageAgg[a] + ", SUM(1) AS NALL FROM " +
						                              altDBSchema + "UT_DISCH as discharge_main INNER JOIN " +
						                              altDBSchema + "UT_DEDUP_" + DxPrTable + " ON discharge_main.row_number=" + altDBSchema + "UT_DEDUP_" + DxPrTable + ".row_number WHERE (" + ageAggWhere[a] +
						                              ") GROUP BY discharge_main.HOSPID, " + DxPrField + ", " + countyField + ", 1000000 + " + ageAgg[a];
				}
				// By sex
				SQLStatements[nSQLStatements++] = "INSERT INTO " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X SELECT discharge_main.HOSPID, " + DxPrField + "1, " + countyField +
					                              ", 2, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END, " + statcalc + " FROM " +
					                              altDBSchema + "UT_DISCH as discharge_main WHERE " + DxPrField + "1 IS NOT NULL GROUP BY discharge_main.HOSPID, " + DxPrField + "1, " +
					                               countyField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END";
				// For sex slice counts, SEX 0 is mapped to 999999 before 2000000 is added. So SEX
				// 0 becomes 2999999 and SEX 2 becomes 2000002, matching the statistics rows above.
				SQLStatements[nSQLStatements++] = "INSERT INTO " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A SELECT discharge_main.HOSPID, " + DxPrField + ", " + countyField +
					                              ", 2, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END, SUM(1) AS NALL FROM " +
					                              altDBSchema + "UT_DISCH as discharge_main INNER JOIN " +
					                              altDBSchema + "UT_DEDUP_" + DxPrTable + " ON discharge_main.row_number=" + altDBSchema + "UT_DEDUP_" + DxPrTable + ".row_number GROUP BY discharge_main.HOSPID, " +
					                              DxPrField + ", " + countyField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END";
				// By race
				SQLStatements[nSQLStatements++] = "INSERT INTO " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X SELECT discharge_main.HOSPID, " + DxPrField + "1, " + countyField +
					                              ", 4, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END, " + statcalc + " FROM " +
					                              altDBSchema + "UT_DISCH as discharge_main WHERE " + DxPrField + "1 IS NOT NULL GROUP BY discharge_main.HOSPID, " + DxPrField +
					                              "1, " + countyField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END";
				// Race slice counts use CATVAR 4 and a 4000000 base. No CATVAR 3 rows are written
				// at county level, so the county cubes have no slice with that code.
				SQLStatements[nSQLStatements++] = "INSERT INTO " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A SELECT discharge_main.HOSPID, " + DxPrField + ", " + countyField +
					                              ", 4, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END, SUM(1) AS NALL FROM " +
					                              altDBSchema + "UT_DISCH as discharge_main INNER JOIN " +
					                              altDBSchema + "UT_DEDUP_" + DxPrTable + " ON discharge_main.row_number=" + altDBSchema + "UT_DEDUP_" + DxPrTable + ".row_number GROUP BY discharge_main.HOSPID, " +
					                              DxPrField + ", " + countyField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END";
				// Unlike the statewide hospital cube, the hospital-county table is created under
				// altDBSchema and looked up there.
				if (hasTable(altDBSchema, "UT_HOSPCNTY" + DxPrTable)) {
					SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable;
				}
				// It has the same outcome columns as the statewide hospital cube, plus the STCO
				// key.
				SQLStatements[nSQLStatements++] = "CREATE TABLE " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + " (" + hospidDef + ", " + DxPrField + " smallint NOT NULL, STCO int NOT NULL, " + catDef + ", " +
					                              outcomeDefNoHospAll + ")";
				// Count rows drive the LEFT JOIN, so every hospital, code, county and slice with a
				// deduplicated count gets a row. All five keys, including STCO, must match.
				// Columns taken from the statistics table are NULL where it has no row with the
				// same keys.
				SQLStatements[nSQLStatements++] = "INSERT INTO " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + " SELECT " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A.HOSPID, " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A." +
					                              DxPrField + ", " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A.STCO, " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A.CATVAR, " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A.CATVAL, " +
					                              statlistall + " FROM " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A LEFT JOIN " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X ON " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A.HOSPID=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X.HOSPID AND " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A." + DxPrField + "=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X." + DxPrField + " AND " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A.STCO=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X.STCO AND " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A.CATVAR=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X.CATVAR AND " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A.CATVAL=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X.CATVAL";
				// Two indexes are built after the load: one on code and county, and one that adds
				// CATVAR and CATVAL, the keys the county roll-up groups on.
				SQLStatements[nSQLStatements++] = "CREATE INDEX UT_HOSPCNTY" + DxPrTable + "_IDX ON " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + " (" + DxPrField + ", STCO)";
				SQLStatements[nSQLStatements++] = "CREATE INDEX UT_HOSPCNTY" + DxPrTable + "_IDX2 ON " +
					                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + " (" + DxPrField + ", STCO, CATVAR, CATVAL)";
				// Calculate medians
				if (calculateMedians && keepHospitalCountyTables) {
					// Hospital-county medians are computed only when that table is kept. Otherwise
					// it is dropped at the end of these statements, and the medians would go with
					// it.
					for (b = 0; b < medFields.Length; b++) {
						// Each median field gets a scratch table keyed like the hospital-county
						// table, with one float value column.
						if (hasTable(altDBSchema, "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b])) {
							SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b];
						}
						SQLStatements[nSQLStatements++] = "CREATE TABLE " +
							                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b] + " (" + hospidDef + ", " + DxPrField +
							                              " smallint NOT NULL, STCO int NOT NULL," + catDef + ", " + medFields[b] + " float)";
						// Ranks non-NULL values within each hospital, code and PSTCO partition and
						// averages the middle row or rows. With 6 values, (6+1)/2 = 3 and 6/2+1 =
						// 4, so rows 3 and 4 are averaged. With 3 values both formulas give 2, so
						// the single middle value is kept.
						SQLStatements[nSQLStatements++] = "INSERT INTO " +
							                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b] + " SELECT SRT.HOSPID, SRT." + DxPrField + "1, SRT.PSTCO, 0, 0, AVG(MEDVAL) FROM " +
							                              "    (SELECT discharge_main.HOSPID, " + DxPrField + "1, PSTCO, " + medValues[b] + " AS MEDVAL" +
							                              "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, PSTCO ORDER BY " + medValues[b] + ") AS row_num" +
							                              "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, PSTCO) AS row_count " +
							                              "       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
							                              "       WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[b] + " IS NOT NULL)) AS SRT " +
							                              "WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
							                              "GROUP BY HOSPID, " + DxPrField + "1, PSTCO";
						// Age-slice medians partition by the same 1000000 + ageAgg[c] code used in
						// the cube and filter by ageAggWhere[c] before ranking.
						for (c = 0; c < ageAgg.Length; c++) {
							SQLStatements[nSQLStatements++] = "INSERT INTO " +
								                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b] + " SELECT SRT.HOSPID, SRT." + DxPrField + "1, SRT.PSTCO, 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
								                              "    (SELECT discharge_main.HOSPID, " + DxPrField + "1, PSTCO, 1000000 + " + ageAgg[c] + " AS CATVAL, " + medValues[b] + " AS MEDVAL" +
								                              "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, PSTCO, 1000000 + " + ageAgg[c] + " ORDER BY " + medValues[b] + ") AS row_num" +
								                              "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, PSTCO, 1000000 + " + ageAgg[c] + ") AS row_count " +
								                              "       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
								                              "       WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + ageAggWhere[c] + ") AND (" + medValues[b] + " IS NOT NULL)) AS SRT " +
								                              "WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
								                              "GROUP BY HOSPID, " + DxPrField + "1, PSTCO, CATVAL";
						}
						// The sex and race medians reuse the cube's CATVAL encoding, so their keys
						// line up with the rows they update.
						SQLStatements[nSQLStatements++] = "INSERT INTO " +
							                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b] + " SELECT SRT.HOSPID, SRT." + DxPrField + "1, SRT.PSTCO, 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
							                              "    (SELECT discharge_main.HOSPID, " + DxPrField + "1, PSTCO, " +
							                              "2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + medValues[b] + " AS MEDVAL" +
							                              "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + medValues[b] + ") AS row_num" +
							                              "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count " +
							                              "       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
							                              "       WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[b] + " IS NOT NULL)) AS SRT " +
							                              "WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
							                              "GROUP BY HOSPID, " + DxPrField + "1, PSTCO, CATVAL";
						SQLStatements[nSQLStatements++] = "INSERT INTO " +
							                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b] + " SELECT SRT.HOSPID, SRT." + DxPrField + "1, SRT.PSTCO, 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
							                              "    (SELECT discharge_main.HOSPID, " + DxPrField + "1, PSTCO, " +
							                              "4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + medValues[b] + " AS MEDVAL" +
							                              "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + medValues[b] + ") AS row_num" +
							                              "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count " +
							                              "       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
							                              "       WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[b] + " IS NOT NULL)) AS SRT " +
							                              "WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
							                              "GROUP BY HOSPID, " + DxPrField + "1, PSTCO, CATVAL";
						// A correlated update matches on hospital, code, STCO and CATVAL. CATVAR
						// is not compared, so slice codes stay distinct only through the millions
						// base, as long as category values stay below 1000000. Rows without a
						// scratch match get NULL.
						SQLStatements[nSQLStatements++] = "UPDATE " +
							                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + " SET " + medFields[b] + "=(SELECT " + medFields[b] +
							                              " FROM " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b] +
							                              " WHERE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + ".HOSPID=" +
							                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b] + ".HOSPID AND " +
							                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + "." + DxPrField + "=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b] + "." + DxPrField + " AND " +
							                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + ".STCO=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b] + ".STCO AND " +
							                              altDBSchema + "UT_HOSPCNTY" + DxPrTable + ".CATVAL=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b] + ".CATVAL)";
						// The scratch table is dropped once its values are copied, so each median
						// field starts from a fresh table.
						SQLStatements[nSQLStatements++] =
							                              "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + medFields[b];
					}
				}
				// The county work table lives in the default schema and is keyed by code, county
				// and slice only.
				if (hasTable("UT_CNTY" + DxPrTable + "X")) {
					SQLStatements[nSQLStatements++] = "DROP TABLE UT_CNTY" + DxPrTable + "X";
				}
				SQLStatements[nSQLStatements++] = "CREATE TABLE UT_CNTY" + DxPrTable + "X (" + DxPrField + " int NOT NULL, STCO int NOT NULL, " + catDef + ", " +
					                              outcomeDefHospAll + ")";
				// Rolls the hospital-county rows up over hospitals with stataggall, giving one row
				// per code, county and slice. It must follow the hospital-county insert above.
				SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + "X SELECT " + DxPrField + ", STCO, CATVAR, CATVAL, " +
					                              stataggall + " FROM " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + " GROUP BY " + DxPrField + ", STCO, CATVAR, CATVAL";
				if (hasTable("UT_CNTY" + DxPrTable)) {
					SQLStatements[nSQLStatements++] = "DROP TABLE UT_CNTY" + DxPrTable;
				}
				// The final county cube places the population and adjustment columns before the
				// outcome columns, and the INSERT fills them by position.
				SQLStatements[nSQLStatements++] = "CREATE TABLE UT_CNTY" + DxPrTable + " (" + DxPrField + " int NOT NULL, STCO int NOT NULL, " + catDef + ", POP float, POP_2000 float, NALL_ADJ float, N_ADJ float, " +
					                              outcomeDefHospAll + ")";
				// Population comes from UT_POPCNTYCAT, matched on both county and CATVAL, and a
				// missing match is stored as 0. POP_2000, NALL_ADJ and N_ADJ start at 0 here.
				SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + " SELECT UT_CNTY" + DxPrTable + "X." + DxPrField + ", UT_CNTY" + DxPrTable + "X.STCO, CATVAR, UT_CNTY" +
					                              DxPrTable + "X.CATVAL, CASE WHEN POP IS NULL THEN 0 ELSE POP END, 0, 0, 0, " + statlistallhosp +
					                              " FROM UT_CNTY" + DxPrTable + "X LEFT JOIN UT_POPCNTYCAT ON UT_CNTY" + DxPrTable + "X.STCO=UT_POPCNTYCAT.STCO AND UT_CNTY" + DxPrTable + "X.CATVAL=UT_POPCNTYCAT.CATVAL";
				// Calculate medians
				if (calculateMedians) {
					// County medians rank discharge rows per code and PSTCO across all hospitals,
					// because medians cannot be combined from per-hospital values.
					for (e = 0; e < medFields.Length; e++) {
						if (hasTable("UT_CNTY" + DxPrTable + "_" + medFields[e])) {
							SQLStatements[nSQLStatements++] = "DROP TABLE UT_CNTY" + DxPrTable + "_" + medFields[e];
						}
						SQLStatements[nSQLStatements++] = "CREATE TABLE UT_CNTY" + DxPrTable + "_" + medFields[e] + " (" + DxPrField +
						" smallint NOT NULL, STCO int NOT NULL," + catDef + ", " + medFields[e] + " float)";
						// For the overall slice, each code and county is one partition, and the
						// middle row or rows are averaged. With 2 values, (2+1)/2 = 1 and 2/2+1 =
						// 2, so both are averaged.
						SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + "_" + medFields[e] + " SELECT SRT." + DxPrField + "1, SRT.PSTCO, 0, 0, AVG(MEDVAL) FROM " +
						"    (SELECT " + DxPrField + "1, PSTCO, " + medValues[e] + " AS MEDVAL" +
						"       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1, PSTCO ORDER BY " + medValues[e] + ") AS row_num" +
						"       ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1, PSTCO) AS row_count " +
						"       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
						"       WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[e] + " IS NOT NULL)) AS SRT " +
						"WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
						"GROUP BY " + DxPrField + "1, PSTCO";
						// County age slices use the age expression and filter at index f.
						for (f = 0; f < ageAgg.Length; f++) {
							SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + "_" + medFields[e] + " SELECT SRT." + DxPrField + "1, SRT.PSTCO, 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
							"    (SELECT " + DxPrField + "1, PSTCO, 1000000 + " + ageAgg[f] + " AS CATVAL, " + medValues[e] + " AS MEDVAL" +
							"       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1, PSTCO, 1000000 + " + ageAgg[f] + " ORDER BY " + medValues[e] + ") AS row_num" +
							"       ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1, PSTCO, 1000000 + " + ageAgg[f] + ") AS row_count " +
							"       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
							"       WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + ageAggWhere[f] + ") AND (" + medValues[e] + " IS NOT NULL)) AS SRT " +
							"WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
							"GROUP BY " + DxPrField + "1, PSTCO, CATVAL";
						}
						// The sex slice uses a 2000000 base and the race slice that follows uses
						// 4000000. Both map 0 to 999999.
						SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + "_" + medFields[e] + " SELECT SRT." + DxPrField + "1, SRT.PSTCO, 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
						"    (SELECT " + DxPrField + "1, PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + medValues[e] + " AS MEDVAL" +
						"       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1, PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + medValues[e] + ") AS row_num" +
						"       ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1, PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count " +
						"       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
						"       WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[e] + " IS NOT NULL)) AS SRT " +
						"WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
						"GROUP BY " + DxPrField + "1, PSTCO, CATVAL";
						SQLStatements[nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + "_" + medFields[e] + " SELECT SRT." + DxPrField + "1, SRT.PSTCO, 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
						"    (SELECT " + DxPrField + "1, PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + medValues[e] + " AS MEDVAL" +
						"       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1, PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + medValues[e] + ") AS row_num" +
						"       ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1, PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count " +
						"       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
						"       WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[e] + " IS NOT NULL)) AS SRT " +
						"WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
						"GROUP BY " + DxPrField + "1, PSTCO, CATVAL";
						// Copies each county median in by code, STCO and CATVAL. Unmatched rows
						// get NULL.
						SQLStatements[nSQLStatements++] = "UPDATE UT_CNTY" + DxPrTable + " SET " + medFields[e] + "=(SELECT " + medFields[e] + " FROM UT_CNTY" + DxPrTable + "_" + medFields[e]
						+ " WHERE UT_CNTY" + DxPrTable + "." + DxPrField + "=UT_CNTY" + DxPrTable + "_" + medFields[e] + "." + DxPrField + " AND UT_CNTY" + DxPrTable + ".STCO=UT_CNTY" + DxPrTable + "_" + medFields[e] + ".STCO AND UT_CNTY" + DxPrTable + ".CATVAL=UT_CNTY" + DxPrTable + "_" + medFields[e] + ".CATVAL)";
						SQLStatements[nSQLStatements++] = "DROP TABLE UT_CNTY" + DxPrTable +  "_" + medFields[e];
					}
				}
				// The in-state cube holds statewide totals built only from county rows, with no
				// hospital or county key.
				if (hasTable("UT_INSTATE" + DxPrTable)) {
					SQLStatements[nSQLStatements++] = "DROP TABLE UT_INSTATE" + DxPrTable;
				}
				SQLStatements[nSQLStatements++] = "CREATE TABLE UT_INSTATE" + DxPrTable + " (" + DxPrField + " int NOT NULL, " + catDef + ", POP float, POP_2000 float, NALL_ADJ float, N_ADJ float, " +
					                              outcomeDefHospAll + ")";
				// Sums county rows whose STCO is below 99999, so a county value of 99999 or above
				// never enters the in-state totals. POP and the adjustment columns start as NULL.
				SQLStatements[nSQLStatements++] = "INSERT INTO UT_INSTATE" + DxPrTable + " SELECT " + DxPrField + ", CATVAR, CATVAL, NULL, NULL, NULL, NULL, " +
					                              stataggall + " FROM UT_CNTY" + DxPrTable + " WHERE STCO < 99999 GROUP BY " + DxPrField + ", CATVAR, CATVAL";
				// Takes POP from the state cube UT_<suffix>, built by genSQLOneCCS for the same
				// suffix, matching on code, CATVAR and CATVAL. That table must already exist when
				// this runs, and rows with no match keep POP NULL.
				SQLStatements[nSQLStatements++] = "UPDATE UT_INSTATE" + DxPrTable + " SET POP=(SELECT POP FROM UT_" + DxPrTable +
					                              " WHERE UT_" + DxPrTable + "." + DxPrField + "=UT_INSTATE" + DxPrTable + "." + DxPrField + " AND UT_" + DxPrTable + ".CATVAR=UT_INSTATE" + DxPrTable +
					                              ".CATVAR AND UT_" + DxPrTable + ".CATVAL=UT_INSTATE" + DxPrTable + ".CATVAL)";
				// Calculate medians
				if (calculateMedians) {
					// In-state medians apply the same PSTCO < 99999 filter to raw discharge rows,
					// which matches the rows summed into the in-state totals.
					for (g = 0; g < medFields.Length; g++) {
						if (hasTable("UT_INSTATE" + DxPrTable + "_" + medFields[g])) {
							SQLStatements[nSQLStatements++] = "DROP TABLE UT_INSTATE" + DxPrTable + "_" + medFields[g];
						}
						SQLStatements[nSQLStatements++] = "CREATE TABLE UT_INSTATE" + DxPrTable + "_" + medFields[g] + " (" + DxPrField +
						" smallint NOT NULL," + catDef + ", " + medFields[g] + " float)";
						// Overall in-state median per code. With 5 in-state values, only row 3 is
						// kept.
						SQLStatements[nSQLStatements++] = "INSERT INTO UT_INSTATE" + DxPrTable + "_" + medFields[g] + " SELECT SRT." + DxPrField + "1, 0, 0, AVG(MEDVAL) FROM " +
						"    (SELECT " + DxPrField + "1, " + medValues[g] + " AS MEDVAL" +
						"       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1 ORDER BY " + medValues[g] + ") AS row_num" +
						"       ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1) AS row_count " +
						"       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
						"       WHERE (" + DxPrField + "1 IS NOT NULL) AND (PSTCO < 99999) AND (" + medValues[g] + " IS NOT NULL)) AS SRT " +
						"WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
						"GROUP BY " + DxPrField + "1";
						// In-state age slices combine the county filter with ageAggWhere[h].
						for (h = 0; h < ageAgg.Length; h++) {
							SQLStatements[nSQLStatements++] = "INSERT INTO UT_INSTATE" + DxPrTable + "_" + medFields[g] + " SELECT SRT." + DxPrField + "1, 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
							"    (SELECT " + DxPrField + "1, 1000000 + " + ageAgg[h] + " AS CATVAL, " + medValues[g] + " AS MEDVAL" +
							"       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1, 1000000 + " + ageAgg[h] + " ORDER BY " + medValues[g] + ") AS row_num" +
							"       ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1, 1000000 + " + ageAgg[h] + ") AS row_count" +
							"       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
							"       WHERE (" + DxPrField + "1 IS NOT NULL) AND (PSTCO < 99999) AND (" + ageAggWhere[h] + ") AND (" + medValues[g] + " IS NOT NULL)) AS SRT " +
							"WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
							"GROUP BY " + DxPrField + "1, CATVAL";
						}
						// The sex and race in-state medians use the same CATVAL encoding as the
						// cube rows.
						SQLStatements[nSQLStatements++] = "INSERT INTO UT_INSTATE" + DxPrTable + "_" + medFields[g] + " SELECT SRT." + DxPrField + "1, 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
						"    (SELECT " + DxPrField + "1, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + medValues[g] + " AS MEDVAL" +
						"       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + medValues[g] + ") AS row_num" +
						"       ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count" +
						"       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
						"       WHERE (" + DxPrField + "1 IS NOT NULL) AND (PSTCO < 99999) AND (" + medValues[g] + " IS NOT NULL)) AS SRT " +
						"WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
						"GROUP BY " + DxPrField + "1, CATVAL";
						SQLStatements[nSQLStatements++] = "INSERT INTO UT_INSTATE" + DxPrTable + "_" + medFields[g] + " SELECT SRT." + DxPrField + "1, 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
						"    (SELECT " + DxPrField + "1, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + medValues[g] + " AS MEDVAL" +
						"       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + medValues[g] + ") AS row_num" +
						"       ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count" +
						"       FROM " + altDBSchema + "UT_DISCH as discharge_main " +
						"       WHERE (" + DxPrField + "1 IS NOT NULL) AND (PSTCO < 99999) AND (" + medValues[g] + " IS NOT NULL)) AS SRT " +
						"WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
						"GROUP BY " + DxPrField + "1, CATVAL";
						// Fills the in-state medians by code and CATVAL, after which the scratch
						// table is dropped.
						SQLStatements[nSQLStatements++] = "UPDATE UT_INSTATE" + DxPrTable + " SET " + medFields[g] + "=(SELECT " + medFields[g] + " FROM UT_INSTATE" + DxPrTable + "_" + medFields[g]
						+ " WHERE UT_INSTATE" + DxPrTable + "." + DxPrField + "=UT_INSTATE" + DxPrTable + "_" + medFields[g] + "." + DxPrField + " AND UT_INSTATE" + DxPrTable + ".CATVAL=UT_INSTATE" + DxPrTable + "_"
						+ medFields[g] + ".CATVAL)";
						SQLStatements[nSQLStatements++] = "DROP TABLE UT_INSTATE" + DxPrTable + "_" + medFields[g];
					}
				}
				// The work tables are dropped once no later statement reads them.
				SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "X";
				SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "A";
				// Without keepHospitalCountyTables, the hospital-county table is dropped after the
				// county cube has been built from it.
				if (!keepHospitalCountyTables) {
					SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable;
				}
				// The county work table served only as input to UT_CNTY<suffix>.
				SQLStatements[nSQLStatements++] = "DROP TABLE UT_CNTY" + DxPrTable + "X";
			} catch (Exception error) {
				// Logs the failure with the code column name and keeps the full exception text in
				// lastErrorMessage.
				Logger.ShowError("An error occurred generating SQL statements by " + DxPrField + " by county", error);
				lastErrorMessage = error.ToString();
			}
		}
    }
}
