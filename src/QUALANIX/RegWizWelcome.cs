/*
 * First page of the regions and hospitals wizard: it shows which data sets global.options reports
 * as loaded and asks for the reporting year. The constructor fills the year list and preselects
 * the stored year. ValidateUserInput refuses the placeholder entry, and CompleteScreen writes the
 * chosen year to global.options and saves it to the database.
 */
namespace QUALANIX
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class RegWizWelcome : GWizardScreen
    {
        private ComboBox ddlYear;
        private GroupBox gbxLoadStatus;
        private GroupBox gbxYear;
        private System.ComponentModel.IContainer components = null;
        private Label Heading;
        private Label label1;
        private Label Line1;
        private Label Line2;
        private Label lblYear;
        private Label msgCMS;
        private Label msgDD;
        private Label msgProgressDescription;
        private Label msgQIdata;
        private Label step0;
        private Label step1;
        private Label step2;
        private Label step3;
        private Label step4;
        private Label step5;

        public RegWizWelcome()
        {
            this.InitializeComponent();
            base.helpPage = Help.Welcome_to_the_Quality_Indicators_Wizard;
            // Hides Back and relabels Next, so the page only moves forward.
            base.Buttons.BackBtn.Visible = false;
            base.Buttons.NextBtn.Text = "Begin >";
            this.msgProgressDescription.Visible = true;
            // Each status line is visible only when its data set is reported as loaded.
            this.msgCMS.Visible = global.options.LoadedCMS > 0;
            this.msgQIdata.Visible = global.options.QUALANIX_QI_DataLoaded();
            this.msgDD.Visible = global.options.LoadedRows > 0;

            // Index 0 is the placeholder; the loop adds the ten years from MaxRefYear down to
            // MaxRefYear - 9 at indexes 1 to 10. With MaxRefYear 2020 and WebCensusYear 2018, 2018
            // sits at index 3 and is preselected; a stored year outside the range leaves the
            // placeholder selected.
            ddlYear.Items.Add("-Select-");
            ddlYear.SelectedIndex = 0;
            int j = 1;
            for (int k = global.options.MaxRefYear; k > global.options.MaxRefYear - 10; k--)
            {
                this.ddlYear.Items.Add(k.ToString());
                if (global.options.WebCensusYear == k)
                {
                    ddlYear.SelectedIndex = j;
                }
                j++;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(RegWizWelcome));
            this.Line1 = new Label();
            this.Heading = new Label();
            this.Line2 = new Label();
            this.msgProgressDescription = new Label();
            this.step1 = new Label();
            this.step2 = new Label();
            this.step3 = new Label();
            this.step4 = new Label();
            this.step5 = new Label();
            this.msgDD = new Label();
            this.msgCMS = new Label();
            this.msgQIdata = new Label();
            this.gbxLoadStatus = new GroupBox();
            this.step0 = new Label();
            this.lblYear = new Label();
            this.ddlYear = new ComboBox();
            this.label1 = new Label();
            this.gbxYear = new GroupBox();
            base.WorkArea.SuspendLayout();
            ((ISupportInitialize)base.Banner).BeginInit();
            this.gbxLoadStatus.SuspendLayout();
            this.gbxYear.SuspendLayout();
            base.SuspendLayout();
            base.ProgressPanel.Location = new System.Drawing.Point(0, 1);
            base.ProgressPanel.Size = new System.Drawing.Size(144, 630);
            base.WorkArea.Controls.Add(this.gbxYear);
            base.WorkArea.Controls.Add(this.step0);
            base.WorkArea.Controls.Add(this.gbxLoadStatus);
            base.WorkArea.Controls.Add(this.step5);
            base.WorkArea.Controls.Add(this.step4);
            base.WorkArea.Controls.Add(this.step3);
            base.WorkArea.Controls.Add(this.step2);
            base.WorkArea.Controls.Add(this.step1);
            base.WorkArea.Controls.Add(this.msgProgressDescription);
            base.WorkArea.Controls.Add(this.Line2);
            base.WorkArea.Controls.Add(this.Line1);
            base.WorkArea.Controls.Add(this.Heading);
            base.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.WorkArea.Location = new System.Drawing.Point(0x90, 1);
            base.WorkArea.Size = new System.Drawing.Size(0x2d2, 0x26c);
            base.Buttons.Location = new System.Drawing.Point(0, 0x26f);
            base.Buttons.Size = new System.Drawing.Size(0x362, 0x20);
            base.Banner.Size = new System.Drawing.Size(1, 1);
            this.Line1.Location = new System.Drawing.Point(40, 0x37);
            this.Line1.Name = "Line1";
            this.Line1.Size = new System.Drawing.Size(0x282, 60);
            this.Line1.TabIndex = 15;
            this.Line1.Text = manager.GetString("Line1.Text");
            this.Heading.AutoSize = true;
            this.Heading.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.Heading.Location = new System.Drawing.Point(40, 0x14);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(0x1b6, 20);
            this.Heading.TabIndex = 10;
            this.Heading.Text = "Welcome to the Define Regions and Hospitals Wizard";
            this.Line2.Location = new System.Drawing.Point(0x29, 0x7d);
            this.Line2.Name = "Line2";
            this.Line2.Size = new System.Drawing.Size(0x130, 0x10);
            this.Line2.TabIndex = 0x11;
            this.Line2.Text = "You will go through the following steps:";
            this.msgProgressDescription.Location = new System.Drawing.Point(0x29, 560);
            this.msgProgressDescription.Name = "msgProgressDescription";
            this.msgProgressDescription.Size = new System.Drawing.Size(0x27c, 0x2e);
            this.msgProgressDescription.TabIndex = 0x13;
            this.msgProgressDescription.Text = "The screen list to the left lets you track where you are in the process.  At each step, you may go back to previous pages to make changes.";
            this.step1.AutoSize = true;
            this.step1.Location = new System.Drawing.Point(0x58, 180);
            this.step1.Name = "step1";
            this.step1.Size = new System.Drawing.Size(290, 0x10);
            this.step1.TabIndex = 20;
            this.step1.Text = "Specify state and regions for grouping hospitals";
            this.step2.AutoSize = true;
            this.step2.Location = new System.Drawing.Point(0x58, 0xcd);
            this.step2.Name = "step2";
            this.step2.Size = new System.Drawing.Size(0x1ca, 0x10);
            this.step2.TabIndex = 0x15;
            this.step2.Text = "Edit discharge hospital names and assign regions if these data were loaded";
            this.step3.AutoSize = true;
            this.step3.Location = new System.Drawing.Point(0x58, 0xff);
            this.step3.Name = "step3";
            this.step3.Size = new System.Drawing.Size(0x1e2, 0x10);
            this.step3.TabIndex = 0x16;
            this.step3.Text = "Assign CMS hospitals to regions if the CMS Hospital Compare data were loaded";
            this.step4.AutoSize = true;
            this.step4.Location = new System.Drawing.Point(0x58, 230);
            this.step4.Name = "step4";
            this.step4.Size = new System.Drawing.Size(0x17f, 0x10);
            this.step4.TabIndex = 0x17;
            this.step4.Text = "Link discharge hospitals and CMS hospitals if both were loaded";
            this.step5.AutoSize = true;
            this.step5.Location = new System.Drawing.Point(0x58, 0x118);
            this.step5.Name = "step5";
            this.step5.Size = new System.Drawing.Size(0x152, 0x10);
            this.step5.TabIndex = 0x18;
            this.step5.Text = "Select hospitals to appear on the generated web pages";
            this.msgDD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.msgDD.ForeColor = System.Drawing.Color.Navy;
            this.msgDD.Location = new System.Drawing.Point(30, 0x1c);
            this.msgDD.Name = "msgDD";
            this.msgDD.Size = new System.Drawing.Size(590, 0x12);
            this.msgDD.TabIndex = 0x19;
            this.msgDD.Text = "You have loaded inpatient discharge data.";
            this.msgCMS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.msgCMS.ForeColor = System.Drawing.Color.Navy;
            this.msgCMS.Location = new System.Drawing.Point(30, 0x4e);
            this.msgCMS.Name = "msgCMS";
            this.msgCMS.Size = new System.Drawing.Size(590, 0x12);
            this.msgCMS.TabIndex = 0x1a;
            this.msgCMS.Text = "You have loaded CMS Hospital Compare data.";
            this.msgQIdata.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.msgQIdata.ForeColor = System.Drawing.Color.Navy;
            this.msgQIdata.Location = new System.Drawing.Point(0x1d, 0x35);
            this.msgQIdata.Name = "msgQIdata";
            this.msgQIdata.Size = new System.Drawing.Size(590, 0x12);
            this.msgQIdata.TabIndex = 0x1c;
            this.msgQIdata.Text = "You have loaded QUALANIX QI measure data.";
            this.gbxLoadStatus.Controls.Add(this.msgQIdata);
            this.gbxLoadStatus.Controls.Add(this.msgDD);
            this.gbxLoadStatus.Controls.Add(this.msgCMS);
            this.gbxLoadStatus.Location = new System.Drawing.Point(0x2c, 420);
            this.gbxLoadStatus.Name = "gbxLoadStatus";
            this.gbxLoadStatus.Size = new System.Drawing.Size(0x27f, 0x7b);
            this.gbxLoadStatus.TabIndex = 0x1d;
            this.gbxLoadStatus.TabStop = false;
            this.gbxLoadStatus.Text = "Data Load Status";
            this.step0.AutoSize = true;
            this.step0.Location = new System.Drawing.Point(0x58, 0x9b);
            this.step0.Name = "step0";
            this.step0.Size = new System.Drawing.Size(0xec, 0x10);
            this.step0.TabIndex = 30;
            this.step0.Text = "Specify the reporting year on this page";
            this.lblYear.ImageAlign = ContentAlignment.MiddleRight;
            this.lblYear.Location = new System.Drawing.Point(4, 0x1c);
            this.lblYear.Name = "lblYear";
            this.lblYear.Size = new System.Drawing.Size(110, 0x10);
            this.lblYear.TabIndex = 0x409;
            this.lblYear.Text = "Reporting Year:";
            this.lblYear.TextAlign = ContentAlignment.MiddleRight;
            this.ddlYear.Location = new System.Drawing.Point(120, 0x19);
            this.ddlYear.Name = "ddlYear";
            this.ddlYear.Size = new System.Drawing.Size(0x4b, 0x18);
            this.ddlYear.TabIndex = 0x40b;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0xda, 0x1c);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0x170, 0x10);
            this.label1.TabIndex = 0x40c;
            this.label1.Text = "To be used for census populations and cost-to-charge ratios.";
            this.gbxYear.Controls.Add(this.lblYear);
            this.gbxYear.Controls.Add(this.label1);
            this.gbxYear.Controls.Add(this.ddlYear);
            this.gbxYear.Location = new System.Drawing.Point(0x2c, 0x145);
            this.gbxYear.Name = "gbxYear";
            this.gbxYear.Size = new System.Drawing.Size(0x27f, 70);
            this.gbxYear.TabIndex = 0x40d;
            this.gbxYear.TabStop = false;
            base.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            base.ClientSize = new System.Drawing.Size(0x362, 0x28f);
            base.Name = "RegWizWelcome";
            this.Text = "Define Regions and Hospitals Wizard";
            base.WorkArea.ResumeLayout(false);
            base.WorkArea.PerformLayout();
            ((ISupportInitialize)base.Banner).EndInit();
            this.gbxLoadStatus.ResumeLayout(false);
            this.gbxYear.ResumeLayout(false);
            this.gbxYear.PerformLayout();
            base.ResumeLayout(false);
        }

        public override void CompleteScreen()
        {
            // int.Parse throws on the "-Select-" text, so this expects ValidateUserInput to have
            // accepted the page first.
            global.options.WebCensusYear = int.Parse(this.ddlYear.SelectedItem.ToString());
            global.options.SaveYearToDatabase();
        }

        public override bool ValidateUserInput()
        {
            // Index 0 is the placeholder and -1 means nothing is selected; both are refused.
            if (this.ddlYear.SelectedIndex <= 0)
            {
                MessageBox.Show("Please select a Reporting Year.");
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
