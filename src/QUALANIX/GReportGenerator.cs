/*
 * Builds a report in the database for the selected indicators and then computes its statistics,
 * while a wizard screen shows progress. GetIndicators reads the selected, visible indicators for
 * the current target into Indicator objects. ClearOldReports empties the report tables, and
 * SetupHeader adds a report_list row and returns the new report id that every later step uses to
 * find its report_data rows. CalcAllRates then runs the rate steps in a fixed order, and most of
 * them are switched by a global.options flag. Later steps read columns that earlier steps wrote,
 * so the order must be kept. Most methods catch SqlException and log it through global.Logger
 * instead of rethrowing, so generation goes on with whatever rows were already written.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;

namespace QUALANIX
{

    /// <summary>
    /// Summary description for ReportGenerator.
    /// </summary>
    public class GReportGenerator : GWizardScreen
    {
        /// <summary>
        /// Designer-built controls: ShowStatus shows the current step text and WorkingSpinner shows
        /// the activity character that Spin advances.
        /// </summary>
        protected System.Windows.Forms.Label ProgressLabel;
        protected System.Windows.Forms.PictureBox PrettySidePicture;
        protected System.Windows.Forms.Label TitleLabel;
        protected System.Windows.Forms.GroupBox ProgressBox;
        protected System.Windows.Forms.Label WorkingSpinner;
        protected System.Collections.ArrayList indicators = null;
        protected System.Windows.Forms.Label WhatIsThisScreenFor;
        protected System.Windows.Forms.Label ReportLabel;
        protected System.Windows.Forms.Label IndicatorsLabel;
        protected System.Windows.Forms.Label StratsLabel;
        protected System.Windows.Forms.Label ShowReport;
        protected System.Windows.Forms.Label ShowIndicator;
        protected System.Windows.Forms.Label ShowStatus;
        protected System.Windows.Forms.Label ShowStratifiers;
        protected System.Windows.Forms.Label CurrentIndicatorLabel;
        protected System.Windows.Forms.Label ShowIndicatorProgress;
        protected int rowsRead = 0;

        /// <summary>
        /// Moves the spinner one frame forward, wrapping with modulo over spinnerChars; from index
        /// 3 it goes to (3 + 1) % 4 = 0 and shows "-" again. Most query helpers and rate steps call
        /// it before each statement.
        /// </summary>
        protected void Spin()
        {
            spinnerIndex = (spinnerIndex + 1) % spinnerChars.Length;
            WorkingSpinner.Text = spinnerChars[spinnerIndex];
        }

        /// <summary>
        /// Blanks the spinner label but keeps spinnerIndex, so the next Spin carries on from the
        /// frame after the last one shown.
        /// </summary>
        protected void SpinStop()
        {
            WorkingSpinner.Text = "";
        }

        /// <summary>
        /// Characters that TrimEnd strips so the trailing ", " left by the list-building loops in
        /// SetupHeader is removed.
        /// </summary>
        protected char[] commaspace = new char[] { ',', ' ' };
        int defx = global.MAXCOLS;
        private int spinnerIndex = 0;
        /// <summary>
        /// The four frames cycled by Spin; the array length sets the modulo used there.
        /// </summary>
        string[] spinnerChars = new string[] { "-", "\\", "|", "/" };


        // ==========================================================================================================

        /// <summary>
        ///  Required designer variable.
        /// </summary>
        protected System.ComponentModel.IContainer components;

        // ==========================================================================================================

        public GReportGenerator()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The following settings are variable by target, so they need to happen at runtime
            helpPage = global.Target == Target.Area ? Help.Generating_Report : Help.Generating_Report_Provider_Report_Wizard;
        }

        /// <summary>
        /// Lets the base screen do its cancel handling first, then writes a marker line to the log.
        /// </summary>
        public override void CancelScreen()
        {
            base.CancelScreen();
            global.Logger.Log("\nCancelling Report Generation\n");
        }

        /// <summary>
        /// Returns one Indicator for each selected, visible indicator row of the current target. On
        /// SqlException it logs the query and the error and returns the indicators read so far,
        /// which may be an empty list but is never null.
        /// </summary>
        protected ArrayList GetIndicators(SqlConnection conn)
        {
            string sql = null;
            System.Collections.ArrayList result = new ArrayList();
            SqlDataReader rdr = null;

            try
            {
                // The column order of this SELECT fixes the ordinals read below (0 = module … 12 =
                // risk_adj_method), so adding or moving a column means renumbering every Get call.
                // The target filter is 'Provider' only when global.Target is Provider; any other
                // target gives 'Area'.
                sql = "SELECT module,                " +
                    "   indicator_number,            " +
                    "   cast(id as int), " +
                    "   target,                      " +
                    "   colname,                     " +
                    "   summary_table,              " +
                    "   summarize_num,               " +
                    "   summarize_den,               " +
                    "   risk_adjust_discharge,       " +
                    "   risk_adjust_pop, " +
                    "   is_composite, " +
                    "   is_selected, " +
                    "   risk_adj_method " +
                    " FROM indicators  " +
                    " WHERE is_selected = 'Y' AND is_visible = 'Y' " +
                    " AND target = " + (global.Target == Target.Provider ? "'Provider'" : "'Area'");
                SqlCommand cmd = new SqlCommand(sql, conn);

                rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    // Chooses the summary table. When the POA rate calculation is off and
                    // risk_adj_method is "mcmc", the without-POA table is used; otherwise column 5
                    // (summary_table) is used. This matches the mcmc without-POA override in
                    // CalcPopRate.
                    string table = (!global.options.UsePOARateCalc && rdr.GetString(12)=="mcmc" ? "sum_provider_w_denom_wopoa" : rdr.GetString(5));

                    // GetInt16 requires indicator_number to be a smallint column, and the cast in
                    // the query is what makes GetInt32 valid for id. A NULL in any string column
                    // makes GetString throw a null-value exception that is not a SqlException, so
                    // it is not caught here.
                    Indicator ind = new Indicator(rdr.GetString(0), rdr.GetInt16(1), rdr.GetInt32(2), rdr.GetString(3), rdr.GetString(4),
                         	                      table, rdr.GetString(6), rdr.GetString(7), rdr.GetString(8), rdr.GetString(9), rdr.GetString(10), rdr.GetString(11));
                    
                    result.Add(ind);
                }
                // The reader is closed as soon as it is exhausted, so the connection can run other
                // commands before the method returns.
                rdr.Close();
                global.Logger.Log(result.Count + " indicators are selected for this report.");
            }

            catch (SqlException ex)
            {
                global.Logger.ShowQuery("Get indicators", sql);
                global.Logger.ShowError(ex.Message);
            }
            finally
            {
                // Only reached with an open reader when an exception cut the loop short; closing
                // it frees the connection for the next command.
                if (rdr != null && !rdr.IsClosed)
                    rdr.Close();
            }

            return result;
        }


        /// <summary>
        /// Opens the connection if needed and leaves it open for the caller. It empties the four
        /// area_ staging tables and report_data with TRUNCATE, and report_data_area,
        /// report_data_provider and report_list with DELETE. After this, SetupHeader finds no ids
        /// and starts again at 1.
        /// </summary>
        protected void ClearOldReports(SqlConnection conn)
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // The two-argument Query does not catch errors, so the first failing statement
                // skips the rest of the list and lands in the catch below.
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
                global.Logger.ShowError(ex);
            }
        }


        /// <summary>
        /// Calculate the the remaining rates that were not caculated using before stratifier combination
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="reportId"></param>
        protected void CalcAllRates(SqlConnection conn, int reportId)
        {
            // Runs every per-report calculation over the report_data rows of reportId. Each step
            // is an UPDATE or DELETE across the whole report, so the steps depend only on this
            // order and not on per-row loops.
            string sql;
            SqlCommand cmd;
            try
            {
                // Suppression runs first, so deleted small cells never get rates or show up in the
                // later counts.
                Spin();
                if (global.options.ApplyCellSuppression)
                    CalcCellSuppress(conn, reportId);

                Spin();
                // Not gated by an option: the later steps divide by expected_rate and use
                // observed_rate, so these must always exist.
                CalcObservedAndExpected(conn, reportId);

                Spin();
                // Population rates must be in place before risk adjustment, because
                // risk_adjusted_rate is observed / expected * pop_rate.
                if (global.options.CalculatePopRate)
                    CalcPopRate(conn, reportId);

                Spin();
                // Risk adjustment also runs when only smoothed rates are requested, because every
                // smoothing formula reads risk_adjusted_rate.
                if (global.options.CalculateRiskAdjustedRates || global.options.CalculateSmoothedRates)
                    CalcRiskAdjust(conn, reportId);

                Spin();
                if (global.options.CalculateOERatio)
                    CalcOERatio(conn, reportId);

                Spin();
                // Confidence intervals come before smoothing because they write observed_se, which
                // the 'obsv' smoothing formula reads.
                if (global.options.CalculateConfidenceInterval)
                    CalcConfidenceIntervals(conn, reportId);

                Spin();
                if (global.options.CalculateSmoothedRates)
                    CalcSmoothedRates(conn, reportId);

                Spin();
                // Clamping to 0..1 works on plain fractions, so it has to come before the RatesPer
                // scaling; run afterwards, a scaled value such as 12.3 per 1000 would be cut to 1.
                CalcTruncateRates(conn, reportId);

                Spin();
                // With RatesPer at 1 the rates stay as fractions; any other value multiplies them,
                // for example by 1000 to give rates per thousand.
                if (global.options.RatesPer != 1)
                    CalcRatesPer(conn, reportId);

                Spin();
                // Counts cells that have outcomes but no denominator for indicators with has_rates
                // = 'Y'. A non-zero count is only reported as a data error, and generation goes
                // on.
                sql = " SELECT COUNT(*) FROM report_data rd "
                        + " JOIN indicators ind ON ind.indicator_number = rd.indicator_number AND ind.module = rd.module "
                        + " WHERE rd.report_id = " + reportId
                        + " AND rd.observed_numerator > 0 AND rd.observed_denominator IS NULL AND ind.has_rates = 'Y'";
                cmd = new SqlCommand(sql, conn);
                int strats = (int)cmd.ExecuteScalar();
                Spin();
                if (strats > 0)
                    global.Logger.ShowError("Data Error: Observed outcomes found in " + strats + " stratified cells that do not have populations from the census data.");

            }
            catch (SqlException ex)
            {
                global.Logger.ShowError(ex);
            }
        }
        /// <summary>
        /// Calculate observed and expected rates for the report
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="reportId"></param>
        protected void CalcObservedAndExpected(SqlConnection conn, int reportId)
        {
            // Sets observed_rate and expected_rate on every row of the report. Any SqlException is
            // logged, and the rows keep whatever values they had before.
            try
            {
                string sql;
                SqlCommand cmd;

                // Calculate Observed and Expected Rates
                sql = " UPDATE report_data SET "
                    + "  observed_rate = (1.0 * observed_numerator / observed_denominator) "
                    + " WHERE report_id = " + reportId + " AND observed_denominator <> 0  "
                    + "; UPDATE report_data SET "
                    + "  expected_rate = (1.0 * expected_numerator / ISNULL(pcount, observed_denominator)) "
                    + " WHERE report_id = " + reportId + " AND ISNULL(pcount, observed_denominator) <> 0 ";
                ShowStatus.Text = "Calculating Rates";
                // Both UPDATEs run as one batch split by ';'. The 1.0 * forces non-integer
                // division, so 3 / 40 gives 0.075 instead of 0. The expected rate divides by
                // pcount when pcount is not NULL and by observed_denominator otherwise, and rows
                // whose divisor is 0 are left unchanged.
                cmd = new SqlCommand(sql, conn);
                cmd.ExecuteNonQuery();

            }
            catch (SqlException ex)
            {
                global.Logger.ShowError(ex);
            }
        }


        /// <summary>
        /// Adds one row per indicator with is_total_row 'Y' and strat1 'TOTAL', holding the sums of
        /// that indicator's non-total rows. It does nothing unless the CalculateTotals option is
        /// on.
        /// </summary>
        protected void CalcTotalRow(SqlConnection conn, int reportId, Indicator ind)
        {
            if (!global.options.CalculateTotals)
                return;

            try
            {
                string sql;
                SqlCommand cmd;

                // INSERT TOTALS
                sql = "INSERT INTO report_data (report_id, module, " + "indicator_number, " +
                    "is_total_row, strat1,  observed_numerator, observed_denominator, expected_numerator, expected_dse) " +
                    "SELECT " + reportId + ", " + ind.quotedModule + ", " + ind.indicatorNumber + ", 'Y', 'TOTAL', " +
                    " SUM(observed_numerator), " +
                    "SUM(observed_denominator), " +
                    "SUM(expected_numerator), " +
                    "sum(expected_dse) " +
                    "  FROM report_data " +
                    " WHERE report_id = " + reportId +
                    " AND module = " + ind.quotedModule +
                    " AND indicator_number = " + ind.indicatorNumber +
                    " AND is_total_row = 'N'";

                // Only raw sums are inserted; the row's rates come from the report-wide UPDATEs in
                // CalcAllRates, so a total row gets rates only if it exists before those run. The
                // is_total_row = 'N' filter keeps an existing total from being summed into a new
                // one. If no non-total rows match, the aggregate still returns one row, so a total
                // with NULL sums is inserted.
                cmd = new SqlCommand(sql, conn);
                Spin();
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                global.Logger.ShowError(ex);
            }
        }

        /// <summary>
        /// Scales the eight rate and confidence-limit columns by RatesPer, so 0.0123 with RatesPer
        /// 1000 becomes 12.3. pop_rate, oe_ratio and the standard errors are not scaled, and
        /// running this twice on one report would scale it twice.
        /// </summary>
        protected void CalcRatesPer(SqlConnection conn, int reportId)
        {
            try
            {
                string sql;
                SqlCommand cmd;

                int ratesPer = global.options.RatesPer;

                if (ratesPer != 1)
                {  // or any value for not original calc rates
                    sql = "UPDATE report_data " +
                                " SET observed_rate = observed_rate * " + ratesPer +
                                ", expected_rate = expected_rate * " + ratesPer +
                                ", risk_adjusted_rate = risk_adjusted_rate * " + ratesPer +
                                ", smoothed_rate = smoothed_rate * " + ratesPer +
                                ", observed_ci_low = observed_ci_low * " + ratesPer +
                                ", observed_ci_high = observed_ci_high * " + ratesPer +
                                ", risk_adj_ci_low = risk_adj_ci_low * " + ratesPer +
                                ", risk_adj_ci_high = risk_adj_ci_high * " + ratesPer +
                                " WHERE report_id = @REPORTID";

                    cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@REPORTID", reportId);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                global.Logger.ShowError(ex);
            }
        }

        /// <summary>
        /// Clamps one column of the report into 0..1 with two UPDATEs and logs how many rows each
        /// one changed. It has no catch of its own, so a SqlException goes to the caller. colname
        /// is put straight into the SQL text, so it must be a real column name.
        /// </summary>
        protected void TruncateRate(SqlConnection conn, int reportId, string colname)
        {
            Spin();
            string sql = "UPDATE report_data SET " + colname + " = 0"
                + "  WHERE report_id = " + reportId + " AND " + colname + " < 0";

            SqlCommand cmd = new SqlCommand(sql, conn);
            int count = cmd.ExecuteNonQuery();
            if (count > 0)
                global.Logger.Log("Adjusted " + colname + " = 0 for " + count + " rows");

            Spin();
            sql = "UPDATE report_data SET " + colname + " = 1"
                + "  WHERE report_id = " + reportId + " AND " + colname + "> 1";

            cmd = new SqlCommand(sql, conn);
            count = cmd.ExecuteNonQuery();
            if (count > 0)
                global.Logger.Log("Adjusted " + colname + " = 1 for " + count + " rows");
        }

        /// <summary>
        /// Clamps the expected, risk-adjusted and both pairs of confidence-limit columns.
        /// observed_rate is not clamped here, and smoothed_rate is clamped inside
        /// CalcSmoothedRates. The first failure skips the remaining columns.
        /// </summary>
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
                global.Logger.ShowError(ex);
            }
        }

        /// <summary>
        /// Deletes report cells with too few cases. A size below 1, or suppression being off, means
        /// nothing is removed.
        /// </summary>
        protected void CalcCellSuppress(SqlConnection conn, int reportId)
        {
            if (!global.options.ApplyCellSuppression || global.options.CellSuppressionSize < 1)
                return;
            try
            {
                string sql;
                SqlCommand cmd;
                int cnt;

                int minSize = global.options.CellSuppressionSize;

                sql = "DELETE report_data "
                        + "WHERE report_id = @REPORTID "
                        + "AND ( observed_numerator < @MIN "
                        + "OR observed_denominator < @MIN "
                        + "OR observed_denominator - observed_numerator < @MIN)";

                // A cell is removed when its numerator, its denominator or its non-event count is
                // below the minimum. With a minimum of 11: 5 of 200 is removed, 195 of 200 is
                // removed (200 − 195 = 5), and 20 of 200 is kept. NULL values never satisfy a
                // comparison, so they cannot trigger a deletion by themselves.
                cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@REPORTID", reportId);
                cmd.Parameters.AddWithValue("@MIN", minSize);

                cnt = cmd.ExecuteNonQuery();
                global.Logger.Log("Cell supression (size = " + minSize + ") deleted " + cnt + " cells.");
            }
            catch (SqlException ex)
            {
                global.Logger.ShowError(ex);
            }
        }

        /// <summary>
        /// risk_adjusted_rate = observed_rate / expected_rate * pop_rate; for example 0.06 / 0.04 *
        /// 0.05 = 0.075. Rows with expected_rate 0 are skipped, and a NULL pop_rate gives a NULL
        /// result.
        /// </summary>
        protected void CalcRiskAdjust(SqlConnection conn, int reportId)
        {
            try
            {
                string sql;
                SqlCommand cmd;

                sql = " UPDATE report_data "
                    + " SET risk_adjusted_rate = observed_rate / expected_rate * pop_rate "
                    + " FROM report_data "
                    + " WHERE expected_rate <> 0 AND report_id = " + reportId;
                cmd = new SqlCommand(sql, conn);
                cmd.ExecuteNonQuery();

            }
            catch (SqlException ex)
            {
                global.Logger.ShowError(ex);
            }

        }

        /// <summary>
        /// oe_ratio = observed_rate / expected_rate, so 0.06 / 0.04 gives 1.5; rows with
        /// expected_rate 0 are skipped. RatesPer does not scale this column.
        /// </summary>
        protected void CalcOERatio(SqlConnection conn, int reportId)
        {
            try
            {
                string sql;
                SqlCommand cmd;
                sql = " UPDATE report_data "
                    + " SET oe_ratio = observed_rate / expected_rate "
                    + " FROM report_data "
                    + " WHERE expected_rate <> 0 AND report_id = " + reportId;
                cmd = new SqlCommand(sql, conn);
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                global.Logger.ShowError(ex);
            }

        }

        /// <summary>
        /// Copies pop_rate and signal from indicator_rates onto each cell, matching on module and
        /// indicator number. The join to ra_parameters accepts a rate row whose has_poa equals the
        /// parameter value or is the wildcard 'X'. has_povcat must be 'X' or match the
        /// UsePovcatRiskAdjustment option. Rows whose pop_rate is not above 0 are never copied.
        /// </summary>
        protected void CalcPopRate(SqlConnection conn, int reportId)
        {
            SqlCommand cmd;
            string sql = null;

            try
            {
                sql = " UPDATE report_data "
                 + " SET pop_rate = pop.pop_rate, signal = pop.signal"
                 + " FROM report_data "
                 + " JOIN indicator_rates pop "
                        + "     ON report_data.module = pop.module "
                        + "    AND report_data.indicator_number = pop.indicator_number "
                + " JOIN ra_parameters parm ON parm.has_poa = pop.has_poa OR pop.has_poa = 'X' "
                + " WHERE pop.pop_rate > 0 "
                        + " AND ( has_povcat = 'X' OR has_povcat = " + (global.options.UsePovcatRiskAdjustment ? "'Y'" : "'N'") + ")"
                 + " AND report_id = " + reportId;

                cmd = new SqlCommand(sql, conn);
                cmd.ExecuteNonQuery();

                // When the POA calculation is off, 'mcmc' indicators get a second pass that
                // overwrites their values with the without-POA rate and signal, matching the table
                // GetIndicators picked. Cells whose pop_rate_wopoa is not above 0 keep the value
                // from the first pass.
                if (!global.options.UsePOARateCalc)
                {
                    sql = " UPDATE report_data "
                        + " SET pop_rate = pop.pop_rate_wopoa, signal = pop.signal_wopoa"
                        + " FROM report_data "
                        + " JOIN indicator_rates pop "
                        + "     ON report_data.module = pop.module "
                        + "    AND report_data.indicator_number = pop.indicator_number "
                        + " JOIN ra_parameters parm ON parm.has_poa = pop.has_poa OR pop.has_poa = 'X' "
                        + " JOIN indicators ON report_data.module = indicators.module AND report_data.indicator_number = indicators.indicator_number "
                        + " WHERE indicators.risk_adj_method = 'mcmc' "
                        + " AND pop.pop_rate_wopoa > 0 "
                        + " AND ( has_povcat = 'X' OR has_povcat = " + (global.options.UsePovcatRiskAdjustment ? "'Y'" : "'N'") + ")"
                        + " AND report_id = " + reportId;

                    cmd = new SqlCommand(sql, conn);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                // sql holds whichever of the two statements was built last, so the logged text is
                // the one that failed.
                global.Logger.ShowSQLError(sql, ex);
            }
        }

        /// <summary>
        /// Shrinks risk_adjusted_rate toward pop_rate using one of three formulas chosen by the
        /// indicator's risk_adj_method: 'mcmc', 'obsv', or any other value. A NULL risk_adj_method
        /// fails all three filters, so such rows get no smoothed rate. Query(conn, sql) does not
        /// catch, so a failure skips the remaining statements and is logged with the statement that
        /// failed.
        /// </summary>
        protected void CalcSmoothedRates(SqlConnection conn, int reportId)
        {
            string sql = null;
            try
            {
                if (global.options.CalculateSmoothedRates)
                {
                    // Calculate smoothed values. This is done after the two-step process of creating the raw values,
                    // so that we have the latitude to replace the population averages and/or margin of error
                    // if the user wants.
                    // (smoothed = observed + signal / (signal + Square(pop / observed / observed_denom * sqrt(dse)) *
                    // (risk_adjusted - pop) 
                    sql = " UPDATE report_data "
                        + " SET smoothed_rate = pop_rate + "
                        + "   signal / (signal + SQUARE(pop_rate / expected_rate / observed_denominator * SQRT(expected_dse))) *"
                        + "   (risk_adjusted_rate - pop_rate)"
                        + " FROM report_data "
                        + " JOIN indicators ind On report_data.module = ind.module and report_data.indicator_number = ind.indicator_number "
                        + " WHERE report_id = " + reportId + " AND observed_denominator <> 0 AND expected_rate <> 0 AND expected_dse <> 0 "
                        + " And ind.risk_adj_method = 'mcmc'";
                    // For 'mcmc' the weight is w = signal / (signal + noise²), where noise =
                    // pop_rate / expected_rate / observed_denominator * sqrt(expected_dse). For
                    // example, signal 0.0004 and noise 0.02 give w = 0.5, so with risk-adjusted
                    // 0.08 and pop 0.05 the result is 0.05 + 0.5 * 0.03 = 0.065.
                    ShowStatus.Text = "Calculating Smoothed Rates ";
                    Query(conn, sql);

                    sql = " UPDATE report_data "
                        + " SET smoothed_rate = (risk_adjusted_rate * ( 1.0 / (1.0 + square(observed_se)))) + (1.0 - "
                        + " 1.0 / (1.0 + square(observed_se))) * pop_rate "
                        + " FROM report_data "
                        + " JOIN indicators ind On report_data.module = ind.module and report_data.indicator_number = ind.indicator_number "
                        + " WHERE report_id = " + reportId + " AND observed_denominator <> 0 AND expected_rate <> 0 AND expected_dse <> 0 "
                        + " And ind.risk_adj_method = 'obsv'";
                    // For 'obsv' the risk-adjusted rate gets weight 1 / (1 + observed_se²) and
                    // pop_rate gets the rest; se 0.1 gives about 0.990 and 0.010. observed_se is
                    // written only by CalcConfidenceIntervals, and if it is NULL the result is
                    // NULL.
                    ShowStatus.Text = "Calculating Smoothed Rates ";
                    Query(conn, sql);

                    sql = " UPDATE report_data "
                        + " SET smoothed_rate = pop_rate + "
                        + "   signal / (signal + SQUARE((pop_rate / expected_rate) * ( 1.0 / observed_denominator) * SQRT(expected_dse))) *"
                        + "   (risk_adjusted_rate - pop_rate)"
                        + " FROM report_data "
                        + " JOIN indicators ind On report_data.module = ind.module and report_data.indicator_number = ind.indicator_number "
                        + " WHERE report_id = " + reportId + " AND observed_denominator <> 0 AND expected_rate <> 0 AND expected_dse <> 0 "
                        + " AND ind.risk_adj_method != 'mcmc' AND ind.risk_adj_method != 'obsv' ";
                    // The remaining methods use the same shrinkage as 'mcmc', with the division by
                    // observed_denominator written as a multiplication by its reciprocal.
                    ShowStatus.Text = "Calculating Smoothed Rates ";
                    Query(conn, sql);

                    sql = "UPDATE report_data SET smoothed_rate = 0"
                        + "  WHERE report_id = " + reportId + " AND smoothed_rate < 0";
                    // Query returns the number of rows changed, so the log shows how many smoothed
                    // values were raised to 0 and below how many were lowered to 1.
                    int count = Query(conn, sql);
                    if (count > 0)
                        global.Logger.Log("Adjusted smoothed = 0 for " + count + " rows");

                    sql = "UPDATE report_data SET smoothed_rate = 1"
                        + "  WHERE report_id = " + reportId + " AND smoothed_rate > 1";
                    count = Query(conn, sql);
                    if (count > 0)
                        global.Logger.Log("Adjusted smoothed rate = 1 for " + count + " rows");

                }
            }
            catch (SqlException ex)
            {
                global.Logger.ShowSQLError(sql, ex);
            }

        }

        /// <summary>
        /// Writes standard errors and confidence limits for observed and/or risk-adjusted rates. It
        /// returns early when the option is off or neither kind of rate is requested. A
        /// ConfidenceIntervalPercent of 90 picks the 90% multiplier, and any other value picks the
        /// 95% one.
        /// </summary>
        protected void CalcConfidenceIntervals(SqlConnection conn, int reportId)
        {
            if (!global.options.CalculateConfidenceInterval)
                return;

            SqlCommand cmd;
            string sql;
            int count;

            bool doRA = global.options.CalculateRiskAdjustedRates;
            bool doEX = global.options.CalculateExpectedRates;
            bool doOB = global.options.CalculateObservedRates;

            if (!doRA && !doOB)
                return;

            double deflection = (global.options.ConfidenceIntervalPercent == 90 ? global.ConfInterval_90Pct : global.ConfInterval_95Pct);

            try
            {
                // calculate variances

                if (doRA)
                {
                    // Risk-adjusted statistics (always do exp because RA is based on expected)
                    sql = "UPDATE report_data "
                        + " SET expected_se = SQRT(expected_dse) / observed_denominator"
                        + " * pop_rate / expected_rate"
                        + " FROM report_data "
                        + " WHERE expected_dse IS NOT NULL AND observed_denominator > 0 AND expected_rate > 0 "
                        + " AND report_id = " + reportId;

                    // expected_se = sqrt(expected_dse) / observed_denominator * pop_rate /
                    // expected_rate. For example, dse 16, denominator 400, pop 0.05 and expected
                    // 0.04 give 4 / 400 * 1.25 = 0.0125. Rows with no dse, or a non-positive
                    // denominator or expected rate, are skipped.
                    cmd = new SqlCommand(sql, conn);
                    count = cmd.ExecuteNonQuery();

                    sql = "UPDATE report_data "
                        + " SET expected_se = SQRT((Observed_rate * (1 - observed_rate)) / observed_denominator) "
                        + "  FROM report_data " + " rd "
                        + "  Join indicators ind ON ind.module = rd.module AND ind.indicator_number = rd.indicator_number"
                        + " WHERE risk_adj_method = 'obsv' "
                        + " AND observed_denominator > 0 AND expected_rate > 0 "
                        + " AND rd.report_id = " + reportId;

                    // For 'obsv' indicators this runs second and overwrites expected_se with the
                    // binomial error of the observed rate; rate 0.1 over 100 gives sqrt(0.09 /
                    // 100) = 0.03.
                    cmd = new SqlCommand(sql, conn);
                    count = cmd.ExecuteNonQuery();
                }

                if (doOB)
                {
                    // Observed statistics
                    sql = "UPDATE report_data "
                       + " SET observed_se = SQRT((Observed_rate * (1 - observed_rate)) / observed_denominator)"
                       + " WHERE report_id = " + reportId + " AND observed_denominator <> 0";

                    // observed_se uses the same binomial formula on every row with a non-zero
                    // denominator. The 'obsv' smoothing step reads it later.
                    cmd = new SqlCommand(sql, conn);
                    count = cmd.ExecuteNonQuery();
                }

                // Create Clauses for both.

                sql = "UPDATE report_data SET ";
                // The SET list has a part for each kind of rate requested, with a comma only when
                // both are present. The early return guarantees at least one, so the list is never
                // empty. Each limit is the rate ± se × multiplier; for example 0.1 ± 0.03 × the
                // multiplier.
                if (doOB)
                    sql += " observed_ci_low = observed_rate - observed_se * " + deflection
                        + ",  observed_ci_high = observed_rate + observed_se * " + deflection;

                if (doRA)
                    sql += (doOB ? ", " : "") + " risk_adj_ci_low = risk_adjusted_rate - expected_se * " + deflection
                        + ",  risk_adj_ci_high = risk_adjusted_rate + expected_se * " + deflection;

                sql += " WHERE report_id = " + reportId;
                // In debug mode the whole composed UPDATE is logged before it runs.
                if (debug.showEveryQuery) global.Logger.Log("QUERY: \n\n" + sql + "\n");

                cmd = new SqlCommand(sql, conn);
                count = cmd.ExecuteNonQuery();

                // Force smoothed_cl and _ch within 0..1.  Use Math.Max?
                sql = "";
                // One batch of up to four UPDATEs pulls the limits back into 0..1. ExecuteNonQuery
                // reports the total for the batch, so the logged count covers every clamped limit.
                if (doOB)
                    sql += " UPDATE report_data SET observed_ci_low = 0 WHERE report_id = " + reportId + " AND observed_ci_low < 0 \n"
                         + " UPDATE report_data SET observed_ci_high = 1 WHERE report_id = " + reportId + " AND observed_ci_high > 1 \n";

                if (doRA)
                    sql += " UPDATE report_data SET risk_adj_ci_low = 0 WHERE report_id = " + reportId + " AND risk_adj_ci_low < 0 \n"
                         + " UPDATE report_data SET risk_adj_ci_high = 1 WHERE report_id = " + reportId + " AND risk_adj_ci_high > 1 \n";

                cmd = new SqlCommand(sql, conn);
                count = cmd.ExecuteNonQuery();
                if (count > 0)
                    global.Logger.Log("Adjusted " + count + " confidence intervals for < 0 and > 1");

            }
            catch (SqlException ex)
            {
                global.Logger.ShowError(ex);
            }
        }

        /// <summary>
        /// Shortcut version
        /// </summary>
        protected int Query(SqlConnection conn, string msg, string query)
        {
            // Same as the timed overload, using the short query timeout from the options.
            return Query(conn, msg, query, global.options.QueryShortTimeout);
        }

        /// <summary>
        /// Runs one statement with the given timeout, then logs its row count and how long it took,
        /// rounded to 0.1 s (2.46 s is shown as "2.5s"). It catches every exception, shows it, and
        /// returns -1, so callers must treat -1 as failure because they never see the exception
        /// itself.
        /// </summary>
        protected int Query(SqlConnection conn, string msg, string query, int timeout)
        {
            try
            {
                Spin();
                DateTime start = DateTime.Now;
                if (debug.showEveryQuery) global.Logger.ShowQuery(msg, query);

                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.CommandTimeout = timeout;
                int count = cmd.ExecuteNonQuery();
                TimeSpan diff = (DateTime.Now - start);
                double roundedSecs = Math.Round(diff.TotalSeconds, 1);
                string sRoundedSecs = string.Format("{0:0.0}", roundedSecs);

                global.Logger.Log("-- " + msg + " rows: " + count + " (" + sRoundedSecs + "s)");

                // The long-query warning appears only when debug.showEveryQuery is on, even if the
                // duration is over the limit.
                if (roundedSecs > debug.queryDurationWarning && debug.showEveryQuery)
                    global.Logger.ShowError("--- LONG QUERY " + sRoundedSecs + "\n\n");

                if (debug.showEveryQuery)
                    global.Logger.Log("");

                return count;
            }
            catch (Exception ex)        // shouldn't happen with change to ignore warnings
            {
                global.Logger.ShowError("Error with " + msg + ": " + ex.Message);
                return -1;
            }
        }
        /// <summary>
        /// Runs a query without timing.
        /// </summary>
        protected int Query(SqlConnection conn, string query)
        {
            // Unlike the timed overload, this one lets exceptions reach the caller, which is why
            // ClearOldReports and CalcSmoothedRates wrap their calls in try/catch. It returns the
            // number of rows affected.
            Spin();
            if (debug.showEveryQuery) global.Logger.ShowQuery("Report Generation", query);

            SqlCommand cmd = new SqlCommand(query, conn);
            cmd.CommandTimeout = global.options.QueryShortTimeout;
            int count = cmd.ExecuteNonQuery();

            return count;
        }

        /// <summary>
        /// Insert this new report into the report list
        /// </summary>
        /// <param name="conn"> database connection</param>
        /// <param name="target">provider or area report</param>
        /// <param name="stratNames">description for the new report</param>
        /// <returns></returns>
        protected int SetupHeader(SqlConnection conn, string target, ArrayList stratNames)
        {
            // Returns the new report's id, or -1 after logging any exception. The id is the
            // largest existing id plus 1: 7 gives 8, and an empty report_list (MAX gives NULL)
            // gives 1.
            global.Logger.iAmAt("In Setup Report Header -- GreportGenerator.SetupHeader() -- Target=" + target);
            SqlDataReader rdr = null;
            
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                string sql;
                SqlCommand cmd;
                object value;

                // get new report id
                sql = "SELECT MAX(id) FROM report_list";
                cmd = new SqlCommand(sql, conn);
                value = cmd.ExecuteScalar();
                int newReportId;

                if (value == System.DBNull.Value)
                    newReportId = 1;
                else
                    newReportId = ((int)value) + 1;

                global.Logger.Log("\nCreating " + target + " report id = " + newReportId);

                //  add row to report_list
                SqlParameter sparam1 = new SqlParameter("@id", SqlDbType.Int);
                SqlParameter sparam2 = new SqlParameter("@name", SqlDbType.VarChar, 100);
                SqlParameter sparam3 = new SqlParameter("@target", SqlDbType.VarChar, 30);
                SqlParameter sparam4 = new SqlParameter("@num_strats", SqlDbType.Int);
                SqlParameter sparam5 = new SqlParameter("@strats", SqlDbType.VarChar, 300);
                SqlParameter sparam6 = new SqlParameter("@date_generated", SqlDbType.DateTime);
                SqlParameter sparam8 = new SqlParameter("@source_data_filename", SqlDbType.VarChar, 200);

                SqlParameter sparam12 = new SqlParameter("@loaded_from", SqlDbType.VarChar, 10);

                SqlParameter sparam13 = new SqlParameter("@has_observed_rates",         SqlDbType.VarChar, 1);
                SqlParameter sparam14 = new SqlParameter("@has_expected_rates",         SqlDbType.VarChar, 1);
                SqlParameter sparam15 = new SqlParameter("@has_pop_rates",              SqlDbType.VarChar, 1);
                SqlParameter sparam16 = new SqlParameter("@has_oe_ratio",               SqlDbType.VarChar, 1);
                SqlParameter sparam17 = new SqlParameter("@has_risk_adj_rates",         SqlDbType.VarChar, 1);
                SqlParameter sparam18 = new SqlParameter("@has_smoothed_rates",         SqlDbType.VarChar, 1);
                SqlParameter sparam19 = new SqlParameter("@has_conf_interval",          SqlDbType.VarChar, 1);
                SqlParameter sparam20 = new SqlParameter("@has_cell_suppression",       SqlDbType.VarChar, 1);
                SqlParameter sparam21 = new SqlParameter("@indicators_as_columns",      SqlDbType.VarChar, 1);
                SqlParameter sparam22 = new SqlParameter("@show_indicator_names",       SqlDbType.VarChar, 1);
                SqlParameter sparam23 = new SqlParameter("@rates_per",                  SqlDbType.Int);
                SqlParameter sparam24 = new SqlParameter("@supression_size",            SqlDbType.SmallInt);

                string sql1 = "INSERT INTO report_list(id, name, target, num_strats, strats, " +
                    "has_observed_rates, has_expected_rates, has_risk_adj_rates, has_smoothed_rates, " +
                    "has_conf_interval, has_cell_suppression, indicators_as_columns, show_indicator_names, " +
                    "has_pop_rates, has_oe_ratio, " +
                    "rates_per, supression_size, date_generated, source_data_filename, loaded_from, ";

                string sql2 = "VALUES (@id, @name, @target, @num_strats, @strats, " +
                     "@has_observed_rates, @has_expected_rates, @has_risk_adj_rates, @has_smoothed_rates, " +
                     "@has_conf_interval, @has_cell_suppression, @indicators_as_columns, @show_indicator_names, " +
                     "@has_pop_rates, @has_oe_ratio, " +
                     "@rates_per, @supression_size, @date_generated, @source_data_filename, @loaded_from, ";

                // append strat name columns
                string stratstring = "";
                // Adds one strat_N_name column and parameter per stratifier and joins the names
                // for the strats column. "Age" and "Sex" give strat_1_name and strat_2_name, and
                // the string "Age, Sex, ".
                for (int i = 0; i < stratNames.Count; i++)
                {
                    sql1 += "strat_" + (i + 1) + "_name, ";
                    sql2 += "@strat_" + (i + 1) + "_name, ";
                    stratstring += ((stratNames[i].ToString()) + ", ");
                }

                // Strips the trailing ", " before the closing parenthesis is added. With no
                // stratifiers it strips the separator after loaded_from instead, so the statement
                // is still valid.
                sql1 = sql1.TrimEnd(commaspace);
                sql2 = sql2.TrimEnd(commaspace);

                // Populate final parameter values
                sparam1.Value = newReportId;
                sparam2.Value = global.options.ReportTitle;
                sparam3.Value = target;
                sparam4.Value = stratNames.Count;
                sparam5.Value = stratstring.TrimEnd(commaspace);
                sparam6.Value = DateTime.Now;
                sparam12.Value = "Wizard";
                // A report built without a loaded input file stores the literal "(unknown)" as its
                // source name.
                if (global.options.LoadedInputFilename == null)
                    sparam8.Value = "(unknown)";
                else
                    sparam8.Value = global.options.LoadedInputFilename;

                // Build up insert statement and add parameters
                sql = sql1 + ")  " + sql2 + ")";
                global.Logger.ShowQuery("Create Report Entry", sql);
                cmd = new SqlCommand(sql, conn);
                // SqlClient matches parameters by name, so the order in which they are added does
                // not need to follow the column list.
                cmd.Parameters.Add(sparam1);
                cmd.Parameters.Add(sparam2);
                cmd.Parameters.Add(sparam3);
                cmd.Parameters.Add(sparam4);
                cmd.Parameters.Add(sparam5);
                cmd.Parameters.Add(sparam6);
                cmd.Parameters.Add(sparam12);
                cmd.Parameters.Add(sparam8);

                cmd.Parameters.Add(sparam13);
                cmd.Parameters.Add(sparam16);
                cmd.Parameters.Add(sparam15);
                cmd.Parameters.Add(sparam14);
                cmd.Parameters.Add(sparam17);
                cmd.Parameters.Add(sparam18);
                cmd.Parameters.Add(sparam19);
                cmd.Parameters.Add(sparam20);
                cmd.Parameters.Add(sparam21);
                cmd.Parameters.Add(sparam22);
                cmd.Parameters.Add(sparam23);
                cmd.Parameters.Add(sparam24);

                // These values are set after the parameters are added; that still works because
                // the values are read only when the command runs.
                sparam13.Value = (global.options.CalculateObservedRates ? "Y" : "N");
                sparam14.Value = (global.options.CalculateExpectedRates ? "Y" : "N");

                sparam16.Value = (global.options.CalculateOERatio ? "Y" : "N");
                sparam15.Value = (global.options.CalculatePopRate ? "Y" : "N");

                sparam17.Value = (global.options.CalculateRiskAdjustedRates ? "Y" : "N");
                sparam18.Value = (global.options.CalculateSmoothedRates ? "Y" : "N");

                sparam19.Value = (global.options.CalculateConfidenceInterval ? "Y" : "N");
                sparam20.Value = (global.options.ApplyCellSuppression ? "Y" : "N");
                sparam21.Value = (global.options.ShowIndicatorsAsColumns ? "Y" : "N");
                sparam22.Value = (global.options.ShowIndicatorNames ? "Y" : "N");
                sparam23.Value = global.options.RatesPer;
                sparam24.Value = global.options.CellSuppressionSize;

                // The stratifier names are bound through the name/value overload, which infers the
                // type from each value.
                for (int i = 0; i < stratNames.Count; i++)
                    cmd.Parameters.Add("@strat_" + (i + 1) + "_name", stratNames[i]);

                cmd.ExecuteNonQuery();
                return (newReportId);
            }
            catch (SqlException e)
            {
                global.Logger.ShowError(e);
                return -1;
            }
            catch (Exception f)
            {
                global.Logger.ShowError(f);
                return -1;
            }
            finally
            {
                if (rdr != null)
                    if (!rdr.IsClosed)
                        rdr.Close();
            }
        }

        /// <summary>
        /// Designer layout: builds the progress labels inside ProgressBox, places ProgressBox and
        /// the spinner in the base screen's WorkArea, and loads the side picture from the class's
        /// resources. Each SetChildIndex(x, 0) moves x to the front, so the last one called
        /// (ProgressPanel) ends up on top.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GReportGenerator));
            this.ReportLabel = new System.Windows.Forms.Label();
            this.IndicatorsLabel = new System.Windows.Forms.Label();
            this.ShowReport = new System.Windows.Forms.Label();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.ShowIndicator = new System.Windows.Forms.Label();
            this.ShowStatus = new System.Windows.Forms.Label();
            this.PrettySidePicture = new System.Windows.Forms.PictureBox();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.WhatIsThisScreenFor = new System.Windows.Forms.Label();
            this.ProgressBox = new System.Windows.Forms.GroupBox();
            this.ShowIndicatorProgress = new System.Windows.Forms.Label();
            this.CurrentIndicatorLabel = new System.Windows.Forms.Label();
            this.StratsLabel = new System.Windows.Forms.Label();
            this.ShowStratifiers = new System.Windows.Forms.Label();
            this.WorkingSpinner = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            this.ProgressBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // WorkArea
            // 
            this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.WorkArea.Controls.Add(this.WorkingSpinner);
            this.WorkArea.Controls.Add(this.ProgressBox);
            this.WorkArea.Controls.Add(this.WhatIsThisScreenFor);
            this.WorkArea.Controls.Add(this.TitleLabel);
            // 
            // WorkArea.DockPadding
            // 
            this.WorkArea.DockPadding.All = 46;
            this.WorkArea.Name = "WorkArea";
            this.WorkArea.Size = new System.Drawing.Size(368, 440);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 488);
            this.Buttons.Name = "Buttons";
            this.Buttons.Size = new System.Drawing.Size(722, 32);
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Name = "ProgressPanel";
            this.ProgressPanel.Size = new System.Drawing.Size(144, 440);
            // 
            // Banner
            // 
            this.Banner.Name = "Banner";
            this.Banner.Size = new System.Drawing.Size(936, 46);
            // 
            // ReportLabel
            // 
            this.ReportLabel.AutoSize = true;
            this.ReportLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.ReportLabel.ForeColor = System.Drawing.Color.Black;
            this.ReportLabel.Location = new System.Drawing.Point(16, 24);
            this.ReportLabel.Name = "ReportLabel";
            this.ReportLabel.Size = new System.Drawing.Size(47, 17);
            this.ReportLabel.TabIndex = 0;
            this.ReportLabel.Text = "Report:";
            // 
            // IndicatorsLabel
            // 
            this.IndicatorsLabel.AutoSize = true;
            this.IndicatorsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.IndicatorsLabel.ForeColor = System.Drawing.Color.Black;
            this.IndicatorsLabel.Location = new System.Drawing.Point(16, 56);
            this.IndicatorsLabel.Name = "IndicatorsLabel";
            this.IndicatorsLabel.Size = new System.Drawing.Size(64, 17);
            this.IndicatorsLabel.TabIndex = 1;
            this.IndicatorsLabel.Text = "Indicators:";
            // 
            // ShowReport
            // 
            this.ShowReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ShowReport.ForeColor = System.Drawing.Color.Black;
            this.ShowReport.Location = new System.Drawing.Point(160, 24);
            this.ShowReport.Name = "ShowReport";
            this.ShowReport.Size = new System.Drawing.Size(88, 23);
            this.ShowReport.TabIndex = 4;
            this.ShowReport.Text = "-";
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.ProgressLabel.ForeColor = System.Drawing.Color.Black;
            this.ProgressLabel.Location = new System.Drawing.Point(16, 192);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(91, 17);
            this.ProgressLabel.TabIndex = 5;
            this.ProgressLabel.Text = "Current Status:";
            // 
            // ShowIndicator
            // 
            this.ShowIndicator.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ShowIndicator.ForeColor = System.Drawing.Color.Black;
            this.ShowIndicator.Location = new System.Drawing.Point(160, 80);
            this.ShowIndicator.Name = "ShowIndicator";
            this.ShowIndicator.Size = new System.Drawing.Size(88, 23);
            this.ShowIndicator.TabIndex = 11;
            // 
            // ShowStatus
            // 
            this.ShowStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ShowStatus.ForeColor = System.Drawing.Color.Black;
            this.ShowStatus.Location = new System.Drawing.Point(160, 192);
            this.ShowStatus.Name = "ShowStatus";
            this.ShowStatus.Size = new System.Drawing.Size(160, 40);
            this.ShowStatus.TabIndex = 12;
            this.ShowStatus.Text = "-";
            this.ShowStatus.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PrettySidePicture
            // 
            this.PrettySidePicture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.PrettySidePicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PrettySidePicture.Image = ((System.Drawing.Image)(resources.GetObject("PrettySidePicture.Image")));
            this.PrettySidePicture.Location = new System.Drawing.Point(512, 48);
            this.PrettySidePicture.Name = "PrettySidePicture";
            this.PrettySidePicture.Size = new System.Drawing.Size(216, 440);
            this.PrettySidePicture.TabIndex = 8;
            this.PrettySidePicture.TabStop = false;
            // 
            // TitleLabel
            // 
            this.TitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.TitleLabel.ForeColor = System.Drawing.Color.Black;
            this.TitleLabel.Location = new System.Drawing.Point(16, 8);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(288, 32);
            this.TitleLabel.TabIndex = 13;
            this.TitleLabel.Text = "Generating Report";
            // 
            // WhatIsThisScreenFor
            // 
            this.WhatIsThisScreenFor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.WhatIsThisScreenFor.Location = new System.Drawing.Point(16, 72);
            this.WhatIsThisScreenFor.Name = "WhatIsThisScreenFor";
            this.WhatIsThisScreenFor.Size = new System.Drawing.Size(328, 56);
            this.WhatIsThisScreenFor.TabIndex = 14;
            this.WhatIsThisScreenFor.Text = "The wizard is preparing your report(s) in the database.  When this is completed, y" +
                "ou will have the opportunity to view and export the report.";
            // 
            // ProgressBox
            // 
            this.ProgressBox.Controls.Add(this.ShowIndicatorProgress);
            this.ProgressBox.Controls.Add(this.CurrentIndicatorLabel);
            this.ProgressBox.Controls.Add(this.StratsLabel);
            this.ProgressBox.Controls.Add(this.ShowStratifiers);
            this.ProgressBox.Controls.Add(this.ReportLabel);
            this.ProgressBox.Controls.Add(this.ShowReport);
            this.ProgressBox.Controls.Add(this.IndicatorsLabel);
            this.ProgressBox.Controls.Add(this.ShowIndicator);
            this.ProgressBox.Controls.Add(this.ProgressLabel);
            this.ProgressBox.Controls.Add(this.ShowStatus);
            this.ProgressBox.ForeColor = System.Drawing.Color.Blue;
            this.ProgressBox.Location = new System.Drawing.Point(16, 144);
            this.ProgressBox.Name = "ProgressBox";
            this.ProgressBox.Size = new System.Drawing.Size(336, 248);
            this.ProgressBox.TabIndex = 15;
            this.ProgressBox.TabStop = false;
            this.ProgressBox.Text = "Progress";
            // 
            // ShowIndicatorProgress
            // 
            this.ShowIndicatorProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ShowIndicatorProgress.ForeColor = System.Drawing.Color.Black;
            this.ShowIndicatorProgress.Location = new System.Drawing.Point(160, 56);
            this.ShowIndicatorProgress.Name = "ShowIndicatorProgress";
            this.ShowIndicatorProgress.Size = new System.Drawing.Size(88, 23);
            this.ShowIndicatorProgress.TabIndex = 18;
            this.ShowIndicatorProgress.Text = "0";
            // 
            // CurrentIndicatorLabel
            // 
            this.CurrentIndicatorLabel.AutoSize = true;
            this.CurrentIndicatorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.CurrentIndicatorLabel.ForeColor = System.Drawing.Color.Black;
            this.CurrentIndicatorLabel.Location = new System.Drawing.Point(16, 80);
            this.CurrentIndicatorLabel.Name = "CurrentIndicatorLabel";
            this.CurrentIndicatorLabel.Size = new System.Drawing.Size(104, 17);
            this.CurrentIndicatorLabel.TabIndex = 17;
            this.CurrentIndicatorLabel.Text = "Current Indicator:";
            // 
            // StratsLabel
            // 
            this.StratsLabel.AutoSize = true;
            this.StratsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.StratsLabel.ForeColor = System.Drawing.Color.Black;
            this.StratsLabel.Location = new System.Drawing.Point(16, 112);
            this.StratsLabel.Name = "StratsLabel";
            this.StratsLabel.Size = new System.Drawing.Size(63, 17);
            this.StratsLabel.TabIndex = 16;
            this.StratsLabel.Text = "Stratifiers:";
            // 
            // ShowStratifiers
            // 
            this.ShowStratifiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ShowStratifiers.ForeColor = System.Drawing.Color.Black;
            this.ShowStratifiers.Location = new System.Drawing.Point(160, 112);
            this.ShowStratifiers.Name = "ShowStratifiers";
            this.ShowStratifiers.Size = new System.Drawing.Size(160, 48);
            this.ShowStratifiers.TabIndex = 15;
            // 
            // WorkingSpinner
            // 
            this.WorkingSpinner.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.WorkingSpinner.ForeColor = System.Drawing.Color.Black;
            this.WorkingSpinner.Location = new System.Drawing.Point(336, 32);
            this.WorkingSpinner.Name = "WorkingSpinner";
            this.WorkingSpinner.Size = new System.Drawing.Size(40, 32);
            this.WorkingSpinner.TabIndex = 17;
            this.WorkingSpinner.Text = "/";
            // 
            // ReportGenerator
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(722, 520);
            this.Controls.Add(this.PrettySidePicture);
            this.Name = "ReportGenerator";
            this.Text = "Generate Report";
            this.Controls.SetChildIndex(this.PrettySidePicture, 0);
            this.Controls.SetChildIndex(this.WorkArea, 0);
            this.Controls.SetChildIndex(this.Buttons, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.ProgressPanel, 0);
            this.WorkArea.ResumeLayout(false);
            this.ProgressBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        // ==========================================================================================================

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container only on an explicit dispose, then lets the
            // base screen release its own resources.
            if (disposing)
            {
                if (components != null)
                    {
                        components.Dispose();
                    }
            }

            base.Dispose(disposing);
        }
    }
}
