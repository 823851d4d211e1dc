/*
 * Builds a tab-per-topic list of check boxes from the imported area measures, then writes the
 * user's choices back to the database when OK is pressed. The constructor reads every measure row,
 * ordered by topic, and nests TabPage, Panel, GroupBox and CheckBox controls, one check box per
 * measure. Each check box's Tag holds "topic code.sequence". SaveSelections later walks that same
 * nesting, parses each Tag and updates web_topic_measures. It then sets a per-letter Y/N flag in
 * web_topics.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace QUALANIX
{
    public partial class WebAreaMeasures : Form
    {
        public WebAreaMeasures()
        {
            InitializeComponent();
            this.SuspendLayout();

            SqlConnection conn = null;
            SqlCommand command = null;
            // Only imported measures under topic codes starting with MAPS are read. Sorting by
            // topic code and then sequence keeps all rows of one topic together, which the
            // tab-building loop relies on.
            string q = "SELECT wt.[Code], wt.[Name], wtm.[Seq], wtm.selected, wm.[ClinicalTitle], wm.[Source], wm.NQF, wm.[code] " +
                   " FROM web_topics wt LEFT OUTER JOIN web_topic_measures as wtm on T_Code = wt.[code] " +
                   " LEFT OUTER JOIN web_measures as wm on wm.[code] = M_Code " +
                   " WHERE ([Imported] = 'Y') AND  wt.[Code] LIKE 'MAPS%' " +
                    " ORDER BY wt.Code,wtm.seq";

            try
            {
                TabPage tab = null;
                Panel pnl = null;
                GroupBox gb = null;
                CheckBox ck = null;

                conn = new SqlConnection(global.dsn);
                conn.Open();
                command = new SqlCommand(q, conn);
                SqlDataReader rs = command.ExecuteReader();
                string Code;
                string thisCategory = "";
                int measuretop = 16;
                int checktop = 24;
                int measuretabtop = 10;
                int mgroup = 0;
                int mGroupIndex = 0;

                while (rs.Read())
                {
                    Code = rs.GetString(0);
                    // A row whose code is exactly MAPS produces no tab or check box.
                    if (Code.Equals("MAPS")) continue;
                    string Name = rs.GetString(1);
                    // TAB CONTROL FOR EACH MEASURE CATEGORY
                    if (!Name.Equals(thisCategory))
                    {
                        tab = new TabPage();
                        tab.Name = "TP_" + Code;
                        tab.Padding = new System.Windows.Forms.Padding(3);
                        tab.Size = new System.Drawing.Size(792, 475);
                        tab.TabIndex = measuretabtop++;
                        tab.Text = rs.GetString(1);
                        tab.UseVisualStyleBackColor = false;
                        tab.BackColor = Color.Transparent;
                        tabCtrl.Controls.Add(tab);

                        pnl = new Panel();
                        tab.Controls.Add(pnl);
                        pnl.AutoScroll = true;
                        pnl.Location = new System.Drawing.Point(2, 2);
                        pnl.Name = "pnl" + Code;
                        pnl.Size = new System.Drawing.Size(790, 430);
                        pnl.TabIndex = 0;
                        // GROUP CONTROL, USED AS CAPTION FOR EACH GROUP SECTION
                        mGroupIndex = 0;
                        // Layout counters restart for each tab, so the first check box sits 24 px
                        // down inside a 25 px group box that grows with every measure.
                        measuretop = 16;
                        thisCategory = "";
                        mgroup++;
                        gb = new GroupBox();
                        pnl.Controls.Add(gb);
                        gb.Location = new System.Drawing.Point(4, measuretop);
                        gb.Name = "gb" + Code;
                        gb.Size = new System.Drawing.Size(764, 25);
                        gb.TabIndex = 0;
                        gb.TabStop = false;
                        checktop = 24;
                        mGroupIndex++;
                        thisCategory = Name;
                    }

                    // The outer joins can return a topic with no measure row. Such a topic still
                    // gets its tab and group box, but no check box.
                    if (!rs.IsDBNull(2) && !rs.IsDBNull(4))  // CHECK BOX WITH MEASURE NAME FOR EACH MEASURE
                    {
                        byte Seq = rs.GetByte(2);
                        // The text is the clinical title followed by the source in brackets. " *"
                        // is appended when the NQF column is "Y", which ties it to the footnote
                        // label under the tabs.
                        string neasureName = global.HTMLDecode(rs.GetString(4) + " [" + rs.GetString(5) + "]" + (rs.GetString(6) == "Y" ? " *" : ""));

                        ck = new CheckBox();
                        ck.AutoSize = false;
                        ck.BackColor = Color.Transparent;
                        // Only a stored "Y" starts the box checked; any other value leaves it
                        // unchecked.
                        ck.Checked = ((rs.GetString(3) == "Y") ? true : false);
                        if (ck.Checked) ck.CheckState = CheckState.Checked; else ck.CheckState = CheckState.Unchecked;
                        ck.Location = new System.Drawing.Point(10, checktop);
                        ck.Name = "ckT" + Code + "." + Seq.ToString();
                        // The height allows one 20 px line per started 99 characters. For example,
                        // 150 characters gives 150/99 = 1, plus 1 = 2, times 20 = 40 px.
                        int barHeight = neasureName.Length / 99;
                        barHeight++;
                        barHeight *= 20;
                        ck.Size = new System.Drawing.Size(625, barHeight);
                        ck.TabIndex = measuretabtop++;
                        // SaveSelections splits this Tag on '.' to recover the topic code and
                        // sequence for the UPDATE.
                        ck.Tag = Code + "." + Seq.ToString();
                        ck.Text = neasureName;
                        ck.UseVisualStyleBackColor = false;
                        gb.Controls.Add(ck);

                        // A 10 px gap is added below each box. The 40 px box from the example
                        // therefore moves the next box down 50 px and grows the group box by 50
                        // px.
                        barHeight += 10;
                        checktop += barHeight;
                        measuretop += barHeight;
                        gb.Height = gb.Height + barHeight;

                        
                    }
                }
                rs.Close();

            }
            catch (Exception ex)
            {
                // Any read or layout error is only logged, so the dialog opens with whatever tabs
                // were built before the failure.
                global.Logger.Log(ex.Message);
            }
            finally
            {
                try
                {
                    if (conn != null && conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
                catch { }
            }
        }
        //
        // Save selections
        //
        private void SaveSelections()
        {
            SqlConnection conn = new SqlConnection(global.dsn);


            try
            {
                conn.Open();
                SqlCommand command = new SqlCommand("Update web_topic_measures Set selected = @V Where T_Code = @T and Seq = @S",conn);

                // There is one flag per letter A to Z, indexed by the first character of a topic
                // code.
                Boolean[] hasSelection = new Boolean[26];

                // Parameters are added with placeholder values and reassigned for every check box.
                // By insertion order, index 0 is @T, 1 is @S and 2 is @V.
                command.Parameters.AddWithValue("@T","");
                command.Parameters.AddWithValue("@S","");
                command.Parameters.AddWithValue("@V","");

                for (int i = 0; i < hasSelection.Length; i++)
                {
                    hasSelection[i] = false;

                }

                // The walk mirrors the constructor's nesting: tab, then panel, then group box,
                // then check box. The two innermost loop variables therefore hold the group box
                // and its check boxes.
                foreach (TabPage tp in this.tabCtrl.TabPages) {
                    foreach (Control cont in tp.Controls)
                    {
                        if (cont.GetType() == typeof(Panel))
                        {
                            foreach (Control groupBox in cont.Controls)
                            {
                                foreach (Control checkBox in groupBox.Controls)
                                {
                                    if (checkBox.GetType() == typeof(CheckBox))
                                    {
                                        if (((CheckBox)checkBox).Tag == null)
                                        {
                                            MessageBox.Show("Developer Warning: No Tag for " + checkBox.Name);
                                          continue;
                                        }

                                        string[] s = ((CheckBox)checkBox).Tag.ToString().Split('.');
                                        // The topic is rebuilt from the first two pieces and the
                                        // sequence taken from the third. This assumes the topic
                                        // code holds exactly one '.'; otherwise the wrong values
                                        // are used or the split yields too few pieces.
                                        command.Parameters[0].Value = s[0] + "." + s[1];
                                        command.Parameters[1].Value = s[2];

                                        if (((CheckBox)checkBox).CheckState.ToString() == "Checked")
                                        { 
                                            command.Parameters[2].Value = "Y";
                                            char c = s[0].ToCharArray()[0];
                                            // 'A' is 65, so letters A to Z map to indexes 0 to 25.
                                            // A first character outside that range throws, which
                                            // the outer catch reports, and no further updates run.
                                            int i = (int)c - 65;
                                            hasSelection[i] = true;
                                        }
                                        else 
                                            command.Parameters[2].Value = "N";

                                        // Each box is written straight away, with no transaction.
                                        // Updates already executed stay in the database if a later
                                        // step fails.
                                        command.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }
               }

                // Set Indicator in Web_Topics table if checked item is selected
                command.CommandText = "Update web_topics Set selected = @V Where Code = @T";
                // Removing @S leaves @T at index 0 and @V at index 1, which the loop below relies
                // on.
                command.Parameters.Remove( command.Parameters[1] );

                for (int i = 0; i < hasSelection.Length; i++)
                {
                    // Each single-letter code from A to Z is updated, set to "Y" only if a checked
                    // measure's topic began with that letter.
                    Char code = (Char)(65 + i);
                    command.Parameters[0].Value = code.ToString();
                    if (hasSelection[i]) command.Parameters[1].Value = "Y";
                    else command.Parameters[1].Value = "N";
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // The error is shown to the user, but rows updated before the failure are kept.
                global.Logger.ShowError("Cannot save Area Measure selections.", ex);
            }
            finally
            {
                try
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
                catch { }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // SaveSelections handles its own errors, so the log entry and the Hide run even when
            // saving failed.
            SaveSelections();
            global.Logger.Log("Area Measure Selections Saved.");
            // The form is hidden rather than closed, so the same instance and its check box states
            // survive for the next time it is shown.
            this.Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel writes nothing. Any boxes toggled in this session stay toggled on the hidden
            // instance.
            this.Hide();
        }

    }
}
