/*
 * Imports quality-indicator measure results from CSV files into the web_data table, then derives
 * benchmarks and peer and national ratings for them. The constructor reads the known measure codes
 * from web_measures. Each Load Data click reads one CSV file, recognises its kind (composite,
 * provider or area) from a header line, and inserts one web_data row for each line whose measure
 * code is known. The per-kind flags and the shared connection field carry state from those loads
 * into CompleteScreen, which adds hospital stub rows, marks imported measures, computes benchmarks
 * and ratings, and may choose a state FIPS from area data. Each database entry point opens its own
 * connection in the shared field and closes it in a finally block; the benchmark and rating
 * helpers only work while CompleteScreen holds that connection open.
 */
namespace QUALANIX
{
    using System;
    using System.Data.SqlClient;
    using System.IO;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Collections.Generic;

    using System.ComponentModel;
    using System.Resources;
    using System.Data;
    using System.Data.Odbc;

    public class QUALANIXMeasureLoader : QIScreen
    {
        /// <summary>
        /// Shared by every database entry point: the constructor, Load_QI_Files, CompleteScreen and
        /// btnClearData_Click each assign a new connection here and close it in their finally
        /// block. RateQIData and the two Insert*Benchmarks methods open nothing themselves, so they
        /// rely on CompleteScreen having left this connection open.
        /// </summary>
        private SqlConnection conn;
        private OpenFileDialog DialogFile;
        /// <summary>
        /// Measure codes read from web_measures, keyed by a running counter that starts at 1.
        /// Lookups go by value with ContainsValue, so the keys only keep entries distinct, and the
        /// same code may appear more than once without error.
        /// </summary>
        private Dictionary<int, string> KnownMeasures = new Dictionary<int, string>();

        /// <summary>
        /// Set when a file's header is recognised, even if no row of that file is then inserted,
        /// and never cleared on this form. They therefore record every file kind seen during the
        /// session, and CompleteScreen uses them to decide which post-processing steps to run.
        /// </summary>
        private bool LoadedProvider;
        private bool LoadedComposite;
        private bool LoadedArea;

        #region CONTROLS

        /// <summary>
        /// Designer container; Dispose releases it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GroupBox ChangeDatabaseGB;
        private Label ServerLabel;
        private RichTextBox LogWindow;
        private Label lblStatus;
        private Button btnLoadData;
        private Label DatabaseInstructions;
        private Button BrowseFilenameBtn;
        private Button btnClearData;
        private Label label2;
        private TextBox Filename;

        #endregion

        /// <summary>
        /// Builds the form, sets up the wizard buttons, and loads the known measure codes. If that
        /// query fails, loading is disabled for the whole life of the form.
        /// </summary>
        public QUALANIXMeasureLoader() : base()
        {
            this.InitializeComponent();
            this.helpPage = Help.UseForDefault;

            //Use the wizard buttons
            this.Buttons.Screen = this;

            // Only the Next button, relabelled Done, stays visible, and Enter triggers it; Back,
            // Cancel and OK are hidden.
            this.Buttons.OkBtn.Visible = false;
            this.AcceptButton = this.Buttons.NextBtn;
            this.DialogResult = DialogResult.No;
            this.Buttons.NextBtn.Text = "Done";
            this.Buttons.BackBtn.Visible = false;
            this.Buttons.CancelBtn.Visible = false;

            /// STEP 0: INITIALIZE KNOWN MEASURE CODES
            try
            {
                // The connection string is read from global.dbSecureConnString through
                // ExtractStringFromSS; every other entry point in this class builds its connection
                // the same way.
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                // Only these four measure types count as known, so CSV rows for any other measure
                // type are skipped during loading.
                SqlCommand cmd = new SqlCommand(
                    "SELECT Code FROM web_measures WHERE MeasureType IN ('QIprovider','QIvolume','QIcomposite','QIarea')",
                    conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                int k = 1;

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // The cast expects a non-null string in Code; a NULL code would throw here and
                    // take the error path below.
                    KnownMeasures.Add(k++, (string)dr[0]);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                global.Logger.ShowError(e);
                Log("\n \n ERROR: \n " + e + "\n");

                // Without the measure list every CSV row would be skipped, so both the Load Data
                // and Browse buttons are disabled.
                this.btnLoadData.Enabled = false;
                this.BrowseFilenameBtn.Enabled = false;
                return;
            }
            finally
            {
                // If the SqlConnection constructor itself threw, conn may still be null; the empty
                // catch absorbs the resulting exception from reading State.
                try
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Post-processing after the loads, done in a fixed order: add hospital stubs, mark
        /// imported measures, select topic measures, compute benchmarks and ratings, and optionally
        /// guess the state FIPS. The marking must come before topic selection because that step
        /// filters on Imported = 'Y'. On any exception the three QI load counts are reset to 0.
        /// SaveQILoadToDatabase runs after the finally block in both the success and failure paths.
        /// </summary>
        public override void CompleteScreen()
        {
            /// STEP 2: PROCESS LOADED DATA
            try
            {
                // This connection must stay open through RateQIData, because that method and the
                // benchmark methods it calls use the conn field directly.
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                // insert any new discharge hospital stub records
                string sql = @"WITH hCTE 
                        AS
                        ( SELECT distinct Strat_ID FROM web_data INNER JOIN web_measures ON MeasureCode = Code
                            WHERE MeasureType IN ('QIprovider','QIvolume','QIcomposite')
                                AND (NOT (Strat_ID  IN('US','AVG')))
                        )
                    INSERT INTO discharge_hospital (hospid) 
                        SELECT Strat_ID FROM hCTE  
                        WHERE Strat_ID <> ''
                            AND NOT EXISTS (SELECT * from discharge_hospital dh2 WHERE dh2.hospid = hCTE.Strat_ID)
                ";
                // Adds a discharge_hospital row for each distinct non-empty stratum of provider,
                // volume or composite data that is not US, AVG or already present. Repeating this
                // step adds nothing for strata already inserted.
                SqlCommand cmd = new SqlCommand(sql, conn);
                int rTv = cmd.ExecuteNonQuery();
                global.Logger.Log("Inserted " + rTv + " new discharge hospitals.");

                // mark what measures are imported, note this does not mean all selected and selected not always imported
                sql =
                    @"   WITH WhatsImported AS
					( SELECT distinct [MeasureCode]
                        FROM web_data 
                            JOIN web_measures ON [MeasureCode] = [Code])
                    UPDATE web_measures
						SET   [Imported] = 'Y'
                        FROM   web_measures INNER JOIN WhatsImported ON  [MeasureCode] = [Code]";
                // Marks every measure that has at least one web_data row. Measures with no rows
                // keep whatever Imported value they already had.
                cmd = new SqlCommand(sql, conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                rTv = cmd.ExecuteNonQuery();
                global.Logger.Log("Marked " + rTv + " Measures.");

                // topic selections reset when loading
                cmd.CommandText = @"  UPDATE web_topic_measures 
						 SET [Selected] = 'Y'
						 FROM [web_topic_measures]  JOIN [web_measures] 
						 ON [M_Code] = [Code]
							AND [Imported] = 'Y' ";
                // Only sets Selected to 'Y' for imported measures; other topic rows keep their
                // current value.
                rTv = cmd.ExecuteNonQuery();

                // Area data gets no benchmarks or ratings; only sessions that loaded a provider or
                // composite file reach RateQIData.
                if (LoadedProvider || LoadedComposite)
                {
                    RateQIData();
                }

                /// Optional STEP 3: GUESS at THE STATE FIPS FROM Areas with most Num
                // .. yes, it is a guess, and...
                // .. shouldn't it be optional since user perhaps does not want state to be somewhat arbitrarily selected?
                if (LoadedArea && global.options.RegionStateFips.Length < 4)
                {
                    // Groups area rows by stratum and takes the one with the largest summed
                    // Observed_Numerator.
                    cmd.CommandText = @"SELECT TOP 1 [Strat_ID] 
                        FROM [web_data] 
                        JOIN [web_measures] 
                        ON [MeasureCode] = [Code]
                            AND [MeasureType] = 'QIarea'
                            AND [Strat_ID] <> 'AVG'
                        GROUP BY [Strat_ID] 
                        ORDER BY SUM(Observed_Numerator) DESC";


                    // ExecuteScalar returns null when no area rows match, and the length check
                    // below then skips the update.
                    string fips = (string)cmd.ExecuteScalar();
                    if (fips != null && fips.Length > 2)
                    {
                        // Keeps the first two characters wrapped in single quotes; for example
                        // "06037" becomes "'06'". That result is four characters long, so the
                        // Length < 4 test above is false on later runs.
                        global.options.RegionStateFips = "'" + fips.Substring(0, 2) + "'";
                        global.options.SaveRegionOptions();
                    }
                }
            }
            catch (Exception e)
            {
                global.Logger.ShowError(e);
                this.Log("\n\nERROR: Cannot process loaded data, view the session log.\n");
                // After a failure, all three load counts are zeroed, whatever was actually loaded.
                // The save call below then records those zeros.
                global.options.LoadedQIArea = 0;
                global.options.LoadedQIProvider = 0;
                global.options.LoadedQIComposite = 0;
            }
            finally
            {
                try
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
                catch
                {
                }
            }
            global.options.SaveQILoadToDatabase();
        }

        #region "Windows Form Designer generated code "

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true; otherwise the method
            // just calls base.Dispose.
            if (disposing)
            {
                if (!(components == null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The banner is shrunk to 1x1, the file dialog accepts only .csv files,
        /// and the status log window sits below the input group box.
        /// </summary>
        private void InitializeComponent()
        {
            this.DialogFile = new System.Windows.Forms.OpenFileDialog();
            this.ChangeDatabaseGB = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnClearData = new System.Windows.Forms.Button();
            this.BrowseFilenameBtn = new System.Windows.Forms.Button();
            this.Filename = new System.Windows.Forms.TextBox();
            this.btnLoadData = new System.Windows.Forms.Button();
            this.DatabaseInstructions = new System.Windows.Forms.Label();
            this.ServerLabel = new System.Windows.Forms.Label();
            this.LogWindow = new System.Windows.Forms.RichTextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.ChangeDatabaseGB.SuspendLayout();
            this.SuspendLayout();
            //
            //WorkArea
            //
            this.WorkArea.Controls.Add(this.lblStatus);
            this.WorkArea.Controls.Add(this.LogWindow);
            this.WorkArea.Controls.Add(this.ChangeDatabaseGB);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Location = new System.Drawing.Point(1, 1);
            this.WorkArea.Size = new System.Drawing.Size(864, 620);
            //
            //Buttons
            //
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            this.Buttons.TabIndex = 10;
            //
            //Banner
            //
            this.Banner.Size = new System.Drawing.Size(1, 1);
            //
            //DialogFile
            //
            this.DialogFile.Filter = "Quality Indicator Measures (*.csv) |*.csv";
            //
            //ChangeDatabaseGB
            //
            this.ChangeDatabaseGB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ChangeDatabaseGB.Controls.Add(this.label2);
            this.ChangeDatabaseGB.Controls.Add(this.btnClearData);
            this.ChangeDatabaseGB.Controls.Add(this.BrowseFilenameBtn);
            this.ChangeDatabaseGB.Controls.Add(this.Filename);
            this.ChangeDatabaseGB.Controls.Add(this.btnLoadData);
            this.ChangeDatabaseGB.Controls.Add(this.DatabaseInstructions);
            this.ChangeDatabaseGB.Controls.Add(this.ServerLabel);
            this.ChangeDatabaseGB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ChangeDatabaseGB.Location = new System.Drawing.Point(11, 15);
            this.ChangeDatabaseGB.Name = "ChangeDatabaseGB";
            this.ChangeDatabaseGB.Size = new System.Drawing.Size(841, 234);
            this.ChangeDatabaseGB.TabIndex = 4;
            this.ChangeDatabaseGB.TabStop = false;
            this.ChangeDatabaseGB.Text = "Load the QUALANIX QI Provider, Area and Composite Measures";
            //
            //label2
            //
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(192, 187);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(584, 17);
            this.label2.TabIndex = 26;
            this.label2.Text = "This will clear all forms of loaded measure data, CMS and QUALANIX QI, but not discha" +
                "rge data.";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //btnClearData
            //
            this.btnClearData.AutoSize = true;
            this.btnClearData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearData.Location = new System.Drawing.Point(21, 182);
            this.btnClearData.Name = "btnClearData";
            this.btnClearData.Size = new System.Drawing.Size(158, 25);
            this.btnClearData.TabIndex = 24;
            this.btnClearData.Text = "Clear Existing Data";
            this.btnClearData.UseVisualStyleBackColor = true;
            this.btnClearData.Click += new System.EventHandler(this.btnClearData_Click);
            //
            //BrowseFilenameBtn
            //
            this.BrowseFilenameBtn.Location = new System.Drawing.Point(716, 87);
            this.BrowseFilenameBtn.Name = "BrowseFilenameBtn";
            this.BrowseFilenameBtn.Size = new System.Drawing.Size(81, 24);
            this.BrowseFilenameBtn.TabIndex = 20;
            this.BrowseFilenameBtn.Text = "Browse...";
            this.BrowseFilenameBtn.Click += new System.EventHandler(this.BrowseFilenameBtn_Click);
            //
            //Filename
            //
            this.Filename.CausesValidation = false;
            this.Filename.Location = new System.Drawing.Point(106, 86);
            this.Filename.Name = "Filename";
            this.Filename.Size = new System.Drawing.Size(604, 22);
            this.Filename.TabIndex = 19;
            //
            //btnLoadData
            //
            this.btnLoadData.AutoSize = true;
            this.btnLoadData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLoadData.Location = new System.Drawing.Point(327, 125);
            this.btnLoadData.Name = "btnLoadData";
            this.btnLoadData.Size = new System.Drawing.Size(150, 25);
            this.btnLoadData.TabIndex = 16;
            this.btnLoadData.Text = "Load Data";
            this.btnLoadData.UseVisualStyleBackColor = true;
            this.btnLoadData.Click += new System.EventHandler(this.btnLoadData_Click);
            //
            //DatabaseInstructions
            //
            this.DatabaseInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DatabaseInstructions.Location = new System.Drawing.Point(18, 27);
            this.DatabaseInstructions.Name = "DatabaseInstructions";
            this.DatabaseInstructions.Size = new System.Drawing.Size(774, 56);
            this.DatabaseInstructions.TabIndex = 8;
            this.DatabaseInstructions.Text = "You may load several individual CSV files one after the other, then Click Done wh" +
                "en  you are finished.";
            //
            //ServerLabel
            //
            this.ServerLabel.AutoSize = true;
            this.ServerLabel.BackColor = System.Drawing.Color.Transparent;
            this.ServerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ServerLabel.Location = new System.Drawing.Point(16, 89);
            this.ServerLabel.Name = "ServerLabel";
            this.ServerLabel.Size = new System.Drawing.Size(84, 15);
            this.ServerLabel.TabIndex = 3;
            this.ServerLabel.Text = "CSV File (.csv)";
            this.ServerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //LogWindow
            //
            this.LogWindow.Location = new System.Drawing.Point(18, 288);
            this.LogWindow.Name = "LogWindow";
            this.LogWindow.ReadOnly = true;
            this.LogWindow.Size = new System.Drawing.Size(834, 310);
            this.LogWindow.TabIndex = 9;
            this.LogWindow.Text = "";
            //
            //lblStatus
            //
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(15, 267);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(326, 18);
            this.lblStatus.TabIndex = 62;
            this.lblStatus.Text = "Status Messages:";
            //
            //QUALANIXMeasureLoader
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "QUALANIXMeasureLoader";
            this.Text = "Import QUALANIX QI data ";
            //
            this.WorkArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ChangeDatabaseGB.ResumeLayout(false);
            this.ChangeDatabaseGB.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region FILE LOADERS
        /// <summary>
        /// Load_QI_Files runs synchronously on the UI thread, so both buttons are disabled for its
        /// duration and re-enabled afterwards. Because the load method catches its own errors, the
        /// re-enable lines always run. The user can load several files in turn before pressing
        /// Done.
        /// </summary>
        private void btnLoadData_Click(System.Object sender, System.EventArgs e)
        {
            this.btnLoadData.Enabled = false;
            this.BrowseFilenameBtn.Enabled = false;
            Load_QI_Files();
            this.btnLoadData.Enabled = true;
            this.BrowseFilenameBtn.Enabled = true;

            Console.Beep(500, 150);
        }

        /// <summary>
        /// Reads the file named in the text box line by line. It first scans for a recognised
        /// header, then turns each later line into one parameterised INSERT into web_data. Each row
        /// is inserted separately without an explicit transaction, so rows written before a failure
        /// remain in the table. At the end it stores the row count in the option that matches the
        /// file kind.
        /// </summary>
        private void Load_QI_Files()
        {
            StreamReader sr = null;

            string theFileName = Filename.Text;
            string safeName = Path.GetFileName(theFileName);
            int lineCount = 0;
            int rowsLoaded = 0;
            bool loadingComposite = false;
            bool loadingProvider = false;
            bool loadingArea = false;
            // Set only when a provider or area line has exactly 16 fields; in that case the row's
            // cost comes from the last field.
            bool addedWebCosts = false; //only abys have web costs in "VolumePlus"

            // A blank or whitespace-only name stops the load before any connection is opened; the
            // double beep marks this case.
            if (theFileName.Trim().Length == 0)
            {
                Log("\nEmpty File Name! \n ");
                Console.Beep(500, 150);
                Console.Beep(500, 150);
                return;
            }

            try
            {
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                string sql = @"INSERT INTO web_data 
                (MeasureCode, strat_ID, provider_ID,
	                    observed_numerator, observed_denominator, observed_rate, observed_ci_high, observed_ci_low,
	                    risk_adjusted_rate, risk_adj_ci_low, risk_adj_ci_high, expected_rate, 
	                    standard_err, threshold, Total_Cost)
                VALUES (@MeasureCode, @strat_ID, @provider_ID, 
	                    @observed_numerator, @observed_denominator, @observed_rate, @observed_ci_high, @observed_ci_low, 
	                    @risk_adjusted_rate, @risk_adj_ci_low, @risk_adj_ci_high, @expected_rate, @standard_err, 
	                    @threshold, @cost) ";


                // One command is built once and reused for every row; only the parameter values
                // change from line to line. Parameter 15 feeds the Total_Cost column.
                SqlCommand ins_cmd = new SqlCommand(sql, conn);
                ins_cmd.CommandTimeout = global.options.QueryShortTimeout;
                SqlParameter param1 = new SqlParameter("@MeasureCode", SqlDbType.VarChar, 30);
                SqlParameter param2 = new SqlParameter("@strat_ID", SqlDbType.VarChar, 12);
                SqlParameter param3 = new SqlParameter("@provider_ID", SqlDbType.VarChar, 12);
                SqlParameter param4 = new SqlParameter("@observed_numerator", SqlDbType.Int);
                SqlParameter param5 = new SqlParameter("@observed_denominator", SqlDbType.Int);
                SqlParameter param6 = new SqlParameter("@observed_rate", SqlDbType.Real);
                SqlParameter param7 = new SqlParameter("@observed_ci_high", SqlDbType.Real);
                SqlParameter param8 = new SqlParameter("@observed_ci_low", SqlDbType.Real);
                SqlParameter param9 = new SqlParameter("@risk_adjusted_rate", SqlDbType.Real);
                SqlParameter param10 = new SqlParameter("@risk_adj_ci_low", SqlDbType.Real);
                SqlParameter param11 = new SqlParameter("@risk_adj_ci_high", SqlDbType.Real);
                SqlParameter param12 = new SqlParameter("@expected_rate", SqlDbType.Real);
                SqlParameter param13 = new SqlParameter("@standard_err", SqlDbType.Real);
                SqlParameter param14 = new SqlParameter("@threshold", SqlDbType.Int);
                SqlParameter param15 = new SqlParameter("@cost", SqlDbType.Float);

                ins_cmd.Parameters.Add(param1);
                ins_cmd.Parameters.Add(param2);
                ins_cmd.Parameters.Add(param3);
                ins_cmd.Parameters.Add(param4);
                ins_cmd.Parameters.Add(param5);
                ins_cmd.Parameters.Add(param6);
                ins_cmd.Parameters.Add(param7);
                ins_cmd.Parameters.Add(param8);
                ins_cmd.Parameters.Add(param9);
                ins_cmd.Parameters.Add(param10);
                ins_cmd.Parameters.Add(param11);
                ins_cmd.Parameters.Add(param12);
                ins_cmd.Parameters.Add(param13);
                ins_cmd.Parameters.Add(param14);
                ins_cmd.Parameters.Add(param15);

                Log("Loading QUALANIX QI Data file: " + safeName + "...\n");

                // This command is not executed anywhere below.
                SqlCommand cmd = new SqlCommand("", conn);

                bool identifyingFile = true;
                // The path is used exactly as typed, so a missing file throws and is handled by
                // the catch block.
                sr = new StreamReader(theFileName);
                string readIn;
                // Lines are split on bare commas, so a quoted field that contains a comma shifts
                // every later index.
                while ((readIn = sr.ReadLine()) != null)
                {
                    ++lineCount;

                    #region IDENTIFY THE CSV FILE HEADER
                    // Lines before the header are skipped. The header line is compared in upper
                    // case against three prefixes, and the first match fixes the file kind; the
                    // header line itself is also skipped by the continue.
                    if (identifyingFile)
                    {
                        if (readIn.ToUpper().StartsWith("COMPOSITE_NAME,"))
                        {
                            loadingComposite = true;
                            LoadedComposite = true;
                            identifyingFile = false;
                        }
                        else if (readIn.ToUpper().StartsWith("MODULE,INDICATOR NUMBER,HOSPITAL"))
                        {
                            loadingProvider = true;
                            LoadedProvider = true;
                            identifyingFile = false;
                        }
                        else if (readIn.ToUpper().StartsWith("MODULE,INDICATOR NUMBER,COUNTY"))
                        {
                            loadingArea = true;
                            LoadedArea = true;
                            identifyingFile = false;
                        }
                        else
                        {
                            if (lineCount > 100 || sr.Peek() < 0)
                            {
                                this.LogBold("Cannot recognize CSV file!");
                                break;
                            }
                        }

                        continue;
                    }
                    #endregion

                    // read line
                    string[] codes = readIn.Split(',');

                    #region ASSIGN DATA TO PARAMETERS
                    // First field of the line, without any whitespace
                    string measCode = codes[0].Trim().Replace(" ", "");

                    // Ignore any lines with a blank first field
                    if (measCode.Length != 0)
                    {
                        // Composite lines use the first field as the measure code directly and the
                        // second field as the stratum. Rows with a blank stratum or the exact,
                        // case-sensitive value "TOTAL" are skipped, so only per-hospital composite
                        // rows are stored; InsertCompositeBenchmarks later builds the AVG row from
                        // them.
                        if (loadingComposite)
                        {
                            if (!KnownMeasures.ContainsValue(measCode))
                            {
                                continue;
                            }

                            var tmpStrat = codes[1].Trim();
                            if (tmpStrat.Length == 0 || tmpStrat.Equals("TOTAL"))
                            {
                                continue;
                            }

                            // The composite rate fields are passed as raw strings into Real
                            // parameters and converted when the command runs. Unlike the provider
                            // and area branch, a value that does not convert here aborts the whole
                            // file through the outer catch.
                            param1.Value = measCode; /// varchar(30)
                            param2.Value = tmpStrat; /// varchar(12)
                            param3.Value = DBNull.Value;
                            param4.Value = DBNull.Value; // no value in qualanix10 or qualanix20
                            param5.Value = DBNull.Value; // no value in qualanix10 or qualanix20
                            param6.Value = codes[5]; // observed_rate
                            param7.Value = DBNull.Value; // observed_ci_high
                            param8.Value = DBNull.Value; // observed_ci_low
                            param9.Value = codes[2]; // risk_adjusted_rate
                            param10.Value = codes[6]; // risk_adj_ci_low
                            param11.Value = codes[7]; // risk_adj_ci_high
                            param12.Value = codes[3]; // expected_rate = expected_rate
                            param13.Value = codes[4]; // standard_err;
                            param14.Value = DBNull.Value;
                            // Composite rows always store a cost of 0.
                            param15.Value = 0;
                        }
                        else
                        {
                            // all modules (except QI's) have this concatenation as it's first position
                            var measure_id = codes[0] + (codes[1].StartsWith("0") ? codes[1].Substring(1) : codes[1]);

                            // ignore any unknown measures in the file read in
                            if (!KnownMeasures.ContainsValue(measure_id))
                            {
                                continue;
                            }

                            // Third field of the line, trim any whitespace
                            var tmpStrat = codes[2].Trim();

                            // Ignore any lines with a blank stratum
                            if (tmpStrat.Length == 0)
                            {
                                continue;
                            }

                            // catch any observed_rates of just "Total" and re-define as "AVG", QUALANIX uses both
                            if (tmpStrat.Equals("TOTAL"))
                            {
                                tmpStrat = "AVG";
                            }

                            param1.Value = measure_id;
                            param2.Value = tmpStrat;
                            param3.Value = DBNull.Value;

                            // count numerator and demoninator are not as reliable as rates/old donabedian format
                            // params = null if convert fails
                            try
                            {
                                param4.Value = Convert.ToInt32(codes[3]); // numerator

                            }
                            catch
                            {
                                param4.Value = DBNull.Value;
                            }
                            try
                            {
                                param5.Value = Convert.ToInt32(codes[4]); // denominator
                            }
                            catch
                            {
                                param5.Value = DBNull.Value;
                            }
                            try
                            {
                                param6.Value = Convert.ToDouble(codes[5]);  // observed rate, might return null because not all modules have it
                            }
                            catch
                            {
                                param6.Value = DBNull.Value;
                            }
                            try
                            {
                                param8.Value = Convert.ToDouble(codes[6]); // observed rate low ci
                            }
                            catch
                            {
                                param8.Value = DBNull.Value;
                            }
                            try
                            {
                                param7.Value = Convert.ToDouble(codes[7]); // observed rate high ci
                            }
                            catch
                            {
                                param7.Value = DBNull.Value;
                            }

                            try
                            {
                                param9.Value = Convert.ToDouble(codes[11]); // risk adjusted rate
                            }
                            catch
                            {
                                param9.Value = DBNull.Value;
                            }
                            try
                            {
                                param10.Value = Convert.ToDouble(codes[12]); //risk adj rate low ci
                            }
                            catch
                            {
                                param10.Value = DBNull.Value;
                            }
                            try
                            {
                                param11.Value = Convert.ToDouble(codes[13]); //risk adj rate high ci
                            }
                            catch
                            {
                                param11.Value = DBNull.Value;
                            }

                            try
                            {
                                param12.Value = Convert.ToDouble(codes[8]); // expected rate
                            }
                            catch
                            {
                                param12.Value = DBNull.Value;
                            }
                            param13.Value = DBNull.Value; // std_error
                            param14.Value = DBNull.Value; //threshold
                            // Only a line with exactly 16 fields carries a cost, read from field
                            // 15; a line of any other length stores 0. Setting addedWebCosts makes
                            // the finally block turn on the WebAreaCosts option.
                            var arraySize = codes.GetLength(0);
                            if (arraySize == 16) // VP files have cost
                            {
                                addedWebCosts = true;
                                try
                                {
                                    param15.Value = Convert.ToDouble(codes[15]); //cost
                                }
                                catch
                                {
                                    param15.Value = 0;
                                }
                            }
                            else
                            {
                                param15.Value = 0;
                            }
                        }

                        // A row counts as loaded only after its insert succeeds. A failing insert,
                        // such as one that violates a table constraint, ends the whole file
                        // through the outer catch.
                        ins_cmd.ExecuteNonQuery();
                        rowsLoaded++;
                    }
                    #endregion // ASSIGN DATA TO PARAMETERS
                }
            }
            catch (Exception e)
            {
                // The reported count is forced to 0 even though rows inserted before the failure
                // stay in web_data.
                global.Logger.ShowError(e);
                Log("Cannot load this file, it may have already been loaded.\n");
                rowsLoaded = 0;
            }
            finally
            {
                //update options, ...
                if (loadingProvider)
                {
                    global.options.LoadedQIProvider = rowsLoaded;
                }

                if (loadingComposite)
                {
                    global.options.LoadedQIComposite = rowsLoaded;
                }

                if (loadingArea)
                {
                    global.options.LoadedQIArea = rowsLoaded;
                }

                if (addedWebCosts)
                {
                    global.options.WebAreaCosts = true;
                }

                //..., close files, feedback...
                if (sr != null)
                {
                    sr.Close();
                }
                Log(rowsLoaded + " rows of QUALANIX QI Data Loaded from: [" + safeName + "] ...\n");
                if (rowsLoaded == 0)
                {
                    Log("The input file may have invalid formatting, check the Indicator Number and other values.\n");
                }

                // ..., and close conn
                try
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
                catch
                {
                }
            }
        }
        #endregion
        #region RATE QI DATA
        /// <summary>
        /// Refreshes the benchmark values in web_measures first, then rates each provider and
        /// composite row against them. If either benchmark step fails, rating is skipped entirely.
        /// A SqlException during rating is logged and shown, but CompleteScreen carries on with its
        /// remaining steps regardless.
        /// </summary>
        void RateQIData()
        {
            if (LoadedProvider)
            {
                if (!this.InsertProviderBenchmarks())
                {
                    return;
                }
            }

            if (LoadedComposite)
            {
                if (!this.InsertCompositeBenchmarks())
                {
                    return;
                }
            }

            SqlCommand cmd = null;
            // First copies both benchmarks onto every provider and composite row and gives every
            // row rating '2', including the AVG and US benchmark rows. The later updates then
            // raise or lower that default only for real strata.
            string sql =
            @" UPDATE web_data 
                SET    Peer_Benchmark_Rate = wm.Peer_Benchmark, 
                        Nat_Benchmark_Rate = Nat_Benchmark, 
                        Peer_Rating = '2', Nat_Rating = '2' 
                FROM   web_data AS wd INNER JOIN
                        web_measures AS wm ON wd.MeasureCode = wm.Code AND MeasureType IN ('QIprovider','QIcomposite') ";

            try
            {
                cmd = new SqlCommand(sql, conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                cmd.ExecuteNonQuery();

                // Higher is better
                cmd.CommandText =
                @" UPDATE web_data 
                        SET    Peer_Rating = '1' 
				FROM   web_data AS wd INNER JOIN 
				web_measures AS wm 
				ON     wd.MeasureCode = wm.code AND MeasureType IN ('QIprovider','QIcomposite')
				WHERE (wd.Strat_ID NOT IN ('US', 'AVG')) AND (wm.betterhighlow = 'H') AND (wd.Risk_Adj_CI_Low > wd.Peer_Benchmark_Rate)";
                int ratedRows = cmd.ExecuteNonQuery();

                // Lower is Better
                cmd.CommandText =
                @" UPDATE web_data 
                                SET    Peer_Rating = '1' 
				FROM   web_data AS wd INNER JOIN 
				web_measures AS wm
				ON     wd.MeasureCode = wm.code AND MeasureType IN ('QIprovider','QIcomposite') 
				WHERE  (wd.Strat_ID NOT IN ('US', 'AVG')) 
                AND wm.BetterHighLow = 'L' AND (wd.risk_adj_ci_high < (wd.Peer_Benchmark_Rate)) ";
                ratedRows += cmd.ExecuteNonQuery();

                global.Logger.Log("\t" + ratedRows + " rated better than average");

                // Rating '3' (worse) mirrors the rule above: for a higher-is-better measure the
                // CI's high bound falls below the benchmark, and for a lower-is-better measure its
                // low bound rises above it. ratedRows is reset here, so the log line reports only
                // the worse count.
                cmd.CommandText =
                @" UPDATE web_data 
                                SET    Peer_Rating = '3' 
				FROM   web_data AS wd INNER JOIN 
				web_measures AS wm
				ON     wd.MeasureCode = wm.code AND MeasureType IN ('QIprovider','QIcomposite') 
				WHERE  (wd.Strat_ID NOT IN ('US', 'AVG')) 
                AND wm.BetterHighLow = 'H' AND (wd.risk_adj_ci_high < (wd.Peer_Benchmark_Rate)) ";
                ratedRows = cmd.ExecuteNonQuery();

                cmd.CommandText =
                @" UPDATE web_data 
                                SET    Peer_Rating = '3' 
				FROM   web_data AS wd INNER JOIN 
				web_measures AS wm
				ON     wd.MeasureCode = wm.code AND MeasureType IN ('QIprovider','QIcomposite')
				WHERE  (wd.Strat_ID NOT IN ('US', 'AVG')) 
                AND wm.BetterHighLow = 'L' AND (wd.risk_adj_ci_low > (wd.Peer_Benchmark_Rate)) ";
                ratedRows += cmd.ExecuteNonQuery();

                global.Logger.Log("\t" + ratedRows + " rated worse than average");

                // The national ratings repeat the same four rules against Nat_Benchmark_Rate
                // instead of the peer benchmark.
                cmd.CommandText =
                @" UPDATE web_data 
                SET    Nat_Rating = '1' 
				FROM   web_data AS wd INNER JOIN 
				web_measures AS wm
				ON     wd.MeasureCode = wm.code AND MeasureType IN ('QIprovider','QIcomposite')
				WHERE  (wd.Strat_ID NOT IN ('US', 'AVG')) AND (wm.betterhighlow = 'H') AND (wd.Risk_Adj_CI_Low > wd.Nat_Benchmark_Rate)";
                ratedRows = cmd.ExecuteNonQuery();

                // Lower is Better
                cmd.CommandText =
                @" UPDATE web_data 
                            SET    Nat_Rating = '1' 
				FROM   web_data AS wd INNER JOIN 
				web_measures AS wm
				ON     wd.MeasureCode = wm.code AND MeasureType IN ('QIprovider','QIcomposite') 
				WHERE  (wd.Strat_ID NOT IN ('US', 'AVG')) AND wm.BetterHighLow = 'L' AND (wd.risk_adj_ci_high < (wd.Nat_Benchmark_Rate)) ";
                ratedRows += cmd.ExecuteNonQuery();

                global.Logger.Log("\t" + ratedRows + " rated better than average");

                cmd.CommandText =
                @" UPDATE web_data 
                            SET    Nat_Rating = '3' 
				FROM   web_data AS wd INNER JOIN 
				web_measures AS wm
				ON     wd.MeasureCode = wm.code AND MeasureType IN ('QIprovider','QIcomposite') 
				WHERE  (wd.Strat_ID NOT IN ('US', 'AVG')) 
                AND wm.BetterHighLow = 'H' AND (wd.risk_adj_ci_high < (wd.Nat_Benchmark_Rate)) ";
                ratedRows = cmd.ExecuteNonQuery();

                cmd.CommandText =
                @" UPDATE web_data 
                            SET    Nat_Rating = '3' 
				FROM   web_data AS wd INNER JOIN 
				web_measures AS wm
				ON     wd.MeasureCode = wm.code AND MeasureType IN ('QIprovider','QIcomposite')
				WHERE  (wd.Strat_ID NOT IN ('US', 'AVG')) 
                AND wm.BetterHighLow = 'L' AND (wd.risk_adj_ci_low > (wd.Nat_Benchmark_Rate)) ";
                ratedRows += cmd.ExecuteNonQuery();

                global.Logger.Log("\t" + ratedRows + " rated worse than average");

            }
            catch (SqlException e)
            {
                Log("RateQIData failed: " + e.Message);
                global.Logger.ShowQuery("RateQIData query failed: ", cmd == null ? "none" : cmd.CommandText);
                global.Logger.ShowError(e.Message);
                return;
            }
        }
        #endregion
        #region INSERT BENCHMARKS
        /// <summary>
        /// Sets each provider and volume measure's peer benchmark to the risk-adjusted rate of its
        /// AVG row, then replaces the US rows with one row per provider measure holding its
        /// national benchmark. It returns true without doing anything when the recorded provider
        /// load count is 0, so the caller goes on to rating. It returns false after a SqlException,
        /// which stops RateQIData.
        /// </summary>
        bool InsertProviderBenchmarks()
        {
            if (global.options.LoadedQIProvider == 0)
            {
                return true;
            }

            SqlCommand cmd = null;
            try
            {
                //NOTE: WE POTENTIALLY OVERWRITE PEER BENCHMARK SET INDEPENDENTLY BY USER!
                string sql =
                @" UPDATE web_measures 
                        SET Peer_Benchmark = wd.Risk_Adjusted_Rate 
                FROM         web_measures AS wm 
                INNER JOIN web_data AS wd ON wd.MeasureCode = wm.Code 
                WHERE     (MeasureType IN ('QIprovider','QIvolume') and wd.Strat_ID = 'AVG') ";

                // A measure with no AVG row in web_data keeps its existing Peer_Benchmark, because
                // the join finds nothing to update.
                cmd = new SqlCommand(sql, conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                int rTv = cmd.ExecuteNonQuery();
                global.Logger.Log("Updated " + rTv + " Provider Peer Benchmarks.");


                //Le sigh ... we don't know the source stratum for nationals! US designated manually???
                cmd.CommandText = "DELETE FROM web_data WHERE Strat_ID = 'US' AND MeasureCode IN (SELECT Code FROM web_measures WHERE MeasureType = 'QIprovider')";
                // The delete must run before the insert; without it, every Done would add another
                // US row for each measure.
                cmd.ExecuteNonQuery();   // those of an earlier Done: one national row per measure
                cmd.CommandText =
                @"INSERT into web_data (MeasureCode,Strat_ID,Risk_Adjusted_Rate,Observed_Rate,Nat_Rating,Peer_Rating, 
				  observed_numerator,observed_denominator,observed_ci_high,observed_ci_low) 
                SELECT Code, 'US' as Strat_ID, Nat_Benchmark as Risk_Adjusted_Rate, Nat_Benchmark as Observed_Rate, 
						'n/a' as Nat_Rating, 'n/a' as Peer_Rating,  
				 -1 as observed_numerator, -1 as observed_denominator, -1 as observed_ci_high, -1 as observed_ci_low
					FROM  web_measures WHERE MeasureType IN ('QIprovider') ";

                // The US rows take Nat_Benchmark as both rates and -1 in the count and CI columns,
                // with 'n/a' ratings.
                rTv = cmd.ExecuteNonQuery();
                global.Logger.Log("Inserted " + rTv + " Provider National Benchmarks.");
            }
            catch (SqlException e)
            {
                Log("InsertProviderBenchmarks failed: " + e.Message);
                global.Logger.ShowQuery("InsertProviderBenchmarks query failed: ", cmd == null ? "none" : cmd.CommandText);
                Console.Beep(500, 150);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the composite benchmark rows from the per-hospital composite data, then writes
        /// them back to web_measures. It skips the work, returning true, when the recorded
        /// composite load count is 0. It returns false after a SqlException, which stops
        /// RateQIData.
        /// </summary>
        bool InsertCompositeBenchmarks()
        {
            if (global.options.LoadedQIComposite == 0)
            {
                return true;
            }

            SqlCommand cmd = null;
            try
            {
                // the benchmarks of an earlier Done are made anew from the hospital rows
                cmd = new SqlCommand("DELETE FROM web_data WHERE Strat_ID IN ('AVG', 'US') AND MeasureCode IN (SELECT Code FROM web_measures WHERE MeasureType = 'QIcomposite')", conn);
                cmd.ExecuteNonQuery();
                // The AVG row holds the plain, unweighted mean of the hospital risk-adjusted
                // rates; for example, rows of 0.9, 1.0 and 1.1 give 1.0. AVG ignores NULL rates.
                string sql =
                @"INSERT into web_data (MeasureCode,Strat_ID,risk_adjusted_rate,Nat_Rating,Peer_Rating) 
                SELECT MeasureCode, 'AVG' as Strat_ID, AVG([Risk_Adjusted_Rate]) as Risk_Adjusted_Rate," +
                    "    'n/a' as Nat_Rating, 'n/a' as Peer_Rating" +
                    " FROM  web_data AS wd INNER JOIN" +
                    " web_measures AS wm ON wd.MeasureCode = wm.code" +
                    " WHERE MeasureType = 'QIcomposite' GROUP BY wd.MeasureCode";

                cmd = new SqlCommand(sql, conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                int rTv = cmd.ExecuteNonQuery();
                global.Logger.Log("Inserted " + rTv + " Composite Peer Benchmarks.");

                // Every composite measure gets a US row whose rate is fixed at 1.0, regardless of
                // whether it has data.
                cmd.CommandText =
                "INSERT into web_data (MeasureCode,Strat_ID,risk_adjusted_rate,Nat_Rating,Peer_Rating)" +
                " SELECT Code, 'US' as Strat_ID, 1.0 as Risk_Adjusted_Rate, 'n/a' as Nat_Rating, 'n/a' as Peer_Rating" +
                " FROM  web_measures WHERE MeasureType = 'QIcomposite' ";
                rTv = cmd.ExecuteNonQuery();
                global.Logger.Log("Inserted " + rTv + " Composite Natioanl Benchmarks.");


                //NOTE: WE POTENTIALLY OVERWRITE PEER AND NAT. BENCHMARKS SET INDEPENDENTLY BY USER!
                cmd.CommandText =
                @" UPDATE web_measures 
                        SET Peer_Benchmark = wd.Risk_Adjusted_Rate, Nat_Benchmark = 1.0 
                        FROM         web_measures AS wm 
                        INNER JOIN    web_data AS wd ON wd.MeasureCode = wm.Code 
                        WHERE     (MeasureType = 'QIcomposite' 
                                    and wd.Strat_ID = 'AVG') ";
                rTv = cmd.ExecuteNonQuery();

            }
            catch (SqlException e)
            {
                Log("InsertCompositeBenchmarks failed: " + e.Message);
                global.Logger.ShowQuery("InsertCompositeBenchmarks query failed: ", cmd == null ? "none" : cmd.CommandText);
                Console.Beep(500, 150);
                return false;
            }
            return true;
        }
        #endregion

        #region INPUT CONTROLS
        /// <summary>
        /// Seeds the dialog with the current text, as a file when it exists or as the start folder
        /// when it names a directory. The text box changes only when the user confirms a non-empty
        /// file name.
        /// </summary>
        private void BrowseFilenameBtn_Click(System.Object sender, System.EventArgs e)
        {
            if (File.Exists(Filename.Text))
            {
                DialogFile.FileName = Filename.Text;
            }
            else if (Directory.Exists(Filename.Text))
            {
                DialogFile.InitialDirectory = Filename.Text;
            }
            DialogFile.ValidateNames = true;
            DialogResult result = DialogFile.ShowDialog();
            if ((!(result == System.Windows.Forms.DialogResult.Cancel) && (!DialogFile.FileName.Equals(""))))
            {
                Filename.Text = DialogFile.FileName;
            }
        }
        #endregion

        #region LOGGING
        /// <summary>
        /// Refresh repaints the window immediately, so messages appear while the synchronous load
        /// is still running. A message that is exactly "." is shown on screen but not passed to the
        /// session logger.
        /// </summary>
        public void Log(string msg)
        {
            LogWindow.AppendText(msg);
            LogWindow.ScrollToCaret();
            LogWindow.Refresh();
            if (!msg.Equals("."))
            {
                global.Logger.Log(msg);
            }
        }

        /// <summary>
        /// The selection colour and font are set before appending so that the new text takes them
        /// on; they are restored afterwards so later Log text is unaffected.
        /// </summary>
        public void LogBold(string msg)
        {
            LogWindow.AppendText("\n");
            Color old = LogWindow.SelectionColor;
            Font oldFont = LogWindow.SelectionFont;
            LogWindow.SelectionColor = Color.DarkRed;
            LogWindow.SelectionFont = new Font(oldFont, FontStyle.Bold);
            LogWindow.AppendText(msg + "\n");
            LogWindow.SelectionColor = old;
            LogWindow.SelectionFont = oldFont;
            global.Logger.Log(msg);

            LogWindow.ScrollToCaret();
        }
        #endregion

        /// <summary>
        /// Empties all four measure tables in a single batch. The load records are cleared only
        /// after that batch succeeds. Any failure is reported in the log window and otherwise
        /// ignored.
        /// </summary>
        private void btnClearData_Click(object sender, EventArgs e)
        {
            try
            {
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                // TRUNCATE removes every row of each table, CMS data included. The discharge
                // tables are not touched.
                string sql = "TRUNCATE TABLE Hospitals_CMS; TRUNCATE TABLE Measures_CMS; TRUNCATE TABLE Data_Hospital_Compare; TRUNCATE TABLE web_data;";
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                cmd.ExecuteNonQuery();
                Log("Web-Data table has been cleared.\n");
                global.options.ClearLoadsToDatabase();
            }
            catch
            {
                Log("ERROR: Cannot clear Web-Data table.\n");
            }
            finally
            {
                try
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
                catch
                {
                }
            }
        }
    } // class
} // namespace
