/*
 * Welcome page of the report wizard, shown before its steps. It picks the help page for the
 * current area or provider target and hides Back, since nothing precedes it. On completion it
 * stores whether the page should appear again.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace QUALANIX {
    public class ReportSplash : GWizardScreen {
        private System.Windows.Forms.CheckBox ShowOnStartup;
        private System.Windows.Forms.PictureBox WizardImage;
        private System.Windows.Forms.Label Heading;
        private System.Windows.Forms.Label Line1;
        private System.Windows.Forms.Label Line2;
        private System.Windows.Forms.Label StepsHeader;
        private System.Windows.Forms.Label Step1;
        private System.Windows.Forms.Label Step2;
        private System.Windows.Forms.Label Step3;
        private System.Windows.Forms.Label Step4;
        private System.Windows.Forms.Label Step5;
        private System.Windows.Forms.Label ProgressExplained;
        private System.ComponentModel.IContainer components = null;

        // constructor
        public ReportSplash() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Any target other than Area falls through to the provider help page.
            if (global.Target == Target.Area) {
                helpPage = Help.Welcome_Area_Report_Wizard;
            }
            else {
                helpPage = Help.Welcome_Provider_Report_Wizard;
            }

            this.Buttons.BackBtn.Visible = false;
            this.Buttons.NextBtn.Text = "Begin >";          
        }

        public override void CompleteScreen() {
            // Inverted because the option records skipping: leaving the box checked stores false,
            // so the page keeps showing.
            global.options.SkipWizardReportWelcome = !ShowOnStartup.Checked;
        }

        protected override void Dispose( bool disposing ) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ReportSplash));
            this.ShowOnStartup = new System.Windows.Forms.CheckBox();
            this.WizardImage = new System.Windows.Forms.PictureBox();
            this.Line1 = new System.Windows.Forms.Label();
            this.Heading = new System.Windows.Forms.Label();
            this.StepsHeader = new System.Windows.Forms.Label();
            this.Line2 = new System.Windows.Forms.Label();
            this.ProgressExplained = new System.Windows.Forms.Label();
            this.Step1 = new System.Windows.Forms.Label();
            this.Step2 = new System.Windows.Forms.Label();
            this.Step3 = new System.Windows.Forms.Label();
            this.Step4 = new System.Windows.Forms.Label();
            this.Step5 = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Name = "ProgressPanel";
            this.ProgressPanel.Size = new System.Drawing.Size(144, 520);
            // 
            // WorkArea
            // 
            this.WorkArea.Controls.Add(this.Step5);
            this.WorkArea.Controls.Add(this.Step4);
            this.WorkArea.Controls.Add(this.Step3);
            this.WorkArea.Controls.Add(this.Step2);
            this.WorkArea.Controls.Add(this.Step1);
            this.WorkArea.Controls.Add(this.ProgressExplained);
            this.WorkArea.Controls.Add(this.Line2);
            this.WorkArea.Controls.Add(this.StepsHeader);
            this.WorkArea.Controls.Add(this.WizardImage);
            this.WorkArea.Controls.Add(this.ShowOnStartup);
            this.WorkArea.Controls.Add(this.Line1);
            this.WorkArea.Controls.Add(this.Heading);
            this.WorkArea.DockPadding.Bottom = 32;
            this.WorkArea.DockPadding.Top = 46;
            this.WorkArea.Name = "WorkArea";
            this.WorkArea.Size = new System.Drawing.Size(680, 520);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 568);
            this.Buttons.Name = "Buttons";
            this.Buttons.Size = new System.Drawing.Size(818, 32);
            // 
            // Banner
            // 
            this.Banner.Name = "Banner";
            this.Banner.Size = new System.Drawing.Size(2848, 46);
            // 
            // ShowOnStartup
            // 
            this.ShowOnStartup.Checked = true;
            this.ShowOnStartup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowOnStartup.Location = new System.Drawing.Point(128, 480);
            this.ShowOnStartup.Name = "ShowOnStartup";
            this.ShowOnStartup.Size = new System.Drawing.Size(144, 24);
            this.ShowOnStartup.TabIndex = 16;
            this.ShowOnStartup.Text = "Show welcome screen";
            // 
            // WizardImage
            // 
            this.WizardImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.WizardImage.Image = ((System.Drawing.Image)(resources.GetObject("WizardImage.Image")));
            this.WizardImage.Location = new System.Drawing.Point(408, 0);
            this.WizardImage.Name = "WizardImage";
            this.WizardImage.Size = new System.Drawing.Size(264, 520);
            this.WizardImage.TabIndex = 14;
            this.WizardImage.TabStop = false;
            // 
            // Line1
            // 
            this.Line1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Line1.Location = new System.Drawing.Point(24, 80);
            this.Line1.Name = "Line1";
            this.Line1.Size = new System.Drawing.Size(328, 16);
            this.Line1.TabIndex = 15;
            this.Line1.Text = "This wizard will guide you through all the steps necessary";
            // 
            // Heading
            // 
            this.Heading.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Heading.Location = new System.Drawing.Point(40, 32);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(336, 24);
            this.Heading.TabIndex = 10;
            this.Heading.Text = "Quality Indicators Reporting Wizard";
            // 
            // StepsHeader
            // 
            this.StepsHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StepsHeader.Location = new System.Drawing.Point(24, 176);
            this.StepsHeader.Name = "StepsHeader";
            this.StepsHeader.Size = new System.Drawing.Size(304, 16);
            this.StepsHeader.TabIndex = 17;
            this.StepsHeader.Text = "You will go through the following steps:";
            // 
            // Line2
            // 
            this.Line2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Line2.Location = new System.Drawing.Point(24, 104);
            this.Line2.Name = "Line2";
            this.Line2.Size = new System.Drawing.Size(360, 16);
            this.Line2.TabIndex = 18;
            this.Line2.Text = "to create a stratified report based on your Quality Indicators Data.";
            // 
            // ProgressExplained
            // 
            this.ProgressExplained.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgressExplained.Location = new System.Drawing.Point(16, 360);
            this.ProgressExplained.Name = "ProgressExplained";
            this.ProgressExplained.Size = new System.Drawing.Size(368, 48);
            this.ProgressExplained.TabIndex = 19;
            this.ProgressExplained.Text = "The screen list to the left lets you track where you are in the process.  At each" +
                " step, you may go back to previous pages to make changes.";
            // 
            // Step1
            // 
            this.Step1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Step1.Location = new System.Drawing.Point(88, 208);
            this.Step1.Name = "Step1";
            this.Step1.Size = new System.Drawing.Size(176, 16);
            this.Step1.TabIndex = 20;
            this.Step1.Text = "Select Indicators";
            // 
            // Step2
            // 
            this.Step2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Step2.Location = new System.Drawing.Point(88, 232);
            this.Step2.Name = "Step2";
            this.Step2.Size = new System.Drawing.Size(216, 16);
            this.Step2.TabIndex = 21;
            this.Step2.Text = "Select Stratifiers";
            // 
            // Step3
            // 
            this.Step3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Step3.Location = new System.Drawing.Point(88, 256);
            this.Step3.Name = "Step3";
            this.Step3.Size = new System.Drawing.Size(216, 16);
            this.Step3.TabIndex = 22;
            this.Step3.Text = "Select Reporting Options";
            // 
            // Step4
            // 
            this.Step4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Step4.Location = new System.Drawing.Point(88, 280);
            this.Step4.Name = "Step4";
            this.Step4.Size = new System.Drawing.Size(216, 16);
            this.Step4.TabIndex = 23;
            this.Step4.Text = "Generate Report";
            // 
            // Step5
            // 
            this.Step5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Step5.Location = new System.Drawing.Point(88, 304);
            this.Step5.Name = "Step5";
            this.Step5.Size = new System.Drawing.Size(216, 16);
            this.Step5.TabIndex = 24;
            this.Step5.Text = "View, Print and Export Report";
            // 
            // ReportSplash
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(818, 600);
            this.Name = "ReportSplash";
            this.Text = "Quality Indicators Reporting Wizard";
            this.WorkArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
