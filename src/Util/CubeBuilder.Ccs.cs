/*
 * Builds, without executing them, the SQL statements for one set of outcome cubes for a given code
 * column and table suffix, appending each to the shared SQLStatements buffer through
 * nSQLStatements. Discharge rows in UT_DISCH are first summarized per hospital into a statistics
 * work table and a deduplicated-count work table, which are left-joined into the hospital cube
 * UT_HOSP<suffix>. Regional and state cubes are then aggregated from that hospital cube, median
 * columns are filled from window-ranked subqueries over raw discharge rows, and the work tables
 * are dropped last. The statements must run in the order appended, because later ones read tables
 * that earlier ones create.
 */
using System;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Data.OleDb;
using static QUALANIX.global;

namespace Util
{
  public partial class CubeBuilder
  {
    /// <summary>
    /// Appends the statements for one code column to SQLStatements and executes none of them.
    /// DxPrField names the cube's code column, and DxPrTable is the suffix shared by every table
    /// name, including the UT_DEDUP_&lt;suffix&gt; table it reads. ageAggWhere must hold at least
    /// as many entries as ageAgg, and medValues at least as many as medFields, because each pair is
    /// indexed together.
    /// </summary>
    private void genSQLOneCCS(string DxPrField, string DxPrTable)
    {

      // Any exception while building the strings, including one from hasTable, ends generation
      // early. Statements appended before the failure stay in the buffer, because the handler does
      // not remove them.
      try
      {
        // Loop counters, each used by one loop: i for age slices, j and k for hospital medians, m
        // for regional medians, and nz and r for state medians.
        int i, j, k, m, nz, r;
        // Drop the hospid-level cube tables if they already exist
        // Begin by generating the SQL commands to perform the operation
        if (hasTable(altDBSchema, "UT_HOSP" + DxPrTable + "X"))
          SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "X";
        // Create a small table as is a template for the actual cube tables
        SQLStatements[nSQLStatements++] = "CREATE TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "X (" +
          hospidDef + ", " + DxPrField + " smallint NOT NULL, " + catDef + ", " + outcomeDefNoHospNoAll + ")";

        // The existence checks reflect the database when the statements are generated, so a DROP
        // is emitted only for a table present at that moment. The CREATE that follows is always
        // emitted.
        if (hasTable(altDBSchema, "UT_HOSP" + DxPrTable + "A"))
          SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "A";
        // The count work table has the same key columns as the statistics table but a single NALL
        // column. It is filled from deduplicated rows so that it can drive the final join.
        SQLStatements[nSQLStatements++] = "CREATE TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "A (" +
          hospidDef + ", " + DxPrField + " smallint NOT NULL, " + catDef + ", NALL int)";

        // Create hospital cube
        if (hasTable("UT_HOSP" + DxPrTable))
          SQLStatements[nSQLStatements++] = "DROP TABLE UT_HOSP" + DxPrTable;

        // The hospital cube and its median scratch tables carry no schema prefix. The two work
        // tables are qualified with altDBSchema.
        SQLStatements[nSQLStatements++] = "CREATE TABLE UT_HOSP" + DxPrTable + " (" +
          hospidDef + ", " + DxPrField + " smallint NOT NULL, " + catDef + ", " + outcomeDefNoHospAll + ")";
        // Populate the temp table 
        SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable +
         "X SELECT discharge_main.HOSPID, " + DxPrField + "1, 0, 0, " + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " +
         DxPrField + "1 IS NOT NULL" + " GROUP BY discharge_main.HOSPID, " + DxPrField + "1";

        // Overall slice (CATVAR 0, CATVAL 0) of the count table. The inner join keeps only
        // discharge rows whose row_number appears in UT_DEDUP_<suffix>, and SUM(1) counts the
        // joined rows per hospital and code. The statistics table reads the column named DxPrField
        // + "1" and skips NULL codes. This insert instead groups on the unsuffixed DxPrField
        // column of the joined rows.
        SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable +
          "A SELECT discharge_main.HOSPID, " + DxPrField + ", 0, 0, SUM(1) as NALL FROM "
          + altDBSchema + "UT_DISCH as discharge_main INNER JOIN " + altDBSchema + "UT_DEDUP_" + DxPrTable + " ON " +
          "discharge_main.row_number=" + altDBSchema + "UT_DEDUP_" + DxPrTable +
          ".row_number GROUP BY discharge_main.HOSPID, " + DxPrField;

        // Each age group gets one statistics insert and one count insert. ageAgg[i] is SQL text
        // giving the group value, and ageAggWhere[i] is the filter limiting rows to that group.
        // CATVAR 1 slices store 1000000 plus the group value, so group 3 becomes CATVAL 1000003.
        for (i = 0; i < ageAgg.Length; ++i)
        {
          // The 1000000 + ageAgg[i] expression is repeated in GROUP BY, because the SELECT list
          // may only contain grouped or aggregated expressions.
          SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable +
           "X SELECT discharge_main.HOSPID, " + DxPrField + "1, 1, 1000000 + " + ageAgg[i] +
           ", " + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " +
           DxPrField + "1 IS NOT NULL AND (" + ageAggWhere[i] + ") GROUP BY discharge_main.HOSPID, " +
           DxPrField + "1, 1000000 + " + ageAgg[i];

          // The age filter applies after the dedup join, so only deduplicated rows in that age
          // group are counted.
          SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable +
            "A SELECT discharge_main.HOSPID, " + DxPrField + ", 1, 1000000 + " + ageAgg[i] +
            ", SUM(1) as NALL FROM "
            + altDBSchema + "UT_DISCH as discharge_main INNER JOIN " + altDBSchema + "UT_DEDUP_" + DxPrTable + " ON " +
            "discharge_main.row_number=" + altDBSchema + "UT_DEDUP_" + DxPrTable +
            ".row_number WHERE (" + ageAggWhere[i] + ") GROUP BY discharge_main.HOSPID, " + DxPrField + ", 1000000 + " + ageAgg[i];

        }

        // Populate the temp table - category variable 2 - SEX
        SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable +
         "X SELECT discharge_main.HOSPID, " + DxPrField + "1, 2, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END, " + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " +
         DxPrField + "1 IS NOT NULL GROUP BY discharge_main.HOSPID, " + DxPrField + "1, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END";

        // Sex slice (CATVAR 2) of the count table, encoded like the statistics rows above. CATVAL
        // is 2000000 plus SEX, with SEX 0 replaced by 999999, so SEX 1 gives 2000001 and SEX 0
        // gives 2999999. The same CASE is repeated in GROUP BY so that each code forms one group.
        SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable +
          "A SELECT discharge_main.HOSPID, " + DxPrField + ", 2, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END, SUM(1) as NALL FROM "
          + altDBSchema + "UT_DISCH as discharge_main INNER JOIN " + altDBSchema + "UT_DEDUP_" + DxPrTable + " ON " +
          "discharge_main.row_number=" + altDBSchema + "UT_DEDUP_" + DxPrTable +
          ".row_number GROUP BY discharge_main.HOSPID, " + DxPrField + ", 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END";

        // Populate the temp table - category variable 3 - PAYER
        SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable +
         "X SELECT discharge_main.HOSPID, " + DxPrField + "1, 3, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END, " + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " +
         DxPrField + "1 IS NOT NULL GROUP BY discharge_main.HOSPID, " + DxPrField + "1, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END";

        // Payer slice (CATVAR 3) uses the same encoding with a 3000000 base, so payer 0 becomes
        // 3999999.
        SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable +
          "A SELECT discharge_main.HOSPID, " + DxPrField + ", 3, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END, SUM(1) as NALL FROM "
          + altDBSchema + "UT_DISCH as discharge_main INNER JOIN " + altDBSchema + "UT_DEDUP_" + DxPrTable + " ON " +
          "discharge_main.row_number=" + altDBSchema + "UT_DEDUP_" + DxPrTable +
          ".row_number GROUP BY discharge_main.HOSPID, " + DxPrField + ", 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END";

        // Populate the temp table - category variable 4 - RACE
        SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable +
         "X SELECT discharge_main.HOSPID, " + DxPrField + "1, 4, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END, " + statcalc + " FROM " + altDBSchema + "UT_DISCH as discharge_main WHERE " +
         DxPrField + "1 IS NOT NULL GROUP BY discharge_main.HOSPID, " + DxPrField + "1, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END";

        // Race slice (CATVAR 4) uses a 4000000 base, and race 0 becomes 4999999. With slices 0 to
        // 4 written, the count table now holds every key the final cube will have.
        SQLStatements[nSQLStatements++] = "INSERT INTO " + altDBSchema + "UT_HOSP" + DxPrTable +
          "A SELECT discharge_main.HOSPID, " + DxPrField + ", 4, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END, SUM(1) as NALL FROM "
          + altDBSchema + "UT_DISCH as discharge_main INNER JOIN " + altDBSchema + "UT_DEDUP_" + DxPrTable + " ON " +
          "discharge_main.row_number=" + altDBSchema + "UT_DEDUP_" + DxPrTable +
          ".row_number GROUP BY discharge_main.HOSPID, " + DxPrField + ", 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END";

        // Join the temp tables into the final cube table
        SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + " SELECT " +
          altDBSchema + "UT_HOSP" + DxPrTable + "A.HOSPID, " + altDBSchema + "UT_HOSP" + DxPrTable + "A." + DxPrField + ", "
          + altDBSchema + "UT_HOSP" + DxPrTable + "A.CATVAR, " + altDBSchema + "UT_HOSP" + DxPrTable + "A.CATVAL, " +
          statlistall + " FROM " + altDBSchema + "UT_HOSP" + DxPrTable + "A LEFT JOIN " +
          altDBSchema + "UT_HOSP" + DxPrTable + "X ON " + altDBSchema + "UT_HOSP" + DxPrTable +
          "A.HOSPID=" + altDBSchema + "UT_HOSP" + DxPrTable + "X.HOSPID AND " + altDBSchema +
          "UT_HOSP" + DxPrTable + "A." + DxPrField + "=" + altDBSchema + "UT_HOSP" + DxPrTable + "X." + DxPrField + " AND "
          + altDBSchema + "UT_HOSP" + DxPrTable + "A.CATVAR=" + altDBSchema + "UT_HOSP" + DxPrTable +
          "X.CATVAR AND " + altDBSchema + "UT_HOSP" + DxPrTable + "A.CATVAL=" + altDBSchema + "UT_HOSP" + DxPrTable
          + "X.CATVAL";

        // The index is created after the cube is filled, so it is built once over the loaded rows.
        // The median UPDATEs below look cube rows up by code among other keys.
        SQLStatements[nSQLStatements++] = "CREATE INDEX UT_HOSP" + DxPrTable + "_IDX ON UT_HOSP" + DxPrTable + " (" + DxPrField + ")";

        // Add median statistics
        if (calculateMedians) // If medians are requested
          for (j = 0; j < medFields.Length; ++j)
          {
            // Each median field must already be a column of UT_HOSP<suffix>, because the UPDATE
            // below sets it. Each field gets its own scratch table, which is dropped again after
            // its values are copied in.
            if (hasTable("UT_HOSP" + DxPrTable + "_" + medFields[j]))
              SQLStatements[nSQLStatements++] = "DROP TABLE UT_HOSP" + DxPrTable + "_" + medFields[j];

            // The scratch table is keyed like the cube and has one float column named after the
            // median field.
            SQLStatements[nSQLStatements++] = "CREATE TABLE UT_HOSP" + DxPrTable + "_" + medFields[j] + " (" +
              hospidDef + ", " + DxPrField + " smallint NOT NULL," + catDef + ", " + medFields[j] + " float)";

            // Overall median per hospital and code. The inner query numbers the non-NULL values in
            // order within each partition and counts them. The outer filter keeps the middle row
            // or rows using integer division, and AVG combines them. With 5 values, (5+1)/2 = 3
            // and 5/2+1 = 3, so only row 3 is kept. With 4 values, 5/2 = 2 and 4/2+1 = 3, so rows
            // 2 and 3 are averaged. A single value keeps row 1.
            SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + "_" + medFields[j] +
              " SELECT SRT.HOSPID, SRT." + DxPrField + "1, 0, 0, AVG(MEDVAL) FROM " +
              " (SELECT discharge_main.HOSPID, " + DxPrField + "1, " + medValues[j] + " AS MEDVAL " +
              " ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1 ORDER BY " + medValues[j] + ") AS row_num " +
              " ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1) AS row_count " +
              " FROM " + altDBSchema + "UT_DISCH as discharge_main " +
              " WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[j] + " IS NOT NULL)) AS SRT " +
              " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
              "GROUP BY HOSPID, " + DxPrField + "1";

            // Age-slice medians partition by the same 1000000 + ageAgg[k] code the cube uses. They
            // apply ageAggWhere[k] inside the subquery, so values are ranked only among rows in
            // that age group.
            for (k = 0; k < ageAgg.Length; ++k)
            {
              SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + "_" + medFields[j] +
                " SELECT SRT.HOSPID, SRT." + DxPrField + "1, 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
                " (SELECT discharge_main.HOSPID, " + DxPrField + "1, 1000000 + " + ageAgg[k] + " AS CATVAL, " + medValues[j] + " AS MEDVAL " +
                " ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, 1000000 + " + ageAgg[k] + " ORDER BY " + medValues[j] + ") AS row_num " +
                " ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, 1000000 + " + ageAgg[k] + ") AS row_count " +
                " FROM " + altDBSchema + "UT_DISCH as discharge_main " +
                " WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + ageAggWhere[k] + ") AND (" + medValues[j] + " IS NOT NULL)) AS SRT " +
                " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
                "GROUP BY HOSPID, " + DxPrField + "1, CATVAL";
            }

            // The sex, payer and race medians repeat the pattern with the cube's CATVAL encoding,
            // so their keys match the cube rows they update.
            SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + "_" + medFields[j] +
              " SELECT SRT.HOSPID, SRT." + DxPrField + "1, 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
              " (SELECT discharge_main.HOSPID, " + DxPrField + "1, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + medValues[j] + " AS MEDVAL " +
              " ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + medValues[j] + ") AS row_num " +
              " ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count " +
              " FROM " + altDBSchema + "UT_DISCH as discharge_main " +
              " WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[j] + " IS NOT NULL)) AS SRT " +
              " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
              "GROUP BY HOSPID, " + DxPrField + "1, CATVAL";

            SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + "_" + medFields[j] +
              " SELECT SRT.HOSPID, SRT." + DxPrField + "1, 3 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
              " (SELECT discharge_main.HOSPID, " + DxPrField + "1, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END AS CATVAL, " + medValues[j] + " AS MEDVAL " +
              " ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END ORDER BY " + medValues[j] + ") AS row_num " +
              " ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END) AS row_count " +
              " FROM " + altDBSchema + "UT_DISCH as discharge_main " +
              " WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[j] + " IS NOT NULL)) AS SRT " +
              " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
              "GROUP BY HOSPID, " + DxPrField + "1, CATVAL";

            SQLStatements[nSQLStatements++] = "INSERT INTO UT_HOSP" + DxPrTable + "_" + medFields[j] +
              " SELECT SRT.HOSPID, SRT." + DxPrField + "1, 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
              " (SELECT discharge_main.HOSPID, " + DxPrField + "1, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + medValues[j] + " AS MEDVAL " +
              " ,ROW_NUMBER() OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + medValues[j] + ") AS row_num " +
              " ,COUNT(*) OVER (PARTITION BY discharge_main.HOSPID, " + DxPrField + "1, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count " +
              " FROM " + altDBSchema + "UT_DISCH as discharge_main " +
              " WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[j] + " IS NOT NULL)) AS SRT " +
              " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
              "GROUP BY HOSPID, " + DxPrField + "1, CATVAL";

            // A correlated subquery copies each median into the cube, matching on hospital, code
            // and CATVAL. CATVAR is not compared. The millions base keeps CATVAL values of
            // different slices apart as long as category values stay below 1000000. Cube rows with
            // no matching scratch row, such as groups whose values are all NULL, get NULL.
            SQLStatements[nSQLStatements++] = "UPDATE UT_HOSP" + DxPrTable + " SET " + medFields[j] +
              "=(SELECT " + medFields[j] + " FROM UT_HOSP" + DxPrTable + "_" + medFields[j] + " WHERE UT_HOSP" + DxPrTable +
              ".HOSPID=UT_HOSP" + DxPrTable + "_" + medFields[j] + ".HOSPID AND UT_HOSP" + DxPrTable + "." + DxPrField +
              "=UT_HOSP" + DxPrTable + "_" + medFields[j] + "." + DxPrField + " AND UT_HOSP" + DxPrTable +
              ".CATVAL=UT_HOSP" + DxPrTable + "_" + medFields[j] + ".CATVAL)";

            // Drop the temporary table
            SQLStatements[nSQLStatements++] = "DROP TABLE UT_HOSP" + DxPrTable + "_" + medFields[j];
          }

        // Drop the regional cube tables if they already exist
        if (hasTable("UT_HREG" + DxPrTable))
          SQLStatements[nSQLStatements++] = "DROP TABLE UT_HREG" + DxPrTable;
        // The regional cube is dropped above whether or not utilization is requested. So with
        // calculateUtilization off, no UT_HREG<suffix> remains after these statements run.
        if (calculateUtilization) // If utilization is requested
        {
          SQLStatements[nSQLStatements++] = "CREATE TABLE UT_HREG" + DxPrTable +
            " (REGION_ID int, " + DxPrField + " smallint NOT NULL, " + catDef + ", " + outcomeDefHospAll + ")";

          // Only the overall slice (CATVAR 0, CATVAL 0) of the hospital cube is aggregated, with
          // stataggall combining hospital rows per region and code. REGION_ID is read through a
          // LEFT JOIN to discharge_hospital on hospid, so hospital rows without a match there are
          // kept rather than dropped. This insert must follow the hospital cube insert.
          SQLStatements[nSQLStatements++] = "INSERT INTO UT_HREG" + DxPrTable + " SELECT REGION_ID, " +
            DxPrField + ", 0, 0, " + stataggall + " FROM UT_HOSP" + DxPrTable + " LEFT JOIN discharge_hospital ON UT_HOSP" + DxPrTable +
            ".hospid=discharge_hospital.hospid WHERE CATVAR=0 AND CATVAL=0 GROUP BY REGION_ID," + DxPrField + "";

          // Regional medians rank raw UT_DISCH rows by REGION_ID rather than reading the hospital
          // cube, because a median cannot be rebuilt from per-hospital medians. Only the overall
          // slice is computed, which matches the rows of the region cube.
          if (calculateMedians) // If medians are requested
            for (m = 0; m < medFields.Length; ++m)
            {
              if (hasTable("UT_HREG" + DxPrTable + "_" + medFields[m]))
                SQLStatements[nSQLStatements++] = "DROP TABLE UT_HREG" + DxPrTable + "_" + medFields[m];

              SQLStatements[nSQLStatements++] = "CREATE TABLE UT_HREG" + DxPrTable + "_" + medFields[m] + " (REGION_ID int, " +
                DxPrField + " smallint NOT NULL," + catDef + ", " + medFields[m] + " float)";

              // Uses the same middle-row selection as for hospitals. With 6 values, (6+1)/2 = 3
              // and 6/2+1 = 4, so rows 3 and 4 are averaged.
              SQLStatements[nSQLStatements++] = "INSERT INTO UT_HREG" + DxPrTable + "_" + medFields[m] +
                " SELECT SRT.REGION_ID, SRT." + DxPrField + "1, 0, 0, AVG(MEDVAL) FROM " +
                " (SELECT discharge_main.REGION_ID, " + DxPrField + "1, " + medValues[m] + " AS MEDVAL " +
                " ,ROW_NUMBER() OVER (PARTITION BY discharge_main.REGION_ID, " + DxPrField + "1 ORDER BY " + medValues[m] + ") AS row_num " +
                " ,COUNT(*) OVER (PARTITION BY discharge_main.REGION_ID, " + DxPrField + "1) AS row_count " +
                " FROM " + altDBSchema + "UT_DISCH as discharge_main " +
                " WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[m] + " IS NOT NULL)) AS SRT " +
                " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
                "GROUP BY REGION_ID, " + DxPrField + "1";

              // Fills each region row's median by matching region, code and CATVAL in the scratch
              // table, which is dropped next.
              SQLStatements[nSQLStatements++] = "UPDATE UT_HREG" + DxPrTable + " SET " + medFields[m] +
                "=(SELECT " + medFields[m] + " FROM UT_HREG" + DxPrTable + "_" + medFields[m] + " WHERE UT_HREG" + DxPrTable +
                ".REGION_ID=UT_HREG" + DxPrTable + "_" + medFields[m] + ".REGION_ID AND UT_HREG" + DxPrTable + "." + DxPrField +
                "=UT_HREG" + DxPrTable + "_" + medFields[m] + "." + DxPrField + " AND UT_HREG" + DxPrTable +
                ".CATVAL=UT_HREG" + DxPrTable + "_" + medFields[m] + ".CATVAL)";

              SQLStatements[nSQLStatements++] = "DROP TABLE UT_HREG" + DxPrTable + "_" + medFields[m];
            }
        }

        // Drop the state cube tables if they already exist
        if (hasTable("UT_" + DxPrTable + "X"))
          SQLStatements[nSQLStatements++] = "DROP TABLE UT_" + DxPrTable + "X";

        // The state work table has one row per code and slice, with no hospital or region key.
        SQLStatements[nSQLStatements++] = "CREATE TABLE UT_" + DxPrTable + "X (" + DxPrField + " smallint NOT NULL, " +
          catDef + ", " + outcomeDefHospAll + ")";

        // Rolls every hospital cube row up by code, CATVAR and CATVAL with stataggall, so each
        // slice becomes a statewide total. It must run after the hospital cube is filled.
        SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "X SELECT " + DxPrField +
          ", CATVAR, CATVAL, " + stataggall + " FROM UT_HOSP" + DxPrTable + " GROUP BY " + DxPrField + ", CATVAR, CATVAL";

        // Drop the state cube tables if they already exist
        if (hasTable("UT_" + DxPrTable))
          SQLStatements[nSQLStatements++] = "DROP TABLE UT_" + DxPrTable;

        // The final state cube places the population and adjustment columns ahead of the outcome
        // columns, and the INSERT below fills them by position.
        SQLStatements[nSQLStatements++] = "CREATE TABLE UT_" + DxPrTable + " (" + DxPrField + " smallint NOT NULL, " +
          catDef + ", POP float, POP_2000 float, NALL_ADJ float, N_ADJ float, " + outcomeDefHospAll + ")";

        // Population is attached from UT_POPSTATECAT by CATVAL alone, and a missing population is
        // stored as 0 rather than NULL. POP_2000, NALL_ADJ and N_ADJ are written as 0 here.
        SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + " SELECT UT_" + DxPrTable +
          "X." + DxPrField + ", CATVAR, UT_" + DxPrTable + "X.CATVAL, CASE WHEN POP IS NULL THEN 0 ELSE POP END, 0, 0, 0, " + statlistallhosp + " FROM UT_" + DxPrTable + "X " +
          "LEFT JOIN UT_POPSTATECAT ON UT_" + DxPrTable + "X.CATVAL=UT_POPSTATECAT.CATVAL";


        // State medians rank all discharge rows per code, with no hospital or region partition.
        // They land in the scratch table under the same CATVAL encoding.
        if (calculateMedians) // If medians are requested
          for (nz = 0; nz < medFields.Length; ++nz)
          {
            if (hasTable("UT_" + DxPrTable + "_" + medFields[nz]))
              SQLStatements[nSQLStatements++] = "DROP TABLE UT_" + DxPrTable + "_" + medFields[nz];

            SQLStatements[nSQLStatements++] = "CREATE TABLE UT_" + DxPrTable + "_" + medFields[nz] + " (" +
              DxPrField + " smallint NOT NULL," + catDef + ", " + medFields[nz] + " float)";

            // For the overall slice, each code is one partition. For example, 7 values keep row
            // (7+1)/2 = 4 and row 7/2+1 = 4, giving the fourth-smallest value.
            SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "_" + medFields[nz] +
              " SELECT SRT." + DxPrField + "1, 0, 0, AVG(MEDVAL) FROM " +
              " (SELECT " + DxPrField + "1, " + medValues[nz] + " AS MEDVAL " +
              " ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1 ORDER BY " + medValues[nz] + ") AS row_num " +
              " ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1) AS row_count " +
              " FROM " + altDBSchema + "UT_DISCH as discharge_main " +
              " WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[nz] + " IS NOT NULL)) AS SRT " +
              " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
              "GROUP BY " + DxPrField + "1";

            // State age slices use the same age expressions and filters as the cube.
            for (r = 0; r < ageAgg.Length; ++r)
            {
              SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "_" + medFields[nz] +
                " SELECT SRT." + DxPrField + "1, 1 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
                " (SELECT " + DxPrField + "1, 1000000 + " + ageAgg[r] + " AS CATVAL, " + medValues[nz] + " AS MEDVAL " +
                " ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1, 1000000 + " + ageAgg[r] + " ORDER BY " + medValues[nz] + ") AS row_num " +
                " ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1, 1000000 + " + ageAgg[r] + ") AS row_count " +
                " FROM " + altDBSchema + "UT_DISCH as discharge_main " +
                " WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + ageAggWhere[r] + ") AND (" + medValues[nz] + " IS NOT NULL)) AS SRT " +
                " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
                "GROUP BY " + DxPrField + "1, CATVAL";
            }

            SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "_" + medFields[nz] +
              " SELECT SRT." + DxPrField + "1, 2 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
              " (SELECT " + DxPrField + "1, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END AS CATVAL, " + medValues[nz] + " AS MEDVAL " +
              " ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END ORDER BY " + medValues[nz] + ") AS row_num " +
              " ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1, 2000000 + CASE WHEN SEX = 0 THEN 999999 ELSE SEX END) AS row_count " +
              " FROM " + altDBSchema + "UT_DISCH as discharge_main " +
              " WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[nz] + " IS NOT NULL)) AS SRT " +
              " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
              "GROUP BY " + DxPrField + "1, CATVAL";

            SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "_" + medFields[nz] +
              " SELECT SRT." + DxPrField + "1, 3 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
              " (SELECT " + DxPrField + "1, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END AS CATVAL, " + medValues[nz] + " AS MEDVAL " +
              " ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END ORDER BY " + medValues[nz] + ") AS row_num " +
              " ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1, 3000000 + CASE WHEN PAYER = 0 THEN 999999 ELSE PAYER END) AS row_count " +
              " FROM " + altDBSchema + "UT_DISCH as discharge_main " +
              " WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[nz] + " IS NOT NULL)) AS SRT " +
              " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
              "GROUP BY " + DxPrField + "1, CATVAL";

            SQLStatements[nSQLStatements++] = "INSERT INTO UT_" + DxPrTable + "_" + medFields[nz] +
              " SELECT SRT." + DxPrField + "1, 4 AS CATVAR, SRT.CATVAL, AVG(MEDVAL) FROM " +
              " (SELECT " + DxPrField + "1, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END AS CATVAL, " + medValues[nz] + " AS MEDVAL " +
              " ,ROW_NUMBER() OVER (PARTITION BY " + DxPrField + "1, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END ORDER BY " + medValues[nz] + ") AS row_num " +
              " ,COUNT(*) OVER (PARTITION BY " + DxPrField + "1, 4000000 + CASE WHEN RACE = 0 THEN 999999 ELSE RACE END) AS row_count " +
              " FROM " + altDBSchema + "UT_DISCH as discharge_main " +
              " WHERE (" + DxPrField + "1 IS NOT NULL) AND (" + medValues[nz] + " IS NOT NULL)) AS SRT " +
              " WHERE row_num = (row_count + 1) / 2 OR row_num = (row_count / 2) + 1 " +
              "GROUP BY " + DxPrField + "1, CATVAL";

            // State cube rows are matched on code and CATVAL only, since this cube has no hospital
            // key.
            SQLStatements[nSQLStatements++] = "UPDATE UT_" + DxPrTable + " SET " + medFields[nz] +
              "=(SELECT " + medFields[nz] + " FROM UT_" + DxPrTable + "_" + medFields[nz] + " WHERE UT_" + DxPrTable +
              "." + DxPrField + "=UT_" + DxPrTable + "_" + medFields[nz] + "." + DxPrField + " AND UT_" + DxPrTable +
              ".CATVAL=UT_" + DxPrTable + "_" + medFields[nz] + ".CATVAL)";

            SQLStatements[nSQLStatements++] = "DROP TABLE UT_" + DxPrTable + "_" + medFields[nz];
          }

        //-- Drop the hospital cube temp tables
        SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "X";
        // The count work table and the state work table are dropped only after every statement
        // that reads them has been appended. The statistics work table is dropped just above.
        SQLStatements[nSQLStatements++] = "DROP TABLE " + altDBSchema + "UT_HOSP" + DxPrTable + "A";
        SQLStatements[nSQLStatements++] = "DROP TABLE UT_" + DxPrTable + "X";
      }
      catch (Exception ex)
      {
        // Reports the failure with the code column name and keeps the full exception text in
        // lastErrorMessage.
        Logger.ShowError("An error occurred generating SQL statements by " + DxPrField, ex);
        lastErrorMessage = ex.ToString();
      }
    }


  }
}
