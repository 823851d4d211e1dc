/*
 * Fills a wizard screen's state and year lists from the distinct values in discharge_main,
 * preselects the saved area-mapping choices and writes the user's picks back to global.options
 * when the screen completes. The constructor calls SetupControls once, after InitializeComponent,
 * so the controls exist before they are bound. The output-folder button reads and updates the
 * shared global.MappingOutputDirectory. The population checkbox only controls whether the
 * secondary dataset panel can be edited. CompleteScreen copies the selections into options and
 * then persists them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.Data;

namespace QUALANIX
{	/// <summary>
	/// Wizard screen for the area mapping options.
	/// </summary>
	public class WMapOptions : GWizardScreen
	{
		#region UI Variables

        private System.Windows.Forms.Label TopLabel;
        private System.Windows.Forms.GroupBox grpOutputDirectory;
        private System.Windows.Forms.TextBox txtOutputDirectory;
        private System.Windows.Forms.GroupBox grpStateYear;
        private System.Windows.Forms.Label lblYear;
        private System.Windows.Forms.ComboBox ddlYear;
        private System.Windows.Forms.ComboBox ddlState;
        private System.Windows.Forms.GroupBox grpSecondaryPop;
        private System.Windows.Forms.CheckBox ckbPlotPop;
        private System.Windows.Forms.Button btnSecondaryPop;
        private System.Windows.Forms.TextBox txtSecondaryPop;
        private System.Windows.Forms.Button btnOutputDirectory;
        private System.Windows.Forms.Panel pnlSecondaryPop;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserOutput;
        private OpenFileDialog openFileDialog1;
        private Label lblState;

        /// <summary>
        /// Dispose releases this container only when it is not null, and the shown
        /// InitializeComponent never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructors
		/// <summary>
		/// The help page depends on global.Target: Area gets the data analysis page, and any other
		/// target gets the provider report wizard page.
		/// </summary>
		public WMapOptions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Initialize common controls
			helpPage = global.Target == Target.Area ? Help.Additional_Options_For_Data_Analysis : Help.Additional_Options_For_Data_Analysis_Provider_Report_Wizard;

			// Must run after InitializeComponent, because it binds and fills the controls that
			// method creates.
			SetupControls();
		}
		#endregion

		#region UI Methods
		/// <summary>
		/// Both queries share one connection: the state reader must be fully read and closed before
		/// the year dataset runs. Only after both lists are bound are the saved options applied,
		/// along with the two path text boxes.
		/// </summary>
		private void SetupControls() 
		{
			// This is a local reference to the shared options object, whose area-mapping values
			// fill the controls at the end of the try block.
			Options options = global.options;
            // The connection is built before the try, so an exception from the connection string
            // or the constructor is neither logged nor caught by this method and escapes the
            // constructor.
            SqlConnection cn= new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
            // The reader starts as null so the finally block can tell whether ExecuteReader ever
            // returned one.
            SqlDataReader reader = null;
            String sqlstr = "";
            try
            {
                cn.Open();

                
                 // Takes two digits that start Len(pstco)-2 characters into '00'+pstco; e.g. pstco
                 // 6037 gives "006037", start 2, so "06", and 12345 gives "0012345", start 3, so
                 // "12". The join keeps only codes that appear in lookup_state.
                 sqlstr = "Select distinct Substring('00' + cast(pstco as varchar(6)), Len(pstco)-2, 2) [fips_state], " +
                    " Substring('00' + cast(pstco as varchar(6)), Len(pstco)-2, 2)  + ' ' + abbr [State] " +
                    " From discharge_main Join lookup_state  On fips_state = Substring('00' + cast(pstco as varchar(6)), Len(pstco)-2, 2) Order By fips_state";
            

                SqlCommand cmd = new SqlCommand(sqlstr, cn);
                reader = cmd.ExecuteReader();
                // Rows are copied into a DataTable so the combo keeps its data after the reader
                // and connection close.
                DataTable dt = new DataTable();
                // These column names must match the DisplayMember and ValueMember strings set on
                // ddlState below.
                dt.Columns.Add("fips_state");
                dt.Columns.Add("State");

                DataRow dr;
                // Each reader row becomes one DataTable row: the two-digit code is the value, and
                // the code plus abbreviation, such as "06 CA", is the displayed text.
                while (reader.Read())
                {
                    dr = dt.NewRow();
                    dr = dt.NewRow();

                    dr["fips_state"] = reader["fips_state"];
                    dr["State"] = reader["State"];
                    dt.Rows.Add(dr);
                }
                // The reader is closed here because the same connection runs the year query next,
                // and a SqlConnection allows only one open reader at a time by default.
                reader.Close();

                ddlState.DisplayMember = "State";
                ddlState.ValueMember = "fips_state";
                ddlState.DataSource = dt;


                // The query has no ORDER BY, so the years appear in whatever order the server
                // returns the distinct values.
                sqlstr = "Select Distinct year From discharge_main";
                // These two objects are placeholders. ds is replaced by the ExecuteDataset result,
                // and dtY is replaced whenever that result has a table.
                DataSet ds = new DataSet();
                DataTable dtY = new DataTable();

                // Runs on the connection that is already open; the finally block closes it.
                ds = SqlHelper.ExecuteDataset(cn, CommandType.Text, sqlstr);
                
                // With no result table, an empty one with a Year column is bound, so the Year
                // display and value members still resolve.
                if (ds.Tables.Count > 0)
                    dtY = ds.Tables[0];
                else
                    dtY.Columns.Add("Year");

                ddlYear.DisplayMember = "Year";
                ddlYear.ValueMember = "Year";
                ddlYear.DataSource = dtY;

                // The saved values are applied only after both DataSource assignments, because
                // selecting by value needs the bound items.
                ddlYear.SelectedValue = options.AreaMappingYear;
                ddlState.SelectedValue = options.AreaMappingState;
                txtOutputDirectory.Text = options.AreaMappingOutput;
                txtSecondaryPop.Text = options.AreaMappingPopLoc;

            }
            catch (SqlException ee)
            {
                // Only SqlException is caught here; any other exception still runs the finally
                // block and then propagates.
                global.Logger.ShowError(ee);
            }
            finally
            {

                // Close failures are swallowed so cleanup never throws out of setup.
                try
                {
                    if (reader != null)
                        reader.Close();

                    // The connection may never have opened if cn.Open threw, so Close is called
                    // only in the Open state.
                    if (cn.State == ConnectionState.Open)
                        cn.Close();
                }
                catch
                {

                }

            }
		}

		/// <summary>
		/// A list with no selection keeps its previously saved value. The population path is
		/// saved whatever the checkbox state.
		/// </summary>
		public override void CompleteScreen()
		{
            Options options = global.options;
            // The state and year are saved as their value members, not their display text. For
            // example, choosing "06 CA" stores "06".
            options.AreaMappingState = ddlState.SelectedValue != null ? ddlState.SelectedValue.ToString() : options.AreaMappingState;
            options.AreaMappingYear = ddlYear.SelectedValue != null ? ddlYear.SelectedValue.ToString() : options.AreaMappingYear;
            // Both paths are saved exactly as typed, including an empty string, with no check that
            // the folder or file exists.
            options.AreaMappingOutput = txtOutputDirectory.Text;
            options.AreaMappingPopLoc = txtSecondaryPop.Text;
            // The save runs last, so the persisted record includes all four values assigned above.
            options.SaveAreaMappingOptionsToDatabase();
		}

		#endregion

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method creates and lays out the controls and adds the three groups and the title to
		/// the inherited WorkArea. It wires only the output Browse click and the checkbox change,
		/// and the secondary panel starts disabled.
		/// </summary>
		private void InitializeComponent()
		{
            this.TopLabel = new System.Windows.Forms.Label();
            this.grpOutputDirectory = new System.Windows.Forms.GroupBox();
            this.btnOutputDirectory = new System.Windows.Forms.Button();
            this.txtOutputDirectory = new System.Windows.Forms.TextBox();
            this.grpStateYear = new System.Windows.Forms.GroupBox();
            this.lblState = new System.Windows.Forms.Label();
            this.ddlYear = new System.Windows.Forms.ComboBox();
            this.lblYear = new System.Windows.Forms.Label();
            this.ddlState = new System.Windows.Forms.ComboBox();
            this.grpSecondaryPop = new System.Windows.Forms.GroupBox();
            this.pnlSecondaryPop = new System.Windows.Forms.Panel();
            this.txtSecondaryPop = new System.Windows.Forms.TextBox();
            this.btnSecondaryPop = new System.Windows.Forms.Button();
            this.ckbPlotPop = new System.Windows.Forms.CheckBox();
            this.folderBrowserOutput = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.grpOutputDirectory.SuspendLayout();
            this.grpStateYear.SuspendLayout();
            this.grpSecondaryPop.SuspendLayout();
            this.pnlSecondaryPop.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 800);
            // 
            // WorkArea
            // 
            this.WorkArea.Controls.Add(this.grpSecondaryPop);
            this.WorkArea.Controls.Add(this.grpStateYear);
            this.WorkArea.Controls.Add(this.grpOutputDirectory);
            this.WorkArea.Controls.Add(this.TopLabel);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(573, 596);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 641);
            this.Buttons.Size = new System.Drawing.Size(717, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1539, 46);
            // 
            // TopLabel
            // 
            this.TopLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TopLabel.Location = new System.Drawing.Point(32, 16);
            this.TopLabel.Name = "TopLabel";
            this.TopLabel.Size = new System.Drawing.Size(400, 24);
            this.TopLabel.TabIndex = 11;
            this.TopLabel.Text = "Preventable Hospitalization Mapping Options";
            // 
            // grpOutputDirectory
            // 
            this.grpOutputDirectory.Controls.Add(this.btnOutputDirectory);
            this.grpOutputDirectory.Controls.Add(this.txtOutputDirectory);
            this.grpOutputDirectory.Location = new System.Drawing.Point(24, 211);
            this.grpOutputDirectory.Name = "grpOutputDirectory";
            this.grpOutputDirectory.Size = new System.Drawing.Size(520, 97);
            this.grpOutputDirectory.TabIndex = 23;
            this.grpOutputDirectory.TabStop = false;
            this.grpOutputDirectory.Text = "Specify location of output map and data.";
            // 
            // btnOutputDirectory
            // 
            this.btnOutputDirectory.Location = new System.Drawing.Point(421, 68);
            this.btnOutputDirectory.Name = "btnOutputDirectory";
            this.btnOutputDirectory.Size = new System.Drawing.Size(75, 23);
            this.btnOutputDirectory.TabIndex = 1;
            this.btnOutputDirectory.Text = "Browse";
            this.btnOutputDirectory.UseVisualStyleBackColor = true;
            this.btnOutputDirectory.Click += new System.EventHandler(this.btnOutputDirectory_Click);
            // 
            // txtOutputDirectory
            // 
            this.txtOutputDirectory.Location = new System.Drawing.Point(8, 41);
            this.txtOutputDirectory.Name = "txtOutputDirectory";
            this.txtOutputDirectory.Size = new System.Drawing.Size(488, 21);
            this.txtOutputDirectory.TabIndex = 0;
            // 
            // grpStateYear
            // 
            this.grpStateYear.Controls.Add(this.lblState);
            this.grpStateYear.Controls.Add(this.ddlYear);
            this.grpStateYear.Controls.Add(this.lblYear);
            this.grpStateYear.Controls.Add(this.ddlState);
            this.grpStateYear.Location = new System.Drawing.Point(24, 48);
            this.grpStateYear.Name = "grpStateYear";
            this.grpStateYear.Size = new System.Drawing.Size(520, 128);
            this.grpStateYear.TabIndex = 26;
            this.grpStateYear.TabStop = false;
            this.grpStateYear.Text = "Enter state and year";
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(8, 41);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(136, 23);
            this.lblState.TabIndex = 7;
            this.lblState.Text = "State";
            // 
            // ddlYear
            // 
            this.ddlYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlYear.Location = new System.Drawing.Point(222, 85);
            this.ddlYear.Name = "ddlYear";
            this.ddlYear.Size = new System.Drawing.Size(108, 23);
            this.ddlYear.TabIndex = 6;
            // 
            // lblYear
            // 
            this.lblYear.Location = new System.Drawing.Point(8, 88);
            this.lblYear.Name = "lblYear";
            this.lblYear.Size = new System.Drawing.Size(136, 23);
            this.lblYear.TabIndex = 5;
            this.lblYear.Text = "Year";
            // 
            // ddlState
            // 
            this.ddlState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlState.Location = new System.Drawing.Point(222, 38);
            this.ddlState.Name = "ddlState";
            this.ddlState.Size = new System.Drawing.Size(199, 23);
            this.ddlState.TabIndex = 4;
            // 
            // grpSecondaryPop
            // 
            this.grpSecondaryPop.Controls.Add(this.pnlSecondaryPop);
            this.grpSecondaryPop.Controls.Add(this.ckbPlotPop);
            this.grpSecondaryPop.Location = new System.Drawing.Point(24, 353);
            this.grpSecondaryPop.Name = "grpSecondaryPop";
            this.grpSecondaryPop.Size = new System.Drawing.Size(520, 177);
            this.grpSecondaryPop.TabIndex = 27;
            this.grpSecondaryPop.TabStop = false;
            this.grpSecondaryPop.Text = "Optionally specify name and location of secondary population dataset to overlay o" +
                "n maps.";
            // 
            // pnlSecondaryPop
            // 
            this.pnlSecondaryPop.Controls.Add(this.txtSecondaryPop);
            this.pnlSecondaryPop.Controls.Add(this.btnSecondaryPop);
            this.pnlSecondaryPop.Enabled = false;
            this.pnlSecondaryPop.Location = new System.Drawing.Point(6, 57);
            this.pnlSecondaryPop.Name = "pnlSecondaryPop";
            this.pnlSecondaryPop.Size = new System.Drawing.Size(514, 107);
            this.pnlSecondaryPop.TabIndex = 3;
            // 
            // txtSecondaryPop
            // 
            this.txtSecondaryPop.Location = new System.Drawing.Point(5, 21);
            this.txtSecondaryPop.Name = "txtSecondaryPop";
            this.txtSecondaryPop.Size = new System.Drawing.Size(488, 21);
            this.txtSecondaryPop.TabIndex = 0;
            // 
            // btnSecondaryPop
            // 
            this.btnSecondaryPop.Location = new System.Drawing.Point(418, 65);
            this.btnSecondaryPop.Name = "btnSecondaryPop";
            this.btnSecondaryPop.Size = new System.Drawing.Size(75, 23);
            this.btnSecondaryPop.TabIndex = 1;
            this.btnSecondaryPop.Text = "Browse";
            this.btnSecondaryPop.UseVisualStyleBackColor = true;
            // 
            // ckbPlotPop
            // 
            this.ckbPlotPop.AutoSize = true;
            this.ckbPlotPop.Location = new System.Drawing.Point(11, 32);
            this.ckbPlotPop.Name = "ckbPlotPop";
            this.ckbPlotPop.Size = new System.Drawing.Size(212, 19);
            this.ckbPlotPop.TabIndex = 2;
            this.ckbPlotPop.Text = "Plot secondary population on map";
            this.ckbPlotPop.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ckbPlotPop.UseVisualStyleBackColor = true;
            this.ckbPlotPop.CheckedChanged += new System.EventHandler(this.ckbPlotPop_CheckedChanged);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileSecondaryPop";
            // 
            // WMapOptions
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(717, 673);
            this.Name = "WMapOptions";
            this.Text = "Additional Options";
            this.WorkArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.grpOutputDirectory.ResumeLayout(false);
            this.grpOutputDirectory.PerformLayout();
            this.grpStateYear.ResumeLayout(false);
            this.grpSecondaryPop.ResumeLayout(false);
            this.grpSecondaryPop.PerformLayout();
            this.pnlSecondaryPop.ResumeLayout(false);
            this.pnlSecondaryPop.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// The panel starts disabled in the designer and then follows the checkbox state.
        /// </summary>
        private void ckbPlotPop_CheckedChanged(object sender, EventArgs e)
        {
            // The panel's Enabled state simply mirrors Checked, so unchecking greys out the path
            // box and its button but does not clear the text.
            if (ckbPlotPop.Checked)
            {
                pnlSecondaryPop.Enabled = true;
            }
            else
            {
                pnlSecondaryPop.Enabled = false;
            }
        }

        /// <summary>
        /// The dialog opens at the shared directory. Cancel or an empty path leaves that directory
        /// unchanged, but the text box is refreshed from it either way, so any text typed by hand
        /// is replaced.
        /// </summary>
        private void btnOutputDirectory_Click(object sender, EventArgs e)
        {
            folderBrowserOutput.SelectedPath = global.MappingOutputDirectory;
            DialogResult chk = folderBrowserOutput.ShowDialog();
            // Both conditions must hold. For example, OK with an empty selected path, or Cancel
            // with any path, leaves the shared directory as it was.
            if (chk != DialogResult.Cancel && !folderBrowserOutput.SelectedPath.Equals(""))
            {
                global.MappingOutputDirectory = folderBrowserOutput.SelectedPath;
            }
            // The shared directory reaches options only through this text box, which
            // CompleteScreen reads when the screen finishes.
            txtOutputDirectory.Text = global.MappingOutputDirectory;
        }
	}
}
