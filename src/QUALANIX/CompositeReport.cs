/*
 * Builds the provider composite report. It first checks that report_data uses at most three
 * stratifiers. It then merges the result tables of every selected composite that has indicators in
 * report_data, stores the rows in report_data_composite and shows them in a read-only grid.
 * ShowReport drives this and then calls ClearEmptyStrats, which drops stratifier columns that hold
 * no values and renames the rest after the provider stratifiers. dtComposites is the shared state:
 * ShowReport fills it, the grid binds to it, and SaveReport writes it out as CSV, so saving
 * depends on ShowReport having built it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using QUALANIX;
using Microsoft.Win32;

namespace QUALANIX
{
    public class CompositeReport : GDataQualityReport
    {
        private System.Windows.Forms.SaveFileDialog CompositeSaveFileDialog;
        private System.Windows.Forms.DataGrid dgComposite;
        /// <summary>
        /// Merged results of all selected composites; null until ShowReport reaches its merge step,
        /// then pruned and renamed by ClearEmptyStrats.
        /// </summary>
        private DataTable dtComposites;
        private DataTable dtComposite;

     
        /// <summary>
        /// Hides the navigation and help buttons and relabels Cancel as Close, so the form works as
        /// a single-page viewer.
        /// </summary>
        public CompositeReport()
        {
            InitializeComponent();

            ReportBox.BackColor = WorkArea.BackColor;
            Buttons.NextBtn.Visible = false;
            Buttons.BackBtn.Visible = false;
            Buttons.HelpBtn.Visible = false;
            Buttons.CancelBtn.Text = "Close";
            DefaultFilename = "compositereport";
        }

        protected override void ShowReport()
        {
			SqlDataReader rdr = null;
			SqlConnection conn = null;
			SqlCommand cmd;
            int numStrats;
            string query = null;
            int compid;
            composite comp;

            try
            {
                ReportBox.SelectionTabs = new int[] { 5, (3 * 100) };

                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();
                // A value in any of strat4 through strat10 means the provider data has more than
                // three stratifiers, while report_data_composite stores only strat1 to strat3. The
                // report stops with a warning, and the finally block still closes the connection.
                query = "Select count(*) from report_data where strat4 is not null or strat5 is not null " +
                    " or strat6 is not null or strat7 is not null  or strat8 is not null or strat9 is not null " +
                    " or strat10 is not null";
                numStrats = 0;
                cmd = new SqlCommand(query, conn);
                numStrats = (int)cmd.ExecuteScalar();
                if (numStrats > 0)
                {
                    Warn("\nComposite report handles up to three stratification levels\n\n\n");
                    Warn("Please re-run Provider Report with less startifications");
                    return;
                }

                Section("Provider Composite Report");
                PageCaption("Created " + DateTime.Now.ToString(), 120);

                dtComposites = new DataTable();
                // Distinct ids of composites marked is_selected = 'Y' that have at least one
                // indicator in report_data, matched on module and indicator_number, in id order.
                query = "select distinct ci.composite_id " +
                    " From report_data rd Join composite_indicators ci " +
                    " On rd.module = ci.module and rd.indicator_number = ci.indicator_number " +
                    " Join composites cmp On cmp.id = ci.composite_id where cmp.is_selected = 'Y'" +
                    "  Order by ci.composite_id";
                cmd = new SqlCommand(query, conn);
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    // Convert.ToInt16 throws OverflowException for ids outside the short range,
                    // which ends the report through the general catch.
                    compid = Convert.ToInt16(rdr["composite_id"]);
                    comp = new composite(compid);
                    dtComposite = comp.GetComposite();
                    // Composites that return null add nothing; the first merge also gives the
                    // schemaless table its columns.
                    if (dtComposite != null)
                        dtComposites.Merge(dtComposite);
                }
                rdr.Close();

                query = "DELETE report_data_composite";
                cmd = new SqlCommand(query, conn);
                cmd.ExecuteNonQuery();

                // Rows are stored before ClearEmptyStrats runs, because that method removes and
                // renames the strat columns that dr["strat1"] and the others read here.
                query = "INSERT INTO report_data_composite (composite_name, strat1, strat2, strat3, COMP1, COMP1VAR, COMP1SE, COMP1WHT, COMP1LB, COMP1UB) " +
                        " VALUES(@composite_name, @strat1, @strat2, @strat3, @COMP1, @COMP1VAR, @COMP1SE, @COMP1WHT, @COMP1LB, @COMP1UB)";

                foreach (DataRow dr in dtComposites.Rows)
                {
                    cmd = new SqlCommand(query, conn);
                    cmd.Parameters.AddWithValue("@composite_name", dr["composite_name"]);
                    cmd.Parameters.AddWithValue("@strat1", dr["strat1"]);
                    cmd.Parameters.AddWithValue("@strat2", dr["strat2"]);
                    cmd.Parameters.AddWithValue("@strat3", dr["strat3"]);
                    cmd.Parameters.AddWithValue("@COMP1", dr["COMP1"]);
                    cmd.Parameters.AddWithValue("@COMP1VAR", dr["COMP1VAR"]);
                    cmd.Parameters.AddWithValue("@COMP1SE", dr["COMP1SE"]);
                    cmd.Parameters.AddWithValue("@COMP1WHT", dr["COMP1WHT"]);
                    cmd.Parameters.AddWithValue("@COMP1LB", dr["COMP1LB"]);
                    cmd.Parameters.AddWithValue("@COMP1UB", dr["COMP1UB"]);
                    cmd.ExecuteNonQuery();
                }

                ClearEmptyStrats();

                // The grid is bound through Invoke so the change runs on the form's UI thread. The
                // handle check stops Invoke from throwing when the form has no window yet or is
                // disposed.
                if (this.IsHandleCreated && !this.IsDisposed)
                    this.Invoke(new MethodInvoker(() => { dgComposite.DataSource = dtComposites; }));

            }
            catch (SqlException err)
            { global.Logger.ShowSQLError(query, err); }
            catch (Exception err)
            { global.Logger.ShowError(err); }
            finally
            {
                if (conn != null && conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }

        /// <summary>
        /// Writes dtComposites to the chosen file: two title lines, two blank lines, a row of
        /// column names, then one CsvField-escaped line per row. Because ClearEmptyStrats has
        /// already run, the headers show stratifier names instead of strat1 to strat3. Nothing is
        /// written when the dialog is cancelled or returns an empty name.
        /// </summary>
        public override void SaveReport()
        {
            string filePath;
            DialogResult dlgResult;

            CompositeSaveFileDialog.InitialDirectory = QUALANIX.global.WorkingDirectory;
            dlgResult = CompositeSaveFileDialog.ShowDialog();
            if (dlgResult != DialogResult.Cancel && !CompositeSaveFileDialog.FileName.Equals(""))
            {
                filePath = CompositeSaveFileDialog.FileName;
                QUALANIX.global.Logger.Log("Writing to " + filePath);

                string line = "";
                StreamWriter sw = new StreamWriter(filePath);

                sw.WriteLine("Provider Composite Report");
                sw.WriteLine("Created " + DateTime.Now.ToString());
                sw.WriteLine();
                sw.WriteLine();

                bool firstCol = true;
                foreach (DataColumn dc in dtComposites.Columns)
                {
                    if (firstCol)
                    {
                        line = CsvField(dc.ColumnName);
                        firstCol = false;
                    }
                    else
                    {
                        line += "," + CsvField(dc.ColumnName);
                    }
                }
                sw.WriteLine(line);
                line = "";
                foreach (DataRow dr in dtComposites.Rows)
                {
                    firstCol = true;
                    foreach (DataColumn dc in dtComposites.Columns)
                    {
                        if (firstCol)
                        {
                            line = CsvField(dr[dc.Ordinal].ToString());
                            firstCol = false;
                        }
                        else
                        {
                            line += "," + CsvField(dr[dc.Ordinal].ToString());
                        }
                    }
                    sw.WriteLine(line);
                    line = "";
                }
                sw.Close();
            }
        }

        /// <summary>
        /// Wraps a field in quotes only if it contains a comma, quote, carriage return or line
        /// feed, doubling inner quotes. For example, a"b becomes "a""b", 3,5 becomes "3,5", and
        /// plain text is returned unchanged.
        /// </summary>
        private static string CsvField(string s)
        {
            if (s.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            return s;
        }

        /// <summary>
        /// Drops each strat column that is empty in every row, then renames the remaining ones. A
        /// cell counts as empty when its string form is "", which includes DBNull.
        /// </summary>
        private void ClearEmptyStrats()
        {

            int Strat_col1 = 0;
            int Strat_col2 = 0;
            int Strat_col3 = 0;
            int Strat_col4 = 0;
            int Strat_col5 = 0;
            int Strat_col6 = 0;
            int Strat_col7 = 0;
            int Strat_col8 = 0;
            int Strat_col9 = 0;
            int Strat_col10 = 0;

            // A table with no columns means no composite returned data. The lookups and removals
            // below would throw if columns strat1 through strat10 were missing, so the method
            // returns early.
            if (dtComposites.Columns.Count == 0)
                return;

            

            // A flag becomes 1 once any row has a value in that column. When the table has columns
            // but no rows, every flag stays 0 and all ten strat columns are removed.
            foreach (DataRow dr in dtComposites.Rows) {

                   if  (dr["strat10"].ToString() != "")   
                        Strat_col10 = 1;
                     if (dr["strat9"].ToString() != "")
                         Strat_col9 = 1;
                     if (dr["strat8"].ToString() != "")
                         Strat_col8 = 1;
                     if (dr["strat7"].ToString() != "")
                         Strat_col7 = 1;
                     if (dr["strat6"].ToString() != "")
                         Strat_col6 = 1;
                     if (dr["strat5"].ToString() != "")
                         Strat_col5 = 1;
                      if (dr["strat4"].ToString() != "")
                          Strat_col4 = 1;
                    if (dr["strat3"].ToString() != "")
                        Strat_col3 = 1;
                    if (dr["strat2"].ToString() != "")
                        Strat_col2 = 1;
                    if (dr["strat1"].ToString() != "")
                        Strat_col1 = 1;

            }

            if (Strat_col10 == 0)
                dtComposites.Columns.Remove("strat10");
             if (Strat_col9 == 0)
                dtComposites.Columns.Remove("strat9");
             if (Strat_col8 == 0)
                dtComposites.Columns.Remove("strat8");
             if (Strat_col7 == 0)
                dtComposites.Columns.Remove("strat7");
             if (Strat_col6 == 0)
                dtComposites.Columns.Remove("strat6");
             if (Strat_col5 == 0)
                dtComposites.Columns.Remove("strat5");
             if (Strat_col4 == 0)
                dtComposites.Columns.Remove("strat4");
            if (Strat_col3 == 0)
                dtComposites.Columns.Remove("strat3");
            if (Strat_col2 == 0)
                dtComposites.Columns.Remove("strat2");
            if (Strat_col1 == 0)
                dtComposites.Columns.Remove("strat1");
            //Rename misnamed columns
            using (SqlConnection conn = new SqlConnection(QUALANIX.global.ExtractStringFromSS(QUALANIX.global.dbSecureConnString)))
            {
                SqlCommand cmd = null;
                SqlDataReader dr = null;
                try
                {
                    // sort_order starts at 0, so sort_order 0 yields StratNum "1" and renames
                    // column strat1; only Provider-targeted groups count.
                    const string cmdText = @"select name, Cast(sort_order + 1 As varchar(3))  As StratNum " +
                                            " From stratifier_groups strfg  Join stratifiers strf On strfg.strat_id = strf.id" +
                                            "  where group_target = 'Provider'  Order By sort_order";
                    conn.Open();
                    cmd = new SqlCommand(cmdText, conn);
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Columns removed above are skipped. A duplicate stratifier name would
                        // make ColumnName throw DuplicateNameException, which reaches ShowReport's
                        // catch.
                        if (dtComposites.Columns.Contains("strat" + dr["StratNum"]))
                            dtComposites.Columns["strat" + dr["StratNum"]].ColumnName = dr["name"].ToString();
                       
                    }
                }
                finally
                {
                    if (dr != null)
                        dr.Close();
                    conn.Close();
                }

            }

        }



        /// <summary>
        /// Places the grid directly below the 99-pixel report text box, read-only without row
        /// headers; the save dialog offers csv, txt and all-files filters.
        /// </summary>
        private void InitializeComponent()
        {
            this.CompositeSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.dgComposite = new System.Windows.Forms.DataGrid();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgComposite)).BeginInit();
            this.SuspendLayout();
            // 
            // ReportBox
            // 

            this.ReportBox.Location = new System.Drawing.Point(3, -1);
            this.ReportBox.Size = new System.Drawing.Size(836, 99);
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(16, 904);
            // 
            // WorkArea
            // 
            this.WorkArea.Controls.Add(this.dgComposite);
            this.WorkArea.Location = new System.Drawing.Point(16, 46);
            this.WorkArea.Size = new System.Drawing.Size(840, 554);
            this.WorkArea.Controls.SetChildIndex(this.ReportBox, 0);
            this.WorkArea.Controls.SetChildIndex(this.dgComposite, 0);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1504, 46);
            // 
            // CompositeSaveFileDialog
            // 
            this.CompositeSaveFileDialog.Filter = "Comma Separated (*.csv)|*.csv|Text (*.txt)|*.txt|All Files (*.*)|*.*";
            // 
            // dgComposite
            // 
            this.dgComposite.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgComposite.CaptionVisible = false;
            this.dgComposite.DataMember = "";
            this.dgComposite.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgComposite.Location = new System.Drawing.Point(0, 100);
            this.dgComposite.Name = "dgComposite";
            this.dgComposite.PreferredColumnWidth = 102;
            this.dgComposite.ReadOnly = true;
            this.dgComposite.RowHeadersVisible = false;
            this.dgComposite.Size = new System.Drawing.Size(838, 451);
            this.dgComposite.TabIndex = 4;
            // 
            // CompositeReport
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.SlateGray;
            this.ClientSize = new System.Drawing.Size(858, 632);
            this.Name = "CompositeReport";
            this.Text = "Composite Report";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgComposite)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
