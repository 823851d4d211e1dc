namespace QUALANIX
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Forms;

    /// <summary>
    /// Data Load Report: the statistics, warnings and errors of the data load (pass 2).
    /// Shown by the import wizard after the load and by the main menu; given a file name
    /// (command line -DATALOADREPORT) it saves the report there as RTF and closes; in batch
    /// mode it closes once the report is done.
    /// </summary>
    public class WDataLoadReport : GDataQualityReport
    {
        private string rtfFilename;

        public WDataLoadReport()
        {
            helpPage = Help.Data_Load_Report;
            this.Text = "Data Load Report";
            DefaultFilename = "data_load";
            // in batch mode nobody is at the screen: the report is built on Load, so when shown it is done
            this.Shown += delegate
            {
                if (!global.BatchMode && this.rtfFilename == null)
                    return;
                if (this.rtfFilename != null && SaveToFile(this.rtfFilename))
                    global.Logger.Log("Saved data load report " + this.rtfFilename);
                this.DialogResult = DialogResult.OK;
                this.Close();
            };
        }

        public WDataLoadReport(string rtfFilename)
            : this()
        {
            this.rtfFilename = rtfFilename;
        }

        protected override void ShowReport()
        {
            SqlConnection connection = null;
            try
            {
                connection = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                connection.Open();
                Section("Data Load Report");
                PageCaption("The Data Import Wizard has loaded your input file into the database. The following warnings and errors were found while loading the data.\n", 80);
                ShowSummaryStats(connection, global.DataLoadPass);
                Data("\n\n");
                ShowWarnings(connection, global.DataLoadPass, WarningLevelsToDisplay.AllWarnings);
                Section("\nVariables");
                PageCaption("The following statistics describe the data that were loaded.", 80);
                ShowAllColumns(connection, true, global.DataLoadPass);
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
                if (connection != null)
                {
                    connection.Dispose();
                }
            }
        }
    }
}
