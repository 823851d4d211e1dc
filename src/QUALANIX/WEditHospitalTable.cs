/*
 * Loads every row of discharge_hospital (up to a configured limit) into a vertical stack of
 * HospitalEditor controls, each with region and county combo boxes bound to views built once per
 * load, and writes edited rows back with one reused parameterized UPDATE. The hospitals list is
 * the shared state: GetHospitals fills it, ClearHospitals empties it, and SaveScreenData reads
 * every editor in it. The mask and cost-to-charge buttons first call SaveScreenData and stop if
 * saveFailed is set, so pending edits reach the table before it is rewritten. The load, mask and
 * cost-to-charge buttons then clear and rebuild the editors from a fresh query. CompleteScreen
 * lets the wizard advance only when the save raised no SQL error and every changed row has a zip.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
	public class WEditHospitalTable : QIScreen
	{
		private Label lblScreenTitle;
		private Label HospidHeader;
		private Label CountyNameHeading;
		private Label ZipHeading;
		private Label NameHeading;
		private Label LabelTotalErrs;
		private Label DischargeCountHeading;
		private Label RegionHeading;
		private Label C2CRatioHeader;
		private Label ProviderIDHeading;

		private Button btnLoadFromFile;
		private Button btnMaskHosp;
		private Button btnHospList;
		private Button btnAssignC2C;
        private Button btnExportDataToFile;
        private SaveFileDialog FileSaveDialog;

		private System.ComponentModel.Container components;
		/// <summary>
		/// Set by SaveScreenData when a changed row has no zip; that row is skipped and not
		/// written, while other rows are still saved.
		/// </summary>
		public bool zipNotSaved;
		/// <summary>
		/// Set only on a SqlException during save; any other exception is logged but leaves this
		/// false, so callers carry on.
		/// </summary>
		private bool saveFailed;

		/// <summary>
		/// HospitalEditor controls in display order; ClearHospitals replaces the list.
		/// </summary>
		private ArrayList hospitals = new ArrayList();
		/// <summary>
		/// Vertical gap in pixels between the header and the first row and between rows.
		/// </summary>
		private int ySpacing = 5;

		public WEditHospitalTable()
		{
			InitializeComponent();
			helpPage = Help.Hospital_Table;

			GetHospitals();
		}

		public void GetHospitals()
		{
			string sqlcode = "";
			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();
				SqlCommand cmd = new SqlCommand(sqlcode, conn);
				cmd.CommandTimeout = global.options.QueryLongTimeout;
				sqlcode = "Select region_id, region_title,  region_title + ', ' + state_abbr As [CityState]  From web_regions ";

				cmd = new SqlCommand(sqlcode, conn);
				SqlDataReader rdr = cmd.ExecuteReader();
				DataTable regionNames = new DataTable();
				DataRow dr;
				regionNames.Columns.Add("region_id", typeof(int));
				regionNames.Columns.Add("CityState", typeof(string));
				while (rdr.Read())
				{
					dr = regionNames.NewRow();
					dr["region_id"] = rdr["region_id"];
					dr["CityState"] = rdr["CityState"];
					regionNames.Rows.Add(dr);
				}

				rdr.Close();

				// Combo indexes are positions in this sorted view, not region ids, so a row's
				// region must be found by scanning the view.
				DataView RegionView = new DataView(regionNames);
				RegionView.Sort = "CityState";

				// The state list from options is inserted as raw text, so it must already be valid
				// content for an IN list.
				cmd.CommandText = "Select County_FIPS, State_FIPS, County_Name  From Lookup_County  Where [State] IN (" + global.options.RegionState + ")";

				rdr = cmd.ExecuteReader();
				DataTable countyData = new DataTable();
				countyData.Columns.Add("County_FIPS", typeof(string));
				countyData.Columns.Add("County_Name", typeof(string));
				while (rdr.Read())
				{
					dr = countyData.NewRow();
					dr["County_FIPS"] = rdr["County_FIPS"];
					dr["County_Name"] = rdr["County_Name"];
					countyData.Rows.Add(dr);
				}

				rdr.Close();
				DataView CountyNames = new DataView(countyData);
				CountyNames.Sort = "County_Name";

				// sign(num_discharges) DESC puts hospitals with positive discharge counts first,
				// then zero, then negative; ties go by county code descending, then name, then id.
				sqlcode = "SELECT h.hospid, h.hospstco, h.name, c.County_Name, h.num_discharges, h.region_id, h.zip, h.cost_charge_ratio, h.provid " +
					" FROM discharge_hospital h " +
					" LEFT OUTER JOIN Lookup_County c ON h.hospstco = c.County_FIPS " +
					" ORDER BY sign(num_discharges) DESC, h.hospstco desc, h.name, h.hospid ";
				cmd.CommandText = sqlcode;
				rdr = cmd.ExecuteReader();
				// The first row sits just below the ID header: with the header at y 65 and height
				// 18, it lands at 65 + 18 + 5 = 88.
				Point top = new Point(HospidHeader.Location.X, HospidHeader.Location.Y + HospidHeader.Size.Height + ySpacing);
				int n = 0;
				while (rdr.Read())
				{
					n++;
					// n counts rows read, so with a limit of 200 the 201st row stops the loop;
					// rows past the limit never enter hospitals, and SaveScreenData never touches
					// them.
					if (n > global.options.MaxHosptitalsCheck)
					{
						global.Logger.ShowError("You have more hospitals than can be displayed on this screen.  (" + global.options.MaxHosptitalsCheck + ")");
						global.Logger.ShowError("You can increase this from your program options page. ");
						break;
					}

					string countyFIPS = "";
					object val = rdr["hospstco"];
					if (val != DBNull.Value)
					{
						countyFIPS = (string)rdr["hospstco"];
					}

					string zip = "";
					val = rdr["zip"];
					if (val != DBNull.Value)
					{
						zip = (string)rdr["zip"];
					}

					string hospid = (string)rdr["hospid"];
					string name = (rdr["name"] != DBNull.Value) ? (string)rdr["name"] : null;
					string cname = (rdr["County_Name"] != DBNull.Value) ? (string)rdr["County_Name"] : null;
					string rawFIPS = (rdr["hospstco"] != DBNull.Value) ? (string)rdr["hospstco"] : null;
					int region_id = (rdr["region_id"] != DBNull.Value) ? (int)rdr["region_id"] : -1;
					// These direct casts need SQL float and int columns; any other type throws,
					// the general catch logs it, and loading stops at that row.
					double ccr = (rdr["cost_charge_ratio"] != DBNull.Value) ? (double)rdr["cost_charge_ratio"] : 0.0;
					int discharges = (rdr["num_discharges"] != DBNull.Value) ? (int)rdr["num_discharges"] : 0;
					string providerID = (rdr["provid"] != DBNull.Value) ? (string)rdr["provid"] : null;

					// Stays -1 when region_id is null or matches no region, which leaves the
					// region combo blank.
					int searchIndexRegion = -1;
					object regionVal = rdr["region_id"];
					if (regionVal != DBNull.Value)
					{
						region_id = Convert.ToInt32(rdr["region_id"]);
						for (int i = 0; i < RegionView.Count; i++)
						{
							if (Convert.ToInt32(RegionView[i]["region_id"]) == region_id)
							{
								searchIndexRegion = i;
								break;
							}
						}
					}
					HospitalEditor he = new HospitalEditor(hospid, name, discharges, zip, searchIndexRegion, rawFIPS, providerID);
					he.Location = top;

					// Members are set before DataSource and the index after it, because binding
					// resets the selection.
					he.cbxRegion.DisplayMember = "CityState";
					he.cbxRegion.ValueMember = "region_id";
					he.cbxRegion.DataSource = RegionView;
					he.cbxRegion.SelectedIndex = searchIndexRegion;

					he.cbxCounty.DisplayMember = "County_Name";
					he.cbxCounty.ValueMember = "County_FIPS";
					he.cbxCounty.DataSource = CountyNames;
					// Cleared first so a county code with no exact string match leaves the county
					// combo blank.
					he.cbxCounty.SelectedIndex = -1;
					if (rdr["hospstco"] != DBNull.Value)
					{
						for (int i = 0; i < CountyNames.Count; i++)
						{
							if ((string)CountyNames[i]["County_FIPS"] == countyFIPS)
							{
								he.cbxCounty.SelectedIndex = i;
								break;
							}
						}
					}

					// Four decimals, e.g. 0.45678 shows as 0.4568; a null ratio shows as 0.0000.
					he.C2CRatio.Text = ccr.ToString("0.0000");
					top.Y += he.Size.Height + ySpacing;

					// WorkArea has AutoScroll, so rows below its visible height can be scrolled
					// to.
					he.Parent = WorkArea;
					he.Visible = true;
					hospitals.Add(he);
				}
			}
			catch (SqlException sqlError)
			{
				global.Logger.ShowQuery("getting hospital data", sqlcode);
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
			// The label follows the saved option, because btnMaskHosp_Click picks mask or unmask
			// from whether this text starts with "Mask".
			if (global.options.HospitalsMasked)
			{
				btnMaskHosp.Text = "Unmask Hospital Names";
			}
			else
			{
				btnMaskHosp.Text = "Mask Hospital Names";
			}
		}

		public void ClearHospitals()
		{
			try
			{
				foreach (HospitalEditor he in hospitals)
				{
					// Detaching each editor from WorkArea takes it off screen before it is
					// disposed.
					he.Parent = null;
					he.Dispose();
				}

				hospitals = new ArrayList();
			}
			catch (Exception err)
			{
				global.Logger.ShowError(err);
			}
		}

		/// <summary>
		/// One command is prepared and run once for each changed row with fresh parameter values;
		/// user_edited = 'Y' marks rows written from this screen, and unchanged rows are only
		/// logged.
		/// </summary>
		public void SaveScreenData()
		{
			global.Logger.LogHeading("Saving hospital information");
			zipNotSaved = false;
			saveFailed = false;
			string sqlcode = null;
			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();
				sqlcode = "UPDATE discharge_hospital " +
						" SET name = @name, zip = @zip, hospstco = @hospstco, " +
						"	region_id = @region_id, cost_charge_ratio = @ccr, provid = @provid, user_edited = 'Y' " +
						" WHERE hospid = @hospid";
				SqlCommand updateCmd = new SqlCommand(sqlcode, conn);
				updateCmd.CommandTimeout = global.options.QueryLongTimeout;

				// The column widths come from the global limits; zip is capped at 5, county code
				// is fixed Char(5), and provider id is capped at 12.
				SqlParameter hospidParam = new SqlParameter("@hospid", SqlDbType.VarChar, global.MAXHOSPID);
				SqlParameter nameParam = new SqlParameter("@name", SqlDbType.VarChar, global.MAXHOSPNAME);
				SqlParameter zipParam = new SqlParameter("@zip", SqlDbType.VarChar, 5);
				SqlParameter hospstcoParam = new SqlParameter("@hospstco", SqlDbType.Char, 5);
				SqlParameter RegionParam = new SqlParameter("@region_id", SqlDbType.Int);
				SqlParameter CCRparam = new SqlParameter("@ccr", SqlDbType.Float);
				SqlParameter ProvidParam = new SqlParameter("@provid", SqlDbType.VarChar, 12);

				updateCmd.Parameters.Add(hospidParam);
				updateCmd.Parameters.Add(nameParam);
				updateCmd.Parameters.Add(zipParam);
				updateCmd.Parameters.Add(hospstcoParam);
				updateCmd.Parameters.Add(RegionParam);
				updateCmd.Parameters.Add(CCRparam);
				updateCmd.Parameters.Add(ProvidParam);

				foreach (HospitalEditor he in hospitals)
				{
					if (!he.DataChanged())
					{
						global.Logger.Log(he.Hospid.Text + " is unchanged.");
					}
					else if (he.ZipCodeStr() == null)
					{
						zipNotSaved = true;
						continue;
					}
					else
					{
						hospidParam.Value = he.Hospid.Text;
						nameParam.Value = (he.HospitalName() == null) ? (object)DBNull.Value : he.HospitalName();
						zipParam.Value = (he.ZipCodeStr() == null) ? (object)DBNull.Value : he.ZipCodeStr();
						hospstcoParam.Value = (he.HospstcoStr() == null) ? (object)DBNull.Value : he.HospstcoStr();
						// A region index of -1 means no selection and is stored as NULL; otherwise
						// the editor's region value is used.
						RegionParam.Value = (he.RegionIndexInt() != -1) ? (object)he.HospitalRegion() : DBNull.Value;
						CCRparam.Value = he.CCRDbl();
						ProvidParam.Value = (he.getProviderID() == null) ? (object)DBNull.Value : he.getProviderID();

						// Each row's UPDATE runs on its own with no transaction, so an SQL error
						// partway through leaves earlier rows written and later rows unsaved.
						updateCmd.ExecuteNonQuery();
					}
				}
			}
			catch (SqlException sqlError)
			{
				saveFailed = true;
				global.Logger.ShowQuery("Save hospital information.", sqlcode);
				global.Logger.ShowError(sqlError);
			}
			catch (Exception err)
			{
				// saveFailed is not set here, so non-SQL errors do not keep the wizard on this
				// screen.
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

		public override void CompleteScreen()
		{
			SaveScreenData();
			// Checked before zipNotSaved, so an SQL error keeps the wizard here without also
			// showing the zip warning.
			if (saveFailed)
			{
				global.WizardStayOnScreen = true;
				return;
			}
			if (zipNotSaved)
			{
				MessageBox.Show("You must fill in the Zip code for each hospital listed.", "Warning");
				global.WizardStayOnScreen = true;
			}
			else
				base.CompleteScreen();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.LabelTotalErrs = new System.Windows.Forms.Label();
            this.lblScreenTitle = new System.Windows.Forms.Label();
            this.HospidHeader = new System.Windows.Forms.Label();
            this.NameHeading = new System.Windows.Forms.Label();
            this.ZipHeading = new System.Windows.Forms.Label();
            this.CountyNameHeading = new System.Windows.Forms.Label();
            this.btnLoadFromFile = new System.Windows.Forms.Button();
            this.DischargeCountHeading = new System.Windows.Forms.Label();
            this.RegionHeading = new System.Windows.Forms.Label();
            this.C2CRatioHeader = new System.Windows.Forms.Label();
            this.btnMaskHosp = new System.Windows.Forms.Button();
            this.btnHospList = new System.Windows.Forms.Button();
            this.ProviderIDHeading = new System.Windows.Forms.Label();
            this.btnAssignC2C = new System.Windows.Forms.Button();
            this.btnExportDataToFile = new System.Windows.Forms.Button();
            this.FileSaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.SuspendLayout();
            // 
            // WorkArea
            // 
            this.WorkArea.AutoScroll = true;
            this.WorkArea.Controls.Add(this.ProviderIDHeading);
            this.WorkArea.Controls.Add(this.C2CRatioHeader);
            this.WorkArea.Controls.Add(this.RegionHeading);
            this.WorkArea.Controls.Add(this.DischargeCountHeading);
            this.WorkArea.Controls.Add(this.CountyNameHeading);
            this.WorkArea.Controls.Add(this.ZipHeading);
            this.WorkArea.Controls.Add(this.NameHeading);
            this.WorkArea.Controls.Add(this.HospidHeader);
            this.WorkArea.Controls.Add(this.lblScreenTitle);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Location = new System.Drawing.Point(0, 0);
            this.WorkArea.Size = new System.Drawing.Size(978, 654);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 656);
            this.Buttons.Size = new System.Drawing.Size(974, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(978, 44);
            // 
            // LabelTotalErrs
            // 
            this.LabelTotalErrs.Location = new System.Drawing.Point(0, 0);
            this.LabelTotalErrs.Name = "LabelTotalErrs";
            this.LabelTotalErrs.Size = new System.Drawing.Size(100, 23);
            this.LabelTotalErrs.TabIndex = 0;
            // 
            // lblScreenTitle
            // 
            this.lblScreenTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScreenTitle.Location = new System.Drawing.Point(10, 8);
            this.lblScreenTitle.Name = "lblScreenTitle";
            this.lblScreenTitle.Size = new System.Drawing.Size(950, 20);
            this.lblScreenTitle.TabIndex = 0;
            this.lblScreenTitle.Text = "Edit Discharge Hospital Information";
            this.lblScreenTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // HospidHeader
            // 
            this.HospidHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HospidHeader.Location = new System.Drawing.Point(5, 65);
            this.HospidHeader.Name = "HospidHeader";
            this.HospidHeader.Size = new System.Drawing.Size(90, 18);
            this.HospidHeader.TabIndex = 1;
            this.HospidHeader.Text = "ID";
            this.HospidHeader.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // NameHeading
            // 
            this.NameHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NameHeading.Location = new System.Drawing.Point(100, 65);
            this.NameHeading.Name = "NameHeading";
            this.NameHeading.Size = new System.Drawing.Size(220, 18);
            this.NameHeading.TabIndex = 2;
            this.NameHeading.Text = "Name";
            this.NameHeading.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ZipHeading
            // 
            this.ZipHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ZipHeading.Location = new System.Drawing.Point(325, 65);
            this.ZipHeading.Name = "ZipHeading";
            this.ZipHeading.Size = new System.Drawing.Size(65, 18);
            this.ZipHeading.TabIndex = 3;
            this.ZipHeading.Text = "ZIP";
            this.ZipHeading.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // CountyNameHeading
            // 
            this.CountyNameHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CountyNameHeading.Location = new System.Drawing.Point(395, 65);
            this.CountyNameHeading.Name = "CountyNameHeading";
            this.CountyNameHeading.Size = new System.Drawing.Size(140, 18);
            this.CountyNameHeading.TabIndex = 4;
            this.CountyNameHeading.Text = "County Name";
            this.CountyNameHeading.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // btnLoadFromFile
            // 
            this.btnLoadFromFile.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnLoadFromFile.AutoSize = true;
            this.btnLoadFromFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnLoadFromFile.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnLoadFromFile.Location = new System.Drawing.Point(10, 661);
            this.btnLoadFromFile.Name = "btnLoadFromFile";
            this.btnLoadFromFile.Size = new System.Drawing.Size(86, 23);
            this.btnLoadFromFile.TabIndex = 8;
            this.btnLoadFromFile.Text = "Load From File";
            this.btnLoadFromFile.UseVisualStyleBackColor = false;
            this.btnLoadFromFile.Click += new System.EventHandler(this.LoadFromFileBtn_Click);
            // 
            // DischargeCountHeading
            // 
            this.DischargeCountHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DischargeCountHeading.Location = new System.Drawing.Point(685, 65);
            this.DischargeCountHeading.Name = "DischargeCountHeading";
            this.DischargeCountHeading.Size = new System.Drawing.Size(90, 18);
            this.DischargeCountHeading.TabIndex = 5;
            this.DischargeCountHeading.Text = "Discharges";
            this.DischargeCountHeading.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // RegionHeading
            // 
            this.RegionHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RegionHeading.Location = new System.Drawing.Point(540, 65);
            this.RegionHeading.Name = "RegionHeading";
            this.RegionHeading.Size = new System.Drawing.Size(140, 18);
            this.RegionHeading.TabIndex = 6;
            this.RegionHeading.Text = "Region";
            this.RegionHeading.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // C2CRatioHeader
            // 
            this.C2CRatioHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2CRatioHeader.Location = new System.Drawing.Point(779, 35);
            this.C2CRatioHeader.Name = "C2CRatioHeader";
            this.C2CRatioHeader.Size = new System.Drawing.Size(65, 50);
            this.C2CRatioHeader.TabIndex = 7;
            this.C2CRatioHeader.Text = "Cost to Charge Ratio";
            this.C2CRatioHeader.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // btnMaskHosp
            // 
            this.btnMaskHosp.AutoSize = true;
            this.btnMaskHosp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnMaskHosp.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnMaskHosp.Location = new System.Drawing.Point(207, 661);
            this.btnMaskHosp.Name = "btnMaskHosp";
            this.btnMaskHosp.Size = new System.Drawing.Size(120, 23);
            this.btnMaskHosp.TabIndex = 10;
            this.btnMaskHosp.Text = "Mask Hospital Names";
            this.btnMaskHosp.UseVisualStyleBackColor = false;
            this.btnMaskHosp.Click += new System.EventHandler(this.btnMaskHosp_Click);
            // 
            // btnHospList
            // 
            this.btnHospList.AutoSize = true;
            this.btnHospList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnHospList.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnHospList.Location = new System.Drawing.Point(349, 661);
            this.btnHospList.Name = "btnHospList";
            this.btnHospList.Size = new System.Drawing.Size(111, 23);
            this.btnHospList.TabIndex = 11;
            this.btnHospList.Text = "Display Hospital List";
            this.btnHospList.UseVisualStyleBackColor = false;
            this.btnHospList.Click += new System.EventHandler(this.btnHospList_Click);
            // 
            // ProviderIDHeading
            // 
            this.ProviderIDHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProviderIDHeading.Location = new System.Drawing.Point(850, 50);
            this.ProviderIDHeading.Name = "ProviderIDHeading";
            this.ProviderIDHeading.Size = new System.Drawing.Size(90, 35);
            this.ProviderIDHeading.TabIndex = 8;
            this.ProviderIDHeading.Text = "CMS Provider ID";
            this.ProviderIDHeading.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // btnAssignC2C
            // 
            this.btnAssignC2C.AutoSize = true;
            this.btnAssignC2C.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnAssignC2C.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnAssignC2C.Location = new System.Drawing.Point(470, 661);
            this.btnAssignC2C.Name = "btnAssignC2C";
            this.btnAssignC2C.Size = new System.Drawing.Size(149, 23);
            this.btnAssignC2C.TabIndex = 12;
            this.btnAssignC2C.Text = "Assign Cost to Charge Ratio";
            this.btnAssignC2C.UseVisualStyleBackColor = false;
            this.btnAssignC2C.Click += new System.EventHandler(this.btnAssignC2C_Click);
            // 
            // btnExportDataToFile
            // 
            this.btnExportDataToFile.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnExportDataToFile.Location = new System.Drawing.Point(104, 662);
            this.btnExportDataToFile.Name = "btnExportDataToFile";
            this.btnExportDataToFile.Size = new System.Drawing.Size(99, 23);
            this.btnExportDataToFile.TabIndex = 13;
            this.btnExportDataToFile.Text = "Export This Data";
            this.btnExportDataToFile.UseVisualStyleBackColor = false;
            this.btnExportDataToFile.Click += new System.EventHandler(this.btnExportDataToFile_Click);
            // 
            // WEditHospitalTable
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(974, 688);
            this.Controls.Add(this.btnExportDataToFile);
            this.Controls.Add(this.btnAssignC2C);
            this.Controls.Add(this.btnLoadFromFile);
            this.Controls.Add(this.btnHospList);
            this.Controls.Add(this.btnMaskHosp);
            this.Name = "WEditHospitalTable";
            this.Text = "Edit Discharge Hospital Information";
            this.Controls.SetChildIndex(this.Buttons, 0);
            this.Controls.SetChildIndex(this.btnMaskHosp, 0);
            this.Controls.SetChildIndex(this.btnHospList, 0);
            this.Controls.SetChildIndex(this.btnLoadFromFile, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.WorkArea, 0);
            this.Controls.SetChildIndex(this.btnAssignC2C, 0);
            this.Controls.SetChildIndex(this.btnExportDataToFile, 0);
            this.WorkArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		void LoadFromFileBtn_Click(object sender, EventArgs e)
		{
			SqlConnection conn = null;
			try
			{
				WLoadHospitals loadFile = new WLoadHospitals();
				// Modal, so it blocks until the loader closes; the editors are then rebuilt
				// whatever the dialog's result.
				loadFile.ShowDialog(this);
				ClearHospitals();
				GetHospitals();
				conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();
				// Copies name into realname for each row whose name is null or does not match the
				// 'Hospital ' + web_id form that masking writes. This runs after GetHospitals, so
				// it does not change what is shown.
				SqlCommand cmd = new SqlCommand("UPDATE discharge_hospital SET realname = name " +
					" WHERE name IS NULL OR name <> 'Hospital ' + CAST(web_id as varchar)", conn);
				cmd.CommandTimeout = global.options.QueryShortTimeout;

				cmd.ExecuteNonQuery();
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

		void btnMaskHosp_Click(object sender, EventArgs e)
		{
			// Saving first keeps pending edits from being lost when names are rewritten and the
			// editors are rebuilt.
			SaveScreenData();
			if (saveFailed)
				return;
			string sqlcode = null;
			SqlConnection conn = null;

			try
			{
				conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();
				// Masking stores each name in realname, then sets name to 'Hospital ' plus web_id,
				// e.g. web_id 17 gives 'Hospital 17'. Unmasking copies realname back.
				if (btnMaskHosp.Text.StartsWith("Mask"))
				{
					sqlcode = "UPDATE discharge_hospital SET realname = name, " +
						" name = 'Hospital ' + CAST(web_id as varchar)";
					btnMaskHosp.Text = "Unmask Hospital Names";
					// The option flips before the UPDATE runs, but it is written to the database
					// only after the UPDATE succeeds.
					global.options.HospitalsMasked = true;
				}
				else
				{
					sqlcode = "UPDATE discharge_hospital SET name = realname";
					btnMaskHosp.Text = "Mask Hospital Names";
					global.options.HospitalsMasked = false;
				}

				SqlCommand cmd = new SqlCommand(sqlcode, conn);
				cmd.CommandTimeout = global.options.QueryShortTimeout;

				cmd.ExecuteNonQuery();
				conn.Close();
				global.options.SaveBoolOptionToDatabase("Hospitals Masked", global.options.HospitalsMasked);
			}
			catch (Exception err)
			{
				global.Logger.ShowError(err);
			}
			finally
			{
				// Runs even after an error; GetHospitals resets the button label from the option.
				ClearHospitals();
				GetHospitals();
			}

		}

		void btnHospList_Click(object sender, EventArgs e)
		{
			HospitalDisplay hd = new HospitalDisplay();
			hd.Show();
		}

		void btnAssignC2C_Click(object sender, EventArgs e)
		{
			SaveScreenData();
			if (saveFailed)
				return;
			string sqlcode = null;
			SqlConnection conn = null;
			// These starting values are replaced by the table's own min and max years before they
			// are used.
			int minYear = 2002;
			int maxYear = 2008;
			try
			{
				conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();
				sqlcode = "SELECT DISTINCT MAX(Year) from C2C_ratio";
				SqlCommand cmd = new SqlCommand(sqlcode, conn);
				cmd.CommandTimeout = global.options.QueryShortTimeout;
				// Needs an int Year column; on an empty table MAX returns NULL, the cast throws,
				// and no ratios are updated.
				maxYear = (int)cmd.ExecuteScalar();
				cmd.CommandText = sqlcode = "SELECT DISTINCT MIN(Year) from C2C_ratio";
				minYear = (int)cmd.ExecuteScalar();

				// The census year is clamped to the table's range, e.g. 2010 with data for
				// 2002–2008 uses 2008, and 2000 uses 2002.
				int yearToUse = global.options.WebCensusYear;
				if (yearToUse > maxYear)
					yearToUse = maxYear;
				else if (yearToUse < minYear)
					yearToUse = minYear;

				// Rows with no ratio for their provider id in that year keep their current ratio.
				cmd.CommandText = sqlcode = "UPDATE discharge_hospital SET cost_charge_ratio = C2C_ratio " +
					" From discharge_hospital h JOIN C2C_ratio c on c.provid = h.provid " +
					"	AND c.year = " + yearToUse.ToString();
				cmd.ExecuteNonQuery();
			}
			catch (SqlException sqlError)
			{
				global.Logger.ShowQuery("Assigning Cost to Charge Ratio:", sqlcode);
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
			// Rebuilt even after an error, so the editors always show what the table now holds.
			ClearHospitals();
			GetHospitals();

		}
        //Export hospital data
        void btnExportDataToFile_Click(object sender, EventArgs e)
        {
            // Saves first so the file reflects on-screen edits; the result of the save is not
            // checked.
            SaveScreenData();
            string sqlcode = "";
            SqlConnection conn = null;

            ArrayList labels = new ArrayList();
            // The heading names the columns in the same order as the SELECT below.
            string hospitalHeading = "DSHOSPID, Hospstco, Name, ZIP, Cost_Charge_Ratio, Region_ID, provid";

            try
            {
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();
                SqlCommand cmd = new SqlCommand(sqlcode, conn);
                cmd.CommandTimeout = global.options.QueryLongTimeout;

                sqlcode = "SELECT hospid,hospstco,name,zip,cost_charge_ratio,region_id,provid " +
                        " FROM discharge_hospital " +
                        " ORDER BY sign(num_discharges) DESC, hospstco desc, name, hospid " ;

                cmd = new SqlCommand(sqlcode, conn);

                FileSaveDialog.InitialDirectory = global.WorkingDirectory;
                FileSaveDialog.Filter = "CSV file (*.csv)|*.csv|All files (*.*)|*.*";
                FileSaveDialog.FilterIndex = 1;

                DialogResult result = FileSaveDialog.ShowDialog();

                // A file is written only if the dialog was not cancelled and returned a non-empty
                // path; the connection is already open while the dialog is shown.
                if (result != DialogResult.Cancel)
                {
                    if (!FileSaveDialog.FileName.Equals(""))//Determine whether fName has any value
                    {
                        string fName = FileSaveDialog.FileName;
                        labels.Add(hospitalHeading);
                        global.Logger.Log("Writing to " + fName);
                        // Passes the open connection, the query text, the one-line heading list
                        // and the chosen path to FileWriter.WriteFileFromQuery.
                        FileWriter.WriteFileFromQuery(conn, sqlcode, labels, fName);
                    }
                }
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
    }
}
