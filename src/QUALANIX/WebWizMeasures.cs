/*
 * Builds one tab per health topic, with a group box for each subtopic and a check box for each
 * measure, from the web_topics, web_topic_measures and web_measures tables. The constructor first
 * marks measures from unavailable sources as unselected, then reads the joined rows in topic and
 * sequence order, laying controls out by running pixel offsets. Each check box's Tag holds the
 * subtopic code and sequence number, and SaveQIs splits that tag to write each ticked state back.
 * SaveQIs then recomputes each top-level topic's flag from the saved states. CompleteScreen runs
 * the save whenever the wizard leaves this page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Security;
  using System.Data.SqlClient;
namespace QUALANIX
{
    public class WebWizMeasures : GWizardScreen
    {
        private System.Windows.Forms.Label lblTitle;
        private Label label1;
        private TabControl tabCtrl;
        private Label label2;
        private System.ComponentModel.IContainer components;

        public WebWizMeasures()
        {
            InitializeComponent();

            // if you don't want a help button, remove this...
            helpPage = Help.UseForDefault;
            
            SuspendLayout();

            SqlConnection qConn = null;
            SqlCommand cmd = null;
            // The optional source filters are appended after the web_measures ON clause, so they
            // narrow that LEFT JOIN rather than drop rows: measures from an excluded source come
            // back with null measure columns, and the null check below skips them.
            string csql = "SELECT wt.Code, wt.[Name], wtm.Seq, wtm.is_selected, wm.[title], wm.[Source], wm.NQF, wm.code " +
                    " FROM web_topics wt LEFT OUTER JOIN web_topic_measures as wtm on T_Code = wt.code " + 
                    " LEFT OUTER JOIN web_measures as wm on wm.code = M_Code " +
                    (global.options.QUALANIXDataReady ? " " : " AND ([Source] <> 'QUALANIX')") +
                    (global.options.LoadedCMS > 0 ? " " : " AND ([Source] <> 'CMS')") +
                    " ORDER BY wt.Code,wtm.seq";
            try
            {
                TabPage tp = null;
                Panel pn = null;
                GroupBox gb = null;
                CheckBox ck = null;

                qConn = new SqlConnection(global.dsn);
                qConn.Open();
                // Disable CMS-sourced measures in event that Q tables are empty
                cmd = new SqlCommand("UPDATE web_topic_measures SET is_selected = 'N' " +"FROM web_topic_measures "+"JOIN web_measures ON Code = M_Code "+"AND ([Source] = 'CMS')", qConn);
                if (global.options.LoadedCMS == 0)
                {
                    cmd.ExecuteNonQuery();
                }

                // Disable QUALANIX-sourced measures in the event thart QI tables are empty
                cmd.CommandText = "UPDATE web_topic_measures SET is_selected = 'N' " +"FROM web_topic_measures "+"JOIN web_measures ON Code = M_Code "+"AND ([Source] = 'QUALANIX')";
                if (!global.options.QUALANIXDataReady)
                {
                    cmd.ExecuteNonQuery();
                }

                cmd.CommandText = csql;
                // Columns by index: 0 topic code, 1 topic name, 2 sequence, 3 selected flag, 4
                // title, 5 source, 6 NQF text, 7 measure code.
                SqlDataReader sr = cmd.ExecuteReader();

                String p;
                String t = "";
                // gtop is the next free y position inside the current tab's panel, ptop is the
                // next y inside the current group box, tab feeds increasing TabIndex values, and
                // ng counts group boxes on the current tab.
                int gtop = 16;
                int ptop = 24;
                int tab  = 10;
                int np = 0;
                int ng = 0;
                int tc = 0;

                while (sr.Read())
                {
                    p = sr.GetString(0);
                    // A one-character code is a top-level topic: it opens a new tab and scrolling
                    // panel and resets the group offsets, so every later row lands on this tab
                    // until the next such code.
                    if (p.Length == 1)
                    {
                        tp = new TabPage();
                        tp.Name = "TP_" + p;
                        tp.Padding = new Padding(3);
                        tp.Size = new Size(668, 445);
                        tp.TabIndex = tab++;
                        tp.Text = sr.GetString(1);
                        tp.UseVisualStyleBackColor = true;
                        this.tabCtrl.Controls.Add(tp);

                        pn = new Panel();
                        tp.Controls.Add(pn);
                        pn.AutoScroll = true;
                        pn.Location = new Point(2, 2);
                        pn.Name = "pnl" + p;
                        pn.Size = new Size(666, 400);
                        pn.TabIndex = 0;
                        ng = 0;
                        gtop = 16;
                        t = "";
                        tc++;
                    }
                    else
                    {
                        string nt = sr.GetString(1);
                        // Rows for the same subtopic arrive together, so a change in name starts a
                        // new group box; after the first group on a tab, gtop adds a 28 pixel gap.
                        if (!nt.Equals(t))
                        {
                            if (ng > 0) gtop += 28;
                            gb = new GroupBox();
                            pn.Controls.Add(gb);
                            gb.Location = new Point(4, gtop);
                            gb.Name = "gb" + p;
                            gb.Size = new Size(640, 25);
                            gb.TabIndex = 0;
                            gb.TabStop = false;
                            gb.Text = sr.GetString(1);
                            ptop = 24;
                            ng++;
                            t = nt;
                        }

                        // A subtopic with no joined measure, or whose measure was filtered out,
                        // still gets its group box but no check box.
                        if (!sr.IsDBNull(2) && !sr.IsDBNull(4))
                        {
                            np = sr.GetByte(2);
                            // The label is "title [source]", plus " *" when the NQF column is
                            // non-empty, matching the footnote in label1.
                            string fullName = sr.GetString(4) + " [" + sr.GetString(5) + "]" + ((sr.GetString(6).Length > 0) ? " *" : "");
                            string qiCode = sr.GetString(7);
                            // For these three measure codes the asterisk is stripped from the
                            // label.
                            if (qiCode == "OP-9" || qiCode == "OP-10" || qiCode == "IQI90")
                            {
                                fullName = fullName.Replace("*","");
                            }
                            ck = new CheckBox();
                            ck.AutoSize = false;
                            ck.BackColor = System.Drawing.Color.Transparent;
                            ck.Checked = sr.GetString(3) == "Y";
                            if (ck.Checked) ck.CheckState = CheckState.Checked;
                            else ck.CheckState = CheckState.Unchecked;
                            ck.Location = new System.Drawing.Point(10, ptop);
                            ck.Name = "ckT" + p + "." + np;
                            // Height grows by 20 pixels for every 99 characters: a 150 character
                            // label gives 150/99 = 1, plus 1, times 20 = 40 pixels, and the
                            // offsets then advance by 50 including the 10 pixel gap.
                            int boxHeight = fullName.Length/99;
                            boxHeight++;
                            boxHeight *= 20;
                            ck.Size = new Size(625,boxHeight);
                            ck.TabIndex = tab++;
                            // SaveQIs splits this tag on '.', using the first two parts as T_Code
                            // and the third as Seq, so it relies on the subtopic code holding
                            // exactly one dot: code "B.2" with Seq 5 gives tag "B.2.5", saved as
                            // T_Code "B.2", Seq "5".
                            ck.Tag = p + "." +  np;
                            ck.Text = fullName;
                            ck.Text = ck.Text.Replace("&#39;", "'");
                            ck.Text = ck.Text.Replace("&quot;", "\"");
                            ck.UseVisualStyleBackColor = false;
                            gb.Controls.Add(ck);
                            boxHeight += 10; 
                            ptop += boxHeight;
                            gtop += boxHeight;
                            gb.Height += boxHeight;
                        }
                    }
                }
                sr.Close();
            }
            catch (Exception oops)
            {
                // Any database error is only logged; the screen keeps whatever tabs were built
                // before it.
                global.Logger.Log(oops.Message);
            }
            finally
            {
                if (qConn != null) qConn.Close();
                ResumeLayout();
            }
        }

        override public void CompleteScreen()
        {
            // Tells the wizard to skip the following screen when the QUALANIX data is not ready;
            // the choices are still saved.
            global.SkipNextScreen = !global.options.QUALANIXDataReady;
            SaveQIs();
            base.CompleteScreen();
        }

        private void SaveQIs() {
            SqlConnection qConn = new SqlConnection(global.dsn);
            try
            {
            qConn.Open();
            SqlCommand qCmd = new SqlCommand("Update web_topic_measures Set is_selected = @V Where T_Code = @T and Seq = @S",qConn);
            // One flag per letter A to Z, indexed by the first character of a measure's topic code
            // minus 65, so 'B' maps to 1.
            bool[] hasSelection = new bool[26];
            qCmd.Parameters.AddWithValue("@T","");
            qCmd.Parameters.AddWithValue("@S","");
            qCmd.Parameters.AddWithValue("@V","");
            for (int i = 0; i < hasSelection.Length; i++)
            {
                hasSelection[i] = false;
            }
            foreach (TabPage tp in tabCtrl.TabPages)
            {
                foreach (Control ctl in tp.Controls)
                {
                    // Only direct Panel children of each tab are searched, and inside them only
                    // CheckBox children of each group box, which matches the nesting the
                    // constructor builds.
                    if (ctl.GetType() == typeof(Panel))
                    {
                        foreach (Control gb in ctl.Controls)
                        {
                            foreach (Control ck in gb.Controls)
                            {
                                if (ck.GetType() == typeof(CheckBox))
                                {
                                    // An untagged box cannot be mapped to a row, so it is reported
                                    // and skipped.
                                    if (((CheckBox)ck).Tag == null)
                                    {
                                        MessageBox.Show("Developer Warning: No Tag for " + ck.Name);
                                        continue;
                                    }
                                    string[] par = ((CheckBox)ck).Tag.ToString().Split('.');
                                    qCmd.Parameters[0].Value = par[0] + "." + par[1];
                                    qCmd.Parameters[1].Value = par[2];
                                    if (((CheckBox)ck).CheckState.ToString() == "Checked")
                                    {
                                        qCmd.Parameters[2].Value = "Y";
                                        char tc = par[0].ToCharArray()[0];
                                        // Any ticked measure marks its top-level topic letter as
                                        // selected.
                                        int tci = ((int)tc) - 65;
                                        hasSelection[tci] = true;
                                    }
                                    else
                                    {
                                        qCmd.Parameters[2].Value = "N";
                                    }
                                    qCmd.ExecuteNonQuery();

                                }
                            }
                        }
                    }
                }
            }
            qCmd.CommandText = "Update web_topics Set is_selected = @V Where Code = @T";
            // Parameters were added as @T, @S, @V; removing @S shifts @V to index 1, which the
            // loop below relies on.
            qCmd.Parameters.Remove(qCmd.Parameters[1]);
            // Writes all 26 letters, so every topic with no ticked measure, including letters that
            // have no tab, is stored as "N".
            for (int i = 0; i < hasSelection.Length; i++)
            {
                char tc = (char)(65 + i);
                qCmd.Parameters[0].Value = tc.ToString();
                if (hasSelection[i]) qCmd.Parameters[1].Value = "Y";
                else qCmd.Parameters[1].Value = "N";
                qCmd.ExecuteNonQuery();
            }
            }
            finally
            {
                // The connection is closed even if an update throws; the exception still
                // propagates to CompleteScreen.
                if (qConn != null && qConn.State != ConnectionState.Closed) qConn.Close();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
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
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 1596);
            // 
            // WorkArea
            // 
            this.WorkArea.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.WorkArea.Controls.Add(this.label2);
            this.WorkArea.Controls.Add(this.label1);
            this.WorkArea.Controls.Add(this.tabCtrl);
            this.WorkArea.Controls.Add(this.lblTitle);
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
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(16, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(571, 20);
            this.lblTitle.TabIndex = 23;
            this.lblTitle.Text = "Select Health Topics and Measures";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(9, 525);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(656, 16);
            this.label1.TabIndex = 25;
            this.label1.Text = "*These indicators are endorsed by the National Quality Forum (NQF). Visit www.qua" +
                "lityforum.org to learn more.";
            // 
            // tabCtrl
            // 
            this.tabCtrl.Location = new System.Drawing.Point(18, 46);
            this.tabCtrl.Multiline = true;
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(676, 474);
            this.tabCtrl.TabIndex = 24;
            this.tabCtrl.Tag = "Parent Tab Control";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(9, 540);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(411, 30);
            this.label2.TabIndex = 26;
            this.label2.Text = "Note: This version of MINEREX does not include all quality indicators.  \r\nA future" +
                " release of MINEREX will include the remaining quality indicators.";
            // 
            // WebWizMeasures
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "WebWizMeasures";
            this.Text = "Website Wizard";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
