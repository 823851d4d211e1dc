/*
 * "Hospital Selection", the last step of the Define Regions and Hospitals wizard: the user ticks
 * the hospitals that the generated website shows. The list holds every discharge hospital and the
 * CMS Hospital Compare hospitals of the selected state(s) that no discharge hospital links to
 * (discharge_hospital.provid). The ticks are stored in the selected column ('Y'/'N') of
 * discharge_hospital and Hospitals_CMS, which the website reads through web_hospitals; CMS
 * hospitals outside the selected states are unticked. The number of ticked hospitals is saved as
 * the option "Hospital Count", which Generate Website requires to be above 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace QUALANIX
{
    /// <summary>
    /// A wizard screen whose grid is bound to dtHospitals, which is filled once in the constructor.
    /// The Show ticks are counted as they change, checked in ValidateUserInput, and written by
    /// CompleteScreen to the table named by each row's source.
    /// </summary>
    public class HospitalSelection : GWizardScreen
    {
        /// <summary>
        /// These values fill the Data column and also choose, in CompleteScreen, the table a row is
        /// written to, so changing one changes both.
        /// </summary>
        private const string DischargeSource = "Discharge";
        private const string CMSSource = "CMS";

        private Label Heading;
        private Label Instructions;
        private DataGridView dgvHospitals;
        private Label lblCount;

        // show (bool), source, hospid, name, region
        private DataTable dtHospitals = new DataTable();

        public HospitalSelection()
        {
            InitializeComponent();
            helpPage = Help.Select_Hospitals_Provider_Reports_Only_;
            GetHospitals();
        }

        /// <summary>
        /// Discharge hospitals come first, then the unlinked CMS hospitals of the selected states.
        /// Both queries give their columns the same names, so AddRow reads them alike. The left
        /// joins keep hospitals with no region, and their Region cell is empty.
        /// </summary>
        private void GetHospitals()
        {
            string sqlcode = "";
            SqlConnection conn = null;
            SqlDataReader rdr = null;
            try
            {
                dtHospitals.Columns.Add("show", typeof(bool));
                dtHospitals.Columns.Add("source", typeof(string));
                dtHospitals.Columns.Add("hospid", typeof(string));
                dtHospitals.Columns.Add("name", typeof(string));
                dtHospitals.Columns.Add("region", typeof(string));

                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                sqlcode = "SELECT h.hospid, h.name, h.selected, r.region_title FROM discharge_hospital h " +
                    " LEFT OUTER JOIN web_regions r ON r.region_id = h.region_id " +
                    " ORDER BY h.name, h.hospid";
                SqlCommand cmd = new SqlCommand(sqlcode, conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    AddRow(rdr, DischargeSource);
                }
                // A connection holds only one open reader unless multiple active result sets are
                // enabled, so this reader is closed before the CMS query.
                rdr.Close();

                cmd = new SqlCommand("", conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                // AddStateParameters is called on cmd itself and returns the text for the IN list;
                // the same call in CompleteScreen decides which CMS hospitals are set to 'N'.
                string states = WHospitalRegions.AddStateParameters(cmd);
                sqlcode = "SELECT c.provid AS hospid, c.name, c.selected, r.region_title FROM Hospitals_CMS c " +
                    " LEFT OUTER JOIN web_regions r ON r.region_id = c.region_id " +
                    " WHERE c.ST IN (" + states + ") " +
                    "   AND NOT EXISTS (SELECT * FROM discharge_hospital dh WHERE dh.provid = c.provid) " +
                    " ORDER BY c.name, c.provid";
                cmd.CommandText = sqlcode;
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    AddRow(rdr, CMSSource);
                }
                rdr.Close();
                dtHospitals.AcceptChanges();

                dgvHospitals.AutoGenerateColumns = false;
                DataGridViewCheckBoxColumn show = new DataGridViewCheckBoxColumn();
                show.DataPropertyName = "show";
                show.HeaderText = "Show";
                show.Width = 50;
                dgvHospitals.Columns.Add(show);
                dgvHospitals.Columns.Add(TextColumn("source", "Data", 75));
                dgvHospitals.Columns.Add(TextColumn("hospid", "Hospital ID", 95));
                dgvHospitals.Columns.Add(TextColumn("name", "Hospital Name", 270));
                dgvHospitals.Columns.Add(TextColumn("region", "Region", 160));
                dgvHospitals.DataSource = dtHospitals;
                ShowCount();
            }
            catch (SqlException sqlError)
            {
                global.Logger.ShowQuery("Reading hospitals", sqlcode);
                global.Logger.ShowError(sqlError);
            }
            catch (Exception err)
            {
                global.Logger.ShowError(err);
            }
            finally
            {
                if (rdr != null && !rdr.IsClosed) rdr.Close();
                if (conn != null && conn.State != ConnectionState.Closed) conn.Close();
            }
        }

        /// <summary>
        /// Example: 'Y' or NULL gives true and 'N' gives false; any other text also gives true. The
        /// source is stored in the row so CompleteScreen can pick the table.
        /// </summary>
        private void AddRow(SqlDataReader rdr, string source)
        {
            // a hospital is shown unless it was unticked before
            bool selected = rdr["selected"] == DBNull.Value || rdr["selected"].ToString() != "N";
            dtHospitals.Rows.Add(new object[] { selected, source, rdr["hospid"], rdr["name"], rdr["region_title"] });
        }

        private static DataGridViewTextBoxColumn TextColumn(string property, string header, int width)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = property;
            col.HeaderText = header;
            col.Width = width;
            col.ReadOnly = true;
            return col;
        }

        /// <summary>
        /// Reads the bound table, so a tick counts only once the grid has committed it to
        /// dtHospitals.
        /// </summary>
        private int SelectedCount()
        {
            int n = 0;
            foreach (DataRow r in dtHospitals.Rows)
            {
                if ((bool)r["show"])
                    n++;
            }
            return n;
        }

        private void ShowCount()
        {
            lblCount.Text = SelectedCount() + " of " + dtHospitals.Rows.Count + " hospitals selected.";
        }

        /// <summary>
        /// Header events carry RowIndex -1 and are ignored.
        /// </summary>
        private void dgvHospitals_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                ShowCount();
        }

        private void dgvHospitals_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // commit a tick at once, so the count follows it
            if (dgvHospitals.IsCurrentCellDirty)
                dgvHospitals.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Column 0 is the Show column, the first one added in GetHospitals. EndEdit commits the
        /// tick so that CellValueChanged updates the count.
        /// </summary>
        private void dgvHospitals_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Mono: no dirty-state change for a tick
            if (e.RowIndex >= 0 && e.ColumnIndex == 0)
                dgvHospitals.EndEdit();
        }

        /// <summary>
        /// EndEdit comes first so a tick still being edited is counted; with no ticked row the
        /// method returns false.
        /// </summary>
        public override bool ValidateUserInput()
        {
            dgvHospitals.EndEdit();
            if (SelectedCount() == 0)
            {
                MessageBox.Show("Please select at least one hospital to show on the website.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every row is written, changed or not, through two reused commands. Then CMS hospitals
        /// outside the selected states are set to 'N', and the ticked count is saved as the option.
        /// An error stops the remaining steps and is shown; base.CompleteScreen runs in either
        /// case.
        /// </summary>
        public override void CompleteScreen()
        {
            global.Logger.LogHeading("Saving hospital selection");
            string sqlcode = "";
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                SqlCommand dischargeCmd = FlagCommand(conn, "UPDATE discharge_hospital SET selected = @selected WHERE hospid = @id");
                SqlCommand cmsCmd = FlagCommand(conn, "UPDATE Hospitals_CMS SET selected = @selected WHERE provid = @id");
                foreach (DataRow r in dtHospitals.Rows)
                {
                    // sqlcode follows the current row's command, so an error shows the statement
                    // that failed.
                    SqlCommand cmd = (r["source"].ToString() == CMSSource) ? cmsCmd : dischargeCmd;
                    sqlcode = cmd.CommandText;
                    cmd.Parameters["@selected"].Value = ((bool)r["show"]) ? "Y" : "N";
                    cmd.Parameters["@id"].Value = r["hospid"];
                    cmd.ExecuteNonQuery();
                }

                // CMS hospitals of other states are not on the website
                SqlCommand otherCmd = new SqlCommand("", conn);
                otherCmd.CommandTimeout = global.options.QueryLongTimeout;
                string states = WHospitalRegions.AddStateParameters(otherCmd);
                // The ST IS NULL test is needed because NOT (NULL IN (...)) is unknown rather than
                // true, so rows with no state would otherwise keep their flag.
                sqlcode = "UPDATE Hospitals_CMS SET selected = 'N' WHERE NOT (ST IN (" + states + ")) OR ST IS NULL";
                otherCmd.CommandText = sqlcode;
                otherCmd.ExecuteNonQuery();
                dtHospitals.AcceptChanges();

                // The count comes from the grid, not from the database, so it covers only the
                // hospitals listed on this screen.
                global.options.HospitalCount = SelectedCount();
                global.options.SaveIntOptionToDatabase(Options.HospitalCountParm, global.options.HospitalCount);
                global.Logger.Log("Hospitals on the website: " + global.options.HospitalCount);
            }
            catch (SqlException sqlError)
            {
                global.Logger.ShowQuery("Saving hospital selection", sqlcode);
                global.Logger.ShowError(sqlError);
            }
            catch (Exception err)
            {
                global.Logger.ShowError(err);
            }
            finally
            {
                if (conn != null && conn.State != ConnectionState.Closed) conn.Close();
            }
            base.CompleteScreen();
        }

        private static SqlCommand FlagCommand(SqlConnection conn, string sql)
        {
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.CommandTimeout = global.options.QueryShortTimeout;
            cmd.Parameters.Add(new SqlParameter("@selected", SqlDbType.Char, 1));
            cmd.Parameters.Add(new SqlParameter("@id", SqlDbType.VarChar, 12));
            return cmd;
        }

        /// <summary>
        /// Designer layout. The grid keeps the default edit mode and gets the three handlers that
        /// keep the count current.
        /// </summary>
        private void InitializeComponent()
        {
            this.Heading = new System.Windows.Forms.Label();
            this.Instructions = new System.Windows.Forms.Label();
            this.dgvHospitals = new System.Windows.Forms.DataGridView();
            this.lblCount = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHospitals)).BeginInit();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Location = new System.Drawing.Point(0, 1);
            this.ProgressPanel.Size = new System.Drawing.Size(144, 630);
            // 
            // WorkArea
            // 
            this.WorkArea.Controls.Add(this.Heading);
            this.WorkArea.Controls.Add(this.Instructions);
            this.WorkArea.Controls.Add(this.dgvHospitals);
            this.WorkArea.Controls.Add(this.lblCount);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Location = new System.Drawing.Point(144, 1);
            this.WorkArea.Size = new System.Drawing.Size(722, 620);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1, 1);
            // 
            // Heading
            // 
            this.Heading.AutoSize = true;
            this.Heading.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Heading.Location = new System.Drawing.Point(20, 15);
            this.Heading.Name = "Heading";
            this.Heading.TabIndex = 0;
            this.Heading.Text = "Select Hospitals for the Website";
            // 
            // Instructions
            // 
            this.Instructions.Location = new System.Drawing.Point(20, 45);
            this.Instructions.Name = "Instructions";
            this.Instructions.Size = new System.Drawing.Size(680, 40);
            this.Instructions.TabIndex = 1;
            this.Instructions.Text = "Tick the hospitals to show on the generated web pages.  Unticked hospitals are left out of the website.";
            // 
            // dgvHospitals
            // 
            this.dgvHospitals.AllowUserToAddRows = false;
            this.dgvHospitals.AllowUserToDeleteRows = false;
            this.dgvHospitals.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHospitals.Location = new System.Drawing.Point(20, 90);
            this.dgvHospitals.Name = "dgvHospitals";
            this.dgvHospitals.RowHeadersWidth = 24;
            this.dgvHospitals.Size = new System.Drawing.Size(685, 475);
            this.dgvHospitals.TabIndex = 2;
            this.dgvHospitals.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvHospitals_CellValueChanged);
            this.dgvHospitals.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvHospitals_CurrentCellDirtyStateChanged);
            this.dgvHospitals.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvHospitals_CellContentClick);
            // 
            // lblCount
            // 
            this.lblCount.Location = new System.Drawing.Point(20, 582);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(455, 20);
            this.lblCount.TabIndex = 3;
            // 
            // HospitalSelection
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "HospitalSelection";
            this.Text = "Hospital Selection";
            ((System.ComponentModel.ISupportInitialize)(this.dgvHospitals)).EndInit();
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
