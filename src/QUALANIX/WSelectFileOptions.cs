/*
 * Collects the options for the selected input file before the wizard moves on. The constructor
 * works out the input file's type once, shows either the delimited-text check boxes or a
 * table/worksheet list filled from an OLE DB schema query, and chooses the starting mapping mode.
 * The two mapping radio buttons and the mapping text box all go through ChangeMapping, which loads
 * a mapping file into mappingFromFile, copies its stored settings onto the controls and decides
 * whether Next is enabled. CompleteScreen then builds the Mapping to use from that field and the
 * controls, checks it against the input file, and sets the global flags, current mapping and saved
 * options.
 */
namespace QUALANIX {
    using System;
    using System.Data; 
    using System.Drawing; 
    using System.Windows.Forms;
    using System.Data.OleDb;
    using System.IO;

    using Microsoft.ApplicationBlocks.Data;
    
    /// <summary>
    /// The base class supplies helpPage, Buttons.NextBtn, WorkArea and CompleteScreen, and this
    /// screen uses all of them.
    /// </summary>
    public class WSelectFileOptions : GWizardScreen {

        // This screen allows the user to select options for verifying or mapping the currently selected data file.

        // Private vars 
        private OpenFileDialog DialogMapping;
        private GroupBox DataQualityBox;
        private CheckBox SkipMappingScreens;
        private CheckBox QuoteDelimited;
        private Button BrowseMappingBtn;
        private Label MappingFileLabel;
        private RadioButton UseMappingFile;
        private TextBox MappingFile;
        private CheckBox FirstRowContainsNames;
        private RadioButton UnknownFormatOption;
        private ComboBox TableSelector; 
        private Label TableLabel;
        private Label WindowTitleLabel;

        private System.ComponentModel.IContainer components;
        private Label DisplayMappingInfo;

        private Label QuotedStringsClarification;


        private GroupBox AprdrgBox;
        private RadioButton APRDRG_3m;
        private RadioButton APRDRGFile;
        private Label APRDRGLicense;
        /// <summary>
        /// Set once in the constructor. Both the constructor and CompleteScreen switch on it, and
        /// ChangeMapping compares it with the loaded mapping's type.
        /// </summary>
        private FileType MyFileType;
        private Button EditMapperShortcuts;


        /// <summary>
        /// Reset to null at the start of every ChangeMapping call. It is reassigned only when the
        /// text box names an existing file, so CompleteScreen sees the mapping for the current text
        /// or nothing.
        /// </summary>
        private Mapping mappingFromFile = null; 


        // Constructor
        public WSelectFileOptions() {

            // Call the .NET generated code for placement of interface components and controls            
            InitializeComponent();
            // helpPage is inherited from the wizard base and chooses the help topic for this
            // screen.
            helpPage = Help.Input_File_Format;


            // Display a shortened version of the Filename in the Window's Title
            FileInfo fi = new FileInfo(global.options.SelectedInputFilename);
            string fn = fi.Name; 
            // Long names are cut for the title. A 50-character name becomes "[" plus its first 35
            // characters plus "...]", which is 40 characters in all.
            if (fn != null && fn.Length > 35)
                fn = "[" + fn.Substring(0, 35) + "...]";
            WindowTitleLabel.Text = "Additional Options For: " + fn;


            // Decide which UI controls should be visible based on the input file type
            MyFileType = Mapping.GetFileType(global.options.SelectedInputFilename);

            // A file type with no case here keeps the designer defaults. Under those defaults
            // FirstRowContainsNames is hidden, and QuoteDelimited and the table controls are
            // visible.
            switch (MyFileType) {
                case FileType.CommaSeparatedText:

                    QuoteDelimited.Visible = true;
                    FirstRowContainsNames.Visible = true;
                    TableSelector.Visible = false;
                    TableLabel.Visible = false;

                    QuotedStringsClarification.Visible = true; 
                    
                    break;
                case FileType.Excel:

                    // For Excel the quote option is forced on and locked. The header check box
                    // stays visible but disabled, so it shows its designer default of checked.
                    QuoteDelimited.Visible = false;
                    QuoteDelimited.Checked = true;
                    QuoteDelimited.Enabled = false;
                    FirstRowContainsNames.Visible = true;
                    TableSelector.Visible = true;
                    TableLabel.Visible = true;

                    QuoteDelimited.Enabled = false;
                    FirstRowContainsNames.Enabled = false;

                    TableLabel.Text = "Select Worksheet: ";
                    TableSelector.Enabled = true;

                    // Fill the worksheets list
                    GetTableList(global.options.SelectedInputFilename);

                    QuotedStringsClarification.Visible = false;

                    break;
                case FileType.MSAccess:

                    // Access tables need neither the quote option nor the header option, so both
                    // are hidden and only the table list is offered.
                    QuoteDelimited.Visible = false;
                    FirstRowContainsNames.Visible = false;
                    TableSelector.Visible = true;
                    TableSelector.Enabled = true;
                    TableLabel.Visible = true; 
                    TableLabel.Text = "Select Table: ";

                    GetTableList(global.options.SelectedInputFilename);

                    QuotedStringsClarification.Visible = false;

                    break;
            }


            // When the user toggles whether or not to use a premade mapping the controls enable/disable appropriately
            UseMappingFile.CheckedChanged += new EventHandler(ToggleUseMapping);

            // Both radio buttons sit in the same group box, so switching mode raises
            // CheckedChanged on both. ToggleUseMapping then runs twice, and each run reads only
            // the current state, so the second run gives the same result.
            UnknownFormatOption.CheckedChanged += new EventHandler(ToggleUseMapping); 

            // Changing the file name in the mapping registers as the user has made changes
            MappingFile.TextChanged += new EventHandler(ChangeMapping);

            // Showthe Browse button forn the mapping file                         
            BrowseMappingBtn.Click += new EventHandler(BrowseMappingBtn_Click);

            // The grouper choice starts from the saved default. The second radio button is set to
            // the opposite so exactly one starts checked.
            APRDRG_3m.Checked = global.options.DefaultAPRDRG;
            APRDRGFile.Checked = !APRDRG_3m.Checked;

            // set it initially
            if (ValidFile(global.options.MappingFilename)) {
                UseMappingFile.Checked = true;
                MappingFile.Text = global.options.MappingFilename;
            }
            else
                UnknownFormatOption.Checked = true; 
            

        }




        /// <summary>
        /// In unknown-format mode the mapping-file controls are cleared and locked, and skipping
        /// screens is turned off. In mapping-file mode the controls are unlocked, and ChangeMapping
        /// keeps Next disabled until a valid file has been loaded.
        /// </summary>
        private void ToggleUseMapping(object sender, EventArgs e) {

            if (UnknownFormatOption.Checked) {
                EditMapperShortcuts.Enabled = true;
                SkipMappingScreens.Checked = false;
                SkipMappingScreens.Enabled = false;
                BrowseMappingBtn.Enabled = false;
                MappingFile.Enabled = false; 
                // Clearing the text raises TextChanged when it held a path, so ChangeMapping may
                // run before the explicit call below.
                MappingFile.Text = ""; 
                Buttons.NextBtn.Enabled = true;

                ChangeMapping(null, null);
            }
            else {
                ChangeMapping(null, null);
                SkipMappingScreens.Enabled = true;
                BrowseMappingBtn.Enabled = true;
                MappingFile.Enabled = true;

                EditMapperShortcuts.Enabled = false;                
            }

        }

        /// <summary>
        /// Each call starts from a cleared state with Next disabled. Next is re-enabled only in
        /// unknown-format mode or after a mapping file loads without being rejected.
        /// </summary>
        private void ChangeMapping(object sender, EventArgs e) {

            mappingFromFile = null;
            DisplayMappingInfo.Text = "";
            DisplayMappingInfo.ForeColor = Color.Black; 
            Buttons.NextBtn.Enabled = false;

            if (UnknownFormatOption.Checked) {
                    Buttons.NextBtn.Enabled = true; 
                return; 
            }

            if (ValidFile(MappingFile.Text)) {
                mappingFromFile = new Mapping(MappingFile.Text);

                DisplayMappingInfo.Text = "(Type: " + mappingFromFile.MappingType + "    File: " + mappingFromFile.FileType + ")"; 

                // apply mapping from file options 
                if (MyFileType == mappingFromFile.FileType) {
                    // These settings are applied only when the mapping was saved for the same file
                    // type as the input. Mismatches other than the Access case below are still
                    // accepted, but their type-specific settings are skipped.
                    switch (mappingFromFile.FileType) {
                        case FileType.CommaSeparatedText:
                            QuoteDelimited.Checked = mappingFromFile.quoteDelimitedStrings;
                            FirstRowContainsNames.Checked = mappingFromFile.firstRowIsColumnHeadings;
                            break;
                        case FileType.Excel:
                            // The sheet is selected only if GetTableList found it; otherwise the
                            // current selection stays.
                            SelectTable(mappingFromFile.ExcelSheetName);
                            break;
                        case FileType.MSAccess:
                            SelectTable(mappingFromFile.AccessTableName);
                            break;
                    }
                }
                // other combinations we know won't work 
                else if (MyFileType == FileType.MSAccess && mappingFromFile.MappingType == MappingType.ByPosition) {
                    DisplayMappingInfo.Text = "This mapping file is 'By Position' and can't be used with an Access file.";
                    DisplayMappingInfo.ForeColor = Color.Red;
                    return;
                }



                // CompleteScreen reads only APRDRG_3m to decide Use3MGrouper, so this check box
                // alone carries the mapping's grouper setting.
                APRDRG_3m.Checked = mappingFromFile.Use3MGrouper;

                // We have enough information to save, next is enabled 
                Buttons.NextBtn.Enabled = true; 

            }

            
        
        }

        /// <summary>
        /// Write info about user selections to the master Options structure and SQL database.  
        /// </summary>
        public override void CompleteScreen() {

            Mapping mappingToUse;

            // The loaded mapping is used only in mapping-file mode and only after a load
            // succeeded. Otherwise a fresh Mapping is stamped with the input file's type.
            if (UseMappingFile.Checked && mappingFromFile != null) {
                mappingToUse = mappingFromFile;
            }
            else {
                mappingToUse = new Mapping();
                mappingToUse.FileType = MyFileType; 
            }

            switch (MyFileType) {
                case FileType.CommaSeparatedText:
                    mappingToUse.quoteDelimitedStrings = QuoteDelimited.Checked;
                    mappingToUse.firstRowIsColumnHeadings = FirstRowContainsNames.Checked;
                    break;

                case FileType.Excel:

                    // With no worksheet chosen, returning here skips base.CompleteScreen and the
                    // global updates below.
                    if (TableSelector.Items.Count == 0 || TableSelector.SelectedIndex < 0) {
                        MessageBox.Show("You do not have a worksheet selected for this Excel file.");
                        return;
                    }

                    mappingToUse.ExcelSheetName = TableSelector.SelectedItem.ToString();
                    break;
                case FileType.MSAccess:

                    // The same guard as for Excel applies: an empty or failed table list stops the
                    // screen here.
                    if (TableSelector.Items.Count == 0 || TableSelector.SelectedIndex < 0) {
                        MessageBox.Show("You do not have a table selected for this Access file.");
                        return;
                    }

                    mappingToUse.AccessTableName = TableSelector.SelectedItem.ToString();

                    break;
            }

            // The choice is written both to the mapping and to the saved default, so the next time
            // this screen opens it starts with the same grouper option.
            if (APRDRG_3m.Checked) {
                mappingToUse.Use3MGrouper = true;
                global.options.DefaultAPRDRG = true; 
            }
            else {
                mappingToUse.Use3MGrouper = false;
                global.options.DefaultAPRDRG = false;
            }

            // Once you have a file that has everything else set up, you can see if that file is valid for the selected input file to determine if things are OK or not
            if (mappingToUse.IsValidForFile(global.options.SelectedInputFilename)) {
                global.DataMappingIsPredefined = true; 
                // DataMappingIsPredefined was just set to true, so this reduces to whether
                // SkipMappingScreens is checked.
                global.UseOptionsFileAndSkipScreens = global.DataMappingIsPredefined && SkipMappingScreens.Checked;
                // this is where we save the filename to the otions file
                global.options.MappingFilename = MappingFile.Text; 
            }
            else {
                // only bother the user if they actually asked for us to skip screens 
                if (SkipMappingScreens.Checked)
                    MessageBox.Show("Mapping file from version " + mappingToUse.qimversion + " are not compatible with this software version."); 

                // clear memory of the old filename (in case it was there) 
                global.options.MappingFilename = null; 

                // Clearing the saved filename makes ValidFile(null) return false the next time the
                // screen opens, so it starts in unknown-format mode.
                global.DataMappingIsPredefined = false;
                global.UseOptionsFileAndSkipScreens = false;
            }

            
            // The log entry is written only when screens will actually be skipped.
            if (global.UseOptionsFileAndSkipScreens)
                global.Logger.Log("Skipping wizard screens based on user selection");

            // Pull whatever was saved and use for default initiaization 
            global.CurrentMapping = mappingToUse;

            // Store the selected options in the database
            global.options.SaveFileOptionsToDatabase();

            // This is reached only on the success path; the validation returns above skip it.
            base.CompleteScreen();
        }

        /// <summary>
        /// Display interface for ferretting out a file to load the mapping from 
        /// </summary>
        private void BrowseMappingBtn_Click(object sender, EventArgs e) {

            // Show the dialog initialized to the file or directory if one is specified in the MappingFile box. 
            if (File.Exists(MappingFile.Text))
                DialogMapping.FileName = MappingFile.Text;
            else if (Directory.Exists(MappingFile.Text))
                DialogMapping.InitialDirectory = MappingFile.Text;


            // A path already in the text box seeds the dialog. An existing file preselects the
            // file, and an existing directory sets the starting folder.
            DialogResult dr = DialogMapping.ShowDialog();

            // Copying the chosen path into the text box raises TextChanged, so ChangeMapping loads
            // the file without a separate call here.
            if (dr != DialogResult.Cancel && !DialogMapping.FileName.Equals("")) {
                MappingFile.Text = DialogMapping.FileName;
            }
        }

        /// <summary>
        /// Called to get the list of tables in MSaccess or workbooks in Excel
        /// </summary>
        private void GetTableList(string fn) {

            // The list is cleared first, so a failed query leaves it empty and CompleteScreen then
            // reports that nothing is selected.
            TableLabel.Visible = true;
            TableSelector.Visible = true;
            TableSelector.Items.Clear();
            OleDbConnection conn = null;
            DataTable dt = null;

            try {
                // The same Jet provider opens both Access and Excel files. A name ending in
                // ".xls", in any case such as "data.XLS", also gets the Excel 8.0 extended
                // property.
                string connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fn;
                if (fn.EndsWith(".xls", StringComparison.OrdinalIgnoreCase))
                    connectionString = connectionString + @";Extended Properties=Excel 8.0;";

                conn = new OleDbConnection(connectionString);

                conn.Open();
                // A null restriction array returns every table in the schema, which for Excel is
                // every sheet.
                dt = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                if (dt != null) {

                    string ename; 
                    foreach (DataRow row in dt.Rows) {
                        ename = row["TABLE_NAME"].ToString();

                        // If it's an excel file, we shouldn't have to worry about mysys tables, etc.
                        if (fn.EndsWith(".xls"))
                            TableSelector.Items.Add(ename);
                        else {
                            // ignore system tables in access files 
                            if (ename.StartsWith("MSys") == false)
                                TableSelector.Items.Add(ename);
                        }

                    }

                    // Selecting the first entry means CompleteScreen passes its check unless the
                    // list is empty. SelectTable may move the selection later to match a loaded
                    // mapping.
                    if (TableSelector.Items.Count > 0)
                        TableSelector.SelectedIndex = 0;
                }
            }
            catch (Exception exc) {
                // Any failure opening or querying the file is shown to the user, and the list
                // stays as filled so far.
                global.Logger.ShowError(exc);
            }
            finally {
                // Runs whether or not the query failed. The connection is released and the schema
                // table disposed only if each was created.
                if (conn != null) {
                    conn.Close();
                    conn.Dispose(); 
                }
                if (dt != null)
                    dt.Dispose();
            }

        }

        /// <summary>
        /// Trivial logic for error checking on file string: filename isn't blank, is a file rather than a directory, and exists. 
        /// </summary>
        private bool ValidFile(string fn) {

            // A null path is invalid. The rest is trimmed, so "  a.qim " is checked as "a.qim",
            // and blank paths, paths ending in a backslash and paths to files that do not exist
            // are rejected.
            if (fn == null)
                return false;

            fn = fn.Trim();

            if (fn.Equals("") || fn.EndsWith("\\") || ! File.Exists(fn))
                return false;

            return true;
        }

        /// <summary>
        /// Helper function for load saved mapping from file 
        /// </summary>
        private void SelectTable(string table) {
            // A null name leaves the selection unchanged. The match is exact and case-sensitive,
            // the first match wins, and no match keeps the current item.
            if (table == null)
                return; 
            for (int i = 0; i < TableSelector.Items.Count; i++) {
                if (table != null && table.Equals(TableSelector.Items[i].ToString())) {
                    TableSelector.SelectedIndex = i;
                    return; 
                }
            }
        }


        private void APRDRGLicense_Click(object sender, EventArgs e) {
            // The license form is shown modeless, so the wizard stays usable while it is open.
            Form license = new Show3MLicense();
            license.Show(); 
        }

        private void EditMapperShortcuts_Click(object sender, EventArgs e) {

            try {
                // The shortcut editor is modal with this screen as owner and is disposed when
                // closed. Any exception is shown rather than thrown.
                using (WAutomatchTable LookupTableForm = new WAutomatchTable()) {
                    LookupTableForm.ShowDialog(this);
                }
            }
            catch (Exception exc) {
                global.Logger.ShowError(exc);
            }
        }

        #region Windows_Generated_Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            // Designer components are released only on an explicit dispose, and the base class is
            // always called afterwards.
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.DialogMapping = new System.Windows.Forms.OpenFileDialog();
            this.DataQualityBox = new System.Windows.Forms.GroupBox();
            this.EditMapperShortcuts = new System.Windows.Forms.Button();
            this.DisplayMappingInfo = new System.Windows.Forms.Label();
            this.SkipMappingScreens = new System.Windows.Forms.CheckBox();
            this.BrowseMappingBtn = new System.Windows.Forms.Button();
            this.MappingFileLabel = new System.Windows.Forms.Label();
            this.UseMappingFile = new System.Windows.Forms.RadioButton();
            this.MappingFile = new System.Windows.Forms.TextBox();
            this.UnknownFormatOption = new System.Windows.Forms.RadioButton();
            this.QuoteDelimited = new System.Windows.Forms.CheckBox();
            this.FirstRowContainsNames = new System.Windows.Forms.CheckBox();
            this.TableSelector = new System.Windows.Forms.ComboBox();
            this.TableLabel = new System.Windows.Forms.Label();
            this.WindowTitleLabel = new System.Windows.Forms.Label();
            this.AprdrgBox = new System.Windows.Forms.GroupBox();
            this.APRDRGLicense = new System.Windows.Forms.Label();
            this.APRDRGFile = new System.Windows.Forms.RadioButton();
            this.APRDRG_3m = new System.Windows.Forms.RadioButton();
            this.QuotedStringsClarification = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.DataQualityBox.SuspendLayout();
            this.AprdrgBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 1596);
            // 
            // WorkArea
            // 
            this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.WorkArea.Controls.Add(this.QuotedStringsClarification);
            this.WorkArea.Controls.Add(this.AprdrgBox);
            this.WorkArea.Controls.Add(this.WindowTitleLabel);
            this.WorkArea.Controls.Add(this.DataQualityBox);
            this.WorkArea.Controls.Add(this.FirstRowContainsNames);
            this.WorkArea.Controls.Add(this.QuoteDelimited);
            this.WorkArea.Controls.Add(this.TableLabel);
            this.WorkArea.Controls.Add(this.TableSelector);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(722, 575);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(3216, 46);
            // 
            // DialogMapping
            // 
            this.DialogMapping.Filter = "Quality Indicators Mapping (*.qim) | *.qim";
            // 
            // DataQualityBox
            // 
            this.DataQualityBox.BackColor = System.Drawing.Color.AliceBlue;
            this.DataQualityBox.Controls.Add(this.EditMapperShortcuts);
            this.DataQualityBox.Controls.Add(this.DisplayMappingInfo);
            this.DataQualityBox.Controls.Add(this.SkipMappingScreens);
            this.DataQualityBox.Controls.Add(this.BrowseMappingBtn);
            this.DataQualityBox.Controls.Add(this.MappingFileLabel);
            this.DataQualityBox.Controls.Add(this.UseMappingFile);
            this.DataQualityBox.Controls.Add(this.MappingFile);
            this.DataQualityBox.Controls.Add(this.UnknownFormatOption);
            this.DataQualityBox.Location = new System.Drawing.Point(32, 296);
            this.DataQualityBox.Name = "DataQualityBox";
            this.DataQualityBox.Size = new System.Drawing.Size(536, 224);
            this.DataQualityBox.TabIndex = 20;
            this.DataQualityBox.TabStop = false;
            this.DataQualityBox.Text = "Data Mapping and Crosswalk";
            // 
            // EditMapperShortcuts
            // 
            this.EditMapperShortcuts.Location = new System.Drawing.Point(279, 35);
            this.EditMapperShortcuts.Name = "EditMapperShortcuts";
            this.EditMapperShortcuts.Size = new System.Drawing.Size(169, 23);
            this.EditMapperShortcuts.TabIndex = 18;
            this.EditMapperShortcuts.Text = "Edit Mapper Shortcuts";
            this.EditMapperShortcuts.UseVisualStyleBackColor = true;
            this.EditMapperShortcuts.Click += new System.EventHandler(this.EditMapperShortcuts_Click);
            // 
            // DisplayMappingInfo
            // 
            this.DisplayMappingInfo.Location = new System.Drawing.Point(48, 128);
            this.DisplayMappingInfo.Name = "DisplayMappingInfo";
            this.DisplayMappingInfo.Size = new System.Drawing.Size(432, 23);
            this.DisplayMappingInfo.TabIndex = 17;
            // 
            // SkipMappingScreens
            // 
            this.SkipMappingScreens.BackColor = System.Drawing.Color.AliceBlue;
            this.SkipMappingScreens.Location = new System.Drawing.Point(48, 160);
            this.SkipMappingScreens.Name = "SkipMappingScreens";
            this.SkipMappingScreens.Size = new System.Drawing.Size(408, 24);
            this.SkipMappingScreens.TabIndex = 16;
            this.SkipMappingScreens.Text = "Skip validation and mapping screens (jump to Data Load)";
            this.SkipMappingScreens.UseVisualStyleBackColor = false;
            // 
            // BrowseMappingBtn
            // 
            this.BrowseMappingBtn.BackColor = System.Drawing.Color.AliceBlue;
            this.BrowseMappingBtn.Location = new System.Drawing.Point(400, 96);
            this.BrowseMappingBtn.Name = "BrowseMappingBtn";
            this.BrowseMappingBtn.Size = new System.Drawing.Size(80, 24);
            this.BrowseMappingBtn.TabIndex = 14;
            this.BrowseMappingBtn.Text = "Browse...";
            this.BrowseMappingBtn.UseVisualStyleBackColor = false;
            // 
            // MappingFileLabel
            // 
            this.MappingFileLabel.BackColor = System.Drawing.Color.AliceBlue;
            this.MappingFileLabel.Location = new System.Drawing.Point(56, 96);
            this.MappingFileLabel.Name = "MappingFileLabel";
            this.MappingFileLabel.Size = new System.Drawing.Size(100, 23);
            this.MappingFileLabel.TabIndex = 13;
            this.MappingFileLabel.Text = "Mapping File:";
            // 
            // UseMappingFile
            // 
            this.UseMappingFile.BackColor = System.Drawing.Color.AliceBlue;
            this.UseMappingFile.Location = new System.Drawing.Point(32, 56);
            this.UseMappingFile.Name = "UseMappingFile";
            this.UseMappingFile.Size = new System.Drawing.Size(328, 34);
            this.UseMappingFile.TabIndex = 12;
            this.UseMappingFile.Text = "Use a mapping specified in a file";
            this.UseMappingFile.UseVisualStyleBackColor = false;
            // 
            // MappingFile
            // 
            this.MappingFile.Location = new System.Drawing.Point(168, 96);
            this.MappingFile.Name = "MappingFile";
            this.MappingFile.Size = new System.Drawing.Size(224, 22);
            this.MappingFile.TabIndex = 11;
            // 
            // UnknownFormatOption
            // 
            this.UnknownFormatOption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.UnknownFormatOption.BackColor = System.Drawing.Color.AliceBlue;
            this.UnknownFormatOption.Location = new System.Drawing.Point(32, 32);
            this.UnknownFormatOption.Name = "UnknownFormatOption";
            this.UnknownFormatOption.Size = new System.Drawing.Size(231, 29);
            this.UnknownFormatOption.TabIndex = 7;
            this.UnknownFormatOption.Text = "My data is in an unknown format";
            this.UnknownFormatOption.UseVisualStyleBackColor = false;
            // 
            // QuoteDelimited
            // 
            this.QuoteDelimited.BackColor = System.Drawing.Color.AliceBlue;
            this.QuoteDelimited.Location = new System.Drawing.Point(80, 48);
            this.QuoteDelimited.Name = "QuoteDelimited";
            this.QuoteDelimited.Size = new System.Drawing.Size(424, 24);
            this.QuoteDelimited.TabIndex = 15;
            this.QuoteDelimited.Text = "Values are enclosed in quotes (e.g. \"value1\", \"value2\")";
            this.QuoteDelimited.UseVisualStyleBackColor = false;
            // 
            // FirstRowContainsNames
            // 
            this.FirstRowContainsNames.BackColor = System.Drawing.Color.AliceBlue;
            this.FirstRowContainsNames.Checked = true;
            this.FirstRowContainsNames.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FirstRowContainsNames.Location = new System.Drawing.Point(80, 104);
            this.FirstRowContainsNames.Name = "FirstRowContainsNames";
            this.FirstRowContainsNames.Size = new System.Drawing.Size(231, 24);
            this.FirstRowContainsNames.TabIndex = 10;
            this.FirstRowContainsNames.Text = "First row contains column headers";
            this.FirstRowContainsNames.UseVisualStyleBackColor = false;
            this.FirstRowContainsNames.Visible = false;
            // 
            // TableSelector
            // 
            this.TableSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TableSelector.Location = new System.Drawing.Point(216, 68);
            this.TableSelector.Name = "TableSelector";
            this.TableSelector.Size = new System.Drawing.Size(224, 24);
            this.TableSelector.TabIndex = 21;
            // 
            // TableLabel
            // 
            this.TableLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TableLabel.Location = new System.Drawing.Point(80, 68);
            this.TableLabel.Name = "TableLabel";
            this.TableLabel.Size = new System.Drawing.Size(136, 23);
            this.TableLabel.TabIndex = 22;
            this.TableLabel.Text = "Select Table:";
            this.TableLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // WindowTitleLabel
            // 
            this.WindowTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WindowTitleLabel.Location = new System.Drawing.Point(24, 16);
            this.WindowTitleLabel.Name = "WindowTitleLabel";
            this.WindowTitleLabel.Size = new System.Drawing.Size(496, 32);
            this.WindowTitleLabel.TabIndex = 23;
            this.WindowTitleLabel.Text = "No File Selected";
            // 
            // AprdrgBox
            // 
            this.AprdrgBox.Controls.Add(this.APRDRGLicense);
            this.AprdrgBox.Controls.Add(this.APRDRGFile);
            this.AprdrgBox.Controls.Add(this.APRDRG_3m);
            this.AprdrgBox.Location = new System.Drawing.Point(32, 144);
            this.AprdrgBox.Name = "AprdrgBox";
            this.AprdrgBox.Size = new System.Drawing.Size(520, 120);
            this.AprdrgBox.TabIndex = 24;
            this.AprdrgBox.TabStop = false;
            this.AprdrgBox.Text = "APR-DRG Grouper";
            // 
            // APRDRGLicense
            // 
            this.APRDRGLicense.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.APRDRGLicense.ForeColor = System.Drawing.Color.Blue;
            this.APRDRGLicense.Location = new System.Drawing.Point(48, 56);
            this.APRDRGLicense.Name = "APRDRGLicense";
            this.APRDRGLicense.Size = new System.Drawing.Size(240, 23);
            this.APRDRGLicense.TabIndex = 2;
            this.APRDRGLicense.Text = "(View APR DRG License)";
            this.APRDRGLicense.Click += new System.EventHandler(this.APRDRGLicense_Click);
            // 
            // APRDRGFile
            // 
            this.APRDRGFile.Location = new System.Drawing.Point(24, 80);
            this.APRDRGFile.Name = "APRDRGFile";
            this.APRDRGFile.Size = new System.Drawing.Size(368, 24);
            this.APRDRGFile.TabIndex = 1;
            this.APRDRGFile.Text = "Load APR-DRG values from the data file.  (if available)";
            // 
            // APRDRG_3m
            // 
            this.APRDRG_3m.Location = new System.Drawing.Point(24, 24);
            this.APRDRG_3m.Name = "APRDRG_3m";
            this.APRDRG_3m.Size = new System.Drawing.Size(424, 32);
            this.APRDRG_3m.TabIndex = 0;
            this.APRDRG_3m.Text = "Use the built-in limited APR DRG Grouper provided by 3M (tm)";
            // 
            // QuotedStringsClarification
            // 
            this.QuotedStringsClarification.Location = new System.Drawing.Point(96, 72);
            this.QuotedStringsClarification.Name = "QuotedStringsClarification";
            this.QuotedStringsClarification.Size = new System.Drawing.Size(472, 23);
            this.QuotedStringsClarification.TabIndex = 25;
            this.QuotedStringsClarification.Text = "(Check this box if any values in any record have quotes that must be removed.)";
            // 
            // WSelectFileOptions
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "WSelectFileOptions";
            this.Text = "Input File Format";
            this.WorkArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.DataQualityBox.ResumeLayout(false);
            this.DataQualityBox.PerformLayout();
            this.AprdrgBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

    }
}
