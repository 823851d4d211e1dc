using System;
using System.Drawing;
using System.Windows.Forms;
namespace QUALANIX {
    public class MainMenu : UserControl {

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btn_ImportWizard;
        private System.Windows.Forms.Button btn_RegionHosp;
        private System.Windows.Forms.Button btn_DataLoadRpt;
        public System.Windows.Forms.Button btn_DatabaseManager;
        public System.Windows.Forms.Button btn_DataSummary;
        private System.Windows.Forms.Button btn_ViewRpt;
        private System.Windows.Forms.Label lblWebTools;
        private System.Windows.Forms.Button btn_WebWizard;
        public System.Windows.Forms.Button btn_BrowseWebsite;
        private System.Windows.Forms.Label lblTools;
        private System.Windows.Forms.Button btn_Options;
        private System.Windows.Forms.Button btn_Support;
        public System.Windows.Forms.Button btn_MeasureLoader;
        private System.Windows.Forms.Label lblData;
        public System.Windows.Forms.Button btn_MeasureLoaderQI;
        private System.Windows.Forms.Button btn_Exit;
        private System.ComponentModel.Container components = null;

        #region Constructor
        public MainMenu() {
            InitializeComponent();
        }
        #endregion
        #region Code

        private void ItemClicked(object sender, System.EventArgs e) {
            string btnName = ((System.Windows.Forms.Button)sender).Name;
            MainWindow mw = (MainWindow)this.Parent;

            switch (btnName) {
                case "btn_ImportWizard":
                    new Wizard(mw, Wizard.DataLoad);
                    break;
                case "btn_RegionHosp":
                    if (global.options.LoadedRows == 0 && global.options.LoadedCMS == 0 && global.options.LoadedQIProvider == 0 && global.options.LoadedQIComposite == 0) {
                        MessageBox.Show("Please load hospital data before using this menu item.", "Important");
                        return;
                    }
                    new Wizard(mw, Wizard.EditHospital);
                    break;
                case "btn_DataLoadRpt":
                    WDataLoadReport rpt = new WDataLoadReport();
                    rpt.CalledFromWizard = false;
                    rpt.Buttons.NextBtn.Visible = false;
                    rpt.Buttons.BackBtn.Visible = false;
                    rpt.Buttons.CancelBtn.Text = "Close";
                    rpt.ShowDialog(mw);
                    rpt.Dispose();
                    break;
                case "btn_DatabaseManager":
                    var DBMgr = new DatabaseManager('M');
                    DBMgr.ShowDialog(mw);
                    DBMgr.Dispose();
                    break;
                case "btn_MeasureLoader":
                    var ML = new CMS_MeasureLoader();
                    ML.ShowDialog(mw);
                    ML.Dispose();
                    break;
                case "btn_MeasureLoaderQI":
                    var MLqi = new QUALANIXMeasureLoader();
                    MLqi.ShowDialog(mw);
                    MLqi.Dispose();
                    break;
                case "btn_DataSummary":
                    var ds = new DataSummaryByFIPS();
                    ds.ShowDialog(mw);
                    ds.Dispose();
                    break;
                case "btn_WebWizard":
                    if (global.options.LoadedRows == 0 && global.options.LoadedCMS == 0 && global.options.LoadedQIProvider == 0 && global.options.LoadedQIComposite == 0 && global.options.LoadedQIArea == 0) {
                        MessageBox.Show("Please load data before using this menu item.", "Important");
                        return;
                    }
                    if (global.options.HospitalCount == 0)
                        if ((global.options.LoadedRows > 0 || global.options.LoadedCMS > 0 || global.options.LoadedQIProvider > 0 || global.options.LoadedQIComposite > 0)) {
                            MessageBox.Show("Please define regions and hospitals before creating a website.", "Important");
                            return;
                        }

                    var wm = new WebMaker();
                    wm.ShowDialog(mw);
                    wm.Dispose();
                    break;
                case "btn_ViewRpt":
                    if (global.options.LoadedCMS == 0 && global.options.LoadedQIProvider == 0 && global.options.LoadedQIArea == 0 && global.options.LoadedQIProvider == 0 && global.options.LoadedQIComposite == 0) {
                        MessageBox.Show("No meassure data loaded.", "Important");
                        return;
                    }

                    var DV = new DataViewer();
                    DV.ShowDialog(mw);
                    DV.Dispose();

                    break;


                case "btn_Options":
                    var po = new WProgramOptions();
                    po.ShowDialog(mw);
                    po.Dispose();
                    break;
                case "btn_Support":
                    HelpContactInfo();
                    break;
                case "btn_Exit":
                    mw.ExitProgram();
                    break;

            }


        }

        private void HelpContactInfo() {

            System.Windows.Forms.MessageBox.Show(this.Parent, "You can contact user support by email at support@helpdesk.example or by voicemail at 1-555-010-0000.\n\nFor questions about error messages, please include the following information:\n- Session Log\n- Mapping File (if any) or a copy of the Summary of Variables report\n- Data Load Report (if any)\n", "Contact Support");




        }

        #endregion
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.btn_ImportWizard = new System.Windows.Forms.Button();
            this.btn_RegionHosp = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btn_ViewRpt = new System.Windows.Forms.Button();
            this.lblWebTools = new System.Windows.Forms.Label();
            this.btn_Exit = new System.Windows.Forms.Button();
            this.btn_WebWizard = new System.Windows.Forms.Button();
            this.lblTools = new System.Windows.Forms.Label();
            this.btn_Options = new System.Windows.Forms.Button();
            this.btn_Support = new System.Windows.Forms.Button();
            this.btn_DataLoadRpt = new System.Windows.Forms.Button();
            this.btn_BrowseWebsite = new System.Windows.Forms.Button();
            this.btn_DatabaseManager = new System.Windows.Forms.Button();
            this.btn_DataSummary = new System.Windows.Forms.Button();
            this.btn_MeasureLoader = new System.Windows.Forms.Button();
            this.lblData = new System.Windows.Forms.Label();
            this.btn_MeasureLoaderQI = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_ImportWizard
            // 
            this.btn_ImportWizard.BackColor = System.Drawing.Color.Transparent;
            this.btn_ImportWizard.FlatAppearance.BorderSize = 0;
            this.btn_ImportWizard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_ImportWizard.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_ImportWizard.Location = new System.Drawing.Point(12, 65);
            this.btn_ImportWizard.Name = "btn_ImportWizard";
            this.btn_ImportWizard.Size = new System.Drawing.Size(180, 25);
            this.btn_ImportWizard.TabIndex = 10;
            this.btn_ImportWizard.Text = "&Import Discharge Data";
            this.btn_ImportWizard.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_ImportWizard.UseVisualStyleBackColor = false;
            this.btn_ImportWizard.Click += new System.EventHandler(this.ItemClicked);
            this.btn_ImportWizard.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_ImportWizard.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // btn_RegionHosp
            // 
            this.btn_RegionHosp.BackColor = System.Drawing.Color.Transparent;
            this.btn_RegionHosp.FlatAppearance.BorderSize = 0;
            this.btn_RegionHosp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_RegionHosp.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_RegionHosp.Location = new System.Drawing.Point(1, 250);
            this.btn_RegionHosp.Name = "btn_RegionHosp";
            this.btn_RegionHosp.Size = new System.Drawing.Size(214, 25);
            this.btn_RegionHosp.TabIndex = 11;
            this.btn_RegionHosp.Text = "Define &Regions && Hospitals";
            this.btn_RegionHosp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_RegionHosp.UseVisualStyleBackColor = false;
            this.btn_RegionHosp.Click += new System.EventHandler(this.ItemClicked);
            this.btn_RegionHosp.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_RegionHosp.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.AliceBlue;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(0, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(212, 30);
            this.lblTitle.TabIndex = 111;
            this.lblTitle.Text = "Task Menu";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btn_ViewRpt
            // 
            this.btn_ViewRpt.BackColor = System.Drawing.Color.Transparent;
            this.btn_ViewRpt.FlatAppearance.BorderSize = 0;
            this.btn_ViewRpt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_ViewRpt.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_ViewRpt.Location = new System.Drawing.Point(8, 540);
            this.btn_ViewRpt.Name = "btn_ViewRpt";
            this.btn_ViewRpt.Size = new System.Drawing.Size(195, 25);
            this.btn_ViewRpt.TabIndex = 18;
            this.btn_ViewRpt.Text = "&View Measure Data";
            this.btn_ViewRpt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_ViewRpt.UseVisualStyleBackColor = false;
            this.btn_ViewRpt.Visible = false;
            this.btn_ViewRpt.Click += new System.EventHandler(this.ItemClicked);
            this.btn_ViewRpt.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_ViewRpt.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // lblWebTools
            // 
            this.lblWebTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline));
            this.lblWebTools.Location = new System.Drawing.Point(1, 340);
            this.lblWebTools.Name = "lblWebTools";
            this.lblWebTools.Size = new System.Drawing.Size(212, 25);
            this.lblWebTools.TabIndex = 111;
            this.lblWebTools.Text = "Website Creation";
            this.lblWebTools.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_Exit
            // 
            this.btn_Exit.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btn_Exit.FlatAppearance.BorderSize = 0;
            this.btn_Exit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Exit.Location = new System.Drawing.Point(54, 634);
            this.btn_Exit.Name = "btn_Exit";
            this.btn_Exit.Size = new System.Drawing.Size(91, 30);
            this.btn_Exit.TabIndex = 30;
            this.btn_Exit.Text = "E&xit";
            this.btn_Exit.UseVisualStyleBackColor = false;
            this.btn_Exit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btn_WebWizard
            // 
            this.btn_WebWizard.BackColor = System.Drawing.Color.Transparent;
            this.btn_WebWizard.FlatAppearance.BorderSize = 0;
            this.btn_WebWizard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_WebWizard.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_WebWizard.Location = new System.Drawing.Point(7, 365);
            this.btn_WebWizard.Name = "btn_WebWizard";
            this.btn_WebWizard.Size = new System.Drawing.Size(195, 25);
            this.btn_WebWizard.TabIndex = 21;
            this.btn_WebWizard.Text = "&Generate Website";
            this.btn_WebWizard.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_WebWizard.UseVisualStyleBackColor = false;
            this.btn_WebWizard.Click += new System.EventHandler(this.ItemClicked);
            this.btn_WebWizard.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_WebWizard.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // lblTools
            // 
            this.lblTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Bold);
            this.lblTools.Location = new System.Drawing.Point(1, 465);
            this.lblTools.Name = "lblTools";
            this.lblTools.Size = new System.Drawing.Size(200, 25);
            this.lblTools.TabIndex = 111;
            this.lblTools.Text = "Tools";
            this.lblTools.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTools.DoubleClick += new System.EventHandler(this.lblTools_DoubleClick);
            // 
            // btn_Options
            // 
            this.btn_Options.BackColor = System.Drawing.Color.Transparent;
            this.btn_Options.FlatAppearance.BorderSize = 0;
            this.btn_Options.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Options.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Options.Location = new System.Drawing.Point(8, 490);
            this.btn_Options.Name = "btn_Options";
            this.btn_Options.Size = new System.Drawing.Size(195, 25);
            this.btn_Options.TabIndex = 25;
            this.btn_Options.Text = "Program &Options";
            this.btn_Options.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_Options.UseVisualStyleBackColor = false;
            this.btn_Options.Click += new System.EventHandler(this.ItemClicked);
            this.btn_Options.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_Options.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // btn_Support
            // 
            this.btn_Support.BackColor = System.Drawing.Color.Transparent;
            this.btn_Support.FlatAppearance.BorderSize = 0;
            this.btn_Support.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Support.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Support.Location = new System.Drawing.Point(8, 515);
            this.btn_Support.Name = "btn_Support";
            this.btn_Support.Size = new System.Drawing.Size(195, 25);
            this.btn_Support.TabIndex = 27;
            this.btn_Support.Text = "S&upport Website and Email";
            this.btn_Support.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_Support.UseVisualStyleBackColor = false;
            this.btn_Support.Click += new System.EventHandler(this.ItemClicked);
            this.btn_Support.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_Support.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // btn_DataLoadRpt
            // 
            this.btn_DataLoadRpt.BackColor = System.Drawing.Color.Transparent;
            this.btn_DataLoadRpt.FlatAppearance.BorderSize = 0;
            this.btn_DataLoadRpt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DataLoadRpt.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_DataLoadRpt.Location = new System.Drawing.Point(12, 90);
            this.btn_DataLoadRpt.Name = "btn_DataLoadRpt";
            this.btn_DataLoadRpt.Size = new System.Drawing.Size(200, 25);
            this.btn_DataLoadRpt.TabIndex = 13;
            this.btn_DataLoadRpt.Text = "Discharge Data Load &Report";
            this.btn_DataLoadRpt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_DataLoadRpt.UseVisualStyleBackColor = false;
            this.btn_DataLoadRpt.Click += new System.EventHandler(this.ItemClicked);
            this.btn_DataLoadRpt.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_DataLoadRpt.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // btn_BrowseWebsite
            // 
            this.btn_BrowseWebsite.BackColor = System.Drawing.Color.Transparent;
            this.btn_BrowseWebsite.FlatAppearance.BorderSize = 0;
            this.btn_BrowseWebsite.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_BrowseWebsite.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_BrowseWebsite.Location = new System.Drawing.Point(7, 390);
            this.btn_BrowseWebsite.Name = "btn_BrowseWebsite";
            this.btn_BrowseWebsite.Size = new System.Drawing.Size(195, 25);
            this.btn_BrowseWebsite.TabIndex = 112;
            this.btn_BrowseWebsite.Text = "&Browse Latest Website";
            this.btn_BrowseWebsite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_BrowseWebsite.UseVisualStyleBackColor = false;
            this.btn_BrowseWebsite.Click += new System.EventHandler(this.btn_BrowseWebsite_Click);
            this.btn_BrowseWebsite.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_BrowseWebsite.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // btn_DatabaseManager
            // 
            this.btn_DatabaseManager.BackColor = System.Drawing.Color.Transparent;
            this.btn_DatabaseManager.FlatAppearance.BorderSize = 0;
            this.btn_DatabaseManager.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DatabaseManager.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_DatabaseManager.Location = new System.Drawing.Point(1, 295);
            this.btn_DatabaseManager.Name = "btn_DatabaseManager";
            this.btn_DatabaseManager.Size = new System.Drawing.Size(212, 25);
            this.btn_DatabaseManager.TabIndex = 113;
            this.btn_DatabaseManager.Text = "&Database Manager";
            this.btn_DatabaseManager.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_DatabaseManager.UseVisualStyleBackColor = false;
            this.btn_DatabaseManager.Click += new System.EventHandler(this.ItemClicked);
            this.btn_DatabaseManager.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_DatabaseManager.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // btn_DataSummary
            // 
            this.btn_DataSummary.BackColor = System.Drawing.Color.Transparent;
            this.btn_DataSummary.FlatAppearance.BorderSize = 0;
            this.btn_DataSummary.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DataSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_DataSummary.Location = new System.Drawing.Point(12, 115);
            this.btn_DataSummary.Name = "btn_DataSummary";
            this.btn_DataSummary.Size = new System.Drawing.Size(200, 25);
            this.btn_DataSummary.TabIndex = 114;
            this.btn_DataSummary.Text = "Discharge Summary by &FIPS";
            this.btn_DataSummary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_DataSummary.UseVisualStyleBackColor = false;
            this.btn_DataSummary.Click += new System.EventHandler(this.ItemClicked);
            this.btn_DataSummary.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_DataSummary.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // btn_MeasureLoader
            // 
            this.btn_MeasureLoader.BackColor = System.Drawing.Color.Transparent;
            this.btn_MeasureLoader.FlatAppearance.BorderSize = 0;
            this.btn_MeasureLoader.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_MeasureLoader.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_MeasureLoader.Location = new System.Drawing.Point(1, 160);
            this.btn_MeasureLoader.Name = "btn_MeasureLoader";
            this.btn_MeasureLoader.Size = new System.Drawing.Size(212, 25);
            this.btn_MeasureLoader.TabIndex = 115;
            this.btn_MeasureLoader.Text = "&Hospital Compare Data";
            this.btn_MeasureLoader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_MeasureLoader.UseVisualStyleBackColor = false;
            this.btn_MeasureLoader.Click += new System.EventHandler(this.ItemClicked);
            this.btn_MeasureLoader.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_MeasureLoader.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // lblData
            // 
            this.lblData.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline));
            this.lblData.Location = new System.Drawing.Point(1, 40);
            this.lblData.Name = "lblData";
            this.lblData.Size = new System.Drawing.Size(212, 25);
            this.lblData.TabIndex = 116;
            this.lblData.Text = "Inpatient Discharge Data";
            this.lblData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_MeasureLoaderQI
            // 
            this.btn_MeasureLoaderQI.BackColor = System.Drawing.Color.Transparent;
            this.btn_MeasureLoaderQI.FlatAppearance.BorderSize = 0;
            this.btn_MeasureLoaderQI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_MeasureLoaderQI.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_MeasureLoaderQI.Location = new System.Drawing.Point(1, 205);
            this.btn_MeasureLoaderQI.Name = "btn_MeasureLoaderQI";
            this.btn_MeasureLoaderQI.Size = new System.Drawing.Size(212, 25);
            this.btn_MeasureLoaderQI.TabIndex = 117;
            this.btn_MeasureLoaderQI.Text = "Import &QUALANIX QI Data";
            this.btn_MeasureLoaderQI.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_MeasureLoaderQI.UseVisualStyleBackColor = false;
            this.btn_MeasureLoaderQI.Click += new System.EventHandler(this.ItemClicked);
            this.btn_MeasureLoaderQI.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            this.btn_MeasureLoaderQI.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // 
            // MainMenu
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.btn_MeasureLoaderQI);
            this.Controls.Add(this.lblData);
            this.Controls.Add(this.btn_MeasureLoader);
            this.Controls.Add(this.btn_DataSummary);
            this.Controls.Add(this.btn_DatabaseManager);
            this.Controls.Add(this.btn_BrowseWebsite);
            this.Controls.Add(this.btn_DataLoadRpt);
            this.Controls.Add(this.btn_Support);
            this.Controls.Add(this.btn_Options);
            this.Controls.Add(this.lblTools);
            this.Controls.Add(this.btn_WebWizard);
            this.Controls.Add(this.btn_Exit);
            this.Controls.Add(this.lblWebTools);
            this.Controls.Add(this.btn_ViewRpt);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btn_RegionHosp);
            this.Controls.Add(this.btn_ImportWizard);
            this.Name = "MainMenu";
            this.Size = new System.Drawing.Size(215, 685);
            this.ResumeLayout(false);

        }
        #endregion

        #region Hot buttons
        private void btn_MouseLeave(object sender, System.EventArgs e) {
            var mi = ((Button)sender);
            mi.BackColor = Color.Transparent;
            mi.FlatStyle = FlatStyle.Flat;
        }

        private void btn_MouseEnter(object sender, System.EventArgs e) {
            var mi = ((Button)sender);
            mi.BackColor = Color.White;
            mi.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        }
        #endregion

        private void btn_BrowseWebsite_Click(object sender, EventArgs e) {
            if (global.options.WebTargetFolder.Length > 1) {
                try {
                    global.OpenWithSystem(System.IO.Path.Combine(global.options.WebTargetFolder, "index.html"));

                } catch {
                    MessageBox.Show("The cannot be found.", "Important");
                }
            }
            else
                MessageBox.Show("The website target folder is not defined.", "Important");
        }

        private void btnExit_Click(object sender, System.EventArgs e) {
            ((Form)this.Parent).Close();
        }

        private void lblTools_DoubleClick(object sender, EventArgs e) {
            btn_ViewRpt.Visible = true;
        }

    }
}
