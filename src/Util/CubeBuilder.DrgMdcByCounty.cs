/*
 * Queues SQL statements, without running them, that break the discharge outcomes for one grouping
 * field down by county. Rows are made per hospital and county in the schema-qualified UT_HOSPCNTY
 * table, summed per county into UT_CNTY with county population, then summed over counties below
 * 99999 into UT_INSTATE. Each level reads the one before it. UT_INSTATE takes its POP from the
 * state table UT_{table}, such as genSQLDRGMDC builds, so that table must exist when these
 * statements run. Only the overall, age, sex and race categories are produced; payer rows (CATVAR
 * 3) are not. Optional medians use the scratch-table, UPDATE, DROP pattern.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml.XPath;
using static QUALANIX.global;

namespace Util
{
	public partial class CubeBuilder
    {
        /// <summary>
        /// countyField is the UT_DISCH column or expression whose value is stored as STCO in the
        /// hospital-county rows. The median queries group by the PSTCO column instead.
        /// </summary>
        private void genSQLOneDRGMDCByCounty(string DxPrField, string DxPrTable, string countyField)
        {
            try
            {
                int i;
                // The hospital-county table lives under altDBSchema, so both the existence check
                // and every statement on it carry that prefix. The county and in-state tables are
                // created without it.
                if (hasTable(altDBSchema, "UT_HOSPCNTY" + DxPrTable))
                {
                    this.SQLStatements[this.nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable;

                }
                this.SQLStatements[this.nSQLStatements++] = "CREATE TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + " (" + this.hospidDef + ", " + DxPrField + " smallint NOT NULL, STCO int NOT NULL, " + this.catDef + ", " + this.outcomeDefNoHospNoAll + ")";
                // Discharges with a null grouping field are left out here and in every query
                // below, so no row has a null key, which the NOT NULL column would reject anyway.
                // The overall rows get CATVAR 0 and CATVAL 0.
                this.SQLStatements[this.nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + " SELECT discharge_main.HOSPID, " + DxPrField + ", " + countyField + ", 0, 0, " + this.statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + DxPrField + " IS NOT NULL GROUP BY discharge_main.HOSPID, " + DxPrField + ", " + countyField;

                // age
                int lastAge = this.ageAgg.Length - 1;
                // Each age bucket gets its own INSERT, with ageAggWhere[i] selecting the
                // discharges and 1000000 + ageAgg[i] as CATVAL; the two arrays must stay paired.
                for (i = 0; i <= lastAge; i++)
                {
                    this.SQLStatements[this.nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + " SELECT discharge_main.HOSPID, " + DxPrField + ", " + countyField + ", 1, 1000000 + " + this.ageAgg[i] + ", " + this.statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + DxPrField + " IS NOT NULL AND (" + this.ageAggWhere[i] + ") GROUP BY discharge_main.HOSPID, " + DxPrField + ", " + countyField + ", 1000000 + " + this.ageAgg[i];
                }

                // sex
                this.SQLStatements[this.nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + " SELECT discharge_main.HOSPID, " + DxPrField + ", " + countyField + ", 2, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END, " + this.statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + DxPrField + " IS NOT NULL GROUP BY discharge_main.HOSPID, " + DxPrField + ", " + countyField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END";

                // race and ethncity
                this.SQLStatements[this.nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + " SELECT discharge_main.HOSPID, " + DxPrField + ", " + countyField + ", 4, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END, " + this.statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + DxPrField + " IS NOT NULL GROUP BY discharge_main.HOSPID, " + DxPrField + ", " + countyField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END";

                this.SQLStatements[this.nSQLStatements++] = "CREATE INDEX UT_HOSPCNTY" + DxPrTable + "_IDX ON " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + " (" + DxPrField + ", STCO)";

                // This second index covers exactly the four columns the county roll-up below
                // groups by.
                this.SQLStatements[this.nSQLStatements++] = "CREATE INDEX UT_HOSPCNTY" + DxPrTable + "_IDX2 ON " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + " (" + DxPrField + ", STCO, CATVAR, CATVAL)";

                // Hospital-county medians are built only when the table is kept. Otherwise the
                // table is dropped at the end and the medians would be lost with it.
                if (this.calculateMedians && this.keepHospitalCountyTables)
                {
                    var lastHospMed = this.medFields.Length - 1;
                    for (int j = 0; j <= lastHospMed; j++)
                    {
                        if (hasTable(altDBSchema, "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j]))
                        {
                            this.SQLStatements[this.nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j];

                        }
                        this.SQLStatements[this.nSQLStatements++] = "CREATE TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j] + " (" + this.hospidDef + ", " + DxPrField + " smallint NOT NULL, STCO int NOT NULL," + this.catDef + ", " + this.medFields[j] + " float)";


                        // Median per hospital, field value and PSTCO. Non-null values are numbered
                        // in order, and the middle row (odd count) or the two middle rows (even
                        // count) are averaged. For 6 rows, (6+1)/2 = 3 and 6/2+1 = 4, so rows 3
                        // and 4 are averaged.
                        this.SQLStatements[this.nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT.HOSPID, SRT." + DxPrField + ", SRT.PSTCO, 0, 0, AVG(MEDVAL) FROM " + "    (SELECT discharge_main.HOSPID, " + DxPrField + ", PSTCO, " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", PSTCO ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", PSTCO) AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY HOSPID, " + DxPrField + ", PSTCO";
                        int lastMedAge = this.ageAgg.Length - 1;
                        for (int k = 0; k <= lastMedAge; k++)
                        {
                            // Each age bucket is ranked separately. CATVAL 1000000 + ageAgg[k] is
                            // the same expression the count rows use, so the UPDATE can match
                            // them.
                            this.SQLStatements[this.nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT.HOSPID, SRT." + DxPrField + ", SRT.PSTCO, 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " + "    (SELECT discharge_main.HOSPID, " + DxPrField + ", PSTCO, 1000000 + " + this.ageAgg[k] + " AS CATVAL, " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", PSTCO, 1000000 + " + this.ageAgg[k] + " ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", PSTCO, 1000000 + " + this.ageAgg[k] + ") AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (" + this.ageAggWhere[k] + ") AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY HOSPID, " + DxPrField + ", PSTCO, CATVAL";

                        }
                        // sex
                        this.SQLStatements[this.nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT.HOSPID, SRT." + DxPrField + ", SRT.PSTCO, 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " + "    (SELECT discharge_main.HOSPID, " + DxPrField + ", PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY HOSPID, " + DxPrField + ", PSTCO, CATVAL";
                        // race-ethncity
                        this.SQLStatements[this.nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT.HOSPID, SRT." + DxPrField + ", SRT.PSTCO, 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " + "    (SELECT discharge_main.HOSPID, " + DxPrField + ", PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + ", PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY HOSPID, " + DxPrField + ", PSTCO, CATVAL";

                        // Rows are matched on HOSPID, field value, STCO and CATVAL. The scratch
                        // STCO column holds PSTCO values, so a row matches only where its STCO,
                        // taken from countyField, has the same value. Unmatched rows get NULL.
                        this.SQLStatements[this.nSQLStatements++] = "UPDATE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + " SET " + this.medFields[j] + "=(SELECT " + this.medFields[j] + " FROM " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j] + " WHERE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + ".HOSPID=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j] + ".HOSPID AND " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "." + DxPrField + "=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j] + "." + DxPrField + " AND " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + ".STCO=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j] + ".STCO AND " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + ".CATVAL=" + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j] + ".CATVAL)";

                        // The scratch table is dropped once copied, so the next median field
                        // starts from an empty table.
                        this.SQLStatements[this.nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + "_" + this.medFields[j];

                    }

                }
                // The existence check here has no altDBSchema, matching the unprefixed county
                // table names.
                if (this.hasTable("UT_CNTY" + DxPrTable + "X"))
                {
                    this.SQLStatements[this.nSQLStatements++] = "DROP TABLE UT_CNTY" + DxPrTable + "X";

                }
                // The grouping field is declared int in the county tables, while the median
                // scratch tables declare it smallint.
                this.SQLStatements[this.nSQLStatements++] = "CREATE TABLE UT_CNTY" + DxPrTable + "X (" + DxPrField + " int NOT NULL, STCO int NOT NULL, " + this.catDef + ", " + this.outcomeDefHospNoAll + ")";

                // County rows are summed with statagg over all hospitals in each county, field
                // value and category, reading the hospital-county table filled above.
                this.SQLStatements[this.nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + "X SELECT " + DxPrField + ", STCO, CATVAR, CATVAL, " + this.statagg + " FROM " + altDBSchema + "UT_HOSPCNTY" + DxPrTable + " GROUP BY " + DxPrField + ", STCO, CATVAR, CATVAL";
                if (this.hasTable("UT_CNTY" + DxPrTable))
                {
                    this.SQLStatements[this.nSQLStatements++] = "DROP TABLE UT_CNTY" + DxPrTable;

                }
                // POP_2000, NALL_ADJ and N_ADJ are created here and set to 0 by the INSERT below.
                this.SQLStatements[this.nSQLStatements++] = "CREATE TABLE UT_CNTY" + DxPrTable + " (" + DxPrField + " int NOT NULL, STCO int NOT NULL, " + this.catDef + ", POP float, POP_2000 float, NALL_ADJ float, N_ADJ float, " + this.outcomeDefHospNoAll + ")";

                // POP comes from UT_POPCNTYCAT matched on both county and CATVAL. A county and
                // category pair missing there gets POP 0 instead of NULL.
                this.SQLStatements[this.nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + " SELECT UT_CNTY" + DxPrTable + "X." + DxPrField + ", UT_CNTY" + DxPrTable + "X.STCO, CATVAR, UT_CNTY" + DxPrTable + "X.CATVAL, CASE WHEN POP IS NULL THEN 0 ELSE POP END, 0, 0, 0, " + this.statlisthosp + " FROM UT_CNTY" + DxPrTable + "X LEFT JOIN UT_POPCNTYCAT ON UT_CNTY" + DxPrTable + "X.STCO=UT_POPCNTYCAT.STCO AND UT_CNTY" + DxPrTable + "X.CATVAL=UT_POPCNTYCAT.CATVAL";
                if (this.calculateMedians)
                {
                    var lastCountyMed = this.medFields.Length - 1;
                    // County medians are ranked from the discharge rows per PSTCO rather than
                    // combined from hospital medians. They are therefore produced even when the
                    // hospital-county medians are skipped.
                    for (int j = 0; j <= lastCountyMed; j++)
                    {
                        if (hasTable("UT_CNTY" + DxPrTable + "_" + this.medFields[j]))
                        {
                            this.SQLStatements[this.nSQLStatements++] = "DROP TABLE UT_CNTY" + DxPrTable + "_" + this.medFields[j];

                        }
                        this.SQLStatements[this.nSQLStatements++] = "CREATE TABLE UT_CNTY" + DxPrTable + "_" + this.medFields[j] + " (" + DxPrField + " smallint NOT NULL, STCO int NOT NULL," + this.catDef + ", " + this.medFields[j] + " float)";

                        this.SQLStatements[this.nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT." + DxPrField + ", SRT.PSTCO, 0, 0, AVG(MEDVAL) FROM " + "    (SELECT " + DxPrField + ", PSTCO, " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + ", PSTCO ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY " + DxPrField + ", PSTCO) AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY " + DxPrField + ", PSTCO";

                        int lastMedAge = this.ageAgg.Length - 1;
                        for (int k = 0; k <= lastMedAge; k++)
                        {
                            // The age bucket filter and CATVAL expression match the county count
                            // rows, so each median lines up with its UT_CNTY row.
                            this.SQLStatements[this.nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT." + DxPrField + ", SRT.PSTCO, 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " + "    (SELECT " + DxPrField + ", PSTCO, 1000000 + " + this.ageAgg[k] + " AS CATVAL, " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + ", PSTCO, 1000000 + " + this.ageAgg[k] + " ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY " + DxPrField + ", PSTCO, 1000000 + " + this.ageAgg[k] + ") AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (" + this.ageAggWhere[k] + ") AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY " + DxPrField + ", PSTCO, CATVAL";

                        }
                        // sex
                        this.SQLStatements[this.nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT." + DxPrField + ", SRT.PSTCO, 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " + "    (SELECT " + DxPrField + ", PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + ", PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY " + DxPrField + ", PSTCO, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY " + DxPrField + ", PSTCO, CATVAL";
                        // race-ethinicty
                        this.SQLStatements[this.nSQLStatements++] = "INSERT INTO UT_CNTY" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT." + DxPrField + ", SRT.PSTCO, 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " + "    (SELECT " + DxPrField + ", PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + ", PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY " + DxPrField + ", PSTCO, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY " + DxPrField + ", PSTCO, CATVAL";

                        // Rows are matched on field value, STCO and CATVAL. County rows without a
                        // median stay NULL.
                        this.SQLStatements[this.nSQLStatements++] = "UPDATE UT_CNTY" + DxPrTable + " SET " + this.medFields[j] + "=(SELECT " + this.medFields[j] + " FROM UT_CNTY" + DxPrTable + "_" + this.medFields[j] + " WHERE UT_CNTY" + DxPrTable + "." + DxPrField + "=UT_CNTY" + DxPrTable + "_" + this.medFields[j] + "." + DxPrField + " AND UT_CNTY" + DxPrTable + ".STCO=UT_CNTY" + DxPrTable + "_" + this.medFields[j] + ".STCO AND UT_CNTY" + DxPrTable + ".CATVAL=UT_CNTY" + DxPrTable + "_" + this.medFields[j] + ".CATVAL)";

                        this.SQLStatements[this.nSQLStatements++] = "DROP TABLE UT_CNTY" + DxPrTable + "_" + this.medFields[j];

                    }

                }
                if (this.hasTable("UT_INSTATE" + DxPrTable))
                {
                    this.SQLStatements[this.nSQLStatements++] = "DROP TABLE UT_INSTATE" + DxPrTable;

                }
                this.SQLStatements[this.nSQLStatements++] = "CREATE TABLE UT_INSTATE" + DxPrTable + " (" + DxPrField + " int NOT NULL, " + this.catDef + ", POP float, POP_2000 float, NALL_ADJ float, N_ADJ float, " + this.outcomeDefHospNoAll + ")";

                // Rows with STCO of 99999 or more are left out of the in-state sums: STCO 12345 is
                // summed, STCO 99999 is not. POP, POP_2000, NALL_ADJ and N_ADJ are inserted as
                // NULL, and only POP is filled next.
                this.SQLStatements[this.nSQLStatements++] = "INSERT INTO UT_INSTATE" + DxPrTable + " SELECT " + DxPrField + ", CATVAR, CATVAL, NULL, NULL, NULL, NULL, " + this.statagg + " FROM UT_CNTY" + DxPrTable + " WHERE STCO < 99999 GROUP BY " + DxPrField + ", CATVAR, CATVAL";

                // POP is copied from the state table UT_{table}, matched on field value, CATVAR
                // and CATVAL, so that table must exist when this runs. Rows with no match keep
                // NULL, and the other three columns stay NULL.
                this.SQLStatements[this.nSQLStatements++] = "UPDATE UT_INSTATE" + DxPrTable + " SET POP=(SELECT POP FROM UT_" + DxPrTable + " WHERE UT_" + DxPrTable + "." + DxPrField + "=UT_INSTATE" + DxPrTable + "." + DxPrField + " AND UT_" + DxPrTable + ".CATVAR=UT_INSTATE" + DxPrTable + ".CATVAR AND UT_" + DxPrTable + ".CATVAL=UT_INSTATE" + DxPrTable + ".CATVAL)";

                if (this.calculateMedians)
                {
                    var lastStateMed = this.medFields.Length - 1;
                    for (int j = 0; j <= lastStateMed; j++)
                    {
                        if (hasTable("UT_INSTATE" + DxPrTable + "_" + this.medFields[j]))
                        {
                            this.SQLStatements[this.nSQLStatements++] = "DROP TABLE UT_INSTATE" + DxPrTable + "_" + this.medFields[j];

                        }
                        this.SQLStatements[this.nSQLStatements++] = "CREATE TABLE UT_INSTATE" + DxPrTable + "_" + this.medFields[j] + " (" + DxPrField + " smallint NOT NULL," + this.catDef + ", " + this.medFields[j] + " float)";


                        // In-state medians apply the same PSTCO < 99999 filter to the discharge
                        // rows, so they cover the same counties as the in-state sums.
                        this.SQLStatements[this.nSQLStatements++] = "INSERT INTO UT_INSTATE" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT." + DxPrField + ", 0, 0, AVG(MEDVAL) FROM " + "    (SELECT " + DxPrField + ", " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + " ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY " + DxPrField + ") AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (PSTCO < 99999) AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY " + DxPrField;
                        int lastMedAge = this.ageAgg.Length - 1;
                        for (int k = 0; k <= lastMedAge; k++)
                        {
                            // Each age bucket is ranked separately, with ageAggWhere[k] and the
                            // county filter both applied.
                            this.SQLStatements[this.nSQLStatements++] = "INSERT INTO UT_INSTATE" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT." + DxPrField + ", 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " + "    (SELECT " + DxPrField + ", 1000000 + " + this.ageAgg[k] + " AS CATVAL, " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + ", 1000000 + " + this.ageAgg[k] + " ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY " + DxPrField + ", 1000000 + " + this.ageAgg[k] + ") AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (PSTCO < 99999) AND (" + this.ageAggWhere[k] + ") AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY " + DxPrField + ", CATVAL";

                        }
                        // sex
                        this.SQLStatements[this.nSQLStatements++] = "INSERT INTO UT_INSTATE" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT." + DxPrField + ", 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " + "    (SELECT " + DxPrField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY " + DxPrField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (PSTCO < 99999) AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY " + DxPrField + ", CATVAL";

                        // race and ethnicity
                        this.SQLStatements[this.nSQLStatements++] = "INSERT INTO UT_INSTATE" + DxPrTable + "_" + this.medFields[j] + " SELECT SRT." + DxPrField + ", 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " + "    (SELECT " + DxPrField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + this.medValues[j] + " AS MEDVAL" + "       ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + this.medValues[j] + ") AS row_num" + "       ,COUNT(*) OVER (PARTITION BY " + DxPrField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count" + "       FROM " + altDBSchema + "UT_DISCH as discharge_main" + "       WHERE (" + DxPrField + " IS NOT NULL) AND (PSTCO < 99999) AND (" + this.medValues[j] + " IS NOT NULL)) AS SRT" + " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1" + " GROUP BY " + DxPrField + ", CATVAL";

                        // Rows are matched on field value and CATVAL; in-state rows with no median
                        // stay NULL.
                        this.SQLStatements[this.nSQLStatements++] = "UPDATE UT_INSTATE" + DxPrTable + " SET " + this.medFields[j] + "=(SELECT " + this.medFields[j] + " FROM UT_INSTATE" + DxPrTable + "_" + this.medFields[j] + " WHERE UT_INSTATE" + DxPrTable + "." + DxPrField + "=UT_INSTATE" + DxPrTable + "_" + this.medFields[j] + "." + DxPrField + " AND UT_INSTATE" + DxPrTable + ".CATVAL=UT_INSTATE" + DxPrTable + "_" + this.medFields[j] + ".CATVAL)";

                        this.SQLStatements[this.nSQLStatements++] = "DROP TABLE UT_INSTATE" + DxPrTable + "_" + this.medFields[j];

                    }

                }
                // The county staging table is dropped without a check, because it was created
                // earlier in this same list.
                this.SQLStatements[this.nSQLStatements++] = "DROP TABLE UT_CNTY" + DxPrTable + "X";
                // Without keepHospitalCountyTables, the hospital-county table is dropped once the
                // county and in-state tables have been filled from it.
                if (!this.keepHospitalCountyTables)
                {
                    this.SQLStatements[this.nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSPCNTY" + DxPrTable;

                }
            }
            catch (Exception exception)
            {
                // The exception is not rethrown. Statements queued before the failure stay in
                // SQLStatements, and lastErrorMessage keeps the full exception text for the caller
                // to check.
                Logger.ShowError("An error occurred generating SQL statements by " + DxPrField + " by county", exception);
                this.lastErrorMessage = exception.ToString();
            }
        }
    }
}
