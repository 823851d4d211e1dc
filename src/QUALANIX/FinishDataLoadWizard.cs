/*
 * Final wizard screen shown after a data load. It cuts the button bar down to a single Done button
 * and lets the user save the session's column mapping to a .qim file. Saving reads the mapping
 * held in global.CurrentMapping and opens a connection from the global secure connection string.
 * It then sets the mapping type from the two radio buttons and passes the chosen file name and the
 * open connection to SaveMapping. In batch mode the screen closes itself with Wizard.OkResult as
 * soon as it is shown, so no mapping is saved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;


namespace QUALANIX {
    public class FinishDataLoadWizard:GWizardScreen {

        //---------------------------------------------------------------
        //---------------------Variables---------------------------------
        //---------------------------------------------------------------
    
        public static string ClassName         = "FinishDataLoadWizard";
        public static string ProgressDesc       = "";

        private Label Instructions;

        
        private Label TitleLabel;
        private RadioButton ByName;
        private RadioButton ByPosition;
        private Button BrowseMappingBtn;

        private Label MappingInstructions;
        private Label SaveMappingLabel;
        private Label RunReportInstructions;
        private Label MappingSaved;
        private SaveFileDialog MappingFileBrowser;

        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.IContainer components;

        public FinishDataLoadWizard() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Buttons.BackBtn.Visible = false;
            Buttons.NextBtn.Visible = false;
            Buttons.HelpBtn.Visible = false;
            Buttons.CancelBtn.Text  = "Done";
            // Widens the relabelled button by 30 pixels and keeps its height.
            Buttons.CancelBtn.Size = new System.Drawing.Size(this.Buttons.CancelBtn.Size.Width+30, this.Buttons.CancelBtn.Size.Height);
            MinimizeBox = false;

            // ByName is the default; both radio buttons sit in WorkArea, so checking one clears
            // the other.
            ByName.Checked          = true;
            // Assigning DialogResult ends a ShowDialog call, so in batch mode the screen closes
            // right after it is first displayed.
            if (global.BatchMode)   // nobody at the screen: finish without saving a mapping
                this.Shown += delegate { DialogResult = Wizard.OkResult; };
        }

        /// <summary>
        /// Saves the current mapping to a file the user picks. The status label is made visible
        /// first, so the refusal, success and failure paths below all report there.
        /// </summary>
        private void BrowseMappingBtn_Click(object sender, EventArgs e) {
            if(global.CurrentMapping==null) {
                MessageBox.Show("You can only save a mapping file during the same session " + 
                        "that you loaded the data.");
                return;
            }
            MappingSaved.Visible = true;
            SqlConnection connection  = null;
            try {
                connection  = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                connection.Open();

                // A ByName save is refused when the mapping reports unmappable column characters.
                // The connection is closed and the method returns before the save dialog opens.
                if(ByName.Checked && global.CurrentMapping.ColumnsContainUnmappableCharacters(connection)) {
                    MessageBox.Show("You cannot save this mapping 'By Name' because some of your columns have a colon " + 
                            "(:) character in their names." +
                            "\nTry saving this mapping 'By Position' instead, or remove " + 
                            "the colons from your column names.");
                    connection.Close();
                    MappingSaved.Text = "Cannot save this mapping 'By Name'.";
                    return;
                }

                MappingFileBrowser.InitialDirectory = global.DefaultMappingFileDirectory;
                DialogResult result = MappingFileBrowser.ShowDialog();

                // Cancel or an empty file name leaves the mapping unsaved and the status text
                // unchanged; the connection is still closed below.
                if( result != DialogResult.Cancel && !MappingFileBrowser.FileName.Equals("")) {
                    string newMappingFileName   = MappingFileBrowser.FileName;
                    // The button is disabled only while SaveMapping runs; both the success path
                    // and the catch block enable it again.
                    BrowseMappingBtn.Enabled    = false;
                    MappingSaved.Text           = "Saving file...";

                    // The radio choice is written into the shared global mapping object itself, so
                    // the new MappingType stays set on it after the save.
                    if(ByPosition.Checked) {
                        global.CurrentMapping.MappingType = MappingType.ByPosition;
                    } else {
                        global.CurrentMapping.MappingType = MappingType.ByName;
                    }
                    global.CurrentMapping.SaveMapping(newMappingFileName, connection);
                    MappingSaved.Text = "Saved Mapping to '" + newMappingFileName + "'";
                    global.Logger.Log("Saved Mapping to " + newMappingFileName);
                    BrowseMappingBtn.Enabled = true;
                }
                connection.Close();
            } catch (Exception e1) {
                global.Logger.ShowError("Cannot write mapping file.", e1);
                System.Console.Beep(500,150);
                MappingSaved.Text = "Cannot write mapping file.";
                BrowseMappingBtn.Enabled = true;
                if(connection != null) {
                    connection.Close();
                }
            }
        }

    #region // Designer generated code

    #region /// Clean up any resources being used.

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		
        #endregion
		#region /// Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinishDataLoadWizard));
            this.MappingFileBrowser = new System.Windows.Forms.SaveFileDialog();
            this.Instructions = new System.Windows.Forms.Label();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.RunReportInstructions = new System.Windows.Forms.Label();
            this.SaveMappingLabel = new System.Windows.Forms.Label();
            this.MappingInstructions = new System.Windows.Forms.Label();
            this.ByName = new System.Windows.Forms.RadioButton();
            this.ByPosition = new System.Windows.Forms.RadioButton();
            this.BrowseMappingBtn = new System.Windows.Forms.Button();
            this.MappingSaved = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 1055);
            // 
            // WorkArea
            // 
            this.WorkArea.Controls.Add(this.MappingSaved);
            this.WorkArea.Controls.Add(this.ByName);
            this.WorkArea.Controls.Add(this.ByPosition);
            this.WorkArea.Controls.Add(this.BrowseMappingBtn);
            this.WorkArea.Controls.Add(this.MappingInstructions);
            this.WorkArea.Controls.Add(this.SaveMappingLabel);
            this.WorkArea.Controls.Add(this.RunReportInstructions);
            this.WorkArea.Controls.Add(this.TitleLabel);
            this.WorkArea.Controls.Add(this.Instructions);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(728, 575);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1528, 46);
            // 
            // MappingFileBrowser
            // 
            this.MappingFileBrowser.DefaultExt = "qim";
            this.MappingFileBrowser.Filter = "QI Mapping Files (*.qim) | *.qim";
            this.MappingFileBrowser.Title = "Save Data Mapping";
            // 
            // Instructions
            // 
            this.Instructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Instructions.Location = new System.Drawing.Point(40, 48);
            this.Instructions.Name = "Instructions";
            this.Instructions.Size = new System.Drawing.Size(653, 60);
            this.Instructions.TabIndex = 11;
            this.Instructions.Text = resources.GetString("Instructions.Text");
            // 
            // TitleLabel
            // 
            this.TitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.Location = new System.Drawing.Point(8, 8);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(304, 40);
            this.TitleLabel.TabIndex = 23;
            this.TitleLabel.Text = "Data Load Completed";
            // 
            // RunReportInstructions
            // 
            this.RunReportInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RunReportInstructions.Location = new System.Drawing.Point(40, 124);
            this.RunReportInstructions.Name = "RunReportInstructions";
            this.RunReportInstructions.Size = new System.Drawing.Size(653, 57);
            this.RunReportInstructions.TabIndex = 24;
            this.RunReportInstructions.Text = "You may run the Generate Website task if you wish to create a website to displa" +
    "y the information contained in the data you have loaded.";
            // 
            // SaveMappingLabel
            // 
            this.SaveMappingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SaveMappingLabel.ForeColor = System.Drawing.Color.DarkBlue;
            this.SaveMappingLabel.Location = new System.Drawing.Point(40, 208);
            this.SaveMappingLabel.Name = "SaveMappingLabel";
            this.SaveMappingLabel.Size = new System.Drawing.Size(162, 23);
            this.SaveMappingLabel.TabIndex = 25;
            this.SaveMappingLabel.Text = "Save Data Mapping";
            // 
            // MappingInstructions
            // 
            this.MappingInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.MappingInstructions.Location = new System.Drawing.Point(80, 238);
            this.MappingInstructions.Name = "MappingInstructions";
            this.MappingInstructions.Size = new System.Drawing.Size(488, 32);
            this.MappingInstructions.TabIndex = 26;
            this.MappingInstructions.Text = "You may save your data mapping and crosswalk information.  This may be used to l" +
    "oad other discharge data files in the same format.";
            // 
            // ByName
            // 
            this.ByName.Location = new System.Drawing.Point(91, 319);
            this.ByName.Name = "ByName";
            this.ByName.Size = new System.Drawing.Size(248, 24);
            this.ByName.TabIndex = 31;
            this.ByName.Text = "Recognize Columns By Column Name";
            // 
            // ByPosition
            // 
            this.ByPosition.Location = new System.Drawing.Point(91, 295);
            this.ByPosition.Name = "ByPosition";
            this.ByPosition.Size = new System.Drawing.Size(248, 24);
            this.ByPosition.TabIndex = 30;
            this.ByPosition.Text = "Recognize Columns By Position";
            // 
            // BrowseMappingBtn
            // 
            this.BrowseMappingBtn.AutoSize = true;
            this.BrowseMappingBtn.BackColor = System.Drawing.Color.LightSteelBlue;
            this.BrowseMappingBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.BrowseMappingBtn.Location = new System.Drawing.Point(83, 359);
            this.BrowseMappingBtn.Name = "BrowseMappingBtn";
            this.BrowseMappingBtn.Size = new System.Drawing.Size(154, 26);
            this.BrowseMappingBtn.TabIndex = 29;
            this.BrowseMappingBtn.Text = "Save Mapping";
            this.BrowseMappingBtn.UseVisualStyleBackColor = false;
            this.BrowseMappingBtn.Click += new System.EventHandler(this.BrowseMappingBtn_Click);
            // 
            // MappingSaved
            // 
            this.MappingSaved.Location = new System.Drawing.Point(80, 405);
            this.MappingSaved.Name = "MappingSaved";
            this.MappingSaved.Size = new System.Drawing.Size(424, 40);
            this.MappingSaved.TabIndex = 32;
            this.MappingSaved.Visible = false;
            // 
            // FinishDataLoadWizard
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "FinishDataLoadWizard";
            this.Text = "Data Load Completed";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
    #endregion
	}
}
