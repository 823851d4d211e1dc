/*
 * Queues the SQL that builds the all-discharges cube from UT_DISCH in SQLStatements: per-hospital
 * rows in UT_HOSP, optional per-region rows in UT_HREG, and dataset-wide rows in UT_ALLDXPR. Every
 * table is keyed by CATVAR (0 overall, 1 age group, 2 sex, 3 payer, 4 race) and by CATVAL, which
 * adds a millions prefix for its category. Medians are computed in scratch tables, copied in with
 * an UPDATE, and the scratch tables are then dropped. The statements must therefore run in the
 * order queued: the region and dataset steps read UT_HOSP, and UT_ALLDXPRX feeds UT_ALLDXPR before
 * it is dropped last.
 */
using System;
using static QUALANIX.global;

namespace Util
{
    public partial class CubeBuilder
    {
        /// <summary>
        /// generate SQL statements for computing cube of all discharges
        /// </summary>
        private void genSQLAllDxPr()
        {
            int ageIndex;
            int medIndex;
            int medAgeIndex;
            int regionMedIndex;
            int allMedIndex;
            int allAgeIndex;

            // hasTable is checked now, while statements are only being queued, so a DROP is added
            // only for tables that exist at generation time and not at execution time.
            try
            {
                // nSQLStatements is the next free slot in SQLStatements; each statement is stored
                // there and the counter then moves on by one.
                if (hasTable("UT_HOSP")) { SQLStatements[nSQLStatements++] = "DROP TABLE UT_HOSP"; }
                SQLStatements[nSQLStatements++] = "CREATE TABLE UT_HOSP ("
                                                + hospidDef + ","
                                                + catDef + ","
                                                + outcomeDefNoHospNoAll + ")";
                // The overall row for each hospital has CATVAR 0 and CATVAL 0 and carries the
                // statistics from statcalc, grouped on HOSPID alone.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP SELECT discharge_main.HOSPID, 0, 0, "
                                                + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main GROUP BY discharge_main.HOSPID";
                // ageAgg and ageAggWhere are read with the same index, so they must have matching
                // entries; each pair yields one insert.
                for (ageIndex = 0; ageIndex < ageAgg.Length; ageIndex++)
                {
                    // ageAggWhere[i] limits the rows, and CATVAL is 1000000 plus the ageAgg[i]
                    // expression. The same expression appears in GROUP BY, so each distinct age
                    // value forms its own row per hospital.
                    SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP SELECT discharge_main.HOSPID, 1, 1000000 + "
                                                     + ageAgg[ageIndex]
                                                     + ", "
                                                     + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE ("
                                                     + ageAggWhere[ageIndex]
                                                     + ") GROUP BY discharge_main.HOSPID, 1000000 + " + ageAgg[ageIndex];
                }
                // Sex, payer and race use the prefixes 2000000, 3000000 and 4000000. A code of 0
                // is replaced by 999999, so SEX 0 becomes 2999999 while SEX 1 becomes 2000001.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP SELECT discharge_main.HOSPID, 2, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END, "
                                                + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main GROUP BY discharge_main.HOSPID, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END";
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP SELECT discharge_main.HOSPID, 3, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END, "
                                                + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main GROUP BY discharge_main.HOSPID, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END";
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP SELECT discharge_main.HOSPID, 4, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END, "
                                                + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main GROUP BY discharge_main.HOSPID, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END";

                // Each median field gets its own scratch table with UT_HOSP's key columns. The
                // table is filled with the same five category splits, copied back by a correlated
                // UPDATE and then dropped.
                if (calculateMedians)
                {
                    for (medIndex = 0; medIndex < medFields.Length; medIndex++)
                    {
                        if (hasTable("UT_HOSP_" + medFields[medIndex])) { SQLStatements[nSQLStatements++] = ("DROP TABLE UT_HOSP_" + medFields[medIndex]); }
                        // The next statement picks the median. Rows are numbered by value within
                        // each partition with NULLs excluded, and the rows at (n+1)/2 and n/2+1
                        // (integer division) are averaged. With n=5 both positions give row 3;
                        // with n=4 they give rows 2 and 3, whose mean is the median.
                        SQLStatements[nSQLStatements++] = ("CREATE TABLE UT_HOSP_" + medFields[medIndex] + " ("
                                                        + hospidDef + ","
                                                        + catDef + ", "
                                                        + medFields[medIndex] + " float)");

                        // medians by facility for HOSPID discharges
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP_" + medFields[medIndex] + " SELECT SRT.HOSPID, 0, 0, AVG(MEDVAL) FROM "+
                                                        "(SELECT discharge_main.HOSPID, " + medValues[medIndex] + " AS MEDVAL "+
                                                        ",ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID ORDER BY " + medValues[medIndex] + ") AS row_num "+
                                                        ",COUNT(*) OVER (PARTITION BY discharge_main.HOSPID) AS row_count "+
                                                        "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE "
                                                        + medValues[medIndex] + " IS NOT NULL) AS SRT "+
                                                        "WHERE row_num = (row_count + 1) / 2 OR " +
                                                        "row_num = (row_count / 2) + 1 " +
                                                        "GROUP BY HOSPID";

                        // Age medians partition by hospital and by the age CATVAL and filter with
                        // the matching ageAggWhere clause, so each age grouping gets its own
                        // median per hospital.
                        for (medAgeIndex = 0; medAgeIndex < ageAgg.Length; medAgeIndex++)
                        {
                            // medians by facility for age_groups:HOSPID discharges
                            SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP_" + medFields[medIndex] + " SELECT SRT.HOSPID, 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM "+
                                                            "(SELECT discharge_main.HOSPID, 1000000 + " + ageAgg[medAgeIndex] + " AS CATVAL, " + medValues[medIndex] + " AS MEDVAL "+
                                                            ",ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, 1000000 + "+ageAgg[medAgeIndex]+" ORDER BY "+medValues[medIndex]+") AS row_num "+
                                                            ",COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, 1000000 + "+ageAgg[medAgeIndex]+") AS row_count "+
                                                            "FROM " + altDBSchema + "UT_DISCH as discharge_main "+
                                                            "WHERE (" + ageAggWhere[medAgeIndex] + ") AND (" + medValues[medIndex] + " IS NOT NULL)) AS SRT "+
                                                            "WHERE row_num = (row_count + 1) / 2 OR " +
                                                            "row_num = (row_count / 2) + 1 " +
                                                            "GROUP BY HOSPID, CATVAL";
                        }
                        // medians by facility for sex:HOSPID discharges
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP_" + medFields[medIndex] + " SELECT SRT.HOSPID, 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM "+
                                                        "(SELECT discharge_main.HOSPID, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, "+medValues[medIndex]+" AS MEDVAL "+
                                                        ",ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY "+medValues[medIndex]+") AS row_num "+
                                                        ",COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count "+
                                                        "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[medIndex] + " IS NOT NULL) AS SRT "+
                                                        "WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
                                                        "GROUP BY HOSPID, CATVAL";
                        // medians by facility for payer:HOSPID discharges
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP_" + medFields[medIndex] + " SELECT SRT.HOSPID, 3 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM "+
                                                        "(SELECT discharge_main.HOSPID, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END AS CATVAL, "+medValues[medIndex]+" AS MEDVAL "+
                                                        ",ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END ORDER BY "+medValues[medIndex]+") AS row_num "+
                                                        ",COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END) AS row_count "+
                                                        "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[medIndex] + " IS NOT NULL) AS SRT "+
                                                        "WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
                                                        "GROUP BY HOSPID, CATVAL";
                        // medians by facility for race:HOSPID discharges
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP_" + medFields[medIndex] + " SELECT SRT.HOSPID, 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM "+
                                                        "(SELECT discharge_main.HOSPID, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, "+medValues[medIndex]+" AS MEDVAL "+
                                                        ",ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY "+medValues[medIndex]+") AS row_num "+
                                                        ",COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count "+
                                                        "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[medIndex] + " IS NOT NULL) AS SRT "+
                                                        "WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
                                                        "GROUP BY HOSPID, CATVAL";

                        // update file with medians
                        SQLStatements[nSQLStatements++] = "UPDATE UT_HOSP SET " + medFields[medIndex] + "=(SELECT " + medFields[medIndex] + " FROM UT_HOSP_" + medFields[medIndex] + " WHERE UT_HOSP.HOSPID=UT_HOSP_" + medFields[medIndex] + ".HOSPID AND UT_HOSP.CATVAL=UT_HOSP_" + medFields[medIndex] + ".CATVAL)";
                        // The UPDATE before this matches on HOSPID and CATVAL. A UT_HOSP row with
                        // no scratch row, for example a category where every value is NULL, gets
                        // NULL for that field. The scratch table is removed once its values are
                        // copied.
                        SQLStatements[nSQLStatements++] = ("DROP TABLE UT_HOSP_" + medFields[medIndex]);
                    }
                }

                // UT_HREG is dropped whenever it exists, even when calculateUtilization is off and
                // no new table is created.
                if (hasTable("UT_HREG")) { SQLStatements[nSQLStatements++] = "DROP TABLE UT_HREG"; }
                if (calculateUtilization)
                {
                    // Region rows come only from each hospital's overall row (CATVAR 0), which is
                    // joined to discharge_hospital for REGION_ID and rolled up with statagg.
                    // Because the join is LEFT, hospitals without a match fall into a group with a
                    // NULL REGION_ID.
                    SQLStatements[nSQLStatements++] = "CREATE TABLE UT_HREG (REGION_ID int, "
                                                   + catDef + ","
                                                   + outcomeDefHospNoAll + ")";
                    // whole dataset
                    SQLStatements[nSQLStatements++] = "INSERT INTO UT_HREG SELECT REGION_ID, 0, 0, " + statagg + " FROM UT_HOSP LEFT JOIN discharge_hospital ON UT_HOSP.hospid=discharge_hospital.hospid WHERE CATVAR=0 AND CATVAL=0 GROUP BY REGION_ID";
                    // median values
                    if (calculateMedians)
                    {
                        // Region medians are taken directly from the discharge rows, partitioned
                        // by REGION_ID in UT_DISCH, rather than derived from hospital medians.
                        // They exist only for the overall row (CATVAR 0, CATVAL 0).
                        for (regionMedIndex = 0; regionMedIndex < medFields.Length; regionMedIndex++)
                        {
                            // The per-field scratch table follows the same drop, create, fill,
                            // update and drop cycle as the hospital medians.
                            if (hasTable("UT_HREG_" + medFields[regionMedIndex])) { SQLStatements[nSQLStatements++] = "DROP TABLE UT_HREG_" + medFields[regionMedIndex]; }
                            SQLStatements[nSQLStatements++] = "CREATE TABLE UT_HREG_" + medFields[regionMedIndex] + " (REGION_ID int,"
                                                            + catDef + ", "
                                                            + medFields[regionMedIndex] + " float)";
                            // median by midpoint of regions whole dataset
                            SQLStatements[nSQLStatements++] = "INSERT INTO UT_HREG_" + medFields[regionMedIndex] + " SELECT SRT.REGION_ID, 0, 0, AVG(MEDVAL) FROM "+
                                                            "(SELECT discharge_main.REGION_ID, " + medValues[regionMedIndex] + " AS MEDVAL "+
                                                            ",ROW_NUMBER() OVER (PARTITION BY discharge_main.REGION_ID ORDER BY " + medValues[regionMedIndex] + ") AS row_num "+
                                                            ",COUNT(*) OVER (PARTITION BY discharge_main.REGION_ID) AS row_count "+
                                                            "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[regionMedIndex] + " IS NOT NULL) AS SRT "+
                                                            "WHERE row_num = (row_count + 1) / 2 OR " +
                                                            "row_num = (row_count / 2) + 1 " +
                                                            "GROUP BY REGION_ID";
                            // Values are copied back by REGION_ID and CATVAL. Since the scratch
                            // table holds only CATVAL 0, those are the only UT_HREG rows that
                            // receive a value.
                            SQLStatements[nSQLStatements++] = "UPDATE UT_HREG SET " + medFields[regionMedIndex] + "=(SELECT " + medFields[regionMedIndex] + " FROM UT_HREG_" + medFields[regionMedIndex] + " WHERE UT_HREG.REGION_ID=UT_HREG_" + medFields[regionMedIndex] + ".REGION_ID AND UT_HREG.CATVAL=UT_HREG_" + medFields[regionMedIndex] + ".CATVAL)";
                            SQLStatements[nSQLStatements++] = "DROP TABLE UT_HREG_" + medFields[regionMedIndex];
                        }
                    }
                }

                // UT_ALLDXPRX is an intermediate roll-up of UT_HOSP across all hospitals for each
                // CATVAR and CATVAL. It exists only to feed UT_ALLDXPR and is dropped at the end.
                if (hasTable("UT_ALLDXPRX")) { SQLStatements[nSQLStatements++] = "DROP TABLE UT_ALLDXPRX"; }
                SQLStatements[nSQLStatements++] = "CREATE TABLE UT_ALLDXPRX ("
                                                + catDef + ","
                                                + outcomeDefHospNoAll + ")";
                // statagg combines the per-hospital rows of each category into one row per CATVAR
                // and CATVAL pair.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_ALLDXPRX SELECT CATVAR, CATVAL, " + statagg + " FROM UT_HOSP GROUP BY CATVAR, CATVAL";
    
                if (hasTable("UT_ALLDXPR")) { SQLStatements[nSQLStatements++] = "DROP TABLE UT_ALLDXPR"; }
                // Adds POP, POP_2000 and N_ADJ columns ahead of the outcome columns.
                SQLStatements[nSQLStatements++] = "CREATE TABLE UT_ALLDXPR ("
                                                + catDef + ", POP float, POP_2000 float, N_ADJ float, "
                                                + outcomeDefHospNoAll + ")";
                // POP comes from UT_POPSTATECAT, matched on CATVAL, and is 0 where no population
                // row exists. POP_2000 and N_ADJ both start at 0.
                SQLStatements[nSQLStatements++] = "INSERT INTO UT_ALLDXPR SELECT CATVAR, UT_ALLDXPRX.CATVAL, CASE WHEN POP IS NULL THEN 0 ELSE POP END, 0, 0, " + statlisthosp + " FROM UT_ALLDXPRX LEFT JOIN UT_POPSTATECAT ON UT_ALLDXPRX.CATVAL=UT_POPSTATECAT.CATVAL";
    
                // medians for discharge dataset as a whole are different than for each hospital as a whole
                // medians for each hospital are calucluated over all age, gender, race, etc in that hospital
                // whereas medians for the discharge dataset are calculated over all age, gender, race in all hospitals
                if (calculateMedians)
                {
                    // Dataset medians use the same middle-row method over all discharges at once,
                    // so they are not an aggregate of the hospital medians computed above.
                    for (allMedIndex = 0; allMedIndex < medFields.Length; allMedIndex++)
                    {
                        // wipe out the existing table
                        if (hasTable("UT_ALLDXPR_" + medFields[allMedIndex])) { SQLStatements[nSQLStatements++] = "DROP TABLE UT_ALLDXPR_" + medFields[allMedIndex]; }
                        // recreate it
                        SQLStatements[nSQLStatements++] = "CREATE TABLE UT_ALLDXPR_" + medFields[allMedIndex] + " ("
                                                        + catDef + ", "
                                                        + medFields[allMedIndex] + " float)";
                        // whole dataset
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_ALLDXPR_" + medFields[allMedIndex] + " SELECT 0, 0, AVG(MEDVAL) FROM "
                                                        + "(SELECT " + medValues[allMedIndex] + " AS MEDVAL "
                                                        + ",ROW_NUMBER() OVER (ORDER BY " + medValues[allMedIndex] +") AS row_num "
                                                        + ",COUNT(*) OVER () AS row_count "
                                                        + "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[allMedIndex] + " IS NOT NULL) AS SRT "
                                                        + "WHERE row_num = (row_count + 1) / 2 OR " +
                                                        "row_num = (row_count / 2) + 1";

                        // One insert per age grouping, partitioned only by the age CATVAL across
                        // all hospitals.
                        for (allAgeIndex = 0; allAgeIndex < ageAgg.Length; allAgeIndex++)    // age 
                        {
                            SQLStatements[nSQLStatements++] = "INSERT INTO UT_ALLDXPR_" + medFields[allMedIndex] + " SELECT 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM "+
                                                            "(SELECT 1000000 + " + ageAgg[allAgeIndex] + " AS CATVAL, " + medValues[allMedIndex] + " AS MEDVAL "+
                                                            ",ROW_NUMBER() OVER (PARTITION BY 1000000 + "+ageAgg[allAgeIndex]+" ORDER BY "+medValues[allMedIndex]+") AS row_num "+
                                                            ",COUNT(*) OVER (PARTITION BY 1000000 + "+ageAgg[allAgeIndex]+") AS row_count "+
                                                            "FROM " + altDBSchema + "UT_DISCH as discharge_main "+
                                                            "WHERE (" + ageAggWhere[allAgeIndex] + ") AND (" + medValues[allMedIndex] + " IS NOT NULL)) AS SRT "+
                                                            "WHERE row_num = (row_count + 1) / 2 OR " +
                                                            "row_num = (row_count / 2) + 1 " +
                                                            "GROUP BY CATVAL";
                        }
                        // The sex, payer and race splits reuse the CATVAL encoding from the
                        // UT_HOSP inserts, so the UPDATE below can match on it.
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_ALLDXPR_" + medFields[allMedIndex] + " SELECT 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM "+
                                                        "(SELECT 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, "+medValues[allMedIndex]+" AS MEDVAL "+
                                                        ",ROW_NUMBER() OVER (PARTITION BY 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY "+medValues[allMedIndex]+") AS row_num "+
                                                        ",COUNT(*) OVER (PARTITION BY 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count "+
                                                        "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[allMedIndex] + " IS NOT NULL) AS SRT "+
                                                        "WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
                                                        "GROUP BY CATVAL";
                        // Payer codes of 0 map to 3999999, mirroring the sex rule.
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_ALLDXPR_" + medFields[allMedIndex] + " SELECT 3 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM "+
                                                        "(SELECT 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END AS CATVAL, "+medValues[allMedIndex]+" AS MEDVAL "+
                                                        ",ROW_NUMBER() OVER (PARTITION BY 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END ORDER BY "+medValues[allMedIndex]+") AS row_num "+
                                                        ",COUNT(*) OVER (PARTITION BY 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END) AS row_count "+
                                                        "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[allMedIndex] + " IS NOT NULL) AS SRT "+
                                                        "WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
                                                        "GROUP BY CATVAL";
                        // Race codes of 0 map to 4999999, mirroring the sex rule.
                        SQLStatements[nSQLStatements++] = "INSERT INTO UT_ALLDXPR_" + medFields[allMedIndex] + " SELECT 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM "+
                                                        "(SELECT 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, "+medValues[allMedIndex]+" AS MEDVAL "+
                                                        ",ROW_NUMBER() OVER (PARTITION BY 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY "+medValues[allMedIndex]+") AS row_num "+
                                                        ",COUNT(*) OVER (PARTITION BY 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count "+
                                                        "FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " + medValues[allMedIndex] + " IS NOT NULL) AS SRT "+
                                                        "WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
                                                        "GROUP BY CATVAL";

                        // Matches on CATVAL alone because the millions prefix in CATVAL already
                        // keeps the categories apart. Rows with no scratch match receive NULL for
                        // this field.
                        SQLStatements[nSQLStatements++] = "UPDATE UT_ALLDXPR SET " + medFields[allMedIndex] + "=(SELECT " + medFields[allMedIndex] + " FROM UT_ALLDXPR_" + medFields[allMedIndex] + " WHERE UT_ALLDXPR.CATVAL=UT_ALLDXPR_" + medFields[allMedIndex] + ".CATVAL)";
                        // Each scratch table is dropped inside its own loop pass, so no per-field
                        // table is left behind once the loop ends.
                        SQLStatements[nSQLStatements++] = "DROP TABLE UT_ALLDXPR_" + medFields[allMedIndex];
                    }
                }

                // Final step: the intermediate roll-up is dropped after UT_ALLDXPR has been filled
                // from it.
                SQLStatements[nSQLStatements++] = "DROP TABLE UT_ALLDXPRX";
            }
            catch (Exception ex)
            {
                // On any exception the error is shown and its text is kept in lastErrorMessage.
                // Statements queued before the failure stay in SQLStatements, and nSQLStatements
                // keeps its advanced value.
                Logger.ShowError(String.Format("An error occurred generating SQL statements for all discharges"), ex);
                lastErrorMessage = ex.ToString();
                return;
            }
        }
    }
}
