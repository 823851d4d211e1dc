/*
 * A wizard screen shows one checkbox per quality indicator, grouped into one tab page per topic.
 * Each checkbox's Tag holds "topic.indicator", and that string links the screen to the database
 * rows. The constructor reads saved flags from web_indicators and sets each checkbox whose Tag
 * matches a row. A checkbox with no matching row keeps its designer default, which is checked. On
 * close, the handler writes every checkbox through SetWebQI, works out which topics have at least
 * one checked box, and then writes all ten topic flags through SetWebTopic on the same command and
 * connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace QUALANIX
{
	/// <summary>
	/// Inherits WorkArea, ProgressPanel, Buttons, Banner and helpPage from GWizardScreen, since
	/// none are declared here. The constructor loads the saved flags, and the FormClosing handler
	/// saves them. CompleteScreen adds nothing to the base behaviour.
	/// </summary>
	public class WebWizQual : GWizardScreen
	{
        /// <summary>
        /// Neither the load nor the save code uses these fields by name. Both find the boxes by
        /// walking tabCtrl's pages, so a new indicator needs only a box placed directly on a page
        /// and a "topic.indicator" Tag.
        /// </summary>
        private System.Windows.Forms.CheckBox ckA1;
        private System.Windows.Forms.CheckBox ckA2;
        private System.Windows.Forms.Label WindowTitleLabel;
        /// <summary>
        /// Holds the pages tabPage1 to tabPage7, tabPage9 and tabPage10. Its TabPages collection is
        /// the only route by which load and save reach the checkboxes.
        /// </summary>
        private TabControl tabCtrl;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private TabPage tabPage6;
        private TabPage tabPage7;
        private TabPage tabPage9;
        private TabPage tabPage10;
        private CheckBox ckA3;
        private CheckBox ckA4;
        private CheckBox ckA5;
        private CheckBox ckB2;
        private CheckBox ckB3;
        private CheckBox ckB4;
        private CheckBox ckB1;
        private CheckBox ckC2;
        private CheckBox ckC1;
        private CheckBox ckD2;
        private CheckBox ckD3;
        private CheckBox ckD1;
        private CheckBox ckE1;
        private CheckBox ckE2;
        private CheckBox ckF2;
        private CheckBox ckF1;
        private CheckBox ckG1;
        private CheckBox ckG2;
        private CheckBox ckG3;
        private CheckBox ckI2;
        private CheckBox ckI3;
        private CheckBox ckI4;
        private CheckBox ckI5;
        /// <summary>
        /// ckI10 has Tag "9.9" and ckJ6 has "10.5", so the Tag, not the field name, decides which
        /// database row a box maps to.
        /// </summary>
        private CheckBox ckI10;
        private CheckBox ckI8;
        private CheckBox ckI7;
        private CheckBox ckI6;
        private CheckBox ckI1;
        private CheckBox ckJ2;
        private CheckBox ckJ3;
        private CheckBox ckJ4;
        private CheckBox ckJ6;
        private CheckBox ckJ1;
        private Label label1;
        private Label label2;
        private IContainer components;

		/// <summary>
		/// InitializeComponent has to run before the query, because the matching loop walks
		/// tabCtrl, which is null until the designer code creates it.
		/// </summary>
		public WebWizQual():base()
		{
			//This call is required by the Windows Form Designer.
            InitializeComponent();
			//Add any initialization after the InitializeComponent() call
            helpPage = Help.Input_File_Format;

            // Only rows with a positive indicator id are read. Each row is matched by building
            // "topic.indicator", so topic 9 and indicator 2 give "9.2".
            string sSQL = "SELECT topic_id, topic_indicator_id, is_selected FROM web_indicators where topic_indicator_id > 0";
            try
            {
                // The same connection string is used again on close, so loading and saving go to
                // the same web_indicators data.
                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(global.dsn);
                conn.Open();
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sSQL, conn);
                // Each row is compared with every box, so two boxes sharing a Tag are both set. If
                // two rows share a topic and indicator, the row read last decides.
                System.Data.SqlClient.SqlDataReader rdr = cmd.ExecuteReader();

                string sTopic;
                string sIndicator;
                string sSelect;

                CheckBox c;

                while (rdr.Read())
                {
                    // GetInt32 and GetString need non-null values of those exact column types. Any
                    // other value throws, and control jumps to the catch with the remaining rows
                    // unread.
                    sTopic = rdr.GetInt32(0).ToString();
                    sIndicator = rdr.GetInt32(1).ToString();
                    // Only exactly "Y" checks the box; any other value unchecks it.
                    sSelect = rdr.GetString(2);

                    // For each row, every tab page is scanned, but only its direct child controls.
                    // A checkbox nested inside another container on a page would never be matched.
                    foreach (TabPage tabPage in this.tabCtrl.TabPages)
                    {
                        foreach (Control ctrl in tabPage.Controls)
                        {
                            // The exact type test skips controls derived from CheckBox.
                            if (ctrl.GetType() == typeof(CheckBox))
                            {
                                c = (CheckBox)ctrl;
                                // The key is rebuilt from the integers, so a row with topic 10 and
                                // indicator 3 gives "10.3" and matches ckJ3's Tag.
                                // String.CompareTo returns 0 only for equal text here.
                                if (c.Tag != null && c.Tag.ToString().CompareTo(sTopic + "." + sIndicator) == 0)
                                {
                                    // Setting Checked also updates CheckState, which is the
                                    // property the close handler later reads.
                                    c.Checked = (sSelect == "Y");
                                }
                            }
                        }     
                    }
                }

                // This point is reached only after every row has been read without an exception.
                rdr.Close();
                conn.Close();
            }
            catch
            {
                // Any load error is logged and swallowed. Boxes not yet reached keep their
                // designer state of checked.
                global.Logger.Log("\nError loading Web_Indicator flags. " + DateTime.Now.ToString());
            }



		}  // End of New

		/// <summary>
		/// Nothing is saved here; the selections are written in the FormClosing handler.
		/// </summary>
		public override void CompleteScreen()
		{
			//----------------------------------------------------------
			//  Let the base class do any common processing.
			//----------------------------------------------------------


			base.CompleteScreen();

		}  // End of CompleteScreen

		protected override void Dispose(bool disposing)
		{
		    // Disposes the designer container only when one exists, then lets the base form
		    // dispose its own controls.
		    if (disposing && (components != null))
		    {
		        components.Dispose();
		    }
		    base.Dispose(disposing);
		} //end Dispose
		/// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ckA1 = new System.Windows.Forms.CheckBox();
            this.ckA2 = new System.Windows.Forms.CheckBox();
            this.WindowTitleLabel = new System.Windows.Forms.Label();
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.ckA3 = new System.Windows.Forms.CheckBox();
            this.ckA4 = new System.Windows.Forms.CheckBox();
            this.ckA5 = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ckB2 = new System.Windows.Forms.CheckBox();
            this.ckB3 = new System.Windows.Forms.CheckBox();
            this.ckB4 = new System.Windows.Forms.CheckBox();
            this.ckB1 = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.ckC2 = new System.Windows.Forms.CheckBox();
            this.ckC1 = new System.Windows.Forms.CheckBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.ckD2 = new System.Windows.Forms.CheckBox();
            this.ckD3 = new System.Windows.Forms.CheckBox();
            this.ckD1 = new System.Windows.Forms.CheckBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.ckE2 = new System.Windows.Forms.CheckBox();
            this.ckE1 = new System.Windows.Forms.CheckBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.ckF2 = new System.Windows.Forms.CheckBox();
            this.ckF1 = new System.Windows.Forms.CheckBox();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.ckG1 = new System.Windows.Forms.CheckBox();
            this.ckG2 = new System.Windows.Forms.CheckBox();
            this.ckG3 = new System.Windows.Forms.CheckBox();
            this.tabPage9 = new System.Windows.Forms.TabPage();
            this.ckI2 = new System.Windows.Forms.CheckBox();
            this.ckI3 = new System.Windows.Forms.CheckBox();
            this.ckI4 = new System.Windows.Forms.CheckBox();
            this.ckI5 = new System.Windows.Forms.CheckBox();
            this.ckI10 = new System.Windows.Forms.CheckBox();
            this.ckI8 = new System.Windows.Forms.CheckBox();
            this.ckI7 = new System.Windows.Forms.CheckBox();
            this.ckI6 = new System.Windows.Forms.CheckBox();
            this.ckI1 = new System.Windows.Forms.CheckBox();
            this.tabPage10 = new System.Windows.Forms.TabPage();
            this.ckJ2 = new System.Windows.Forms.CheckBox();
            this.ckJ3 = new System.Windows.Forms.CheckBox();
            this.ckJ4 = new System.Windows.Forms.CheckBox();
            this.ckJ6 = new System.Windows.Forms.CheckBox();
            this.ckJ1 = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.tabCtrl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.tabPage9.SuspendLayout();
            this.tabPage10.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 1596);
            // 
            // WorkArea
            // 
            this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.WorkArea.Controls.Add(this.label2);
            this.WorkArea.Controls.Add(this.label1);
            this.WorkArea.Controls.Add(this.tabCtrl);
            this.WorkArea.Controls.Add(this.WindowTitleLabel);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(722, 574);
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
            // ckA1
            // 
            this.ckA1.AutoSize = true;
            this.ckA1.BackColor = System.Drawing.Color.Transparent;
            this.ckA1.Checked = true;
            this.ckA1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckA1.Location = new System.Drawing.Point(36, 52);
            this.ckA1.Name = "ckA1";
            this.ckA1.Size = new System.Drawing.Size(212, 19);
            this.ckA1.TabIndex = 11;
            this.ckA1.Tag = "1.1";
            this.ckA1.Text = "Death rate for heart attack patients";
            this.ckA1.UseVisualStyleBackColor = false;
            // 
            // ckA2
            // 
            this.ckA2.AutoSize = true;
            this.ckA2.BackColor = System.Drawing.Color.Transparent;
            this.ckA2.Checked = true;
            this.ckA2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckA2.Location = new System.Drawing.Point(36, 92);
            this.ckA2.Name = "ckA2";
            this.ckA2.Size = new System.Drawing.Size(305, 19);
            this.ckA2.TabIndex = 12;
            this.ckA2.Tag = "1.2";
            this.ckA2.Text = "*Death rate for patients with congestive heart failure";
            this.ckA2.UseVisualStyleBackColor = false;
            // 
            // WindowTitleLabel
            // 
            this.WindowTitleLabel.AutoSize = true;
            this.WindowTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WindowTitleLabel.Location = new System.Drawing.Point(16, 16);
            this.WindowTitleLabel.Name = "WindowTitleLabel";
            this.WindowTitleLabel.Size = new System.Drawing.Size(571, 20);
            this.WindowTitleLabel.TabIndex = 23;
            this.WindowTitleLabel.Text = "Select Public Reporting Template Health Topics and Quality Indicators";
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tabPage1);
            this.tabCtrl.Controls.Add(this.tabPage2);
            this.tabCtrl.Controls.Add(this.tabPage3);
            this.tabCtrl.Controls.Add(this.tabPage4);
            this.tabCtrl.Controls.Add(this.tabPage5);
            this.tabCtrl.Controls.Add(this.tabPage6);
            this.tabCtrl.Controls.Add(this.tabPage7);
            this.tabCtrl.Controls.Add(this.tabPage9);
            this.tabCtrl.Controls.Add(this.tabPage10);
            this.tabCtrl.Location = new System.Drawing.Point(18, 46);
            this.tabCtrl.Multiline = true;
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(676, 474);
            this.tabCtrl.TabIndex = 24;
            this.tabCtrl.Tag = "Parent Tab Control";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.ckA3);
            this.tabPage1.Controls.Add(this.ckA4);
            this.tabPage1.Controls.Add(this.ckA5);
            this.tabPage1.Controls.Add(this.ckA1);
            this.tabPage1.Controls.Add(this.ckA2);
            this.tabPage1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabPage1.Location = new System.Drawing.Point(4, 46);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(668, 424);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Tag = "tabPage1";
            this.tabPage1.Text = "Heart";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // ckA3
            // 
            this.ckA3.AutoSize = true;
            this.ckA3.BackColor = System.Drawing.Color.Transparent;
            this.ckA3.Checked = true;
            this.ckA3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckA3.Location = new System.Drawing.Point(36, 132);
            this.ckA3.Name = "ckA3";
            this.ckA3.Size = new System.Drawing.Size(383, 19);
            this.ckA3.TabIndex = 15;
            this.ckA3.Tag = "1.3";
            this.ckA3.Text = "Death rate for patient having a coronary artery bypass graft (CABG)";
            this.ckA3.UseVisualStyleBackColor = false;
            // 
            // ckA4
            // 
            this.ckA4.AutoSize = true;
            this.ckA4.BackColor = System.Drawing.Color.Transparent;
            this.ckA4.Checked = true;
            this.ckA4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckA4.Location = new System.Drawing.Point(36, 172);
            this.ckA4.Name = "ckA4";
            this.ckA4.Size = new System.Drawing.Size(494, 19);
            this.ckA4.TabIndex = 14;
            this.ckA4.Tag = "1.4";
            this.ckA4.Text = "Death rate for patient having a percutaneous transluminal coronary angioplasty (" +
    "PTCA)";
            this.ckA4.UseVisualStyleBackColor = false;
            // 
            // ckA5
            // 
            this.ckA5.AutoSize = true;
            this.ckA5.BackColor = System.Drawing.Color.Transparent;
            this.ckA5.Checked = true;
            this.ckA5.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckA5.Location = new System.Drawing.Point(36, 212);
            this.ckA5.Name = "ckA5";
            this.ckA5.Size = new System.Drawing.Size(401, 19);
            this.ckA5.TabIndex = 13;
            this.ckA5.Tag = "1.5";
            this.ckA5.Text = "*Rate of cardiac catheterization procedures on both sides of the heart";
            this.ckA5.UseVisualStyleBackColor = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.ckB2);
            this.tabPage2.Controls.Add(this.ckB3);
            this.tabPage2.Controls.Add(this.ckB4);
            this.tabPage2.Controls.Add(this.ckB1);
            this.tabPage2.Location = new System.Drawing.Point(4, 40);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(668, 430);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Tag = "tabPage2";
            this.tabPage2.Text = "Childbirth";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // ckB2
            // 
            this.ckB2.AutoSize = true;
            this.ckB2.BackColor = System.Drawing.Color.Transparent;
            this.ckB2.Checked = true;
            this.ckB2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckB2.Location = new System.Drawing.Point(36, 92);
            this.ckB2.Name = "ckB2";
            this.ckB2.Size = new System.Drawing.Size(419, 20);
            this.ckB2.TabIndex = 15;
            this.ckB2.Tag = "2.2";
            this.ckB2.Text = "Rate of obstetric tearing - vaginal delivery with medical instruments";
            this.ckB2.UseVisualStyleBackColor = false;
            // 
            // ckB3
            // 
            this.ckB3.AutoSize = true;
            this.ckB3.BackColor = System.Drawing.Color.Transparent;
            this.ckB3.Checked = true;
            this.ckB3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckB3.Location = new System.Drawing.Point(36, 132);
            this.ckB3.Name = "ckB3";
            this.ckB3.Size = new System.Drawing.Size(437, 20);
            this.ckB3.TabIndex = 14;
            this.ckB3.Tag = "2.3";
            this.ckB3.Text = "Rate of obstetric tearing - vaginal delivery without medical instruments";
            this.ckB3.UseVisualStyleBackColor = false;
            // 
            // ckB4
            // 
            this.ckB4.AutoSize = true;
            this.ckB4.BackColor = System.Drawing.Color.Transparent;
            this.ckB4.Checked = true;
            this.ckB4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckB4.Location = new System.Drawing.Point(36, 172);
            this.ckB4.Name = "ckB4";
            this.ckB4.Size = new System.Drawing.Size(291, 20);
            this.ckB4.TabIndex = 13;
            this.ckB4.Tag = "2.4";
            this.ckB4.Text = "*Rate of obstetric tearing - cesarean delivery";
            this.ckB4.UseVisualStyleBackColor = false;
            // 
            // ckB1
            // 
            this.ckB1.AutoSize = true;
            this.ckB1.BackColor = System.Drawing.Color.Transparent;
            this.ckB1.Checked = true;
            this.ckB1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckB1.Location = new System.Drawing.Point(36, 52);
            this.ckB1.Name = "ckB1";
            this.ckB1.Size = new System.Drawing.Size(272, 20);
            this.ckB1.TabIndex = 12;
            this.ckB1.Tag = "2.1";
            this.ckB1.Text = "*Rate of birth injury or infection to newborn";
            this.ckB1.UseVisualStyleBackColor = false;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.ckC2);
            this.tabPage3.Controls.Add(this.ckC1);
            this.tabPage3.Location = new System.Drawing.Point(4, 40);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(668, 430);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Tag = "tabPage3";
            this.tabPage3.Text = "Hip";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // ckC2
            // 
            this.ckC2.AutoSize = true;
            this.ckC2.BackColor = System.Drawing.Color.Transparent;
            this.ckC2.Checked = true;
            this.ckC2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckC2.Location = new System.Drawing.Point(36, 92);
            this.ckC2.Name = "ckC2";
            this.ckC2.Size = new System.Drawing.Size(254, 20);
            this.ckC2.TabIndex = 14;
            this.ckC2.Tag = "3.2";
            this.ckC2.Text = "Death rate for hip replacement surgery";
            this.ckC2.UseVisualStyleBackColor = false;
            // 
            // ckC1
            // 
            this.ckC1.AutoSize = true;
            this.ckC1.BackColor = System.Drawing.Color.Transparent;
            this.ckC1.Checked = true;
            this.ckC1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckC1.Location = new System.Drawing.Point(36, 52);
            this.ckC1.Name = "ckC1";
            this.ckC1.Size = new System.Drawing.Size(264, 20);
            this.ckC1.TabIndex = 13;
            this.ckC1.Tag = "3.1";
            this.ckC1.Text = "*Death rate for patients with a broken hip";
            this.ckC1.UseVisualStyleBackColor = false;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.ckD2);
            this.tabPage4.Controls.Add(this.ckD3);
            this.tabPage4.Controls.Add(this.ckD1);
            this.tabPage4.Location = new System.Drawing.Point(4, 40);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(668, 430);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Tag = "tabPage4";
            this.tabPage4.Text = "Brain+Nervous System";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // ckD2
            // 
            this.ckD2.AutoSize = true;
            this.ckD2.BackColor = System.Drawing.Color.Transparent;
            this.ckD2.Checked = true;
            this.ckD2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckD2.Location = new System.Drawing.Point(36, 92);
            this.ckD2.Name = "ckD2";
            this.ckD2.Size = new System.Drawing.Size(188, 20);
            this.ckD2.TabIndex = 16;
            this.ckD2.Tag = "4.2";
            this.ckD2.Text = "Death rate for brain surgery";
            this.ckD2.UseVisualStyleBackColor = false;
            // 
            // ckD3
            // 
            this.ckD3.AutoSize = true;
            this.ckD3.BackColor = System.Drawing.Color.Transparent;
            this.ckD3.Checked = true;
            this.ckD3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckD3.Location = new System.Drawing.Point(36, 132);
            this.ckD3.Name = "ckD3";
            this.ckD3.Size = new System.Drawing.Size(152, 20);
            this.ckD3.TabIndex = 15;
            this.ckD3.Tag = "4.3";
            this.ckD3.Text = "*Death rate for stroke";
            this.ckD3.UseVisualStyleBackColor = false;
            // 
            // ckD1
            // 
            this.ckD1.AutoSize = true;
            this.ckD1.BackColor = System.Drawing.Color.Transparent;
            this.ckD1.Checked = true;
            this.ckD1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckD1.Location = new System.Drawing.Point(36, 52);
            this.ckD1.Name = "ckD1";
            this.ckD1.Size = new System.Drawing.Size(424, 20);
            this.ckD1.TabIndex = 14;
            this.ckD1.Tag = "4.1";
            this.ckD1.Text = "Death rate for an operation to remove blockage arteries to the brain";
            this.ckD1.UseVisualStyleBackColor = false;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.ckE2);
            this.tabPage5.Controls.Add(this.ckE1);
            this.tabPage5.Location = new System.Drawing.Point(4, 40);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(668, 430);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Tag = "tabPage5";
            this.tabPage5.Text = "Esophagus+Pancreas";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // ckE2
            // 
            this.ckE2.AutoSize = true;
            this.ckE2.BackColor = System.Drawing.Color.Transparent;
            this.ckE2.Checked = true;
            this.ckE2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckE2.Location = new System.Drawing.Point(36, 92);
            this.ckE2.Name = "ckE2";
            this.ckE2.Size = new System.Drawing.Size(395, 20);
            this.ckE2.TabIndex = 13;
            this.ckE2.Tag = "5.2";
            this.ckE2.Text = "*Death rate for operations to remove part or all of the pancreas";
            this.ckE2.UseVisualStyleBackColor = false;
            // 
            // ckE1
            // 
            this.ckE1.AutoSize = true;
            this.ckE1.BackColor = System.Drawing.Color.Transparent;
            this.ckE1.Checked = true;
            this.ckE1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckE1.Location = new System.Drawing.Point(36, 52);
            this.ckE1.Name = "ckE1";
            this.ckE1.Size = new System.Drawing.Size(401, 20);
            this.ckE1.TabIndex = 12;
            this.ckE1.Tag = "5.1";
            this.ckE1.Text = "Death rate for operations to remove part or all of the esophagus";
            this.ckE1.UseVisualStyleBackColor = false;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.ckF2);
            this.tabPage6.Controls.Add(this.ckF1);
            this.tabPage6.Location = new System.Drawing.Point(4, 40);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(668, 430);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Tag = "tabPage6";
            this.tabPage6.Text = "Other Conditions";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // ckF2
            // 
            this.ckF2.AutoSize = true;
            this.ckF2.BackColor = System.Drawing.Color.Transparent;
            this.ckF2.Checked = true;
            this.ckF2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckF2.Location = new System.Drawing.Point(36, 92);
            this.ckF2.Name = "ckF2";
            this.ckF2.Size = new System.Drawing.Size(360, 20);
            this.ckF2.TabIndex = 13;
            this.ckF2.Tag = "6.2";
            this.ckF2.Text = "*Death rate for patients with GI (gastrointestinal) bleeding";
            this.ckF2.UseVisualStyleBackColor = false;
            // 
            // ckF1
            // 
            this.ckF1.AutoSize = true;
            this.ckF1.BackColor = System.Drawing.Color.Transparent;
            this.ckF1.Checked = true;
            this.ckF1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckF1.Location = new System.Drawing.Point(36, 52);
            this.ckF1.Name = "ckF1";
            this.ckF1.Size = new System.Drawing.Size(177, 20);
            this.ckF1.TabIndex = 12;
            this.ckF1.Tag = "6.1";
            this.ckF1.Text = "Death rate for pneumonia";
            this.ckF1.UseVisualStyleBackColor = false;
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.ckG1);
            this.tabPage7.Controls.Add(this.ckG2);
            this.tabPage7.Controls.Add(this.ckG3);
            this.tabPage7.Location = new System.Drawing.Point(4, 40);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage7.Size = new System.Drawing.Size(668, 430);
            this.tabPage7.TabIndex = 6;
            this.tabPage7.Tag = "tabPage7";
            this.tabPage7.Text = "Other Surgeries";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // ckG1
            // 
            this.ckG1.AutoSize = true;
            this.ckG1.BackColor = System.Drawing.Color.Transparent;
            this.ckG1.Checked = true;
            this.ckG1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckG1.Location = new System.Drawing.Point(36, 52);
            this.ckG1.Name = "ckG1";
            this.ckG1.Size = new System.Drawing.Size(330, 20);
            this.ckG1.TabIndex = 14;
            this.ckG1.Tag = "7.1";
            this.ckG1.Text = "*Death rate for surgical repair of an aortic aneurysm";
            this.ckG1.UseVisualStyleBackColor = false;
            // 
            // ckG2
            // 
            this.ckG2.AutoSize = true;
            this.ckG2.BackColor = System.Drawing.Color.Transparent;
            this.ckG2.Checked = true;
            this.ckG2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckG2.Location = new System.Drawing.Point(36, 92);
            this.ckG2.Name = "ckG2";
            this.ckG2.Size = new System.Drawing.Size(480, 20);
            this.ckG2.TabIndex = 13;
            this.ckG2.Tag = "7.2";
            this.ckG2.Text = "Rate of gallbladder removal using minimally-invasive (laparoscopic) surgery";
            this.ckG2.UseVisualStyleBackColor = false;
            // 
            // ckG3
            // 
            this.ckG3.AutoSize = true;
            this.ckG3.BackColor = System.Drawing.Color.Transparent;
            this.ckG3.Checked = true;
            this.ckG3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckG3.Location = new System.Drawing.Point(36, 132);
            this.ckG3.Name = "ckG3";
            this.ckG3.Size = new System.Drawing.Size(310, 20);
            this.ckG3.TabIndex = 12;
            this.ckG3.Tag = "7.3";
            this.ckG3.Text = "*Rate of healthy appendix removal in the elderly";
            this.ckG3.UseVisualStyleBackColor = false;
            // 
            // tabPage9
            // 
            this.tabPage9.Controls.Add(this.ckI2);
            this.tabPage9.Controls.Add(this.ckI3);
            this.tabPage9.Controls.Add(this.ckI4);
            this.tabPage9.Controls.Add(this.ckI5);
            this.tabPage9.Controls.Add(this.ckI10);
            this.tabPage9.Controls.Add(this.ckI8);
            this.tabPage9.Controls.Add(this.ckI7);
            this.tabPage9.Controls.Add(this.ckI6);
            this.tabPage9.Controls.Add(this.ckI1);
            this.tabPage9.Location = new System.Drawing.Point(4, 40);
            this.tabPage9.Name = "tabPage9";
            this.tabPage9.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage9.Size = new System.Drawing.Size(668, 430);
            this.tabPage9.TabIndex = 8;
            this.tabPage9.Tag = "tabPage9";
            this.tabPage9.Text = "Operation Complications";
            this.tabPage9.UseVisualStyleBackColor = true;
            // 
            // ckI2
            // 
            this.ckI2.AutoSize = true;
            this.ckI2.BackColor = System.Drawing.Color.Transparent;
            this.ckI2.Checked = true;
            this.ckI2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckI2.Location = new System.Drawing.Point(36, 92);
            this.ckI2.Name = "ckI2";
            this.ckI2.Size = new System.Drawing.Size(245, 20);
            this.ckI2.TabIndex = 25;
            this.ckI2.Tag = "9.2";
            this.ckI2.Text = "Rate of hip fracture after an operation";
            this.ckI2.UseVisualStyleBackColor = false;
            // 
            // ckI3
            // 
            this.ckI3.AutoSize = true;
            this.ckI3.BackColor = System.Drawing.Color.Transparent;
            this.ckI3.Checked = true;
            this.ckI3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckI3.Location = new System.Drawing.Point(36, 132);
            this.ckI3.Name = "ckI3";
            this.ckI3.Size = new System.Drawing.Size(374, 20);
            this.ckI3.TabIndex = 24;
            this.ckI3.Tag = "9.3";
            this.ckI3.Text = "Rate of too much bleeding or blood clots after an operation";
            this.ckI3.UseVisualStyleBackColor = false;
            // 
            // ckI4
            // 
            this.ckI4.AutoSize = true;
            this.ckI4.BackColor = System.Drawing.Color.Transparent;
            this.ckI4.Checked = true;
            this.ckI4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckI4.Location = new System.Drawing.Point(36, 172);
            this.ckI4.Name = "ckI4";
            this.ckI4.Size = new System.Drawing.Size(394, 20);
            this.ckI4.TabIndex = 23;
            this.ckI4.Tag = "9.4";
            this.ckI4.Text = "Rate of abnormal changes in body functions after an operation";
            this.ckI4.UseVisualStyleBackColor = false;
            // 
            // ckI5
            // 
            this.ckI5.AutoSize = true;
            this.ckI5.BackColor = System.Drawing.Color.Transparent;
            this.ckI5.Checked = true;
            this.ckI5.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckI5.Location = new System.Drawing.Point(36, 212);
            this.ckI5.Name = "ckI5";
            this.ckI5.Size = new System.Drawing.Size(275, 20);
            this.ckI5.TabIndex = 22;
            this.ckI5.Tag = "9.5";
            this.ckI5.Text = "Rate of breathing failure after an operation";
            this.ckI5.UseVisualStyleBackColor = false;
            // 
            // ckI10
            // 
            this.ckI10.AutoSize = true;
            this.ckI10.BackColor = System.Drawing.Color.Transparent;
            this.ckI10.Checked = true;
            this.ckI10.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckI10.Location = new System.Drawing.Point(36, 372);
            this.ckI10.Name = "ckI10";
            this.ckI10.Size = new System.Drawing.Size(324, 20);
            this.ckI10.TabIndex = 21;
            this.ckI10.Tag = "9.9";
            this.ckI10.Text = "*Rate of patients having air leaking out of their lung";
            this.ckI10.UseVisualStyleBackColor = false;
            // 
            // ckI8
            // 
            this.ckI8.AutoSize = true;
            this.ckI8.BackColor = System.Drawing.Color.Transparent;
            this.ckI8.Checked = true;
            this.ckI8.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckI8.Location = new System.Drawing.Point(36, 332);
            this.ckI8.Name = "ckI8";
            this.ckI8.Size = new System.Drawing.Size(528, 20);
            this.ckI8.TabIndex = 19;
            this.ckI8.Tag = "9.8";
            this.ckI8.Text = "*Rate of splitting open of a surgical wound after an operation on the stomach or " +
    "pelvis";
            this.ckI8.UseVisualStyleBackColor = false;
            // 
            // ckI7
            // 
            this.ckI7.AutoSize = true;
            this.ckI7.BackColor = System.Drawing.Color.Transparent;
            this.ckI7.Checked = true;
            this.ckI7.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckI7.Location = new System.Drawing.Point(36, 292);
            this.ckI7.Name = "ckI7";
            this.ckI7.Size = new System.Drawing.Size(334, 20);
            this.ckI7.TabIndex = 18;
            this.ckI7.Tag = "9.7";
            this.ckI7.Text = "Rate of bloodstream infection following an operation";
            this.ckI7.UseVisualStyleBackColor = false;
            // 
            // ckI6
            // 
            this.ckI6.AutoSize = true;
            this.ckI6.BackColor = System.Drawing.Color.Transparent;
            this.ckI6.Checked = true;
            this.ckI6.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckI6.Location = new System.Drawing.Point(36, 252);
            this.ckI6.Name = "ckI6";
            this.ckI6.Size = new System.Drawing.Size(399, 20);
            this.ckI6.TabIndex = 17;
            this.ckI6.Tag = "9.6";
            this.ckI6.Text = "Rate of blood clots in the lung or a large vein, after an operation";
            this.ckI6.UseVisualStyleBackColor = false;
            // 
            // ckI1
            // 
            this.ckI1.AutoSize = true;
            this.ckI1.BackColor = System.Drawing.Color.Transparent;
            this.ckI1.Checked = true;
            this.ckI1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckI1.Location = new System.Drawing.Point(36, 52);
            this.ckI1.Name = "ckI1";
            this.ckI1.Size = new System.Drawing.Size(239, 20);
            this.ckI1.TabIndex = 16;
            this.ckI1.Tag = "9.1";
            this.ckI1.Text = "Rate of complications of anesthesia";
            this.ckI1.UseVisualStyleBackColor = false;
            // 
            // tabPage10
            // 
            this.tabPage10.Controls.Add(this.ckJ2);
            this.tabPage10.Controls.Add(this.ckJ3);
            this.tabPage10.Controls.Add(this.ckJ4);
            this.tabPage10.Controls.Add(this.ckJ6);
            this.tabPage10.Controls.Add(this.ckJ1);
            this.tabPage10.Location = new System.Drawing.Point(4, 40);
            this.tabPage10.Name = "tabPage10";
            this.tabPage10.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage10.Size = new System.Drawing.Size(668, 430);
            this.tabPage10.TabIndex = 9;
            this.tabPage10.Tag = "tabPage10";
            this.tabPage10.Text = "Medical Complications";
            this.tabPage10.UseVisualStyleBackColor = true;
            // 
            // ckJ2
            // 
            this.ckJ2.AutoSize = true;
            this.ckJ2.BackColor = System.Drawing.Color.Transparent;
            this.ckJ2.Checked = true;
            this.ckJ2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckJ2.Location = new System.Drawing.Point(36, 92);
            this.ckJ2.Name = "ckJ2";
            this.ckJ2.Size = new System.Drawing.Size(432, 20);
            this.ckJ2.TabIndex = 20;
            this.ckJ2.Tag = "10.2";
            this.ckJ2.Text = "*Death rate for patients with health problems that rarely result in death";
            this.ckJ2.UseVisualStyleBackColor = false;
            // 
            // ckJ3
            // 
            this.ckJ3.AutoSize = true;
            this.ckJ3.BackColor = System.Drawing.Color.Transparent;
            this.ckJ3.Checked = true;
            this.ckJ3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckJ3.Location = new System.Drawing.Point(36, 132);
            this.ckJ3.Name = "ckJ3";
            this.ckJ3.Size = new System.Drawing.Size(250, 20);
            this.ckJ3.TabIndex = 19;
            this.ckJ3.Tag = "10.3";
            this.ckJ3.Text = "Rate of infections due to medical care";
            this.ckJ3.UseVisualStyleBackColor = false;
            // 
            // ckJ4
            // 
            this.ckJ4.AutoSize = true;
            this.ckJ4.BackColor = System.Drawing.Color.Transparent;
            this.ckJ4.Checked = true;
            this.ckJ4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckJ4.Location = new System.Drawing.Point(36, 172);
            this.ckJ4.Name = "ckJ4";
            this.ckJ4.Size = new System.Drawing.Size(209, 20);
            this.ckJ4.TabIndex = 18;
            this.ckJ4.Tag = "10.4";
            this.ckJ4.Text = "Rate of patients with bed sores";
            this.ckJ4.UseVisualStyleBackColor = false;
            // 
            // ckJ6
            // 
            this.ckJ6.AutoSize = true;
            this.ckJ6.BackColor = System.Drawing.Color.Transparent;
            this.ckJ6.Checked = true;
            this.ckJ6.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckJ6.Location = new System.Drawing.Point(36, 209);
            this.ckJ6.Name = "ckJ6";
            this.ckJ6.Size = new System.Drawing.Size(226, 20);
            this.ckJ6.TabIndex = 17;
            this.ckJ6.Tag = "10.5";
            this.ckJ6.Text = "*Rate of accidental cuts and tears";
            this.ckJ6.UseVisualStyleBackColor = false;
            // 
            // ckJ1
            // 
            this.ckJ1.AutoSize = true;
            this.ckJ1.BackColor = System.Drawing.Color.Transparent;
            this.ckJ1.Checked = true;
            this.ckJ1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckJ1.Location = new System.Drawing.Point(36, 52);
            this.ckJ1.Name = "ckJ1";
            this.ckJ1.Size = new System.Drawing.Size(413, 20);
            this.ckJ1.TabIndex = 15;
            this.ckJ1.Tag = "10.1";
            this.ckJ1.Text = "*Death rate from failure to identify and treat a serious complication";
            this.ckJ1.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(22, 524);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(418, 16);
            this.label1.TabIndex = 25;
            this.label1.Text = "*These measures are endorsed by the National Quality Forum (NQF).";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(22, 539);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(411, 30);
            this.label2.TabIndex = 27;
            this.label2.Text = "Note: This version of MONAHRQ does not include all quality indicators.  \r\nA future" +
    " release of MONAHRQ will include the remaining quality indicators.";
            // 
            // WebWizQual
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "WebWizQual";
            this.Text = "Website Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WebWizQual_FormClosing);
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.tabCtrl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.tabPage7.PerformLayout();
            this.tabPage9.ResumeLayout(false);
            this.tabPage9.PerformLayout();
            this.tabPage10.ResumeLayout(false);
            this.tabPage10.PerformLayout();
            this.ResumeLayout(false);

        }




        /// <summary>
        /// Runs on every close whatever the reason, and never sets e.Cancel.
        /// </summary>
        private void WebWizQual_FormClosing(object sender, FormClosingEventArgs e)
        {
            // No try block surrounds the save. A failed Open or procedure call throws out of the
            // handler, and any writes already made stay in place.
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(global.dsn);
            conn.Open();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SetWebQI", conn);
            
            
            // Index is topic number minus one, so Tags must start with a topic from 1 to 10. For
            // example, "10.3" maps to index 9.
            Boolean[] bSelected = new Boolean[10];
            // With StoredProcedure set, CommandText is treated as a procedure name, not as SQL
            // text. The setting stays in effect when CommandText later changes to SetWebTopic.
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            // The parameters are created once and later addressed by position (0 = @T, 1 = @I, 2 =
            // @V). Only their values change between calls.
            cmd.Parameters.AddWithValue("@T", "");
            cmd.Parameters.AddWithValue("@I", "");
            cmd.Parameters.AddWithValue("@V", "");

            // Every topic starts out unselected. Only a checked box can set its topic to true, and
            // nothing sets it back to false.
            for (int i = 0; i < 10; i++)
            {
                bSelected[i] = false;
            }
            // This uses the same direct-child, exact-type scan as the constructor, so the set of
            // boxes saved matches the set that loading can reach.
            foreach (TabPage tabPage in this.tabCtrl.TabPages)
            {
                foreach (Control ctrl in tabPage.Controls)
                {
                    if (ctrl.GetType() == typeof(CheckBox))
                    {
                        CheckBox c = (CheckBox)ctrl;

                        // A checkbox without a Tag gets a warning, is not saved, and does not
                        // count toward its topic.
                        if (c.Tag == null)
                        {
                            MessageBox.Show("Developer Warning: No Tag for " + ctrl.Name);
                        }
                        else
                        {
                            // "10.4" splits into "10" (topic) and "4" (indicator).
                            string[] sTag = c.Tag.ToString().Split('.');

                            // The topic and indicator are sent as text, for example "9" and "2".
                            // AddWithValue with an empty string set these parameters up as string
                            // parameters.
                            cmd.Parameters[0].Value = sTag[0];
                            cmd.Parameters[1].Value = sTag[1];

                            // Compares enum names, so an Indeterminate box is saved as "N".
                            if (c.CheckState.ToString() == CheckState.Checked.ToString())
                            {
                                cmd.Parameters[2].Value = "Y";
                                // For example, a checked "9.2" marks bSelected[8], so topic 9 will
                                // be saved as "Y".
                                bSelected[Convert.ToInt32(sTag[0]) - 1] = true;
                            }
                            else
                            {
                                cmd.Parameters[2].Value = "N";
                            }

                            // One call is made per tagged box, checked or not, so an unchecked box
                            // is written as "N" rather than left at its old value.
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }

            cmd.CommandText = "SetWebTopic";
            cmd.Parameters.Remove(cmd.Parameters[1]);
            {
                // All ten topics are written. No Tag starts with 8, so topic 8 is always written
                // as "N".
                for (int i = 0; i < 10; i++)
                {
                    // The array index is converted back to a 1-based topic, so index 8 is sent as
                    // "9".
                    cmd.Parameters[0].Value = (i + 1).ToString();
                    if (bSelected[i] == true)
                    {
                        cmd.Parameters[1].Value = "Y";
                    }
                    else
                    {
                        cmd.Parameters[1].Value = "N";
                    }

                    // This makes exactly ten calls, for topics 1 to 10, whether or not a page
                    // exists for the topic.
                    cmd.ExecuteNonQuery();
                }

                // The connection closes only after both passes have run.
                if (conn != null && conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }




        }


    }
}
