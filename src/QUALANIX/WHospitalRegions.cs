/*
 * "Edit Regions", the first step of the Define Regions and Hospitals wizard (Wizard mode 11).
 * The user picks the state(s) of the hospitals to report on and how hospitals are grouped into
 * regions: regions of the user's own, loaded from a file into web_regions with WLoadRegions, or
 * Hospital Service Areas / Hospital Referral Regions, which are looked up from each hospital's ZIP
 * code (ZipcodeAtlas) and described by lookup_HSA / lookup_HRR. The choice is kept in the options
 * Region State ('VA','MD'), Region State FIPS ('51','24') and Region Group (1 own regions, 2 HSA,
 * 3 HRR); the later screens list counties, CMS hospitals and regions from them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace QUALANIX
{
    /// <summary>
    /// Wizard screen that restores the saved state and grouping choices in its constructor, checks
    /// them in ValidateUserInput, and saves them in CompleteScreen, where HSA or HRR grouping also
    /// fills region_id and web_regions.
    /// </summary>
    public class WHospitalRegions : GWizardScreen
    {
        // values of Options.RegionGrouping
        public const int CustomRegions = 1;
        public const int HSARegions = 2;
        public const int HRRRegions = 3;

        private Label Heading;
        private Label Instructions;
        private GroupBox gbxStates;
        private Label lblStates;
        private ListBox lstStates;
        private GroupBox gbxGrouping;
        private RadioButton rbCustom;
        private RadioButton rbHSA;
        private RadioButton rbHRR;
        private Button btnLoadRegions;
        private Label lblRegions;
        private DataGridView dgvRegions;
        private System.ComponentModel.IContainer components = null;

        /// <summary> One lookup_state row in the state list. </summary>
        private class StateItem
        {
            public string Fips;
            public string Name;
            public string Abbr;
            /// <summary>
            /// The ListBox shows each item through ToString, so the list displays full state names
            /// while the code later reads Abbr and Fips from the selected items.
            /// </summary>
            public override string ToString() { return Name; }
        }

        public WHospitalRegions()
        {
            InitializeComponent();
            helpPage = Help.Hospital_Table;

            GetStates();

            // If the saved grouping is not 1, 2 or 3, no button is checked, Grouping() returns 0
            // and ValidateUserInput will not let the user pass until one is picked.
            switch (global.options.RegionGrouping)
            {
                case CustomRegions: rbCustom.Checked = true; break;
                case HSARegions: rbHSA.Checked = true; break;
                case HRRRegions: rbHRR.Checked = true; break;
            }
            // Only rbCustom needs the handler, because checking either other button unchecks it
            // and raises the event; the handler is attached after the switch, so the direct call
            // below sets the button's first state.
            rbCustom.CheckedChanged += new EventHandler(GroupingChanged);
            GroupingChanged(null, null);

            // Mono drops column settings made before Load
            Load += delegate { ShowRegions(); };
        }

        /// <summary>
        /// Fills lstStates from lookup_state in name order and selects the states saved before; on
        /// a database error the message is shown and the list keeps whatever rows were read.
        /// </summary>
        private void GetStates()
        {
            SqlConnection conn = null;
            SqlDataReader rdr = null;
            try
            {
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();
                SqlCommand cmd = new SqlCommand("Select fips_state, state_name, abbr From lookup_state Order By state_name", conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    StateItem st = new StateItem();
                    st.Fips = rdr["fips_state"].ToString().Trim();
                    st.Name = rdr["state_name"].ToString().Trim();
                    st.Abbr = rdr["abbr"].ToString().Trim();
                    int i = lstStates.Items.Add(st);

                    // the states saved before; the loaders only set the FIPS codes
                    string savedStates = global.options.RegionState ?? "";
                    string savedFips = global.options.RegionStateFips ?? "";
                    // The quotes make each test a whole-code match: with RegionState "'VA','MD'",
                    // Virginia is chosen by Contains("'VA'"), and a code is never matched as part
                    // of a longer one.
                    bool chosen = (savedStates.Length > 0)
                        ? savedStates.Contains("'" + st.Abbr + "'")
                        : savedFips.Contains("'" + st.Fips + "'");
                    if (chosen)
                        lstStates.SetSelected(i, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.ShowError("Reading the list of states", e);
            }
            finally
            {
                if (rdr != null) rdr.Close();
                if (conn != null && conn.State != ConnectionState.Closed) conn.Close();
            }
        }

        /// <summary> Shows the present web_regions rows. </summary>
        private void ShowRegions()
        {
            // Rebinds the grid to a fresh DataTable, so it runs at Load and again after the load
            // dialog closes; if the query fails, the grid keeps its earlier source.
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();
                SqlDataAdapter da = new SqlDataAdapter("SELECT region_id, region_title, state_abbr, selected FROM web_regions ORDER BY region_id", conn);
                da.SelectCommand.CommandTimeout = global.options.QueryShortTimeout;
                DataTable dt = new DataTable();
                da.Fill(dt);
                dgvRegions.DataSource = dt;
                // The generated columns follow the SELECT order, so indexes 0 to 3 are region_id,
                // region_title, state_abbr and selected.
                dgvRegions.Columns[0].HeaderText = "Region ID";
                dgvRegions.Columns[0].Width = 80;
                dgvRegions.Columns[1].HeaderText = "Region Title";
                dgvRegions.Columns[1].Width = 250;
                dgvRegions.Columns[2].HeaderText = "State";
                dgvRegions.Columns[2].Width = 60;
                dgvRegions.Columns[3].HeaderText = "Shown";
                dgvRegions.Columns[3].Width = 60;
                lblRegions.Text = "Regions now defined: " + dt.Rows.Count;
            }
            catch (Exception e)
            {
                global.Logger.ShowError("Reading the regions table", e);
            }
            finally
            {
                if (conn != null && conn.State != ConnectionState.Closed) conn.Close();
            }
        }

        private int RegionCount()
        {
            // The DataSource is null until ShowRegions has succeeded once, which counts as no
            // regions.
            DataTable dt = dgvRegions.DataSource as DataTable;
            return (dt == null) ? 0 : dt.Rows.Count;
        }

        /// <summary>
        /// Returns the Options.RegionGrouping value of the checked button, or 0 when none is
        /// checked.
        /// </summary>
        private int Grouping()
        {
            if (rbCustom.Checked) return CustomRegions;
            if (rbHSA.Checked) return HSARegions;
            if (rbHRR.Checked) return HRRRegions;
            return 0;
        }

        private void GroupingChanged(object sender, EventArgs e)
        {
            // Regions can only be loaded from a file for own-region grouping; HSA and HRR regions
            // are built in CompleteScreen.
            btnLoadRegions.Enabled = rbCustom.Checked;
        }

        private void btnLoadRegions_Click(object sender, EventArgs e)
        {
            WLoadRegions loadRegions = new WLoadRegions();
            loadRegions.ShowDialog(this);
            ShowRegions();
        }

        public override bool ValidateUserInput()
        {
            if (lstStates.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select at least one state.");
                return false;
            }
            if (Grouping() == 0)
            {
                MessageBox.Show("Please choose how hospitals are grouped into regions.");
                return false;
            }
            // Only own regions must already be in web_regions; HSA and HRR regions are created
            // when the screen completes.
            if (Grouping() == CustomRegions && RegionCount() == 0)
            {
                MessageBox.Show("No regions are defined.  Click \"Load Regions From File\" to load your regions.");
                return false;
            }
            return true;
        }

        public override void CompleteScreen()
        {
            // Selecting Maryland and Virginia gives states "'MD','VA'" and fips "'24','51'"; the
            // separator is chosen from states and used for both, so the two lists stay in step.
            string states = "";
            string fips = "";
            foreach (StateItem st in lstStates.SelectedItems)
            {
                string sep = (states.Length > 0) ? "," : "";
                states += sep + "'" + st.Abbr + "'";
                fips += sep + "'" + st.Fips + "'";
            }

            int grouping = Grouping();
            // Since SelectedItems follows list order, the same states always give the same string;
            // an empty region table also forces a full rebuild.
            bool changed = grouping != global.options.RegionGrouping || states != global.options.RegionState || RegionCount() == 0;

            // The options must be saved before AssignZipRegions, because AddStateParameters reads
            // the new RegionState.
            global.options.RegionState = states;
            global.options.RegionStateFips = fips;
            global.options.RegionGrouping = grouping;
            global.options.SaveRegionOptions();
            global.Logger.Log("Region states " + states + ", grouping " + grouping);

            // With own regions, web_regions stays as the file loader left it.
            if (grouping == HSARegions || grouping == HRRRegions)
                AssignZipRegions(grouping, changed);

            base.CompleteScreen();
        }

        /// <summary>
        /// Gives discharge and CMS hospitals the HSA or HRR of their ZIP code (0 where the ZIP is
        /// unknown) and adds those regions, and all of the chosen states, to web_regions. After a
        /// change of grouping or states every hospital and region is redone; otherwise only
        /// hospitals without a region are looked up, so regions edited by hand stay.
        /// </summary>
        private void AssignZipRegions(int grouping, bool redoAll)
        {
            bool hsa = (grouping == HSARegions);
            // ZipcodeAtlas and the two lookup tables name their columns differently, so each name
            // is picked per grouping.
            string zipNum = hsa ? "HSAnum" : "HRRnum";
            string lookup = hsa ? "lookup_HSA" : "lookup_HRR";
            string num = hsa ? "HSANUM" : "HRRnum";
            string city = hsa ? "HSACITY" : "HRRcity";
            string state = hsa ? "HSASTATE" : "HRRstate";

            string sqlcode = "";
            SqlConnection conn = null;
            try
            {
                global.Logger.LogHeading("Assigning " + (hsa ? "HSA" : "HRR") + " regions from ZIP codes");
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();
                SqlCommand cmd = new SqlCommand("", conn);
                cmd.CommandTimeout = global.options.QueryLongTimeout;

                // The state parameters stay on cmd for every statement below; only the INSERT into
                // web_regions refers to them.
                string stateList = AddStateParameters(cmd);

                if (redoAll)
                {
                    sqlcode = "TRUNCATE TABLE web_regions";
                    cmd.CommandText = sqlcode;
                    cmd.ExecuteNonQuery();
                }

                foreach (string table in new string[] { "discharge_hospital", "Hospitals_CMS" })
                {
                    // Setting 0 first means a hospital whose ZIP has no ZipcodeAtlas row ends with
                    // region 0, which is matched to the UNKNOWN region added at the end.
                    sqlcode = "UPDATE " + table + " SET region_id = 0" + (redoAll ? "" : " WHERE region_id IS NULL");
                    cmd.CommandText = sqlcode;
                    cmd.ExecuteNonQuery();

                    // Without redoAll, only rows at 0 are looked up, including rows that an
                    // earlier run left at 0 because no ZIP was matched.
                    sqlcode = "UPDATE " + table + " SET region_id = ZA." + zipNum +
                        " FROM " + table + " JOIN ZipcodeAtlas ZA ON " + table + ".zip = ZA.Zipcode" +
                        (redoAll ? "" : " WHERE " + table + ".region_id = 0");
                    cmd.CommandText = sqlcode;
                    int n = cmd.ExecuteNonQuery();
                    global.Logger.Log("Assigned regions to " + n + " rows of " + table + ".");
                }

                // Adds a region if it lies in a chosen state, holds any discharge hospital, or
                // holds a CMS hospital of a chosen state; NOT EXISTS keeps region_id unique when
                // the table was not truncated.
                sqlcode = "INSERT INTO web_regions (region_id, region_title, state_abbr, selected) " +
                    " SELECT L." + num + ", L." + city + ", L." + state + ", 'Y' FROM " + lookup + " L " +
                    " WHERE (L." + state + " IN (" + stateList + ") " +
                    "    OR L." + num + " IN (SELECT region_id FROM discharge_hospital) " +
                    "    OR L." + num + " IN (SELECT region_id FROM Hospitals_CMS WHERE ST IN (" + stateList + "))) " +
                    "  AND NOT EXISTS (SELECT * FROM web_regions R WHERE R.region_id = L." + num + ")";
                cmd.CommandText = sqlcode;
                int added = cmd.ExecuteNonQuery();
                global.Logger.Log("Added " + added + " regions.");

                // Hospitals left at region 0 need a web_regions row, added once with an empty
                // state.
                sqlcode = "INSERT INTO web_regions (region_id, region_title, state_abbr, selected) " +
                    " SELECT 0, 'UNKNOWN', '', 'Y' WHERE NOT EXISTS (SELECT * FROM web_regions WHERE region_id = 0)";
                cmd.CommandText = sqlcode;
                cmd.ExecuteNonQuery();
            }
            catch (SqlException sqlError)
            {
                // sqlcode holds the statement that failed. Statements already run are not undone,
                // because no transaction is used.
                global.Logger.ShowQuery("Assigning regions", sqlcode);
                global.Logger.ShowError(sqlError);
            }
            catch (Exception err)
            {
                global.Logger.ShowError(err);
            }
            finally
            {
                if (conn != null && conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Adds the states of options.RegionState ('VA','MD') to cmd as parameters @s0, @s1, ...
        /// and returns the list to put inside IN ( ); NULL, which matches nothing, when no state
        /// is chosen.
        /// </summary>
        internal static string AddStateParameters(SqlCommand cmd)
        {
            // For "'VA','MD'" the loop strips spaces and quotes, adds @s0 = VA and @s1 = MD, and
            // returns "@s0,@s1"; empty entries are skipped without using up a number, so names
            // stay consecutive.
            string list = "";
            int i = 0;
            foreach (string s in (global.options.RegionState ?? "").Split(','))
            {
                string abbr = s.Trim().Trim('\'').Trim();
                if (abbr.Length == 0)
                    continue;
                SqlParameter p = new SqlParameter("@s" + i, SqlDbType.VarChar, 2);
                p.Value = abbr;
                cmd.Parameters.Add(p);
                list += ((i > 0) ? "," : "") + "@s" + i;
                i++;
            }
            // IN (NULL) is never true, so with no states the state tests select no rows.
            return (i == 0) ? "NULL" : list;
        }

        protected override void Dispose(bool disposing)
        {
            // components holds only designer-created components; the controls are disposed through
            // the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls inside WorkArea; lstStates allows multi-select with Ctrl and Shift,
        /// the grid is read-only, and only the load button's Click is wired here, while the
        /// grouping event is wired in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Heading = new System.Windows.Forms.Label();
            this.Instructions = new System.Windows.Forms.Label();
            this.gbxStates = new System.Windows.Forms.GroupBox();
            this.lblStates = new System.Windows.Forms.Label();
            this.lstStates = new System.Windows.Forms.ListBox();
            this.gbxGrouping = new System.Windows.Forms.GroupBox();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.rbHSA = new System.Windows.Forms.RadioButton();
            this.rbHRR = new System.Windows.Forms.RadioButton();
            this.btnLoadRegions = new System.Windows.Forms.Button();
            this.lblRegions = new System.Windows.Forms.Label();
            this.dgvRegions = new System.Windows.Forms.DataGridView();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegions)).BeginInit();
            this.gbxStates.SuspendLayout();
            this.gbxGrouping.SuspendLayout();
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
            this.WorkArea.Controls.Add(this.gbxStates);
            this.WorkArea.Controls.Add(this.gbxGrouping);
            this.WorkArea.Controls.Add(this.lblRegions);
            this.WorkArea.Controls.Add(this.dgvRegions);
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
            this.Heading.Text = "Edit Regions";
            // 
            // Instructions
            // 
            this.Instructions.Location = new System.Drawing.Point(20, 45);
            this.Instructions.Name = "Instructions";
            this.Instructions.Size = new System.Drawing.Size(680, 40);
            this.Instructions.TabIndex = 1;
            this.Instructions.Text = "Select the state or states of the hospitals to report on, and choose how hospitals are grouped into regions.";
            // 
            // gbxStates
            // 
            this.gbxStates.Controls.Add(this.lblStates);
            this.gbxStates.Controls.Add(this.lstStates);
            this.gbxStates.Location = new System.Drawing.Point(20, 90);
            this.gbxStates.Name = "gbxStates";
            this.gbxStates.Size = new System.Drawing.Size(220, 510);
            this.gbxStates.TabIndex = 2;
            this.gbxStates.TabStop = false;
            this.gbxStates.Text = "State(s)";
            // 
            // lblStates
            // 
            this.lblStates.Location = new System.Drawing.Point(10, 22);
            this.lblStates.Name = "lblStates";
            this.lblStates.Size = new System.Drawing.Size(200, 36);
            this.lblStates.TabIndex = 0;
            this.lblStates.Text = "Hold the Ctrl key to select more than one state.";
            // 
            // lstStates
            // 
            this.lstStates.IntegralHeight = false;
            this.lstStates.Location = new System.Drawing.Point(10, 62);
            this.lstStates.Name = "lstStates";
            this.lstStates.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstStates.Size = new System.Drawing.Size(200, 435);
            this.lstStates.TabIndex = 1;
            // 
            // gbxGrouping
            // 
            this.gbxGrouping.Controls.Add(this.rbCustom);
            this.gbxGrouping.Controls.Add(this.btnLoadRegions);
            this.gbxGrouping.Controls.Add(this.rbHSA);
            this.gbxGrouping.Controls.Add(this.rbHRR);
            this.gbxGrouping.Location = new System.Drawing.Point(260, 90);
            this.gbxGrouping.Name = "gbxGrouping";
            this.gbxGrouping.Size = new System.Drawing.Size(440, 170);
            this.gbxGrouping.TabIndex = 3;
            this.gbxGrouping.TabStop = false;
            this.gbxGrouping.Text = "Region Grouping";
            // 
            // rbCustom
            // 
            this.rbCustom.Location = new System.Drawing.Point(15, 25);
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.Size = new System.Drawing.Size(410, 22);
            this.rbCustom.TabIndex = 0;
            this.rbCustom.Text = "My own regions, loaded from a regions file";
            // 
            // btnLoadRegions
            // 
            this.btnLoadRegions.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnLoadRegions.Location = new System.Drawing.Point(35, 52);
            this.btnLoadRegions.Name = "btnLoadRegions";
            this.btnLoadRegions.Size = new System.Drawing.Size(190, 26);
            this.btnLoadRegions.TabIndex = 1;
            this.btnLoadRegions.Text = "Load Regions From File";
            this.btnLoadRegions.UseVisualStyleBackColor = false;
            this.btnLoadRegions.Click += new System.EventHandler(this.btnLoadRegions_Click);
            // 
            // rbHSA
            // 
            this.rbHSA.Location = new System.Drawing.Point(15, 92);
            this.rbHSA.Name = "rbHSA";
            this.rbHSA.Size = new System.Drawing.Size(410, 22);
            this.rbHSA.TabIndex = 2;
            this.rbHSA.Text = "Hospital Service Areas (HSA), found from hospital ZIP codes";
            // 
            // rbHRR
            // 
            this.rbHRR.Location = new System.Drawing.Point(15, 127);
            this.rbHRR.Name = "rbHRR";
            this.rbHRR.Size = new System.Drawing.Size(410, 22);
            this.rbHRR.TabIndex = 3;
            this.rbHRR.Text = "Hospital Referral Regions (HRR), found from hospital ZIP codes";
            // 
            // lblRegions
            // 
            this.lblRegions.Location = new System.Drawing.Point(260, 275);
            this.lblRegions.Name = "lblRegions";
            this.lblRegions.Size = new System.Drawing.Size(440, 20);
            this.lblRegions.TabIndex = 4;
            this.lblRegions.Text = "Regions now defined:";
            // 
            // dgvRegions
            // 
            this.dgvRegions.AllowUserToAddRows = false;
            this.dgvRegions.AllowUserToDeleteRows = false;
            this.dgvRegions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRegions.Location = new System.Drawing.Point(260, 298);
            this.dgvRegions.Name = "dgvRegions";
            this.dgvRegions.ReadOnly = true;
            this.dgvRegions.RowHeadersWidth = 24;
            this.dgvRegions.Size = new System.Drawing.Size(440, 302);
            this.dgvRegions.TabIndex = 5;
            // 
            // WHospitalRegions
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "WHospitalRegions";
            this.Text = "Edit Regions";
            this.gbxStates.ResumeLayout(false);
            this.gbxGrouping.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegions)).EndInit();
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
