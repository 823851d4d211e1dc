/*
 * Builds a wizard screen that lists hospitals with discharges, grouped by state, as checkboxes,
 * and writes the user's choices back to lookup_hospital. The constructor calls GetHospitals, which
 * reads the hospitals and fills HospitalListPanel. GetHospitals also records each checkbox in
 * three hashtables. The check handlers share the updatingTriggers flag so that a state checkbox
 * and its hospital checkboxes can update each other without re-entering. CompleteScreen first
 * marks every hospital with discharges as selected and then marks each unchecked one as not
 * selected, unless selectAll was set.
 */
using System;
using System.Data.SqlClient;
using System.Data;

using System.Collections;

using System.Drawing;
using System.Windows.Forms;


using Microsoft.ApplicationBlocks.Data;

namespace QUALANIX
{    
    public class WSelectHospitals : GWizardScreen
    {
        /// <summary>
        /// Placeholder hospital id stored in cbToHospid when the hospid column is NULL;
        /// CompleteScreen turns it back into DBNull before updating.
        /// </summary>
        const string nullval = "null";

        // Contains refernce to hospital State checkbox, and all of it's hospital checkboxes
        System.Collections.Hashtable cbToStateArray;
        /// <summary>
        /// Maps each hospital checkbox to its hospid string, or nullval. Its keys are the set of
        /// checkboxes that CompleteScreen and the Select All and Clear All buttons iterate.
        /// </summary>
        System.Collections.Hashtable cbToHospid;
        /// <summary>
        /// Maps each hospital checkbox to the state checkbox of its group, so hospitalChecked can
        /// find and update that state checkbox.
        /// </summary>
        System.Collections.Hashtable hospCbToStateCb;
        private Label LabelSelectHospitals;
        private Panel HospitalListPanel;
        private System.ComponentModel.IContainer components;
        private Button ClearAllBtn;
        private Button SelectAllBtn;
        private Label InstructionsLabel;

        /// <summary>
        /// True when selection was skipped because there are too many hospitals; CompleteScreen
        /// then performs only the select-everything update.
        /// </summary>
        bool selectAll;

        public WSelectHospitals()
        {            
            InitializeComponent();
            this.cbToStateArray = new System.Collections.Hashtable();
            this.cbToHospid = new System.Collections.Hashtable();
            this.hospCbToStateCb = new System.Collections.Hashtable();

            this.helpPage = Help.Select_Hospitals_Provider_Reports_Only_;
            
            // Must follow the hashtable creation, because GetHospitals fills those tables.
            GetHospitals();
        }
        
        /// <summary>
        /// Runs a count query first and only builds checkboxes when the count is at most
        /// MaxHosptitalsCheck; otherwise it shows an explanatory label instead. Any exception is
        /// reported through the logger, and the finally block closes the connection.
        /// </summary>
        private void GetHospitals()
        {
            SqlConnection dbConnection = null;
            SqlDataReader rsHospital = null;
            // Reset here so only the too-many-hospitals branch leaves it true.
            this.selectAll = false;
            try
            {
                // Open database connection
                dbConnection = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
                dbConnection.Open();

                int hospitalCount = 0;
                int leftCheckBoxMargin = 20;
                int stateIndent = 60;

                // Running top edge for the next control in the panel. For example, the first state
                // checkbox goes at 15 and its hospitals at 30 and 45. The next state adds a 15
                // gap, so it goes at 75 and its first hospital at 90.
                int curYLocation = 0;
                System.Drawing.Size checkBoxSize = new System.Drawing.Size(300, 15);
                System.Drawing.Size stateCheckBoxSize = new System.Drawing.Size(300, 15);
                int questionVerticalSpace = 15;


                // Get the number of hospitals that we have
                SqlCommand rsHospitalQueryCountCmd = new SqlCommand(
                    "SELECT count(*) as NumHospitals FROM lookup_hospital hosp " +
                    " LEFT OUTER JOIN lookup_county lc ON lc.fips_stco = hosp.hospstco " +
                    " WHERE num_discharges > 0 "
                    , dbConnection);
                rsHospitalQueryCountCmd.CommandTimeout = @global.options.QueryShortTimeout;
                rsHospital = rsHospitalQueryCountCmd.ExecuteReader();
                if (rsHospital.Read())
                {
                    // If the query returns no row, hospitalCount stays 0, which passes the maximum
                    // check and then falls into the one-or-fewer branch.
                    hospitalCount = (int)rsHospital["numHospitals"];
                }
                rsHospital.Close();

                if (hospitalCount <= @global.options.MaxHosptitalsCheck)
                {
                    SqlCommand rsHospitalQueryCmd = new SqlCommand(
                        "SELECT hosp.hospid, hosp.hospstco, lc.county_desc, " +
                        " lc.state_long_desc, hosp.num_discharges, hosp.is_selected, hosp.name FROM lookup_hospital hosp " +
                        " LEFT OUTER JOIN lookup_county lc ON lc.fips_stco = hosp.hospstco " +
                        " WHERE num_discharges > 0 " +
                        " ORDER BY state_long_desc, county_desc "
                        , dbConnection);
                    rsHospitalQueryCmd.CommandTimeout = @global.options.QueryShortTimeout;
                    rsHospital = rsHospitalQueryCmd.ExecuteReader();

                    string curState = null;
                    ArrayList curStateList = null;
                    CheckBox cbState = null;
                    // The ToolTip is created inside components so that Dispose releases it with
                    // the rest of the container.
                    if (this.components == null)
                    {
                        this.components = new System.ComponentModel.Container();
                    }
                    ToolTip tt = new ToolTip(this.components);
                    while (rsHospital.Read())
                    {
                        // Gather some information about the hospital
                        string hospid = rsHospital["hospid"] != DBNull.Value ? (string)rsHospital["hospid"] : nullval;
                        if (rsHospital["hospstco"] != DBNull.Value)
                        {
                            int hospstco = Convert.ToInt32(rsHospital["hospstco"]);
                        }

                        string hospCounty = rsHospital["county_desc"] != DBNull.Value ? (string)rsHospital["county_desc"] : "Unknown County";
                        // Grouping relies on the ORDER BY state_long_desc above: rows of one state
                        // arrive together, so a change in this text starts a new group. Rows with
                        // a NULL state become "Unknown State Hospitals".
                        string hospState = (rsHospital["state_long_desc"] != DBNull.Value ? (string)rsHospital["state_long_desc"] : "Unknown State") + " Hospitals";
                        string hospName = rsHospital["name"] != DBNull.Value ? (string)rsHospital["name"] : null;
                        int numDischarges = (int)rsHospital["num_discharges"];

                        // If we're on a different state
                        if (hospState != curState)
                        {
                            curYLocation += questionVerticalSpace;
                            // Create a select all checkbox
                            cbState = new CheckBox();
                            cbState.Text = "Select All " + hospState;
                            cbState.Size = stateCheckBoxSize;
                            cbState.Location = new Point(leftCheckBoxMargin, curYLocation);
                            curYLocation += stateCheckBoxSize.Height;
                            cbState.Parent = this.HospitalListPanel;
                            cbState.Font = new Font(cbState.Font, FontStyle.Bold);

                            curState = hospState;
                            // Set before the CheckedChanged handler is attached, so this initial
                            // check raises no stateChecked call.
                            cbState.Checked = true;

                            // When its checked, select all the hospitals
                            cbState.CheckedChanged += new EventHandler(this.stateChecked);

                            // Create a new list of checkboxes for hospitals for this state
                            curStateList = new ArrayList();
                            // Keyed by the checkbox object itself, so two groups with the same
                            // text would still get separate entries.
                            cbToStateArray.Add(cbState, curStateList);
                        }
                        CheckBox cbHospital = new CheckBox();
                        if (hospName == null)
                        {
                            // Without a name, the label falls back to the id, which reads "null"
                            // when hospid was NULL.
                            cbHospital.Text = "Hospital #" + hospid + "   (" + numDischarges + " discharges)";
                        }
                        else
                        {
                            cbHospital.Text = hospName + " - " + hospid + "   (" + numDischarges  + " discharges)";
                        }
                        cbHospital.Size = checkBoxSize;
                        cbHospital.Location = new Point(stateIndent, curYLocation);
                        // Checked before the handler is attached below, for the same reason as the
                        // state checkbox.
                        cbHospital.Checked = true;
                        curYLocation += cbHospital.Height;
                        cbHospital.Parent = HospitalListPanel;

                        tt.SetToolTip(cbHospital, hospCounty + " County, Hospital " + hospid);
                        cbHospital.CheckedChanged += new EventHandler(this.hospitalChecked);

                        // Maintain a reference to the cb for the hospital id, and to the cb and all cbs for all states
                        cbToHospid.Add(cbHospital, hospid);
                        curStateList.Add(cbHospital);
                        // The same checkbox is entered in all three tables; the handlers and
                        // CompleteScreen assume every hospital checkbox has an entry in each.
                        hospCbToStateCb.Add(cbHospital, cbState);
                    }
                    @global.Logger.Log("There are " + hospCbToStateCb.Count + " hospitals");
                    @global.Logger.Log("Max Hospitals are " + @global.options.MaxHosptitalsCheck.ToString());
                    // Disable the selection screen if there is only one hospital
                    if (hospitalCount <= 1)
                    {
                        @global.Logger.iAmAt("Disabling selection since there is only one hospital.");

                        Label label = new Label();
                        label.Text = "All of your discharges have the same hospital ID, so they are automatically selected. " +
                            "\n\nClick Next to continue.";
                        curYLocation += 20;
                        label.Parent = this.HospitalListPanel;
                        label.Visible = true;
                        label.Size = new System.Drawing.Size(300, 70);
                        label.Location = new Point(stateIndent, curYLocation);
                        label.Font = new Font(this.Font.FontFamily, 9, FontStyle.Regular);
                        label.ForeColor = Color.Blue;

                        // Every box is already checked, so these assignments raise no
                        // CheckedChanged. Disabling them keeps the user from unchecking the only
                        // hospital.
                        foreach (CheckBox checkbox in hospCbToStateCb.Keys)
                        {
                            checkbox.Checked = true;
                            checkbox.Enabled = false;
                            CheckBox cbState2 = (CheckBox)hospCbToStateCb[checkbox];
                            cbState2.Checked = true;
                            cbState2.Enabled = false;
                        }
                        this.SelectAllBtn.Enabled = false;
                        this.ClearAllBtn.Enabled = false;
                    }
                }
                // Disable the selection screem if they are above the maximum number
                else
                {
                    @global.Logger.iAmAt("Disabling selection screen since there are too many hospitals.");

                    Label label = new Label();
                    label.Text = "You have too many hospitals included to make selections, all hospitals are automatically selected. " +
                        "\n\n You can change the maximum number of hospitals to select from in the Program Options. " +
                        "\n\nClick Next to continue.";
                    curYLocation += 20;
                    label.Parent = this.HospitalListPanel;
                    label.Visible = true;
                    label.Size = new System.Drawing.Size(300, 70);
                    label.Location = new Point(stateIndent, curYLocation);
                    label.Font = new Font(this.Font.FontFamily, 9, FontStyle.Regular);
                    label.ForeColor = Color.Blue;

                    this.SelectAllBtn.Enabled = false;
                    this.ClearAllBtn.Enabled = false;
                    // So it will not be written to the DB later.
                    this.selectAll = true;

                }
            }
            catch (Exception ex)
            {
                @global.Logger.ShowError(ex);
            }
            finally
            {
                if (dbConnection != null)
                {
                    if (dbConnection.State != System.Data.ConnectionState.Closed)
                    {
                        dbConnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Re-entrancy guard shared by both check handlers and both buttons. Suppose a state box is
        /// checked while its three hospitals are unchecked. Without the guard, checking the first
        /// hospital would run hospitalChecked, find two still unchecked, and clear the state box.
        /// That would call stateChecked again and uncheck everything.
        /// </summary>
        bool updatingTriggers = false;
        /// <summary>
        /// Copies the state checkbox's new value to every hospital checkbox in its group. The
        /// hospitalChecked calls this raises return at once because the flag is set.
        /// </summary>
        private void stateChecked(object sender, System.EventArgs e)
        {
            // We're already updating
            if (updatingTriggers)
            {
                return;
            }
            updatingTriggers = true;
            
            // Set everything to the same as the State
            CheckBox cbState = (CheckBox)sender;
            if (!cbToStateArray.Contains(sender))
            {
                @global.Logger.ShowError("Could not find hospital " + sender.ToString() + " in list");
                // The flag must be cleared on this early exit too, or every later click would be
                // ignored.
                updatingTriggers = false;
                return;
            }

            ArrayList hospitalList = (ArrayList)cbToStateArray[sender];
            foreach (CheckBox cbHosp in hospitalList)
            {
                cbHosp.Checked = cbState.Checked;
            }
            this.updatingTriggers = false;
        }

        /// <summary>
        /// Recomputes the group's state checkbox from its hospitals: checked only when all are
        /// checked. For example, three hospitals with one unchecked gives false. Setting
        /// cbState.Checked raises stateChecked, which returns at once because the flag is set.
        /// </summary>
        private void hospitalChecked(object sender, EventArgs e)
        {
            // We're already updating
            if (updatingTriggers)
            {
                return;
            }
            updatingTriggers = true;

            CheckBox cbState = (CheckBox)hospCbToStateCb[sender];
            ArrayList hospitalList = (ArrayList)cbToStateArray[cbState];

            bool allChecked = true;
            foreach (CheckBox cbHosp in hospitalList)
            {
                if (!cbHosp.Checked)
                {
                    allChecked = false;
                }
            }
            cbState.Checked = allChecked;
            this.updatingTriggers = false;
        }

        /// <summary>
        /// Needs both updates in this order. Resetting every hospital with discharges to 'Y' first
        /// means that only the boxes unchecked now end up 'N'.
        /// </summary>
        public override void CompleteScreen()
        {
            SqlConnection dbConnection = null;
            SqlCommand cmd = null;
            string sql = null;
            try
            {
                dbConnection = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
                dbConnection.Open();

                // Make sure ALL temporary hospitals are selected
                sql = "UPDATE lookup_hospital SET is_selected = 'Y' " +
                    "WHERE is_selected <> 'Y' " +
                    "AND num_discharges > 0";
                cmd = new SqlCommand(sql, dbConnection);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;
                cmd.ExecuteNonQuery();

                
                if (!selectAll)
                {
                    // These rows deal with hospitals from the look up table
                    sql = "UPDATE lookup_hospital SET is_selected='N' " +
                        "WHERE ISNULL(hospid, '-nullval-') = ISNULL(@hospid, '-nullval-')";
                    cmd = new SqlCommand(sql, dbConnection);
                    cmd.CommandTimeout = @global.options.QueryShortTimeout;
                    // One command and parameter are reused for every unchecked hospital; only the
                    // value changes between executions.
                    SqlParameter hospidParam = new SqlParameter("@hospid", SqlDbType.VarChar, @global.MAXHOSPID);
                    cmd.Parameters.Add(hospidParam);

                    // Iterate through all the check boxes
                    foreach (CheckBox cbHosp in cbToHospid.Keys)
                    {
                        // If the hospital is not checked, set the hospital to not selected
                        if (!cbHosp.Checked)
                        {
                            hospidParam.Value = (string)cbToHospid[cbHosp];
                            // Maps the nullval placeholder back to a database NULL so the ISNULL
                            // comparison above matches NULL hospid rows.
                            if (hospidParam.Value.Equals(nullval))
                            {
                                hospidParam.Value = DBNull.Value;
                            }
                            cmd.ExecuteNonQuery();
                        }
                    }


                } // If we're doing all, it's safe to just go with what's before

            }
            catch (Exception ex)
            {
                // sql holds whichever statement was last assigned, so the query shown is the one
                // being run or built when the error occurred.
                @global.Logger.ShowError(ex.Message);
                @global.Logger.ShowQuery("Update selected hospitals", sql);
            }
            finally
            {
                if (dbConnection != null)
                {
                    if (dbConnection.State != System.Data.ConnectionState.Closed)
                    {
                        dbConnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the flag so the per-box handlers skip their work; it then checks every hospital and
        /// then every state box directly.
        /// </summary>
        private void SelectAllBtn_Click(object sender, EventArgs e)
        {
            this.updatingTriggers = true;
            foreach (CheckBox cb in cbToHospid.Keys) {
                cb.Checked = true;
            }
            foreach (CheckBox cb in cbToStateArray.Keys)
            {
                cb.Checked = true;
            }
            this.updatingTriggers = false;
        }

        /// <summary>
        /// Same as SelectAllBtn_Click but clears every box; the flag keeps hospitalChecked from
        /// changing state boxes during the loop.
        /// </summary>
        private void ClearAllBtn_Click(object sender, EventArgs e)
        {
            this.updatingTriggers = true;
            foreach (CheckBox cb in cbToHospid.Keys)
            {
                cb.Checked = false;
            }
            foreach (CheckBox cb in cbToStateArray.Keys)
            {
                cb.Checked = false;
            }
            this.updatingTriggers = false;
        }

        /// <summary>
        /// Disposing components also releases the ToolTip created in GetHospitals.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions the fixed controls inside WorkArea and wires the two button
        /// handlers; the hospital checkboxes are added later by GetHospitals.
        /// </summary>
        private void InitializeComponent()
        {
            this.LabelSelectHospitals = new System.Windows.Forms.Label();
            this.HospitalListPanel = new System.Windows.Forms.Panel();
            this.SelectAllBtn = new System.Windows.Forms.Button();
            this.ClearAllBtn = new System.Windows.Forms.Button();
            this.InstructionsLabel = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 484);
            // 
            // WorkArea
            // 
            this.WorkArea.Controls.Add(this.InstructionsLabel);
            this.WorkArea.Controls.Add(this.ClearAllBtn);
            this.WorkArea.Controls.Add(this.SelectAllBtn);
            this.WorkArea.Controls.Add(this.HospitalListPanel);
            this.WorkArea.Controls.Add(this.LabelSelectHospitals);
            this.WorkArea.Size = new System.Drawing.Size(420, 484);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 532);
            this.Buttons.Size = new System.Drawing.Size(564, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(564, 46);
            // 
            // LabelSelectHospitals
            // 
            this.LabelSelectHospitals.AutoSize = true;
            this.LabelSelectHospitals.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelSelectHospitals.Location = new System.Drawing.Point(133, 18);
            this.LabelSelectHospitals.Name = "LabelSelectHospitals";
            this.LabelSelectHospitals.Size = new System.Drawing.Size(140, 20);
            this.LabelSelectHospitals.TabIndex = 0;
            this.LabelSelectHospitals.Text = "Select Hospitals";
            // 
            // HospitalListPanel
            // 
            this.HospitalListPanel.AutoScroll = true;
            this.HospitalListPanel.Location = new System.Drawing.Point(5, 73);
            this.HospitalListPanel.Name = "HospitalListPanel";
            this.HospitalListPanel.Size = new System.Drawing.Size(414, 354);
            this.HospitalListPanel.TabIndex = 1;
            // 
            // SelectAllBtn
            // 
            this.SelectAllBtn.Location = new System.Drawing.Point(111, 445);
            this.SelectAllBtn.Name = "SelectAllBtn";
            this.SelectAllBtn.Size = new System.Drawing.Size(75, 23);
            this.SelectAllBtn.TabIndex = 2;
            this.SelectAllBtn.Text = "Select All";
            this.SelectAllBtn.UseVisualStyleBackColor = true;
            this.SelectAllBtn.Click += new System.EventHandler(this.SelectAllBtn_Click);
            // 
            // ClearAllBtn
            // 
            this.ClearAllBtn.Location = new System.Drawing.Point(219, 445);
            this.ClearAllBtn.Name = "ClearAllBtn";
            this.ClearAllBtn.Size = new System.Drawing.Size(75, 23);
            this.ClearAllBtn.TabIndex = 3;
            this.ClearAllBtn.Text = "Clear All";
            this.ClearAllBtn.UseVisualStyleBackColor = true;
            this.ClearAllBtn.Click += new System.EventHandler(this.ClearAllBtn_Click);
            // 
            // InstructionsLabel
            // 
            this.InstructionsLabel.AutoSize = true;
            this.InstructionsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InstructionsLabel.Location = new System.Drawing.Point(15, 46);
            this.InstructionsLabel.Name = "InstructionsLabel";
            this.InstructionsLabel.Size = new System.Drawing.Size(392, 15);
            this.InstructionsLabel.TabIndex = 4;
            this.InstructionsLabel.Text = "Select the records to include in your report by selecting the hospital IDs.";
            // 
            // WSelectHospitals
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(564, 564);
            this.Name = "WSelectHospitals";
            this.Text = "Select Hospitals";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
