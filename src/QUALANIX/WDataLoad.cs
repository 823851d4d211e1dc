/*
 * Loads a discharge data file into SQL Server tables and records what was loaded, excluded or
 * changed. ProcessFile runs the steps in order: it reads the column names, calls
 * PrepareToReadFile, then has the reader loop through the file, and checks the Stop flag between
 * steps. PrepareToReadFile truncates the discharge tables, loads column definitions and ENUM
 * mappings, and builds a DataTable and SqlBulkCopy pair for discharge_main, discharge_diagnoses,
 * discharge_procedures and, when any column targets it, discharge_patient_id. ProcessRow and
 * FinishWithFile are the per-record and end-of-file overrides of the base screen. ProcessRow
 * validates values into shared Column objects, optionally runs the CMS grouper, buffers rows and
 * flushes them through SaveDataToDatabase, and FinishWithFile writes the last batch, builds
 * summaries and calls WriteStats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace QUALANIX
{
    /// <summary>
    /// Screen class whose fields carry the state of one load from PrepareToReadFile through
    /// ProcessRow and SaveDataToDatabase to FinishWithFile and WriteStats, so a change to one stage
    /// must keep these shared counters and buffers consistent for the others.
    /// </summary>
    public class WDataLoad : FileReaderScreen
    {
        /// <summary>
        /// Counts of records whose value count differs from columns.Length; such rows are only
        /// counted and still processed, and WriteStats reports each count when it is above zero.
        /// </summary>
        int RowsWithTooFewValues, RowsWithTooManyValues;
        /// <summary>
        /// Countdown to the next progress log message: each batch save subtracts 1000, and at zero
        /// or below the written totals are logged and the countdown restarts from
        /// NumRowsBetweenLogMessages. Example: with 5000 between messages, one message follows
        /// every fifth save.
        /// </summary>
        private int rowsToNextLogMessage = @global.options.NumRowsBetweenLogMessages;
        int TotalRowsParsed;		//  Number of rows with vars read or attempted, before skipping, max reads, or limitations
        /// <summary>
        /// True when no DRG column is mapped from the input; then the CMS grouper is set up in
        /// PrepareToReadFile and run on every row in ProcessRow instead of taking DRG and MDC from
        /// the file.
        /// </summary>
        bool UseCMSDRG;
        /// <summary>
        /// Created only when UseCMSDRG is true; ProcessRow calls Group() on it after all of the
        /// row's column values are set.
        /// </summary>
        CMSGrouper.TR_CMS_Grouper cmsgrouper;
        /// <summary>
        /// One bulk copy per destination table; idBcp is assigned only when a mapped column targets
        /// discharge_patient_id, and both ProcessRow and SaveDataToDatabase test it for null before
        /// using the id table.
        /// </summary>
        SqlBulkCopy mainBcp, idBcp, diagsBcp, procsBcp;
        /// <summary>
        /// Row buffers whose schemas come from SELECT queries run right after the tables are
        /// truncated, so their columns match the destination tables that the bulk copies map by
        /// name; SaveDataToDatabase writes and clears them.
        /// </summary>
        DataTable mainDt, idDt, procsDt, diagsDt;
        /// <summary>
        /// Column lookups indexed directly by 1-based diagnosis or procedure slot number up to
        /// MAXDIAGS or MAXPROCS; index 0 and slots with no input column stay null.
        /// </summary>
        Column[] procCols, prdayCols, diagPOACols, diagCols;
        /// <summary>
        /// Running totals of rows handed to each bulk copy, used only in the progress log messages.
        /// </summary>
        int procsWritten, DiagsWritten, mainWritten, idWritten;
        /// <summary>
        /// Set at the start of ProcessFile; used for elapsed-time progress logs and the final
        /// rows-per-second figure.
        /// </summary>
        DateTime startTime;
        /// <summary>
        /// Labels built in InitializeComponent; the Show* value labels are refreshed by
        /// UpdateStatsDisplay, and ShowExceptions also by a failed save.
        /// </summary>
        Label LoadedLabel;
        Label NotLoadedLabel;
        Label PercentLoadedLabel;
        Label ExceptionsLabel;
        Label ShowLoaded;
        Label ShowNotLoaded;
        Label ShowPercentLoaded;
        Label label1;
        Label ShowExceptions;

        /// <summary>
        /// totalExceptions counts rows lost to database or data errors (a whole batch on a failed
        /// save); totalRowsNotLoaded counts rows excluded by validation. Both feed
        /// UpdateStatsDisplay and are reset in PrepareToReadFile.
        /// </summary>
        long totalExceptions, totalRowsNotLoaded;
                           
        /// <summary>
        /// When options show rows from an earlier load, the screen opens showing that load's file
        /// size and row count with Next left enabled; with no loaded rows the Next button starts
        /// disabled.
        /// </summary>
        public WDataLoad() : base()
        {
            InitializeComponent();
            helpPage = Help.Load_Data_;
            TitleLabel.Text = ("Loading Discharge Data");
            this.Text = ("Load Data");
            if (@global.options.LoadedRows > 0)
            {
                Status1.Text = ("Load has been performed.");
                Status2.Text = ("View Load Report on Next Screen.");
                FileSizeDisplay.Text = @global.options.InputFileCheckKB.ToString("n0") + " KB";
                RecordsRead.Text = @global.options.LoadedRows.ToString("n0");
            }
            else
                Buttons.NextBtn.Enabled = false;
            WhatIsThisScreenFor.Text = ("Loading discharge data for analysis. Any previous data will be deleted. Press Start to begin this process; you may stop it at any time although you will need to start it from the beginning to continue.");
        }

        /// <summary>
        /// The order is required: column names must be read before PrepareToReadFile maps them, and
        /// mappings, DataTables and bulk copies must exist before any row is processed.
        /// Application.DoEvents lets a pending Stop click run so StopMe is current at each check;
        /// the result is false on an abort or a failed preparation.
        /// </summary>
        protected override bool ProcessFile(CFileReader reader)
        {
            startTime = DateTime.Now;
            Application.DoEvents();
            if (StopMe)
            {
                @global.Logger.Log("Process aborted by Stop Button.");
                return false;
            }
            Status1.Text = ("Reading Column Names");
            Status1.Update();

            reader.ReadColumnNamesFromFile();

            Application.DoEvents();
            if (StopMe)
            {
                @global.Logger.Log("Process aborted by Stop Button.");
                return false;
            }

            Status1.Text = ("Preparing To Read");
            Status1.Update();
            if (!PrepareToReadFile()) return false;

            Application.DoEvents();
            if (StopMe)
            {
                @global.Logger.Log("Process aborted by Stop Button.");
                return false;
            }

            Status1.Text = ("Loading Data");
            Status1.Update();
            reader.LoopThroughFile();

            // StopMe can also be set during the loop, by ProcessRow when the grouper returns -99,
            // so the result reports whether a stop was requested at any point.
            return !StopMe;
        }

        /// <summary>
        /// Builds the value-to-code Hashtable for one ENUM input column from the staged crosswalk
        /// tables. A database NULL value becomes the key "-NULL-" so ProcessRow can map empty input
        /// through it, and a NULL code becomes 0. hasRetainValue is reset first and set again if
        /// any value maps to 1099, which makes PrepareToReadFile add a _text column for it to the
        /// main query.
        /// </summary>
        private void GetMappingForColumn(int columnIndex)
        {
            Column colObj = columns[columnIndex];
            colObj.hasRetainValue = false;
            try
            {
                // columnIndex is 0-based while column_number is 1-based, so index 0 looks up
                // column_number 1.
                string qsql = "SELECT  sv.value, sv.dataset_value_id " +
                                    " FROM dataset_columns ds " +
                                    " JOIN stage_columns sc ON ds.target_column = sc.target_column " +
                                    " JOIN stage_values sv ON sv.target_column = sc.target_column " +
                                    " WHERE target_type = 'ENUM' " +
                                    " AND sc.column_number = " + (columnIndex + 1).ToString();
                SqlCommand cmd = new SqlCommand(qsql, conn);
                SqlDataReader loopReader = cmd.ExecuteReader();

                // A new Hashtable replaces any mapping the column held before, so repeated loads
                // do not mix crosswalks.
                colObj.mapping = new Hashtable();
                while (loopReader.Read())
                {
                    //  Mapping Key is first column and is a string
                    string mappingKey;
                    if (loopReader.IsDBNull(0)) mappingKey = "-NULL-";
                    else mappingKey = loopReader.GetString(0);

                    //  Mapping Value is second column and is an integer
                    int mappingValue;
                    // GetInt16 needs the code stored as a smallint; the short is widened to int
                    // before boxing, which is why ProcessRow can unbox the Hashtable value with an
                    // (int) cast.
                    if (loopReader.IsDBNull(1)) mappingValue = 0;
                    else mappingValue = loopReader.GetInt16(1);

                    // Hashtable.Add throws ArgumentException on a duplicate key; that is not a
                    // SqlException, so it leaves this method and reaches the outer catch in
                    // PrepareToReadFile, which logs it and fails the preparation.
                    colObj.mapping.Add(mappingKey, mappingValue);
                    if (mappingValue == 1099)
                        colObj.hasRetainValue = true;

                }
                loopReader.Close();
            }
            catch (SqlException ex)
            {
                // A database error here is only logged; preparation goes on for the remaining
                // columns.
                @global.Logger.ShowError(ex);
            }
        }

        //  Prepare to Read Input File
        public override bool PrepareToReadFile()
        {
            // Sets up a load from scratch: truncates the discharge tables, resets counters, loads
            // columns and ENUM mappings, enforces the DRG/MDC import rule, prepares the grouper,
            // and builds the DataTables, bulk copies and slot arrays that ProcessRow fills. Every
            // failing step returns false so ProcessFile stops before any row is read; exceptions
            // are logged rather than thrown.
            try
            {
                // Truncation comes first so the adapter fills below read empty tables and return
                // only column schemas, not old rows.
                if (!DeleteDischargeTable(conn)) return false;
                //  a load started again counts from the beginning, as its data do
                TotalRowsLoaded = rowsRead = emptyRowsRead = TotalRowsParsed = RowsWithTooFewValues = RowsWithTooManyValues = 0;
                mainWritten = idWritten = procsWritten = DiagsWritten = 0;
                totalExceptions = totalRowsNotLoaded = 0;
                Status1.Text = ("Getting Column List");
                Status1.Update();

                // Must follow the truncation and precede all later steps, which read columns and
                // datasetColumns.
                if (!GetColumnsFromDatabase(conn)) return false;

                SetKeyColumnLocations();

                //	Get mappings for enumerated types into arrays
                for (int colIndex = 0; colIndex < columns.Length; colIndex++)
                {
                    // Only mapped ENUM columns get a Hashtable; ProcessRow's ENUM branch calls
                    // mapping.ContainsKey without a null test, so it depends on this loop having
                    // run for every such column.
                    if (columns[colIndex].hasMapping && columns[colIndex].qiDataType.Equals("ENUM"))
                        GetMappingForColumn(colIndex);
                }
                ShowInputMapping(columns);

                // ***** Create a query and a DataTable and a BCP for the main part of discharge table         ******
                string queryFirst = "SELECT row_number ";
                // Columns are chosen by the same test (hasMapping or calculated, table
                // discharge_main) that ProcessRow uses to fill each main row; if the two tests
                // drift apart, a row assignment names a column the DataTable lacks and throws.
                foreach (Column colObj in datasetColumns.Values)
                {
                    if (colObj.hasMapping || colObj.calculated)
                        if (colObj.databaseTable.Equals("discharge_main"))
                        {
                            //  column names are used without [] qualifiers
                            queryFirst += ", " + colObj.databaseColumn;
                            // Retain columns also select their _text column, where ProcessRow
                            // stores the raw input text of values mapped to 1099.
                            if (colObj.hasRetainValue) queryFirst += ", " + colObj.databaseColumn + "_text";
                        }
                }

                queryFirst += " FROM discharge_main ";
                @global.Logger.ShowQuery("Main data adapter", queryFirst);

                // ***** Create a query and a DataTable and a BCP for the patient ID part of discharge table ******
                string queryPid = "SELECT row_number ";
                // pidCount tells whether any mapped column targets discharge_patient_id; with
                // none, queryPid becomes null and neither idDt nor idBcp is created below.
                int pidCount = 0;
                foreach (Column colObj in datasetColumns.Values)
                {
                    if (colObj.hasMapping && colObj.databaseTable.Equals("discharge_patient_id"))
                    {
                        queryPid += ", " + colObj.databaseColumn;
                        pidCount++;
                    }
                }
                queryPid += " FROM discharge_patient_id ";
                if (pidCount == 0) queryPid = null;

                // ***** Special check for MDC and DRG columns ******
                UseCMSDRG = (!importdrgColumn.hasMapping);
                // DRG and MDC must be imported together or not at all: DRG without MDC fails here
                // and MDC without DRG fails in the next test. Example: only DRG mapped gives
                // UseCMSDRG false with no MDC mapping, so preparation returns false.
                if (!UseCMSDRG && (!importmdcColumn.hasMapping))
                {
                    @global.Logger.Log("MDC must also be imported if DRG is imported.");
                    return false;
                }

                if (UseCMSDRG && importmdcColumn.hasMapping)
                {
                    @global.Logger.Log("MDC cannot be imported if DRG is not imported.");
                    return false;
                }

                // ***** Get Census year range ******
                string qstat2 = "select  (select min_val from dataset_column_statistics where pass = 1 And target_column = 'Discharge Year') As MinYear," +
                    " (select max_val from dataset_column_statistics where pass = 1 And target_column = 'Discharge Year') As MaxYear ";
                // Reads the pass 1 Discharge Year statistics; both years stay 0 when the row is
                // missing or either value is NULL, and WebCensusYear receives the maximum year or
                // 0.
                SqlCommand cmdstat2 = new SqlCommand(qstat2, conn);
                SqlDataReader rstat2 = cmdstat2.ExecuteReader();
                int censusMinYear = 0, censusMaxYear = 0;
                if (rstat2.Read() && !rstat2.IsDBNull(0) && !rstat2.IsDBNull(1))   // null when no check for data errors has run
                {
                    // The (int) casts unbox directly, so the statistics columns must come back as
                    // int; another SQL type throws InvalidCastException, which the outer catch
                    // logs before returning false.
                    censusMinYear = (int)rstat2["MinYear"];
                    censusMaxYear = (int)rstat2["MaxYear"];
                }
                @global.options.WebCensusYear = censusMaxYear;
                rstat2.Close();

                // ***** Set up CMSGrouper ******
                if (UseCMSDRG)
                {
                    int min_year = dyearColumn.MinValueRead;
                    int max_year = dyearColumn.MaxValueRead;
                    // The grouper set-up variant depends only on the census years: the flag is
                    // true when either the minimum or the maximum equals 2007.
                    bool use2008Grouper = (censusMinYear == 2007 || censusMaxYear == 2007);
                    @global.Logger.Log("Preparing CMS Grouper in " + @global.ProgramFiles);
                    cmsgrouper = new CMSGrouper.TR_CMS_Grouper();
                    // The grouper is given datasetColumns, the same Column objects ProcessRow
                    // fills for each row before it calls Group().
                    cmsgrouper.SetupGrouper(datasetColumns, use2008Grouper);
                }

                // ***** Query and BCP setup  ******
                try
                {
                    //  main part of discharge table
                    SqlDataAdapter mainDa = new SqlDataAdapter(queryFirst, conn);
                    // Filled right after truncation, so only the column schema comes back; rows
                    // built later follow this schema and the bulk copy maps its columns by name.
                    mainDt = new DataTable();
                    mainDa.Fill(mainDt);
                }
                catch (Exception ex)
                {
                    //  2012-01-14  this is to make sure that CancelPressed gets set to true
                    @global.Logger.ShowError("Creating datatable object from query", ex);
                    CancelPressed = true;
                    return false;
                }

                @global.Logger.ShowQuery("Data adapter query", queryFirst);

                Status1.Text = ("Loading Data");
                @global.Logger.LogWithTimeStamp("Starting data load");

                // Every bulk copy uses the screen's connection with QueryShortTimeout per
                // WriteToServer call; mappings are by column name, so DataTable column names must
                // equal the destination column names.
                mainBcp = new SqlBulkCopy(conn);
                mainBcp.DestinationTableName = ("discharge_main");
                mainBcp.BulkCopyTimeout = @global.options.QueryShortTimeout;
                foreach (DataColumn dc in mainDt.Columns)
                {
                    if ("pstco".Equals(dc.ColumnName)) dc.ColumnName = "pstco";
                    mainBcp.ColumnMappings.Add(dc.ColumnName, dc.ColumnName);
                }

                if (debug.showMappingDetails)
                {
                    @global.Logger.Log("\n\nCOLUMN MAPPINGS\n");
                    foreach (SqlBulkCopyColumnMapping cols in mainBcp.ColumnMappings)
                        @global.Logger.Log(cols.SourceColumn + ", " + cols.DestinationColumn + ", "
                            + cols.SourceOrdinal + ", " + cols.DestinationOrdinal);
                    @global.Logger.Log("\n\n");
                }

                if (queryPid != null)
                {
                    //  Patient ID part of discharge table
                    try
                    {
                        SqlDataAdapter idDa = new SqlDataAdapter(queryPid, conn);
                        idDt = new DataTable();
                        idDa.Fill(idDt);
                    }
                    catch (Exception ex)
                    {
                        @global.Logger.ShowError("Creating datatable object from query", ex);
                        //  2012-01-14  this is to make sure that CancelPressed gets set to true
                        CancelPressed = true;
                        return false;
                    }
                    @global.Logger.ShowQuery("Data adapter query for id table", queryPid);


                    idBcp = new SqlBulkCopy(conn);
                    idBcp.DestinationTableName = ("discharge_patient_id");
                    idBcp.BulkCopyTimeout = @global.options.QueryShortTimeout;
                    // Every idDt column, including row_number, is mapped by name to the same
                    // column in discharge_patient_id.
                    foreach (DataColumn dc in idDt.Columns)
                        idBcp.ColumnMappings.Add(dc.ColumnName, dc.ColumnName);
                }
                else
                    @global.Logger.Log("Patient ID table not used");

                //  Setup for diagnoses and procedures
                string queryProcs = "SELECT row_number, num, code, prday FROM discharge_procedures";
                // The diagnosis and procedure tables hold one row per code: row_number repeats the
                // discharge_main row number, num is the slot number, and prday or poa carries the
                // paired value.
                string queryDiags = "SELECT row_number, num, code, poa FROM discharge_diagnoses";
                try
                {
                    //  diagnoses and procedures
                    SqlDataAdapter procsDa = new SqlDataAdapter(queryProcs, conn);
                    procsDt = new DataTable();
                    procsDa.Fill(procsDt);

                    SqlDataAdapter diagsDa = new SqlDataAdapter(queryDiags, conn);
                    diagsDt = new DataTable();
                    diagsDa.Fill(diagsDt);

                    procsBcp = new SqlBulkCopy(conn);
                    procsBcp.DestinationTableName = ("discharge_procedures");
                    procsBcp.BulkCopyTimeout = @global.options.QueryShortTimeout;
                    //  column names are used without [] qualifiers
                    procsBcp.ColumnMappings.Add(new SqlBulkCopyColumnMapping("row_number", "row_number"));
                    procsBcp.ColumnMappings.Add(new SqlBulkCopyColumnMapping("num", "num"));
                    procsBcp.ColumnMappings.Add(new SqlBulkCopyColumnMapping("code", "code"));
                    procsBcp.ColumnMappings.Add(new SqlBulkCopyColumnMapping("prday", "prday"));

                    diagsBcp = new SqlBulkCopy(conn);
                    diagsBcp.DestinationTableName = ("discharge_diagnoses");
                    diagsBcp.BulkCopyTimeout = @global.options.QueryShortTimeout;
                    diagsBcp.ColumnMappings.Add(new SqlBulkCopyColumnMapping("row_number", "row_number"));
                    diagsBcp.ColumnMappings.Add(new SqlBulkCopyColumnMapping("num", "num"));
                    diagsBcp.ColumnMappings.Add(new SqlBulkCopyColumnMapping("code", "code"));
                    diagsBcp.ColumnMappings.Add(new SqlBulkCopyColumnMapping("poa", "poa"));


                    // Sized MAX+1 so slots are indexed by their 1-based number; the loops that
                    // follow clear every slot before columns are assigned, so a slot without an
                    // input column reads as null.
                    prdayCols = new Column[@global.MAXPROCS + 1];
                    procCols = new Column[@global.MAXPROCS + 1];
                    diagPOACols = new Column[@global.MAXDIAGS + 1];
                    diagCols = new Column[@global.MAXDIAGS + 1];

                    for (int i = 0; i <= @global.MAXPROCS; i++)
                    {
                        prdayCols[i] = null;
                        procCols[i] = null;
                    }
                    for (int i = 0; i <= @global.MAXDIAGS; i++)
                    {
                        diagCols[i] = null;
                        diagPOACols[i] = null;
                    }

                    // Each column lands in at most one array: the else-if chain tests dxNum,
                    // prNum, prdayNum, then dxPOANum, and numbers outside 1..MAX are ignored. A
                    // later column with the same slot number replaces an earlier one.
                    foreach (Column colObj in columns)
                    {
                        if (colObj.dxNum > 0 && colObj.dxNum <= @global.MAXDIAGS)
                            diagCols[colObj.dxNum] = colObj;
                        else if (colObj.prNum > 0 && colObj.prNum <= @global.MAXPROCS)
                            procCols[colObj.prNum] = colObj;
                        else if (colObj.prdayNum > 0 && colObj.prdayNum <= @global.MAXPROCS)
                            prdayCols[colObj.prdayNum] = colObj;
                        else if (colObj.dxPOANum > 0 && colObj.dxPOANum <= @global.MAXDIAGS)
                            diagPOACols[colObj.dxPOANum] = colObj;
                    }
                }
                catch (SqlException ex)
                {
                    @global.Logger.ShowError("Setting up discharge procedures and diagnoses mappings", ex);
                    return false;
                }
            }
            catch (Exception ex)
            {
                @global.Logger.ShowError("Setting up discharge procedures and diagnoses mappings", ex);
                return false;
            }
            return true;
        }

        //  Save loaded rows to the database
        private bool SaveDataToDatabase()
        {
            // Flushes the buffered rows in the order main, diagnoses, procedures, patient id,
            // adding each table's row count to its total and clearing it. On failure the buffered
            // main row count is added to the exceptions, every buffer is cleared so the next batch
            // starts empty, and false is returned; the calls shown ignore the return value.
            int rowsToLoad = 0;

            //  Do exception protection around this whole function.  We could have loaded some tables and not others
            //  and there is no transaction rollback yet.
            try
            {
                // Captured before the write so the catch can still count the batch after mainDt
                // has been cleared.
                rowsToLoad = mainDt.Rows.Count;
                mainBcp.WriteToServer(mainDt);
                mainWritten = mainWritten + mainDt.Rows.Count;
                mainDt.Clear();

                diagsBcp.WriteToServer(diagsDt);
                DiagsWritten = DiagsWritten + diagsDt.Rows.Count;
                diagsDt.Clear();

                procsBcp.WriteToServer(procsDt);
                procsWritten = procsWritten + procsDt.Rows.Count;
                procsDt.Clear();

                if (idBcp != null)
                {
                    idBcp.WriteToServer(idDt);
                    idWritten = idWritten + idDt.Rows.Count;
                    idDt.Clear();
                }
                // True means all buffers were written and are now empty.
                return true;
            }
            catch (Exception ex)
            {
                @global.Logger.ShowError("Error saving data to database: " + ex.Message);
                //  Let's count the whole batch as exceptions for now
                totalExceptions = totalExceptions + rowsToLoad;
                ShowExceptions.ForeColor = Color.Red;
                ShowExceptions.Text = totalExceptions.ToString();
                //  Clear all the data table even though we had a problem
                mainDt.Clear();
                diagsDt.Clear();
                procsDt.Clear();
                if (idDt != null) idDt.Clear();
                return false;
            }

        }
        //	Process 1 Row / Record		
        public override void ProcessRow(int row_number, string[] vals, int numvals)
        {
            // Validates one record and buffers it for bulk copy. Rows are dropped early for the
            // header, RowSkip sampling or MaxRowsRead; a required value that is empty, unparsable,
            // out of range or excluded by its mapping returns at once, adding nothing and counting
            // in totalRowsNotLoaded. Values are normalised into vals and into each Column's
            // parmValue, myNum and myStr, which therefore hold only the current row's values when
            // the output rows are built.
            int dpstcoval, mdcnum;
            string tempStr;
            bool isNotNull, belowMin, aboveMax;
            DataRow loopMainRow;
            DataRow loopIdRow;
            Column pnumCol;

            //  Skip first row.  
            if (SkipFirstRow && row_number == 1)
            {
                return;
            }
            // Both counters advance for every non-header row before the RowSkip and MaxRowsRead
            // checks, so sampled-out rows are counted too and WriteStats reports them among the
            // excluded rows.
            rowsRead++;
            TotalRowsParsed++;
            // Only rows whose number is a multiple of RowSkip go on: with RowSkip 3, rows 3, 6 and
            // 9 are processed and the others return here; RowSkip 1 keeps every row.
            if (row_number % @global.options.RowSkip != 0)
            {
                return;
            }

            // rowsRead is counted before this test, so the load stops on the first counted row
            // past the limit: with MaxRowsRead 500, the 501st calls CancelScreen and returns. A
            // limit of 0 or less means no limit.
            if (@global.options.MaxRowsRead > 0 && rowsRead > @global.options.MaxRowsRead)
            {
                CancelScreen();
                return;
            }


            //  Keep track of the number of rows with the wrong number of values
            if (numvals != columns.Length)
            {
                // The row still goes on; missing trailing values are treated as empty by the
                // columnIndex < vals.Length test in the column loop.
                if (numvals < columns.Length) RowsWithTooFewValues++;
                else RowsWithTooManyValues++;
            }

            //  Process special pstco column 

            if (dpstco >= 0)
            {
                // pstco is parsed as an integer, written back into vals as that number's text and
                // left-padded with zeros to five characters, so "6037" becomes "06037". A failed
                // parse adds to the non-numeric count. Without a pstco input column the column's
                // value is fixed to "00000".
                dpstcoval = 0;
                isNotNull = IsInteger(vals[dpstco], out dpstcoval);
                vals[dpstco] = dpstcoval.ToString();
                if (!isNotNull) pstcoColumn.Null_Due_To_Nonnumeric_Value++;
                while (vals[dpstco] != null && vals[dpstco].Length < 5) vals[dpstco] = "0" + vals[dpstco];
            }
            else
            {
                pstcoColumn.parmValue = "00000";
            }

            //  Get Version Number
            int icdVersion = 0, drgVersion = 0;
            // icdVersion is derived only when both year and quarter parse: year minus 1983, plus
            // one from quarter 4 on, and 29 for any year after 2011. Examples: 2007 quarter 3
            // gives 24, 2007 quarter 4 gives 25, 2013 gives 29; otherwise it stays 0. The same
            // number is stored in both the icdver and drgver columns.
            int dqtr = -1, dyear = -1;
            bool dyearIsInt = false, dqtrIsInt = false;
            if (vals[dyearColumnNum] != null && vals[dqtrColumnNum] != null)
            {
                dyearIsInt = IsInteger(vals[dyearColumnNum], out dyear);
                dqtrIsInt = IsInteger(vals[dqtrColumnNum], out dqtr);
            }
            if (dyearIsInt && dqtrIsInt)
            {
                icdVersion = dyear - 1983;
                if (dqtr >= 4) icdVersion++;
                if (dyear > 2011) icdVersion = 29;
            }
 
            //  Redundant with MONAHRQ 4.1 import, but what if CMS Grouper removed?
            icdverColumn.parmValue = icdVersion;

            //  Process special DRG and MDC columns 
            if (!UseCMSDRG && (icdVersion > 0) && importdrgColumnNum >= 0)
            {
                //  Correct to mssdrg or drg?
                if (icdVersion > 24)
                {
                    // With an imported DRG and a known version, the input DRG goes to msdrgColumn
                    // for versions above 24 and to drgColumn otherwise, the other one being set to
                    // null. Example: 2007 quarter 4 gives version 25, so msdrgColumn gets the
                    // value.
                    msdrgColumn.parmValue = vals[importdrgColumnNum];
                    drgColumn.parmValue = null;
                }
                else
                {
                    msdrgColumn.parmValue = null;
                    drgColumn.parmValue = vals[importdrgColumnNum];
                }

                //  Check for maximum value on mdc column
                IsInteger(vals[importmdcColumnNum], out mdcnum);
                // An MDC outside 0..25 becomes 0; the result is written back into vals so the
                // column loop maps the cleaned number rather than the raw text.
                if (mdcnum > 25 || mdcnum < 0) mdcnum = 0;
                vals[importmdcColumnNum] = mdcnum.ToString();
                mdcColumn.parmValue = mdcnum;
            }
            else if (importdrgColumnNum >= 0)
                //  Bad DRG Val
                vals[importdrgColumnNum] = null;


            //  Calculate the DRG version
            //  Redundant with 4.1 import, but what if CMS Grouper removed?
            drgverColumn.parmValue = icdVersion;
            // When the grouper is in use or the version is 0, the branch above blanks the imported
            // DRG text in vals, so the column loop treats it as empty. Here, with DRG taken from
            // the file but neither drg nor msdrg set for this row, the drg null warning count goes
            // up.
            if (!UseCMSDRG && drgColumn.parmValue == null && msdrgColumn.parmValue == null)
                drgColumn.Count_of_On_Null_Warnings++;



            //  ***************  Process the input columns and copy them into the output DataRow items  ***************
            int columnIndex = -1;
            // Walks the input columns in file order, with columnIndex as the position in vals.
            // Only mapped columns are handled, and every exclusion returns from ProcessRow at
            // once, so no part of an excluded row reaches the DataTables.
            foreach (Column loopColObj in columns)
            {
                columnIndex++;
                if (loopColObj.hasMapping)
                {
                    //  Check for Empty POA value and change to default
                    if (loopColObj.targetColumn.Length > 20 && loopColObj.targetColumn.Substring(0, 20) == "Present on Admission" && vals[loopColObj.columnNumber - 1] != null && vals[loopColObj.columnNumber - 1] != "1" && vals[loopColObj.columnNumber - 1] != "0")
                    {
                        // Present on Admission values other than "1" and "0" are normalised first:
                        // Y, E and W in either case become "1", N and U become "0", a single space
                        // becomes null, and any other code becomes null and counts under
                        // Null_Due_To_No_Mapping, which WriteStats reports as an invalid POA code.
                        // The name test needs a targetColumn longer than 20 characters starting
                        // with that phrase.
                        switch(vals[loopColObj.columnNumber - 1])
                        {
                            case "Y":
                                vals[loopColObj.columnNumber - 1] = "1";
                                break;
                            case "y":
                                vals[loopColObj.columnNumber - 1] = "1";
                                break;
                            case "E":
                                vals[loopColObj.columnNumber - 1] = "1";
                                break;
                            case "e":
                                vals[loopColObj.columnNumber - 1] = "1";
                                break;
                            case "W":
                                vals[loopColObj.columnNumber - 1] = "1";
                                break;
                            case "w":
                                vals[loopColObj.columnNumber - 1] = "1";
                                break;
                            case "N":
                                vals[loopColObj.columnNumber - 1] = "0";
                                break;
                            case "n":
                                vals[loopColObj.columnNumber - 1] = "0";
                                break;
                            case "U":
                                vals[loopColObj.columnNumber - 1] = "0";
                                break;
                            case "u":
                                vals[loopColObj.columnNumber - 1] = "0";
                                break;
                            case " ":
                                vals[loopColObj.columnNumber - 1] = null;
                                break;
                            default:
                                vals[loopColObj.columnNumber - 1] = null;
                                loopColObj.Null_Due_To_No_Mapping++;
                                break;
                        }

                    }
                    //  Initialize value and myvalues
                    loopColObj.parmValue = System.DBNull.Value;
                    // parmValue starts as DBNull each row so no value carries over from the
                    // previous record; tempStr is the trimmed input, or null when it is missing or
                    // blank. Example: "  42 " gives "42", while "   " gives null.
                    tempStr = null;

                    if (columnIndex < vals.Length && vals[columnIndex] != null && vals[columnIndex].Trim().Length > 0)
                        tempStr = vals[columnIndex].Trim();

                    // A mapping with a "-NULL-" key turns empty input into a mapped value instead
                    // of a null, so a crosswalk can assign a code to blanks.
                    if (tempStr == null && loopColObj.mapping != null && loopColObj.mapping.ContainsKey("-NULL-"))
                        tempStr = "-NULL-";

                    //  If input column is null
                    if (tempStr == null)
                    {
                        // An empty required value excludes the row. Otherwise setNullsToZero
                        // stores "" for STRING and 0 for other types instead of DBNull; myNum -1
                        // and myStr null mark the value as absent, and slot rows for diagnoses and
                        // procedures are built only when myStr is not null.
                        if (loopColObj.isRequired)
                        {
                            loopColObj.Exclude_Due_To_Empty_Required_Value++;
                            totalRowsNotLoaded++;
                            return;
                        }
                        if (loopColObj.setNullsToZero)
                        {
                            if (loopColObj.qiDataType.Equals("STRING"))
                                loopColObj.parmValue = "";
                            else
                                loopColObj.parmValue = 0;
                            loopColObj.myNum = -1;
                            loopColObj.myStr = null;
                        }
                        else
                        {
                            loopColObj.parmValue = System.DBNull.Value;
                            loopColObj.myNum = -1;
                            loopColObj.myStr = null;
                        }
                    }
                    else
                    {
                        // Has_Some_Values is paired in WriteStats with the leading-zero flag, so
                        // that warning is written only for columns that held data.
                        if (!loopColObj.Has_Some_Values)
                        {
                            loopColObj.Has_Some_Values = true;
                        }

                        if (loopColObj.checkForDecimalPoints && tempStr.IndexOf('.') > -1)
                            loopColObj.Found_Decimal_In_Value++;

                        if (loopColObj.qiDataType.Equals("STRING"))
                        {
                            // The leading-zero flag is cleared by the first value beginning with
                            // "0"; if it is still set at the end and the column had values,
                            // WriteStats writes a warning for the column.
                            if (loopColObj.Failed_To_Find_At_Least_One_Leading_Zero && tempStr != null &&
                                tempStr.StartsWith("0"))
                            {
                                loopColObj.Failed_To_Find_At_Least_One_Leading_Zero = false;
                            }
                            // Strings longer than a positive maxStringLength are cut to that
                            // length and counted: with a maximum of 5, "ABCDEFG" becomes "ABCDE".
                            // The minimum-length and quote checks only count; the value is kept.
                            if (tempStr != null && loopColObj.maxStringLength > 0 && tempStr.Length > loopColObj.maxStringLength)
                            {
                                loopColObj.Truncated_Due_To_Data_length++;
                                tempStr = tempStr.Substring(0, loopColObj.maxStringLength);
                            }
                            if (tempStr != null && tempStr.Length < loopColObj.minStringLength)
                                loopColObj.String_Less_Than_Min_Length++;
                            if (tempStr != null && tempStr.Contains("\""))
                                loopColObj.Quote_Character_Found_In_String++;
                            loopColObj.parmValue = tempStr;
                            loopColObj.myStr = tempStr;
                        }
                        else
                        {
                            // DATE values go through DateTime.Parse with the current culture; a
                            // failure excludes the row for a required column, otherwise it is
                            // counted and parmValue keeps the DBNull set at the start of the
                            // column.
                            if (loopColObj.qiDataType.Equals("DATE"))
                            {
                                try
                                {
                                    loopColObj.myDate = DateTime.Parse(tempStr);
                                    loopColObj.parmValue = loopColObj.myDate;
                                }
                                catch
                                {
                                    if (loopColObj.isRequired)
                                    {
                                        loopColObj.Exclude_Due_To_DateFormat++;
                                        totalRowsNotLoaded++;
                                        return;
                                    }
                                    else
                                    {
                                        loopColObj.Null_Due_To_DateFormat++;
                                    }
                                }
                            }
                            // An integer is stored only when IsInteger succeeds and the value lies
                            // within minAllowedValue..maxAllowedValue; with range 0..120, "130"
                            // counts as above the maximum. A failing value in a required column
                            // without setNullsToZero excludes the row; otherwise the matching null
                            // counter goes up and the column gets 0 or DBNull with myNum -10000.
                            if (loopColObj.qiDataType.Equals("INTEGER"))
                            {
                                isNotNull = IsInteger(tempStr, out loopColObj.myNum);
                                belowMin = isNotNull && (loopColObj.myNum < loopColObj.minAllowedValue);
                                aboveMax = isNotNull && (loopColObj.myNum > loopColObj.maxAllowedValue);
                                if (isNotNull && !belowMin && !aboveMax) loopColObj.parmValue = loopColObj.myNum;
                                else
                                {
                                    if (loopColObj.isRequired && !loopColObj.setNullsToZero)
                                    {
                                        if (!isNotNull) loopColObj.Exclude_Due_To_Nonnumeric_Required_Value++;
                                        else if (belowMin) loopColObj.Exclude_Due_To_Int_Value_Less_Than_Min++;
                                        else loopColObj.Exclude_Due_To_Int_Value_Greater_Than_Max++;
                                        totalRowsNotLoaded++;
                                        return;
                                    }
                                    if (!isNotNull) loopColObj.Null_Due_To_Nonnumeric_Value++;
                                    else if (belowMin) loopColObj.Null_Due_To_Int_Value_Less_Than_Min++;
                                    else loopColObj.Null_Due_To_Int_Value_Greater_Than_Max++;
                                    if (loopColObj.setNullsToZero) loopColObj.parmValue = 0;
                                    else loopColObj.parmValue = System.DBNull.Value;
                                    loopColObj.myNum = -10000;
                                }
                            }
                            else if (loopColObj.qiDataType.Equals("ENUM"))
                            {
                                // Input with no mapping entry counts under Null_Due_To_No_Mapping;
                                // a required column excludes the row, otherwise the column gets 0
                                // or DBNull.
                                if (!loopColObj.mapping.ContainsKey(tempStr))
                                {
                                    //  Added extra tests for debugging
                                    loopColObj.Null_Due_To_No_Mapping++;
                                    if (loopColObj.isRequired)
                                    {
                                        loopColObj.Exclude_Due_To_Empty_Required_Value++;
                                        totalRowsNotLoaded++;
                                        return;
                                    }
                                    if (loopColObj.setNullsToZero) loopColObj.parmValue = 0;
                                    else loopColObj.parmValue = System.DBNull.Value;
                                    loopColObj.myNum = -1;
                                }
                                else
                                {
                                    // The mapped code picks the handling: 0 stores 0 and counts as
                                    // null by mapping; 1099 stores 0 and keeps the raw input for
                                    // the _text column; -1 excludes the row; any other code is
                                    // stored as the value. A code outside min..max is logged and
                                    // excludes the row for a required column; for other columns it
                                    // is stored as it is.
                                    int mappedValue = (int)loopColObj.mapping[tempStr];
                                    switch (mappedValue)
                                    {
                                        case 0:  //  -> 0
                                            if (loopColObj.isRequired)
                                            {
                                                loopColObj.Exclude_Due_To_Empty_Required_Value++;
                                                totalRowsNotLoaded++;
                                                return;
                                            }
                                            loopColObj.Null_Due_To_Mapping++;
                                            // The 0 and default cases reset retainedParmValue to
                                            // DBNull so a previous row's retained text is not
                                            // written into this row's _text column.
                                            if (loopColObj.hasRetainValue) loopColObj.retainedParmValue = System.DBNull.Value;
                                            loopColObj.myNum = 0;
                                            loopColObj.parmValue = 0;
                                            break;
                                        case 1099:
                                            if (loopColObj.isRequired)
                                            {
                                                loopColObj.Exclude_Due_To_Empty_Required_Value++;
                                                totalRowsNotLoaded++;
                                                return;
                                            }
                                            if (tempStr == null) loopColObj.retainedParmValue = System.DBNull.Value;
                                            else
                                            {
                                                // Only the first 20 characters are kept, so a
                                                // 25-character input is stored as its first 20.
                                                if (tempStr.Length > 20) tempStr = tempStr.Substring(0, 20);
                                                loopColObj.retainedParmValue = tempStr;
                                            }
                                            loopColObj.parmValue = 0;
                                            loopColObj.myNum = 0;
                                            break;
                                        case -1:
                                            // -1 drops the whole row and is counted per column as
                                            // an exclusion by mapping, reported by WriteStats for
                                            // ENUM columns.
                                            loopColObj.Exclude_Due_To_Mapping++;
                                            totalRowsNotLoaded++;
                                            return;
                                        default:				                                /* normal mappings */
                                            if (mappedValue < loopColObj.minAllowedValue || mappedValue > loopColObj.maxAllowedValue)
                                            {
                                                loopColObj.Null_Due_To_No_Mapping++;
                                                @global.Logger.Log("Invalid mapping for "
                                                    + loopColObj.targetColumn + "(" + loopColObj.minAllowedValue
                                                    + ", " + loopColObj.maxAllowedValue + "): "
                                                    + tempStr + " -> " + mappedValue);
                                                if (loopColObj.isRequired)
                                                {
                                                    loopColObj.Exclude_Due_To_Empty_Required_Value++;
                                                    totalRowsNotLoaded++;
                                                    return;
                                                }
                                            }
                                            if (loopColObj.hasRetainValue) loopColObj.retainedParmValue = System.DBNull.Value;
                                            loopColObj.parmValue = mappedValue;
                                            loopColObj.myNum = mappedValue;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }


            //  ***************  Group the record now (if necessary)  ***************
            try
            {
                // With the grouper in use, Group() runs after every column value is set. A
                // non-zero result logs the error and returns without buffering the row; -99 also
                // sets StopMe and cancels the screen, ending the load as the Stop button does. An
                // exception from the grouper is caught by the empty catch, and the row is then
                // buffered.
                try
                {
                    if (UseCMSDRG)
                    {
                        int cmsgrouper_result;
                        cmsgrouper_result = cmsgrouper.Group();
                        if (cmsgrouper_result != 0)
                        {
                            if (cmsgrouper_result == -99)
                            {
                                StopMe = true;  // the load is aborted, as by the Stop button
                                CancelScreen();
                            }
                            @global.Logger.ShowError(rowsRead.ToString() + " CMS Grouper Error.  Data load stopped" + cmsgrouper.LastError);
                            return;
                        }
                    }
                }
                catch
                {
                }

                //  ***************  Add row to the output DataTable  *************************
                //  Add the discharge_main piece

                try
                {
                    // Builds the discharge_main row with the same column selection as the query in
                    // PrepareToReadFile; a C# null parmValue is written as DBNull, and retain
                    // columns also write their _text value. row_number is the value repeated in
                    // the diagnosis, procedure and id rows.
                    loopMainRow = mainDt.NewRow();
                    loopMainRow.BeginEdit();
                    loopMainRow["row_number"] = row_number;
                    foreach (Column loopDsColObj in datasetColumns.Values)
                    {
                        if (loopDsColObj.hasMapping || loopDsColObj.calculated)
                        {
                            if (loopDsColObj.databaseTable.Equals("discharge_main"))
                            {
                                if (loopDsColObj.columnNumber == -2)
                                    loopDsColObj.columnNumber = -2;

                                if (loopDsColObj.parmValue != null)
                                    loopMainRow[loopDsColObj.databaseColumn] = loopDsColObj.parmValue;
                                else
                                    loopMainRow[loopDsColObj.databaseColumn] = System.DBNull.Value;
                                if (loopDsColObj.hasRetainValue)
                                    loopMainRow[loopDsColObj.databaseColumn + "_text"] = loopDsColObj.retainedParmValue;
                            }
                        }
                    }
                    loopMainRow.EndEdit();
                    mainDt.Rows.Add(loopMainRow);


                    //  Add the discharge_patient_id piece 
                    if (idBcp != null)
                    {
                        // The id row uses the same test as queryPid, so each column it assigns
                        // exists in idDt.
                        loopIdRow = idDt.NewRow();
                        loopIdRow.BeginEdit();
                        loopIdRow["row_number"] = row_number;
                        foreach (Column loopDsColObj in datasetColumns.Values)
                        {
                            if (loopDsColObj.hasMapping && loopDsColObj.databaseTable.Equals("discharge_patient_id"))
                            {
                                if (loopDsColObj.parmValue != null)
                                    loopIdRow[loopDsColObj.databaseColumn] = loopDsColObj.parmValue;
                                else
                                    loopIdRow[loopDsColObj.databaseColumn] = System.DBNull.Value;
                            }
                        }
                        loopIdRow.EndEdit();
                        idDt.Rows.Add(loopIdRow);
                    }

                    //  ***************  Add diagnosticis and procedures to the output DataTable  *************************
                    for (int i = 1; i <= @global.MAXPROCS; i++)
                    {
                        // One procedure row per slot whose code column has text this row; num is
                        // the slot number and prday comes from the matching day column or is
                        // DBNull. Example: a code in slot 3 with no day column gives (row_number,
                        // 3, code, NULL). The diagnosis loop follows the same pattern with poa.
                        pnumCol = procCols[i];
                        if (procCols[i] != null && pnumCol.myStr != null)
                        {
                            loopMainRow = procsDt.NewRow();
                            loopMainRow["row_number"] = row_number;
                            loopMainRow["num"] = i;
                            loopMainRow["code"] = pnumCol.myStr;
                            if (prdayCols[i] != null) loopMainRow["prday"] = prdayCols[i].parmValue;
                            else loopMainRow["prday"] = System.DBNull.Value;

                            procsDt.Rows.Add(loopMainRow);
                        }
                    }
                    for (int i = 1; i <= @global.MAXDIAGS; i++)
                    {
                        pnumCol = diagCols[i];
                        if (diagCols[i] != null && pnumCol.myStr != null)
                        {
                            loopMainRow = diagsDt.NewRow();
                            loopMainRow["row_number"] = row_number;
                            loopMainRow["num"] = i;
                            loopMainRow["code"] = pnumCol.myStr;
                            if (diagPOACols[i] != null) loopMainRow["poa"] = diagPOACols[i].parmValue;
                            else loopMainRow["poa"] = System.DBNull.Value;

                            diagsDt.Rows.Add(loopMainRow);
                        }
                    }
                    //  Clear out DataTables and Save data from every 1000 times through here
                    if (TotalRowsLoaded % 1000 == 0)
                    {
                        // The test runs before TotalRowsLoaded is incremented, so the first save
                        // happens on the first loaded row and later ones after each further 1000
                        // loaded rows; excluded rows never get here and do not advance the count,
                        // and FinishWithFile writes what is left.
                        SaveDataToDatabase();
                        rowsToNextLogMessage = rowsToNextLogMessage - 1000;
                        if (rowsToNextLogMessage <= 0)
                        {
                            @global.Logger.LogWithTimeStamp(mainWritten + " rows saved.  (" +
                                +DiagsWritten + " diags, " + procsWritten + " procs)", startTime);
                            rowsToNextLogMessage = @global.options.NumRowsBetweenLogMessages;

                        }
                    }

                    // An exception while building the rows is logged by the catch below and skips
                    // this increment, so that row is not counted as loaded.
                    TotalRowsLoaded++;

                }
                catch (Exception ex)
                {
                    @global.Logger.ShowError(ex);
                }


                //  Count null values and track the range of integer values read

                foreach (Column loopDsColObj in datasetColumns.Values)
                {
                    // Per-column tallies for buffered rows: a DBNull value adds to Null_Value,
                    // except that a null drg counts only when msdrg is also DBNull; integer values
                    // widen the column's MinValueRead and MaxValueRead.
                    if (loopDsColObj.hasMapping)
                    {
                        if (loopDsColObj.parmValue == System.DBNull.Value)
                        {
                            if (loopDsColObj.databaseColumn != "drg" || msdrgColumn.parmValue == System.DBNull.Value)
                                loopDsColObj.Null_Value++;
                        }
                        else if (loopDsColObj.qiDataType.Equals("INTEGER"))
                        {
                            if (loopDsColObj.myNum > loopDsColObj.MaxValueRead) loopDsColObj.MaxValueRead = loopDsColObj.myNum;
                            if (loopDsColObj.myNum < loopDsColObj.MinValueRead) loopDsColObj.MinValueRead = loopDsColObj.myNum;
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                // Only the first 20 database or data errors dump the row's column values to the
                // log, which keeps the log bounded on a bad file.
                @global.Logger.ShowError("SQL Error saving row " + row_number + ": "
                    + ex.Message);
                if (totalExceptions < 20) ShowRowContents();
                totalExceptions = totalExceptions + 1;
            }
            catch (DataException ex)
            {
                @global.Logger.ShowError("Data error saving row " + row_number + ": "
                    + ex.Message);
                if (totalExceptions < 20) ShowRowContents();
                totalExceptions = totalExceptions + 1;
            }
        }


        //  Finish with file
        public override void FinishWithFile()
        {
            // On a normal finish, records the load in options, flushes the remaining buffered
            // rows, rebuilds FIPS_Imported and the hospital counts from discharge_main, then
            // writes the load statistics. On abort the loaded row count becomes 0 and the filename
            // marks the abort. Both paths save the filename to the database, refresh the main
            // window and log timing and database size.
            if (!StopMe)
            {
                @global.options.LoadedRows = TotalRowsLoaded;
                @global.options.LoadedInputFilename = @global.options.SelectedInputFilename;
                try
                {

                    @global.Logger.Log("Saving remaining rows");
                    // Must run before the summary queries, which read discharge_main and need the
                    // last partial batch to be in it.
                    SaveDataToDatabase();

                    //********** insert selected FIPS codes into FIPS imported table *********
                    string stat = "INSERT INTO FIPS_Imported " +
                    " SELECT pstco, County_Name, count(row_number) as stays, sum(totchg) as charges, " +
                        "        avg(los) as mean_LOS, min(year) as min_year, max(year) as max_year, 'Y' as selected " +
 						" FROM discharge_main D JOIN Lookup_County C ON D.pstco = C.COUNTY_FIPS" +
                        " GROUP BY pstco, County_Name";

                    // FIPS_Imported is made or emptied before the insert, so it holds only this
                    // load's counties; the join with Lookup_County keeps only pstco values found
                    // there, one row per county with stays, total charges, mean length of stay and
                    // year range.
                    DatabaseTable tbl = new DatabaseTable(conn);
                    tbl.MakeOrClearTable("FIPS_Imported", "CREATE TABLE FIPS_Imported (FIPS varchar(5) PRIMARY KEY NOT NULL," +
                    " County varchar(100), stays int, charges float, mean_LOS real, min_year smallint, max_year smallint, selected char(1) NOT NULL DEFAULT ('Y'))");

                    SqlCommand cmd = new SqlCommand(stat, conn);
                    cmd.CommandTimeout = @global.options.QueryShortTimeout;
                    int rowsFilled = cmd.ExecuteNonQuery();
                    @global.Logger.Log("Inserted " + rowsFilled + " rows into FIPS Summary Table.");

                    // Adds each non-blank hospid not yet in discharge_hospital with its discharge
                    // count; the UPDATE that follows then sets num_discharges from discharge_main
                    // for every listed hospital that has rows, including ones present before this
                    // load.
                    string statHops = "INSERT INTO discharge_hospital (hospid, num_discharges) "
                            + " SELECT hospid, COUNT(*) FROM discharge_main "
                            + " WHERE discharge_main.hospid <> ''"
                            + " AND NOT EXISTS"
                            + " (SELECT * from discharge_hospital dh2 WHERE dh2.hospid = discharge_main.hospid) "
                            + " GROUP BY hospid ";

                    cmd.CommandText = statHops;
                    rowsFilled = cmd.ExecuteNonQuery();
                    @global.Logger.Log("Inserted " + rowsFilled + " rows into Discharge Hospital Table.");

                    cmd.CommandText = "WITH dischargeCTE AS (SELECT hospid, COUNT(*) as DischargeCount" +
                            " FROM discharge_main GROUP BY hospid)" +
                            " UPDATE discharge_hospital SET num_discharges = DischargeCount FROM  discharge_hospital" +
                            " JOIN dischargeCTE on dischargeCTE.hospid = discharge_hospital.hospid";
                    rowsFilled = cmd.ExecuteNonQuery();

                    //  Set the major region number as the state fips if one is not specified.
                    if (@global.options.RegionStateFips.Length < 4)
                    {
                        // When no region is set (fewer than 4 characters), the county with the
                        // most stays supplies it: the first two FIPS characters wrapped in single
                        // quotes, so "06037" gives "'06'".
                        cmd.CommandText = "SELECT TOP 1 [FIPS]"
                            + " FROM [FIPS_Imported] ORDER BY stays DESC";
                        string newRegionFips = (string)cmd.ExecuteScalar();
                        if (newRegionFips != null && newRegionFips.Length > 1)
                            @global.options.RegionStateFips = "'" + newRegionFips.Substring(0, 2) + "'";
                    }
                }
                catch (Exception ex)
                {
                    @global.Logger.ShowError("Saving remaining rows", ex);
                }

                Status1.Text = ("Saving Statistics");
                Status1.Update();
                WriteStats();
                Status1.Text = ("Finished");
                Status1.Update();


            }
            else
            {
                Status1.Text = "Load Aborted!";
                Status1.Update();
                @global.options.LoadedRows = 0;
                @global.options.LoadedInputFilename = "Load Aborted";
            }

            @global.options.SaveLoadedFilenameToDatbase(conn);
            @global.MainWindow.ShowCurrentFile();
            // The rate is rows loaded divided by elapsed seconds, both rounded to two places, and
            // is logged only when both are positive. Example: 10,000 rows in 20 seconds gives 500
            // per second.
            TimeSpan elapsed = DateTime.Now - startTime;
            double timeSecs = Math.Round(elapsed.TotalSeconds, 2);
            double rowsPerSec = Math.Round(TotalRowsLoaded / timeSecs, 2);
            @global.DataLoadElapsedSeconds = timeSecs;
            if (timeSecs > 0 && TotalRowsLoaded > 0)
                @global.Logger.Log(TotalRowsLoaded + " rows loaded in " + timeSecs + " seconds.  (" + rowsPerSec + " per second)");

            @global.Logger.LogDbSize(conn, "After Data Load");

        }

        /// <summary>
        /// Percent loaded is loaded divided by loaded plus excluded, so 900 loaded and 100 excluded
        /// show 90%; it is only set once a row has loaded. Any exception count turns both exception
        /// labels red.
        /// </summary>
        public override void UpdateStatsDisplay(long numrows)
        {

            ShowNotLoaded.Text = totalRowsNotLoaded + "";
            ShowLoaded.Text = TotalRowsLoaded.ToString("n0");
            if (TotalRowsLoaded > 0)
                ShowPercentLoaded.Text = String.Format("{0:#.#%}", (TotalRowsLoaded * 1.0 / (totalRowsNotLoaded + TotalRowsLoaded)));
            if (totalExceptions > 0)
            {
                ShowExceptions.ForeColor = Color.Red;
                ShowExceptions.Text = totalExceptions + "";
                ExceptionsLabel.ForeColor = Color.Red;
            }
        }

        //  Write Data Load Stats
        protected void WriteStats()
        {
            // Records the load report in dataset_column_errors for the current pass: column
            // statistics first, then this pass's old messages are deleted, then overall totals and
            // one message per non-zero counter of each mapped column are inserted. Severity 1
            // marks excluded rows and database errors, 2 values blanked or shortened, 3 warnings,
            // 0 totals and crosswalk information. A SqlException stops the writing and is logged.
            string queryText;
            try
            {
                @global.options.LoadedRows = TotalRowsLoaded;


                // The parameters are created once and their Value is changed before each
                // ExecuteNonQuery, so one insert command serves every message.
                SqlParameter targetParm = new SqlParameter("@target_column", System.Data.SqlDbType.VarChar, 50);
                SqlParameter passParm = new SqlParameter("@pass", System.Data.SqlDbType.SmallInt);
                SqlParameter severityParm = new SqlParameter("@severity", System.Data.SqlDbType.SmallInt);
                SqlParameter numrowsParm = new SqlParameter("@num_rows", System.Data.SqlDbType.Int);
                SqlParameter messageParm = new SqlParameter("@message", System.Data.SqlDbType.VarChar, 100);
                SqlParameter minvalParm = new SqlParameter("@min_val", System.Data.SqlDbType.Int);
                SqlParameter maxvalParm = new SqlParameter("@max_val", System.Data.SqlDbType.Int);
                SqlParameter nullrowsParm = new SqlParameter("@null_rows", System.Data.SqlDbType.Int);
                SqlParameter totalbadrowsParm = new SqlParameter("@total_bad_rows", System.Data.SqlDbType.Int);

                passParm.Value = @global.DataLoadPass;

                WriteColumnStats(conn, @global.DataLoadPass);  //This update column_statistics table.  It is dependent on Errors table being restarted at 0.


                queryText = "DELETE dataset_column_errors WHERE pass = @pass";

                SqlCommand deleteCmd = new SqlCommand(queryText, conn);

                deleteCmd.Parameters.Add(passParm);
                deleteCmd.ExecuteNonQuery();
                // A SqlParameter can belong to only one command's collection at a time, so
                // passParm is removed from deleteCmd before insertCmd adds it.
                deleteCmd.Parameters.Clear();

                // *** Insert Errors ***  

                queryText = "INSERT INTO dataset_column_errors " +
            " (target_column, pass, severity, num_rows, message) " +
            " VALUES " +
            " (@target_column, @pass, @severity, @num_rows, @message)";

                deleteCmd.Parameters.Clear();

                SqlCommand insertCmd = new SqlCommand(queryText, conn);
                insertCmd.Parameters.Add(targetParm);
                insertCmd.Parameters.Add(passParm);
                insertCmd.Parameters.Add(severityParm);
                insertCmd.Parameters.Add(numrowsParm);
                insertCmd.Parameters.Add(messageParm);


                severityParm.Value = 0;  //  Load fatal error
                targetParm.Value = System.DBNull.Value;

                messageParm.Value = "Total Rows Loaded";
                numrowsParm.Value = TotalRowsLoaded;
                insertCmd.ExecuteNonQuery();

                messageParm.Value = "Total Rows Excluded";
                // Excluded means parsed but not loaded, which includes rows dropped by RowSkip
                // sampling or the MaxRowsRead limit; 1,200 parsed and 1,000 loaded reports 200.
                numrowsParm.Value = TotalRowsParsed - TotalRowsLoaded;
                insertCmd.ExecuteNonQuery();

                messageParm.Value = "Number of variables per record";
                // The two mismatch messages below compare against this same column count.
                numrowsParm.Value = columns.Length;
                insertCmd.ExecuteNonQuery();
                if (RowsWithTooManyValues > 0)
                {
                    messageParm.Value =
                        "Records with extra values (more than " + columns.Length + ")";
                    numrowsParm.Value = RowsWithTooManyValues;
                    insertCmd.ExecuteNonQuery();
                }
                if (RowsWithTooFewValues > 0)
                {
                    messageParm.Value =
                        "Records with missing values (less than " + columns.Length + ")";
                    numrowsParm.Value = RowsWithTooFewValues;
                    insertCmd.ExecuteNonQuery();
                }

                severityParm.Value = 1;
                if (totalExceptions > 0)
                {

                    messageParm.Value = "Records not loaded due to database errors";
                    numrowsParm.Value = totalExceptions;
                    insertCmd.ExecuteNonQuery();
                }

                // Messages are written in input-column order; targetParm names the column and each
                // counter is written only when positive.
                for (int icols = 0; icols < columns.Length; icols++)
                {
                    if (columns[icols].hasMapping)
                    {
                        Column colObj = columns[icols];
                        targetParm.Value = colObj.targetColumn;
                        if (icols == 51) icols = 51;
                        severityParm.Value = 1;
                        if (colObj.Exclude_Due_To_Empty_Required_Value > 0)
                        {
                            messageParm.Value = "Required field empty - Rows not loaded";
                            numrowsParm.Value = colObj.Exclude_Due_To_Empty_Required_Value;
                            insertCmd.ExecuteNonQuery();
                        }
                        if (colObj.Exclude_Due_To_Nonnumeric_Required_Value > 0)
                        {
                            messageParm.Value =
                                "Required numeric value is not a valid integer - Rows not loaded";
                            numrowsParm.Value = colObj.Exclude_Due_To_Nonnumeric_Required_Value;
                            insertCmd.ExecuteNonQuery();
                        }
                        if (colObj.Exclude_Due_To_Int_Value_Less_Than_Min > 0)
                        {
                            messageParm.Value = "Required numeric value less than " +
                                colObj.minAllowedValue + " - Rows not loaded";
                            numrowsParm.Value = colObj.Exclude_Due_To_Int_Value_Less_Than_Min;
                            insertCmd.ExecuteNonQuery();
                        }
                        if (colObj.Exclude_Due_To_Int_Value_Greater_Than_Max > 0)
                        {
                            messageParm.Value = "Required numeric value greater than "
                                + colObj.maxAllowedValue + " - Rows not loaded";
                            numrowsParm.Value = colObj.Exclude_Due_To_Int_Value_Greater_Than_Max;
                            insertCmd.ExecuteNonQuery();
                        }
                        if (colObj.Exclude_Due_To_DateFormat > 0)
                        {
                            messageParm.Value = "Date format error in required column" +
                                " - Rows not loaded";
                            numrowsParm.Value = colObj.Exclude_Due_To_DateFormat;
                            insertCmd.ExecuteNonQuery();

                        }


                        severityParm.Value = 2;
                        if (colObj.Null_Due_To_Nonnumeric_Value > 0)
                        {
                            messageParm.Value =
                                "Numeric value is not a valid integer - changed to blank";
                            numrowsParm.Value = colObj.Null_Due_To_Nonnumeric_Value;
                            insertCmd.ExecuteNonQuery();
                        }


                        // For Present on Admission columns this count includes the codes nulled by
                        // the normalisation in ProcessRow, hence the separate wording.
                        if (colObj.Null_Due_To_No_Mapping > 0)
                        {
                            if (colObj.targetColumn.Length > 20 && colObj.targetColumn.Substring(0, 20) == "Present on Admission" )
                            {
                                messageParm.Value =
                                    "Invalid POA code - changed to blank";
                                numrowsParm.Value = colObj.Null_Due_To_No_Mapping;
                                insertCmd.ExecuteNonQuery();

                            }
                            else
                            {
                                messageParm.Value =
                                    "Input value has no mapping defined - changed to blank";
                                numrowsParm.Value = colObj.Null_Due_To_No_Mapping;
                                insertCmd.ExecuteNonQuery();
                            }
                        }


                        if (colObj.Null_Due_To_Int_Value_Less_Than_Min > 0)
                        {
                            messageParm.Value = "Value less than minimum ("
                                + colObj.minAllowedValue + ") - changed to a blank";
                            numrowsParm.Value = colObj.Null_Due_To_Int_Value_Less_Than_Min;
                            insertCmd.ExecuteNonQuery();
                        }
                        // The msdrg column's above-maximum count is reported alongside the drg
                        // column under the msdrg name and maximum, and targetParm is then restored
                        // for the remaining messages.
                        if (colObj.databaseColumn == "drg" && msdrgColumn.Null_Due_To_Int_Value_Greater_Than_Max > 0)
                        {
                            messageParm.Value = "Value greater than max ("
                                + msdrgColumn.maxAllowedValue + ") - changed to a blank";
                            numrowsParm.Value = msdrgColumn.Null_Due_To_Int_Value_Greater_Than_Max;
                            targetParm.Value = msdrgColumn.targetColumn;
                            insertCmd.ExecuteNonQuery();
                            targetParm.Value = colObj.targetColumn;
                        }
                        // The Diagnosis Related Group column gets its own wording; other columns
                        // report their maximum.
                        if (colObj.Null_Due_To_Int_Value_Greater_Than_Max > 0)
                        {
                            if (colObj.targetColumn == "Diagnosis Related Group")
                            {
                                messageParm.Value = "Invalid MS-DRG or DRG value greater than "
                                    + colObj.maxAllowedValue + " changed to a blank";
                            }
                            else
                                messageParm.Value = "Value greater than max ("
                                    + colObj.maxAllowedValue + ") - changed to a blank";
                            numrowsParm.Value = colObj.Null_Due_To_Int_Value_Greater_Than_Max;
                            insertCmd.ExecuteNonQuery();
                        }

                        if (colObj.Null_Due_To_DateFormat > 0)
                        {
                            messageParm.Value = "Date format error in required column."
                                + " - changed to a blank";
                            numrowsParm.Value = colObj.Null_Due_To_DateFormat;
                            insertCmd.ExecuteNonQuery();

                        }

                        if (colObj.Truncated_Due_To_Data_length > 0)
                        {
                            messageParm.Value = "String value over than " + colObj.maxStringLength +
                                " characters has been shortened";
                            numrowsParm.Value = colObj.Truncated_Due_To_Data_length;
                            insertCmd.ExecuteNonQuery();
                        }

                        severityParm.Value = 3;
                        if (colObj.String_Less_Than_Min_Length > 0)
                        {
                            messageParm.Value = "String value less than "
                            + colObj.minStringLength + " characters";
                            numrowsParm.Value = colObj.String_Less_Than_Min_Length;
                            insertCmd.ExecuteNonQuery();
                        }
                        if (colObj.Found_Decimal_In_Value > 0)
                        {
                            messageParm.Value =
                                "Unexpected decimal point found";
                            numrowsParm.Value = colObj.Found_Decimal_In_Value;
                            insertCmd.ExecuteNonQuery();
                        }
                        // The message names the other column through
                        // indexOfOtherColumnToCheckOnNotNull.
                        if (colObj.Count_of_Null_With_NonNull_Predecesssors > 0)
                        {
                            messageParm.Value =
                                "Column has a value, but '" +
                                columns[colObj.indexOfOtherColumnToCheckOnNotNull].targetColumn +
                                "' column does not (warning)";
                            numrowsParm.Value = colObj.Count_of_Null_With_NonNull_Predecesssors;
                            insertCmd.ExecuteNonQuery();
                        }
                        if (colObj.Quote_Character_Found_In_String > 0)
                        {
                            messageParm.Value =
                                "Doublequote character (\") found in string";
                            numrowsParm.Value = colObj.Quote_Character_Found_In_String;
                            insertCmd.ExecuteNonQuery();
                        }
                        if (colObj.Count_of_On_Null_Warnings > 0)
                        {
                            messageParm.Value =
                                "Null value not expected (warning)";
                            numrowsParm.Value = colObj.Count_of_On_Null_Warnings;
                            insertCmd.ExecuteNonQuery();
                        }

                        // Written with a NULL row count because it is a column-wide flag rather
                        // than a count of rows.
                        if (colObj.Failed_To_Find_At_Least_One_Leading_Zero && colObj.Has_Some_Values)
                        {
                            messageParm.Value =
                                "Column of ICD-9-CM codes does not have any leading zeros (warning)";
                            numrowsParm.Value = System.DBNull.Value;
                            insertCmd.ExecuteNonQuery();
                        }

                        severityParm.Value = 0;
                        // Crosswalk outcomes are reported only for ENUM columns, at severity 0.
                        if (colObj.isEnumType)
                        {
                            if (colObj.Null_Due_To_Mapping > 0) //  Info from EditPass1
                            {
                                messageParm.Value =
                                    "Value mapped to null based on crosswalk (info)";
                                numrowsParm.Value = colObj.Null_Due_To_Mapping;
                                insertCmd.ExecuteNonQuery();
                            }
                            if (colObj.Exclude_Due_To_Mapping > 0)
                            {
                                messageParm.Value = "Rows excluded because the value" +
                                " a crosswalk selection";
                                numrowsParm.Value = colObj.Exclude_Due_To_Mapping;
                                insertCmd.ExecuteNonQuery();
                            }

                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                @global.Logger.ShowError(ex);
            }
        }

        //  Delete Existing Discharges from Database
        protected bool DeleteDischargeTable(SqlConnection conn)
        {
            // Marks the database as holding no loaded data (LoadedRows -1, no filename) and
            // refreshes the main window before truncating, so the saved state never claims data
            // while the tables are emptied. Opens the connection if needed, then truncates
            // procedures, patient id, diagnoses and main; any failure returns false, which stops
            // PrepareToReadFile.
            try
            {
                Status1.Text = ("Deleting Any Existing Discharge Data.");
                Status1.Update();
                @global.Logger.Log("Deleting discharge, procedure and diagnosis tables");

                int oldRows = @global.options.LoadedRows;
                @global.options.LoadedRows = -1;
                @global.options.LoadedInputFilename = null;
                @global.options.SaveLoadedFilenameToDatbase(conn);
                @global.MainWindow.ShowCurrentFile();
                @global.options.ClearLoadedFilename(conn);
                try
                {
                    if (conn.State != System.Data.ConnectionState.Open)
                        conn.Open();
                    // QueryLongTimeout applies to each of the four TRUNCATE statements, which
                    // reuse one command.
                    SqlCommand delete_cmd = new SqlCommand("TRUNCATE TABLE discharge_procedures", conn);
                    delete_cmd.CommandTimeout = @global.options.QueryLongTimeout;
                    delete_cmd.ExecuteNonQuery();
                    delete_cmd.CommandText = "TRUNCATE TABLE discharge_patient_id";
                    delete_cmd.ExecuteNonQuery();
                    delete_cmd.CommandText = "TRUNCATE TABLE discharge_diagnoses";
                    delete_cmd.ExecuteNonQuery();
                    delete_cmd.CommandText = "TRUNCATE TABLE discharge_main";
                    delete_cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    @global.Logger.ShowError("SQL ERROR: ", ex);
                    return false;
                }
                Status2.Text = "-";
            }
            catch (SqlException ex)
            {
                @global.Logger.ShowError(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Logs the column values of the row just processed for error diagnosis, each entry padded
        /// to 20 characters and five entries per line.
        /// </summary>
        private void ShowRowContents()
        {
            string dbg = "";
            int count = 0;
            foreach (Column loopColObj in columns)
            {
                string entry = loopColObj.databaseColumn + "=" + loopColObj.parmValue.ToString();
                count++;
                dbg = dbg + entry.PadRight(20, ' ');
                if (count % 5 == 0) dbg = dbg + "\n";
            }
            @global.Logger.Log(dbg);
        }

        //	Show Input Column To Dataset Variable Mappings
        //	Sort the keys of the hashtable
        private void ShowInputMapping(Column[] columns)
        {
            // Logs two lists: each input column number and heading with its target or Not Used,
            // three per line, then the sorted names of dataset variables that have no input. A
            // number-and-heading text over 22 characters is cut to its first 19 characters plus
            // "...".
            @global.Logger.LogHeading("Input Column Mapping");
            @global.Logger.Log("Column Number : Heading -> Target");

            //	3-column display
            int[] TabList = new int[] { 10, 220, 440 };
            @global.Logger.SetTabs(TabList);

            string tabs = "";
            for (int icol = 0; icol < columns.Length; icol++)
            {

                Column loopColObj = columns[icol];
                String outc = (icol + 1) + ":" + loopColObj.sourceColumnHeading;
                if (outc.Length > 22)
                    outc = outc.Remove(19) + "...";
                tabs = tabs + "\t" + outc + " -> " + (columns[icol].hasMapping ? columns[icol].targetColumn : "Not Used");

                // icol % 3 == 2 flushes after the 3rd, 6th, 9th column; the Log after the loop
                // writes any leftover.
                if (icol % 3 == 2)
                {
                    @global.Logger.Log(tabs);
                    tabs = "";
                }
            }
            @global.Logger.Log(tabs);
            @global.Logger.LogHeading("Variables with no input:");
            tabs = "\t";

            int outCol = 0;


            // Keys are copied and sorted so the list prints alphabetically instead of in the key
            // order of datasetColumns.
            String[] names = new String[datasetColumns.Keys.Count];
            int count = 0;
            foreach (string key in datasetColumns.Keys)
            {
                names[count++] = key;
            }
            Array.Sort(names);

            for (count = 0; count < names.Length; count++)
            {
                string key = names[count];
                Column loopColObj = (Column)datasetColumns[key];
                if (loopColObj.hasMapping == false)
                {
                    tabs = tabs + (key + ",   ");
                    outCol++;
                    // outCol is incremented before this test, so lines break after the 5th, 11th
                    // and 17th names: five names on the first line, six on later ones.
                    if (outCol % 6 == 5)
                    {
                        @global.Logger.Log(tabs);
                        tabs = "\t";
                    }
                }
            }
            // The last partial line is logged only when it holds any names.
            if (tabs != "\t")
                @global.Logger.Log(tabs);
        }

        /// <summary>
        /// Layout code: creates the statistics labels inside WarningsBox, captions on the left at x
        /// 11 and values on the right at x 203; the value labels start as "-" until
        /// UpdateStatsDisplay fills them.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoadedLabel = new System.Windows.Forms.Label();
            this.NotLoadedLabel = new System.Windows.Forms.Label();
            this.PercentLoadedLabel = new System.Windows.Forms.Label();
            this.ExceptionsLabel = new System.Windows.Forms.Label();
            this.ShowLoaded = new System.Windows.Forms.Label();
            this.ShowNotLoaded = new System.Windows.Forms.Label();
            this.ShowPercentLoaded = new System.Windows.Forms.Label();
            this.ShowExceptions = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.WarningsBox.SuspendLayout();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.SuspendLayout();
            // 
            // WarningsBox
            // 
            this.WarningsBox.Controls.Add(this.label1);
            this.WarningsBox.Controls.Add(this.ShowExceptions);
            this.WarningsBox.Controls.Add(this.ShowPercentLoaded);
            this.WarningsBox.Controls.Add(this.ShowNotLoaded);
            this.WarningsBox.Controls.Add(this.ShowLoaded);
            this.WarningsBox.Controls.Add(this.ExceptionsLabel);
            this.WarningsBox.Controls.Add(this.PercentLoadedLabel);
            this.WarningsBox.Controls.Add(this.NotLoadedLabel);
            this.WarningsBox.Controls.Add(this.LoadedLabel);
            this.WarningsBox.Size = new System.Drawing.Size(500, 168);
            // 
            // btnStartStop
            // 
            this.btnStartStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            // 
            // LoadedLabel
            // 
            this.LoadedLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LoadedLabel.ForeColor = System.Drawing.Color.Black;
            this.LoadedLabel.Location = new System.Drawing.Point(11, 24);
            this.LoadedLabel.Name = "LoadedLabel";
            this.LoadedLabel.Size = new System.Drawing.Size(181, 23);
            this.LoadedLabel.TabIndex = 0;
            this.LoadedLabel.Text = "Records Loaded:";
            this.LoadedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NotLoadedLabel
            // 
            this.NotLoadedLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NotLoadedLabel.ForeColor = System.Drawing.Color.Black;
            this.NotLoadedLabel.Location = new System.Drawing.Point(11, 52);
            this.NotLoadedLabel.Name = "NotLoadedLabel";
            this.NotLoadedLabel.Size = new System.Drawing.Size(181, 23);
            this.NotLoadedLabel.TabIndex = 1;
            this.NotLoadedLabel.Text = "Records Not Loaded:";
            this.NotLoadedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PercentLoadedLabel
            // 
            this.PercentLoadedLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PercentLoadedLabel.ForeColor = System.Drawing.Color.Black;
            this.PercentLoadedLabel.Location = new System.Drawing.Point(11, 80);
            this.PercentLoadedLabel.Name = "PercentLoadedLabel";
            this.PercentLoadedLabel.Size = new System.Drawing.Size(181, 23);
            this.PercentLoadedLabel.TabIndex = 2;
            this.PercentLoadedLabel.Text = "Percent Loaded:";
            this.PercentLoadedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ExceptionsLabel
            // 
            this.ExceptionsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ExceptionsLabel.ForeColor = System.Drawing.Color.Black;
            this.ExceptionsLabel.Location = new System.Drawing.Point(11, 108);
            this.ExceptionsLabel.Name = "ExceptionsLabel";
            this.ExceptionsLabel.Size = new System.Drawing.Size(181, 23);
            this.ExceptionsLabel.TabIndex = 3;
            this.ExceptionsLabel.Text = "Database Error Messages:";
            this.ExceptionsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ShowLoaded
            // 
            this.ShowLoaded.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShowLoaded.ForeColor = System.Drawing.Color.Black;
            this.ShowLoaded.Location = new System.Drawing.Point(203, 24);
            this.ShowLoaded.Name = "ShowLoaded";
            this.ShowLoaded.Size = new System.Drawing.Size(136, 23);
            this.ShowLoaded.TabIndex = 4;
            this.ShowLoaded.Text = "-";
            this.ShowLoaded.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ShowNotLoaded
            // 
            this.ShowNotLoaded.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShowNotLoaded.ForeColor = System.Drawing.Color.Black;
            this.ShowNotLoaded.Location = new System.Drawing.Point(203, 56);
            this.ShowNotLoaded.Name = "ShowNotLoaded";
            this.ShowNotLoaded.Size = new System.Drawing.Size(136, 23);
            this.ShowNotLoaded.TabIndex = 5;
            this.ShowNotLoaded.Text = "-";
            this.ShowNotLoaded.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ShowPercentLoaded
            // 
            this.ShowPercentLoaded.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShowPercentLoaded.ForeColor = System.Drawing.Color.Black;
            this.ShowPercentLoaded.Location = new System.Drawing.Point(203, 80);
            this.ShowPercentLoaded.Name = "ShowPercentLoaded";
            this.ShowPercentLoaded.Size = new System.Drawing.Size(136, 23);
            this.ShowPercentLoaded.TabIndex = 6;
            this.ShowPercentLoaded.Text = "-";
            this.ShowPercentLoaded.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ShowExceptions
            // 
            this.ShowExceptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShowExceptions.ForeColor = System.Drawing.Color.Black;
            this.ShowExceptions.Location = new System.Drawing.Point(203, 108);
            this.ShowExceptions.Name = "ShowExceptions";
            this.ShowExceptions.Size = new System.Drawing.Size(136, 23);
            this.ShowExceptions.TabIndex = 7;
            this.ShowExceptions.Text = "-";
            this.ShowExceptions.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(11, 136);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(181, 23);
            this.label1.TabIndex = 8;
            this.label1.Text = "(See Session Log)";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // WDataLoad
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "WDataLoad";
            this.WarningsBox.ResumeLayout(false);
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
