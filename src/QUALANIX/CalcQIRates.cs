using System;
using System.Collections;


namespace QUALANIX
{
    using System.Data;
	using System.Data.SqlClient;
	using System.Windows.Forms;
    using System.Text;
    using System.Data.SqlTypes;
    using System.Collections.Generic;
	/// <summary> Calculates the quality indicator rates and creates the report entries
	///
	/// </summary>
	public class CalcQIRates
    {
		#region instance variables
		// ============================================================================
		// Instance variables
		// ============================================================================
        protected char[] commaspace = new char[] { ',', ' ' };
		private int defx = @global.MAXCOLS;


		/// <summary> List of indicators for the report
		///
		/// </summary>
		protected ArrayList indicators;
		/// <summary> # rows read in the input file
		///
		/// </summary>
		protected int rowsRead = 0;
		#endregion

        protected ArrayList GetIndicators(SqlConnection conn)
        {
            string query = null;
            ArrayList selected = new ArrayList();
            const int MODULE = 0;
            const int INDICATOR_NUMBER = 1;
            const int ID = 2;
            const int TARGET = 3;
            const int COLNAME = 4;
            const int SUMMARY_TABLE = 5;
            const int SUMMARIZE_NUM = 6;
            const int SUMMARIZE_DEN = 7;
            const int RISK_ADJUST_DISCHARGE = 8;
            const int RISK_ADJUST_POP = 9;
            const int IS_COMPOSITE = 10;
            const int IS_SELECTED = 11;
            const int RISK_ADJ_METHOD = 12;

            SqlDataReader reader = null;
            try
            {
                query = " SELECT module, indicator_number, cast(id as int), target, colname, "
                    + " summary_table,  summarize_num, summarize_den, risk_adjust_discharge, "
                    + " risk_adjust_pop, is_composite, is_selected, risk_adj_method " 
                    + " FROM indicators"
                    + " WHERE is_selected = 'Y' "
                    + " AND is_visible = 'Y' "
                    + " AND target = " + (@global.Target == Target.Provider ? "'Provider'" : "'Area'");

                SqlCommand cmd = new SqlCommand(query, conn);
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {

                    // If they do not want POA calculations, then change the 
                    // summary_table name to be the NoPOA version for the
                    // indicators that use the mcmc method

                    string summary_table;
                    if (!@global.options.UsePOARateCalc && reader.GetString(RISK_ADJ_METHOD) == "mcmc")
                    {
                        summary_table = "sum_provider_w_denom_wopoa";
                    }
                    else
                    {
                        summary_table = reader.GetString(SUMMARY_TABLE);
                    }

                    Indicator ind = new Indicator(
                        reader.GetString(MODULE),
                        reader.GetInt16(INDICATOR_NUMBER),
                        reader.GetInt32(ID),
                        reader.GetString(TARGET),
                        reader.GetString(COLNAME),
                        summary_table,
                        reader.GetString(SUMMARIZE_NUM),
                        reader.GetString(SUMMARIZE_DEN),
                        reader.GetString(RISK_ADJUST_DISCHARGE),
                        reader.GetString(RISK_ADJUST_POP),
                        reader.GetString(IS_COMPOSITE),
                        reader.GetString(IS_SELECTED)
                        );

                    selected.Add(ind);
                } // For all records


                reader.Close();

                @global.Logger.Log(selected.Count + " indicators are selected for this report.");
            }
            catch (SqlException ex)
            {
                @global.Logger.ShowQuery("Get indicators", query);
                @global.Logger.ShowError(ex.Message);
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }

            return selected;

        }

		/// <summary> Deletes all the reports -- rows in REPORT_DATA and REPORT_LIST and 
		/// work files
		/// </summary>
		/// <param name="conn">Active connection to use
		/// </param>
		protected  void  ClearOldReports(SqlConnection conn)
		{
			
			try
			{
				if (conn.State != ConnectionState.Open)
				{
					conn.Open();
				}

				Query(conn, "TRUNCATE TABLE area_report_control");
				Query(conn, "TRUNCATE TABLE area_stratified_populations ");
				Query(conn, "TRUNCATE TABLE area_stratified_discharges ");
				Query(conn, "TRUNCATE TABLE area_population_temp ");
				
				Query(conn, "TRUNCATE TABLE report_data");
				Query(conn, "DELETE report_data_area");
				Query(conn, "DELETE report_data_provider");
				Query(conn, "DELETE report_list");
			}
			catch (SqlException ex)
			{

				@global.Logger.ShowError(ex);
			}
		}
		
		/// <summary> Calculates smoothed, risk-adjusted and observed rates</summary>
		/// <param name="conn">Active connection to the database
		/// </param>
		protected  void  CalcAllRates(SqlConnection conn, int reportId)
		{
            try
            {
                if (@global.options.ApplyCellSuppression)
                {
                    CalcCellSuppress(conn, reportId);
                }

                CalcObservedAndExpected(conn, reportId);

                CalcPopRate(conn, reportId);

                if (@global.options.CalculateRiskAdjustedRates || @global.options.CalculateSmoothedRates)
                {
                    CalcRiskAdjust(conn, reportId);
                }

                if (@global.options.CalculateOERatio)
                {
                    CalcOERatio(conn, reportId);
                }

                if (@global.options.CalculateConfidenceInterval)
                {
                    CalcConfidenceIntervals(conn, reportId);
                }

                if (@global.options.CalculateSmoothedRates)
                {
                    CalcSmoothedRates(conn, reportId);
                }

                CalcTruncateRates(conn, reportId);

                if (@global.options.RatesPer != 1 )
                {
                    CalcRatesPer(conn, reportId);
                }

                // Check for bad data.
                string query = " SELECT COUNT(*) FROM report_data rd "
                + " JOIN indicators ind ON ind.indicator_number = rd.indicator_number AND ind.module = rd.module "
                + " WHERE rd.report_id = " + reportId
                + " AND rd.observed_numerator > 0 "
                + " AND rd.observed_denominator IS NULL "
                + " AND ind.has_rates = 'Y'";

                SqlCommand cmd = new SqlCommand(query, conn);
                int rows = (int)cmd.ExecuteScalar();
                if (rows > 0)
                {
                    @global.Logger.ShowError("Data Error: Observed outcomes found in " + rows + 
                        " stratified cells that do not have populations from the census data.");
                }

            }
            catch (SqlException ex)
            {
                @global.Logger.ShowError(ex);
            }
        }

        /// <summary>
        /// Calculates the observed and expected rates 
        /// Rows with a zero denominator are skipped
        /// (division by 0 not possible)
        /// </summary>
        /// <param name="conn">SqlConnection object</param>
        /// <param name="reportId">Report ID that is being calculated</param>
        protected void CalcObservedAndExpected(SqlConnection conn, int reportId)
        {
            try
            {
                SqlCommand cmd;
                String query ="";

                query = " UPDATE report_data SET " +
                    " observed_rate = (1.0 * observed_numerator / observed_denominator) " +
                    " WHERE report_id = " + reportId +
                    " AND observed_denominator <> 0 " +
                    " ; UPDATE report_data SET " +
                    " expected_rate = (1.0 * expected_numerator / ISNULL(pcount, observed_denominator)) " +
                    " WHERE report_id = " + reportId +
                    " AND ISNULL(pcount, observed_denominator) <> 0 ";
                cmd = new SqlCommand(query, conn);
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                @global.Logger.ShowError(ex);

            }
        }

        /// <summary>
        /// Adds a total row for one indicator
        /// 
        /// Expected numerator and expected dse are also summed.
        /// 
        /// </summary>
        /// <param name="conn">SQLConnection object</param>
        /// <param name="reportId">Report ID</param>
        /// <param name="ind">Indicator information</param>
        protected void  CalcTotalRow(SqlConnection conn, int reportId, Indicator  ind)
        {
            if (!@global.options.CalculateTotals)
            {
                return;
            }

            try
            {
                SqlCommand cmd;
                string query;

                query = "INSERT INTO report_data (report_id, module, indicator_number, is_total_row, strat1,  "
                    + " observed_numerator, observed_denominator, expected_numerator, expected_dse) "

                    + " SELECT "
                    + reportId
                    + ", " + ind.quotedModule
                    + ", " + ind.indicatorNumber
                    + ", 'Y', 'TOTAL'," 
                    + " SUM(observed_numerator), SUM(observed_denominator), SUM(expected_numerator), sum(expected_dse) "
                    + "  FROM report_data "
                    + " WHERE report_id = " + reportId
                    + " AND module = " + ind.quotedModule
                    + " AND indicator_number = " + ind.indicatorNumber
                    + " AND is_total_row = 'N'";

                cmd = new SqlCommand(query, conn);
                cmd.ExecuteNonQuery();

            }
            catch (SqlException ex)
            {

                @global.Logger.ShowError(ex);
            }
        }

        /// <summary>
        /// Applies the rates per multiplier to the calculated rates
        /// and confidence intervals.
        /// </summary>
        /// <param name="conn">SQL connection</param>
        /// <param name="reportId">Report ID the ratesper applies to</param>
        protected void  CalcRatesPer(SqlConnection conn, int reportId)
        {
            try
            {
                SqlCommand cmd;
                String query ="";

                int ratesPer = @global.options.RatesPer;
                if (ratesPer != 1)
                {

                    query = "UPDATE report_data "
                            + " SET observed_rate = observed_rate * " + ratesPer
                            + ", expected_rate = expected_rate * " + ratesPer
                            + ", risk_adjusted_rate = risk_adjusted_rate * " + ratesPer
                            + ", smoothed_rate = smoothed_rate * " + ratesPer
                            + ", observed_ci_low = observed_ci_low * " + ratesPer
                            + ", observed_ci_high = observed_ci_high * " + ratesPer
                            + ", risk_adj_ci_low = risk_adj_ci_low * " + ratesPer
                            + ", risk_adj_ci_high = risk_adj_ci_high * " + ratesPer
                            + " WHERE report_id = " + reportId;

                        cmd = new SqlCommand(query, conn);
                        cmd.ExecuteNonQuery();
                    }
            }

            catch (SqlException ex)
            {

                @global.Logger.ShowError (ex);
            }
        }

        /// <summary>
        /// Perform the rate truncation for 
        /// expected rate, risk adjusted rate and confidence intervals.
        /// Sets any value less than 0 to 0.0 and any value greater than 1 to 1.0
        /// 
        /// </summary>
        /// <param name="conn">SQL connection</param>
        /// <param name="reportId">report id that is being processed</param>
        /// <param name="colname">Name of the column being truncated (values 'expected_rate' and 'risk_adjusted_rate' 
        /// plus the 4 confidence interval columns 'observed_ci_high', 'observed_ci_low', 'risk_adj_ci_high', and 'risk_adj_ci_low'</param>
        protected void TruncateRate(SqlConnection conn, int reportId, string colname)
        {
            SqlCommand cmd;
            String query = "";
            int rows;

            query = "UPDATE report_data SET " + colname + " = 0 "
                + "  WHERE report_id = " + reportId
                + " AND " + colname + " < 0";
            cmd = new SqlCommand(query, conn);
            rows = cmd.ExecuteNonQuery();
            if (rows > 0)
            {
                @global.Logger.Log("Adjusted " + colname + " = 0 for " + rows + " rows");
            }



            query = "UPDATE report_data SET " + colname + " = 1 "
                + " WHERE report_id = " + reportId
                + " AND " + colname + "> 1";
            cmd = new SqlCommand(query, conn);
            rows = cmd.ExecuteNonQuery();
            if (rows > 0)
            {
                @global.Logger.Log("Adjusted " + colname + " = 1 for " + rows + " rows");
            }
        }

        /// <summary>
        ///  Apply the rate truncation
        ///  Performs the TruncateRate() function for columns 
        ///  expected rate, risk adjusted rate and confidence intervals.
        /// </summary>
        /// <param name="conn">SQL connection</param>
        /// <param name="reportId">Report ID being calculated</param>
        protected void CalcTruncateRates(SqlConnection conn, int reportId)
        {
            try
            {
                TruncateRate(conn, reportId, "expected_rate");
                TruncateRate(conn, reportId, "risk_adjusted_rate ");

                TruncateRate(conn, reportId, "observed_ci_high");
                TruncateRate(conn, reportId, "observed_ci_low");
                TruncateRate(conn, reportId, "risk_adj_ci_high");
                TruncateRate(conn, reportId, "risk_adj_ci_low");
            }
            catch (SqlException ex)
            {
                @global.Logger.ShowError(ex);
            }

        }

		/// <summary> Delete any data in the report having numerator or denominator less than the 
		/// minimum size
		/// </summary>
		/// <param name="conn">Data Connection
		/// </param>
		/// <param name="reportId">The report id of the row
		/// </param>
		protected  void  CalcCellSuppress(SqlConnection conn, int reportId)
		{
			if (!@global.options.ApplyCellSuppression || @global.options.CellSuppressionSize < 1)
			{
				return ;
			}
			
			try
			{
				SqlCommand cmd;
				String query;
				int rows;
				
				int size = @global.options.CellSuppressionSize;
				query = "DELETE report_data WHERE report_id = " + reportId + 
					" AND ( observed_numerator < " + size + 
					" OR observed_denominator < " + size + 
					" OR observed_denominator - observed_numerator < " + size + ")";
				
				cmd = new SqlCommand(query, conn);
				rows = cmd.ExecuteNonQuery();

			    @global.Logger.Log("Cell supression (size = " + size + ") deleted " + rows + " cells.");
				
				cmd = new SqlCommand(query, conn);
				rows = cmd.ExecuteNonQuery();
			}
			catch (SqlException ex)
			{

				@global.Logger.ShowError (ex);
			}
		}
		
		/// <summary> Calcualtes the risk adjusted rates</summary>
		/// <param name="conn">Data connection
		/// </param>
		/// <param name="reportId">Report for the rates being calculated
		/// </param>
		protected  void  CalcRiskAdjust(SqlConnection conn, int reportId)
		{
            try
            {
                SqlCommand cmd;

                String query = " UPDATE report_data " +
                    " SET risk_adjusted_rate = observed_rate / expected_rate * pop_rate " +
                     " FROM report_data " +
                    " WHERE expected_rate <> 0 " +
                    " AND report_id = " + reportId;
                cmd = new SqlCommand(query, conn);
                cmd.ExecuteNonQuery();
            }
			catch (SqlException ex)
			{

				@global.Logger.ShowError (ex);
			}
		}
		
		/// <summary> Calculate the OE Ratio</summary>
		/// <param name="conn">Active connection to calculate
		/// </param>
		/// <param name="reportId">REport id that is being calculated
		/// </param>
		protected  void  CalcOERatio(SqlConnection conn, int reportId)
		{
            try
            {
                SqlCommand cmd;

                String query = " UPDATE report_data "
                    + " SET oe_ratio = observed_rate / expected_rate "
                    + " FROM report_data"
                    + " WHERE expected_rate <> 0 "
                    + " AND report_id = " + reportId;

                cmd = new SqlCommand(query, conn);
                cmd.ExecuteNonQuery();
            }
			catch (SqlException ex)
			{

		@global.Logger.ShowError(ex);
			}
        }

        /// <summary>
        /// Calculates the population rate for the provider file
        /// </summary>
        /// <param name="conn">An open DB connection</param>
        /// <param name="reportId">report id being calculated</param>
        protected  void  CalcPopRate(SqlConnection conn, int reportId)
        {
            SqlCommand cmd;
            String query = null;

            try
            {
                query = " UPDATE report_data "
                        + " SET pop_rate = pop.pop_rate, signal = pop.signal "
                        + " FROM report_data "
                        + " JOIN indicator_rates pop "
                            + " ON report_data.module = pop.module"
                            + " AND report_data.indicator_number = pop.indicator_number"
                        + " JOIN ra_parameters parm ON parm.has_poa = pop.has_poa OR pop.has_poa = 'X'"
                        + " WHERE pop.pop_rate > 0 "

                        // Check for available data type has povcat or not  and set the filter for it
                        + " AND ( has_povcat = 'X' OR has_povcat = " + (@global.options.UsePovcatRiskAdjustment ? "'Y'" : "'N'") + ")"
                        + " AND report_id = " + reportId;

                cmd = new SqlCommand(query, conn);
                cmd.ExecuteNonQuery();

                // MCMC compatibility
                // for indicators that use the MCMC method, a population rate exists without POA.
                // If the user has selected to not use POA data, then we need to copy the non-POA
                // rate to the pop_rate variable, which is used in all of the subsequent calculations
                if (!@global.options.UsePOARateCalc)
                {
                    query = " UPDATE report_data "
                        + " SET pop_rate = pop.pop_rate_wopoa, signal = pop.signal_wopoa "
                        + " FROM report_data "
                        + " JOIN indicator_rates pop "
                        + " ON report_data.module = pop.module"
                        + " AND report_data.indicator_number = pop.indicator_number"
                        + " JOIN ra_parameters parm ON parm.has_poa = pop.has_poa OR pop.has_poa = 'X'"
                        + " JOIN indicators ON report_data.module = indicators.module AND report_data.indicator_number = indicators.indicator_number"
                        + " WHERE indicators.risk_adj_method = 'mcmc'"
                        + " AND pop.pop_rate_wopoa > 0 "

                        // Check for available data type has povcat or not  and set the filter for it
                        + " AND ( has_povcat = 'X' OR has_povcat = " + (@global.options.UsePovcatRiskAdjustment ? "'Y'" : "'N'") + ")"
                        + " AND report_id = " + reportId;

                    cmd = new SqlCommand(query, conn);

                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlException e)
            {
                @global.Logger.ShowSQLError(query, e);
            }

        }
		
		/// <summary> Apply smoothing to the rates</summary>
		/// <param name="conn">Data connection
		/// </param>
		/// <param name="reportId">Report ID that is being processed
		/// </param>
		protected  void  CalcSmoothedRates(SqlConnection conn, int reportId)
		{
			string stmt = null;
			
			try
			{
				if (@global.options.CalculateSmoothedRates)
				{

                    stmt = " UPDATE report_data " +
                        " SET smoothed_rate = pop_rate +  " +
                        "  signal / (signal + SQUARE(pop_rate / expected_rate / observed_denominator * SQRT(expected_dse))) * (risk_adjusted_rate - pop_rate) " +
                        " FROM report_data " +
                        " JOIN indicators ind On report_data.module = ind.module and report_data.indicator_number = ind.indicator_number " +
                        " WHERE report_id = " + reportId +
                        " AND observed_denominator <> 0 AND expected_rate <> 0 AND expected_dse <> 0 " +
                        " And ind.risk_adj_method = 'mcmc'";
                    Query(conn, stmt);

                    stmt = " UPDATE report_data " +
                        " SET smoothed_rate = (risk_adjusted_rate * ( 1.0 / (1.0 + square(observed_se)))) + " +
                        "  (1.0 -  1.0 / (1.0 + square(observed_se))) * pop_rate " +
                        " FROM report_data" +
                        " JOIN indicators ind On report_data.module = ind.module and report_data.indicator_number = ind.indicator_number " +
                        " WHERE report_id = " + reportId +
                        " AND observed_denominator <> 0 AND expected_rate <> 0 AND expected_dse <> 0 " +
                        " And ind.risk_adj_method = 'obsv'";
                    Query(conn, stmt);

                    stmt = " UPDATE report_data " +
                        " SET smoothed_rate = pop_rate +  " +
                        "  signal / (signal + SQUARE((pop_rate / expected_rate) * ( 1.0 / observed_denominator) * SQRT(expected_dse))) * (risk_adjusted_rate - pop_rate) " +
                        " FROM report_data " +
                        " JOIN indicators ind On report_data.module = ind.module and report_data.indicator_number = ind.indicator_number " +
                        " WHERE report_id = " + reportId +
                        " AND observed_denominator <> 0 AND expected_rate <> 0 AND expected_dse <> 0 " +
                        " AND ind.risk_adj_method != 'mcmc' AND ind.risk_adj_method != 'obsv' ";
                    Query(conn, stmt);

                    // Check for numbers less than 0 or greater than 1
                    stmt = "UPDATE report_data SET smoothed_rate = 0 "
                        + "  WHERE report_id = " + reportId
                        + " AND smoothed_rate < 0";
                    int rows = Query(conn, stmt);
                    if (rows > 0)
                    {
                        @global.Logger.Log("Adjusted smoothed = 0 for " + rows + " rows");
                    }
                    stmt = "UPDATE report_data SET smoothed_rate = 1 "
                        + "  WHERE report_id = " + reportId
                        + " AND smoothed_rate > 1";
                    rows = Query(conn, stmt);
                    if (rows > 0)
                    {
                        @global.Logger.Log("Adjusted smoothed rate = 1 for " + rows + " rows");
                    }
                }
			}
			catch (SqlException e)
			{
				@global.Logger.ShowSQLError(stmt, e);
			}
		}
		
		/// <summary> Calcuate Confidence intervals</summary>
		/// <param name="conn">Database Connection
		/// </param>
		/// <param name="reportId">REport_ID being processed
		/// </param>
		protected  void  CalcConfidenceIntervals(SqlConnection conn, int reportId)
		{
			if (!@global.options.CalculateConfidenceInterval)
			{
				return ;
			}

            SqlCommand cmd;
            String query = "";
            int count;


            bool riskAdjustedRates = @global.options.CalculateRiskAdjustedRates;
            bool expectedRates = @global.options.CalculateExpectedRates;
            bool observedRates = @global.options.CalculateObservedRates;
            if (!riskAdjustedRates && !observedRates)  // if no rates to update, then just skip everything
            {
                return;
            }

			double deflection = 
                (@global.options.ConfidenceIntervalPercent == 90)? 
                @global.ConfInterval_90Pct :     // 90 results in a 90% CI
                @global.ConfInterval_95Pct;  // anything else results in a 95% CI


			try
			{
				// Calc the expected SE rate for the risk adjusted rates 
				if (riskAdjustedRates)
				{
                    query = "UPDATE report_data " 
                        + " SET expected_se = SQRT(expected_dse) / observed_denominator " 
                        + " * pop_rate / expected_rate " 
                        + " FROM report_data " 
                        + " WHERE expected_dse IS NOT NULL "
                        + "AND observed_denominator > 0 AND expected_rate > 0 "
                        + " AND report_id = " + reportId; 

                    cmd = new SqlCommand(query, conn);
                    count = cmd.ExecuteNonQuery();


                    query = "UPDATE report_data "
                        + " SET expected_se = SQRT((Observed_rate * (1 - observed_rate)) / observed_denominator)  " 
                        + " FROM report_data  rd " 
                        + "  Join indicators ind ON ind.module = rd.module AND ind.indicator_number = rd.indicator_number" 
                        + "  WHERE risk_adj_method = 'obsv' "
                        + " AND observed_denominator > 0 AND expected_rate > 0 "
                        + " AND rd.report_id = " + reportId;

                    cmd = new SqlCommand(query, conn);
                    count = cmd.ExecuteNonQuery();

				}


				// Calc the observed se
				if (observedRates )
				{
                    query = "UPDATE report_data "
                        + " SET observed_se = SQRT((Observed_rate * (1 - observed_rate)) / observed_denominator) "
                        + " WHERE report_id = " + reportId
                        + " AND observed_denominator <> 0";

                    cmd = new SqlCommand(query, conn);
                    count = cmd.ExecuteNonQuery();
				}

				// Create the update statement depending on what rates we are calculating
				query = "UPDATE report_data SET ";
				if (observedRates)
				{

                    query += " observed_ci_low = observed_rate - observed_se * " + deflection
                        +  ",  observed_ci_high = observed_rate + observed_se * " + deflection;  
				}



				if (riskAdjustedRates )
				{
				    query += (observedRates ? ", " : "")
                        + " risk_adj_ci_low = risk_adjusted_rate - expected_se * " + deflection 
					    + ",  risk_adj_ci_high = risk_adjusted_rate + expected_se * " + deflection; 
				}

				query += " WHERE report_id = " + reportId;

                if (debug.showEveryQuery)
                {
                    @global.Logger.Log("QUERY: \n\n" + query + "\n");
                }

                cmd = new SqlCommand (query, conn);
				int rows = cmd.ExecuteNonQuery ();

				// Truncate intervals > 1 and < 0
                query = "";
                if (observedRates)
                {
                    query += " UPDATE report_data SET observed_ci_low = 0 WHERE report_id = " + reportId + " AND observed_ci_low < 0 \n" +
                        " UPDATE report_data SET observed_ci_high = 1 WHERE report_id = " + reportId + " AND observed_ci_high > 1 \n";
                }
                if (riskAdjustedRates)
                {
                    query += " UPDATE report_data SET risk_adj_ci_low = 0 WHERE report_id = " + reportId + " AND risk_adj_ci_low < 0 \n" +
                        " UPDATE report_data SET risk_adj_ci_high = 1 WHERE report_id = " + reportId + " AND risk_adj_ci_high > 1 \n";
                }
                cmd = new SqlCommand(query, conn);
                rows = cmd.ExecuteNonQuery();

                if (rows > 0)
                {
                    @global.Logger.Log("Adjusted " + rows + " confidence intervals for < 0 and > 1");
                }

            }
			catch (SqlException ex)
			{
				
				@global.Logger.ShowError (ex);
			}
		}
		
	#region common query methods
		/// <summary>
		/// Runs a query that does not return any rows, reports errors to the log window
        /// Uses the short query timeout default from the options.
        /// Shows descriptive line above the query.
		/// </summary>
		/// <param name="conn">Open database connection</param>
		/// <param name="msg">descriptive message to use as header</param>
		/// <param name="query">query to run</param>
		/// <returns>The number of rows that have been returned by the query </returns>
		protected  int  Query(SqlConnection conn, System.String msg, System.String query)
		{
            return Query(conn, msg, query, @global.options.QueryShortTimeout);
		}

        /// <summary>
        /// Runs a query that does not return any rows, reports errors to the log window
        /// </summary>
        /// <param name="conn">Open database connection</param>
        /// <param name="msg">descriptive message to use as header</param>
        /// <param name="query">query to run</param>
		/// <param name="timeout">Timeout in seconds</param>
        /// <returns>The number of rows that have been returned by the query </returns>
        protected int Query(SqlConnection conn, System.String msg, System.String query, int timeout)
        {
            try
            {
                DateTime start = DateTime.Now;

                if (debug.showEveryQuery)
                {
                    @global.Logger.ShowQuery(msg, query);
                }

                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.CommandTimeout = timeout;
                int rows = cmd.ExecuteNonQuery();

                TimeSpan duration = DateTime.Now - start;
                Double secs = Math.Round(duration.TotalSeconds, 1);
                string secstr = String.Format("{0:0.0}", secs);
                @global.Logger.Log("-- " + msg + " rows: " + rows + " (" + secstr + "s)");

                if (secs > debug.queryDurationWarning && debug.showEveryQuery)
                {
                    @global.Logger.ShowError("--- LONG QUERY " + secstr + "\n\n");
                }
                if (debug.showEveryQuery)
                {
                    @global.Logger.Log("");
                }

                return rows;
            }
            catch (Exception e)
            {
                @global.Logger.ShowError("Error with " + msg + ": " + e.Message);
                return -1;
            }
        }
		
		/// <summary> same as the other Querys except it does not log the rows returned and it uses the 
		/// short query timeout value
		/// 
		/// If debugging is turned on, it prints the query to the debug window
		/// </summary>
		/// <param name="conn">Data connection</param>
		/// <param name="query">The text of the query
		/// </param>
		/// <returns> Number of rows affected
		/// </returns>
		protected  int  Query(SqlConnection conn, System.String query)
		{
            if (debug.showEveryQuery)
            {
                @global.Logger.ShowQuery("Report Generation", query);
            }

            SqlCommand cmd = new SqlCommand(query, conn);
            cmd.CommandTimeout = @global.options.QueryShortTimeout;

            int rows = cmd.ExecuteNonQuery();
            return rows;
        }
		#endregion








        /// <summary>
        /// Makes the header row for a new report
        /// </summary>
        /// <param name="conn">Database connection</param>
        /// <param name="target">Which target, 'Provider' or 'Area'</param>
        /// <param name="stratNames">An ordered list of what the stratification names are</param>
        /// <returns>The new report id, or -1 on error</returns>
        protected int SetupHeader(SqlConnection conn, string target, ArrayList stratNames)
        {
            @global.Logger.iAmAt("In Setup Report Header -- GreportGenerator.SetupHeader() -- Target=" + target);

            SqlDataReader reader = null;

            // Set default settings for what rates to calculate

            @global.options.CalculateExpectedRates = true;
            @global.options.CalculateObservedRates = true;
            @global.options.CalculateRiskAdjustedRates = true;
            @global.options.CalculateSmoothedRates = true;
            @global.options.CalculateConfidenceInterval = true;
            @global.options.ConfidenceIntervalPercent = 95;
            @global.options.CalculateTotals = true;
            @global.options.ShowIndicatorsAsColumns = false;
            @global.options.RatesPer = 1;
            @global.options.ApplyCellSuppression = false;

            // Get the next report ID

            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                String query = "SELECT MAX(id) FROM report_list";
                SqlCommand cmd = new SqlCommand(query, conn);
                object retval = cmd.ExecuteScalar();
                int id;
                if (retval == DBNull.Value)
                {
                    id = 1;
                }
                else
                {
                    id = (Int32)retval + 1;
                }

                @global.Logger.Log("\nCreating " + target + " report id = " + id);

                SqlParameter _id = new SqlParameter ("@id", SqlDbType.Int);
             	SqlParameter _name = new SqlParameter ("@name", SqlDbType.VarChar, 100);
                SqlParameter _target = new SqlParameter ("@target", SqlDbType.VarChar, 30);
				SqlParameter _num_strats = new SqlParameter ("@num_strats", SqlDbType.Int);
				SqlParameter _strats = new SqlParameter ("@strats", SqlDbType.VarChar, 300);
				SqlParameter _date_generated = new SqlParameter ("@date_generated", SqlDbType.DateTime);
				SqlParameter _source_data_filename = new SqlParameter ("@source_data_filename", SqlDbType.VarChar, 200);
				SqlParameter _loaded_from= new SqlParameter ("@loaded_from", SqlDbType.VarChar, 10);

				SqlParameter _has_observed_rates = new SqlParameter ("@has_observed_rates", SqlDbType.VarChar, 1);
				SqlParameter _has_expected_rates = new SqlParameter ("@has_expected_rates", SqlDbType.VarChar, 1);
				SqlParameter _has_pop_rates = new SqlParameter ("@has_pop_rates", SqlDbType.VarChar, 1);
				SqlParameter _has_oe_ratio = new SqlParameter ("@has_oe_ratio", SqlDbType.VarChar, 1);
				SqlParameter _has_risk_adj_rates = new SqlParameter ("@has_risk_adj_rates", SqlDbType.VarChar, 1);
				SqlParameter _has_smoothed_rates = new SqlParameter ("@has_smoothed_rates", SqlDbType.VarChar, 1);
				SqlParameter _has_conf_interval = new SqlParameter ("@has_conf_interval", SqlDbType.VarChar, 1);
				SqlParameter _has_cell_suppression = new SqlParameter ("@has_cell_suppression", SqlDbType.VarChar, 1);
				SqlParameter _indicators_as_columns  = new SqlParameter ("@indicators_as_columns", SqlDbType.VarChar, 1);
				SqlParameter _show_indicator_names  = new SqlParameter ("@show_indicator_names", SqlDbType.VarChar, 1);
				SqlParameter _rates_per = new SqlParameter("@rates_per", SqlDbType.Int);
				SqlParameter _supression_size = new SqlParameter("@supression_size", SqlDbType.SmallInt);

                // Create the query to insert into report_list, using the passed strats
                string insert2 = "INSERT INTO report_list(id, name, target, num_strats, strats, has_observed_rates, has_expected_rates, has_risk_adj_rates, has_smoothed_rates, has_conf_interval, has_cell_suppression, indicators_as_columns, show_indicator_names, has_pop_rates, has_oe_ratio,  rates_per, supression_size, date_generated, source_data_filename, loaded_from, ";
                string insert3 
                    = "VALUES (@id, @name, @target, @num_strats, @strats, @has_observed_rates, @has_expected_rates, @has_risk_adj_rates, @has_smoothed_rates, @has_conf_interval, @has_cell_suppression, @indicators_as_columns, @show_indicator_names, @has_pop_rates, @has_oe_ratio, @rates_per, @supression_size, @date_generated, @source_data_filename, @loaded_from, ";

				// Based on the passed # strats, determine the strat names
                string strat_names = "";
				for (int i = 0; i < stratNames.Count; i++)
				{
                    insert2 += "strat_" + (i + 1) + "_name, ";
                    insert3 += "@strat_" + (i + 1) + "_name, ";
                    strat_names = strat_names + stratNames[i].ToString() + ", ";
				}
				
				// Trim Comma and space off
                insert2 = insert2.TrimEnd(commaspace);
                insert3 = insert3.TrimEnd(commaspace);

                _id.Value = id;
                _name.Value = @global.options.ReportTitle;
                _target.Value = target;
                _num_strats.Value = stratNames.Count;
                _strats.Value = strat_names.TrimEnd(commaspace);
                _date_generated.Value = DateTime.Now;
                _loaded_from.Value = "Wizard";
                _source_data_filename.Value = @global.options.LoadedInputFilename == null ? "(unknown)" : @global.options.LoadedInputFilename;

                // Create final query
                query = insert2 + ")  " + insert3 + ")";

                @global.Logger.ShowQuery("Create Report Entry", query);

                cmd = new SqlCommand(query, conn);
                cmd.Parameters.Add(_id);
                cmd.Parameters.Add(_name);
                cmd.Parameters.Add(_target);
                cmd.Parameters.Add(_num_strats);
                cmd.Parameters.Add(_strats);
                cmd.Parameters.Add(_date_generated);
                cmd.Parameters.Add(_loaded_from);
                cmd.Parameters.Add(_source_data_filename);
                cmd.Parameters.Add(_has_observed_rates);
                cmd.Parameters.Add(_has_oe_ratio);
                cmd.Parameters.Add(_has_pop_rates);
                cmd.Parameters.Add(_has_expected_rates);
                cmd.Parameters.Add(_has_risk_adj_rates);
                cmd.Parameters.Add(_has_smoothed_rates);
                cmd.Parameters.Add(_has_conf_interval);
                cmd.Parameters.Add(_has_cell_suppression);
                cmd.Parameters.Add(_indicators_as_columns);
                cmd.Parameters.Add(_show_indicator_names);
                cmd.Parameters.Add(_rates_per);
                cmd.Parameters.Add(_supression_size);

				_has_observed_rates.Value = @global.options.CalculateObservedRates ? "Y" : "N";
				_has_expected_rates.Value = @global.options.CalculateExpectedRates ? "Y" : "N";
				_has_oe_ratio.Value = @global.options.CalculateOERatio ? "Y" : "N";
				_has_pop_rates.Value = @global.options.CalculatePopRate ? "Y" : "N";
				_has_risk_adj_rates.Value = @global.options.CalculateRiskAdjustedRates ? "Y" : "N";
				_has_smoothed_rates.Value = @global.options.CalculateSmoothedRates ? "Y" : "N";
				_has_conf_interval.Value = @global.options.CalculateConfidenceInterval ? "Y" : "N";
				_has_cell_suppression.Value = @global.options.ApplyCellSuppression ? "Y" : "N";
				_indicators_as_columns.Value = @global.options.ShowIndicatorsAsColumns ? "Y" : "N";
				_show_indicator_names.Value = @global.options.ShowIndicatorNames ? "Y" : "N";
				_rates_per.Value = @global.options.RatesPer;
				_supression_size.Value = @global.options.CellSuppressionSize;

                for (int i = 0; i < stratNames.Count; i++)
                {
                    cmd.Parameters.Add("@strat_" + (i+1) + "_name", stratNames[i]);
                }

                cmd.ExecuteNonQuery();

                return id;
            }
            catch (SqlException ex)
            {
                @global.Logger.ShowError(ex);
                return -1;
            }
            catch (Exception ex)
            {
                @global.Logger.ShowError(ex);
                return -1;
            }
            finally
            {
                if (reader != null && ! reader.IsClosed )
                {
                    reader.Close();
                }
            }
        }
	}
}
