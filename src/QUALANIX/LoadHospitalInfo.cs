/*
 * Dialog that sets region IDs on existing rows of the Hospitals_CMS table from a comma-separated
 * file of provider ID and region ID pairs. Each change to the file name text rechecks that the
 * file exists, then enables or disables the OK button and the green prompt. Load File parses the
 * file one line at a time and checks each region against the region list given to the constructor.
 * For each provider already in the table it runs an UPDATE. Per-line problems and the final counts
 * go to global.Logger and the status label.
 */
namespace QUALANIX {
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Data.SqlClient;
    using System.IO;

    /// <summary>
    /// Facility for maintaining the Hospitals_CMS table.
    /// </summary>
    public class LoadHospitalInfo : QIScreen {

        //---------------------------------------------------------------
        //---------------------Variables---------------------------------
        //---------------------------------------------------------------

        private const string ClickNextMessage = "Click \"Load File\" to continue.";
    
        private OpenFileDialog DialogFile;
        private Label StatusArea;
        private Button BrowseFilenameBtn;
        private TextBox Filename;
        private Label Instructions;
        private Label WindowTitleLabel;
        private Label ExampleLine1;
        private Label label1;
        private GroupBox ExampleBox;
        private Button LoadFileButton;
        private Label FileFormat;
        private System.ComponentModel.IContainer components;

        /// <summary>
        ///  Holds the list of valid region IDs as a single comma separated string.
        /// </summary>
        private string RegionList;

        /// <summary>
        /// ValidRegions is kept as RegionList. The handlers are attached before
        /// FilenameChanged(null, null) runs once, so the OK button starts disabled for the empty
        /// file name.
        /// </summary>
        public LoadHospitalInfo(String ValidRegions) {
            InitializeComponent();
            helpPage = Help.Hospital_Table;
            RegionList = ValidRegions;
            Filename.TextChanged    += new EventHandler(FilenameChanged);
            BrowseFilenameBtn.Click += new EventHandler(BrowseFilenameBtn_Click);
            FilenameChanged(null,null);
            Buttons.BackBtn.Visible = false;
            Buttons.NextBtn.Visible = false;
            Buttons.CancelBtn.Text = "Close";
        }

        /// <summary>
        /// A name passes only if, after trimming, it is non-empty, does not end in a backslash and
        /// File.Exists finds it. Null is rejected before Trim, which would otherwise throw.
        /// </summary>
        private bool ValidFile(String fn) {
            if(fn==null) {
                return false;
            }
            fn = fn.Trim();
            if(fn.Equals("") || fn.EndsWith("\\") || !File.Exists(fn)) { 
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles the Browse button for the csv load file.
        /// </summary>
        private void BrowseFilenameBtn_Click(object sender, System.EventArgs e) {
            // Seeds the dialog from the text box. An existing file is preselected and an existing
            // folder becomes the starting directory; any other text leaves the dialog's earlier
            // settings.
            if(File.Exists(Filename.Text)) {
                DialogFile.FileName         = Filename.Text;
            } else if(Directory.Exists(Filename.Text)) {
                DialogFile.InitialDirectory = Filename.Text;
            }
            DialogFile.ValidateNames    = true;

            DialogResult result = DialogFile.ShowDialog();

            if(result!=DialogResult.Cancel && !DialogFile.FileName.Equals("")) {
                // Setting the text fires TextChanged, so FilenameChanged runs again and updates
                // the OK button and prompt.
                Filename.Text           = DialogFile.FileName;
            }
        }

        /// <summary>
        /// Called when the selected Filename has been changed.  
        /// Enables / Disables the data load buttons.
        /// </summary>
        private void FilenameChanged(Object sender, EventArgs e) {
            if(ValidFile(Filename.Text)) {
                StatusArea.Text         = ClickNextMessage;
                StatusArea.ForeColor    = Color.Green;
                Buttons.OkBtn.Enabled   = true;
            } else {
                // Only the prompt set by the valid branch is cleared, so an error or load result
                // in the status label survives edits to the file name.
                if(StatusArea.Text==ClickNextMessage) {
                    StatusArea.Text     = "";
                    StatusArea.ForeColor= ForeColor;
                }
                Buttons.OkBtn.Enabled   = false;
            }
        }

        /// <summary>
        /// Loads the hospital regions file into the current data source's 
        /// hospitals_cms table.  
        /// It is expected to be a two column comma separated file with:
        /// CMS Provider ID , region ID (integer)
        /// </summary>
        /// <param name="filename">
        /// A valid, full path and filename for the input file.
        /// </param> 
        /// <returns>
        /// True on success, False if there was a problem.
        /// </returns>
        /// <remarks>
        /// Typical file:
        /// 5010017,1
        /// 50100002,2
        /// </remarks>
        private bool LoadFile(String filename) {
            // updates counts rows changed by the UPDATE and errors counts lines rejected by
            // validation. loadError stops the whole file at the first line with too many fields.
            int                 updates             = 0;
            int                 notFound            = 0;
            int                 errors              = 0;
            SqlConnection       connection          = null;
            StreamReader        fileIn              = null;
            bool                loadError           = false;
            bool                ignore              = false;
            char                delimiter           = ',';
            String              useText;

            SqlCommand          commandIn;
            SqlCommand          commandCMS;
            SqlParameter        pCMS;

            SqlParameter        pRegion;
            SqlParameter        pProvider;

            var                 line                = "";
            var                 fieldN              = 0;
            char                currentChar;
            SqlDataReader       dataIn;
            bool                foundRow;

            string              pid                 = null;
            string              reg                 = null;
    
            int                 lineNumber          = 0;

            try {
                connection = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                connection.Open();

                // Both commands and their parameters are built once and reused for every line;
                // only the parameter values change per line.
                useText         = "SELECT provid FROM Hospitals_CMS WHERE provid = @pid";
                commandIn       = new SqlCommand(useText,connection);
                commandIn.CommandTimeout    = global.options.QueryShortTimeout;
                pCMS            = new SqlParameter("@pid", SqlDbType.VarChar, 12);
                commandIn.Parameters.Add(pCMS);

                useText         = "UPDATE Hospitals_CMS SET region_id = @reg WHERE provid = @provid";
                commandCMS = new SqlCommand(useText,connection);
                commandCMS.CommandTimeout   = global.options.QueryShortTimeout;
                pRegion         = new SqlParameter("@reg", SqlDbType.Int);
                pProvider       = new SqlParameter("@provid", SqlDbType.VarChar, 12);
                commandCMS.Parameters.Add(pRegion);
                commandCMS.Parameters.Add(pProvider);

                global.Logger.Log("Loading CMS Hospital Information File.");

                fileIn = new StreamReader(filename);
                while((line = fileIn.ReadLine())!=null && !loadError) {
                    lineNumber++;
                    fieldN = 0;
                    useText = "";
                    #region // initialize variables
                    pid = null;
                    reg = null;
                    ignore = false;
                    #endregion
                    #region // parse the line in a java - like fashion
                    // A trailing comma is appended so the last field is closed by the same
                    // delimiter branch. For example, 5010017,1 becomes 5010017,1, so the first
                    // comma sets pid to 5010017, the second sets reg to 1, and fieldN ends at 2.
                    line = line + ",";
                    foreach(char ch in line) {
                        currentChar = ch;

                        // Commas inside double quotes stay part of the field, and the quote
                        // characters themselves are dropped. A comma reached with fieldN at 2
                        // means a third field: a,b,c becomes a,b,c, and its third comma fails the
                        // whole load.
                        if(!ignore && currentChar==delimiter) {
                            if(fieldN==0) {
                                pid = useText.Trim();
                            } else if(fieldN==1) {
                                reg = useText.Trim();
                            } else {
                                global.Logger.ShowError("Extra text after expected fields on line " + lineNumber);
                                loadError = true;
                                break;
                            }
                            useText = "";
                            fieldN++;
                        } else if(currentChar=='\"') {
                            ignore = !ignore;
                        } else {
                            useText = useText + currentChar; 
                        }
                    }
                    if(loadError) {
                        break;
                    }
                    #endregion
                    #region // verify data
                        // The region is checked before the provider, so a line bad in both reports
                        // only the region. An empty line becomes one comma, leaving pid empty and
                        // reg null, and is logged as region NULL. The lookup matches an ID only
                        // with a comma on each side, so RegionList is expected to wrap every ID,
                        // first and last included, in commas.
                        if(reg==null) {
                            reg = "*NULL";
                        } else if (!RegionList.Contains(","+reg+",")) {
                            // The * prefix marks the region as invalid but keeps the bad text,
                            // which the message recovers with Substring(1).
                            reg = "*" + reg;
                        }
                        if(reg.StartsWith("*")) {
                            global.Logger.ShowError("Invalid Region ID [" + reg.Substring(1) + "] on line " + lineNumber);
                            errors++;
                            continue;
                        } else if(pid == null || pid.Length<6) {
                            if(pid==null) {
                                pid = "NULL";
                            }
                            global.Logger.ShowError("Invalid Provider ID [" + pid + "].");
                            errors++;
                            continue;
                        }
                    #endregion
                    #region // load data
                        pCMS.Value      = pid;    
                        dataIn          = commandIn.ExecuteReader();
                        foundRow        = dataIn.Read();
                        // The reader is closed before the UPDATE runs, because SqlClient allows
                        // only one open reader per connection unless multiple active result sets
                        // are enabled.
                        dataIn.Close();
                        
                        // Providers not found in Hospitals_CMS are skipped without counting as
                        // errors; no rows are inserted.
                        if(foundRow) {
                            pRegion.Value           = reg;
                            pProvider.Value         = (pid==null ? "" : pid);
                            if(commandCMS.ExecuteNonQuery() > 0) {
                                updates++;
                            } else {
                                notFound++;
                            }
                        }
                    #endregion
                }
                fileIn.Close();
                connection.Close();
                #region // update the status message label
                // A format error replaces the counts with a single red message, and the method
                // still returns true.
                if(loadError) {
                    StatusArea.Text = "Format Error with CMS hospital regions file.";
                    global.Logger.Log(StatusArea.Text);
                    StatusArea.ForeColor = Color.Red;
                } else {
                    // For example, 2 rejected lines and 40 updates give "2 Errors, 40 Updated."
                    // followed by the red advice to view the session log.
                    StatusArea.Text = errors + " Errors, " + updates + " Updated. ";
                    if(errors==0) {
                        StatusArea.ForeColor = Color.Blue;
                        StatusArea.Text = StatusArea.Text + " Click Close.";
                    } else {
                        StatusArea.ForeColor = Color.Red;
                        StatusArea.Text = StatusArea.Text + " Close - Cancel - View Session Log.";
                    }
                    global.Logger.Log("Updated CMS hospital table: " + StatusArea.Text);
                }

                #endregion
                return true;
            } catch (Exception e) {
                global.Logger.ShowError(e);
                if(fileIn!=null) {
                    fileIn.Close();
                }
                if(connection!=null) {
                    connection.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// FilenameChanged never disables LoadFileButton, so the file is checked again here. The
        /// status colour and border are reset before loading, and on success LoadFile's result text
        /// gets the "Processed file." prefix.
        /// </summary>
        private void LoadFileButton_Click(object sender, EventArgs e) {
            if(!ValidFile(Filename.Text)) {
                MessageBox.Show("Selected input file does not exist");
                return;
            }
            global.Logger.LogHeading("Loading CMS hospital regions.");
            global.Logger.Log("File: " + Filename.Text);
            StatusArea.ForeColor = ForeColor;
            StatusArea.BorderStyle = BorderStyle.FixedSingle;
            if(LoadFile(Filename.Text)) {
                StatusArea.Text = "Processed file. " + StatusArea.Text;
            }
        }

        #region Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            DialogFile = new OpenFileDialog();
            StatusArea = new Label();
            BrowseFilenameBtn = new Button();
            Filename = new TextBox();
            Instructions = new Label();
            WindowTitleLabel = new Label();
            ExampleLine1 = new Label();
            label1 = new Label();
            ExampleBox = new GroupBox();
            LoadFileButton = new Button();
            FileFormat = new Label();
            WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            ExampleBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // WorkArea
            // 
            WorkArea.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            WorkArea.Controls.Add(FileFormat);
            WorkArea.Controls.Add(StatusArea);
            WorkArea.Controls.Add(LoadFileButton);
            WorkArea.Controls.Add(ExampleBox);
            WorkArea.Controls.Add(WindowTitleLabel);
            WorkArea.Controls.Add(this.BrowseFilenameBtn);
            WorkArea.Controls.Add(this.Filename);
            WorkArea.Controls.Add(this.Instructions);
            WorkArea.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            WorkArea.Location = new Point(0, 0);
            WorkArea.Padding = new Padding(46);
            WorkArea.Size = new Size(569, 333);
            // 
            // Buttons
            // 
            Buttons.Location = new Point(0, 333);
            Buttons.Size = new Size(565, 32);
            // 
            // Banner
            // 
            Banner.Size = new Size(0, 0);
            // 
            // DialogFile
            // 
            DialogFile.Filter = "Text - Comma Separated (*.csv) |*.csv";
            // 
            // StatusArea
            // 
            StatusArea.BackColor = Color.AliceBlue;
            StatusArea.Location = new Point(30, 294);
            StatusArea.Name = "StatusArea";
            StatusArea.Size = new Size(492, 29);
            StatusArea.TabIndex = 19;
            StatusArea.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BrowseFilenameBtn
            // 
            BrowseFilenameBtn.Location = new Point(446, 95);
            BrowseFilenameBtn.Name = "BrowseFilenameBtn";
            BrowseFilenameBtn.Size = new Size(81, 24);
            BrowseFilenameBtn.TabIndex = 18;
            BrowseFilenameBtn.Text = "Browse...";
            // 
            // Filename
            // 
            Filename.CausesValidation = false;
            Filename.Location = new Point(47, 96);
            Filename.Name = "Filename";
            Filename.Size = new Size(376, 22);
            Filename.TabIndex = 17;
            // 
            // Instructions
            // 
            Instructions.Location = new Point(30, 45);
            Instructions.Name = "Instructions";
            Instructions.Size = new Size(500, 48);
            Instructions.TabIndex = 16;
            Instructions.Text = "Use the browse feature to locate the hospital information file.  This file must "
                + "be a text file with comma separated values (.csv).   (Example: C:\\data\\hospital_info.csv)";
            // 
            // WindowTitleLabel
            // 
            WindowTitleLabel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            WindowTitleLabel.Location = new Point(15, 14);
            WindowTitleLabel.Name = "WindowTitleLabel";
            WindowTitleLabel.Size = new Size(515, 23);
            WindowTitleLabel.TabIndex = 23;
            WindowTitleLabel.Text = "Load CMS Hospital Regions";
            // 
            // ExampleLine1
            // 
            ExampleLine1.Font = new Font("Courier New", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ExampleLine1.Location = new Point(6, 36);
            ExampleLine1.Name = "ExampleLine1";
            ExampleLine1.Size = new Size(119, 18);
            ExampleLine1.TabIndex = 30;
            ExampleLine1.Text = "2088903,2";
            // 
            // label1
            // 
            label1.Font = new Font("Courier New", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.Location = new Point(6, 18);
            label1.Name = "label1";
            label1.Size = new Size(136, 18);
            label1.TabIndex = 31;
            label1.Text = "2088902,4";
            // 
            // ExampleBox
            // 
            ExampleBox.Controls.Add(ExampleLine1);
            ExampleBox.Controls.Add(label1);
            ExampleBox.Location = new Point(42, 195);
            ExampleBox.Name = "ExampleBox";
            ExampleBox.Size = new Size(155, 70);
            ExampleBox.TabIndex = 32;
            ExampleBox.TabStop = false;
            ExampleBox.Text = "Example";
            // 
            // LoadFileButton
            // 
            LoadFileButton.Location = new Point(446, 125);
            LoadFileButton.Name = "LoadFileButton";
            LoadFileButton.Size = new Size(81, 24);
            LoadFileButton.TabIndex = 33;
            LoadFileButton.Text = "Load File";
            LoadFileButton.Click += new EventHandler(LoadFileButton_Click);
            // 
            // FileFormat
            // 
            FileFormat.Location = new Point(30, 145);
            FileFormat.Name = "FileFormat";
            FileFormat.Size = new Size(402, 41);
            FileFormat.TabIndex = 34;
            FileFormat.Text = "Hospitals must be on separate lines with comma separated fields for Provider ID "
                + "and region code.";
            // 
            // LoadHospitalInfo
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(565, 365);
            this.Name = "LoadHospitalInfo";
            this.Text = "Load CMS Hospital Regions";
            WorkArea.ResumeLayout(false);
            WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            ExampleBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
