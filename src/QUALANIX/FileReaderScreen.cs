/*
 * Wizard screen base that reads an input file of discharge data into the database and shows its
 * progress. Pressing Start (or showing the screen in batch mode) runs RunProcess: it checks the
 * file type, opens a SQL connection, picks a CSV, Excel or Access reader, and hands it to the
 * virtual ProcessFile that derived screens override. Readers get this screen, so they can report
 * through SetFileSize, SetFileProgress, ShowError and ShowWarning, while derived screens fill in
 * ProcessRow and UpdateStatsDisplay. GetColumnsFromDatabase builds the shared columns array and
 * datasetColumns table from column metadata, and WriteColumnStats later saves per-column counts
 * for a pass.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace QUALANIX
{
    /// <summary>
    /// Base screen for load steps. RunProcess owns the connection and reader, and derived classes
    /// supply the file pass by overriding ProcessFile and the other virtual members.
    /// </summary>
    public class FileReaderScreen : GWizardScreen
    {
        // gui controls
        #region GUI Controls

        protected System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.GroupBox ProgressBox;
        protected System.Windows.Forms.GroupBox WarningsBox;
        protected System.Windows.Forms.Label Status1;
        protected System.Windows.Forms.Label Status2;
        protected System.Windows.Forms.Label FilenameLabel;
        protected System.Windows.Forms.Label FilenameDisplay;
        protected System.Windows.Forms.Label WhatIsThisScreenFor;
        protected System.Windows.Forms.Label FileSizeDisplayLabel;
        protected System.Windows.Forms.Label RecordsReadLabel;
        protected System.Windows.Forms.Label FileSizeDisplay;
        protected System.Windows.Forms.Label ProgressLabel;
        protected System.Windows.Forms.Label RecordsRead;
        protected System.ComponentModel.IContainer components;
        protected Button btnStartStop;
        protected System.Windows.Forms.Label lblReadKB;
        protected System.Windows.Forms.Label KBRead;
        protected System.Windows.Forms.Label lblMajorError;
        private System.Windows.Forms.TextBox tbRecSkip;
        private System.Windows.Forms.Label lblRecSkip;
        private System.Windows.Forms.TextBox tbMaxRows;
        private System.Windows.Forms.Label lblMaxRows;
        /// <summary>
        /// Rows counted as loaded; used as the denominator for percent_null in every pass except
        /// the data validation pass.
        /// </summary>
        protected int TotalRowsLoaded = 0;
        private CFileReader reader;
        /// <summary>
        /// Denominator for percent_null in the data validation pass; because it can include a
        /// header row, the fraction can be slightly low.
        /// </summary>
        protected int rowsRead = 0;   // includes header, if any
        public int emptyRowsRead = 0; // all empty rows in the input file
        protected SqlConnection conn;

        /// <summary>
        /// Input-file columns only, ordered so that index i holds the column whose 1-based
        /// column_number is i + 1. Filled by GetColumnsFromDatabase.
        /// </summary>
        public Column[] columns;

        /// <summary>
        /// Keyed by target_column name. Holds every dataset column with a database column,
        /// including those with no input column (their columnNumber is -1).
        /// </summary>
        protected Hashtable datasetColumns;

        // key columns
        protected Column KeyColumn;
        protected Column HospidColumn;
        protected Column AgeColumn;
        protected Column AgeDayColumn;
        public bool SkipFirstRow;

        // lengths
        protected long fileSizeKb = 0;
        public bool someRowsWereTruncated = false;

        // To limit the number of rows read which is useful for debugging:
        public int maxRowsToRead;

        // In batch mode nobody is at the screen: the screen starts its work when shown
        protected bool StartWhenShown = @global.BatchMode;

        //*************************
        #region Column data block
        public Column importmdcColumn;
        public Column importdrgColumn;
        public Column drgColumn;
        public Column msdrgColumn;
        public Column ratesdrgColumn;
        public Column mdcColumn;
        public Column drgverColumn;
        public Column dyearColumn;
        public Column dqtrColumn;
        public Column icdverColumn;
        public Column pstcoColumn;
        public int importdrgColumnNum = -1;
        public int importmdcColumnNum = -1;
        public int drgverColumnNum = -1;
        public int dyearColumnNum = -1;
        public int dqtrColumnNum = -1;
        public int dpstco = -1;
        /// <summary>
        /// Indexed by a column count from 0 through MAXCOLS, hence the extra slot.
        /// </summary>
        protected int[] rowsWithColCount = new int[@global.MAXCOLS + 1];
        protected int[] firstRowWithColCount = new int[@global.MAXCOLS + 1];
        #endregion

        //*************************
        #region GUI initialization

        public FileReaderScreen()
        {
            // Starts from the debug limit; derived screens may read or change it before the file
            // is processed.
            maxRowsToRead = debug.MaxLinesToRead;
            InitializeComponent();

            // make filename more visible by abbreviating folder/path.
            // whole filename still shows in a non-dialog window.
            string filename = @global.options.SelectedInputFilename;
            // A path longer than 60 characters is cut to "..." plus its last 57, so the display is
            // exactly 60 long. A 100-character path shows "..." followed by characters 43 through
            // 99.
            if (filename != null && filename.Length > 60)
            {
                filename = "..." + filename.Substring(filename.Length - 57);
            }
            FilenameDisplay.Text = filename;
            // StartWhenShown is set from BatchMode by a field initializer, so it is already in
            // place when Shown fires. A derived screen can change it before then.
            this.Shown += delegate
            {
                // The exception filter catches only in batch mode. In interactive mode the
                // exception goes on to the normal WinForms handling.
                try { if (StartWhenShown) btnStartStop_Click(btnStartStop, EventArgs.Empty); }
                catch (Exception ex) when (@global.BatchMode)  // nobody to see it: log it and stop the wizard
                {
                    @global.Logger.ShowError(Text, ex);
                    // Setting DialogResult closes the modal wizard screen with the error result,
                    // which stops the batch run.
                    DialogResult = Wizard.ErrorResult;
                }
            };
        }
        #endregion


        //******************************
        #region Read and process file
        #region RunProcess
        protected void RunProcess()
        {
            // Turns off the WinForms check that throws when a control is touched from a thread
            // other than its owner. Readers and derived code can then update labels without
            // marshalling.
            Control.CheckForIllegalCrossThreadCalls = false;
            // The type check comes before connecting, so a bad filename never opens a connection.
            // Next stays disabled, which batch mode reads as an error.
            if (Mapping.GetFileType(@global.options.SelectedInputFilename) == FileType.Error)
            {
                @global.Logger.Log("File Reader is exiting because the filename is invalid:" + @global.options.SelectedInputFilename);
                Buttons.DisableNext("Invalid input file");
                return;
            }

            // open database connection
            conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
            try
            {
                // Only SqlException is caught here; the user sees the error and can go Back but
                // not Next.
                conn.Open();
            }
            catch (SqlException ex)
            {
                @global.Logger.ShowError(ex);
                Buttons.DisableNext("Could not connect to database");
                return;
            }

            // create the correct type of reader
            switch (Mapping.GetFileType(@global.options.SelectedInputFilename))
            {
                case FileType.CommaSeparatedText:
                    reader = new ReadCSV(@global.options.SelectedInputFilename, @global.CurrentMapping, this);
                    break;
                case FileType.Excel:
                    reader = new ReadExcel(@global.options.SelectedInputFilename, @global.CurrentMapping, this);
                    break;
                case FileType.MSAccess:
                    reader = new ReadMSAccess(@global.options.SelectedInputFilename, @global.CurrentMapping, this);
                    break;
            }

            // Read file
            Buttons.NextBtn.Enabled = false;
            Buttons.BackBtn.Enabled = false;
            if (ProcessFile(reader))
            {
                Buttons.NextBtn.Enabled = true;
                Buttons.BackBtn.Enabled = true;
            }
            else
            {
                Buttons.BackBtn.Enabled = true;
                lblMajorError.Visible = true;
            }
        }
        #endregion


        //******************************
        //140607 "Overridable" or "virtual" means it should ALWAYS be overridden.
        //        It would be an error not to use "virtual" but, instead, "new."
        protected virtual bool ProcessFile(CFileReader reader)
        {
            // The base version only logs a marker and reports failure, so a screen that doesn't
            // override it ends on the error path.
            @global.Logger.Log("\n\nYOU SHOULD NOT SEE THIS!!!\n\nProcessFile()\n\n");
            return false;
        }

        //******************************
        #region Methods for derived classes to call

        public void SetFileSize(long kb)
        {
            fileSizeKb = kb;
            // "n0" adds group separators and no decimals, for example 12345 shows as "12,345 KB"
            // under an English culture.
            FileSizeDisplay.Text = kb.ToString("n0") + " KB";
        }

        public void SetFileProgress(long kbReadSoFar, int rowsRead)
        {
            // A reader passes -1 when it cannot measure bytes read, such as for sources that
            // aren't plain text.
            if (kbReadSoFar == -1)
            {
                KBRead.Text = "n/a";
            }
            else
            {
                KBRead.Text = kbReadSoFar.ToString("n0");
            }
            // Update repaints at once, because the read runs inside the click handler and would
            // otherwise not redraw until it finishes.
            KBRead.Update();
            RecordsRead.Text = rowsRead.ToString("n0");
            RecordsRead.Update();
            // The parameter rowsRead hides the field of the same name, so this passes the reader's
            // count and leaves the field as it was.
            UpdateStatsDisplay(rowsRead);
            // Pumping messages here is what lets a second click on the button (now labelled Stop)
            // reach the Stop branch during a long read.
            Application.DoEvents();
        }

        public void ShowError(string message)
        {
            Status1.Text = "Error";
            // "-" is the designer's placeholder. The first message replaces it and later ones are
            // appended with no separator, so callers must add their own spacing or line breaks.
            if (Status2.Text == "-")
            {
                Status2.Text = message;
            }
            else
            {
                Status2.Text += message;
            }
            Status2.ForeColor = Color.Red;
        }

        public void ShowWarning(string message)
        {
            // Same as ShowError except Status1 keeps its current text. Both paint Status2 red.
            if (Status2.Text == "-")
            {
                Status2.Text = message;
            }
            else
            {
                Status2.Text += message;
            }
            Status2.ForeColor = Color.Red;
        }
        #endregion

        //**************
        #region Virtual methods
        public virtual bool PrepareToReadFile()
        {
            // The base returns false; derived screens override it with their own setup.
            return false;
        }

        public virtual void FinishWithFile()
        {
        }

        // set public variables for columns for key colummns, the KeyColumn, HospidColumn, etc
        public void SetKeyColumnLocations()
        {
            // Needs datasetColumns already filled by GetColumnsFromDatabase. The Hashtable indexer
            // returns null for a missing name, which is why the optional lookups may leave null
            // fields.
            mdcColumn = (Column)datasetColumns["Major Diagnostic Category"];  // optional
            drgColumn = (Column)datasetColumns["Diagnosis Related Group"];    // optional
            msdrgColumn = (Column)datasetColumns["MS DRG"]; // optional
            ratesdrgColumn = (Column)datasetColumns["RATES DRG"]; // optional
            drgverColumn = (Column)datasetColumns["DRG Version"]; // NULLable
            importmdcColumn = (Column)datasetColumns["MDC Import"];
            importdrgColumn = (Column)datasetColumns["DRG Import"];
            dyearColumn = (Column)datasetColumns["Discharge Year"];
            dqtrColumn = (Column)datasetColumns["Discharge Quarter"];
            icdverColumn = (Column)datasetColumns["ICD VER"];

            drgverColumn.hasNullWarning = true; // column can be NULL without warning

            // columnNumber is 1-based, so subtracting one gives the zero-based index into the vals
            // array passed to ProcessRow. For example, column_number 7 becomes index 6.
            drgverColumnNum = drgverColumn.columnNumber - 1;
            importdrgColumnNum = importdrgColumn.columnNumber - 1;
            importmdcColumnNum = importmdcColumn.columnNumber - 1;
            dyearColumnNum = ((Column)datasetColumns["Discharge Year"]).columnNumber - 1;
            dqtrColumnNum = ((Column)datasetColumns["Discharge Quarter"]).columnNumber - 1;
            pstcoColumn = (Column)datasetColumns["Patient State/County Code"];
            dpstco = pstcoColumn.columnNumber - 1;
        }
        #endregion

        //**************
        // Called once per row,
        // calculations and other extrapolations of all items on the row (in vals)
        public virtual void ProcessRow(int row_number, string[] vals, int numvals)
        {
        }

        // called with the progress display (every 1000 rows and at the end of the file), after ProcessRow
        public virtual void UpdateStatsDisplay(long numrows)
        {
        }

        // Update the stats for each column with how many nulls and what min and max values were encountered.
        protected void WriteColumnStats(SqlConnection conn, int passNumber)
        {
            // Rows for this pass are deleted first, so re-running a pass replaces its statistics
            // instead of adding a second set.
            Status1.Text = "Writing Column Stats";
            SqlCommand cmd;
            // The parameter objects are created once and their Value reset for each column, so a
            // single insert command serves the whole loop.
            SqlParameter targetColumn = new SqlParameter("@target_column", SqlDbType.VarChar, 50);
            SqlParameter passParm = new SqlParameter("@pass", SqlDbType.SmallInt);
            SqlParameter severityParm = new SqlParameter("@severity", SqlDbType.SmallInt);
            SqlParameter minParm = new SqlParameter("@min_val", SqlDbType.Int);
            SqlParameter maxParm = new SqlParameter("@max_val", SqlDbType.Int);
            SqlParameter nullParm = new SqlParameter("@null_rows", SqlDbType.Int);
            SqlParameter badParm = new SqlParameter("@total_bad_rows", SqlDbType.Int);
            SqlParameter percentNullParm = new SqlParameter("@percent_null", SqlDbType.Float);

            passParm.Value = passNumber;

            cmd = new SqlCommand("DELETE dataset_column_statistics WHERE pass = @pass", conn);
            cmd.Parameters.Add(passParm);
            cmd.ExecuteNonQuery();
            // The clear is needed before passParm is reused below, because an SqlParameter can
            // belong to only one parameter collection at a time and adding it again would throw.
            cmd.Parameters.Clear();

            string insertStatement = "INSERT INTO dataset_column_statistics " +
                        " (target_column, pass, null_rows, percent_null, min_val, max_val, total_bad_rows) " +
                        " VALUES (@target_column, @pass, @null_rows, @percent_null, @min_val, @max_val, @total_bad_rows) ";

            cmd = new SqlCommand(insertStatement, conn);
            cmd.Parameters.Add(targetColumn);
            cmd.Parameters.Add(passParm);
            cmd.Parameters.Add(nullParm);
            cmd.Parameters.Add(percentNullParm);
            cmd.Parameters.Add(minParm);
            cmd.Parameters.Add(maxParm);
            cmd.Parameters.Add(badParm);

            for (int colnum = 0; colnum < columns.Length; colnum++)
            {
                // Only columns with both an input column number and a database column get a row.
                if (columns[colnum].hasMapping)
                {
                    Column column = columns[colnum];

                    targetColumn.Value = column.targetColumn;
                    nullParm.Value = column.Null_Value;
                    // The fraction is nulls over rows, not a percentage; for example, 25 nulls in
                    // 1000 rows store 0.025. With no rows, the division would give NaN or
                    // infinity, so NULL is stored instead.
                    if (passNumber == @global.DataValidationPass)
                    {
                        if (rowsRead > 0)
                        {
                            percentNullParm.Value = 1.0 * column.Null_Value / rowsRead;
                        }
                        else
                        {
                            percentNullParm.Value = System.DBNull.Value;
                        }
                    }
                    else
                    {
                        if (TotalRowsLoaded > 0)
                        {
                            percentNullParm.Value = 1.0 * column.Null_Value / TotalRowsLoaded;
                        }
                        else
                        {
                            percentNullParm.Value = System.DBNull.Value;
                        }
                    }
                    // MaxValueRead still equal to MYMININT (or MinValueRead equal to MYMAXINT)
                    // means no integer value was recorded, so NULL is written. Non-INTEGER columns
                    // always get NULL.
                    if (column.qiDataType.Equals("INTEGER") && (column.MaxValueRead != Column.MYMININT))
                    {
                        maxParm.Value = column.MaxValueRead;
                    }
                    else
                    {
                        maxParm.Value = System.DBNull.Value;
                    }
                    if (column.qiDataType.Equals("INTEGER") && (column.MinValueRead != Column.MYMAXINT))
                    {
                        minParm.Value = column.MinValueRead;
                    }
                    else
                    {
                        minParm.Value = System.DBNull.Value;
                    }

                    // The bad-row total is the sum of seven exclusion, null and truncation
                    // counters. A row counted under two of them is counted twice.
                    badParm.Value = column.Exclude_Due_To_Empty_Required_Value
                        + column.Exclude_Due_To_Mapping
                        + column.Exclude_Due_To_Nonnumeric_Required_Value
                        + column.Null_Due_To_Mapping
                        + column.Null_Due_To_No_Mapping
                        + column.Null_Due_To_Nonnumeric_Value
                        + column.Truncated_Due_To_Data_length;

                    cmd.ExecuteNonQuery();
                }
            }
        }
        #endregion

        //*********************************************************
        #region Get column information
        public override void CancelScreen()
        {
            // The base cancel runs first, then the reader is cancelled only if RunProcess got far
            // enough to create one.
            base.CancelScreen();
            if (reader != null)
            {
                reader.Cancel();
            }
        }

        public bool IsNumber(string val, out double num)
        {
            try
            {
                num = Convert.ToDouble(val);
                return true;
            }
            catch
            {
                num = 0.0;
                return false;
            }
        }

        public bool IsInteger(string val, out int num)
        {
            try
            {
                // Convert.ToInt32 allows surrounding whitespace but no decimal point: " 42 " gives
                // true and 42, while "3.5" and "3000000000" give false and 0.
                num = Convert.ToInt32(val);
                return true;
            }
            catch
            {
                num = 0;
                return false;
            }
        }

        /// <summary>
        /// Returns false on any exception or when either list comes out empty. Pairing and length
        /// problems are only logged, and the method still returns true.
        /// </summary>
        protected bool GetColumnsFromDatabase(SqlConnection conn)
        {
            try
            {
                ArrayList Columns = new ArrayList();
                datasetColumns = new Hashtable();

                // get the column names from DB
                // some dataset columns do not have matching input file columns so the list of dataset vs stage columns may differ.
                string sqlcmd = @"SELECT  sc.column_number,  
                                    ds.database_column,  
                                    ds.target_type, 
                                    null as delete_me_placeholder, 
                                    ds.is_required,  
                                    ds.target_column,  
                                    ds.expect_leading_0, 
                                    ds.paired_null_check, 
                                    ds.database_table, 
                                    ds.min_val, 
                                    ds.max_val, 
                                    ds.warn_on_decimals, 
                                    ds.source , 
                                    ds.database_num, 
                                    ds.set_nulls_to_zero, 
                                    sc.column_heading,
                                    ds.min_string_length,
                                    ds.max_string_length,
                                    ds.int_bytes
                                    FROM stage_columns sc 
                                    FULL OUTER JOIN dataset_columns ds ON sc.target_column = ds.target_column
                                    ORDER BY sc.column_number";

                // The FULL OUTER JOIN returns dataset columns with no input column and input
                // columns with no dataset entry. In SQL Server the NULL column numbers sort first,
                // ahead of the numbered ones. Ordinal 3 is an unused placeholder.
                SqlCommand getCmd = new SqlCommand(sqlcmd, conn);
                getCmd.CommandTimeout = @global.options.QueryShortTimeout;
                SqlDataReader getReader = getCmd.ExecuteReader();
                while (getReader.Read())
                {
                    Column column = new Column();
                    // hasMapping needs both an input column number (ordinal 0) and a database
                    // column (ordinal 1).
                    column.hasMapping = !(getReader.IsDBNull(0)) && !(getReader.IsDBNull(1));

                    // For dataset columns that have no stage column, set to -1 which means getting ignored when loading input files below
                    if (!(getReader.IsDBNull(0)))
                    {
                        // Only rows with an input column number go into Columns, so the final
                        // array follows input-file order.
                        column.columnNumber = getReader.GetInt16(0);
                        Columns.Add(column);
                    }
                    else
                    {
                        column.columnNumber = -1;
                    }
                    if (!(getReader.IsDBNull(1)))
                    {
                        column.databaseColumn = getReader.GetString(1);
                        column.databaseTable = getReader.GetString(8);
                        column.qiDataType = getReader.GetString(2);
                        // These smallint columns are nullable and are read by name with a cast to
                        // short, defaulting to 0.
                        column.minStringLength = (getReader["min_string_length"] != DBNull.Value) ? (short)getReader["min_string_length"] : (short)0;
                        column.maxStringLength = (getReader["max_string_length"] != DBNull.Value) ? (short)getReader["max_string_length"] : (short)0;
                        column.intDataBytes = (getReader["int_bytes"] != DBNull.Value) ? (short)getReader["int_bytes"] : (short)0;
                        column.isRequired = getReader.GetString(4).Equals("Y");
                        column.targetColumn = getReader.GetString(5);
                        column.isEnumType = column.qiDataType.Equals("ENUM");
                        // The source value is compared case-insensitively, so "calculated" also
                        // marks the column as calculated.
                        column.calculated = (getReader.GetString(12).ToUpper().Equals("CALCULATED")) ? true : false;
                        column.databaseNumber = getReader.IsDBNull(13) ? (short)0 : getReader.GetInt16(13);
                        column.sourceColumnHeading = ((getReader["column_heading"] == DBNull.Value) ? "N/A" : (string)getReader["column_heading"]);
                        column.setNullsToZero = getReader.GetString(14).Equals("Y");

                        // A later row with the same target_column overwrites the earlier entry.
                        datasetColumns[column.targetColumn] = column;

                        if (column.qiDataType.Equals("INTEGER"))
                        {
                            // Integer widths other than 1, 2 or 4 are logged, but loading
                            // continues.
                            if ((column.intDataBytes != 4) && (column.intDataBytes != 2) && (column.intDataBytes != 1))
                            {
                                @global.Logger.ShowError("Error in the database, integer column " + column.databaseColumn + " length = " + column.intDataBytes);
                            }
                            // When the database gives no limits, the range follows int_bytes: 4
                            // uses the full Int32 range, 1 uses 0 to 255, and any other value (2
                            // included) uses -32768 to 32767. For example, int_bytes 1 with NULL
                            // min_val and max_val gives 0 to 255.
                            column.minAllowedValue = (!getReader.IsDBNull(9))
                                ? getReader.GetInt32(9)
                                : ((column.intDataBytes == 4) ? Int32.MinValue : ((column.intDataBytes == 1 ) ? 0 : (int)Int16.MinValue));
                            column.maxAllowedValue = (!getReader.IsDBNull(10))
                                ? getReader.GetInt32(10)
                                : ((column.intDataBytes == 4) ? Int32.MaxValue : ((column.intDataBytes == 1) ? 255 : (int)Int16.MaxValue));
                        }

                        if (column.qiDataType.Equals("STRING"))
                        {
                            // String length problems are logged only; the column is still used
                            // with the lengths as read.
                            if (column.maxStringLength == 0)
                            {
                                @global.Logger.ShowError("Invalid missing or zero maximum length for " + column.targetColumn);
                            }
                            if (column.maxStringLength < column.minStringLength)
                            {
                                @global.Logger.ShowError("Invalid min/max length for " + column.targetColumn + ": " + column.minStringLength + "/" + column.maxStringLength);
                            }
                        }

                        // For procedure and diagnosis tables, the slot number from database_num is
                        // copied into the field matching the column's role (procedure day,
                        // procedure code, diagnosis code, POA).
                        if (column.databaseTable.Equals("discharge_procedures") && (column.databaseColumn.Equals("prday")))
                        {
                            column.prdayNum = column.databaseNumber;
                        }
                        if (column.databaseTable.Equals("discharge_procedures") && (column.databaseColumn.Equals("code")))
                        {
                            column.prNum = column.databaseNumber;
                        }
                        if (column.databaseTable.Equals("discharge_diagnoses") && (column.databaseColumn.Equals("code")))
                        {
                            column.dxNum = column.databaseNumber;
                        }
                        if (column.databaseTable.Equals("discharge_diagnoses") && (column.databaseColumn.Equals("poa")))
                        {
                            column.dxPOANum = column.databaseNumber;
                        }

                        // Enum bounds fall back to 0 and 100 when missing, with a log entry. For
                        // INTEGER this block does not run, since the type can't be both.
                        if (column.isEnumType)
                        {
                            if (!(getReader.IsDBNull(9)))
                            {
                                column.minAllowedValue = getReader.GetInt32(9);
                            }
                            else
                            {
                                @global.Logger.Log("Missing min value for column " + column.targetColumn);
                                column.minAllowedValue = 0;
                            }
                            if (!(getReader.IsDBNull(10)))
                            {
                                column.maxAllowedValue = getReader.GetInt32(10);
                            }
                            else
                            {
                                @global.Logger.Log("Missing max value for column " + column.targetColumn);
                                column.maxAllowedValue = 100;
                            }
                        }

                        column.checkForDecimalPoints = getReader.GetString(11).Equals("Y");
                        column.checkIfInt = column.qiDataType.Equals("INTEGER");
                        // Starts true only when expect_leading_0 is "Y".
                        column.Failed_To_Find_At_Least_One_Leading_Zero = getReader.GetString(6).Equals("Y");
                        // An empty paired-column name counts as no pairing.
                        if (!(getReader.IsDBNull(7)) && !(getReader.GetString(7).Equals("")))
                        {
                            column.nameOfOtherColumnToCheckOnNotNull = getReader.GetString(7);
                        }
                        // Each enum column gets its own empty mapping table, sized for 100
                        // entries.
                        if (column.isEnumType)
                        {
                            column.mapping = new Hashtable(100);
                        }
                    }  // has dataset column
                }  // loop thru
                getReader.Close();

                if (datasetColumns.Count == 0)
                {
                    @global.Logger.Log("There were no dataset columns.");
                    return false;
                }

                if (Columns.Count == 0)
                {
                    @global.Logger.Log("There were no columns in the input file table");
                    return false;
                }

                // On a Hashtable, Contains and ContainsKey do the same lookup.
                KeyColumn = (datasetColumns.Contains("Key")) ? (Column)datasetColumns["Key"] : null;
                HospidColumn = (datasetColumns.Contains("Hospital ID")) ? (Column)datasetColumns["Hospital ID"] : null;
                AgeColumn = (datasetColumns.ContainsKey("Age")) ? (Column)datasetColumns["Age"] : null;
                AgeDayColumn = (datasetColumns.ContainsKey("Age in Days")) ? (Column)datasetColumns["Age in Days"] : null;

                if (KeyColumn != null)
                {
                    // A Key or Hospital ID column with no input column has columnNumber -1. It is
                    // set back to null so later code can test for null alone. Age and Age in Days
                    // are not checked this way.
                    if (KeyColumn.columnNumber > 0)
                    {
                        @global.Logger.Log("KEY column number = " + KeyColumn.columnNumber);
                    }
                    else
                    {
                        @global.Logger.Log("KEY column not found");
                        KeyColumn = null;
                    }
                }

                if (HospidColumn != null)
                {
                    if (HospidColumn.columnNumber > 0)
                    {
                        @global.Logger.Log("Hospital ID column number = " + HospidColumn.columnNumber);
                    }
                    else
                    {
                        @global.Logger.Log("Hospital ID column not found");
                        HospidColumn = null;
                    }
                }

                columns = new Column[Columns.Count];

                for (int i = 0; i < Columns.Count; i++)
                {
                    columns[i] = (Column)Columns[i];
                    // A gap or duplicate in the stage column numbers shifts indexes out of line.
                    // This is logged but the array is kept.
                    if (i != (columns[i].columnNumber - 1))
                    {
                        @global.Logger.ShowError("The column numbers don't match: " + i + ", " + columns[i].columnNumber + " (" + columns[i].targetColumn + ")");
                    }
                }

                foreach (Column c in columns)
                {
                    if (c.nameOfOtherColumnToCheckOnNotNull != null)
                    {
                        // has a paired source value column
                        // Non-empty values in this column should only appear on rows where the other column has a value
                        //  i.e. "POA should only be populated if Diagnosis Code field is populated"
                        if (datasetColumns.ContainsKey(c.nameOfOtherColumnToCheckOnNotNull))
                        {
                            Column otherCol = (Column)datasetColumns[c.nameOfOtherColumnToCheckOnNotNull];
                            // The paired column must be an input column, numbered 1 through
                            // columns.Length, for its zero-based index to be valid in a row.
                            if (otherCol.columnNumber < 1 || otherCol.columnNumber > columns.Length)
                            {
                                @global.Logger.ShowError("There is no input for column " + otherCol.targetColumn + " that is paired to " + c.targetColumn);
                            }
                            else
                            {
                                c.indexOfOtherColumnToCheckOnNotNull = otherCol.columnNumber - 1;
                                // The check flag is set only when the index is valid, so
                                // unresolved pairings are logged and skipped.
                                c.checkForNullWithNonNullPredecessor = true;
                            }
                        }
                        else
                        {
                            @global.Logger.ShowError("Column '" + c.targetColumn + "' references undefined paired column '" + c.nameOfOtherColumnToCheckOnNotNull);
                        }

                    }
                }
                return true;
            }
            catch (SqlException e)
            {
                @global.Logger.ShowError(e);
                return false;
            }
            catch (Exception e)
            {
                @global.Logger.ShowError(e);
                return false;
            } 
        }

        #endregion

        //***************************
        #region Dispose and Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            // Standard designer dispose: the components container is released only on an explicit
            // dispose, then the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        //*********************************************
        #region Screen events

        private void InitializeComponent()
        {
            this.FileSizeDisplayLabel = new System.Windows.Forms.Label();
            this.RecordsReadLabel = new System.Windows.Forms.Label();
            this.FileSizeDisplay = new System.Windows.Forms.Label();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.RecordsRead = new System.Windows.Forms.Label();
            this.Status1 = new System.Windows.Forms.Label();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.WhatIsThisScreenFor = new System.Windows.Forms.Label();
            this.ProgressBox = new System.Windows.Forms.GroupBox();
            this.lblReadKB = new System.Windows.Forms.Label();
            this.KBRead = new System.Windows.Forms.Label();
            this.FilenameDisplay = new System.Windows.Forms.Label();
            this.FilenameLabel = new System.Windows.Forms.Label();
            this.Status2 = new System.Windows.Forms.Label();
            this.WarningsBox = new System.Windows.Forms.GroupBox();
            this.btnStartStop = new System.Windows.Forms.Button();
            this.lblMajorError = new System.Windows.Forms.Label();
            this.lblRecSkip = new System.Windows.Forms.Label();
            this.tbRecSkip = new System.Windows.Forms.TextBox();
            this.tbMaxRows = new System.Windows.Forms.TextBox();
            this.lblMaxRows = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.ProgressBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 575);
            // 
            // WorkArea
            // 
            this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.WorkArea.Controls.Add(this.tbMaxRows);
            this.WorkArea.Controls.Add(this.lblMaxRows);
            this.WorkArea.Controls.Add(this.tbRecSkip);
            this.WorkArea.Controls.Add(this.lblRecSkip);
            this.WorkArea.Controls.Add(this.lblMajorError);
            this.WorkArea.Controls.Add(this.btnStartStop);
            this.WorkArea.Controls.Add(this.WarningsBox);
            this.WorkArea.Controls.Add(this.ProgressBox);
            this.WorkArea.Controls.Add(this.WhatIsThisScreenFor);
            this.WorkArea.Controls.Add(this.TitleLabel);
            this.WorkArea.Location = new System.Drawing.Point(150, 52);
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(710, 564);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1080, 46);
            // 
            // FileSizeDisplayLabel
            // 
            this.FileSizeDisplayLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FileSizeDisplayLabel.ForeColor = System.Drawing.Color.Black;
            this.FileSizeDisplayLabel.Location = new System.Drawing.Point(9, 23);
            this.FileSizeDisplayLabel.Name = "FileSizeDisplayLabel";
            this.FileSizeDisplayLabel.Size = new System.Drawing.Size(70, 15);
            this.FileSizeDisplayLabel.TabIndex = 0;
            this.FileSizeDisplayLabel.Text = "File Size:";
            this.FileSizeDisplayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RecordsReadLabel
            // 
            this.RecordsReadLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RecordsReadLabel.ForeColor = System.Drawing.Color.Black;
            this.RecordsReadLabel.Location = new System.Drawing.Point(392, 46);
            this.RecordsReadLabel.Name = "RecordsReadLabel";
            this.RecordsReadLabel.Size = new System.Drawing.Size(77, 15);
            this.RecordsReadLabel.TabIndex = 1;
            this.RecordsReadLabel.Text = "Records:";
            this.RecordsReadLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FileSizeDisplay
            // 
            this.FileSizeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FileSizeDisplay.ForeColor = System.Drawing.Color.Black;
            this.FileSizeDisplay.Location = new System.Drawing.Point(83, 23);
            this.FileSizeDisplay.Name = "FileSizeDisplay";
            this.FileSizeDisplay.Size = new System.Drawing.Size(102, 15);
            this.FileSizeDisplay.TabIndex = 4;
            this.FileSizeDisplay.Text = "0";
            this.FileSizeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgressLabel.ForeColor = System.Drawing.Color.Black;
            this.ProgressLabel.Location = new System.Drawing.Point(9, 46);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(70, 15);
            this.ProgressLabel.TabIndex = 5;
            this.ProgressLabel.Text = "Status:";
            this.ProgressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RecordsRead
            // 
            this.RecordsRead.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RecordsRead.ForeColor = System.Drawing.Color.Black;
            this.RecordsRead.Location = new System.Drawing.Point(473, 47);
            this.RecordsRead.Name = "RecordsRead";
            this.RecordsRead.Size = new System.Drawing.Size(80, 15);
            this.RecordsRead.TabIndex = 11;
            this.RecordsRead.Text = "0";
            // 
            // Status1
            // 
            this.Status1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Status1.ForeColor = System.Drawing.Color.Black;
            this.Status1.Location = new System.Drawing.Point(83, 46);
            this.Status1.Name = "Status1";
            this.Status1.Size = new System.Drawing.Size(300, 16);
            this.Status1.TabIndex = 12;
            this.Status1.Text = "-";
            this.Status1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TitleLabel
            // 
            this.TitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.ForeColor = System.Drawing.Color.Black;
            this.TitleLabel.Location = new System.Drawing.Point(8, 8);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(388, 27);
            this.TitleLabel.TabIndex = 13;
            this.TitleLabel.Text = "Data Load Step Name";
            this.TitleLabel.DoubleClick += new System.EventHandler(this.TitleLabel_DoubleClick);
            // 
            // WhatIsThisScreenFor
            // 
            this.WhatIsThisScreenFor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WhatIsThisScreenFor.Location = new System.Drawing.Point(15, 38);
            this.WhatIsThisScreenFor.Name = "WhatIsThisScreenFor";
            this.WhatIsThisScreenFor.Size = new System.Drawing.Size(669, 60);
            this.WhatIsThisScreenFor.TabIndex = 14;
            this.WhatIsThisScreenFor.Text = "Fill Me In";
            // 
            // ProgressBox
            // 
            this.ProgressBox.Controls.Add(this.lblReadKB);
            this.ProgressBox.Controls.Add(this.KBRead);
            this.ProgressBox.Controls.Add(this.FilenameDisplay);
            this.ProgressBox.Controls.Add(this.FilenameLabel);
            this.ProgressBox.Controls.Add(this.Status2);
            this.ProgressBox.Controls.Add(this.FileSizeDisplayLabel);
            this.ProgressBox.Controls.Add(this.FileSizeDisplay);
            this.ProgressBox.Controls.Add(this.RecordsReadLabel);
            this.ProgressBox.Controls.Add(this.RecordsRead);
            this.ProgressBox.Controls.Add(this.ProgressLabel);
            this.ProgressBox.Controls.Add(this.Status1);
            this.ProgressBox.ForeColor = System.Drawing.Color.Blue;
            this.ProgressBox.Location = new System.Drawing.Point(49, 152);
            this.ProgressBox.Name = "ProgressBox";
            this.ProgressBox.Size = new System.Drawing.Size(610, 170);
            this.ProgressBox.TabIndex = 15;
            this.ProgressBox.TabStop = false;
            this.ProgressBox.Text = "Progress";
            // 
            // lblReadKB
            // 
            this.lblReadKB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReadKB.ForeColor = System.Drawing.Color.Black;
            this.lblReadKB.Location = new System.Drawing.Point(389, 23);
            this.lblReadKB.Name = "lblReadKB";
            this.lblReadKB.Size = new System.Drawing.Size(80, 15);
            this.lblReadKB.TabIndex = 17;
            this.lblReadKB.Text = "KB Read:";
            this.lblReadKB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // KBRead
            // 
            this.KBRead.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KBRead.ForeColor = System.Drawing.Color.Black;
            this.KBRead.Location = new System.Drawing.Point(473, 23);
            this.KBRead.Name = "KBRead";
            this.KBRead.Size = new System.Drawing.Size(80, 15);
            this.KBRead.TabIndex = 16;
            this.KBRead.Text = "0";
            // 
            // FilenameDisplay
            // 
            this.FilenameDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FilenameDisplay.ForeColor = System.Drawing.Color.Black;
            this.FilenameDisplay.Location = new System.Drawing.Point(83, 74);
            this.FilenameDisplay.Name = "FilenameDisplay";
            this.FilenameDisplay.Size = new System.Drawing.Size(509, 16);
            this.FilenameDisplay.TabIndex = 15;
            this.FilenameDisplay.Text = "-";
            this.FilenameDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FilenameLabel
            // 
            this.FilenameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FilenameLabel.ForeColor = System.Drawing.Color.Black;
            this.FilenameLabel.Location = new System.Drawing.Point(9, 73);
            this.FilenameLabel.Name = "FilenameLabel";
            this.FilenameLabel.Size = new System.Drawing.Size(70, 15);
            this.FilenameLabel.TabIndex = 14;
            this.FilenameLabel.Text = "File:";
            this.FilenameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Status2
            // 
            this.Status2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Status2.ForeColor = System.Drawing.Color.Black;
            this.Status2.Location = new System.Drawing.Point(9, 103);
            this.Status2.Name = "Status2";
            this.Status2.Size = new System.Drawing.Size(583, 61);
            this.Status2.TabIndex = 13;
            this.Status2.Text = "-";
            this.Status2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // WarningsBox
            // 
            this.WarningsBox.ForeColor = System.Drawing.Color.Blue;
            this.WarningsBox.Location = new System.Drawing.Point(49, 333);
            this.WarningsBox.Name = "WarningsBox";
            this.WarningsBox.Size = new System.Drawing.Size(610, 175);
            this.WarningsBox.TabIndex = 16;
            this.WarningsBox.TabStop = false;
            this.WarningsBox.Text = "Stats and Warnings";
            // 
            // btnStartStop
            // 
            this.btnStartStop.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnStartStop.Location = new System.Drawing.Point(285, 108);
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.Size = new System.Drawing.Size(140, 31);
            this.btnStartStop.TabIndex = 17;
            this.btnStartStop.Text = "Start";
            this.btnStartStop.UseVisualStyleBackColor = false;
            this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
            // 
            // lblMajorError
            // 
            this.lblMajorError.AutoSize = true;
            this.lblMajorError.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMajorError.ForeColor = System.Drawing.Color.Red;
            this.lblMajorError.Location = new System.Drawing.Point(111, 526);
            this.lblMajorError.Name = "lblMajorError";
            this.lblMajorError.Size = new System.Drawing.Size(483, 18);
            this.lblMajorError.TabIndex = 18;
            this.lblMajorError.Text = "An error has occurred and you cannot continue. Check the Session Log.";
            this.lblMajorError.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMajorError.Visible = false;
            // 
            // lblRecSkip
            // 
            this.lblRecSkip.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRecSkip.Location = new System.Drawing.Point(18, 127);
            this.lblRecSkip.Name = "lblRecSkip";
            this.lblRecSkip.Size = new System.Drawing.Size(201, 17);
            this.lblRecSkip.TabIndex = 19;
            this.lblRecSkip.Text = "Record Skip Increment:";
            this.lblRecSkip.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblRecSkip.Visible = false;
            // 
            // tbRecSkip
            // 
            this.tbRecSkip.Location = new System.Drawing.Point(225, 124);
            this.tbRecSkip.Name = "tbRecSkip";
            this.tbRecSkip.Size = new System.Drawing.Size(41, 20);
            this.tbRecSkip.TabIndex = 20;
            this.tbRecSkip.Visible = false;
            // 
            // tbMaxRows
            // 
            this.tbMaxRows.Location = new System.Drawing.Point(225, 102);
            this.tbMaxRows.Name = "tbMaxRows";
            this.tbMaxRows.Size = new System.Drawing.Size(41, 20);
            this.tbMaxRows.TabIndex = 22;
            this.tbMaxRows.Visible = false;
            // 
            // lblMaxRows
            // 
            this.lblMaxRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxRows.Location = new System.Drawing.Point(18, 105);
            this.lblMaxRows.Name = "lblMaxRows";
            this.lblMaxRows.Size = new System.Drawing.Size(201, 17);
            this.lblMaxRows.TabIndex = 21;
            this.lblMaxRows.Text = "Maximum Rows:";
            this.lblMaxRows.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblMaxRows.Visible = false;
            // 
            // FileReaderScreen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "FileReaderScreen";
            this.Text = "Loading Discharge Data";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ProgressBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        //***************************
        #region Startup method
        private void btnStartStop_Click(object sender, System.EventArgs e)
        {
            // The button's text doubles as its state. "Start" begins a run, and any other text
            // means a run is in progress and this click stops it.
            if (btnStartStop.Text.Equals("Start"))
            {
                try
                {
                    // The limit boxes stay hidden and empty until the title is double-clicked, so
                    // normally the options are left as they are.
                    if (tbMaxRows.Text.Length > 0)
                    {
                        @global.options.MaxRowsRead = Convert.ToInt32(tbMaxRows.Text);
                    }
                    if (tbRecSkip.Text.Length > 0)
                    {
                        @global.options.RowSkip = Convert.ToInt32(tbRecSkip.Text);
                    }
                }
                catch
                {
                    // A bad number stops the start before anything runs or any button is changed.
                    MessageBox.Show("Bad number(s) in Row Max/Skip!");
                    return;
                }

                btnStartStop.Text = "Stop";
                btnStartStop.Update();
                // The run is synchronous. A Stop click during it is handled re-entrantly through
                // the message pumping in SetFileProgress.
                RunProcess();
                btnStartStop.Text = "Start";
                btnStartStop.Update();
                Status1.Update();
                // Clearing the flag after the run keeps a Stop pressed during this run from
                // cancelling the next one.
                StopMe = false;
                // With no user, an enabled Next (set only on success by RunProcess) moves the
                // wizard on; otherwise it ends with the error result.
                if (@global.BatchMode)  // nobody to press Next: go on, or stop the wizard on an error
                    DialogResult = Buttons.NextBtn.Enabled ? Wizard.NextResult : Wizard.ErrorResult;
            }
            else
            {
                // Sets the stop flag and cancels the reader. The run still unwinds through
                // RunProcess, which restores the button text.
                StopMe = true;
                if (reader != null)
                {
                    reader.Cancel();
                }
                Status1.Text = "Aborted!";
            }
            // Both branches end with a short 500 Hz, 150 ms beep.
            Console.Beep(500, 150);
        }

        /// <summary>
        /// Set by the Stop branch and cleared after each run returns.
        /// </summary>
        protected bool StopMe = false;
        #endregion

        private void TitleLabel_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the title reveals the row limit and skip boxes, filled with the
            // current option values. The next Start then writes them back to the options.
            lblMaxRows.Visible = true;
            tbMaxRows.Visible = true;
            lblRecSkip.Visible = true;
            tbRecSkip.Visible = true;
            tbMaxRows.Text = @global.options.MaxRowsRead.ToString();
            tbRecSkip.Text = @global.options.RowSkip.ToString();
        }
        #endregion
    }
}
