/*
 * Lets the user rename CMS hospitals and assign each one a region, for hospitals in the configured
 * states that have no linked discharge hospital. The constructor loads the region list into dtReg
 * and into the comma-delimited ValidRegions string. It fills ImportDT through ImportDA, resets
 * unknown region ids to 0, fills the added region_name column and leaves grid binding to the Load
 * event. The grid edits region_name through a combo column, and ImportDT_ColumnChanged copies the
 * chosen name back into region_id. CompleteScreen writes changed rows through ImportDA, and
 * btnLoadFromFile_Click reloads the table after an import dialog.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace QUALANIX
{
    public partial class CMSHospitalEditor : QIScreen
    {
        private SqlCommand cmd;
        /// <summary>
        /// Its SelectCommand is cmd, whose text is switched between FetchQuery for loading and
        /// UpdateQuery for saving, so both uses share one command object.
        /// </summary>
        private SqlDataAdapter ImportDA;
        private Label WindowTitleLabel;
        private Label lblYrQtrInstruct;
        private DataGridView dgvHosp;
        private DataGridView dgvCMShopsital;
        private Label label1;
        private Button btnLoadFile;
        private Label label3;
        private Label label2;
        private Button btnLoadFromFile;
        private Label lblUserMsg;

        /// <summary>
        /// Returns CMS hospitals whose ST is in the list taken from global.options.RegionState and
        /// that have no discharge_hospital row with the same provid; the LEFT JOIN leaves hospid
        /// null for exactly those.
        /// </summary>
        private string FetchQuery = "SELECT CMS.[provid],CMS.[name],CMS.[zip],CMS.[region_id] " +
                                     "FROM [Hospitals_CMS] CMS LEFT JOIN discharge_hospital DH " +
                                     "on DH.[provid] = CMS.[provid] WHERE ST IN(" + global.options.RegionState + ") and hospid is null;";
        /// <summary>
        /// Single-table query put on cmd after each fill, so that SqlCommandBuilder can derive the
        /// save commands for Hospitals_CMS from it.
        /// </summary>
        private string UpdateQuery = "SELECT [provid],[name],[zip],[region_id] FROM [Hospitals_CMS]";

        private SqlConnection conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
        private System.Data.DataTable ImportDT = new System.Data.DataTable();

        /// <summary>
        /// Region ids wrapped in commas, for example ",3,12,", so a lookup of ",12," matches a
        /// whole id and a lookup of ",1," does not match 12.
        /// </summary>
        private string ValidRegions = ",";
        private System.Data.DataTable dtReg = new System.Data.DataTable();

        public CMSHospitalEditor()
        {
            InitializeComponent();
            helpPage = Help.Input_File_Format;
            SqlDataReader rdr = null;
            try
            {
                conn.Open();

                SqlCommand cmdRegion = new SqlCommand("SELECT region_id as RID, region_title + ', ' + state_abbr " +
                                                      "As [RNAME] FROM web_regions", conn);
                rdr = cmdRegion.ExecuteReader();
                dtReg.Load(rdr);
                // Starting with a comma gives every id, the first included, a comma on both sides.
                StringBuilder sbValid = new StringBuilder(",");
                foreach(System.Data.DataRow r in dtReg.Rows)
                {
                    int iRid = (int) r["RID"];
                    sbValid.Append( iRid.ToString() + ",");
                }
                ValidRegions = sbValid.ToString();

                cmd = new SqlCommand(FetchQuery, conn);
                ImportDA = new SqlDataAdapter(cmd);
                ImportDA.Fill(ImportDT);
                // the grid edits the region by name: Mono's combo cells show and store the item text
                ImportDT.Columns.Add("region_name", typeof(string));
                // Attached before the reset loop and SetRegionNames; it ignores changes to
                // region_id, so only the region_name writes reach it.
                ImportDT.ColumnChanged += new System.Data.DataColumnChangeEventHandler(ImportDT_ColumnChanged);

                foreach (System.Data.DataRow r in ImportDT.Rows)
                {
                    int iRegion = (int) r["region_id"];
                    if (ValidRegions.Contains("," + iRegion.ToString() + ","))
                    {
                        // do nothing
                    }
                    else
                    {
                        // An id missing from web_regions becomes 0; setting it after Fill marks
                        // the row modified, so CompleteScreen writes the 0 back to the table.
                        r["region_id"] = 0;
                    }
                }
                SetRegionNames();

                // Mono drops column settings made before Load
                Load += delegate {
                // Binding creates columns in table order: provid, name, zip, region_id and
                // region_name at indexes 0 to 4.
                dgvCMShopsital.DataSource = ImportDT;
                dgvCMShopsital.Columns[0].ReadOnly = true;
                dgvCMShopsital.Columns[0].Width = 95;
                dgvCMShopsital.Columns[0].HeaderText = "CMSProvider ID";
                dgvCMShopsital.Columns[1].ReadOnly = false;
                dgvCMShopsital.Columns[1].Width = 400;
                dgvCMShopsital.Columns[1].HeaderText = "Hospital Name";
                dgvCMShopsital.Columns[1].Selected = true;
                dgvCMShopsital.Columns[2].ReadOnly = true;
                dgvCMShopsital.Columns[2].Width = 65;
                dgvCMShopsital.Columns[2].HeaderText = "ZIP Code";
                dgvCMShopsital.Columns[3].ReadOnly = false;
                dgvCMShopsital.Columns[3].Width = 85;
                dgvCMShopsital.Columns[3].HeaderText = "Region";

                try
                {
                    // The combo stores the region name, not the id; ImportDT_ColumnChanged turns
                    // the chosen name into region_id.
                    DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn();
                    col.DataSource = dtReg;
                    col.ValueMember = "RNAME";
                    col.DisplayMember = "RNAME";
                    col.DataPropertyName = "region_name";
                    dgvCMShopsital.Columns.Add(col);
                    // The added combo column lands at index 5, after the five bound columns.
                    dgvCMShopsital.Columns[5].HeaderText = "Region";
                    dgvCMShopsital.Columns[5].Width = 155;
                    // Index 4 is removed before index 3 so that index 3 still points at region_id;
                    // in the reverse order the second removal would hit the new combo column.
                    dgvCMShopsital.Columns.Remove(dgvCMShopsital.Columns[4].Name);
                    dgvCMShopsital.Columns.Remove(dgvCMShopsital.Columns[3].Name);
                }
                catch
                {
                    // A failure while building the combo column is only reported here; the grid
                    // keeps whatever columns exist at that point.
                    lblUserMsg.Text = "Missing Regions";
                }


                dgvCMShopsital.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
                dgvCMShopsital.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvCMShopsital_EditingControlShowing);
                };
                // Switches the adapter's select text to the single-table query for the later save.
                cmd.CommandText = UpdateQuery;
                cmd.Connection.Close();
            }
            catch (SqlException ex)
            {
                global.Logger.ShowError(ex);
            }
            finally
            {
                try
                {
                    if (rdr != null) { rdr.Close(); }
                    if (conn.State == System.Data.ConnectionState.Open) { conn.Close(); }
                }
                catch { }
            }
        }

        /// <summary>
        /// For each row, finds dtReg rows whose RID equals region_id and copies RNAME into
        /// region_name; a region_id with no matching RID, such as 0, leaves region_name as DBNull.
        /// Each write fires ImportDT_ColumnChanged, which sets region_id to the value it already
        /// had.
        /// </summary>
        private void SetRegionNames()
        {
            foreach (System.Data.DataRow r in ImportDT.Rows)
            {
                foreach (System.Data.DataRow g in dtReg.Select("RID = " + (int)r["region_id"]))
                    r["region_name"] = g["RNAME"];
            }
        }

        /// <summary>
        /// Runs for every column change but acts only on region_name: it scans dtReg for rows whose
        /// RNAME equals the proposed name and writes that RID into region_id. A name with no match
        /// leaves region_id unchanged; if two regions share a name, the last match wins.
        /// </summary>
        private void ImportDT_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
        {
            if (e.Column.ColumnName != "region_name")
                return;
            foreach (System.Data.DataRow g in dtReg.Rows)
            {
                if (g["RNAME"].Equals(e.ProposedValue))
                    e.Row["region_id"] = g["RID"];
            }
        }

        private void dgvCMShopsital_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Mono opens the region list on its first entry: open it on the cell's own region
            ComboBox cb = e.Control as ComboBox;
            // Only the region combo column yields a ComboBox; text cells give a TextBox and are
            // skipped. The value set is the RNAME string, matching the combo's ValueMember.
            if (cb != null)
                cb.SelectedValue = dgvCMShopsital.CurrentCell.Value;
        }

        private void dgvHosp_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            dgvHosp.BeginEdit(true);
        }

        public override bool ValidateUserInput()
        {
            return true;
        }

        public override void CompleteScreen()
        {
            try
            {
                // Commits the edit pending on the current row through the form's binding context
                // so it shows up in GetChanges.
                BindingContext[ImportDT].EndCurrentEdit();
                // Constructing the builder attaches it to ImportDA, which then derives insert,
                // update and delete commands from the adapter's select text, here UpdateQuery.
                SqlCommandBuilder cb = new SqlCommandBuilder(ImportDA);
                System.Data.DataTable dtTemp = ImportDT.GetChanges();
                // GetChanges returns null when no row was added, changed or deleted, so there is
                // nothing to send.
                if (dtTemp != null)
                {
                    ImportDA.Update(dtTemp);
                }
            }
            catch (SqlException ex)
            {
                global.Logger.ShowError(ex);
            }
            // Reached after success or after a SqlException, which is shown but not rethrown.
            base.CompleteScreen();
        }

        private void btnLoadFromFile_Click(object sender, EventArgs e)
        {
            try
            {
                // The import dialog receives the same comma-delimited ValidRegions list; it runs
                // modally and the table is reloaded only after it closes.
                LoadHospitalInfo loadInfo = new LoadHospitalInfo(ValidRegions);
                loadInfo.ShowDialog(this);
                loadInfo.Dispose();
                // cmd is the adapter's select command, so the fetch text must be restored before
                // Fill and the update text put back afterwards.
                cmd.CommandText = FetchQuery;
                // Clear drops every current row, including edits not yet saved, before the table
                // is refilled.
                ImportDT.Clear();
                ImportDA.Fill(ImportDT);
                // Same region check as the constructor: unknown ids become 0 and the row is marked
                // modified.
                foreach (System.Data.DataRow r in ImportDT.Rows)
                {
                    int iRegion = (int) r["region_id"];
                    if (!ValidRegions.Contains("," + iRegion.ToString() + ","))
                    {
                        r["region_id"] = 0;
                    }
                }
                SetRegionNames();
                dgvCMShopsital.Refresh();
                cmd.CommandText = UpdateQuery;
            }
            catch (System.Exception ex)
            {
                global.Logger.ShowError(ex);
            }
        
        }
    }
}
