/*
 * Implements the wizard screen where the user picks an input data file and, optionally, a saved
 * mapping file. The constructor wires the change handlers and then restores the previous session's
 * choices, which fires those handlers. FilenameChanged finds the file type and sets up its
 * options, filling the sheet or table list through GetTableList over OLE DB. ToggleUseMapping and
 * ChangeMapping load the chosen mapping and decide whether Next is enabled. ValidateUserInput
 * builds the Mapping that is stored in global.CurrentMapping, and CompleteScreen saves the
 * selections to the options store for next time.
 */
using System;
using System.Data;
using System.IO;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace QUALANIX
{
    /// <summary>
    /// Wizard screen for selecting an input file and mapping options.
    /// </summary>
    public class WSelectFile : GWizardScreen
    {
        FileType MyFileType;                    // The type of input file this is.
        /// <summary>
        /// Rebuilt by ChangeMapping, which sets it to null first on every call, so it only holds a
        /// Mapping when the current MappingFile text named an existing file; ValidateUserInput
        /// reads it.
        /// </summary>
        Mapping mappingFromFile;                // If the user selects a map this is it.

        public WSelectFile()
        {
            this.InitializeComponent();
            helpPage = Help.Select_Input_File;
            this.Filename.TextChanged += new EventHandler(this.FilenameChanged);
            this.UseMappingFile.CheckedChanged += new System.EventHandler(this.ToggleUseMapping);
            this.UnknownFormatOption.CheckedChanged += new System.EventHandler(this.ToggleUseMapping);
            this.MappingFile.TextChanged += new System.EventHandler(this.ChangeMapping);
            this.BrowseMappingBtn.Click += new System.EventHandler(this.BrowseMappingBtn_Click);
            
            // The handlers are wired before this block on purpose: setting Filename.Text runs
            // FilenameChanged, which sets MyFileType and fills TableSelector, so the saved table
            // name can then be matched against the filled list.
            if (global.options.SelectedInputFilename != null)
            {
                /* Set the file options based on the previous choice */
                FirstRowContainsNames.Checked = global.options.SelectedInputHeaders;
                QuoteDelimited.Checked = global.options.SelectedInputQuotes;
                Filename.Text = global.options.SelectedInputFilename;
                if (global.options.SelectedInputTable != null)
                {
                    TableSelector.Text = global.options.SelectedInputTable;
                }
            }

            // This comes after the input file is restored so that ChangeMapping, reached through
            // the MappingFile.TextChanged event, compares the mapping's file type against an
            // already known MyFileType.
            if (ValidFile(global.options.MappingFilename))
            {
                // Last time the user selected a mapping file.
                UseMappingFile.Checked = true;
                MappingFile.Text = global.options.MappingFilename;
            }
            else
            {
                // Checking this radio button raises CheckedChanged, so ToggleUseMapping runs and
                // disables and clears the mapping file controls.
                UnknownFormatOption.Checked = true;
            }
            // Set after the radio buttons, so this saved value is applied after ToggleUseMapping
            // has run.
            SkipMappingScreens.Checked = global.UseOptionsFileAndSkipScreens;
        }

        /// <summary>
        /// See if the named file is valid: A valid file has a name that doesn't end in a slash 
        /// and points to a file that exists.
        /// </summary>
        /// <param name="fn">Filename to check</param>
        /// <returns>true if it looks like a valid file.</returns>
        private bool ValidFile(string fn)
        {
            // A null, blank or directory-like name counts as invalid; the name is trimmed first,
            // so "  C:\data\ " is rejected by the trailing slash test.
            if (fn == null) return false;
            fn = fn.Trim();
            if (fn.Equals("") || fn.EndsWith("\\") || !File.Exists(fn)) return false;
            return true;
        }

        /// <summary>
        /// Provide a Browse dialog for selecting the input file.
        /// </summary>
        private void BrowseFilenameBtn_Click(object sender, EventArgs e)
        {
            // Starts the dialog at the typed file if it exists, or at the typed folder; otherwise
            // the dialog keeps its own default location.
            if (File.Exists(this.Filename.Text))
            {
                this.DialogFile.FileName = this.Filename.Text;
            }
            else if (Directory.Exists(this.Filename.Text))
                this.DialogFile.InitialDirectory = this.Filename.Text;
            this.DialogFile.ValidateNames = true;
            DialogResult result = this.DialogFile.ShowDialog();
            // Assigning Filename.Text raises TextChanged, so FilenameChanged re-checks the new
            // file and sets up its options.
            if (result != DialogResult.Cancel && !this.DialogFile.FileName.Equals(""))
                this.Filename.Text = this.DialogFile.FileName;
        }

        /// <summary>
        /// Get the file selected and figure out the file name and type. Populate
        /// the drop down with the available file names. If the new name is a valid file
        /// then Allow the user to move on.
        /// </summary>
        private void FilenameChanged(object sender, EventArgs e)
        {
            if (ValidFile(this.Filename.Text))
            {
                // The file type is stored in MyFileType, which ChangeMapping and ValidateUserInput
                // later compare and switch on. For a type outside these three cases no controls
                // change, but Next is still enabled below.
                this.MyFileType = Mapping.GetFileType(this.Filename.Text);
                switch (this.MyFileType)
                {
                    case FileType.CommaSeparatedText:
                        FirstRowContainsNames.Visible = true;
                        FirstRowContainsNames.Enabled = true;
                        QuoteDelimited.Visible = true;
                        QuoteDelimited.Enabled = true;
                        QuotedStringsClarification.Visible = true;
                        lbl_XLS_CSV_Warning.Visible = true;
                        TableSelector.Visible = false;
                        TableLabel.Visible = false;
                        break;
                    case FileType.Excel:
                        FirstRowContainsNames.Visible = true;
                        FirstRowContainsNames.Enabled = true;
                        QuoteDelimited.Visible = false;
                        // Excel values are always treated as quote-delimited, and the box is
                        // hidden and locked so the user cannot change it.
                        QuoteDelimited.Checked = true;
                        QuoteDelimited.Enabled = false;
                        QuotedStringsClarification.Visible = false;
                        TableSelector.Visible = true;
                        lbl_XLS_CSV_Warning.Visible = true;
                        TableLabel.Visible = true;
                        TableLabel.Text = "Select Worksheet: ";
                        TableSelector.Enabled = true;
                        // Fills the worksheet list and selects the first entry, which
                        // ChangeMapping may later replace with the sheet named in a mapping file.
                        GetTableList(this.Filename.Text);
                        break;
                    case FileType.MSAccess:
                        QuoteDelimited.Visible = false;
                        FirstRowContainsNames.Visible = false;
                        TableSelector.Visible = true;
                        TableSelector.Enabled = true;
                        TableLabel.Visible = true;
                        TableLabel.Text = "Select Table: ";
                        GetTableList(this.Filename.Text);
                        QuotedStringsClarification.Visible = false;
                        lbl_XLS_CSV_Warning.Visible = false;
                        break;
                }
                // Next depends only on the input file being valid here; ChangeMapping can disable
                // it again when a mapping file is in use.
                Buttons.NextBtn.Enabled = true;
                lblNoFile.Visible = false;
            }
            else
            {
                Buttons.NextBtn.Enabled = false;
                lblNoFile.Visible = true;
            }
        }

        /// <summary>
        /// Get the table names from the current file and populate the list so to let 
        /// the user select one.
        /// </summary>
        /// <param name="fn">Source file to get table names from.</param>
        private  void GetTableList(string fn)
        {
            TableLabel.Visible = true;
            TableSelector.Visible = true;
            // The list is cleared before the connection is opened, so if opening fails the list
            // stays empty and ValidateUserInput will refuse to continue for Excel or Access files.
            TableSelector.Items.Clear();
            OleDbConnection dbConnection = null;
            DataTable dt = null;
            try
            {
                // The provider is chosen from the extension: "data.xls" uses Jet with Excel 8.0
                // properties, "data.xlsx" uses ACE with Excel 12.0 and HDR=YES, "data.accdb" uses
                // plain ACE, and any other name, such as "data.mdb", keeps the plain Jet string.
                string connectstring = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fn;
                // String for Excel 2007 files
                string connectstring2007 = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fn + ";Extended Properties=\"Excel 12.0;HDR=YES\";";
                string connectstringmdb = "Provider=Microsoft.ACE.OLEDB.12.0;Persist Security Info=False;Data Source=" + fn;
                // A name ending in ".xlsx" does not end in ".xls", so only one of the two Excel
                // branches applies to a given file.
                if (fn.EndsWith(".xls", StringComparison.OrdinalIgnoreCase))
                {
                    connectstring += ";Extended Properties=Excel 8.0;";
                }
                // Using 2007 connection string if using a .xlsx file
                if (fn.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
                {
                    connectstring = connectstring2007;
                }
                if (fn.EndsWith(".accdb"))
                {
                    connectstring = connectstringmdb;
                }
                dbConnection = new OleDbConnection(connectstring);
                dbConnection.Open();
                // With the Tables schema GUID and no restrictions, each returned row describes one
                // table, and for Excel files one worksheet or named range, with its name in
                // TABLE_NAME.
                dt = dbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        string tableName = dr["TABLE_NAME"].ToString();
                        // Show Excel tables
                        if (fn.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) || fn.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
                        {
                            TableSelector.Items.Add(tableName);
                        }
                        // Hide internal Access tables (start with MSys)
                        else if (!tableName.StartsWith("MSys"))
                        {
                            TableSelector.Items.Add(tableName);
                        }
                    }
                    if (TableSelector.Items.Count > 0)
                    {
                        TableSelector.SelectedIndex = 0;        // Start with the first one highlighted
                    }
                    else
                    {
                        MessageBox.Show("No tables found. Make sure no other program has the target mdb file open and try again.", "No Tables Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any OLE DB failure, such as a missing provider or a locked file, is reported
                // through the logger rather than thrown out of the change event.
                global.Logger.ShowError(ex);
            }
            finally
            {
                // Runs whether or not the schema read succeeded, so the file is not left open by
                // this screen.
                if (dbConnection != null)
                {
                    dbConnection.Close();
                    dbConnection.Dispose();
                }
                if (dt != null)
                {
                    dt.Dispose();
                }
            }
        }

        /// <summary>
        /// Select an item in the source list, if it is there.
        /// </summary>
        /// <param name="table">name of the item to find.</param>
        private  void SelectTable(string table)
        {
            if (table == null) return;
            // Matching is exact and case-sensitive against the listed names; when nothing matches,
            // the current selection is left as it was.
            for (int i = 0; i < TableSelector.Items.Count; i++)
            {
                if (table != null && table.Equals(TableSelector.Items[i].ToString()))
                {
                    TableSelector.SelectedIndex = i;
                    break;
                }
            }
        }


        /// <summary>
        /// enable or disable the mapping file controls when the "use mapping file" radio
        /// button changes.
        /// </summary>
        private void ToggleUseMapping(object sender, EventArgs e)
        {
            // Both radio buttons are wired to this handler, so one switch of option calls it
            // twice; it reads the checked state instead of the sender, so both calls end the same
            // way.
            if (UnknownFormatOption.Checked)
            {
                EditMapperShortcuts.Enabled = true;
                SkipMappingScreens.Checked = false;
                SkipMappingScreens.Enabled = false;
                BrowseMappingBtn.Enabled = false;
                MappingFile.Enabled = false;
                // Clearing the text can itself raise TextChanged and run ChangeMapping; the
                // explicit call below makes sure it runs even when the text was already empty.
                MappingFile.Text = "";
                Buttons.NextBtn.Enabled = true;
                ChangeMapping(null, null);
            }
            else
            {
                // When switching to a mapping file, Next stays disabled until ChangeMapping finds
                // a valid file.
                ChangeMapping(null, null);
                SkipMappingScreens.Enabled = true;
                BrowseMappingBtn.Enabled = true;
                MappingFile.Enabled = true;
                EditMapperShortcuts.Enabled = false;
            }
        }

        /// <summary>
        /// See if the mapping has changed and if so synchronize the drop down.
        /// </summary>
        private void ChangeMapping(object sender, EventArgs e)
        {
            // All mapping state is reset first, so any early exit or invalid file leaves no stale
            // mapping and Next disabled.
            mappingFromFile = null;
            DisplayMappingInfo.Text = "";
            DisplayMappingInfo.ForeColor = Color.Black;
            Buttons.NextBtn.Enabled = false;

            if (UnknownFormatOption.Checked)
            {
                // We want to look at DischargeStep screen
                Buttons.NextBtn.Enabled = true;
                return;
            }

            if (ValidFile(MappingFile.Text))
            {
                // Loading the mapping also shows its mapping type and file type in the info label.
                mappingFromFile = new Mapping(MappingFile.Text);
                DisplayMappingInfo.Text = "(Type: " + mappingFromFile.MappingType.ToString() + "    File: " + mappingFromFile.FileType.ToString() + ")";
                // Settings are copied onto the screen only when the mapping was made for the same
                // kind of file; for example, a CSV mapping supplies the quote and header checkbox
                // values.
                if (this.MyFileType == mappingFromFile.FileType)
                {
                    switch (mappingFromFile.FileType)
                    {
                        case FileType.CommaSeparatedText:
                            this.QuoteDelimited.Checked = mappingFromFile.quoteDelimitedStrings;
                            this.FirstRowContainsNames.Checked = mappingFromFile.firstRowIsColumnHeadings;
                            break;
                        case FileType.Excel:
                            this.SelectTable(mappingFromFile.ExcelSheetName);
                            break;
                        case FileType.MSAccess:
                            this.SelectTable(mappingFromFile.AccessTableName);
                            break;
                    }
                }
                else
                {
                    // Of the mismatched combinations, only a 'By Position' mapping against an
                    // Access file is rejected. Other mismatches are accepted without copying any
                    // settings.
                    if (MyFileType == FileType.MSAccess && mappingFromFile.MappingType == MappingType.ByPosition)
                    {
                        DisplayMappingInfo.Text = "This mapping file is 'By Position' and can't be used with an Access file.";
                        DisplayMappingInfo.ForeColor = Color.Red;
                        return;
                    }
                }
                // The selected mapping file looks OK.
                Buttons.NextBtn.Enabled = true;
            }
        }

        /// <summary>
        /// Browse for mapping files.
        /// </summary>
        private void BrowseMappingBtn_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(MappingFile.Text))
            {
                DialogMapping.FileName = MappingFile.Text;
            }
            else if (System.IO.Directory.Exists(MappingFile.Text))
                this.DialogMapping.InitialDirectory = MappingFile.Text;
            DialogResult result = DialogMapping.ShowDialog();
            // Assigning MappingFile.Text raises TextChanged, which runs ChangeMapping for the
            // chosen file.
            if (result != DialogResult.Cancel && !this.DialogMapping.FileName.Equals(""))
                this.MappingFile.Text = DialogMapping.FileName;
        }

        /// <summary>
        /// Make sure we have a valid input file
        /// </summary>
        /// <returns>bool</returns>
        public override bool ValidateUserInput()
        {
            if (!ValidFile(Filename.Text))
            {
                MessageBox.Show("Selected input file does not exist");
                return false;
            }

            // Excel and Access inputs both need a selected entry in TableSelector, because the
            // switch below reads SelectedItem.
            if (MyFileType == FileType.Excel)
            {
                if (TableSelector.Items.Count == 0 || TableSelector.SelectedIndex < 0)
                {
                    MessageBox.Show("You do not have a worksheet selected for this Excel file.");
                    return false;
                }
            }

            if (MyFileType == FileType.MSAccess)
            {
                if (TableSelector.Items.Count == 0 || TableSelector.SelectedIndex < 0)
                {
                    MessageBox.Show("You do not have a table selected for this Access Database.");
                    return false;
                }
            }

            Mapping m;
            // The loaded mapping is used only when the mapping radio button is on. Otherwise, or
            // if no mapping loaded, a blank Mapping is made for the current file type.
            if (UseMappingFile.Checked && mappingFromFile != null)
            {
                m = mappingFromFile;
            }
            else
            {
                m = new Mapping();
                m.FileType = this.MyFileType;
            }
            // The same object is stored before its fields are filled, so the settings assigned
            // below show through global.CurrentMapping, and they replace any values the loaded
            // mapping carried.
            global.CurrentMapping = m;

            switch (MyFileType)
            {
                case FileType.CommaSeparatedText:
                    m.quoteDelimitedStrings = QuoteDelimited.Checked;
                    m.firstRowIsColumnHeadings = FirstRowContainsNames.Checked;
                    break;
                case FileType.Excel:
                    m.ExcelSheetName = TableSelector.SelectedItem.ToString();
                    global.options.SelectedInputTable = m.ExcelSheetName;
                    break;
                case FileType.MSAccess:
                    m.AccessTableName = TableSelector.SelectedItem.ToString();
                    global.options.SelectedInputTable = m.AccessTableName;
                    break;
            }

            // The predefined and skip flags depend only on this check. A failed check blocks the
            // screen only when the user asked to skip the mapping screens; otherwise it continues
            // with a non-predefined mapping.
            if (m.IsValidForFile(Filename.Text))
            {
                /* Leave in select screen as well */
                global.DataMappingIsPredefined = true;
                global.UseOptionsFileAndSkipScreens = global.DataMappingIsPredefined &&
                    SkipMappingScreens.Checked;
                global.options.MappingFilename = MappingFile.Text;
            }
            else
            {
                global.options.MappingFilename = null;
                global.DataMappingIsPredefined = false;
                global.UseOptionsFileAndSkipScreens = false;
                if (SkipMappingScreens.Checked)
                {
                    MessageBox.Show("Mapping file from version " + m.qimversion + " are not compatible with this software version.");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Store selections for next time.
        /// </summary>
        public override void CompleteScreen()
        {
            // Stores the values exactly as shown on screen; for an Excel file QuoteDelimited was
            // forced to checked by FilenameChanged.
            global.options.SelectedInputFilename = Filename.Text;
            global.Logger.Log("User has selected file: " + global.options.SelectedInputFilename);
            global.options.SelectedInputQuotes = QuoteDelimited.Checked;
            global.options.SelectedInputHeaders = FirstRowContainsNames.Checked;
            // SkipNextScreen is only ever set to true here, never cleared.
            if (global.UseOptionsFileAndSkipScreens)
            {
                /* 
                 * They picked an option file, so skip the Select Mapping screen as well,
                 * use the options that were saved to the file.
                 */
                global.SkipNextScreen = true;
                global.Logger.Log("Skipping wizard screens based on user selection");
            }
            // Saves the options after all fields are set, and before the base class completes the
            // screen.
            global.options.SaveFileOptionsToDatabase();
            base.CompleteScreen();
        }

        #region WinForms Designer Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // When disposing is true, designer-created components are released before the base
            // form cleans up its own resources.
            if( disposing )
            {
                if(components != null)
                {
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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSelectFile));
            this.DialogFile = new System.Windows.Forms.OpenFileDialog();
            this.DialogMapping = new System.Windows.Forms.OpenFileDialog();
            this.ExampleFilename = new System.Windows.Forms.Label();
            this.BrowseFilenameBtn = new System.Windows.Forms.Button();
            this.Filename = new System.Windows.Forms.TextBox();
            this.Instructions = new System.Windows.Forms.Label();
            this.WindowTitleLabel = new System.Windows.Forms.Label();
            this.QuotedStringsClarification = new System.Windows.Forms.Label();
            this.lblNoFile = new System.Windows.Forms.Label();
            this.FirstRowContainsNames = new System.Windows.Forms.CheckBox();
            this.QuoteDelimited = new System.Windows.Forms.CheckBox();
            this.TableLabel = new System.Windows.Forms.Label();
            this.gbxFileOptions = new System.Windows.Forms.GroupBox();
            this.lbl_XLS_CSV_Warning = new System.Windows.Forms.Label();
            this.TableSelector = new System.Windows.Forms.ComboBox();
            this.DataQualityBox = new System.Windows.Forms.GroupBox();
            this.EditMapperShortcuts = new System.Windows.Forms.Button();
            this.DisplayMappingInfo = new System.Windows.Forms.Label();
            this.SkipMappingScreens = new System.Windows.Forms.CheckBox();
            this.BrowseMappingBtn = new System.Windows.Forms.Button();
            this.UseMappingFile = new System.Windows.Forms.RadioButton();
            this.MappingFile = new System.Windows.Forms.TextBox();
            this.UnknownFormatOption = new System.Windows.Forms.RadioButton();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.gbxFileOptions.SuspendLayout();
            this.DataQualityBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 1596);
            // 
            // WorkArea
            // 
            this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.WorkArea.Controls.Add(this.DataQualityBox);
            this.WorkArea.Controls.Add(this.gbxFileOptions);
            this.WorkArea.Controls.Add(this.WindowTitleLabel);
            this.WorkArea.Controls.Add(this.ExampleFilename);
            this.WorkArea.Controls.Add(this.BrowseFilenameBtn);
            this.WorkArea.Controls.Add(this.Filename);
            this.WorkArea.Controls.Add(this.Instructions);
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
            // DialogFile
            // 
            this.DialogFile.Filter = "Text - Comma Separated (*.txt, *.csv) |*.csv;*.txt| Excel (*.xls) |*.xls| Excel Workbook (*.xlsx) |*.xlsx| MS Access (*.mdb, *.acddb) |*.mdb;*.accdb | MS Access 2007-2010 (*.accdb) |*.accdb";
            // 
            // DialogMapping
            // 
            this.DialogMapping.Filter = "Quality Indicators Mapping (*.qim) | *.qim";
            // 
            // ExampleFilename
            // 
            this.ExampleFilename.BackColor = System.Drawing.Color.AliceBlue;
            this.ExampleFilename.Location = new System.Drawing.Point(69, 115);
            this.ExampleFilename.Name = "ExampleFilename";
            this.ExampleFilename.Size = new System.Drawing.Size(305, 16);
            this.ExampleFilename.TabIndex = 19;
            this.ExampleFilename.Text = "(Example: C:\\data\\mydatafile.xls)";
            // 
            // BrowseFilenameBtn
            // 
            this.BrowseFilenameBtn.Location = new System.Drawing.Point(611, 154);
            this.BrowseFilenameBtn.Name = "BrowseFilenameBtn";
            this.BrowseFilenameBtn.Size = new System.Drawing.Size(81, 24);
            this.BrowseFilenameBtn.TabIndex = 18;
            this.BrowseFilenameBtn.Text = "Browse...";
            this.BrowseFilenameBtn.Click += new System.EventHandler(this.BrowseFilenameBtn_Click);
            // 
            // Filename
            // 
            this.Filename.CausesValidation = false;
            this.Filename.Location = new System.Drawing.Point(72, 156);
            this.Filename.Name = "Filename";
            this.Filename.Size = new System.Drawing.Size(533, 22);
            this.Filename.TabIndex = 17;
            // 
            // Instructions
            // 
            this.Instructions.Location = new System.Drawing.Point(69, 48);
            this.Instructions.Name = "Instructions";
            this.Instructions.Size = new System.Drawing.Size(548, 48);
            this.Instructions.TabIndex = 16;
            this.Instructions.Text = resources.GetString("Instructions.Text");
            // 
            // WindowTitleLabel
            // 
            this.WindowTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WindowTitleLabel.Location = new System.Drawing.Point(15, 10);
            this.WindowTitleLabel.Name = "WindowTitleLabel";
            this.WindowTitleLabel.Size = new System.Drawing.Size(271, 23);
            this.WindowTitleLabel.TabIndex = 23;
            this.WindowTitleLabel.Text = "Select Discharge Data";
            // 
            // QuotedStringsClarification
            // 
            this.QuotedStringsClarification.Location = new System.Drawing.Point(87, 74);
            this.QuotedStringsClarification.Name = "QuotedStringsClarification";
            this.QuotedStringsClarification.Size = new System.Drawing.Size(472, 23);
            this.QuotedStringsClarification.TabIndex = 30;
            this.QuotedStringsClarification.Text = "(Check this box if any values in any record have quotes that must be removed.)";
            this.QuotedStringsClarification.Visible = false;
            // 
            // lblNoFile
            // 
            this.lblNoFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoFile.Location = new System.Drawing.Point(51, 32);
            this.lblNoFile.Name = "lblNoFile";
            this.lblNoFile.Size = new System.Drawing.Size(245, 17);
            this.lblNoFile.TabIndex = 29;
            this.lblNoFile.Text = "No File Selected";
            // 
            // FirstRowContainsNames
            // 
            this.FirstRowContainsNames.BackColor = System.Drawing.Color.AliceBlue;
            this.FirstRowContainsNames.Checked = true;
            this.FirstRowContainsNames.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FirstRowContainsNames.Location = new System.Drawing.Point(64, 24);
            this.FirstRowContainsNames.Name = "FirstRowContainsNames";
            this.FirstRowContainsNames.Size = new System.Drawing.Size(231, 24);
            this.FirstRowContainsNames.TabIndex = 26;
            this.FirstRowContainsNames.Text = "First row contains column headers";
            this.FirstRowContainsNames.UseVisualStyleBackColor = false;
            this.FirstRowContainsNames.Visible = false;
            // 
            // QuoteDelimited
            // 
            this.QuoteDelimited.BackColor = System.Drawing.Color.AliceBlue;
            this.QuoteDelimited.Location = new System.Drawing.Point(64, 51);
            this.QuoteDelimited.Name = "QuoteDelimited";
            this.QuoteDelimited.Size = new System.Drawing.Size(424, 24);
            this.QuoteDelimited.TabIndex = 27;
            this.QuoteDelimited.Text = "Values are enclosed in quotes (e.g. \"value1\", \"value2\")";
            this.QuoteDelimited.UseVisualStyleBackColor = false;
            this.QuoteDelimited.Visible = false;
            // 
            // TableLabel
            // 
            this.TableLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TableLabel.Location = new System.Drawing.Point(7, 55);
            this.TableLabel.Name = "TableLabel";
            this.TableLabel.Size = new System.Drawing.Size(166, 23);
            this.TableLabel.TabIndex = 28;
            this.TableLabel.Text = "Select Table:";
            this.TableLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.TableLabel.Visible = false;
            // 
            // gbxFileOptions
            // 
            this.gbxFileOptions.Controls.Add(this.lbl_XLS_CSV_Warning);
            this.gbxFileOptions.Controls.Add(this.lblNoFile);
            this.gbxFileOptions.Controls.Add(this.QuotedStringsClarification);
            this.gbxFileOptions.Controls.Add(this.QuoteDelimited);
            this.gbxFileOptions.Controls.Add(this.FirstRowContainsNames);
            this.gbxFileOptions.Controls.Add(this.TableSelector);
            this.gbxFileOptions.Controls.Add(this.TableLabel);
            this.gbxFileOptions.Location = new System.Drawing.Point(34, 201);
            this.gbxFileOptions.Name = "gbxFileOptions";
            this.gbxFileOptions.Size = new System.Drawing.Size(658, 174);
            this.gbxFileOptions.TabIndex = 31;
            this.gbxFileOptions.TabStop = false;
            this.gbxFileOptions.Text = "Import Data File Options (Specific to File Type)";
            // 
            // lbl_XLS_CSV_Warning
            // 
            this.lbl_XLS_CSV_Warning.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_XLS_CSV_Warning.Location = new System.Drawing.Point(60, 105);
            this.lbl_XLS_CSV_Warning.Name = "lbl_XLS_CSV_Warning";
            this.lbl_XLS_CSV_Warning.Size = new System.Drawing.Size(576, 35);
            this.lbl_XLS_CSV_Warning.TabIndex = 32;
            this.lbl_XLS_CSV_Warning.Text = "When importing data from an Excel file (.XLS) or from a comma separated value tex" +
                "t file (.CSV), please check that any leading zeros are not dropped.";
            this.lbl_XLS_CSV_Warning.Visible = false;
            // 
            // TableSelector
            // 
            this.TableSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TableSelector.Location = new System.Drawing.Point(179, 56);
            this.TableSelector.Name = "TableSelector";
            this.TableSelector.Size = new System.Drawing.Size(236, 24);
            this.TableSelector.TabIndex = 31;
            this.TableSelector.Visible = false;
            // 
            // DataQualityBox
            // 
            this.DataQualityBox.BackColor = System.Drawing.Color.AliceBlue;
            this.DataQualityBox.Controls.Add(this.EditMapperShortcuts);
            this.DataQualityBox.Controls.Add(this.DisplayMappingInfo);
            this.DataQualityBox.Controls.Add(this.SkipMappingScreens);
            this.DataQualityBox.Controls.Add(this.BrowseMappingBtn);
            this.DataQualityBox.Controls.Add(this.UseMappingFile);
            this.DataQualityBox.Controls.Add(this.MappingFile);
            this.DataQualityBox.Controls.Add(this.UnknownFormatOption);
            this.DataQualityBox.Location = new System.Drawing.Point(34, 381);
            this.DataQualityBox.Name = "DataQualityBox";
            this.DataQualityBox.Size = new System.Drawing.Size(658, 180);
            this.DataQualityBox.TabIndex = 32;
            this.DataQualityBox.TabStop = false;
            this.DataQualityBox.Text = "Data Mapping and Crosswalk";
            // 
            // EditMapperShortcuts
            // 
            this.EditMapperShortcuts.AutoSize = true;
            this.EditMapperShortcuts.BackColor = System.Drawing.Color.LightSteelBlue;
            this.EditMapperShortcuts.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EditMapperShortcuts.Location = new System.Drawing.Point(196, 32);
            this.EditMapperShortcuts.Name = "EditMapperShortcuts";
            this.EditMapperShortcuts.Size = new System.Drawing.Size(170, 26);
            this.EditMapperShortcuts.TabIndex = 18;
            this.EditMapperShortcuts.Text = "Edit Mapper Shortcuts";
            this.EditMapperShortcuts.UseVisualStyleBackColor = false;
            this.EditMapperShortcuts.Click += new System.EventHandler(this.EditMapperShortcuts_Click);
            // 
            // DisplayMappingInfo
            // 
            this.DisplayMappingInfo.Location = new System.Drawing.Point(54, 101);
            this.DisplayMappingInfo.Name = "DisplayMappingInfo";
            this.DisplayMappingInfo.Size = new System.Drawing.Size(583, 23);
            this.DisplayMappingInfo.TabIndex = 17;
            // 
            // SkipMappingScreens
            // 
            this.SkipMappingScreens.BackColor = System.Drawing.Color.AliceBlue;
            this.SkipMappingScreens.Location = new System.Drawing.Point(30, 147);
            this.SkipMappingScreens.Name = "SkipMappingScreens";
            this.SkipMappingScreens.Size = new System.Drawing.Size(522, 24);
            this.SkipMappingScreens.TabIndex = 16;
            this.SkipMappingScreens.Text = "Skip validation and mapping screens (jump to Data Load)";
            this.SkipMappingScreens.UseVisualStyleBackColor = false;
            // 
            // BrowseMappingBtn
            // 
            this.BrowseMappingBtn.BackColor = System.Drawing.Color.AliceBlue;
            this.BrowseMappingBtn.Location = new System.Drawing.Point(562, 71);
            this.BrowseMappingBtn.Name = "BrowseMappingBtn";
            this.BrowseMappingBtn.Size = new System.Drawing.Size(80, 24);
            this.BrowseMappingBtn.TabIndex = 14;
            this.BrowseMappingBtn.Text = "Browse...";
            this.BrowseMappingBtn.UseVisualStyleBackColor = false;
            // 
            // UseMappingFile
            // 
            this.UseMappingFile.BackColor = System.Drawing.Color.AliceBlue;
            this.UseMappingFile.Location = new System.Drawing.Point(30, 68);
            this.UseMappingFile.Name = "UseMappingFile";
            this.UseMappingFile.Size = new System.Drawing.Size(160, 28);
            this.UseMappingFile.TabIndex = 12;
            this.UseMappingFile.Text = "Use Mapping File:";
            this.UseMappingFile.UseVisualStyleBackColor = false;
            // 
            // MappingFile
            // 
            this.MappingFile.Location = new System.Drawing.Point(196, 72);
            this.MappingFile.Name = "MappingFile";
            this.MappingFile.Size = new System.Drawing.Size(356, 22);
            this.MappingFile.TabIndex = 11;
            // 
            // UnknownFormatOption
            // 
            this.UnknownFormatOption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.UnknownFormatOption.BackColor = System.Drawing.Color.AliceBlue;
            this.UnknownFormatOption.Location = new System.Drawing.Point(30, 29);
            this.UnknownFormatOption.Name = "UnknownFormatOption";
            this.UnknownFormatOption.Size = new System.Drawing.Size(160, 28);
            this.UnknownFormatOption.TabIndex = 7;
            this.UnknownFormatOption.Text = "Data Layout Unknown";
            this.UnknownFormatOption.UseVisualStyleBackColor = false;
            // 
            // WSelectFile
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "WSelectFile";
            this.Text = "Select Input File";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.gbxFileOptions.ResumeLayout(false);
            this.DataQualityBox.ResumeLayout(false);
            this.DataQualityBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Launches the mapping window in edit mode.
        /// </summary>
        private void EditMapperShortcuts_Click(object sender, EventArgs e)
        {
            // Any error from building or showing the modal dialog is shown through the logger and
            // does not escape the click handler.
            try
            {
                var w = new WAutomatchTable();
                w.ShowDialog(this);
            }
            catch (Exception ex)
            {
                global.Logger.ShowError(ex);
            }
        }

        #endregion

        #region Member variable declaration
        private System.Windows.Forms.OpenFileDialog DialogFile;
        private System.Windows.Forms.OpenFileDialog DialogMapping;
        private Label ExampleFilename;
        private Button BrowseFilenameBtn;
        private TextBox Filename;
        private Label Instructions;
        private Label WindowTitleLabel;
        private Label QuotedStringsClarification;
        private Label lblNoFile;
        private CheckBox FirstRowContainsNames;
        private CheckBox QuoteDelimited;
        private Label TableLabel;
        private GroupBox gbxFileOptions;
        /// <summary>
        /// Shared by both file kinds: it lists worksheets for Excel and tables for Access. Its
        /// DropDownList style means only listed names can be chosen.
        /// </summary>
        private ComboBox TableSelector;
        private GroupBox DataQualityBox;
        private Button EditMapperShortcuts;
        private Label DisplayMappingInfo;
        private CheckBox SkipMappingScreens;
        private Button BrowseMappingBtn;
        private RadioButton UseMappingFile;
        /// <summary>
        /// Each text change runs ChangeMapping, so typing a path reloads and re-checks the mapping
        /// as it is typed.
        /// </summary>
        private TextBox MappingFile;
        private RadioButton UnknownFormatOption;
        private Label lbl_XLS_CSV_Warning;
        private System.ComponentModel.IContainer components;
        #endregion

    }
}
