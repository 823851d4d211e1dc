/*
 * Builds a read-only report of quality-indicator samples from the database and shows it in the
 * inherited report box. The constructor turns the wizard-style window into a single page with a
 * Close button. ShowReport opens one connection and runs two queries on it in turn. The first
 * writes a per-type table of available versus selected cases; the second lists each sampled
 * discharge under its indicator. If a save path is set in shared global state, the finished report
 * is written there and the path is cleared, and any error is logged instead of thrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;

namespace QUALANIX {
    public class WShowSample : GDataQualityReport {
        
        public WShowSample() {
            InitializeComponent();
            helpPage = Help.View_Sample;
            // There is no earlier step to go back to, so the Back button is hidden and the Next
            // button is relabelled to act as Close.
            Buttons.BackBtn.Visible = false;
            Buttons.NextBtn.Text = "Close";
        }


        protected override void ShowReport() {
            // Summary
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            SqlConnection conn = null;
            // Each query string is stored here before its command is built, so the SqlException
            // handler can show the statement that failed.
            string queryForError = null;
            try {
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();
                ReportBox.SelectionAlignment = HorizontalAlignment.Center;
                Section("Quality Indicators Sample");
                ReportBox.SelectionAlignment = HorizontalAlignment.Left;

                // The left join to a grouped count keeps indicators with no selected discharges,
                // giving a null num_selected that is read as 0. Ordering by sample_type keeps each
                // type's rows together, which the heading logic below relies on.
                queryForError = @"SELECT samp.module, samp.indicator_number, samp.sample_type, ic.total_numerator, " +
				@" ic.total_denominator, samp.sampling_probability, d.num_selected " +
				@" FROM sample_indicators samp " +
				@" JOIN indicators ic ON ic.module = samp.module AND ic.indicator_number = samp.indicator_number " +
                @" LEFT OUTER JOIN " +
                @"          (SELECT module, indicator_number, sample_type, count(*) AS num_selected FROM sample_discharges" +
                @"          GROUP BY module, indicator_number, sample_type) AS d" +
				@" ON d.module = samp.module AND d.indicator_number = samp.indicator_number AND d.sample_type = samp.sample_type " +
				@" ORDER BY samp.sample_type, samp.module, samp.indicator_number ";

                cmd = new SqlCommand(queryForError, conn);
                cmd.CommandTimeout = global.options.QueryLongTimeout;
                reader = cmd.ExecuteReader();

                ReportBox.SelectionTabs = new int[] { 100, 200, 300 };
                // A heading is written whenever sample_type differs from the previous row's, so
                // with the ORDER BY each type gets one heading.
                string prevSampleType = "blksde";

                int totAvailable = 0;
                int totSelected = 0;

                while (reader.Read()) {
                    // First sample type
                    string thisSampleType = (string)reader["sample_type"];
                    if (thisSampleType != prevSampleType) {
                        Field("\n" + thisSampleType);
                        prevSampleType = thisSampleType;
                        TableHeading("Indicator\tAvailable\tSelected\tProbability %");
                    }
                    int numerator = (reader["total_numerator"] == System.DBNull.Value) ? 0 : (int)reader["total_numerator"];
                    int denominator = (reader["total_denominator"] == System.DBNull.Value) ? 0 : (int)reader["total_denominator"];

                    // For "Flagged Cases" the pool is the numerator; for any other type it is the
                    // remainder. For example, numerator 12 and denominator 50 give 12 flagged or
                    // 38 otherwise.
                    int available = ((string)reader["sample_type"] == "Flagged Cases") ? numerator : denominator - numerator;

                    int numSelected = (reader["num_selected"] == System.DBNull.Value) ? 0 : (int)reader["num_selected"];
                    // The column is unboxed as double first, because a direct cast from the boxed
                    // value to float would fail.
                    float probability = (float)(double)reader["sampling_probability"];
                    totAvailable += available;
                    totSelected += numSelected;
                    Data((string)reader["module"] + reader["indicator_number"].ToString() + "\t" 
                        + available.ToString() + "\t" 
                        + numSelected.ToString() + "\t" 
                        + probability.ToString() + "\n"
                    );

                }
                // The reader must be closed before the same connection runs the second command,
                // because a connection normally allows only one open reader.
                reader.Close();


                // Sample IDs

                queryForError = @"SELECT samp.module + CAST(samp.indicator_number AS varchar(3)) + ' ' + samp.sample_type + ' (' + ind.name + ')' AS indname, " +
	                @" d.sample_id, pii.patient_id, pii.birth_date, pii.admit_date, pii.discharge_date " +
                    @" FROM sample_indicators samp " +
	                @" JOIN indicators ind ON ind.module = samp.module AND ind.indicator_number = samp.indicator_number " +
	                @" JOIN sample_discharges d ON d.module = samp.module AND d.indicator_number = samp.indicator_number AND d.sample_type = samp.sample_type " +
                    @" LEFT OUTER JOIN discharge_patient_id pii ON pii.row_number = d.row_number " +
	                @" ORDER BY samp.sample_type, ind.module, ind.indicator_number, " + 
                    @" d.sample_id ";

                cmd = new SqlCommand(queryForError, conn);
                cmd.CommandTimeout = global.options.QueryLongTimeout;
                reader = cmd.ExecuteReader();

                // indname joins module, number, sample type and indicator name, so a new heading
                // starts for each indicator and type pair, in query order.
                string prevIndName = "dex";
                const int TAB1 = 15;
                const int TAB2 = 100;
                const int TAB3 = 180;
                const int TAB4 = 260;
                const int TAB5 = 340;
                // Every heading and data row starts with a tab, so the small first stop indents
                // the columns under the indicator line.
                ReportBox.SelectionTabs = new int[] {TAB1, TAB2, TAB3, TAB4, TAB5};

                while (reader.Read()) {
                    // First indname for Sample IDs
                    string thisIndName = (string)reader["indname"];
                    if (thisIndName != prevIndName) {
                        Field("\n" + thisIndName);
                        prevIndName = thisIndName;
                        TableHeading("\tSample ID\tPatient ID\tBirth Date\tAdmit Date\tDischarge Date");
                    }
                    string sampleID = (string)reader["sample_id"];
                    // Null dates become null strings, which concatenate as empty text and leave
                    // the cell blank.
                    string birthDate = (reader["birth_date"] != System.DBNull.Value) ? ((DateTime)reader["birth_date"]).ToShortDateString() : null;
                    string admitDate = (reader["admit_date"] != System.DBNull.Value) ? ((DateTime)reader["admit_date"]).ToShortDateString() : null;
                    string dischDate = (reader["discharge_date"] != System.DBNull.Value) ? ((DateTime)reader["discharge_date"]).ToShortDateString() : null;
                    // ToString is used because the left join can leave patient_id null, and a null
                    // value turns into empty text.
                    string patientID = reader["patient_id"].ToString();
                    Data("\t" + sampleID + "\t" + patientID + "\t" + birthDate + "\t" + admitDate + "\t" + dischDate + "\n");
                }
                reader.Close();

                //if the sample is supposed to be saved to disk, do it now.
                if(global.SampleNeedsToBeSavedTo != null) {
                    // Clearing the path afterwards means the next display of the report does not
                    // save it again.
                    ReportBox.SaveFile(global.SampleNeedsToBeSavedTo);
                    global.Logger.Log("Saved sample to " + global.SampleNeedsToBeSavedTo);
                    global.SampleNeedsToBeSavedTo = null;
                }
            }
            catch (SqlException sx) {
                global.Logger.ShowQuery("Getting sample results", queryForError);
                global.Logger.ShowError(sx);
            }
            catch (Exception ex) {
                global.Logger.ShowError(ex);
            }
            finally {
                // conn is still null if building the connection failed, so the check avoids
                // closing a connection that never opened.
                if(conn != null && conn.State == ConnectionState.Open) conn.Close();
            }
        }

        /// <summary>
        /// Resizes the inherited work area and banner and sets the window's title between the
        /// suspend and resume layout calls.
        /// </summary>
        private void InitializeComponent() {
            WorkArea.SuspendLayout();
            ((ISupportInitialize)Banner).BeginInit();
            this.SuspendLayout();
            WorkArea.Size = new Size(712, 554);
            Banner.Size = new Size(1504, 46);
            AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(858, 632);
            this.Name = "WShowSample";
            this.Text = "Data Mapping Quick Check";
            WorkArea.ResumeLayout(false);
            WorkArea.PerformLayout();
            ((ISupportInitialize)Banner).EndInit();
            this.ResumeLayout(false);
        }
    }
}
