/*
 * Builds the Provider report tables in the database from stratifier definitions and per-indicator
 * summary tables. The constructor sets the global options for a web Provider report, and Run opens
 * one connection, clears earlier reports, loads the `indicators` field and then calls
 * BuildProviderReports. BuildProviderReports reads the stratifier rows once and turns them into
 * SELECT columns, lookup JOINs and strat column names. It then inserts grouped rows into
 * report_data for each non-composite Provider indicator, adds total rows when stratified, and
 * finishes with rate and composite calculations. `indicators` must be filled before
 * BuildProviderReports runs, because that method only iterates it.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using System.Data.Odbc;



namespace QUALANIX
{
    public class PRT_CubeBuilder : CalcQIRates
    {
        #region contructors
        public PRT_CubeBuilder()
        {
            // The global assignments below come after SetupWebReport, so these are the values in
            // effect when Run builds the report.
            QUALANIX.WebReportBuilder.SetupWebReport();
            global.BatchMode      = false;
            global.Target = QUALANIX.Target.Provider;
            global.WebReport = true;
            global.AreaMap = false;
            global.options.CalculateTotals = true;
            global.options.UsePOARateCalc = true;
        }
        #endregion

        //This is the PUBLIC method that initiates ALL report processing

        public void Run()
        {
            // Open a connection to the database
            var conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
            // Only a SqlException from Open is caught. It is logged and Run returns before
            // anything is cleared or built, and any other exception type propagates to the caller.
            try { conn.Open(); }
            catch (SqlException e)
            {
                global.Logger.ShowError("Connecting to the database", e);
                return;
            }

            global.Logger.iAmAt("Clearing previous report");
            // ClearOldReports and GetIndicators must run before BuildProviderReports, which reads
            // `indicators`. The finally block disposes the connection even if one of these calls
            // throws.
            try
            {
                ClearOldReports(conn);
                indicators = GetIndicators(conn);

                BuildProviderReports(conn);
            }
            finally
            {
                conn.Dispose();
            }
        }

        #region Provider Report

        /// <summary>
        /// Build the report data for all PROVIDER module indicators
        /// </summary>
        /// <param name="conn">Database connection object</param>

        private void BuildProviderReports(SqlConnection conn)
        {
            // The reader is declared outside the try so the finally block can close it if an
            // exception leaves it open mid-read.
            SqlDataReader sqlreader = null;
            SqlCommand sqlcommand;
            string SQLString = null;
            int n;
            Boolean filterByHospital = false;
            Boolean filterByDate = false;
            var ra = global.options.CalculateExpectedRates;
            try
            {

                /* 
                 * First we'll build a list of stratifiers to use in grouping (who is in our report)
                 * We can put a copy of this together once  since it will be used for the 
                 * queries for each indicator. 
                 * 
                 * We then do a different JOIN for the discharges based on the strat type
                 * The JOIN is what gets us the ID number from the Discharge table
                 * this gives us an ID to group by. 
                 * Note that if the group_display element is empty, we can just use the value 
                 * in the Discharge table itself.  This is the case for Payer and for "variables"
                 * that do not have their own SQLServer lookup tables.  For these, we manufacture
                 * something that looks a lot like a lookup, but is really just a case statement
                 * in the JOIN.
                 */

                if (conn.State != ConnectionState.Open) { conn.Open(); }

                global.Logger.Log("QI Provider indicators: " + indicators.Count);

                // A quarter or hospital marked 'N' makes the matching flag true. For example, one
                // unselected quarter gives a count of 1, so filterByDate is true.
                SQLString = "SELECT count(*) FROM lookup_year_quarter WHERE is_selected_provider = 'N'";
                sqlcommand = new SqlCommand(SQLString, conn);
                filterByDate = (int)sqlcommand.ExecuteScalar() > 0;

                SQLString = "SELECT count(*) FROM lookup_hospital WHERE is_selected = 'N'";
                sqlcommand = new SqlCommand(SQLString, conn);
                filterByHospital = (int)sqlcommand.ExecuteScalar() > 0;

                global.Logger.Log("Filter by date = " + filterByDate + ", filter by hospital = " + filterByHospital);
                /*
                 * Here's where all the stratifier components are built. 
                 * 
                 * We sort by sg.sort_order
                 * to put components in the right sequence
                 * 
                 * We set up individual parts (at least mostly) and then
                 * pull it all together below.
                 */
                SQLString = @"
                SELECT name, column_name, text_column_name, lookup_table, strat_desc 
                 FROM stratifiers strat JOIN stratifier_groups sg ON sg.strat_id = strat.id 
                WHERE sg.group_target = 'Provider' 
                ORDER BY sg.sort_order";
                // Rows come in sg.sort_order, so the nth stratifier read here becomes column strat
                // n in report_data and the nth entry passed to SetupHeader.
                sqlcommand         = new SqlCommand(SQLString, conn);
                sqlreader          = sqlcommand.ExecuteReader();
                string discharges     = "";
                string lkupTableJoins = "";
                string strats         = "";

                ArrayList stratifiers = new ArrayList();
                string stratlist = null;

                // thisStrat starts at 1 for the first row and is appended to the lookup table name
                // to form a unique alias. A lookup table used by the 1st and 3rd stratifiers is
                // joined twice, with suffixes 1 and 3.
                int thisStrat = 0;
                while (sqlreader.Read())
                {
                    thisStrat++;
                    string stratname = sqlreader.IsDBNull(0) ? null : sqlreader.GetString(0);
                    // col always has the "ky." prefix, so it is never null in the check below. A
                    // NULL column_name makes GetString throw instead.
                    string col       = "ky." + sqlreader.GetString(1);
                    string itemText  = sqlreader.IsDBNull(2) ? null : sqlreader.GetString(2);
                    string disptable = sqlreader.IsDBNull(3) ? null : sqlreader.GetString(3);
                    string stratDesc = sqlreader.IsDBNull(4) ? null : sqlreader.GetString(4); // The variable name used for each stratification
                    
                    string tablename = disptable + thisStrat;

                    strats = strats + stratname + ", ";
                    // Every name is added here, including null ones and stratifiers rejected by
                    // the check below, and this list goes to SetupHeader.
                    stratifiers.Add(stratname);

                    stratlist = stratlist + (stratlist == null ? "" : ", ") + stratname;

                    global.Logger.iAmAt("Stratifier " + stratname + ", desc: " + stratDesc + ", text: " + itemText);
                    // A missing name, or a text column with no lookup table, is only logged. That
                    // stratifier adds no column and no JOIN.
                    if (stratname == null || col == null || ((disptable == null) && (itemText != null))) // Error - something is wrong with the stratifier definition
                    {
                        global.Logger.Log("Error in stratifiers table - name = \"" + stratname + "\" column = \"" + col + "\"");
                    }
                    else if ((disptable == null) && (itemText == null)) // No substitution - just grouping by the ID
                    {
                        // With no lookup table and no text column, the raw sum_provider_keys
                        // column is grouped on directly.
                        discharges     = discharges + col + ", ";
                    }
                    else if ((disptable != null) && (itemText == null)) // Just substitute the description 
                    {
                        // With a lookup table only, the table is joined on id = key column and its
                        // stratDesc column is shown instead of the raw id.
                        lkupTableJoins = lkupTableJoins + " JOIN " + disptable + " AS " + tablename + " ON " + tablename + ".id = " + col;
                        discharges = discharges + tablename + "." + stratDesc + ", ";
                    }
                    else
                    {
                        // With both a lookup table and a text column, the table is joined and a
                        // CASE picks the value. An empty-string text value falls back to the
                        // lookup description, and any other value is used as it is.
                        lkupTableJoins = lkupTableJoins + " JOIN " + disptable + " AS " + tablename +
                                         " ON " + tablename + ".id = " + col + " ";
                        string joinDisp = 
                                    "CASE " + itemText + " WHEN '' THEN " + tablename + "." + stratDesc + " ELSE  " + itemText + " END ";

                        discharges = discharges + joinDisp + ", ";
                        global.Logger.iAmAt("Discharge strat: " + joinDisp);
                    }
                }
                sqlreader.Close();

                // hasStrats is false only when no stratifier produced a column. It decides whether
                // strat columns, GROUP BY and ORDER BY appear in each INSERT.
                bool hasStrats = !discharges.Equals("");

                discharges = discharges.TrimEnd(commaspace);

                string stratColumns = "";
                // Builds the target column names strat1 to stratN. Three stratifiers give "strat1,
                // strat2, strat3", while zero gives "strat0", which is used only if hasStrats is
                // true.
                for (int s = 1; s < stratifiers.Count; s++) { stratColumns += "strat" + (s) + ", "; }

                stratColumns += "strat" + stratifiers.Count;

                if (debug.showProviderReportQueries)
                {
                    global.Logger.Log("Provider Query Parts:\n\t dischargeStrats = " + discharges + "\n\t stratColumns = " + stratColumns + "\n\t stratifierJoins = " + lkupTableJoins + "\n\n");
                }

                // The returned report id tags every row inserted below and scopes CalcAllRates and
                // CalcComposites to this report.
                int reportID = SetupHeader(conn, "Provider", stratifiers);

                int ind = 0;
                // Only Provider indicators that are not composites get rows here. Composite rows
                // are derived later from these rows by CalcComposites.
                foreach (Indicator ctldata in indicators)
                {
                    if (ctldata.provider)
                    {
                        if (!ctldata.isComposite)
                        {
                            ind++;

                            // The column list and SELECT list are built with the same conditions
                            // so they stay aligned. With summarizeDenominator true and
                            // riskAdjustDischarge false, the only numeric columns are
                            // observed_numerator and observed_denominator. The JOINs keep only
                            // selected hospitals and quarters, and rows count only when the summed
                            // measure is positive.
                            SQLString =
                            " INSERT INTO report_data (report_id, module, indicator_number, is_total_row, " + 
                                 (hasStrats ? stratColumns + ", " : "") + @"
                                 observed_numerator " + (ctldata.summarizeDenominator ? ", observed_denominator " : "") + @"
                                   " + (ctldata.riskAdjustDischarge ? ", expected_numerator " : "") + @"
                                   " + (ctldata.riskAdjustDischarge ? ", expected_dse " : "")
                                 + @"
                                 ) 
                             SELECT " + reportID + @", '" + ctldata.module + "', " + ctldata.indicatorNumber + @", 'N', 
                                  " + (hasStrats ? discharges + ", " : "") + @"
                                  Round(SUM(numerator), 0) " +  
                                  (ctldata.summarizeDenominator ? ", Round(SUM(denominator), 0)" : "") + @" 
                                  " + (ctldata.riskAdjustDischarge ? ", SUM(expected_numerator)" : "") + @" 
                                  " + (ctldata.riskAdjustDischarge ? ", SUM(expected_dse) " : "") + @" 
                               FROM  sum_provider_keys ky  
                               JOIN " + ctldata.summaryTable + @" sm ON ky.id = sm.stratifier_key_id
                               JOIN lookup_hospital hosp ON hosp.hospid = ky.hospid AND hosp.is_selected  = 'Y' 
                               JOIN lookup_year_quarter yq ON yq.year = ky.year AND yq.dqtr = ky.dqtr AND yq.is_selected_provider = 'Y'"
                                 + lkupTableJoins + @"
                              WHERE  sm.indicator_id = " + ctldata.id + @" 
                                AND " + (ctldata.summarizeDenominator ? "denominator" : "numerator") + @" > 0 
                             " + (hasStrats ? " GROUP BY " + discharges : "")
                             + @"
                             " + (hasStrats ? " ORDER BY " + discharges : "") +  "";

                            sqlcommand = new SqlCommand(SQLString, conn);
                            // Each indicator INSERT uses the short timeout. The composite query
                            // uses the long one.
                            sqlcommand.CommandTimeout = global.options.QueryShortTimeout;
                            n = sqlcommand.ExecuteNonQuery();

                            global.Logger.Log("Inserted " + n + " rows into Provider report for " + ctldata.module + ctldata.indicatorNumber);

                            // Total rows are added only when stratified. Without GROUP BY, the
                            // INSERT above already yields a single overall row.
                            if (global.options.CalculateTotals) 
                            { 
                                if (hasStrats) {  CalcTotalRow(conn, reportID, ctldata);  
                                } 
                            }
                        }
                    }
                }

                // CalcComposites reads smoothed_rate from this report's report_data rows, so it
                // runs after CalcAllRates.
                CalcAllRates(conn, reportID);
                CalcComposites(conn, reportID);
            }
            catch (SqlException e)
            {
                // SQLString still holds the last query built, so the log shows the statement that
                // failed. Exceptions end here and are not rethrown to Run.
                global.Logger.ShowQuery("Provider discharge insert", SQLString);
                global.Logger.ShowError(e.Message);
            }
            catch (Exception e)
            {
                global.Logger.ShowError(e);
            }
            finally
            {
                // This closes the stratifier reader when an exception interrupted the read loop
                // before the normal Close.
                if (sqlreader != null && !sqlreader.IsClosed)
                {
                    try { sqlreader.Close(); }
                    catch { }
                }
            }
        } // BuildProviderReports()

        /// <summary>
        /// Runs only when smoothed rates are enabled. For each row group, meaning the total flag
        /// plus strat1 to strat10, it sums weight × smoothed_rate / pop_rate / total_weight.
        /// total_weight is the sum of non-zero weights of the selected indicators in that
        /// composite. For example, weights 1 and 3 with ratios 1.2 and 0.8 give 1×1.2/4 + 3×0.8/4 =
        /// 0.9.
        /// </summary>
        protected void CalcComposites(SqlConnection conn, int reportId)
        {
            if (global.options.CalculateSmoothedRates)
            {
                string SQLString =
                    " INSERT INTO report_data (" +
                    "  report_id, " +
                    "  composite_id, " +
                    "  is_total_row, " +
                    "  strat1, strat2, strat3, strat4, strat5,  " +
                    "  strat6, strat7, strat8, strat9, strat10, " +
                    "  smoothed_rate " +
                    ")" +
                    " SELECT " +
                    "  " + reportId + ", ci.composite_id, " +
                    "  rd.is_total_row, " +
                    "  rd.strat1, rd.strat2, rd.strat3, rd.strat4, rd.strat5,  " +
                    "  rd.strat6, rd.strat7, rd.strat8, rd.strat9, rd.strat10, " +
                    "  SUM(ci.weight * rd.smoothed_rate / ir.pop_rate / cw.total_weight) " +
                    " FROM report_data rd " +
                    " JOIN composite_indicators ci ON ci.module = rd.module AND ci.indicator_number = rd.indicator_number " +
                    " JOIN composites c ON c.id = ci.composite_id AND c.is_selected = 'Y' " +
                    " JOIN indicator_rates ir ON ir.module = ci.module AND ir.indicator_number = ci.indicator_number " +
                    " JOIN ra_parameters parm ON ir.has_poa = 'X' OR ir.has_poa = parm.has_poa " +
                    " JOIN (SELECT composite_id, SUM(weight) AS total_weight  " +
                    "  FROM composite_indicators ci2  " +
                    "  JOIN indicators ind ON ci2.module = ind.module AND ci2.indicator_number= ind.indicator_number " +
                    " WHERE ind.is_selected = 'Y' AND weight <> 0 " +
                    " GROUP BY ci2.composite_id) cw ON cw.composite_id = ci.composite_id " +
                    " WHERE report_id = " + reportId +
                    " GROUP BY  " +
                    "  rd.is_total_row, " +
                    "  rd.strat1, rd.strat2, rd.strat3, rd.strat4, rd.strat5,  " +
                    "  rd.strat6, rd.strat7, rd.strat8, rd.strat9, rd.strat10, " +
                    "  ci.composite_id ";

                // Composite aggregation spans the whole report, so it gets the long timeout.
                Query(conn, "Calculate composites", SQLString, global.options.QueryLongTimeout);
            }
        } // CalcComposites
        #endregion
    }
}
