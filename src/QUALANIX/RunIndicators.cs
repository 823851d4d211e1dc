/*
 * Runs a wizard step that executes every indicator SQL statement stored in the database, in sort
 * order, on the UI thread, and then rebuilds a per-county summary table. The Start button calls
 * RunProcess, which opens one connection, loads the statements into IndicatorQueries through
 * GetIndicatorFlagQueries, hands the list to RunIndicatorFlags and then fills FIPS_Imported.
 * RunIndicatorFlags executes each statement, sends the risk-adjustment step to a separate
 * calculator, and reports progress in labels, the window title, the on-screen list and the session
 * log. Application.DoEvents between steps lets a Stop click set StopMe, which is checked before
 * each statement. A complete run without errors enables Next and marks the data ready; exceptions
 * that escape the loop close the form with an error result.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections;



namespace QUALANIX
{
    /// <summary>
    /// The whole run happens inside the Start click handler on the UI thread; StopMe and
    /// IndicatorQueries live on the instance between runs, with StopMe reset when a run returns and
    /// the list cleared when the next one loads.
    /// </summary>
    public class RunIndicators : QUALANIX.GWizardScreen
    {
        public string WindowTitle = "Generate Indicator Flags";

        // used for the flag generation
        private ArrayList IndicatorQueries = new ArrayList();
        /// <summary>
        /// Column header for the on-screen list; ShowIndicatorList writes rows with the same six
        /// tab-separated fields in the same order, so a change here needs a matching change there.
        /// </summary>
        private const string DisplayQueryTableHeader = "Task\tIndicator\t#\tRule Type\tRows\tElapsed\n";

        /// <summary>
        /// Tab stops handed to the session log while the query table is written; five stops
        /// separate the six columns of the header logged in RunIndicatorFlags.
        /// </summary>
        private int[] LoggerTabs = new int[] { 50, 150, 250, 350, 470 };
        /// <summary>
        /// Tab stops in pixels for IndicatorList, applied in the constructor; five stops separate
        /// the six columns of DisplayQueryTableHeader.
        /// </summary>
        private int[] DisplayQueryTableTabs = new int[] { 90, 172, 200, 375, 475 };

        private string myNotRunQueries = "";
        private string myRunQueries = "";

        /// <summary>
        /// Set by the Stop click during a run; because the run blocks the UI thread, the click is
        /// only seen when Application.DoEvents pumps messages, and the flag is checked right after
        /// those calls.
        /// </summary>
        private bool StopMe;


        private System.Windows.Forms.Label Heading;
        private System.Windows.Forms.GroupBox CurrentQueryBox;
        private System.Windows.Forms.Label OverallProgressLabel;
        private System.Windows.Forms.Label IndicatorLabel;
        private System.Windows.Forms.Label ShowOverall;
        private System.Windows.Forms.Label ShowIndicator;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RichTextBox IndicatorList;
        private System.Windows.Forms.Label TaskLabel;
        private System.Windows.Forms.Label ShowTask;
        private System.Windows.Forms.Label ShowRule;
        private System.Windows.Forms.Label QueriesToRunHeading;
        private System.Windows.Forms.Button btnStartStop;
        private Label lblScreenDesc;



        private int ExceptionCount;
        private bool started;
        /// <summary>
        /// Set only when the risk-adjustment step fails with a timeout anywhere in its exception
        /// chain; the outer catch in RunIndicatorFlags reads it to choose the timeout close result
        /// over the general error result.
        /// </summary>
        private bool TimeoutError = false;
        private bool RiskAdjError = false;

        // *****************************************************************
        // All the public methods
        // *****************************************************************

        // called to initialize the screen
        public RunIndicators()
        {
            InitializeComponent();
            // These tab stops make the tab-separated rows from ShowIndicatorList line up under the
            // header.
            this.IndicatorList.SelectionTabs = DisplayQueryTableTabs;
            this.helpPage = Help.Generate_Indicator_Flags;

            // Check to see if the flags are already run and if not, disable the next button
            if (global.options.QUALANIXDataReady)
            {
                // A previous complete run left the data ready, so the screen reports how many
                // queries that run executed; otherwise Next stays disabled until a run executes
                // every query without errors.
                ShowOverall.Text = "Analysis has been performed: " + global.options.AnalQueriesRun.ToString() + " Queries Ran.";
                ShowTask.Text = "View Status Report on Next Screen.";
            }
            else
                Buttons.NextBtn.Enabled = false;
        }

        // This allows the parent to know the error condition
        public void CloseWithError()
        {
            // Sets the wizard's own error result before closing, so the caller can tell a failed
            // run from a normal close; RunProcess also checks this value to stop before the county
            // summary.
            DialogResult = QUALANIX.Wizard.ErrorResult;
            Close();
        }
        // This allows the parent to know the Timeout error condition
        public void CloseWithTimeoutError()
        {
            // Same as CloseWithError but with the timeout result, chosen when the risk-adjustment
            // failure was traced to a timeout.
            DialogResult = QUALANIX.Wizard.TimeoutError;
            Close();
        }

        /// <summary>
        /// Does the whole run synchronously: load the query list, run it unless the debug switch
        /// skips flagging, then rebuild FIPS_Imported. Each early return still passes through the
        /// finally that closes the connection, and the beep sounds only when every step finished.
        /// </summary>
        protected void RunProcess()
        {
            Text = WindowTitle + " - RUNNING, Gathering information (DO NOT CLOSE)";

            ShowOverall.Text = "Gathering information";
            // Update repaints the label at once, because no message loop runs until this method
            // returns.
            ShowOverall.Update();


            System.Data.SqlClient.SqlConnection myConnection = null;

            try
            {
                // load the data the first time through
                myConnection = new System.Data.SqlClient.SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                // This one connection is passed to both helper methods, which reopen it when they
                // find it closed.
                myConnection.Open();

                // build up the query set
                if (!GetIndicatorFlagQueries(myConnection))
                    return;

                // Lets a Stop click made while the list loaded reach btnStartStop_Click before any
                // query runs.
                Application.DoEvents();
                if (StopMe)
                {
                    global.Logger.Log("Process aborted by Stop Button.");
                    return;
                }
                // Next stays disabled from here on; only RunIndicatorFlags re-enables it after a
                // complete, error-free run, so a stopped or failed run cannot be stepped past.
                Buttons.NextBtn.Enabled = false;

                // now start running the queries
                if (!debug.skipIndicatorFlagging)
                {

                    RunIndicatorFlags(myConnection);
                }

                // An error inside RunIndicatorFlags sets one of these results and closes the form;
                // returning here keeps the county table from being rebuilt after a failed run.
                if (DialogResult == QUALANIX.Wizard.TimeoutError || DialogResult == QUALANIX.Wizard.ErrorResult)
                    return;

                // One row per pstco and county name, taken from discharge rows whose pstco matches
                // a COUNTY_FIPS in MT_COUNTY: row count, total charges, mean length of stay,
                // earliest and latest year, and 'Y' for is_selected.
                string sql = "INSERT INTO FIPS_Imported SELECT pstco, COUNTY, count(row_number) as stays, sum(totchg) as charges, avg(los) as mean_LOS, min(year) as min_year, max(year) as max_year, 'Y' as is_selected "
                            + "FROM discharge_main D JOIN MT_COUNTY C ON D.pstco = C.COUNTY_FIPS GROUP BY pstco, COUNTY";

                DatabaseTable dbTable = new DatabaseTable(myConnection);
                // The INSERT above names no columns, so the column order of this CREATE statement
                // must match its SELECT list.
                dbTable.MakeOrClearTable("FIPS_Imported", "CREATE TABLE FIPS_Imported (FIPS varchar(5) PRIMARY KEY NOT NULL, County varchar(100), stays int, charges float, mean_LOS real, min_year smallint, max_year smallint, is_selected char(1) NOT NULL DEFAULT ('Y'))");
                SqlCommand cmdCounties = new SqlCommand(sql, myConnection);
                cmdCounties.ExecuteNonQuery();
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                // Only SQL errors are caught here; they are shown and end the run without the
                // beep, while other exceptions pass to the caller with the connection still closed
                // by the finally block.
                global.Logger.ShowError("Error: " + sqlEx.Message);
                return;
            }
            finally
            {
                // close the connection for processing so other queries can use it
                if (myConnection != null && myConnection.State == System.Data.ConnectionState.Open)
                    myConnection.Close();
            }

            System.Console.Beep(500, 150);

            return;
        }

        /// <summary>
        /// Used as the progress callback for the risk-adjustment calculator as well as directly;
        /// Update repaints at once since the UI thread is busy with the run.
        /// </summary>
        public void showMessage(string msg)
        {
            ShowOverall.Text = msg;
            ShowOverall.Update();
        }

        // *****************************************************************
        // All the private methods
        // *****************************************************************

        // get the list of queries to run
        private bool GetIndicatorFlagQueries(System.Data.SqlClient.SqlConnection conn)
        {


            // Returns one row per stored statement in sort_order, which is the order they run in.
            // Child indicators take their parent's number through COALESCE, so they display under
            // the parent. Flag clauses with pal_code SET_PAL_ONLY and a diag_set_1 other than
            // PALLIAD are relabeled 'POA Exclusion', and the last column falls back from
            // comorbidity_bit to bool_var.
            string cmdSQL = "SELECT sq.module, COALESCE(ind.parent_indicator, ind.indicator_number), sq.sql, " +
                            " task, " +
                            " Case  " +
                            "  WHEN clause_type = 'Flag' AND (pal_code  = 'SET_PAL_ONLY' AND diag_set_1 != 'PALLIAD') THEN 'POA Exclusion' " +
                            "  ELSE clause_type " +
                            " END clause_type, " +
                            " sq.rule_id, exclusion_number, COALESCE(comorbidity_bit, bool_var) other_var " +
                            " FROM indicator_sql sq  " +
                            "  LEFT OUTER JOIN indicator_rules rl ON rl.id = sq.rule_id " +
                            "  LEFT OUTER JOIN indicators ind ON ind.module = sq.module AND ind.indicator_number = sq.indicator_number " +
                            " ORDER BY sq.sort_order ";

            try
            {
                // Reopens the connection when a caller passes it closed.
                if (conn.State != System.Data.ConnectionState.Open)
                    conn.Open();

                SqlCommand myCommand = new SqlCommand(cmdSQL, conn);
                SqlDataReader reader = myCommand.ExecuteReader();

                // get the flag codes and text
                string lastModule = null;
                int lastInd = -1;
                int clauseNum = 0;
                string mbit = null;
                // Clears the previous list so Start can be pressed again on the same screen
                // without stacking queries.
                IndicatorQueries.Clear();
                while (reader.Read())
                {
                    IndicatorQuery indQ = new IndicatorQuery();

                    // Each column is read only when not null, leaving the IndicatorQuery defaults
                    // otherwise; GetInt16 and GetByte do not convert, so columns 1 and 5 must be
                    // smallint and column 6 tinyint or the read throws.
                    if (!reader.IsDBNull(0))
                        indQ.module = reader.GetString(0);
                    if (!reader.IsDBNull(1))
                        indQ.indicator_number = reader.GetInt16(1);
                    if (!reader.IsDBNull(2))
                        indQ.text = reader.GetString(2);
                    if (!reader.IsDBNull(3))
                        indQ.task = reader.GetString(3);
                    if (!reader.IsDBNull(4))
                        indQ.clauseType = reader.GetString(4);
                    if (!reader.IsDBNull(5))
                        indQ.ruleId = reader.GetInt16(5);
                    if (!reader.IsDBNull(6))
                        indQ.exclusionNumber = reader.GetByte(6);
                    // other_var is kept outside the IndicatorQuery and used only as a fallback
                    // label.
                    mbit = reader.IsDBNull(7) ? null : reader.GetString(7);

                    // Long labels are cut to 10 characters plus "...": a 15-character value
                    // becomes 13 characters, while one of 11 or 12 characters is left whole.
                    if (mbit != null && mbit.Length > 12)
                        mbit = mbit.Substring(0, 10) + "...";

                    // see if this is a new indicator and reset the clause count if so
                    if (lastInd != indQ.indicator_number || lastModule != indQ.module)
                    {
                        // Clause numbers restart whenever module or indicator number differs from
                        // the previous row, so they count runs of adjacent rows: rows for
                        // indicators 5, 5, 7, 5 of one module get clauses 1, 2, 1, 1.
                        lastInd = indQ.indicator_number;
                        lastModule = indQ.module;

                        clauseNum = 0;
                    }
                    indQ.clauseNum = ++clauseNum;

                    // Queries without a module show the other variable instead
                    if (indQ.module != null)
                        indQ.ShowIndicator = indQ.module + " " + indQ.indicator_number;
                    else if (mbit != null)
                        indQ.ShowIndicator = mbit;

                    // With no module and no other_var, ShowIndicator keeps its default "-"; the
                    // clause label reads like "Exclusion 3", or "-" for a statement with no clause
                    // type.
                    indQ.ShowClause = indQ.clauseType != null ? indQ.clauseType + " " + indQ.clauseNum : "-";

                    IndicatorQueries.Add(indQ);
                }
                // An open reader blocks other commands on the same connection, so it is closed
                // before the caller runs the queries.
                reader.Close();

                // Records the total for this run and resets the executed count, which
                // RunIndicatorFlags sets when it finishes.
                global.options.AnalQueriesCount = IndicatorQueries.Count;
                global.options.AnalQueriesRun = 0; // None have been Run


                global.Logger.Log("Collected a list of " + IndicatorQueries.Count + " indicator queries to run.");
                // An empty list counts as failure, so RunProcess stops; this also guarantees
                // RunIndicatorFlags a first element to read its starting task from.
                if (IndicatorQueries.Count == 0)
                    return false;

                return true;
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                // The error is shown and false returned, so RunProcess returns without running
                // anything.
                global.Logger.ShowError("Error getting queries: " + sqlEx.Message);
                return false;
            }
        }

        // This function runs the queries ...in order...
        private void RunIndicatorFlags(System.Data.SqlClient.SqlConnection conn)
        {

            // Runs every loaded statement in list order on the given connection, updating labels,
            // the list and the log after each one, and times each task as a block of adjacent
            // rows. A SQL error in one statement is counted and the loop moves on; any other
            // exception ends the whole run in the outer catch, which closes the form with an error
            // or timeout result.
            global.Logger.Log("Preparing to run " + IndicatorQueries.Count + " queries.");
            // just clear out the list view and paint it with columns
            ShowIndicatorList(null);

            // Parallel lists with one entry per task block, name and elapsed seconds, read
            // together by index in the summary at the end.
            ArrayList Tasks = new ArrayList();
            ArrayList TaskTotalSec = new ArrayList();

            Tasks.Add("Load Data");
            // The summary unboxes each entry as double, so every value added to TaskTotalSec must
            // be a boxed double.
            TaskTotalSec.Add(global.DataLoadElapsedSeconds);
            DateTime TaskStart = System.DateTime.Now; // Start of Task set
            // Index 0 exists because GetIndicatorFlagQueries returns false on an empty list and
            // RunProcess then never calls this method.
            string task = ((IndicatorQuery)IndicatorQueries[0]).task;
            // Only SqlExceptions from single statements are counted; the count decides the red
            // label, the success check and the batch-mode result.
            int errorCount = 0; // errors in this run

            try
            {
                DateTime QueryRunStart = DateTime.Now;
                global.Logger.Log("Starting indicator queries at " + QueryRunStart.ToShortTimeString());
                if (conn.State != System.Data.ConnectionState.Open)
                    conn.Open();
                global.Logger.Log("Currently the connection timeout is " + conn.ConnectionTimeout);

                // Counts statements attempted, failed ones included, so it measures progress
                // rather than success.
                int queryCount = 0; // queries ran

                global.Logger.Log("\nIndicator Queries");
                global.Logger.SaveTabs();
                // The previous log tab stops are saved before the query table switches to
                // LoggerTabs.
                global.Logger.SetTabs(LoggerTabs);
                global.Logger.Log("Time\tTask\tID\tIndicator\tRule Type\tRows");


                // Now run the queries
                int queriesRun = 0;
                ShowIndicator.Text = "Running first query";
                ShowIndicator.Update();
                ShowIndicator.Text = "Error Test";

                // Clears both key columns on every discharge row before the statements run; any
                // error from this step is swallowed and the run goes on.
                SqlCommand cmdCommand = new SqlCommand("UPDATE discharge_main set area_key_id = NULL, provider_key_id = NULL", conn);
                try
                {
                    // Uses the same per-command timeout as the flag statements.
                    cmdCommand.CommandTimeout = global.options.QueryFlagTimeout;
                    cmdCommand.ExecuteNonQuery(); // Clear out discharge main first
                }
                catch
                {
                    // ignore errors
                }

                foreach (IndicatorQuery ind in IndicatorQueries)
                {
                    // Pumps pending messages so Stop, Cancel or closing the window can register;
                    // the flags are checked before each statement, so one already running always
                    // finishes first.
                    System.Windows.Forms.Application.DoEvents();
                    if (CancelPressed || StopMe || WindowClosed)
                    {
                        global.Logger.Log("Analysis Queries Process aborted by user.");
                        break;
                    }

                    // A task change closes the timing of the previous block; rows must be sorted
                    // so each task is contiguous, otherwise a task that appears again gets a
                    // second entry in the summary.
                    if (ind.task != task)
                    {
                        TimeSpan EditTime = System.DateTime.Now - TaskStart;
                        Tasks.Add(task);
                        TaskTotalSec.Add(System.Math.Round(EditTime.TotalSeconds, 2));
                        task = ind.task;
                        TaskStart = System.DateTime.Now;
                    }

                    // Each label is repainted at once because the UI thread stays in this loop.
                    ShowTask.Text = ind.task;
                    ShowTask.Update();
                    ShowIndicator.Text = ind.ShowIndicator;
                    ShowIndicator.Update();
                    ShowRule.Text = ind.ShowClause;
                    ShowRule.Update();

                    SqlCommand sqlcmd = new SqlCommand(ind.text, conn);
                    try
                    {
                        ind.start = DateTime.Now;
                        sqlcmd.CommandTimeout = global.options.QueryFlagTimeout;

                        // The MCMC clause of the Risk Adjustment task does not execute its SQL
                        // text; it runs the risk-adjustment calculator instead, with this
                        // connection closed during the call and reopened after it succeeds.
                        if (ind.task == "Risk Adjustment" && ind.clauseType == "MCMC")
                        {
                            conn.Close();
                            RARates.RiskAdj RA = new RARates.RiskAdj();
                            // Progress messages from the calculator reach the overall progress
                            // label through showMessage.
                            RA.QINotification += new QUALANIX.RARates.QINotificationEventHandler(this.RANotificationReceived);
                            try
                            {
                                RA.CalculateRiskAdjustments();
                            }
                            catch (Exception ex)
                            {
                                RiskAdjError = true;
                                TimeoutError = false;
                                // A timeout is recognized by the message text of the exception or
                                // of any inner exception; the wrapped exception thrown below is
                                // not a SqlException, so it passes the per-statement catch and
                                // ends the run in the outer catch.
                                if (ex.Message.Contains("Timeout expired"))
                                    TimeoutError = true;
                                else
                                {
                                    Exception inner = ex.InnerException;
                                    while (inner != null)
                                    {
                                        if (inner.Message.Contains("Timeout expired"))
                                            TimeoutError = true;
                                        inner = inner.InnerException;
                                    }
                                }
                                throw new Exception("Risk adjustment: ", ex);
                            }
                            ind.numRows = 10000;

                            conn.Open();
                        }
                        else
                        {
                            // ExecuteNonQuery returns rows affected for INSERT, UPDATE and DELETE,
                            // and -1 for other statements.
                            ind.numRows = sqlcmd.ExecuteNonQuery();
                        }


                        // A -1 count leaves the "-" placeholder in numRowsPrint.
                        if (ind.numRows >= 0)
                            ind.numRowsPrint = ind.numRows.ToString();

                        ind.finish = DateTime.Now;
                        TimeSpan duration = ind.finish - ind.start;

                        // Compute the elapsed seconds
                        double secs = System.Math.Round(duration.TotalSeconds, 1);
                        // Elapsed time is rounded to one decimal: a statement taking 2.347 seconds
                        // shows as "2.3".
                        ind.elapsed = String.Format("{0:0.0}", secs);

                        // build up the timing and the row count (clause type)
                        string Excl = null;
                        // Only Exclusion clauses with a positive exclusion number get it in
                        // parentheses in the log, e.g. "Exclusion (2)"; a null column leaves the
                        // default -1 and no suffix.
                        if (ind.clauseType != null && ind.clauseType.Equals("Exclusion") && ind.exclusionNumber > 0)
                            Excl = " (" + ind.exclusionNumber + ")";

                        global.Logger.Log(ind.elapsed + "\t" + ind.task + "\t" + ind.ruleId + "\t" + ind.ShowIndicator + "\t" + ind.clauseType + Excl + "\t\t" + ind.numRowsPrint);

                        // update the list view (and the row count)
                        ShowIndicatorList(ind);
                        queriesRun++;

                    }
                    catch (System.Data.SqlClient.SqlException sqlEx)
                    {
                        // these are okay
                        global.Logger.ShowError("SQL Error with rule # " + ind.ruleId + " (" + ind.module + ind.indicator_number + " " + ind.ShowClause + ") : " + sqlEx.Message);
                        // A failed statement is reported and counted, then the loop continues with
                        // the next one; no row is added to the list for it.
                        errorCount++;
                    }

                    // Progress counts every statement attempted: the 3rd of 120 with one failure
                    // reads "3 / 120 queries completed, 1 errors".
                    string progress = (++queryCount) + " / " + IndicatorQueries.Count + " queries completed";
                    if (errorCount > 0)
                        progress += ", " + errorCount + " errors";
                    // The label turns red on the first error and keeps that color for the rest of
                    // the run.
                    if (errorCount == 1)
                        ShowOverall.ForeColor = System.Drawing.Color.Red;
                    ShowOverall.Text = progress;
                    Text = WindowTitle + " - RUNNING " + progress + "  (DO NOT CLOSE)";
                    ShowOverall.Update();
                }

                {
                    // Closes the timing of the last task block, including a block cut short by a
                    // stop.
                    TimeSpan EditTime = System.DateTime.Now - TaskStart;
                    Tasks.Add(task);
                    TaskTotalSec.Add(System.Math.Round(EditTime.TotalSeconds, 2));
                }

                // Saved as the number attempted, so a stopped run stores fewer than
                // AnalQueriesCount.
                global.options.AnalQueriesRun = queryCount; // This many Queries were run
                global.Logger.LogDbSize(conn, "After All Indicator Queries");
                // Success needs every statement attempted and none failed; a stop leaves
                // queryCount short even with zero errors, so Next stays disabled and the data is
                // not marked ready.
                if (errorCount == 0 && queryCount == IndicatorQueries.Count)
                {
                    Text = WindowTitle + "  (Run completed)";
                    ShowOverall.Text = "All " + IndicatorQueries.Count + " queries completed";
                    Buttons.NextBtn.Enabled = true;
                    global.options.QUALANIXDataReady = true;
                }
                else
                {
                    ShowOverall.Text = queryCount + " Queries completed with " + errorCount + " errors. See the Session Log.";
                    Buttons.LogBtn.Visible = true;
                }
                // Called for both outcomes, so the run totals are saved even after errors or a
                // stop.
                global.options.SaveQryRunToDatabase();


                double TotalTimeSec = 0;
                double TotalTimeHrs = 0;
                global.Logger.LogHeading("Elapsed Time");
                global.Logger.Log("\tTask\tSeconds\tHours");
                for (int tasksCount = 0; tasksCount < Tasks.Count; tasksCount++)
                {
                    // Each task row shows seconds rounded to whole numbers and hours to two
                    // decimals: 5400.4 seconds shows as 5400 and 1.5.
                    double DisplaySec = (double)TaskTotalSec[tasksCount];
                    TotalTimeHrs = System.Math.Round((DisplaySec / 3600), 2);
                    DisplaySec = System.Math.Round(DisplaySec, 0);
                    global.Logger.Log("\t" + Tasks[tasksCount] + "\t" + DisplaySec.ToString() + "\t" + TotalTimeHrs.ToString());

                    TotalTimeSec += DisplaySec;
                }
                // The total adds the already-rounded seconds, so it can differ from the sum of the
                // raw times; two tasks of 0.4 seconds total 0.
                TotalTimeHrs = System.Math.Round((TotalTimeSec / 3600), 2);
                TotalTimeSec = System.Math.Round(TotalTimeSec, 0);
                global.Logger.LogHeading("\tTotal\t" + TotalTimeSec.ToString() + "\t" + TotalTimeHrs.ToString() );

                DateTime TaskCompleted = System.DateTime.Now;
                global.Logger.Log("\n\nCompleted indicator queries " + TaskCompleted.ToShortDateString() + " " + TaskCompleted.ToShortTimeString() + "\n\n");

                ShowTask.Text = "-";
                ShowIndicator.Text = "-";
                ShowRule.Text = "";

                // In batch mode the form closes itself, with OK for an error-free run and Cancel
                // if any statement failed; a stopped run with no errors still returns OK.
                if (global.BatchMode)
                {
                    DialogResult = DialogResult.OK;
                    if (errorCount > 0)
                        DialogResult = DialogResult.Cancel;

                    Close();
                }
            }
            catch (Exception Ex) 
            {
                // Reached by any exception other than a SqlException from a single statement,
                // including the wrapped risk-adjustment failure; TimeoutError picks which close
                // result the caller sees.
                if (TimeoutError)
                    this.CloseWithTimeoutError();
                else
                {
                    global.Logger.ShowError(Ex);
                    this.CloseWithError();
                }
            }
        }

        private void RANotificationReceived(object sender, RARates.QINotificationEventArgs e)
        {
            // Shows each status string from the calculator's progress events in the overall
            // progress label.
            showMessage(e.Status);
        }

        private void ShowIndicatorList(IndicatorQuery qq)
        {
            // A null argument resets the list to the header alone; otherwise one row per finished
            // statement is appended with the same six fields as the header.
            if (qq != null)
            {
                string indItem = qq.task + "\t" +
                    qq.ShowIndicator + "\t" +
                    qq.clauseNum + "\t" +
                    qq.clauseType + "\t" +
                    qq.numRowsPrint + "\t" +
                    qq.elapsed + "\n";
                IndicatorList.AppendText(indItem);
            }
            else
            {
                IndicatorList.Text = RunIndicators.DisplayQueryTableHeader;
            }
            // Repaint and scroll happen at once because the caller keeps the UI thread busy.
            IndicatorList.Update();
            IndicatorList.ScrollToCaret();
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the heading, the Current Query group with its label pairs, the query list and
        /// the Start/Stop button inside the inherited WorkArea, and wires the button's click to
        /// btnStartStop_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.Heading = new System.Windows.Forms.Label();
            this.OverallProgressLabel = new System.Windows.Forms.Label();
            this.CurrentQueryBox = new System.Windows.Forms.GroupBox();
            this.ShowRule = new System.Windows.Forms.Label();
            this.ShowTask = new System.Windows.Forms.Label();
            this.TaskLabel = new System.Windows.Forms.Label();
            this.ShowIndicator = new System.Windows.Forms.Label();
            this.IndicatorLabel = new System.Windows.Forms.Label();
            this.ShowOverall = new System.Windows.Forms.Label();
            this.IndicatorList = new System.Windows.Forms.RichTextBox();
            this.QueriesToRunHeading = new System.Windows.Forms.Label();
            this.btnStartStop = new System.Windows.Forms.Button();
            this.lblScreenDesc = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.CurrentQueryBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 1551);
            // 
            // WorkArea
            // 
            this.WorkArea.Controls.Add(this.lblScreenDesc);
            this.WorkArea.Controls.Add(this.btnStartStop);
            this.WorkArea.Controls.Add(this.QueriesToRunHeading);
            this.WorkArea.Controls.Add(this.CurrentQueryBox);
            this.WorkArea.Controls.Add(this.Heading);
            this.WorkArea.Controls.Add(this.IndicatorList);
            this.WorkArea.Size = new System.Drawing.Size(722, 570);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(4968, 46);
            // 
            // Heading
            // 
            this.Heading.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.Heading.Location = new System.Drawing.Point(8, 8);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(336, 24);
            this.Heading.TabIndex = 10;
            this.Heading.Text = "Run Analysis on Data";
            this.Heading.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OverallProgressLabel
            // 
            this.OverallProgressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OverallProgressLabel.Location = new System.Drawing.Point(6, 88);
            this.OverallProgressLabel.Name = "OverallProgressLabel";
            this.OverallProgressLabel.Size = new System.Drawing.Size(124, 16);
            this.OverallProgressLabel.TabIndex = 19;
            this.OverallProgressLabel.Text = "Overall Progress:";
            // 
            // CurrentQueryBox
            // 
            this.CurrentQueryBox.Controls.Add(this.ShowRule);
            this.CurrentQueryBox.Controls.Add(this.ShowTask);
            this.CurrentQueryBox.Controls.Add(this.TaskLabel);
            this.CurrentQueryBox.Controls.Add(this.ShowIndicator);
            this.CurrentQueryBox.Controls.Add(this.IndicatorLabel);
            this.CurrentQueryBox.Controls.Add(this.ShowOverall);
            this.CurrentQueryBox.Controls.Add(this.OverallProgressLabel);
            this.CurrentQueryBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CurrentQueryBox.Location = new System.Drawing.Point(72, 141);
            this.CurrentQueryBox.Name = "CurrentQueryBox";
            this.CurrentQueryBox.Size = new System.Drawing.Size(587, 120);
            this.CurrentQueryBox.TabIndex = 20;
            this.CurrentQueryBox.TabStop = false;
            this.CurrentQueryBox.Text = "Current Query";
            // 
            // ShowRule
            // 
            this.ShowRule.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShowRule.Location = new System.Drawing.Point(224, 56);
            this.ShowRule.Name = "ShowRule";
            this.ShowRule.Size = new System.Drawing.Size(357, 16);
            this.ShowRule.TabIndex = 25;
            this.ShowRule.Text = "-";
            // 
            // ShowTask
            // 
            this.ShowTask.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShowTask.Location = new System.Drawing.Point(134, 24);
            this.ShowTask.Name = "ShowTask";
            this.ShowTask.Size = new System.Drawing.Size(447, 16);
            this.ShowTask.TabIndex = 24;
            this.ShowTask.Text = "-";
            // 
            // TaskLabel
            // 
            this.TaskLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TaskLabel.Location = new System.Drawing.Point(6, 24);
            this.TaskLabel.Name = "TaskLabel";
            this.TaskLabel.Size = new System.Drawing.Size(112, 16);
            this.TaskLabel.TabIndex = 23;
            this.TaskLabel.Text = "Task:";
            // 
            // ShowIndicator
            // 
            this.ShowIndicator.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShowIndicator.Location = new System.Drawing.Point(131, 56);
            this.ShowIndicator.Name = "ShowIndicator";
            this.ShowIndicator.Size = new System.Drawing.Size(56, 16);
            this.ShowIndicator.TabIndex = 22;
            this.ShowIndicator.Text = "-";
            // 
            // IndicatorLabel
            // 
            this.IndicatorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IndicatorLabel.Location = new System.Drawing.Point(6, 56);
            this.IndicatorLabel.Name = "IndicatorLabel";
            this.IndicatorLabel.Size = new System.Drawing.Size(112, 16);
            this.IndicatorLabel.TabIndex = 21;
            this.IndicatorLabel.Text = "Indicator:";
            // 
            // ShowOverall
            // 
            this.ShowOverall.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShowOverall.Location = new System.Drawing.Point(131, 88);
            this.ShowOverall.Name = "ShowOverall";
            this.ShowOverall.Size = new System.Drawing.Size(450, 16);
            this.ShowOverall.TabIndex = 20;
            this.ShowOverall.Text = "-";
            // 
            // IndicatorList
            // 
            this.IndicatorList.Location = new System.Drawing.Point(20, 290);
            this.IndicatorList.Name = "IndicatorList";
            this.IndicatorList.Size = new System.Drawing.Size(680, 270);
            this.IndicatorList.TabIndex = 21;
            this.IndicatorList.Text = "";
            // 
            // QueriesToRunHeading
            // 
            this.QueriesToRunHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.QueriesToRunHeading.Location = new System.Drawing.Point(24, 272);
            this.QueriesToRunHeading.Name = "QueriesToRunHeading";
            this.QueriesToRunHeading.Size = new System.Drawing.Size(112, 16);
            this.QueriesToRunHeading.TabIndex = 22;
            this.QueriesToRunHeading.Text = "Queries To Run";
            // 
            // btnStartStop
            // 
            this.btnStartStop.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnStartStop.Location = new System.Drawing.Point(288, 104);
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.Size = new System.Drawing.Size(140, 31);
            this.btnStartStop.TabIndex = 23;
            this.btnStartStop.Text = "Start";
            this.btnStartStop.UseVisualStyleBackColor = false;
            this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
            // 
            // lblScreenDesc
            // 
            this.lblScreenDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScreenDesc.Location = new System.Drawing.Point(23, 40);
            this.lblScreenDesc.Name = "lblScreenDesc";
            this.lblScreenDesc.Size = new System.Drawing.Size(570, 52);
            this.lblScreenDesc.TabIndex = 24;
            this.lblScreenDesc.Text = "Press Start to compute the Quality Indicators and calculate rates. You may stop this process\r\n at any time although you will need to start it from the beginning to continue.";
            // 
            // RunIndicators
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "RunIndicators";
            this.WorkArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.CurrentQueryBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Start and Stop share one button, told apart by its caption; in the Start branch
        /// RunProcess runs to completion before the caption returns to "Start", and a second click
        /// during the run arrives through DoEvents with the caption "Stop" and only sets StopMe.
        /// </summary>
        private void btnStartStop_Click(object sender, EventArgs e)
        {
            if (btnStartStop.Text == "Start")
            {
                this.btnStartStop.Text = "Stop"; this.btnStartStop.Update();
                RunProcess();
                this.btnStartStop.Text = "Start"; this.btnStartStop.Update();
                ShowOverall.Update();
                // StopMe is cleared only after the run returns, so a stop requested during it is
                // seen by every later check of that run.
                StopMe = false;
            }
            else
            {
                // The run notices this at its next DoEvents check; the statement already executing
                // keeps running until it returns.
                StopMe = true;
                ShowOverall.Text = "Aborted!";
                Text = WindowTitle + "  (Run aborted)";
            }
        }

        //This contains everything we need to know about a single indicator query – one clause
        public class IndicatorQuery
        {

            /// <summary>
            /// Defaults of "-" are what the list and labels show when the matching column is null.
            /// </summary>
            public string ShowIndicator = "-";
            public string task = "-";
            public string ShowClause = "-";
            public string text;
            /// <summary>
            /// Rows affected as returned by ExecuteNonQuery; numRowsPrint shows it only when it is
            /// not negative.
            /// </summary>
            public int numRows;
            public string numRowsPrint = "-";
            /// <summary>
            /// Set around each execution; elapsed holds their difference in seconds with one
            /// decimal.
            /// </summary>
            public System.DateTime start;
            public System.DateTime finish;
            public string elapsed;
            public string module;
            /// <summary>
            /// Holds the parent indicator number when the indicator has one.
            /// </summary>
            public int indicator_number;
            public string clauseType;
            /// <summary>
            /// 1-based position of this clause within its run of adjacent rows for the same module
            /// and indicator.
            /// </summary>
            public int clauseNum;
            public int ruleId;
            /// <summary>
            /// -1 marks a null exclusion number, which the log check for values above zero skips.
            /// </summary>
            public int exclusionNumber = -1;
            public int notRunFormattedLength;
        }
    }
}
