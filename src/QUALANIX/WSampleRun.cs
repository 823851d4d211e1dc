/*
 * Shows one wizard screen for drawing a random validation sample from the loaded discharge data.
 * Setup reads every sampling indicator with a positive probability and builds one row per
 * indicator on IndicatorPanel, with an editable ID prefix, available and expected case counts.
 * Clicking Next runs CompleteScreen, which checks the filename and then calls RunSample once per
 * session. RunSample saves the edited prefixes, refills sample_discharges and sets the shared
 * SampleHasBeenRun flag. SaveSample then writes a summary block and the sampled cases as
 * comma-separated text to the chosen file. Indicators and IndPrefixes hold the rows built in Setup
 * and link each one to its prefix text box for RunSample.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;

/// <summary>
/// this wizard screen will run a validation sampling process on the data
/// </summary>
namespace QUALANIX
{
    /// <summary>
    /// Collects per-indicator sampling settings, selects random discharges in SQL Server and
    /// exports the result before letting the wizard move on.
    /// </summary>
    public class WSampleRun : GWizardScreen
    {
        private Label WindowTitle;
        private Panel IndicatorPanel;
        private Label HeadingExpected;
        private Label HeadingProb;
        private Label HeadingCases;
        private Label HeadingIndicator;
        private Label HeadingPrefix;
        private Label LabelInstructions;
        private CheckBox CreateRTFFile;
        private Button FileBrowseButton;
        private TextBox Filename;
        private Label LabelSampleData;
        private System.ComponentModel.IContainer components;
        private Label DataFileNote;
        /// <summary>
        /// Vertical distance in pixels between the rows that Setup adds to IndicatorPanel.
        /// </summary>
        private int rowspacing = 23;
        /// <summary>
        /// Maps each Indicator built in Setup to the prefix TextBox on its row, so RunSample can
        /// read what the user typed for that indicator.
        /// </summary>
        private Hashtable IndPrefixes = new Hashtable();
        /// <summary>
        /// Indicators in query order (sample type, module, number), which RunSample walks to sample
        /// each one.
        /// </summary>
        private ArrayList Indicators = new ArrayList();


        /// <summary>
        /// Setup runs after InitializeComponent because it places rows at the x positions of the
        /// heading labels and parents them to IndicatorPanel. Next stays disabled until
        /// Filename_TextChanged or the browse button finds a valid name.
        /// </summary>
        public WSampleRun()
        {
            InitializeComponent();
            Buttons.NextBtn.Enabled = false;
            Filename.TextChanged += Filename_TextChanged;
            CreateRTFFile.Checked = true;  // default to saving it.
            helpPage = Help.Run_Sample;
            Setup();
        }

        /// <summary>
        /// Rechecks the path on each keystroke, so Next turns on only while the text passes
        /// ValidFilename.
        /// </summary>
        void Filename_TextChanged(object sender, EventArgs e)
        {
            Buttons.NextBtn.Enabled = ValidFilename();
        }

        /// <summary>
        /// Setup - read in the indicators and run the select for the probability of selection.
        /// </summary>
        public void Setup()
        {
            // Builds one display row per indicator whose sampling_probability is above zero. If
            // the query fails, the error is logged and any rows already built stay on screen.
            SqlConnection conn = null;
            SqlCommand cmd = null;
            string sSQLString = null;
            SqlDataReader dr = null;
            try
            {
                conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
                conn.Open();
                sSQLString =
                     "SELECT sample_id_prefix, sampling_probability, samp.module, samp.indicator_number,  " +
                     "samp.sample_type, ic.total_numerator, ic.total_denominator  " +
                     "FROM sample_indicators samp  " +
                     "JOIN indicators ic ON ic.module = samp.module AND ic.indicator_number = samp.indicator_number  " +
                     "WHERE sampling_probability > 0  " +
                     "ORDER BY samp.sample_type, samp.module, samp.indicator_number ";
                cmd = new SqlCommand(sSQLString, conn);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;
                dr = cmd.ExecuteReader();

                // Rows start 3 pixels down the scrolling panel and move down by rowspacing, so the
                // first three rows sit at y = 3, 26 and 49.
                int yPosition = 3;
                int iNextDefaultSampleIDSet = 0;
                string sDefaultPrefixes = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                while (dr.Read())
                {
                    Label expectedCases = new Label();
                    Label probability = new Label();
                    Label availableCases = new Label();
                    Label indicator = new Label();
                    TextBox prefix = new TextBox();

                    expectedCases.Location = new Point(HeadingExpected.Location.X, yPosition);
                    probability.Location = new Point(HeadingProb.Location.X, yPosition);
                    availableCases.Location = new Point(HeadingCases.Location.X, yPosition);
                    indicator.Location = new Point(HeadingIndicator.Location.X, yPosition);
                    prefix.Location = new Point(HeadingPrefix.Location.X, yPosition);
                    indicator.Size = HeadingIndicator.Size;
                    // The prefix box is 40 pixels narrower than its heading. HeadingPrefix is 77
                    // wide, so the box is 37 wide.
                    prefix.Size = new Size(HeadingPrefix.Size.Width - 40, prefix.Size.Height);

                    expectedCases.Parent = IndicatorPanel;
                    probability.Parent = IndicatorPanel;
                    availableCases.Parent = IndicatorPanel;
                    indicator.Parent = IndicatorPanel;
                    prefix.Parent = IndicatorPanel;

                    string sampleType = (string)dr["sample_type"];
                    // A null numerator or denominator counts as 0, so a missing total gives 0
                    // available cases instead of an exception.
                    int numerator = dr["total_numerator"] == DBNull.Value ? 0 : (int)dr["total_numerator"];
                    int denominator = dr["total_denominator"] == DBNull.Value ? 0 : (int)dr["total_denominator"];
                    // "Flagged Cases" must match exactly. Flagged cases are the numerator, and any
                    // other type takes the unflagged rest. With numerator 30 and denominator 100,
                    // flagged gives 30 and the other type gives 70.
                    int numbersToUse = sampleType == "Flagged Cases" ? numerator : denominator - numerator;
                    // A numerator above the denominator would make the unflagged count negative.
                    // That case is logged with its inputs and shown as 0.
                    if (numbersToUse < 0)
                    {
                        @global.Logger.ShowError("Constant: \"Flagged Cases\", value = \"" + sampleType + "\"");
                        @global.Logger.ShowError("Error, calculated negative avail.  Num: " + numerator + ", den: " + denominator +
                                                ", Set = \"" + sampleType + "\", Avail = " + numbersToUse + 
                                                " is flagged = " + (sampleType == "Flagged Cases"));
                        numbersToUse = 0;
                    }

                    // sampling_probability comes back as a double and is kept as a float
                    // percentage.
                    float probVal = (float)((double)dr["sampling_probability"]);
                    // Expected count is probability percent times available, over 100. For 5 and
                    // 200 that is 5 * 200 / 100 = 10. Convert.ToInt32 rounds fractional results to
                    // the nearest integer.
                    int expectedInSample = Convert.ToInt32(probVal * numbersToUse / 100);

                    // With no stored prefix, the next letter A to Z is used. The counter moves on
                    // only in that case, so rows that have their own prefix do not use up letters.
                    string prefixName = dr["sample_id_prefix"] != DBNull.Value ? (string)dr["sample_id_prefix"] : sDefaultPrefixes[iNextDefaultSampleIDSet++].ToString();
                    // Wraps the letter counter after Z, so the 27th row without a prefix gets A
                    // again.
                    iNextDefaultSampleIDSet %= sDefaultPrefixes.Length;

                    string moduleName = (string)dr["module"];
                    short indicatorNumber = (short)dr["indicator_number"];
                    Indicator ind = new Indicator(indicatorNumber, moduleName, probVal, sampleType, numbersToUse);

                    expectedCases.Text = expectedInSample.ToString();
                    probability.Text = probVal.ToString();
                    availableCases.Text = numbersToUse.ToString();
                    indicator.Text = (string)dr["module"] + dr["indicator_number"].ToString() + " - " + sampleType;
                    prefix.Text = prefixName;

                    // Key and list entry are the same Indicator object, which is how RunSample
                    // finds this row's TextBox again.
                    IndPrefixes[ind] = prefix;
                    Indicators.Add(ind);
                    yPosition += rowspacing;
                }
                dr.Close();
            }
            catch (SqlException e)
            {
                @global.Logger.ShowQuery("", sSQLString);
                @global.Logger.ShowError(e);
            }
            catch (Exception e)
            {
                @global.Logger.ShowError(e);
            }
            finally
            {
                // Closes the connection whether the read finished or threw.
                if (conn != null && conn.State != ConnectionState.Closed)
                    conn.Close();
            }
        }

        /// <summary>
        /// The user clicked to Next button, indicating they want to start the process.
        /// Run the sample, then go on to the next screen.
        /// </summary>
        public override void CompleteScreen()
        {
            // Order matters here: check the filename, run the sample if needed, then save it, and
            // advance only if every step succeeds.
            @global.Logger.iAmAt("SampleConfirm.CompleteScreen()");
            if (!ValidFilename())
            {
                MessageBox.Show("You must enter a valid filename before continuing.");
                return;
            }

            // The sample runs once. If only the save fails, clicking Next again rewrites the file
            // from the rows already in sample_discharges and does not draw a new sample.
            if (!@global.SampleHasBeenRun)
                RunSample();

            // RunSample sets the flag only after every indicator is sampled, so a false flag here
            // means it threw partway and logged the error.
            if (!@global.SampleHasBeenRun)     // Still haven't run it, there must have been an error
            {
                @global.Logger.ShowError("There was an error running the sample.  Cannot go to the next screen.");
                return;
            }

            // A failed save keeps the user on this screen. base.CompleteScreen is not called.
            if (!SaveSample())
                return;

            base.CompleteScreen();
        }

        /// <summary>
        /// Replaces any earlier sample. For each indicator in turn, it stores the prefix from the
        /// screen and inserts a random subset of matching discharges with generated sample IDs.
        /// </summary>
        private void RunSample()
        {
            @global.Logger.LogHeading("Running Sample");
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlCommand cmdTruncate = null;
            string sSQLString = null;
            try
            {
                conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
                conn.Open();

                // All rows from a previous run are deleted. The flag is cleared straight away, so
                // a failure after this point is never taken for a finished run.
                sSQLString = "DELETE sample_discharges";    // Clear out the record of a previous sample run
                cmdTruncate = new SqlCommand(sSQLString, conn);
                cmdTruncate.ExecuteNonQuery();
                @global.SampleHasBeenRun = false;

                // The prefix is written back before sampling because the INSERT below reads
                // sample_id_prefix from sample_indicators, not from the text box.
                sSQLString =
                    "UPDATE sample_indicators SET sample_id_prefix = @prefix WHERE module = @mod AND indicator_number = @ind AND sample_type = @samp";
                cmd = new SqlCommand(sSQLString, conn);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;

                // Parameters are bound by name, so the order they are added in does not have to
                // follow their order in the SQL.
                SqlParameter indParam = new SqlParameter("@ind", SqlDbType.SmallInt);
                SqlParameter modParam = new SqlParameter("@mod", SqlDbType.VarChar, 3);
                SqlParameter sampParam = new SqlParameter("@samp", SqlDbType.VarChar, 20);
                SqlParameter prefixParam = new SqlParameter("@prefix", SqlDbType.VarChar, 10);
                cmd.Parameters.Add(indParam);
                cmd.Parameters.Add(modParam);
                cmd.Parameters.Add(prefixParam);
                cmd.Parameters.Add(sampParam);

                foreach (Indicator ind in Indicators)
                {
                    TextBox prefix = (TextBox)IndPrefixes[ind];
                    // Surrounding spaces are trimmed. An empty box stores an empty prefix, and
                    // sample IDs are then only digits.
                    string prefixString = prefix.Text ?? "";
                    prefixString = prefixString.Trim();

                    modParam.Value = ind.module;
                    sampParam.Value = ind.sampleType;
                    indParam.Value = ind.indicatorNumber;
                    prefixParam.Value = prefixString;
                    cmd.ExecuteNonQuery();

                    // The discharge_main flag column is named from module plus indicator number,
                    // so module "ABC" with indicator 5 reads column ABC5. Any "]" is doubled so
                    // the name stays inside the [ ] quoting.
                    string flagColumn = (ind.module + ind.indicatorNumber).Replace("]", "]]");
                    // The flag value is 1 for "Flagged Cases" and 0 otherwise, the same split
                    // Setup used for counts. NEWID cast to an int gives a random number for each
                    // row. Its absolute value mod 1000000 is compared with probability * 10000, so
                    // a 5 percent probability keeps values under 50000, about 5 in 100 rows. The
                    // sample ID is the prefix plus another random value mod 10000, such as A4821.
                    // The cross join reaches exactly one sample_indicators row through the module,
                    // indicator and type filters.
                    sSQLString =
                        "INSERT INTO sample_discharges (row_number, module, indicator_number, sample_type, sample_id) " +
                            "SELECT dm.row_number, @mod, @ind, @samp,  " +
                            " sample_id_prefix + cast(ABS(CAST(CAST(NEWID() AS VARBINARY) AS INT) + sign(row_number)) % 10000 as varchar(6))  " +
                            "FROM discharge_main dm  " +
                            "CROSS JOIN sample_indicators samp  WHERE dm.[" + flagColumn + "] = " +
                                (ind.sampleType == "Flagged Cases" ? " 1 " : " 0 ") +
                                " AND samp.module = @mod AND samp.indicator_number = @ind" + 
                                " AND samp.sample_type = @samp " +
                                " AND ABS(CAST(CAST(NEWID() AS VARBINARY) AS INT)  + sign(row_number) -1 ) % 1000000 < sampling_probability * 10000 ";

                    @global.Logger.ShowQuery("Sampling query", sSQLString);
                    SqlCommand cmdSample = new SqlCommand(sSQLString, conn);
                    // Uses the long timeout, since this statement scans all of discharge_main.
                    cmdSample.CommandTimeout = @global.options.QueryLongTimeout;
                    cmdSample.Parameters.AddWithValue("@mod", ind.module);
                    cmdSample.Parameters.AddWithValue("@ind", ind.indicatorNumber);
                    cmdSample.Parameters.AddWithValue("@samp", ind.sampleType);
                    // The number of rows inserted is the actual sample size for this indicator and
                    // is logged for each one.
                    int sampled = cmdSample.ExecuteNonQuery();
                    @global.Logger.Log("Selected " + sampled + " for " + ind.module + ind.indicatorNumber + " " + ind.sampleType);
                }
                @global.SampleHasBeenRun = true;
            }
            catch (SqlException e)
            {
                @global.Logger.ShowQuery("Sampling", sSQLString);
                @global.Logger.ShowError(e);
            }
            catch (Exception e)
            {
                @global.Logger.ShowError(e);
            }
            finally
            {
                // Closes the connection after the last indicator or after an error.
                if (conn != null && conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }

        /// <summary>
        /// Returns true only for a name that passes the HasSpecialChar check, has a .txt extension
        /// (lowercase, as compared), is in an existing directory and is not an existing read-only
        /// file. Any exception from parsing the path gives false.
        /// </summary>
        private bool ValidFilename()
        {
            try
            {
                string sFilename = Filename.Text;
                // When HasSpecialChar returns false, the box is emptied as well as rejected.
                if (!@global.options.HasSpecialChar(sFilename))
                {
                    Filename.Text = "";
                    return false;
                }

                FileInfo fi = new FileInfo(sFilename);
                if (fi.Extension != ".txt")
                    return false;
                string dir = fi.DirectoryName;
                if (!Directory.Exists(dir))
                    return false;
                if (fi.Exists && fi.IsReadOnly)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens a save dialog at qi_sample.txt in the working directory. If the user cancels or
        /// picks an empty name, the current text is left unchanged.
        /// </summary>
        private void FileBrowseButton_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.FileName = "qi_sample.txt";
                fileDialog.InitialDirectory = @global.WorkingDirectory;
                fileDialog.Filter = "Text Files (*.txt) | *.txt";
                DialogResult result = fileDialog.ShowDialog();
                if (result == DialogResult.Cancel || fileDialog.FileName.Equals(""))
                    return;

                // Setting Text also fires Filename_TextChanged.
                Filename.Text = fileDialog.FileName;
                Buttons.NextBtn.Enabled = ValidFilename();
            }
            catch (IOException ioe)
            {
                @global.Logger.ShowError(ioe);
            }
            catch (Exception w)
            {
                @global.Logger.ShowError(w);
            }
        }

        /// <summary>
        /// Writes the sample summary and the sampled cases to the text file.
        /// </summary>
        private bool SaveSample()
        {
            // Writes a header, one summary line per sampled indicator, then one line per sampled
            // case. Returns false after logging any error, so CompleteScreen stays on this screen.
            SqlConnection conn = null;
            SqlCommand cmd = null;
            string sSQLString = null;
            SqlDataReader dr = null;
            StreamWriter sw = null;

            try
            {
                @global.Logger.iAmAt("Save Sample");

                // Save the .txt file
                FileInfo fi = new FileInfo(Filename.Text.Trim());
                // The report path is the text path with its extension changed to .rtf. It goes
                // into the shared setting only when the checkbox is ticked.
                string rtfname = fi.FullName.Replace(fi.Extension, ".rtf");
                if (CreateRTFFile.Checked)
                    @global.SampleNeedsToBeSavedTo = rtfname;

                @global.Logger.Log("Sample file name: " + fi.Name + ", extension: " + fi.Extension + ", rtf: " + rtfname);

                // StreamWriter creates the file or overwrites it, so an earlier export at the same
                // path is replaced.
                sw = new StreamWriter(Filename.Text.Trim());
                sw.WriteLine("Quality Indicators Sample Wizard Results");
                sw.WriteLine("Created " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
                sw.WriteLine("Currently loaded file: " + @global.options.LoadedInputFilename);
                sw.WriteLine("Total records " + @global.options.LoadedRows);
                sw.WriteLine();
                sw.WriteLine();

                conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
                conn.Open();

                // Save Summary
                sSQLString =
                    "SELECT  si.module, si.indicator_number, si.sample_type, si.sample_id_prefix, si.sampling_probability, " +
                    " ind.total_numerator, ind.total_denominator, count(*) as sampled_cases " +
                    "FROM sample_indicators si " +
                    "JOIN indicators ind ON ind.module = si.module AND ind.indicator_number = si.indicator_number " +
                    "JOIN sample_discharges sd ON sd.module = si.module AND sd.indicator_number = si.indicator_number AND sd.sample_type = si.sample_type " +
                    "GROUP BY " +
                    "  si.module, si.indicator_number, si.sample_type, si.sample_id_prefix, si.sampling_probability, ind.total_numerator, ind.total_denominator " +
                    "order by 1, 2, 3 ";
                cmd = new SqlCommand(sSQLString, conn);
                dr = cmd.ExecuteReader();
                sw.WriteLine("Module,Indicator Number,Sample Type,Prefix,Total Numerator,Total Denominator,Probability,Actual Count");
                while (dr.Read())
                {
                    // Fields are joined with commas and no quoting, and nulls are written as empty
                    // fields.
                    sw.WriteLine(dr["module"] + "," +
                                    dr["indicator_number"] + "," +
                                    dr["sample_type"] + "," +
                                    (dr["sample_id_prefix"] != DBNull.Value ? dr["sample_id_prefix"] : "") + "," +
                                    (dr["total_numerator"] != DBNull.Value ? dr["total_numerator"] : "") + "," +
                                    (dr["total_denominator"] != DBNull.Value ? dr["total_denominator"] : "") + "," +
                                    dr["sampling_probability"] + "," +
                                    dr["sampled_cases"]);
                }
                dr.Close();

                // Save Sampled data
                sSQLString =
                    "SELECT samp.module, samp.indicator_number, samp.sample_type, " +
                    " d.sample_id, pii.patient_id, pii.birth_date, pii.admit_date, pii.discharge_date " +
                    "FROM sample_indicators samp " +
                    "JOIN indicators ind ON ind.module = samp.module AND ind.indicator_number = samp.indicator_number " +
                    "JOIN sample_discharges d ON d.module = samp.module AND d.indicator_number = samp.indicator_number AND d.sample_type = samp.sample_type " +
                    "LEFT OUTER JOIN discharge_patient_id pii ON pii.row_number = d.row_number " +
                    "ORDER BY samp.sample_type, ind.module, ind.indicator_number, " +
                    " d.sample_id ";
                cmd = new SqlCommand(sSQLString, conn);
                dr = cmd.ExecuteReader();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("Module,Indicator Number,Sample Type,Sample Id,Patient Id,Birth Date,Admit Date,Discharge Date");
                while (dr.Read())
                {
                    sw.WriteLine(dr["module"] + "," +
                                    dr["indicator_number"] + "," +
                                    dr["sample_type"] + "," +
                                    (dr["sample_id"] != DBNull.Value ? dr["sample_id"] : "") + "," +
                                    (dr["patient_id"] != DBNull.Value ? dr["patient_id"] : "") + "," +
                                    (dr["birth_date"] != DBNull.Value ? dr["birth_date"] : "") + "," +
                                    (dr["admit_date"] != DBNull.Value ? dr["admit_date"] : "") + "," +
                                    (dr["discharge_date"] != DBNull.Value ? dr["discharge_date"] : ""));
                }
                dr.Close();
                // The file is closed before returning true so its contents are on disk. The
                // finally block also covers the error paths.
                sw.Close();
                return true;
            }
            catch (SqlException se)
            {
                @global.Logger.ShowSQLError(sSQLString, se);
                return false;
            }
            catch (Exception e)
            {
                @global.Logger.ShowError(e);
                return false;
            }
            finally
            {
                // Releases the connection and the file whether the export finished or failed.
                if (conn != null && conn.State == ConnectionState.Open)
                    conn.Close();
                if (sw != null)
                    sw.Close();
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees designer components only on an explicit dispose, then lets the base screen
            // release its own resources.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for this screen. IndicatorPanel scrolls automatically, so a long list of
        /// indicator rows stays inside its 210-pixel height.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSampleRun));
            this.WindowTitle = new System.Windows.Forms.Label();
            this.IndicatorPanel = new System.Windows.Forms.Panel();
            this.HeadingIndicator = new System.Windows.Forms.Label();
            this.HeadingCases = new System.Windows.Forms.Label();
            this.HeadingProb = new System.Windows.Forms.Label();
            this.HeadingExpected = new System.Windows.Forms.Label();
            this.HeadingPrefix = new System.Windows.Forms.Label();
            this.LabelInstructions = new System.Windows.Forms.Label();
            this.LabelSampleData = new System.Windows.Forms.Label();
            this.Filename = new System.Windows.Forms.TextBox();
            this.FileBrowseButton = new System.Windows.Forms.Button();
            this.CreateRTFFile = new System.Windows.Forms.CheckBox();
            this.DataFileNote = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.SuspendLayout();
            //
            // ProgressPanel
            //
            this.ProgressPanel.Size = new System.Drawing.Size(152, 492);
            //
            // WorkArea
            //
            this.WorkArea.Controls.Add(this.DataFileNote);
            this.WorkArea.Controls.Add(this.CreateRTFFile);
            this.WorkArea.Controls.Add(this.FileBrowseButton);
            this.WorkArea.Controls.Add(this.Filename);
            this.WorkArea.Controls.Add(this.LabelSampleData);
            this.WorkArea.Controls.Add(this.LabelInstructions);
            this.WorkArea.Controls.Add(this.HeadingPrefix);
            this.WorkArea.Controls.Add(this.HeadingExpected);
            this.WorkArea.Controls.Add(this.HeadingProb);
            this.WorkArea.Controls.Add(this.HeadingCases);
            this.WorkArea.Controls.Add(this.HeadingIndicator);
            this.WorkArea.Controls.Add(this.IndicatorPanel);
            this.WorkArea.Controls.Add(this.WindowTitle);
            this.WorkArea.Location = new System.Drawing.Point(150, 46);
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(600, 494);
            //
            // Buttons
            //
            this.Buttons.Location = new System.Drawing.Point(0, 540);
            this.Buttons.Size = new System.Drawing.Size(750, 32);
            //
            // Banner
            //
            this.Banner.Size = new System.Drawing.Size(956, 46);
            //
            // WindowTitle
            //
            this.WindowTitle.AutoSize = true;
            this.WindowTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WindowTitle.Location = new System.Drawing.Point(244, 11);
            this.WindowTitle.Name = "WindowTitle";
            this.WindowTitle.Size = new System.Drawing.Size(107, 20);
            this.WindowTitle.TabIndex = 0;
            this.WindowTitle.Text = "Run Sample";
            //
            // IndicatorPanel
            //
            this.IndicatorPanel.AutoScroll = true;
            this.IndicatorPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IndicatorPanel.Location = new System.Drawing.Point(1, 158);
            this.IndicatorPanel.Name = "IndicatorPanel";
            this.IndicatorPanel.Size = new System.Drawing.Size(598, 210);
            this.IndicatorPanel.TabIndex = 1;
            //
            // HeadingIndicator
            //
            this.HeadingIndicator.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeadingIndicator.Location = new System.Drawing.Point(100, 132);
            this.HeadingIndicator.Name = "HeadingIndicator";
            this.HeadingIndicator.Size = new System.Drawing.Size(168, 23);
            this.HeadingIndicator.TabIndex = 2;
            this.HeadingIndicator.Text = "Indicator";
            //
            // HeadingCases
            //
            this.HeadingCases.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeadingCases.Location = new System.Drawing.Point(274, 132);
            this.HeadingCases.Name = "HeadingCases";
            this.HeadingCases.Size = new System.Drawing.Size(59, 23);
            this.HeadingCases.TabIndex = 3;
            this.HeadingCases.Text = "Cases";
            //
            // HeadingProb
            //
            this.HeadingProb.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeadingProb.Location = new System.Drawing.Point(362, 121);
            this.HeadingProb.Name = "HeadingProb";
            this.HeadingProb.Size = new System.Drawing.Size(90, 34);
            this.HeadingProb.TabIndex = 4;
            this.HeadingProb.Text = "Selection Probability";
            //
            // HeadingExpected
            //
            this.HeadingExpected.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeadingExpected.Location = new System.Drawing.Point(484, 121);
            this.HeadingExpected.Name = "HeadingExpected";
            this.HeadingExpected.Size = new System.Drawing.Size(90, 34);
            this.HeadingExpected.TabIndex = 5;
            this.HeadingExpected.Text = "Expected Cases";
            //
            // HeadingPrefix
            //
            this.HeadingPrefix.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeadingPrefix.Location = new System.Drawing.Point(17, 121);
            this.HeadingPrefix.Name = "HeadingPrefix";
            this.HeadingPrefix.Size = new System.Drawing.Size(77, 34);
            this.HeadingPrefix.TabIndex = 6;
            this.HeadingPrefix.Text = "Sample ID Prefix";
            //
            // LabelInstructions
            //
            this.LabelInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelInstructions.Location = new System.Drawing.Point(7, 46);
            this.LabelInstructions.Name = "LabelInstructions";
            this.LabelInstructions.Size = new System.Drawing.Size(580, 61);
            this.LabelInstructions.TabIndex = 7;
            this.LabelInstructions.Text = resources.GetString("LabelInstructions.Text");
            //
            // LabelSampleData
            //
            this.LabelSampleData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelSampleData.Location = new System.Drawing.Point(7, 401);
            this.LabelSampleData.Name = "LabelSampleData";
            this.LabelSampleData.Size = new System.Drawing.Size(168, 23);
            this.LabelSampleData.TabIndex = 8;
            this.LabelSampleData.Text = "Sample Data File:";
            //
            // Filename
            //
            this.Filename.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Filename.Location = new System.Drawing.Point(198, 398);
            this.Filename.Name = "Filename";
            this.Filename.Size = new System.Drawing.Size(223, 21);
            this.Filename.TabIndex = 9;
            //
            // FileBrowseButton
            //
            this.FileBrowseButton.Location = new System.Drawing.Point(468, 396);
            this.FileBrowseButton.Name = "FileBrowseButton";
            this.FileBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.FileBrowseButton.TabIndex = 10;
            this.FileBrowseButton.Text = "Browse...";
            this.FileBrowseButton.UseVisualStyleBackColor = true;
            this.FileBrowseButton.Click += new System.EventHandler(this.FileBrowseButton_Click);
            //
            // CreateRTFFile
            //
            this.CreateRTFFile.AutoSize = true;
            this.CreateRTFFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CreateRTFFile.Location = new System.Drawing.Point(10, 458);
            this.CreateRTFFile.Name = "CreateRTFFile";
            this.CreateRTFFile.Size = new System.Drawing.Size(415, 20);
            this.CreateRTFFile.TabIndex = 11;
            this.CreateRTFFile.Text = "Save Formatted (RTF) Sample Report in addition to the text report";
            this.CreateRTFFile.UseVisualStyleBackColor = true;
            //
            // DataFileNote
            //
            this.DataFileNote.AutoSize = true;
            this.DataFileNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DataFileNote.Location = new System.Drawing.Point(7, 431);
            this.DataFileNote.Name = "DataFileNote";
            this.DataFileNote.Size = new System.Drawing.Size(565, 15);
            this.DataFileNote.TabIndex = 12;
            this.DataFileNote.Text = "You must provide a valid text (.txt) filename before you are allowed to click Next" +
    " to generate the sample.";
            //
            // WSampleRun
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(750, 572);
            this.Name = "WSampleRun";
            this.Text = "Run Sample";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
