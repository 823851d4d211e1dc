/*
 * Prepares the database and the in-memory options for a provider report stratified by hospital. It
 * replaces the provider stratifier groups with a single group on the 'Hospital ID' stratifier,
 * then sets fixed calculation options.
 */
using System;
using System.Windows.Forms;
using QUALANIX;

namespace QUALANIX {
    internal class WebReportBuilder {
        #region SetupWebReport
        /// <summary>
        /// Set up the DB & program, so that it will run a specific type of report
        /// </summary>
        public static void SetupWebReport() {
            string strSQL = "not set";
            #region Setup stratifier
            try {
                using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString))) {
                conn.Open();
                // Deleting first leaves only the rows inserted below; if no stratifier is named
                // 'Hospital ID', the insert adds nothing and no provider group remains.
                strSQL = "DELETE stratifier_groups WHERE group_target = 'Provider'";

                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(strSQL, conn);
                cmd.ExecuteNonQuery();

                strSQL = "INSERT INTO stratifier_groups (group_number, group_target, sort_order, strat_id) " +
                    " SELECT 1, 'Provider', 1, strat.id " +
                    " FROM stratifiers strat " +
                    " WHERE strat.name = 'Hospital ID'";

                cmd = new System.Data.SqlClient.SqlCommand(strSQL, conn);
                cmd.ExecuteNonQuery();
                }

                // These lines run only if both statements succeed, so a database error skips them
                // and the options keep their previous values. Nothing here saves them.
                @global.options.ApplyCellSuppression = false;
                @global.options.CalculateConfidenceInterval = true;
                @global.options.CalculateExpectedRates = false;
                @global.options.CalculateObservedRates = false;
                @global.options.CalculateRiskAdjustedRates = true;
                @global.options.CalculateSmoothedRates = false;
                @global.options.ConfidenceIntervalPercent = 95;
                @global.options.RatesPer = 1;
                @global.options.ShowIndicatorsAsColumns = false;
                @global.options.CalculateTotals = true;

            } catch (Exception ex) {
                QUALANIX.@global.Logger.ShowQuery("Update strats", strSQL);
                QUALANIX.@global.Logger.ShowError(ex);
            }
            #endregion
        }
        #endregion SetupWebReport
    }
}
