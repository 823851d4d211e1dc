/*
 * Welcome page of the import data wizard, built on GWizardScreen. The constructor hides Back and
 * relabels Next, and in batch mode the page moves itself on once shown. The startup checkbox
 * writes straight into the global options. Double-clicking the heading reveals hidden controls
 * that parse a typed date and show the result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Globalization;

namespace QUALANIX
{
    public class WizardSpash : GWizardScreen
    {
        private CheckBox ShowOnStartup;
        private PictureBox WizardImage;
        private Label Heading;
        private Label Line1;
        private Label Line3;
        private Label Line2;
        private Label Line4SelectFile;
        private Label Line5SpecifyMapping;
        private Label Line6LoadData;
        private Label Line9ProgressDescription;
        private TextBox tbTextDate;
        private Button button1;
        private CheckBox ckEuroDate;
        private System.ComponentModel.IContainer components;

        public WizardSpash()
        {
            InitializeComponent();
            this.helpPage = Help.Welcome_to_the_Quality_Indicators_Wizard;
            Buttons.BackBtn.Visible = false;
            Buttons.NextBtn.Text = "Begin >";
            // In batch mode, DialogResult is set to Wizard.NextResult as soon as the form is
            // shown, so no click is needed to go on.
            if (global.BatchMode)   // nobody at the screen
                this.Shown += delegate { DialogResult = Wizard.NextResult; };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardSpash));
            this.ShowOnStartup = new System.Windows.Forms.CheckBox();
            this.WizardImage = new System.Windows.Forms.PictureBox();
            this.Line1 = new System.Windows.Forms.Label();
            this.Heading = new System.Windows.Forms.Label();
            this.Line3 = new System.Windows.Forms.Label();
            this.Line2 = new System.Windows.Forms.Label();
            this.Line9ProgressDescription = new System.Windows.Forms.Label();
            this.Line4SelectFile = new System.Windows.Forms.Label();
            this.Line5SpecifyMapping = new System.Windows.Forms.Label();
            this.Line6LoadData = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.tbTextDate = new System.Windows.Forms.TextBox();
            this.ckEuroDate = new System.Windows.Forms.CheckBox();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WizardImage)).BeginInit();
            this.SuspendLayout();
            //
            // ProgressPanel
            //
            this.ProgressPanel.Size = new System.Drawing.Size(144, 719);
            //
            // WorkArea
            //
            this.WorkArea.Controls.Add(this.ckEuroDate);
            this.WorkArea.Controls.Add(this.tbTextDate);
            this.WorkArea.Controls.Add(this.button1);
            this.WorkArea.Controls.Add(this.Line6LoadData);
            this.WorkArea.Controls.Add(this.Line5SpecifyMapping);
            this.WorkArea.Controls.Add(this.Line4SelectFile);
            this.WorkArea.Controls.Add(this.Line9ProgressDescription);
            this.WorkArea.Controls.Add(this.Line2);
            this.WorkArea.Controls.Add(this.Line3);
            this.WorkArea.Controls.Add(this.ShowOnStartup);
            this.WorkArea.Controls.Add(this.Line1);
            this.WorkArea.Controls.Add(this.Heading);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Location = new System.Drawing.Point(146, 49);
            this.WorkArea.Size = new System.Drawing.Size(462, 546);
            //
            // Buttons
            //
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            //
            // Banner
            //
            this.Banner.Size = new System.Drawing.Size(3144, 46);
            //
            // ShowOnStartup
            //
            this.ShowOnStartup.Checked = true;
            this.ShowOnStartup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowOnStartup.Location = new System.Drawing.Point(120, 456);
            this.ShowOnStartup.Name = "ShowOnStartup";
            this.ShowOnStartup.Size = new System.Drawing.Size(212, 48);
            this.ShowOnStartup.TabIndex = 16;
            this.ShowOnStartup.Text = "Show welcome screen";
            this.ShowOnStartup.CheckedChanged += new System.EventHandler(this.ShowOnStartup_CheckedChanged);
            //
            // WizardImage
            //
            this.WizardImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.WizardImage.Image = ((System.Drawing.Image)(resources.GetObject("WizardImage.Image")));
            this.WizardImage.Location = new System.Drawing.Point(611, 47);
            this.WizardImage.Name = "WizardImage";
            this.WizardImage.Size = new System.Drawing.Size(256, 548);
            this.WizardImage.TabIndex = 14;
            this.WizardImage.TabStop = false;
            //
            // Line1
            //
            this.Line1.Location = new System.Drawing.Point(40, 69);
            this.Line1.Name = "Line1";
            this.Line1.Size = new System.Drawing.Size(420, 43);
            this.Line1.TabIndex = 15;
            this.Line1.Text = "This wizard will guide you through all the steps necessary to load hospital disch" +
                "arge data.";
            //
            // Heading
            //
            this.Heading.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Heading.Location = new System.Drawing.Point(40, 32);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(336, 24);
            this.Heading.TabIndex = 10;
            this.Heading.Text = "Welcome to the Import Data Wizard";
            this.Heading.DoubleClick += new System.EventHandler(this.Heading_DoubleClick);
            //
            // Line3
            //
            this.Line3.Location = new System.Drawing.Point(40, 126);
            this.Line3.Name = "Line3";
            this.Line3.Size = new System.Drawing.Size(304, 16);
            this.Line3.TabIndex = 17;
            this.Line3.Text = "You will go through the following steps:";
            //
            // Line2
            //
            this.Line2.Location = new System.Drawing.Point(40, 112);
            this.Line2.Name = "Line2";
            this.Line2.Size = new System.Drawing.Size(352, 16);
            this.Line2.TabIndex = 18;
            //
            // Line9ProgressDescription
            //
            this.Line9ProgressDescription.Location = new System.Drawing.Point(24, 334);
            this.Line9ProgressDescription.Name = "Line9ProgressDescription";
            this.Line9ProgressDescription.Size = new System.Drawing.Size(368, 56);
            this.Line9ProgressDescription.TabIndex = 19;
            this.Line9ProgressDescription.Text = "The screen list to the left lets you track where you are in the process.  At each" +
                " step, you may go back to previous pages to make changes.";
            //
            // Line4SelectFile
            //
            this.Line4SelectFile.Location = new System.Drawing.Point(88, 156);
            this.Line4SelectFile.Name = "Line4SelectFile";
            this.Line4SelectFile.Size = new System.Drawing.Size(304, 16);
            this.Line4SelectFile.TabIndex = 20;
            this.Line4SelectFile.Text = "Select and Check Input File";
            //
            // Line5SpecifyMapping
            //
            this.Line5SpecifyMapping.Location = new System.Drawing.Point(88, 185);
            this.Line5SpecifyMapping.Name = "Line5SpecifyMapping";
            this.Line5SpecifyMapping.Size = new System.Drawing.Size(304, 16);
            this.Line5SpecifyMapping.TabIndex = 21;
            this.Line5SpecifyMapping.Text = "Specify Data Mappings";
            //
            // Line6LoadData
            //
            this.Line6LoadData.Location = new System.Drawing.Point(88, 214);
            this.Line6LoadData.Name = "Line6LoadData";
            this.Line6LoadData.Size = new System.Drawing.Size(304, 16);
            this.Line6LoadData.TabIndex = 22;
            this.Line6LoadData.Text = "Load Input Data into Database";
            //
            // button1
            //
            this.button1.Location = new System.Drawing.Point(209, 513);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 27;
            this.button1.Text = "Test Date";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            //
            // tbTextDate
            //
            this.tbTextDate.Location = new System.Drawing.Point(27, 513);
            this.tbTextDate.Name = "tbTextDate";
            this.tbTextDate.Size = new System.Drawing.Size(154, 22);
            this.tbTextDate.TabIndex = 28;
            this.tbTextDate.Visible = false;
            //
            // ckEuroDate
            //
            this.ckEuroDate.AutoSize = true;
            this.ckEuroDate.Location = new System.Drawing.Point(299, 515);
            this.ckEuroDate.Name = "ckEuroDate";
            this.ckEuroDate.Size = new System.Drawing.Size(127, 20);
            this.ckEuroDate.TabIndex = 29;
            this.ckEuroDate.Text = "dd/mm/yy format";
            this.ckEuroDate.UseVisualStyleBackColor = true;
            this.ckEuroDate.Visible = false;
            //
            // WizardSpash
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Controls.Add(this.WizardImage);
            this.Name = "WizardSpash";
            this.Text = "Import Data Wizard";
            this.Controls.SetChildIndex(this.WizardImage, 0);
            this.Controls.SetChildIndex(this.ProgressPanel, 0);
            this.Controls.SetChildIndex(this.WorkArea, 0);
            this.Controls.SetChildIndex(this.Buttons, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WizardImage)).EndInit();
            this.ResumeLayout(false);

        }

        private void ShowOnStartup_CheckedChanged(object sender, EventArgs e)
        {
            // The option stores the inverse of the checkbox: checked means show the page, so Skip
            // is false.
            global.options.SkipWizardDataLoadWelcome = !ShowOnStartup.Checked;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            DateTime testing;

            // fr-FR parses day-first, so with the box ticked "03/04/05" reads as 3 April 2005.
            // Unticked, the current culture decides the order.
            IFormatProvider culture = new System.Globalization.CultureInfo("fr-FR", true);

            

            try
            {
                if (ckEuroDate.Checked)
                    testing = DateTime.Parse(tbTextDate.Text, culture);
                else
                   testing = DateTime.Parse(tbTextDate.Text);

                MessageBox.Show(testing.ToLongDateString());

            }
            catch (Exception ex)
            {
                // A parse failure such as bad text is caught here and its full text shown. Nothing
                // is rethrown.
                MessageBox.Show(ex.ToString());
            }
                    
        }

        private void Heading_DoubleClick(object sender, EventArgs e)
        {
            // This handler is the only place the three date-test controls become visible.
            ckEuroDate.Visible = true;
            button1.Visible = true;
            tbTextDate.Visible = true;
        }
    }
}
