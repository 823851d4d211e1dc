/*
 * Builds the data errors report shown after the import wizard scans the input file. ShowReport
 * opens one SQL connection from the string returned by global.ExtractStringFromSS and writes a
 * heading and caption. It then passes that same open connection and global.DataValidationPass to
 * the inherited summary, warnings and column-statistics writers, in that order. A SqlException
 * goes to global.Logger instead of propagating, and the connection is disposed in the finally
 * block.
 */
namespace QUALANIX
{
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;

    public class WCheckColumnValues : GDataQualityReport
    {
        public WCheckColumnValues()
        {
            helpPage = Help.Data_Errors_Report;
            this.Text = "Data Errors Report";
            DefaultFilename = "data_quality";
        }

        /// <summary>
        /// All three report helpers share the single connection opened here, so they must run
        /// before it is closed at the end of the try block.
        /// </summary>
        protected override void ShowReport()
        {
            SqlConnection connection = null;
            try
            {
                connection = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                connection.Open();
                Section("Data Errors Report");
                PageCaption("The Data Import Wizard has scanned your input file and found the following warnings and errors. No data have yet been loaded. You may choose to exclude data based on the values of certain variables on the following screen.\n", 80);
                ShowSummaryStats(connection, global.DataValidationPass);
                Data("\n\n");
                ShowWarnings(connection, global.DataValidationPass, WarningLevelsToDisplay.AllWarnings);
                Section("\nVariables");
                PageCaption("The following statistics describe the data within your file.  Your final dataset may be different if rows are excluded during the data load.", 80);
                ShowAllColumns(connection, false, global.DataValidationPass);
                if ((connection != null) && (connection.State == ConnectionState.Open))
                {
                    connection.Close();
                }
            }
            catch (SqlException exception)
            {
                global.Logger.ShowError(exception);
            }
            finally
            {
                // Dispose runs both after success and after a caught SqlException; any other
                // exception type still propagates once this block has run.
                if (connection != null)
                {
                    connection.Dispose();
                }
            }
        }

        private void InitializeComponent()
        {
            this.WorkArea.SuspendLayout();
            ((ISupportInitialize) this.Banner).BeginInit();
            base.SuspendLayout();
            this.ReportBox.Location = new Point(4, 5);
            this.ReportBox.Size = new Size(0x2cb, 0x234);
            base.ProgressPanel.Size = new Size(0x90, 0x4b0);
            this.WorkArea.Size = new Size(0x2d2, 0x23f);
            base.Buttons.Location = new Point(0, 0x26b);
            base.Buttons.Size = new Size(0x362, 0x20);
            this.Banner.Size = new Size(0x640, 0x2e);
            base.ClientSize = new Size(0x362, 0x28f);
            base.Name = "WCheckColumnValues";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((ISupportInitialize) this.Banner).EndInit();
            base.ResumeLayout(false);
        }
    }
}
