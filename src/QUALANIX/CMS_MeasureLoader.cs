/*
 * Copies a user-chosen Access database of CMS Hospital Compare data into SQL Server, limited to
 * the states the user selects. The constructor fills the state list from lookup_state. The Load
 * button runs getStatesList, which builds StatesCSV and FipsCSV, and then Load_CMS_DB. Load_CMS_DB
 * empties Data_Hospital_Compare and runs LoadTablesBulk, LoadFootnotesBulk and LoadHospitalsBulk
 * in that order, stopping the chain at the first negative result; on success it flags the CMS
 * measures and runs the CrunchCMS stored procedure. StatesCSV must be set before any load, because
 * LoadHospitalsBulk and CrunchCMS both read it, and the shared conn field is opened and closed by
 * each top-level handler.
 */
using System;
using System.Collections.Generic;
using System.IO ;
using System.ComponentModel ;
using System.Data ;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms ;
using System.Drawing;
using System.Security.Principal;
using Microsoft.Win32;

namespace QUALANIX
{
    /// <summary>
    /// Screen to get the QUALANIX Access Database with the link down to the
    /// QUALANIX SQL Server database so the data can be read and saved locally
    /// </summary>
    public class CMS_MeasureLoader : QIScreen
    {

        /// <summary>
        /// Shared SQL Server connection. Load_CMS_DB and btnClearData_Click each create a new one
        /// here and close it in their finally blocks; the three bulk loaders only receive it as a
        /// parameter and neither open nor close it.
        /// </summary>
        SqlConnection conn;
        String StatesCSV = "";
        /// <summary>
        /// Comma-separated, single-quoted FIPS codes of the selected states, for example
        /// "'34','36'", saved to RegionStateFips after every load attempt.
        /// </summary>
        String FipsCSV = "";
        /// <summary>
        /// Number of source rows held in the DataTable before LoadTablesBulk flushes it with
        /// WriteToServer. With 5000, a table of 12,345 rows is written as two 5,000-row flushes
        /// inside the loop and a final 2,345-row flush after it.
        /// </summary>
        public int batch = 5000;
        /// <summary>
        /// Checked at every batch boundary and after every table loop in LoadTablesBulk; when true,
        /// buffered rows are cleared without being written and the table's row count is reported as
        /// -2.
        /// </summary>
        bool StopMe = false;

        private System.Windows.Forms.OpenFileDialog DialogFile;
        private System.Windows.Forms.Label ServerLabel;
        private System.Windows.Forms.GroupBox ChangeDatabaseGB;
        private System.Windows.Forms.RichTextBox LogWindow;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnLoadData;
        private System.Windows.Forms.Label DatabaseInstructions;
        private System.Windows.Forms.Button BrowseFilenameBtn;
        private System.Windows.Forms.LinkLabel lnkGetDB;
        private System.Windows.Forms.Label lblStates;
        private System.Windows.Forms.ListBox lstStates;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnClearData;
        private System.Windows.Forms.TextBox Filename;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CMS_MeasureLoader()
        {
            // InitializeComponent must run first, because the state query below adds items to
            // lstStates, which it creates.
            InitializeComponent();

            helpPage = Help.UseForDefault;

            // Config the controls
            Buttons.Screen = this;
            // Only the Next button stays visible, relabelled "Done" and made the Enter-key button,
            // so this screen offers a single way out.
            Buttons.OkBtn.Visible = false;
            this.AcceptButton = Buttons.NextBtn;
            // The screen's result starts as No.
            this.DialogResult = DialogResult.No;
            Buttons.NextBtn.Text = "Done";
            Buttons.BackBtn.Visible = false;
            Buttons.CancelBtn.Visible = false;

            // Uses its own local connection, not the shared conn field, so that filling the list
            // does not touch the field the load and clear handlers reuse.
            SqlConnection d = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
            SqlDataReader rdr = null;
            try
            {
                d.Open();
                // Rows come back sorted by full state name although the list shows abbreviations,
                // so Alabama (AL) appears before Alaska (AK).
                SqlCommand cmd = new SqlCommand("Select fips_state, state_name, abbr From lookup_state Order By state_name", d);
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    // Both columns are cast straight to String; a NULL or non-text value throws
                    // InvalidCastException, which is not a SqlException, so the catch below does
                    // not handle it, though the finally still closes the reader and connection.
                    String fips = (String)rdr["fips_state"];
                    String abbr = (String)rdr["abbr"];

                    // Each list item is a KeyValuePair of FIPS code to abbreviation; getStatesList
                    // casts the selected items back to this exact type, so items of any other type
                    // would make that cast fail.
                    KeyValuePair<String, String> kvp = new KeyValuePair<String, String>(fips, abbr);
                    lstStates.Items.Add(kvp);

                    // Shows the abbreviation and keeps the FIPS code as the value; these are
                    // reassigned on every row with the same values.
                    lstStates.DisplayMember = "value";
                    lstStates.ValueMember = "key";
                }
                // Closing here lets the finally block see an already closed reader on the normal
                // path.
                rdr.Close();
                
            }
            catch (SqlException ex2)
            {
                // On a database error the list ends up empty or partial; with no state selectable,
                // btnLoadData_Click refuses to start a load.
                global.Logger.ShowError(ex2);
            }
            finally
            {
                // Cleanup runs on every path, and any error while closing is swallowed so the
                // constructor still finishes.
                try
                {
                    if(rdr!=null)
                        rdr.Close();
                    if (d.State == ConnectionState.Open)
                        d.Close();
                }
                catch { };
            }
        }

        public override void CompleteScreen()
        {
            // Adds nothing to the base screen's completion step.
            base.CompleteScreen();
        }


        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only on an explicit Dispose call are the designer components released; the base
            // class is disposed in both cases.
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
        /// Designer layout. Relevant to the load logic: DialogFile only offers .mdb and .accdb
        /// files, lstStates allows extended multi-selection with Shift and Ctrl, which
        /// getStatesList reads, and the Browse, Load and Clear buttons are wired to their click
        /// handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMS_MeasureLoader));
            this.DialogFile = new System.Windows.Forms.OpenFileDialog();
            this.ChangeDatabaseGB = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnClearData = new System.Windows.Forms.Button();
            this.lstStates = new System.Windows.Forms.ListBox();
            this.lblStates = new System.Windows.Forms.Label();
            this.lnkGetDB = new System.Windows.Forms.LinkLabel();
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
            // WorkArea
            // 
            this.WorkArea.Controls.Add(this.lblStatus);
            this.WorkArea.Controls.Add(this.LogWindow);
            this.WorkArea.Controls.Add(this.ChangeDatabaseGB);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Location = new System.Drawing.Point(1, 1);
            this.WorkArea.Size = new System.Drawing.Size(864, 620);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            this.Buttons.TabIndex = 10;
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1, 1);
            // 
            // DialogFile
            // 
            this.DialogFile.Filter = "Hospital Compare Access Database (*.mdb,*.accdb) |*.mdb;*.accdb";
            // 
            // ChangeDatabaseGB
            // 
            this.ChangeDatabaseGB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ChangeDatabaseGB.Controls.Add(this.label2);
            this.ChangeDatabaseGB.Controls.Add(this.btnClearData);
            this.ChangeDatabaseGB.Controls.Add(this.lstStates);
            this.ChangeDatabaseGB.Controls.Add(this.lblStates);
            this.ChangeDatabaseGB.Controls.Add(this.lnkGetDB);
            this.ChangeDatabaseGB.Controls.Add(this.BrowseFilenameBtn);
            this.ChangeDatabaseGB.Controls.Add(this.Filename);
            this.ChangeDatabaseGB.Controls.Add(this.btnLoadData);
            this.ChangeDatabaseGB.Controls.Add(this.DatabaseInstructions);
            this.ChangeDatabaseGB.Controls.Add(this.ServerLabel);
            this.ChangeDatabaseGB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ChangeDatabaseGB.Location = new System.Drawing.Point(11, 15);
            this.ChangeDatabaseGB.Name = "ChangeDatabaseGB";
            this.ChangeDatabaseGB.Size = new System.Drawing.Size(841, 249);
            this.ChangeDatabaseGB.TabIndex = 4;
            this.ChangeDatabaseGB.TabStop = false;
            this.ChangeDatabaseGB.Text = "Load the CMS Hospital Compare Data";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(192, 221);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(584, 17);
            this.label2.TabIndex = 28;
            this.label2.Text = "This will clear all forms of loaded measure data, CMS and QUALANIX QI, but not discharge data.";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnClearData
            // 
            this.btnClearData.AutoSize = true;
            this.btnClearData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearData.Location = new System.Drawing.Point(21, 216);
            this.btnClearData.Name = "btnClearData";
            this.btnClearData.Size = new System.Drawing.Size(158, 25);
            this.btnClearData.TabIndex = 27;
            this.btnClearData.Text = "Clear Existing Data";
            this.btnClearData.UseVisualStyleBackColor = true;
            this.btnClearData.Click += new System.EventHandler(this.btnClearData_Click);
            // 
            // lstStates
            // 
            this.lstStates.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstStates.FormattingEnabled = true;
            this.lstStates.ItemHeight = 16;
            this.lstStates.Location = new System.Drawing.Point(736, 107);
            this.lstStates.Name = "lstStates";
            this.lstStates.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstStates.Size = new System.Drawing.Size(86, 100);
            this.lstStates.TabIndex = 24;
            // 
            // lblStates
            // 
            this.lblStates.AutoSize = true;
            this.lblStates.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStates.Location = new System.Drawing.Point(734, 87);
            this.lblStates.Name = "lblStates";
            this.lblStates.Size = new System.Drawing.Size(89, 15);
            this.lblStates.TabIndex = 23;
            this.lblStates.Text = "Select State(s):";
            // 
            // lnkGetDB
            // 
            this.lnkGetDB.AutoSize = true;
            this.lnkGetDB.Location = new System.Drawing.Point(18, 88);
            this.lnkGetDB.Name = "lnkGetDB";
            this.lnkGetDB.Size = new System.Drawing.Size(206, 16);
            this.lnkGetDB.TabIndex = 21;
            this.lnkGetDB.TabStop = true;
            this.lnkGetDB.Text = "http://www.qualitymeasures.example";
            // 
            // BrowseFilenameBtn
            // 
            this.BrowseFilenameBtn.Location = new System.Drawing.Point(641, 137);
            this.BrowseFilenameBtn.Name = "BrowseFilenameBtn";
            this.BrowseFilenameBtn.Size = new System.Drawing.Size(81, 24);
            this.BrowseFilenameBtn.TabIndex = 20;
            this.BrowseFilenameBtn.Text = "Browse...";
            this.BrowseFilenameBtn.Click += new System.EventHandler(this.BrowseFilenameBtn_Click);
            // 
            // Filename
            // 
            this.Filename.CausesValidation = false;
            this.Filename.Location = new System.Drawing.Point(18, 139);
            this.Filename.Name = "Filename";
            this.Filename.Size = new System.Drawing.Size(617, 22);
            this.Filename.TabIndex = 19;
            // 
            // btnLoadData
            // 
            this.btnLoadData.AutoSize = true;
            this.btnLoadData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLoadData.Location = new System.Drawing.Point(321, 174);
            this.btnLoadData.Name = "btnLoadData";
            this.btnLoadData.Size = new System.Drawing.Size(150, 25);
            this.btnLoadData.TabIndex = 16;
            this.btnLoadData.Text = "Load Data";
            this.btnLoadData.UseVisualStyleBackColor = true;
            this.btnLoadData.Click += new System.EventHandler(this.btnLoadData_Click);
            // 
            // DatabaseInstructions
            // 
            this.DatabaseInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DatabaseInstructions.Location = new System.Drawing.Point(18, 25);
            this.DatabaseInstructions.Name = "DatabaseInstructions";
            this.DatabaseInstructions.Size = new System.Drawing.Size(804, 56);
            this.DatabaseInstructions.TabIndex = 8;
            this.DatabaseInstructions.Text = resources.GetString("DatabaseInstructions.Text");
            // 
            // ServerLabel
            // 
            this.ServerLabel.AutoSize = true;
            this.ServerLabel.BackColor = System.Drawing.Color.Transparent;
            this.ServerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ServerLabel.Location = new System.Drawing.Point(18, 121);
            this.ServerLabel.Name = "ServerLabel";
            this.ServerLabel.Size = new System.Drawing.Size(239, 17);
            this.ServerLabel.TabIndex = 3;
            this.ServerLabel.Text = "Access Database File (.mdb, .accdb)";
            this.ServerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LogWindow
            // 
            this.LogWindow.Location = new System.Drawing.Point(18, 288);
            this.LogWindow.Name = "LogWindow";
            this.LogWindow.ReadOnly = true;
            this.LogWindow.Size = new System.Drawing.Size(834, 310);
            this.LogWindow.TabIndex = 9;
            this.LogWindow.Text = "";
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(15, 267);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(326, 18);
            this.lblStatus.TabIndex = 62;
            this.lblStatus.Text = "Status Messages:";
            // 
            // CMS_MeasureLoader
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "CMS_MeasureLoader";
            this.Text = "Hospital Compare Data";
            this.WorkArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ChangeDatabaseGB.ResumeLayout(false);
            this.ChangeDatabaseGB.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Appends raw text, so callers supply their own newlines, then scrolls and repaints so the
        /// message shows during the long synchronous load.
        /// </summary>
        public void Log(String msg)
        {
            this.LogWindow.AppendText(msg);
            this.LogWindow.ScrollToCaret();
            this.LogWindow.Refresh();
            // A message that is exactly "." goes only to the window and not to the application
            // log.
            if(!msg.Equals("."))
                global.Logger.Log(msg);

        }

        /// <summary>
        /// Writes one message in dark red bold, preceded by a blank line, and always forwards it to
        /// the application log as well.
        /// </summary>
        public void LogBold(String msg)
        {
            this.LogWindow.AppendText("\n");
            // The current selection colour and font are saved so that they can be restored after
            // the bold text, and later Log output keeps the normal style.
            Color c1 = this.LogWindow.SelectionColor;
            Font f1 = this.LogWindow.SelectionFont;

            this.LogWindow.SelectionColor = System.Drawing.Color.DarkRed;
            this.LogWindow.SelectionFont = new Font(f1, FontStyle.Bold);

            this.LogWindow.AppendText(msg + "\n");

            this.LogWindow.SelectionColor = c1;
            this.LogWindow.SelectionFont = f1;

            global.Logger.Log(msg);
            this.LogWindow.ScrollToCaret();
        }



        private void Load_CMS_DB()
        {
            // LoadTablesBulk addresses these names by index and reads them from index 14 down to
            // 0, each with a parser written for that table's column layout. Reordering or removing
            // an entry hands a table to the wrong parser.
            string[] Tables = {
                                  "dbo_vwHQI_HOSP_MORTALITY_READM_XWLK",
                                  "dbo_vwHQI_STATE_MORTALITY_READM_SCRE",
                                  "dbo_vwHQI_US_NATIONAL_MORTALITY_READM_RATE",

                                  "dbo_vwHQI_HOSP_MSR_XWLK",
                                  "dbo_vwHQI_STATE_MSR_AVG",
                                  "dbo_vwHQI_PCTL_MSR_XWLK",
                                  "dbo_vwHQI_HOSP_STRUCTURAL_XWLK",

                                  "dbo_vwHQI_HOSP_HCAHPS_MSR",
                                  "dbo_vwHQI_STATE_HCAHPS_MSR",
                                  "dbo_vwHQI_US_NATIONAL_HCAHPS_MSR",
                                  "dbo_vwHQI_HOSP_IMG_XWLK",
                                  "dbo_vwHQI_STATE_IMG_AVG",
                                  "dbo_vwHQI_US_NATIONAL_IMG_AVG",

                                  "vwHQI_HOSP_HAI",
                                  "vwHQI_HOSP_HAI_STATE"
                              };

            try
            {
                // A new connection replaces whatever the shared field held before; the finally
                // block below closes it.
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();
                // LoadTablesBulk only appends, so the table is emptied first; any rows already
                // there would otherwise be duplicated by a reload.
                SqlCommand cmd = new SqlCommand("TRUNCATE TABLE Data_Hospital_Compare", conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                // The number of rows removed is not used; the next line overwrites it.
                int RowCount = cmd.ExecuteNonQuery();

                // Returns the row count of the last table it reads (Tables[0]), -1 on any error,
                // or -2 when the load was stopped; only 0 or more lets the chain continue.
                RowCount = LoadTablesBulk(Tables, conn);

                if (RowCount >= 0)
                {
                    // Footnotes load only after every measure table succeeded; this call's result
                    // then decides whether hospitals are loaded.
                    RowCount = LoadFootnotesBulk(conn);
                }

                // The value that reaches LoadedCMS below is the hospital count from this call, for
                // example 4,800 when 4,800 hospitals were copied.
                if (RowCount >= 0)
                    RowCount = LoadHospitalsBulk(conn);

                if (RowCount >= 0)
                {
                    global.options.LoadedCMS = RowCount;
                    // Saves the count straight away, before the flag updates and CrunchCMS, so a
                    // failure in those later steps is handled by the catch block, which sets it
                    // back to 0.
                    global.options.SaveCMSLoadToDatabase();

                    // Now flag all these as Selected=Y for User Interface
                    cmd = new SqlCommand("UPDATE web_topic_measures SET selected = 'Y' " +
                                         "FROM web_topic_measures JOIN web_measures ON Code = M_Code AND ([Source] = 'CMS')", conn);

                    // Flags as selected only those topic rows whose M_Code matches a web_measures
                    // Code with Source CMS; topic rows for other sources keep their current value.
                    RowCount = cmd.ExecuteNonQuery();

                    
                    // Reuses the same command as plain text; the CommandType is still Text at this
                    // point.
                    cmd.CommandText = " UPDATE web_measures SET  Imported = 'Y' WHERE [Source] = 'CMS';";
                    RowCount = cmd.ExecuteNonQuery();


                    Log("DONE loading CMS data tables. States: " + StatesCSV + "\n");

                    Log("Now preparing CMS Data, please wait ...\n");
                    // Turns the same command into a stored procedure call; no CommandTimeout is
                    // set on it, so the SqlCommand default of 30 seconds applies to CrunchCMS.
                    cmd.CommandText = "CrunchCMS";
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The abbreviation list, such as "NJ,NY", is passed as a single string
                    // parameter.
                    cmd.Parameters.Add(new SqlParameter("@States", StatesCSV));
                    cmd.ExecuteNonQuery();
                    Log("CMS Data fully prepared. Ready to continue.\n");
                }
                else
                {
                    // Reached when any loader returned a negative value; unlike the catch block,
                    // this path leaves the saved LoadedCMS value as it was.
                    this.LogBold("CMS Data Load FAILED!\n");
                }
            }
            catch (Exception ex)
            {
                // Any exception in the steps above, including CrunchCMS, resets the saved load
                // count to 0 so that the data is not treated as loaded.
                LogBold("CMS Data Load FAILED!\n");
                global.Logger.ShowError(ex);
                global.options.LoadedCMS = 0;
                global.options.SaveCMSLoadToDatabase();
            }
            finally
            {
                try
                {
                    // Closing runs on every path; if the connection was never created or opening
                    // failed, the error raised here is swallowed.
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                }
                catch { };
            }
        }

        /// <summary>
        /// Maps the start of a condition text to a numeric condition code: "Heart Attack" gives 1,
        /// "Heart Failure" 2, "Pneumonia" 3, "Surgical" 4, "Children" 5, and anything else 0. The
        /// match is case-sensitive, so "heart failure" gives 0. Imaging rows do not use this
        /// method; they set 6 directly.
        /// </summary>
        private int getCondition(String s)
        {
            if (s.StartsWith("Heart Attack"))
                return 1;
            if (s.StartsWith("Heart Failure"))
                return 2;
            if (s.StartsWith("Pneumonia"))
                return 3;
            if (s.StartsWith("Surgical"))
                return 4;
            if (s.StartsWith("Children"))
                return 5;
            return 0;
        }


        /// <summary>
        /// Load all the CMS data tables into the server.
        /// </summary>
        /// <returns></returns>
        private Int32 LoadTablesBulk(String[] Tables, SqlConnection conn)
        {
            // Filling from this query gives dt the destination table's columns; the loops then
            // fill rows by position: 0 state or id, 1 condition, 2 measure code, 3 provider number
            // or comparison, 4 score, 5 denominator, 6 standard error, 7 second score, 8 measure
            // title.
            string sql = "SELECT * from Data_Hospital_Compare where MeasureCode = ''";
            OleDbConnection oledb = null;
            OleDbDataReader reader = null;
            SqlBulkCopy bulkCopy = null;
            Int32 lineNr = 0;
            Int32 totalColumns = 0;
            Boolean Abort = false;

            try
            {
                DataTable dt = new DataTable();
                SqlDataAdapter da = new SqlDataAdapter(sql, conn);

                da.Fill(dt);
                // Used only in the rejection message at the end.
                totalColumns = dt.Columns.Count;

                DataRow row;


                // One bulk copy serves every table. With no column mappings added, SqlBulkCopy
                // matches columns by ordinal, so the positions filled below must follow the
                // destination table's column order.
                bulkCopy = new SqlBulkCopy(conn);
                bulkCopy.DestinationTableName = "Data_Hospital_Compare";
                bulkCopy.BulkCopyTimeout = global.options.QueryShortTimeout;

                // Measure names are rebuilt by the per-row inserts further down; codes starting
                // with 30DAY are kept, and none of the loops below inserts them.
                SqlCommand cmd = new SqlCommand("  DELETE FROM [Measures_CMS] WHERE [MeasureCode] NOT LIKE '30DAY%'", conn);
                int RowCount = cmd.ExecuteNonQuery();


                // A name ending in ".accdb" uses the ACE 12.0 provider and anything else uses Jet
                // 4.0. The test is case-sensitive, so "DATA.ACCDB" is opened with Jet.
                String ConnString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filename.Text;
                if (Filename.Text.EndsWith(".accdb"))
                    ConnString = "Provider=Microsoft.ACE.OLEDB.12.0;Persist Security Info=False;Data Source=" + Filename.Text;

                OleDbCommand cmd2;
                string sql2 = null;
                // Read into the access database to get the data

                // Open access database
                try
                {
                    // Opened once and reused for every table in this method.
                    oledb = new OleDbConnection(ConnString);
                    oledb.Open();
                }
                catch (Exception e)
                {
                    // The early returns in this method skip the log summary at the end, but the
                    // finally block still closes the reader, the Access connection and the bulk
                    // copy.
                    global.Logger.ShowError("Cannot open CMS Database", e);
                    return -1;
                }

                // The last array entry is read first; each block below handles one entry, counting
                // down to index 0.
                Log("Reading Table [" + Tables[14] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[14] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[14], e);
                    return -1;
                }
                // Only a lower bound: columns 0 to 2 (state, measure, score) are read, and any
                // further columns are ignored.
                if (reader.FieldCount < 3)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[14]);
                    return -1;
                }

                lineNr = 0;
                // The loop ends when CancelPressed turns true or the reader runs out; StopMe is
                // only checked at batch boundaries and after the loop.
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();

                    Int32 Condition = 0;
                    String scoreText = "";
                    // Underscores become hyphens, so a code such as "A_B_1" is stored as "A-B-1";
                    // the other loops that call Replace do the same.
                    String MeasureName = reader[1].ToString().Trim().Replace("_", "-");
                    
                    row[0] = reader[0]; // State
                    row[1] = Condition;
                    row[2] = MeasureName;
                    row[3] = 0; // ProviderNum
                    if (reader.IsDBNull(2) || reader[2].ToString().Length == 0)
                    {
                        row[4] = 0f;
                    }
                    else
                    {
                        scoreText = reader[2].ToString().Trim();
                        if (scoreText.StartsWith("N"))
                            row[4] = -1.0;
                        else
                            row[4] = Convert.ToDouble(scoreText);
                    }
                    row[5] = 0; // Denom
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score

                    dt.Rows.Add(row);
                    lineNr++;

                    // Every batch-size rows, pending window messages are handled through DoEvents
                    // so the screen stays responsive. When StopMe is set, the buffered rows are
                    // dropped and the count becomes -2; the loop itself keeps reading, and the
                    // count is set to -2 again after the loop.
                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }
                // Flushes the remainder, for example 2,345 rows after two full batches of 5,000;
                // when the count is an exact multiple of the batch size the table is already empty
                // here.
                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                // Reports -2 for a stopped load instead of a real count.
                Log("Loaded " + lineNr + " rows.\n");

                // abstract components
                Log("Reading Table [" + Tables[13] + "] ...");
                // Lower bound of four fields; columns 0 to 2 are used.
                sql2 = "SELECT * FROM [" + Tables[13] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[13], e);
                    return -1;
                }
                if (reader.FieldCount < 4)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[13]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();

                    Int32 Condition = 0;
                    String scoreText = "";
                    String MeasureName = reader[1].ToString().Trim().Replace("_", "-");

                    // The first column is cast to String, so a NULL or non-text value throws; a
                    // value starting with a quote loses its first and last characters, so "'NY'"
                    // becomes "NY".
                    String temp = ((String)reader[0]);
                    if (temp.StartsWith("'"))
                    {
                        row[0] = temp.Substring(1, temp.Length - 2);
                    }
                    else
                    {
                        row[0] = temp;
                    };  // State
                    
                    row[1] = Condition;
                    row[2] = MeasureName;
                    row[3] = 0; // ProviderNum
                    // The title column is set to empty text.
                    row[8] = ""; // MeasureTitle
                    // Here a NULL score becomes -1, whereas the previous table stores 0; the score
                    // text is not trimmed before the "N" test.
                    if (reader.IsDBNull(2))
                    {
                        row[4] = -1.0;
                    }
                    else
                    {
                        scoreText = reader[2].ToString();
                        if (scoreText.StartsWith("N"))
                            row[4] = -1.0;
                        else
                            row[4] = Convert.ToDouble(scoreText);
                    }
                    row[5] = 0; // Denom
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score

                    dt.Rows.Add(row);
                    lineNr++;

                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }
                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");



                // national imaging
                Log("Reading Table [" + Tables[12] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[12] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[12], e);
                    return -1;
                }
                // Exactly five fields are required, unlike the lower bounds used for Tables[14]
                // and Tables[13].
                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[12]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    // Each source row yields two rows, one under "US" holding column 3 and one
                    // under "TOP10" holding column 4, with NULL stored as -1. lineNr counts source
                    // rows, so a flush after 5,000 of them writes 10,000 rows.
                    int Condition = 6;  // US - 6 NATIONAL
                    row = dt.NewRow();


                    row[0] = "US"; // State
                    row[1] = Condition;
                    row[2] = reader[1].ToString().Trim().Replace("_", "-");
                    row[4] = reader.IsDBNull(3) ? -1 : Convert.ToDouble(reader[3]);
                    row[3] = 0; // ProviderNum
                    row[5] = 0; // Denom
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score

                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row[0] = "TOP10"; // State
                    row[1] = Condition;
                    row[2] = reader[1].ToString().Trim().Replace("_", "-");
                    row[4] = reader.IsDBNull(4) ? -1 : Convert.ToDouble(reader[4]);
                    row[3] = 0; // ProviderNum
                    row[5] = 0; // Denom
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score
                    dt.Rows.Add(row);

                    lineNr++;
                    // Each source row is also recorded in Measures_CMS through a separate INSERT
                    // round trip on the same connection, outside the bulk copy.
                    String MeasureTitle = reader[2].ToString().Trim();
                    cmd.CommandText = "INSERT into Measures_CMS (MeasureCode, MeasureName) Values(@MeasureCode, @MeasureName)";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@MeasureCode", reader[1].ToString().Trim().Replace("_", "-"));
                    // Titles longer than 199 characters are cut to their first 199, so a
                    // 250-character title keeps 199.
                    cmd.Parameters.AddWithValue("@MeasureName", MeasureTitle.Length > 199 ? MeasureTitle.Substring(0, 199) : MeasureTitle);
                    RowCount = cmd.ExecuteNonQuery();


                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }
                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");


                // state imaging
                Log("Reading Table [" + Tables[11] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[11] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[11], e);
                    return -1;
                }
                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[11]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    // State imaging rows: state from column 0, code from column 2, and score from
                    // column 4 using the same NULL, empty and "N" rules as Tables[14].
                    Int32 Condition = 6; // Imaging
                    String tempVar = reader[3].ToString().Trim(); // imaging measure name
                    String MeasureCode = reader[2].ToString().Trim().Replace("_", "-"); // imaging measure code

                    row = dt.NewRow();
                    row[0] = reader[0]; // State
                    row[1] = Condition;
                    row[2] = MeasureCode;
                    row[3] = 0; // ProviderNum
                    if (reader.IsDBNull(4) || reader[4].ToString().Length == 0)
                    {
                        row[4] = 0f;
                    }
                    else
                    {
                        tempVar = reader[4].ToString().Trim();
                        if (tempVar.StartsWith("N"))
                            row[4] = -1.0;
                        else
                            row[4] = Convert.ToDouble(tempVar);
                    }
                    row[5] = 0; // Denom
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score

                    dt.Rows.Add(row);
                    lineNr++;

                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }
                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");





                // hospital imaging
                Log("Reading Table [" + Tables[10] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[10] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[10], e);
                    return -1;
                }
                if (reader.FieldCount != 9)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[10]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    Int32 Condition = 6;
                    // Hospital imaging rows: code from column 4, score from column 6, denominator
                    // from column 7; column 0 loses enclosing quotes as above.
                    string tempVar = reader[4].ToString().Trim().Replace("_", "-"); // Measure code

                    row = dt.NewRow();
                    String temp = ((String)reader[0]);
                    if (temp.StartsWith("'"))
                    {
                        row[0] = temp.Substring(1, temp.Length - 2);
                    }
                    else
                    {
                        row[0] = temp;
                    };

                    row[1] = Condition;
                    row[2] = tempVar;
                    row[3] = 0; // ProviderNum
                    row[8] = ""; // MeasureTitle

                    // A NULL score, or one whose trimmed text starts with "N", is stored as -1.
                    if (reader.IsDBNull(6) || reader[6].ToString().Trim().StartsWith("N")) // Score
                        row[4] = -1.0;
                    else
                        row[4] = Convert.ToDouble(reader[6].ToString().Trim());

                    // A NULL or empty denominator becomes 0, text starting with "N" becomes -1,
                    // and anything else must parse as an integer: "12.5" throws and fails the
                    // load.
                    if (reader.IsDBNull(7) || reader[7].ToString().Length == 0) // Denom
                    {
                        row[5] = 0;
                    }
                    else
                    {
                        tempVar = reader[7].ToString().Trim();

                        if (tempVar.StartsWith("N"))
                            row[5] = -1;
                        else
                            row[5] = Convert.ToInt32(tempVar);
                    }
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score


                    dt.Rows.Add(row);
                    lineNr++;

                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }
                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");







                // national hcahps
                Log("Reading Table [" + Tables[9] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[9] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[9], e);
                    return -1;
                }
                if (reader.FieldCount != 4)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[9]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();

                    // National HCAHPS rows get condition 0 under "US"; the code in column 0 is
                    // trimmed but its underscores are kept.
                    row[0] = "US"; // State
                    row[1] = 0; // Condition
                    row[2] = reader[0].ToString().Trim();
                    row[4] = reader.IsDBNull(3) ? -1 : Convert.ToDouble(reader[3]);
                    row[3] = 0; // ProviderNum
                    row[5] = 0; // Denom
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score

                    dt.Rows.Add(row);
                    lineNr++;
                    
                    cmd.CommandText = "INSERT into Measures_CMS (MeasureCode, MeasureName) Values(@MeasureCode, @MeasureName)";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@MeasureCode", reader[0].ToString().Trim());
                    // The stored measure name joins columns 1 and 2 with a single space.
                    cmd.Parameters.AddWithValue("@MeasureName", reader[1].ToString().Trim() + " " + reader[2].ToString().Trim());
                    RowCount = cmd.ExecuteNonQuery();

                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }
                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");











                // state measures
                Log("Reading Table [" + Tables[8] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[8] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[8], e);
                    return -1;
                }
                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[8]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();
                    // State HCAHPS rows: state from column 0, code from column 2 with underscores
                    // kept, score from column 4, where NULL gives -1 and non-numeric text throws.
                    String MeasureCode = reader[2].ToString().Trim();

                    row[0] = reader[0]; // State
                    row[1] = 0; // Condition
                    row[2] = MeasureCode; // measure code
                    row[3] = 0; // ProviderNum
                    row[4] = reader.IsDBNull(4) ? -1 : Convert.ToDouble(reader[4]);
                    row[5] = 0; // Denom
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score


                    dt.Rows.Add(row);
                    lineNr++;
                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }
                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");









                // hospital hcahps
                Log("Reading Table [" + Tables[7] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[7] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[7], e);
                    return -1;
                }
                if (reader.FieldCount < 9)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[7]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();
                    // Hospital HCAHPS rows need at least nine fields; column 6 supplies a size
                    // bucket rather than a number.
                    String MeasureCode = reader[2].ToString().Trim();
                    String tempState = reader[6].ToString().Trim();

                    String temp = ((String)reader[0]);
                    if (temp.StartsWith("'"))
                    {
                        row[0] = temp.Substring(1, temp.Length - 2);
                    }
                    else
                    {
                        row[0] = temp;
                    };

                    row[1] = 0; // Condition
                    row[2] = MeasureCode; // measure name
                    // The bucket goes into the provider-number column: text starting "300" gives
                    // 3, "Between" gives 2, "Fewer" gives 1 and anything else gives 0, so "Between
                    // 100 and 299" is stored as 2.
                    row[3] = tempState.StartsWith("300") ? 3 : tempState.StartsWith("Between") ? 2 : tempState.StartsWith("Fewer") ? 1 : 0;
                    // The variable is reused to hold the score text from column 5.
                    MeasureCode = reader[5].ToString().Trim();
                    row[4] = MeasureCode.StartsWith("N") ? -1 : Convert.ToDouble(MeasureCode);
                    // A NULL denominator is stored as -1.
                    row[5] = reader.IsDBNull(7) ? -1 : Convert.ToInt32(reader[7]);
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score


                    dt.Rows.Add(row);
                    lineNr++;
                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }

                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");







                // structural measures
                Log("Reading Table [" + Tables[6] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[6] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[6], e);
                    return -1;
                }
                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[6]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();
                    // Structural measure rows carry no score (0); the answer text in column 4 is
                    // coded into the provider-number column.
                    String tempVar = reader[4].ToString().Trim();

                    String temp = ((String)reader[0]);
                    if (temp.StartsWith("'"))
                    {
                        row[0] = temp.Substring(1, temp.Length - 2);
                    }
                    else
                    {
                        row[0] = temp;
                    };

                    row[1] = 0; // Condition
                    row[2] = reader[2].ToString().Trim(); // measure name
                    // The order of tests matters: "Not" is tested before "No", so "Not Available"
                    // gives 5 rather than 9, "Does" gives 6, "Yes" gives 7, other text starting
                    // "No" gives 9, and anything else gives 8.
                    row[3] = tempVar.StartsWith("Not") ? 5 : tempVar.StartsWith("Does") ? 6 : tempVar.StartsWith("Yes") ? 7 :
                            tempVar.StartsWith("No") ? 9 : 8;
                    row[4] = 0f;
                    row[5] = 0; // Denom
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score

                    // Only the first row of the table writes a Measures_CMS entry, so just one
                    // code and name from this table are recorded however many measures it holds.
                    if (lineNr == 0)
                    {
                        cmd.CommandText = "INSERT into Measures_CMS (MeasureCode, MeasureName) Values(@MeasureCode, @MeasureName)";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@MeasureCode", reader[2].ToString().Trim());
                        cmd.Parameters.AddWithValue("@MeasureName", reader[3].ToString().Trim());
                        RowCount = cmd.ExecuteNonQuery();
                    }

                    dt.Rows.Add(row);
                    lineNr++;
                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }

                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");










                // measure abstract
                Log("Reading Table [" + Tables[5] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[5] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[5], e);
                    return -1;
                }
                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[5]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();
                    String tempVar = reader[3].ToString().Trim();
                    // Column 3 picks the pseudo-state: text starting "National" gives "US", "Top"
                    // gives "TOP10", and anything else gives "XXX".
                    String State = tempVar.StartsWith("National") ? "US" : tempVar.StartsWith("Top") ? "TOP10" : "XXX";
                    Int32 Condition = getCondition(reader[1].ToString());
                    // Keeps only the text before the first percent sign, so "85%" becomes "85" and
                    // then 85.0; text with no percent sign is kept whole.
                    String tempVar2 = reader[4].ToString().Split('%')[0];

                    row[0] = State;
                    row[1] = Condition;
                    row[2] = reader[2].ToString().Trim().Replace("_", "-");
                    row[3] = 0; // ProviderNum
                    row[8] = ""; // MeasureTitle
                    if (reader.IsDBNull(4) || reader[4].ToString().Length == 0)
                    {
                        row[4] = 0f;
                    }
                    else
                    {
                        if (tempVar2.StartsWith("N"))
                            row[4] = -1.0;
                        else
                            row[4] = Convert.ToDouble(tempVar2);
                    }
                    row[5] = 0; // Denom
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score


                    dt.Rows.Add(row);
                    lineNr++;

                    // Measure names are inserted only for "US" rows, so each measure is recorded
                    // once per national row rather than once for every pseudo-state.
                    if (State.Equals("US"))
                    {
                        cmd.CommandText = "INSERT into Measures_CMS (MeasureCode, MeasureName) Values(@MeasureCode, @MeasureName)";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@MeasureCode", reader[2].ToString().Trim());
                        cmd.Parameters.AddWithValue("@MeasureName", reader[0].ToString().Trim());
                        RowCount = cmd.ExecuteNonQuery();
                    }

                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }
                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");






                // state averages
                Log("Reading Table [" + Tables[4] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[4] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[4], e);
                    return -1;
                }
                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[4]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();
                    // State average rows: state from column 0, condition from the text in column
                    // 1, code from column 3 with hyphens, and score from column 4 by the usual
                    // NULL, empty and "N" rules.
                    Int32 Condition = getCondition(reader[1].ToString());
                    String tempVar = reader[2].ToString().Trim();
                    String MeasureName = reader[3].ToString().Trim().Replace("_", "-");

                    row[0] = reader[0];
                    row[1] = Condition;
                    row[2] = MeasureName;
                    row[3] = 0; // ProviderNum
                    if (reader.IsDBNull(4) || reader[4].ToString().Length == 0)
                    {
                        row[4] = 0f;
                    }
                    else
                    {
                        tempVar = reader[4].ToString().Trim();
                        if (tempVar.StartsWith("N"))
                            row[4] = -1.0;
                        else
                            row[4] = Convert.ToDouble(tempVar);
                    }
                    row[5] = 0; // Denom
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score


                    dt.Rows.Add(row);
                    lineNr++;

                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }

                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");





                // measures_xwalk
                Log("Reading Table [" + Tables[3] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[3] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[3], e);
                    return -1;
                }
                if (reader.FieldCount != 8)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[3]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();
                    // Crosswalk rows need exactly eight fields: condition from column 2, code from
                    // column 3, and column 0 with enclosing quotes removed as the first value.
                    Int32 Condition = getCondition(reader[2].ToString());
                    String MeasureName = reader[3].ToString().Trim().Replace("_", "-");

                    String temp = ((String)reader[0]);
                    if (temp.StartsWith("'"))
                    {
                        row[0] = temp.Substring(1, temp.Length - 2);
                    }
                    else
                    {
                        row[0] = temp;
                    };    // State
                    row[1] = Condition;
                    row[2] = MeasureName;
                    row[3] = 0; // ProviderNum
                    row[8] = ""; // MeasureTitle
                    // A NULL score becomes -1; otherwise the text before any percent sign is used,
                    // and text starting with "N" also gives -1.
                    if (reader.IsDBNull(5))
                    {
                        row[4] = -1f;
                    }
                    else
                    {
                        String tempVar3 = reader[5].ToString().Split('%')[0];
                        if (tempVar3.StartsWith("N"))
                            row[4] = -1.0;
                        else
                            row[4] = Convert.ToDouble(tempVar3); // Score
                    }
                    if (reader.IsDBNull(6) || reader[6].ToString().Length == 0)
                    {
                        row[5] = 0;
                    }
                    else
                    {
                        // Only the first space-separated word is parsed, so "250 patients" gives
                        // 250; text starting with "N" gives -1.
                        String tempVar3 = reader[6].ToString().Split(' ')[0];

                        if (tempVar3.StartsWith("N"))
                            row[5] = -1; // Denom
                        else
                            row[5] = Convert.ToInt32(tempVar3);
                    }
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score


                    dt.Rows.Add(row);
                    lineNr++;
                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }

                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");








                // maxima
                Log("Reading Table [" + Tables[2] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[2] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[2], e);
                    return -1;
                }
                if (reader.FieldCount != 3)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[2]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();
                    // National 30-day rates: any condition other than 1 or 2, including 0, is
                    // labelled "Pn".
                    Int32 Condition = getCondition(reader[0].ToString());
                    String Cond2 = Condition == 1 ? "HA" : Condition == 2 ? "HF" : "Pn";
                    // Character 16 of column 1 decides the kind: "D" gives the mortality prefix
                    // and anything else the readmission prefix, so condition 2 with "D" there
                    // yields "30DAY_MORT_HF". Text shorter than 17 characters throws.
                    String Cond3 = reader[1].ToString().Substring(16, 1).Equals("D") ? "30DAY_MORT_" : "30DAY_READM_";

                    row[0] = "US";
                    row[1] = Condition;
                    row[2] = Cond3 + Cond2;
                    row[3] = 0; // ProviderNum
                    row[5] = 0; // Denom
                    // Column 2 is converted directly; a NULL throws InvalidCastException and fails
                    // the load.
                    row[4] = Convert.ToDouble(reader[2]);
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score

                    dt.Rows.Add(row);
                    lineNr++;
                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }

                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");







                // scores
                Log("Reading Table [" + Tables[1] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[1] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[1], e);
                    return -1;
                }
                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[1]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();
                    Int32 Condition = getCondition(reader[1].ToString());
                    String Cond2 = Condition == 1 ? "HA" : Condition == 2 ? "HF" : "Pn";
                    String Cond3 = reader[2].ToString().Substring(16, 1).Equals("D") ? "30DAY_MORT_" : "30DAY_READM_";

                    row[0] = reader[0]; // State
                    row[1] = Condition;
                    row[2] = Cond3 + Cond2;
                    // The first two letters of column 3 give the comparison code: "Be" gives 1,
                    // "No" gives 2, "Wo" gives 3 and anything else gives 0. Text shorter than two
                    // characters throws.
                    String tempVar = reader[3].ToString().Substring(0, 2);
                    int tempInt = tempVar == "Be" ? 1 : tempVar == "No" ? 2 : tempVar == "Wo" ? 3 : 0;
                    row[3] = tempInt; // Compare
                    // The denominator is copied as read, and the score column is set to 0 for
                    // these state rows.
                    row[5] = reader[4]; // Denom
                    row[4] = 0f; // Score
                    row[6] = 0f; // StdErr
                    row[7] = 0f; // Score

                    dt.Rows.Add(row);
                    lineNr++;
                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }

                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");







                // Hospital compare table
                Log("Reading Table [" + Tables[0] + "] ...");
                sql2 = "SELECT * FROM [" + Tables[0] + "]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[0], e);
                    return -1;
                }
                if (reader.FieldCount != 10)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[0]);
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();
                    // Hospital-level 30-day rows need exactly ten fields; condition and code are
                    // derived as for the two previous tables, and column 9 supplies the hospital
                    // name.
                    Int32 Condition = getCondition(reader[2].ToString());
                    String Cond2 = Condition == 1 ? "HA" : Condition == 2 ? "HF" : "Pn";
                    String Cond3 = reader[3].ToString().Substring(16, 1).Equals("D") ? "30DAY_MORT_" : "30DAY_READM_";

                    String temp = ((String)reader[0]);
                    if (temp.StartsWith("'"))
                    {
                        row[0] = temp.Substring(1, temp.Length - 2);
                    }
                    else
                    {
                        row[0] = temp;
                    };

                    row[1] = Condition;
                    row[2] = Cond3 + Cond2;
                    row[8] = reader.IsDBNull(9) ? "" : reader[9].ToString().Trim(); // Provider/Hospital Name

                    // An empty comparison text means no data: the comparison becomes 4 and every
                    // numeric column becomes -1.
                    if (reader[4].ToString().Length == 0)
                    {
                        row[3] = 4; //DNC
                        row[4] = -1f; // Score
                        row[5] = -1; // Denom
                        row[6] = -1f; // StdErr
                        row[7] = -1f; // Score
                    }
                    else
                    {
                        String tempVar = reader[4].ToString().Substring(0, 2);
                        // "N/" is tested before "No", so "N/A" gives 4 while "No Different" gives
                        // 2; "Be" gives 1, "Wo" gives 3 and anything else gives 0.
                        int tempInt = tempVar == "N/" ? 4 : tempVar == "Be" ? 1 : tempVar == "No" ? 2 : tempVar == "Wo" ? 3 : 0;

                        row[3] = tempInt; // Compare
                        row[5] = reader[8]; // Denom
                        // Scores and standard error are copied only for codes 0 to 3; code 4
                        // stores -1 in all three while still keeping the denominator from column
                        // 8.
                        if (tempInt < 4)
                        {
                            row[4] = reader[5]; // Score
                            row[6] = reader[6]; // StdErr
                            row[7] = reader[7]; // Score
                        }
                        else
                        {
                            row[4] = -1f; // Score
                            row[6] = -1f; // StdErr
                            row[7] = -1f; // Score
                        }
                    }

                    dt.Rows.Add(row);
                    lineNr++;
                    if (lineNr % batch == 0)
                    {
                        Application.DoEvents();
                        if (StopMe)
                        {
                            lineNr = -2;
                            Abort = true;
                        }
                        else
                            bulkCopy.WriteToServer(dt);
                        dt.Clear();
                    }
                }
                Application.DoEvents();
                if (StopMe)
                {
                    lineNr = -2;
                }
                else
                    bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " rows.\n");


                // Clean up
                oledb.Close();
                // Closed here on success and again by the finally block on every path.
                bulkCopy.Close();
                da.Dispose();
            }
            catch (Exception e)
            {
                // Any read, conversion or write error ends the whole method with -1; the logged
                // number is the row count reached in the table being read.
                Log("\nError loading data: " + lineNr + "\n" + e.Message + "\n");
                return -1;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
                if (oledb != null)
                    oledb.Close();
                if (bulkCopy != null)
                    bulkCopy.Close();
            }

            // -2 means stopped. Otherwise Abort switches the result to -1; failing both, the
            // result is the row count of Tables[0], so an empty final table still returns 0 and
            // counts as success.
            if (lineNr == -2)
            {
                Log("\nUser abort load process.\n");
            }
            else
                if (Abort)
                {
                    Log("\nRejected input data, too many fields (" + totalColumns.ToString() + ") at line " + lineNr.ToString());
                    lineNr = -1;
                }
            return lineNr;
        }

        /// <summary>
        /// Load the CMS hospitals into the server. Uses SQLBulkCopy instead of inserts.
        /// </summary>
        /// <returns></returns>
        private Int32 LoadHospitalsBulk(SqlConnection conn)
        {
            // Gets Hospitals_CMS's columns through an empty-result query and fills them by
            // position, as LoadTablesBulk does.
            string sql = "SELECT * from Hospitals_CMS where provid = ''";
            OleDbConnection oledb = null;
            OleDbDataReader reader = null;
            string line = null;
            Int32 lineNr = 0;
            Int32 totalColumns = 0;
            Boolean Abort = false;

            try
            {
                DataTable dt = new DataTable();
                SqlDataAdapter da = new SqlDataAdapter(sql, conn);

                da.Fill(dt);
                // Used only in the rejection message at the end.
                totalColumns = dt.Columns.Count;

                DataRow row;
                SqlCommand cmd;
                String temp;

                // Without column mappings, columns are matched by ordinal, so the positions 0 to
                // 11 below must follow the table's column order.
                SqlBulkCopy bulkCopy = new SqlBulkCopy(conn);
                bulkCopy.DestinationTableName = "Hospitals_CMS";
                bulkCopy.BulkCopyTimeout = global.options.QueryShortTimeout;

                // The table is emptied before the Access file is opened, so a failure to open or
                // read the file leaves Hospitals_CMS empty.
                cmd = new SqlCommand("TRUNCATE TABLE Hospitals_CMS", conn);
                cmd.ExecuteNonQuery();

                // Same provider choice as LoadTablesBulk: Jet for ".mdb" and anything else, ACE
                // only when the name ends exactly in ".accdb".
                String ConnString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filename.Text;
                if (Filename.Text.EndsWith(".accdb"))
                    ConnString = "Provider=Microsoft.ACE.OLEDB.12.0;Persist Security Info=False;Data Source=" + Filename.Text;

                OleDbCommand cmd2;
                string sql2 = null;
                // Read into the access database to get the data

                // Open access database
                try
                {
                    oledb = new OleDbConnection(ConnString);
                    oledb.Open();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot open CMS Database", e);
                    return -1;
                }

                Log("Reading Table [dbo_vwHQI_HOSP] ...");
                sql2 = "SELECT * FROM [dbo_vwHQI_HOSP]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table dbo_vwHQI_HOSP", e);
                    return -1;
                }
                // Exactly 13 fields are required; columns 2 to 4 and 10 to 12 are not used.
                if (reader.FieldCount != 13)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table dbo_vwHQI_HOSP");
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();

                    // The first column is always 0 and column 1 holds the id from source column 0
                    // with any enclosing quotes removed.
                    row[0] = 0;
                    temp = ((String)reader[0]);
                    if (temp.StartsWith("'"))
                    {
                        row[1] = temp.Substring(1, temp.Length - 2);
                    }
                    else
                    {
                        row[1] = temp;
                    }
                    row[2] = reader[1].ToString().Trim();
                    row[3] = reader[5].ToString().Trim();
                    row[4] = reader[6].ToString().Trim();
                    row[5] = reader[7].ToString().Trim();
                    row[6] = "";
                    row[7] = reader[8].ToString().Trim();
                    row[8] = reader[9].ToString().Trim();
                    // Contains does a substring test on the comma list, so with "NJ,NY" a value of
                    // "NY" gives "Y", and an empty state text also gives "Y" because every string
                    // contains the empty string.
                    row[9] = (StatesCSV.Contains((String)row[4]) ? "Y" : "N");
                    row[10] = 0;
                    row[11] = "Y";

                    dt.Rows.Add(row);
                    lineNr++;
                }
                // All hospitals are buffered in memory and written in a single call, with no
                // batching, DoEvents or StopMe checks.
                bulkCopy.WriteToServer(dt);
                dt.Clear();
                reader.Close();
                Log("Loaded " + lineNr + " Hospitals.\n");


                // Clean up
                oledb.Close();
                bulkCopy.Close();
                da.Dispose();
            }
            catch (Exception e)
            {
                // Any failure returns -1, so Load_CMS_DB treats the load as failed and does not
                // save a count.
                Log("\nError loading data.\n" + e.Message + "\n" + line);
                return -1;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
                if (oledb != null)
                    oledb.Close();
            }

            // On success, the returned hospital count is the value Load_CMS_DB saves as LoadedCMS.
            if (lineNr == -2)
            {
                Log("\nUser abort load process.\n");
            }
            else
                if (Abort)
                {
                    Log("\nRejected input data, too many fields (" + totalColumns.ToString() + ") at line " + lineNr.ToString());
                    lineNr = -1;
                }
            return lineNr;
        }


        /// <summary>
        /// Load the CMS footnotes into the server.
        /// </summary>
        /// <returns></returns>
        private Int32 LoadFootnotesBulk(SqlConnection conn)
        {
            // Replaces the FootNotes table with the two columns of the Access footnote table,
            // trimmed, copied by position.
            string sql = "SELECT * from FootNotes where FootNote = ''";
            OleDbConnection oledb = null;
            OleDbDataReader reader = null;
            string line = null;
            Int32 lineNr = 0;
            Int32 totalColumns = 0;
            Boolean Abort = false;

            try
            {
                DataTable dt = new DataTable();
                SqlDataAdapter da = new SqlDataAdapter(sql, conn);

                da.Fill(dt);
                totalColumns = dt.Columns.Count;

                DataRow row;

                SqlBulkCopy bulkCopy = new SqlBulkCopy(conn);
                bulkCopy.DestinationTableName = "FootNotes";
                bulkCopy.BulkCopyTimeout = global.options.QueryShortTimeout;

                // Emptied before the Access file is opened, so any later failure leaves FootNotes
                // empty.
                SqlCommand cmd = new SqlCommand("TRUNCATE TABLE FootNotes", conn);
                cmd.ExecuteNonQuery();

                String ConnString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filename.Text;
                if (Filename.Text.EndsWith(".accdb"))
                    ConnString = "Provider=Microsoft.ACE.OLEDB.12.0;Persist Security Info=False;Data Source=" + Filename.Text;

                OleDbCommand cmd2;
                string sql2 = null;
                // Read into the access database to get the data

                // Open access database
                try
                {
                    oledb = new OleDbConnection(ConnString);
                    oledb.Open();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot open CMS Database", e);
                    return -1;
                }

                Log("Reading Table [dbo_vwHQI_FTNT] ...");
                sql2 = "SELECT * FROM [dbo_vwHQI_FTNT]";
                try
                {
                    cmd2 = new OleDbCommand(sql2, oledb);
                    reader = cmd2.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table dbo_vwHQI_FTNT", e);
                    return -1;
                }
                // Exactly two fields are required.
                if (reader.FieldCount != 2)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table dbo_vwHQI_FTNT");
                    return -1;
                }

                lineNr = 0;
                while (CancelPressed == false && reader.Read())
                {
                    row = dt.NewRow();

                    row[0] = reader[0].ToString().Trim();
                    row[1] = reader[1].ToString().Trim();

                    dt.Rows.Add(row);

                    lineNr++;
                }
                // All footnotes are sent in one write, without batching.
                bulkCopy.WriteToServer(dt);
                dt.Clear();

                reader.Close();
                Log("Loaded " + lineNr + " Footnotes.\n");


                // Clean up
                oledb.Close();
                bulkCopy.Close();
                da.Dispose();
            }
            catch (Exception e)
            {
                Log("\nError loading data.\n" + e.Message + "\n" + line);
                return -1;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
                if (oledb != null)
                    oledb.Close();
            }

            if (lineNr == -2)
            {
                Log("\nUser abort load process.\n");
            }
            else
                if (Abort)
                {
                    Log("\nRejected input data, too many fields (" + totalColumns.ToString() + ") at line " + lineNr.ToString());
                    lineNr = -1;
                }
            // Returns the footnote count; Load_CMS_DB only checks that it is not negative before
            // loading hospitals.
            return lineNr;
        }


        /// <summary>
        /// Let the user browse for the CMS Hospital Compare Database (Access 2007)
        /// </summary>
        private void BrowseFilenameBtn_Click(object sender, System.EventArgs e)
        {
            // If we currently have a value, start at that directory
            if (System.IO.File.Exists(Filename.Text))
                DialogFile.FileName = Filename.Text;
            else
                if (System.IO.Directory.Exists(Filename.Text))
                    DialogFile.InitialDirectory = Filename.Text;

            // Config the dialog and show it
            DialogFile.ValidateNames = true;
            // Opens the dialog modally, already set to the current file, or to its folder when the
            // text names a directory.
            DialogResult MyResult = DialogFile.ShowDialog();

            // If the user didn't cancel, and a file was specified, use it
            if ((MyResult != DialogResult.Cancel) && (!DialogFile.FileName.Equals("")))
            {
                // Only a non-cancelled choice with a file name replaces the text box value.
                Filename.Text = DialogFile.FileName;
            }
        }

        /// <summary>
        /// Checks the inputs, asks for confirmation when several states are chosen, runs the whole
        /// load synchronously, then saves the chosen FIPS codes.
        /// </summary>
        private void btnLoadData_Click(object sender, EventArgs e)
        {
            // Only the length is checked here; a missing or wrong file is first noticed when
            // LoadTablesBulk tries to open it.
            if (Filename.Text.Length < 4)
            {
                MessageBox.Show("Please specify a Hospital Compare Database in MS-Access format.");
                return;
            }
            if (lstStates.SelectedItems.Count < 1)
            {
                MessageBox.Show("Please select at least one State.");
                return;
            }

            // Must run before Load_CMS_DB, which uses StatesCSV through LoadHospitalsBulk and
            // CrunchCMS.
            getStatesList();

            // One abbreviation such as "NY" has length 2 and two give "NJ,NY" with length 5, so a
            // length over 4 means at least two states.
            if (StatesCSV.Length > 4)
            {
                DialogResult yesorno = MessageBox.Show("You have selected more than one state. Continue?", "Warning", MessageBoxButtons.YesNo);
                if (yesorno == DialogResult.No)
                    return;
            }

            // Load_CMS_DB pumps window messages through Application.DoEvents, so the button is
            // disabled to stop a second click from starting a nested load.
            btnLoadData.Enabled = false;
    
            Load_CMS_DB();

            // The FIPS list is saved whether the load succeeded or failed.
            global.options.RegionStateFips = FipsCSV;
            global.options.SaveRegionOptions();

            btnLoadData.Enabled = true;

            // A short beep at 500 Hz for 150 ms marks the end of the load.
            Console.Beep(500, 150);
        }

        /// <summary>
        /// Builds both lists from the selected items in list order, not click order: choosing New
        /// York and New Jersey gives StatesCSV "NJ,NY" and FipsCSV "'34','36'".
        /// </summary>
        private void getStatesList()
        {
            StringBuilder sb = new StringBuilder(100);
            StringBuilder sb2 = new StringBuilder(100);
            for (int i = 0;i < lstStates.SelectedItems.Count;i++)
            {
                // Commas go only between entries, so a single state gives "NY" with no trailing
                // comma.
                if (i > 0)
                    sb.Append(",");
                sb.Append(((KeyValuePair<String, String>)lstStates.SelectedItems[i]).Value);

                if (i > 0)
                    sb2.Append(",");
                sb2.Append("'" + ((KeyValuePair<String, String>)lstStates.SelectedItems[i]).Key + "'");
            }
            StatesCSV = sb.ToString();
            FipsCSV = sb2.ToString();

        }

        /// <summary>
        /// Empties web_data and clears the saved load markers; the discharge data mentioned on the
        /// screen label is not touched here.
        /// </summary>
        private void btnClearData_Click(object sender, EventArgs e)
        {
            try
            {

                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();
                // Uses the shared conn field, replacing any earlier connection object it held.
                SqlCommand cmd = new SqlCommand("TRUNCATE TABLE web_data", conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                cmd.ExecuteNonQuery();
                this.Log("Web-Data table has been cleared.\n");

                // Runs only after the truncate succeeds, so the saved load markers are never
                // cleared while web_data still holds data.
                global.options.ClearLoadsToDatabase();
                
            }
            catch
            {
                // Every error ends up here with the same message and no detail, whether
                // connecting, truncating or clearing the markers failed.
                this.Log("ERROR: Cannot clear Web-Data table.\n");
            }
            finally
            {
                try
                {
                    // Any error while closing, including a connection that was never created, is
                    // swallowed.
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                }
                catch { };
            }
        }

    }
}
