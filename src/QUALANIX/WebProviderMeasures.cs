/*
 * Builds a dialog of measure checkboxes from one joined query and writes the user's choices back
 * to the database. The constructor reads rows ordered by topic, subtopic and sequence. It opens a
 * new tab page with a scrolling panel whenever the topic code changes, and a new group box
 * whenever the subtopic code changes, growing the box as each checkbox is added. Each checkbox's
 * Tag holds the subtopic code and measure sequence, and SaveSelections splits that key to update
 * web_topic_measures. SaveSelections then marks each topic letter A to Z in web_topics by whether
 * any of its measures was checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace QUALANIX
{
	public class WebProviderMeasures : System.Windows.Forms.Form
	{
		
		private System.Windows.Forms.Label lblTitle;
		private Label label1;
        private TabControl tabCtrl;
        private Label label2;
		internal Button btnOK;
		internal Button btnCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public WebProviderMeasures()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            this.SuspendLayout();

            SqlConnection conn = null;
            SqlCommand cmd = null;
            // Topics are web_topics rows with a one-character code, and subtopics are the rows
            // whose code starts with that character. The ORDER BY keeps each topic's rows and each
            // subtopic's rows together, which the change-detection below relies on. The column
            // order must match the GetString and GetByte indexes used in the loop.
            String query = "WITH TopicsCTE AS (SELECT Code TopicCode, [Name] TopicName, [Seq] TopicSeq FROM web_topics WHERE LEN(Code) = 1) SELECT TopicCode,TopicName, wt.[Code] SubtopicCode, wt.[Name] SubtopicName, wm.[ClinicalTitle], wm.[Source], wm.NQF, wm.[code], wtm.[Seq], wtm.[Selected] FROM TopicsCTE JOIN web_topics wt ON TopicCode = SUBSTRING(Code,1,1) JOIN web_topic_measures as wtm on T_Code = wt.[Code] JOIN web_measures as wm on wm.[code] = M_Code WHERE wt.[Selected] = 'Y' AND wt.[Code] NOT LIKE 'MAPS%' ORDER BY TopicSeq,wt.Seq,wtm.[Seq]";
            SqlDataReader rs;

            try
            {
                // These hold the current tab, panel, group box and checkbox across rows, so later
                // rows attach to the containers opened by earlier ones.
                TabPage tp = null;
                Panel tppa = null;
                GroupBox tppagb = null;
                CheckBox tppagbck = null;

                conn = new SqlConnection(global.dsn);
                conn.Open();
                cmd = new SqlCommand(query, conn);
                rs = cmd.ExecuteReader();

                String tabKey = "";
                String tabCode = "";
                String subtopicKey = "";
                String subtopicCode = "";

                // gbTop is the y position of the next group box inside the panel, and ckTop is the
                // y position of the next checkbox inside the current group box.
                int gbTop = 16;
                int ckTop = 24;
                // A single counter supplies TabIndex for both tab pages and checkboxes, so tab
                // order follows creation order.
                int tabSequence = 10;

                int msrSeq = 0;
                int subtopicCount = 0;
                int gbCount = 0;

                while (rs.Read())
                {
                    tabCode = rs.GetString(0);

                    // Create the Tab Header here

                    if (!tabCode.Equals(tabKey))
                    {
                        tp = new TabPage();
                        tp.Name = "TP_" + tabCode;
                        tp.Padding = new Padding(3);
                        tp.Size = new Size(812, 475);
                        tp.TabIndex = tabSequence++;
                        // Shortens the tab caption, for example "Heart and Lungs" becomes "Heart &
                        // Lungs".
                        tp.Text = (rs.GetString(1)).Replace(" and ", " & ");
                        tp.UseVisualStyleBackColor = false;
                        tp.BackColor = Color.Transparent;
                        
                        tabCtrl.Controls.Add(tp);

                        tppa = new Panel();
                        tp.Controls.Add(tppa);

                        tppa.AutoScroll = true;
                        tppa.Location = new Point(2, 2);
                        tppa.Name = "pnl" + tabCode;
                        tppa.Size = new Size(840, 430);
                        tppa.TabIndex = 0;

                        gbCount = 0;
                        gbTop = 16;
                        // Clearing the key forces a new group box on the first row of every tab.
                        subtopicKey = "";

                        tabKey = tabCode;

                        subtopicCount++;
                    }

                    //Create the GroupBox for this subtopic here 
                    subtopicCode = rs.GetString(2);

                    if (!subtopicCode.Equals(subtopicKey))
                    {
                        // start the new tab with 16
                        if (gbCount > 0)
                        {
                            // gbTop has already advanced past the previous box's checkboxes, so
                            // this adds a 28-pixel gap. With a first box at 16 and two 20-pixel
                            // checkboxes (each advancing 30), the next box starts at 16 + 60 + 28
                            // = 104.
                            gbTop += 28;
                        }

                        tppagb = new GroupBox();
                        tppa.Controls.Add(tppagb);

                        tppagb.Location = new Point(4, gbTop);
                        tppagb.Name = "gb" + subtopicCode;
                        // The box starts 25 pixels tall and grows by each checkbox's height plus
                        // spacing.
                        tppagb.Size = new Size(796, 25);
                        tppagb.TabIndex = 0;
                        tppagb.TabStop = false;
                        tppagb.Text = rs.GetString(3); 

                        ckTop = 24;

                         gbCount++;

                         subtopicKey = subtopicCode;
                    }

                    // GetByte throws if the Seq column is not a tinyint. The catch below then logs
                    // the error and stops building the remaining rows.
                    msrSeq = rs.GetByte(8);

                    String ckText;
                    // Text is "title [source]", with " *" added when the NQF column is 'Y'; this
                    // matches the footnote in label1.
                    ckText = rs.GetString(4) + " [" + rs.GetString(5) + "]" + ((rs.GetString(6) == "Y") ? " *" : "");
                    ckText = QUALANIX.global.HTMLDecode(ckText);

                    //Create the checkBox
                    tppagbck = new CheckBox();
                    tppagbck.AutoSize = false;
                    tppagbck.BackColor = Color.Transparent;
                    tppagbck.Checked = rs.GetString(9) == "Y" ? true : false;
                    if (tppagbck.Checked == true)
                    {
                        tppagbck.CheckState = System.Windows.Forms.CheckState.Checked;
                    }
                    else
                    {
                        tppagbck.CheckState = System.Windows.Forms.CheckState.Unchecked;
                    }
                    tppagbck.Location = new Point(10, ckTop);
                    tppagbck.Name = "ckT" + tabCode + "." + msrSeq.ToString();
                    // Estimates one 20-pixel line per 99 characters. For example, 150 characters
                    // gives 150/99 = 1, plus 1, times 20 = 40 pixels.
                    int checkboxHeight = ((ckText.Length) / 99);
                    checkboxHeight = checkboxHeight + 1;
                    checkboxHeight = checkboxHeight * 20;
                    tppagbck.Size = new Size(625, checkboxHeight);
                    tppagbck.TabIndex = tabSequence++;
                    // SaveSelections splits this Tag on dots, rebuilds T_Code from the first two
                    // parts and uses the third as Seq. A Tag of "A.1.3" gives T_Code "A.1" and Seq
                    // "3", so the subtopic code must contain exactly one dot.
                    tppagbck.Tag = subtopicKey + "." + msrSeq.ToString();
                    tppagbck.Text = ckText;
                    tppagbck.UseVisualStyleBackColor = false;

                    tppagb.Controls.Add(tppagbck);

                    // Ten pixels of spacing are added below each checkbox, and the checkbox
                    // position, box position and box height all advance by the same amount.
                    checkboxHeight = checkboxHeight + 10;
                    ckTop = ckTop + checkboxHeight;
                    gbTop = gbTop + checkboxHeight;
                    tppagb.Height = tppagb.Height + checkboxHeight;
                    
                }
                rs.Close();
            }
            catch (Exception ex)
            {
                // Errors are logged and saving is turned off; any tabs built before the failure
                // stay on the form.
                global.Logger.Log(ex.Message);
                btnOK.Enabled = false;
            }
            finally
            {
                // Closing the connection also ends the reader when an exception skipped
                // rs.Close(); any error while closing is ignored.
                try
                {
                    if (conn != null)
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                }
                catch
                {
                }
            }

            this.ResumeLayout(false);
            this.PerformLayout();
        }

		/// <summary>
		/// Reuses one command for every update and swaps parameter values per checkbox, reaching
		/// checkboxes only through the tab, panel and group box nesting built by the constructor.
		/// </summary>
		private void SaveSelections()
		{
			SqlConnection conn = new SqlConnection(QUALANIX.global.dsn);
			conn.Open();
			SqlCommand cmd = new SqlCommand("Update web_topic_measures Set selected = @V Where T_Code = @T and Seq = @S", conn);
			try
			{
			// Indexed by topic letter, so index 0 is 'A' and index 25 is 'Z'.
			bool[] anyselections = new bool[26];

			cmd.Parameters.AddWithValue("@T", "");
			cmd.Parameters.AddWithValue("@S", "");
			cmd.Parameters.AddWithValue("@V","");

            int i = 0;

			for (i=0; i<anyselections.Length; i++)
				anyselections[i] = false;

			//Save all measures
			foreach (TabPage t in tabCtrl.TabPages)
			{
				foreach (System.Windows.Forms.Control c in t.Controls)
				{
					if (c.GetType() == typeof(Panel))
					{
					foreach (System.Windows.Forms.Control gb in c.Controls)	
					{
						foreach (System.Windows.Forms.Control ck in gb.Controls)
						{
							if (ck.GetType() == typeof(CheckBox))
							{
								// A checkbox without a Tag triggers a message box and gets no
								// update.
								if (((CheckBox) ck).Tag == null)
									System.Windows.Forms.MessageBox.Show("Developer Warning: No Tag for " + ck.Name);
								else
								{
									String[] keys = ((CheckBox) ck).Tag.ToString().Split('.');

									cmd.Parameters[0].Value = keys[0] + "." + keys[1];
									cmd.Parameters[1].Value = keys[2];

									// Only the Checked state saves 'Y'; Indeterminate and
									// Unchecked both save 'N'.
									if (((CheckBox) ck).CheckState.ToString() == "Checked")
									{
										cmd.Parameters[2].Value = "Y";
										char c1 = keys[0].ToCharArray()[0];
										// Subtracting 65 maps the topic letter to an array slot,
										// for example 'C' gives 2, so topic codes must start with
										// an uppercase A to Z.
										int idx = (int) c1 - 65;
										// This turns on the PARENT topic as being selected
										anyselections[idx] = true;
									}
									else
									{
										cmd.Parameters[2].Value = "N";
									}

									cmd.ExecuteNonQuery();
								}
							}
						}
						}
					}
				}
			}

			//Save the topic only selections to the database

			cmd.CommandText = "Update web_topics Set selected = @V Where Code = @T";
			// After @S is removed, @T stays at index 0 and @V moves to index 1, which is why the
			// loop below sets the value through index 1.
			cmd.Parameters.Remove(cmd.Parameters[1]);

			for (i=0;i<anyselections.Length;i++)
			{
				// All 26 letters are written, so a topic with no shown or checked measures is set
				// to 'N'.
				char topic = (char) (65+i);
				cmd.Parameters[0].Value = topic.ToString();
				if (anyselections[i] == true) 
					cmd.Parameters[1].Value = "Y";
				else
					cmd.Parameters[1].Value = "N";
				cmd.ExecuteNonQuery();
			}

			if (conn != null && conn.State != ConnectionState.Closed)
				conn.Close();
			}
			finally
			{
				cmd.Dispose();
				conn.Dispose();
			}
		}

		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.label2 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(342, 20);
            this.lblTitle.TabIndex = 23;
            this.lblTitle.Text = "Select Provider Measures by Health Topic";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(10, 542);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(656, 16);
            this.label1.TabIndex = 25;
            this.label1.Text = "*These indicators are endorsed by the National Quality Forum (NQF). Visit www.qua" +
                "lityforum.org to learn more.";
            // 
            // tabCtrl
            // 
            this.tabCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.tabCtrl.Location = new System.Drawing.Point(6, 40);
            this.tabCtrl.Multiline = true;
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(844, 500);
            this.tabCtrl.TabIndex = 24;
            this.tabCtrl.Tag = "Parent Tab Control";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(14, 564);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(411, 30);
            this.label2.TabIndex = 26;
            this.label2.Text = "Note: This version of MONAHRQ does not include all quality indicators.  \r\nA future" +
                " release of MONAHRQ will include the remaining quality indicators.";
            // 
            // btnOK
            // 
            this.btnOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnOK.Font = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(680, 578);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(132, 30);
            this.btnOK.TabIndex = 1028;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCancel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnCancel.Font = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(534, 578);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(132, 30);
            this.btnCancel.TabIndex = 1052;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // WebProviderMeasures
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(856, 618);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tabCtrl);
            this.Controls.Add(this.label2);
            this.Name = "WebProviderMeasures";
            this.Text = "Select Provider Measures";
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        #endregion

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Saving runs before the log line, so an exception from SaveSelections skips both the
            // log and the end of the dialog.
            SaveSelections();
            global.Logger.Log("Provider Measure Selections Saved.");
			
            // DialogResult ends ShowDialog and hides this instance (hiding it directly would leave
            // the owner disabled under Mono); the instance and its checkbox states stay for reuse.
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel hides without saving, and any checkbox changes remain visible if this
            // instance is shown again.
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
