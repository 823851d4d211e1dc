/*
 * Writes the mapping summary for the import wizard. ShowReport counts the input columns in
 * stage_columns and the dataset columns that no stage column targets, then prints those totals. It
 * then lists every non-CALCULATED dataset column in sort order, beside its mapped input column or
 * a warning. An unmapped required column disables the wizard's Next button with an explanation.
 * All queries share one connection; a SqlException is passed to the logger, and the reader and
 * connection are released in the finally block.
 */
namespace QUALANIX
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public class WCheckColumnsReport : GDataQualityReport
    {
        public WCheckColumnsReport()
        {
            this.InitializeComponent();
            this.helpPage = Help.Data_Mapping_Quick_Check;
            DefaultFilename = "qi_column_mapping";
        }

        protected override void ShowReport()
        {
            SqlCommand command;
            SqlDataReader reader = null;
            SqlConnection connection = null;
            try
            {
                connection = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                connection.Open();
                // These tab stops split each summary line into label and count, because every Data
                // line below begins with a tab and puts a second tab between the label and the
                // number.
                this.ReportBox.SelectionTabs = new int[] { 5, 300 };
                Section("Summary of Variables");
                PageCaption("This report summarizes the Data Mapping between the input file and the MONAHRQ Dataset that you assigned on the previous screen. Certain variables are required to continue with the data analysis. See the Host User Guide for more detailed information.               \n\nValues for Present on Admission (POA) will be automatically mapped by MONAHRQ as follows:", 500);
                PageCaptionDetail("     ‘Y’, ‘W’, ‘E’, or ‘1’ map to ‘1’ (Present);     \n     ‘N’, ‘U’, or ‘0’ map to ‘0’ (Not Present);      \n     A blank value maps to a blank value (Missing).   ", 200);
                PageCaption("See the MONAHRQ User Guide for details.\n", 100);
                int inputColumns = 0;
                int mappedColumns = 0;
                int unusedColumns = 0;
                int unmappedRequired = 0;
                int unmappedWarnings = 0;
                // COUNT(*) returns an int from SQL Server, so the unboxing casts on these
                // ExecuteScalar results match the scalar's type.
                command = new SqlCommand("SELECT COUNT(*) FROM stage_columns", connection);
                inputColumns = (int) command.ExecuteScalar();
                command = new SqlCommand("SELECT COUNT(*) FROM stage_columns WHERE target_column IS NOT NULL", connection);
                mappedColumns = (int) command.ExecuteScalar();
                // Unused columns are the stage columns with no target_column; for example, 12
                // input columns with 9 mapped gives 3 unused.
                unusedColumns = inputColumns - mappedColumns;
                // A required dataset column counts as unmapped when no stage column names it as
                // its target_column; this count does not filter on source.
                string cmdText = "SELECT COUNT(*) FROM dataset_columns dc WHERE NOT EXISTS(SELECT * FROM stage_columns sc  WHERE sc.target_column = dc.target_column)  AND is_required = 'Y'";
                command = new SqlCommand(cmdText, connection);
                unmappedRequired = (int) command.ExecuteScalar();
                // This count includes only dataset columns that have a non-empty warning_msg, no
                // mapped stage column, and a source other than CALCULATED.
                cmdText = "SELECT COUNT(*) FROM dataset_columns dc WHERE dc.warning_msg IS NOT NULL AND dc.warning_msg <> ''  AND NOT EXISTS(SELECT * FROM stage_columns sc  WHERE sc.target_column = dc.target_column)  AND dc.source <> 'CALCULATED'";
                command = new SqlCommand(cmdText, connection);
                unmappedWarnings = (int) command.ExecuteScalar();
                Data("\tVariables in Input File:\t" + inputColumns + "\n");
                Data("\tInput Variables Mapped to MONAHRQ Variables:\t" + mappedColumns + "\n");
                Data("\tUnused Input Variables:\t" + unusedColumns + "\n");
                // A nonzero count is written through Err, while zero is written as plain data.
                if (unmappedRequired > 0)
                {
                    Err("\tUnmapped Required MONAHRQ Variables:\t" + unmappedRequired + "\n");
                }
                else
                {
                    Data("\tUnmapped Required MONAHRQ Variables:\t0\n");
                }
                Data("\tUnmapped MONAHRQ Variable Warnings:\t" + unmappedWarnings + "\n");
                // The flag is set inside the row loop and checked only after it ends, so every row
                // is listed before Next is disabled.
                bool missingRequired = false;
                // The three tab stops separate the MONAHRQ variable, the input heading, and the
                // message column.
                this.ReportBox.SelectionTabs = new int[] { 5, 220, 350 };
                Section("\nVariables");
                Bold("MONAHRQ Variable\tInput Variable(column #)\n");
                // The left outer join keeps dataset columns with no mapped stage column, leaving
                // column_heading and column_number null for them; CALCULATED columns are excluded,
                // matching the warnings count.
                cmdText = "SELECT  ds.target_column, ds.is_required, sc.column_heading, sc.column_number,  ds.target_type, ds.warning_msg FROM dataset_columns ds LEFT OUTER JOIN stage_columns sc  ON sc.target_column = ds.target_column WHERE source <> 'CALCULATED' ORDER BY ds.sort_order";
                command = new SqlCommand(cmdText, connection);
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    string targetColumn = (string) reader[0];
                    string isRequired = (string) reader[1];
                    string linePrefix = "\t" + targetColumn + "\t";
                    // A row counts as unmapped only when both the heading and the number are null;
                    // a mapped row prints heading and number, such as "AGE (4)".
                    if (reader.IsDBNull(2) && reader.IsDBNull(3))
                    {
                        // Required columns become errors that block the wizard; optional ones
                        // become warnings that show the stored warning_msg when it is not null.
                        if (isRequired.Equals("Y"))
                        {
                            Err(linePrefix + "No Input Variable\tNo analysis can be performed\n");
                            missingRequired = true;
                        }
                        else if (!reader.IsDBNull(5))
                        {
                            Warn(linePrefix + "No Input Variable\t" + reader.GetString(5) + "\n");
                        }
                        else
                        {
                            Warn(linePrefix + "No Input Variable\n");
                        }
                    }
                    else
                    {
                        Data(linePrefix + reader[2] + " (" + reader[3] + ")\n");
                    }
                }
                reader.Close();
                if (missingRequired)
                {
                    // The whole listing has already been written, so the user still sees which
                    // required variables lack an input before Next is blocked.
                    Buttons.DisableNext("The Import Data Wizard cannot continue until all the required variables have an input variable assigned.\n\nPlease click Back and correct the errors  in the Data Mapper screen.");
                }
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
                // A SqlException can interrupt the row loop while the reader is open, so the
                // reader is also closed here before the connection is disposed.
                if (reader != null)
                {
                    reader.Close();
                }
                if (connection != null)
                {
                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Lays out the form: the sizes and positions of the report box, work area, button bar and
        /// banner are set in pixels, several as hexadecimal literals, and the window title is set
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.WorkArea.SuspendLayout();
            ((ISupportInitialize) this.Banner).BeginInit();
            base.SuspendLayout();
            this.ReportBox.Location = new Point(6, 6);
            this.ReportBox.Size = new Size(710, 0x234);
            base.ProgressPanel.Size = new Size(0x90, 0x39f);
            this.WorkArea.Size = new Size(0x2d0, 0x241);
            this.Buttons.Location = new Point(0, 0x26b);
            this.Buttons.Size = new Size(0x362, 0x20);
            this.Banner.Size = new Size(0x5e8, 0x2e);
            this.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(0x362, 0x28f);
            base.Name = "WCheckColumnsReport";
            this.Text = "View Mapping Summary";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((ISupportInitialize) this.Banner).EndInit();
            base.ResumeLayout(false);
        }
    }
}
