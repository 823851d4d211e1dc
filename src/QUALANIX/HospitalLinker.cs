/*
 * "Link Hospitals", a step of the Define Regions and Hospitals wizard when both discharge (or
 * QUALANIX QI) data and CMS Hospital Compare data are loaded. Each discharge hospital may be
 * linked to the CMS hospital that is the same hospital: the link is the CMS provider ID stored in
 * discharge_hospital.provid (the Discharge Hospital Editor shows it as "CMS Provider ID"). A linked
 * CMS hospital is shown under its discharge hospital: the CMS Hospital Editor that follows lists
 * only CMS hospitals that no discharge hospital links to, and the CMS rows of web_data (which keep
 * the CMS provider ID in provider_ID) are filed under the discharge hospital's ID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace QUALANIX
{
    /// <summary>
    /// A wizard screen whose grid is bound to dtLinks. GetHospitals fills dtCMS and dtLinks once in
    /// the constructor. The grid edits only the "cms" label of each row, and CompleteScreen turns
    /// those labels back into provider IDs with ProvidOf before saving.
    /// </summary>
    public class HospitalLinker : GWizardScreen
    {
        /// <summary>
        /// Label of the choice whose provid is ""; ProvidOf maps this label back to "", which every
        /// caller treats as not linked.
        /// </summary>
        private const string NotLinked = "(not linked)";

        private Label Heading;
        private Label Instructions;
        private DataGridView dgvLinks;
        private Label lblCount;
        private System.ComponentModel.IContainer components = null;

        // discharge hospitals: hospid, name, zip, provid ("" when not linked), cms (label of the linked CMS hospital)
        private DataTable dtLinks = new DataTable();
        // choices of the CMS Hospital column: provid, label
        private DataTable dtCMS = new DataTable();

        public HospitalLinker()
        {
            InitializeComponent();
            helpPage = Help.Hospital_Table;
            GetHospitals();
        }

        /// <summary>
        /// The CMS choices are read first because each discharge row looks up its label in dtCMS.
        /// The discharge rows keep their stored provid next to that label, so CompleteScreen can
        /// compare the two. An error is logged and shown, and one that happens before the grid
        /// setup leaves the grid empty.
        /// </summary>
        private void GetHospitals()
        {
            string sqlcode = "";
            SqlConnection conn = null;
            SqlDataReader rdr = null;
            try
            {
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                dtCMS.Columns.Add("provid", typeof(string));
                dtCMS.Columns.Add("label", typeof(string));
                // This row has provid "", so discharge hospitals without a link find it in the
                // Select below; being added first, it also heads the list.
                dtCMS.Rows.Add(new object[] { "", NotLinked });

                SqlCommand cmd = new SqlCommand("", conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                // AddStateParameters is called on cmd itself and returns the text for the IN list,
                // so the choices are only CMS hospitals of the selected states.
                string states = WHospitalRegions.AddStateParameters(cmd);
                sqlcode = "SELECT provid, name, zip FROM Hospitals_CMS WHERE ST IN (" + states + ") ORDER BY name, provid";
                cmd.CommandText = sqlcode;
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    string provid = rdr["provid"].ToString().Trim();
                    // Example: name Mercy, provid A1 and zip 12345 give the label "Mercy  [A1,
                    // 12345]". The provid keeps hospitals of the same name apart, and ProvidOf
                    // depends on telling them apart by label.
                    dtCMS.Rows.Add(new object[] { provid, rdr["name"] + "  [" + provid + ", " + rdr["zip"] + "]" });
                }
                rdr.Close();

                dtLinks.Columns.Add("hospid", typeof(string));
                dtLinks.Columns.Add("name", typeof(string));
                dtLinks.Columns.Add("zip", typeof(string));
                dtLinks.Columns.Add("provid", typeof(string));
                dtLinks.Columns.Add("cms", typeof(string));

                sqlcode = "SELECT hospid, name, zip, provid FROM discharge_hospital ORDER BY name, hospid";
                cmd = new SqlCommand(sqlcode, conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    // A NULL provid becomes "", which the Select then matches to the (not linked)
                    // row.
                    string provid = (rdr["provid"] == DBNull.Value) ? "" : rdr["provid"].ToString().Trim();

                    // a link to a CMS hospital outside the list must still be shown
                    DataRow[] cms = dtCMS.Select("provid = '" + provid.Replace("'", "''") + "'");
                    // A stored provid that is not among the selected states gets its own choice in
                    // dtCMS, so the combo can show it and ProvidOf can map it back. A later
                    // discharge hospital with the same provid finds that row instead of adding
                    // another.
                    if (cms.Length == 0)
                        cms = new DataRow[] { dtCMS.Rows.Add(new object[] { provid, provid + "  (not in the CMS data of the selected states)" }) };
                    // The provid column keeps the link as loaded and is not bound to any grid
                    // column; CompleteScreen compares it with the chosen label to find changed
                    // rows.
                    dtLinks.Rows.Add(new object[] { rdr["hospid"], rdr["name"], rdr["zip"], provid, cms[0]["label"] });
                }
                rdr.Close();
                dtLinks.AcceptChanges();

                dgvLinks.AutoGenerateColumns = false;
                dgvLinks.Columns.Add(TextColumn("hospid", "Hospital ID", 90));
                dgvLinks.Columns.Add(TextColumn("name", "Discharge Hospital Name", 220));
                dgvLinks.Columns.Add(TextColumn("zip", "ZIP", 55));

                // Editing this column changes only the cms column of dtLinks; the provid column
                // stays at the stored link until CompleteScreen writes.
                DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn();
                // the cell holds the label: Mono's combo cells show and store the item text
                col.DataPropertyName = "cms";
                col.HeaderText = "CMS Hospital";
                col.DataSource = dtCMS;
                col.ValueMember = "label";
                col.DisplayMember = "label";
                col.Width = 320;
                col.FlatStyle = FlatStyle.Flat;
                dgvLinks.Columns.Add(col);

                dgvLinks.DataSource = dtLinks;
                ShowCount();
            }
            catch (SqlException sqlError)
            {
                global.Logger.ShowQuery("Reading hospitals to link", sqlcode);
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

        private static DataGridViewTextBoxColumn TextColumn(string property, string header, int width)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = property;
            col.HeaderText = header;
            col.Width = width;
            col.ReadOnly = true;
            return col;
        }

        /// <summary> CMS provider ID of a label of the CMS Hospital column; "" for (not linked). </summary>
        private string ProvidOf(object label)
        {
            // A linear search over the choices. A label found nowhere, such as DBNull in the cms
            // cell, gives "" and so counts as not linked. Example: "Mercy  [A1, 12345]" gives
            // "A1".
            foreach (DataRow c in dtCMS.Rows)
            {
                if (c["label"].Equals(label))
                    return c["provid"].ToString();
            }
            return "";
        }

        /// <summary>
        /// Counts rows whose chosen label maps to a nonempty provid, so the label follows the edits
        /// in the grid, not the saved links.
        /// </summary>
        private void ShowCount()
        {
            int linked = 0;
            foreach (DataRow r in dtLinks.Rows)
            {
                if (ProvidOf(r["cms"]).Length > 0)
                    linked++;
            }
            lblCount.Text = linked + " of " + dtLinks.Rows.Count + " discharge hospitals are linked to CMS hospitals.";
        }

        private void dgvLinks_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                ShowCount();
        }

        private void dgvLinks_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // commit a choice from the list at once, so the count follows it
            if (dgvLinks.IsCurrentCellDirty)
                dgvLinks.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dgvLinks_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // else Mono shows the list's first item
            ComboBox cb = e.Control as ComboBox;
            if (cb != null)
                cb.SelectedValue = dgvLinks.CurrentCell.Value;
        }

        /// <summary>
        /// Only duplicate links are checked: unlinked rows are skipped, so any number may stay (not
        /// linked). The first duplicate ends the check; for example, H1 and H2 both set to A1 give
        /// a message naming A1, H1 and H2, and the method returns false.
        /// </summary>
        public override bool ValidateUserInput()
        {
            // EndEdit pushes a choice still open in the combo into dtLinks before the rows are
            // read.
            dgvLinks.EndEdit();
            System.Collections.Hashtable seen = new System.Collections.Hashtable();
            foreach (DataRow r in dtLinks.Rows)
            {
                string provid = ProvidOf(r["cms"]);
                if (provid.Length == 0)
                    continue;
                if (seen.ContainsKey(provid))
                {
                    MessageBox.Show("CMS hospital " + provid + " is linked to both " + seen[provid] + " and " + r["hospid"] +
                        ".  Link each CMS hospital to one discharge hospital only.");
                    return false;
                }
                seen.Add(provid, r["hospid"]);
            }
            return true;
        }

        /// <summary>
        /// Writes only the rows whose chosen provid differs from the loaded one, then refiles
        /// web_data over the same connection. base.CompleteScreen is called after the try block, so
        /// it runs whether or not saving succeeded.
        /// </summary>
        public override void CompleteScreen()
        {
            global.Logger.LogHeading("Saving hospital links");
            string sqlcode = "";
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                sqlcode = "UPDATE discharge_hospital SET provid = @provid, user_edited = 'Y' WHERE hospid = @hospid";
                SqlCommand cmd = new SqlCommand(sqlcode, conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                SqlParameter provParam = new SqlParameter("@provid", SqlDbType.VarChar, 12);
                SqlParameter hospParam = new SqlParameter("@hospid", SqlDbType.VarChar, global.MAXHOSPID);
                cmd.Parameters.Add(provParam);
                cmd.Parameters.Add(hospParam);

                int n = 0;
                foreach (DataRow r in dtLinks.Rows)
                {
                    string provid = ProvidOf(r["cms"]);
                    // Example: a row loaded as "" and now set to A1 is written; a row loaded as A1
                    // and still A1 is skipped.
                    if (provid == r["provid"].ToString())
                        continue;
                    // Storing the written value in the row makes a repeated save skip it.
                    r["provid"] = provid;
                    // An empty provid is stored as NULL, the state that GetHospitals reads back as
                    // "".
                    provParam.Value = (provid.Length == 0) ? (object)DBNull.Value : provid;
                    hospParam.Value = r["hospid"];
                    cmd.ExecuteNonQuery();
                    n++;
                }
                dtLinks.AcceptChanges();
                global.Logger.Log("Saved " + n + " changed links.");

                // file the CMS results of linked hospitals under the discharge hospital, and those
                // of unlinked ones under their provider ID again
                sqlcode = "UPDATE web_data SET Strat_ID = DH.hospid FROM web_data JOIN discharge_hospital DH ON DH.provid = web_data.provider_ID";
                cmd = new SqlCommand(sqlcode, conn);
                cmd.CommandTimeout = global.options.QueryLongTimeout;
                cmd.ExecuteNonQuery();

                // Rows whose provider_ID no discharge hospital links to, including those just
                // unlinked, go back to their provider ID; rows with a NULL or empty provider_ID
                // keep their Strat_ID. The reused command keeps the long timeout.
                sqlcode = "UPDATE web_data SET Strat_ID = provider_ID WHERE provider_ID IS NOT NULL AND provider_ID <> '' " +
                    " AND NOT EXISTS (SELECT * FROM discharge_hospital DH WHERE DH.provid = web_data.provider_ID)";
                cmd.CommandText = sqlcode;
                cmd.ExecuteNonQuery();
            }
            catch (SqlException sqlError)
            {
                global.Logger.ShowQuery("Saving hospital links", sqlcode);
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. EditOnEnter opens the combo as soon as a cell is entered, and the three
        /// grid handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.Heading = new System.Windows.Forms.Label();
            this.Instructions = new System.Windows.Forms.Label();
            this.dgvLinks = new System.Windows.Forms.DataGridView();
            this.lblCount = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLinks)).BeginInit();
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
            this.WorkArea.Controls.Add(this.dgvLinks);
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
            this.Heading.Text = "Link Discharge Hospitals to CMS Hospitals";
            // 
            // Instructions
            // 
            this.Instructions.Location = new System.Drawing.Point(20, 45);
            this.Instructions.Name = "Instructions";
            this.Instructions.Size = new System.Drawing.Size(680, 55);
            this.Instructions.TabIndex = 1;
            this.Instructions.Text = "For each discharge hospital that is also in the CMS Hospital Compare data, choose that CMS hospital. " +
                "A linked hospital is shown once on the website, with both kinds of results. " +
                "CMS hospitals left unlinked are edited on the next screen.";
            // 
            // dgvLinks
            // 
            this.dgvLinks.AllowUserToAddRows = false;
            this.dgvLinks.AllowUserToDeleteRows = false;
            this.dgvLinks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLinks.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvLinks.Location = new System.Drawing.Point(20, 105);
            this.dgvLinks.Name = "dgvLinks";
            this.dgvLinks.RowHeadersWidth = 24;
            this.dgvLinks.Size = new System.Drawing.Size(685, 470);
            this.dgvLinks.TabIndex = 2;
            this.dgvLinks.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLinks_CellValueChanged);
            this.dgvLinks.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvLinks_CurrentCellDirtyStateChanged);
            this.dgvLinks.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvLinks_EditingControlShowing);
            // 
            // lblCount
            // 
            this.lblCount.Location = new System.Drawing.Point(20, 585);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(685, 20);
            this.lblCount.TabIndex = 3;
            // 
            // HospitalLinker
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "HospitalLinker";
            this.Text = "Link Hospitals";
            ((System.ComponentModel.ISupportInitialize)(this.dgvLinks)).EndInit();
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
