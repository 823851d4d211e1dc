/*
 * Lets the user pick a comma-separated hospital file and merges its rows into the
 * discharge_hospital table, then rebuilds the region lists. The constructor wires the filename box
 * and browse button, and FilenameChanged keeps the OK button and status hint in step with whether
 * the typed path names an existing file. Clicking Load File checks the path again, then LoadFile
 * opens one connection, prepares parameterized find, insert and update commands once, and reuses
 * them for every line of the file. LoadFile writes its running counts into StatusArea, which the
 * click handler then prefixes with a finish message. On success, the path is stored in the shared
 * options for the next visit.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace QUALANIX{
	public class WLoadHospitals : QIScreen{		
		/// <summary>
		/// Also works as a marker: FilenameChanged clears the status text only when it still holds
		/// exactly this message, so other text written there, such as load results, survives an
		/// edit of the path.
		/// </summary>
		private const string ClickNextMessage = "Click \"Load File\" to continue.";

        private System.Windows.Forms.OpenFileDialog DialogFile;
        private System.Windows.Forms.Label StatusArea;
        private System.Windows.Forms.Button BrowseFilenameBtn;
        private System.Windows.Forms.TextBox Filename;
        private System.Windows.Forms.Label Instructions;
        private System.Windows.Forms.Label WindowTitleLabel;
        private System.Windows.Forms.CheckBox OverwriteTable;
        private System.Windows.Forms.Label OptionsHeader;
        private System.Windows.Forms.CheckBox LoadEntireFile;
        private System.Windows.Forms.CheckBox CleanupTable;
        private System.Windows.Forms.Label FormatInstructions;
        private System.Windows.Forms.Label ExampleLine1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox ExampleBox;
        private System.Windows.Forms.Button LoadFileButton;
        private System.Windows.Forms.Label label2;
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds the controls, hides Back and Next, relabels Cancel as Close, and restores the
		/// last loaded path.
		/// </summary>
		public WLoadHospitals(){
            this.InitializeComponent();
			this.helpPage = Help.Hospital_Table;

            this.Filename.TextChanged += new EventHandler(this.FilenameChanged);
            this.BrowseFilenameBtn.Click += new EventHandler(this.BrowseFilenameBtn_Click);

            // Called by hand with null arguments to set the initial OK state and status text
            // before any typing; the handler ignores its arguments.
            this.FilenameChanged(null, null);

            this.Buttons.BackBtn.Visible = false;
            this.Buttons.NextBtn.Visible = false;
            this.Buttons.CancelBtn.Text = "Close";

			// Assigning Text fires TextChanged, so FilenameChanged runs again and enables OK if
			// the remembered file still exists.
			if (@global.options.LoadHospitalFilePath != null) { this.Filename.Text = @global.options.LoadHospitalFilePath; }
		}


        /// <summary>
        /// Trims before testing, so a path with stray spaces is accepted if the trimmed path
        /// exists; null, blank and paths ending in a backslash are rejected before the disk is
        /// touched.
        /// </summary>
        private bool ValidFile(string fn){
            if (fn == null) { return false; }
            fn = fn.Trim();
            if (fn.Equals("") || fn.EndsWith("\\") || !File.Exists(fn)) { return false; }
            return true;
        }


        private void BrowseFilenameBtn_Click(Object sender, EventArgs e){
            // Seeds the dialog with the typed text: an existing file becomes the preselected name
            // and an existing folder the start folder; anything else leaves the dialog as it was.
            if (System.IO.File.Exists(Filename.Text)) { DialogFile.FileName = Filename.Text; }
            else if (System.IO.Directory.Exists(Filename.Text)) { DialogFile.InitialDirectory = Filename.Text; }
            DialogFile.ValidateNames = true;
            DialogResult result = DialogFile.ShowDialog();
            // Only a confirmed, non-empty choice replaces the text box, which in turn triggers
            // FilenameChanged.
            if (result != DialogResult.Cancel && !DialogFile.FileName.Equals("")) { Filename.Text = DialogFile.FileName; }
        }


        /// <summary>
        /// Runs on every edit of the path. A valid file shows the red hint and enables OK;
        /// otherwise OK is disabled, and only the hint, not other status text, is cleared and its
        /// colour reset.
        /// </summary>
        private void FilenameChanged(Object sender, EventArgs e){
            if (ValidFile(Filename.Text)) {
                StatusArea.Text = ClickNextMessage;
                StatusArea.ForeColor = Color.Red;
                Buttons.OkBtn.Enabled = true;
            }
            else {
                if (StatusArea.Text == ClickNextMessage) { 
                    StatusArea.Text = "";
                    StatusArea.ForeColor = this.ForeColor;
                }
                Buttons.OkBtn.Enabled = false;
            }
        }


		/// <summary>
		/// Reads the file line by line and merges each row into discharge_hospital, returning true
		/// on success and false after any exception, which is shown to the user. Rows written
		/// before a failure stay in the table, since no transaction wraps the commands. The
		/// counters feed the status line; truncated is counted but not shown there.
		/// </summary>
		private bool LoadFile(string filename) {
            SqlConnection StartupConn = null;
            StreamReader file = null;
			string line = "";
			bool inQuotes = false;

			string value = "";
			char[] delim = {','};
			char strdelim = (char)delim.GetValue(0);
            string SQL = "";
			int inserted = 0;
			int updated = 0;
			int skipped = 0;
            int rejected = 0;
         
            int truncated = 0;

			try {	                

                 
                    // One connection serves every command below; it is closed at the end or in the
                    // catch block.
                    StartupConn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
                    StartupConn.Open();
                    


                    // if we are supposed to cleanup table, delete unused entries
					if (this.CleanupTable.Checked) {
                        // Runs before any row is read, so a zero-discharge hospital that is also
                        // in the file no longer counts as existing when its line is processed.
                        SQL = "DELETE discharge_hospital WHERE num_discharges = 0";
						SqlCommand DeleteCommand = new SqlCommand(SQL, StartupConn);
                        DeleteCommand.CommandTimeout = @global.options.QueryShortTimeout;
						int c = DeleteCommand.ExecuteNonQuery();
						@global.Logger.Log("Deleted " + c + " old hospital records.");
					}


					// search for this hospital
					SQL = "SELECT hospid FROM discharge_hospital WHERE hospid = @hospid";
					SqlCommand FindCmd = new SqlCommand(SQL, StartupConn);
                    FindCmd.CommandTimeout = @global.options.QueryShortTimeout;
					// The find, insert and update commands are built once with typed parameters;
					// inside the loop only the parameter values change.
					SqlParameter FindId = new SqlParameter("@hospid", SqlDbType.VarChar, @global.MAXHOSPID);
					FindCmd.Parameters.Add(FindId);
					
					// insert this hospital
                    SQL = "INSERT INTO discharge_hospital (hospid, hospstco, name, num_discharges, user_edited, selected, zip, cost_charge_ratio, region_id, provid) " +
                          " VALUES (@hospid, @hospstco, @name, 0, 'N', 'Y', @zip, @ccr, @reg, @provid)";
                    
					SqlCommand InsertCmd = new SqlCommand(SQL, StartupConn);
                    InsertCmd.CommandTimeout = @global.options.QueryShortTimeout;
					SqlParameter InsertId = new SqlParameter("@hospid", SqlDbType.VarChar, @global.MAXHOSPID);
					SqlParameter InsertStco = new SqlParameter("@hospstco", SqlDbType.VarChar, 5);
					SqlParameter InsertName = new SqlParameter("@name", SqlDbType.VarChar, @global.MAXHOSPNAME);					
					SqlParameter InsertZip = new SqlParameter("@zip", SqlDbType.VarChar, 5);
					SqlParameter InsertCCR = new SqlParameter("@ccr", SqlDbType.Float);
					SqlParameter InsertReg = new SqlParameter("@reg", SqlDbType.Int);
					SqlParameter InsertProv = new SqlParameter("@provid", SqlDbType.VarChar, 12);					
					InsertCmd.Parameters.Add(InsertId);
					InsertCmd.Parameters.Add(InsertStco);
					InsertCmd.Parameters.Add(InsertName);										
					InsertCmd.Parameters.Add(InsertZip);
					InsertCmd.Parameters.Add(InsertCCR);
                    InsertCmd.Parameters.Add(InsertReg);
					InsertCmd.Parameters.Add(InsertProv);


                    // set up update command
                    SQL = "UPDATE discharge_hospital" +
                        " SET hospstco = @hospstco, name = @name, zip = @zip, cost_charge_ratio = @ccr, region_id = @reg, provid = @provid " +
                        " WHERE hospid = @hospid ";
                    // Without the overwrite option, rows whose user_edited is not 'N' match
                    // nothing, so the update affects no row and the line is counted as skipped.
                    if (!this.OverwriteTable.Checked)
                    {
                        SQL += " AND user_edited = 'N' ";
                    }
                    SqlCommand UpdateCmd = new SqlCommand(SQL, StartupConn);
                    UpdateCmd.CommandTimeout = @global.options.QueryShortTimeout;
                    SqlParameter UpdateId = new SqlParameter("@hospid", SqlDbType.VarChar, @global.MAXHOSPID);
                    SqlParameter UpdateStco = new SqlParameter("@hospstco", SqlDbType.VarChar, 5);
                    SqlParameter UpdateName = new SqlParameter("@name", SqlDbType.VarChar, @global.MAXHOSPNAME);
                    SqlParameter UpdateZip = new SqlParameter("@zip", SqlDbType.VarChar, 5);
                    SqlParameter UpdateCCR = new SqlParameter("@ccr", SqlDbType.Float);
                    SqlParameter UpdateReg = new SqlParameter("@reg", SqlDbType.Int);
                    SqlParameter UpdateProv = new SqlParameter("@provid", SqlDbType.VarChar, 12);
                    UpdateCmd.Parameters.Add(UpdateId);
                    UpdateCmd.Parameters.Add(UpdateStco);
                    UpdateCmd.Parameters.Add(UpdateName);
                    UpdateCmd.Parameters.Add(UpdateZip);
                    UpdateCmd.Parameters.Add(UpdateCCR);
                    UpdateCmd.Parameters.Add(UpdateReg);
                    UpdateCmd.Parameters.Add(UpdateProv);



                    @global.Logger.Log("Loading Hospital Information File.");
                    file = new StreamReader(filename);
                    int file_rec_num = 0; // count recs
					// Each line is one hospital with up to seven fields in this order: id, stco,
					// name, zip, ccr, region and provider id.
					while ((line = file.ReadLine()) != null) {

                        // Counts every physical line, including rejected ones, so messages can
                        // cite the line number.
                        file_rec_num ++;

						// split record on comma delimiters
						int pos = 0;
						value = "";
						// Fields absent from a short line stay null; the parsing below turns a
						// null zip, stco or ccr into a default and a null region into 0.
						string hosp_id = null, zip = null, hosp_name = null;
						string stco = null, ccr = null, reg = null, prov = null;						

						inQuotes = false;
						// The appended comma makes the last field end on a delimiter, so it is
						// flushed like the others. Tracing the second example line, the quoted
						// comma stays inside the name, the quote marks themselves are dropped, and
						// the empty fifth field gives ccr = "".
						line += ",";
						foreach (char c in line) {
							
                            if (!inQuotes && c == strdelim) {
								if (pos == 0) {
									hosp_id = value.Trim();										
								} else if (pos == 1) {
									stco = value.Trim();										
								} else if (pos == 2) {
									hosp_name = value.Trim();
								} else if (pos == 3) {
									zip = value.Trim();										
								} else if (pos == 4) {
									ccr = value.Trim();									
								} else if (pos == 5) {
									reg = value.Trim();									
								} else if (pos == 6) {
									prov = value.Trim();										
								} else {
									// An eighth field stops the scan for this line; the first
									// seven fields are still loaded, and truncated goes up by one.
									@global.Logger.ShowError("Ignoring extra text on line for hospital " + hosp_id);
									truncated++;
									break;
								}
								value = "";
								pos++;
							} else if (c == '"') {
								inQuotes = !inQuotes;
							} else {
								value += c;
							}
						}                        
                        


						// check for null id
               			if (hosp_id == null || hosp_id == "") {
                            // hosp_id is the key for both find and update, so a line without one,
                            // or with one longer than MAXHOSPID, is rejected whole.
                            @global.Logger.ShowError("Missing hospital id on line " + file_rec_num);
							rejected++;
							continue;
						}
						else if (hosp_id.Length > @global.MAXHOSPID) {
							@global.Logger.ShowError("Maximum hospital id length (" + @global.MAXHOSPID + ") exceed for id = " + hosp_id);
							rejected++;
							continue;
						}

						// Overlong names are cut to MAXHOSPNAME rather than rejected; an empty
						// name becomes null so the database gets NULL.
						if (hosp_name != null && hosp_name.Length > @global.MAXHOSPNAME) { 
                            truncated++; 
                            hosp_name = hosp_name.Substring(0, @global.MAXHOSPNAME);
                        }
                        if (hosp_name == "") { hosp_name = null; }  // replace "" with null
						

						// Zip is checked by int.Parse only. A missing or unparsable zip such as
						// "22201-1234" becomes "00000", while short numeric zips are left-padded,
						// so "2201" becomes "02201". A zip that parses to 0 is also written as
						// "00000" below.
						int iZip = -1;
						string zip_fixed = zip;
						try {
							iZip = int.Parse(zip);
						} catch { iZip = -1; zip_fixed = "00000"; }
						while (zip_fixed.Length < 5) { zip_fixed = '0' + zip_fixed; }


						// Same treatment as zip, but below a code that is not a positive number is
						// stored as NULL instead of the padded text.
						int iStco = -1;
						string stco_fixed = stco;
						try {
							iStco = int.Parse(stco);
						} catch { iStco = -1; stco_fixed = "00000"; }
						while (stco_fixed.Length < 5) { stco_fixed = '0' + stco_fixed; }


						// A missing or unparsable ratio, such as the empty field in the second
						// example line, becomes 0.0.
						double iCCR = 0.0;
						try {
							iCCR = double.Parse(ccr);
						} catch { iCCR = 0.0; }


                        // if region_id is null or undefined, replace it with 0
                        if (reg == null || reg == "") { reg = "0"; }
                        else
                        {
                            // Parsed only as a check; the string itself later goes into the Int
                            // parameter. A non-numeric region rejects the whole line.
                            try
                            {
                                int iReg = int.Parse(reg);
                            }
                            catch
                            {
                                @global.Logger.ShowError("Invalid region_id = " + reg + " on line " + file_rec_num.ToString());
                                rejected++;
                                continue;
                            }
                        }

                        // Provider ids are cut to the 12 characters of the @provid parameter
                        // instead of rejecting the line.
                        if (prov != null && prov.Length > 12)
                        {
                            @global.Logger.ShowError("Maximum provider id length (" + 12 + ") exceed for id = " + prov + ". Truncated!");
                            truncated++;
                            prov = prov.Substring(0, 12);
                        }

                        FindId.Value = hosp_id;
                        // The reader is closed right away because the insert or update below runs
                        // on the same connection.
                        SqlDataReader hosp_exists = FindCmd.ExecuteReader();
                        bool it_does_exist = hosp_exists.Read();
                        hosp_exists.Close();
                        // if hospital does not exist in table and we are supposed to load everything..
                        if (!it_does_exist && this.LoadEntireFile.Checked)
                        {
                            // Reached only for hospitals not yet in the table when LoadEntireFile
                            // is checked; otherwise such a line is counted nowhere. New rows start
                            // with num_discharges 0, user_edited 'N' and selected 'Y'.
                            InsertId.Value = hosp_id;
                            InsertStco.Value = (iStco > 0) ? stco_fixed : (object)DBNull.Value;
                            InsertName.Value = (hosp_name != null) ? (object)hosp_name : (object)DBNull.Value;
                            InsertZip.Value = (iZip > 0) ? zip_fixed : "00000";
                            InsertCCR.Value = (iCCR > 0.0) ? iCCR : 0;
                            InsertReg.Value = reg;
                            InsertProv.Value = (prov != null) ? (object)prov : (object)DBNull.Value;                            
                            InsertCmd.ExecuteNonQuery();
                            inserted++;
                        }
                        // hospital already exists in the table
                        if (it_does_exist)
                        {
                            UpdateId.Value = hosp_id;
                            UpdateStco.Value = (iStco > 0) ? stco_fixed : (object)DBNull.Value;
                            UpdateName.Value = (hosp_name != null) ? (object)hosp_name : (object)DBNull.Value;
                            UpdateZip.Value = (iZip > 0) ? zip_fixed : "00000";
                            UpdateCCR.Value = (iCCR > 0.0) ? iCCR : 0;
                            UpdateReg.Value = reg;
                            // Unlike the insert, a missing provider id is written as an empty
                            // string rather than NULL.
                            UpdateProv.Value = (prov != null) ? prov : "";

                            // Zero affected rows, as for a user-edited row when overwriting is
                            // off, counts the line as skipped.
                            int num_rows = UpdateCmd.ExecuteNonQuery();
                            if (num_rows > 0)
                            {
                                updated++;
                            }
                            else
                            {
                                skipped++; // we did not update.
                            }
                        }
                        
                        // Rejected and skipped lines are reported together as skipped. The status
                        // line is rewritten after every line, for example "3 updated, 2 inserted,
                        // 1 skipped".
                        int count = rejected + skipped;

                        StatusArea.Text = updated + " updated, " + ((inserted > 0) ? inserted + " inserted, " : "") + count + " skipped";
					}
					file.Close();


                    #region make sure region_id and region_title match
                    // With HSA or HRR grouping, the region ids loaded from the file are replaced
                    // by the number ZipcodeAtlas gives each hospital's zip. Hospitals whose zip
                    // has no atlas row keep their current region_id.
                    if (@global.options.RegionGrouping == WHospitalRegions.HSARegions)
                    {
                        SQL = "Update discharge_hospital Set region_id = ZA.HSAnum "
                            + " From discharge_hospital Join ZipcodeAtlas ZA on discharge_hospital.zip = ZA.Zipcode";
                        SqlCommand UpdateHospRegionHSA = new SqlCommand(SQL, StartupConn);
                        int r = UpdateHospRegionHSA.ExecuteNonQuery();
                        // Only when at least one hospital got a region is web_regions rebuilt: it
                        // is emptied, refilled with each distinct region (NULL as 0) marked
                        // selected, and given titles and states from lookup_HSA, and region 0 is
                        // labelled UNKNOWN.
                        if (r > 0)
                        { 
                        UpdateHospRegionHSA.CommandText = "TRUNCATE TABLE web_regions";
                        UpdateHospRegionHSA.ExecuteNonQuery();

                        UpdateHospRegionHSA.CommandText = "Insert Into web_regions (region_id, selected)"
                            + " Select distinct CASE WHEN region_id IS NULL THEN 0 ELSE region_id END, 'Y' From discharge_hospital";
                        UpdateHospRegionHSA.ExecuteNonQuery();

                        UpdateHospRegionHSA.CommandText = "Update web_regions set region_title=HSACITY," 
                            + " state_abbr=HSASTATE " 
                            + " FROM web_regions JOIN lookup_HSA ON region_id = HSANUM";                     

                        UpdateHospRegionHSA.ExecuteNonQuery();

                        UpdateHospRegionHSA.CommandText = "Update web_regions set region_title='UNKNOWN', state_abbr='' FROM web_regions Where region_id = 0";
                        UpdateHospRegionHSA.ExecuteNonQuery();
                        
                    }
                    
                    }
                    else if (@global.options.RegionGrouping == WHospitalRegions.HRRRegions)
                    {
                        // Same steps as the HSA branch, using the HRR number and lookup_HRR. Any
                        // other grouping leaves the file's region ids and web_regions as they are.
                        SQL = "UPDATE discharge_hospital SET region_id = ZA.HRRnum "
                            + " FROM discharge_hospital JOIN ZipcodeAtlas ZA on discharge_hospital.zip = ZA.Zipcode";
                        SqlCommand UpdateHospRegionHRR = new SqlCommand(SQL, StartupConn);
                        int r = UpdateHospRegionHRR.ExecuteNonQuery();
                        if (r > 0)
                        { 
                        UpdateHospRegionHRR.CommandText = "TRUNCATE TABLE web_regions";
                        UpdateHospRegionHRR.ExecuteNonQuery();

                        UpdateHospRegionHRR.CommandText = "Insert Into web_regions (region_id, selected)"
                            + " Select distinct CASE WHEN region_id IS NULL THEN 0 ELSE region_id END, 'Y' From discharge_hospital";
                        UpdateHospRegionHRR.ExecuteNonQuery();

                        UpdateHospRegionHRR.CommandText = "Update web_regions set region_title=HRRcity," 
                            + " state_abbr=HRRstate " 
                            + " FROM web_regions JOIN lookup_HRR ON region_id = HRRnum";                     

                        UpdateHospRegionHRR.ExecuteNonQuery();

                        UpdateHospRegionHRR.CommandText = "Update web_regions set region_title='UNKNOWN', state_abbr='' FROM web_regions Where region_id = 0";
                        UpdateHospRegionHRR.ExecuteNonQuery();
                        
                    }
                    
                    }
                    #endregion

                    StartupConn.Close();


                @global.Logger.Log("Updated hospital table: " + StatusArea.Text);
				// Reached only after the whole file and the region rebuild succeed. The hospitals
				// are marked unmasked in memory and in the database, and the path is saved for the
				// next time the screen opens.
				@global.options.HospitalsMasked = false;
				@global.options.SaveBoolOptionToDatabase("Hospitals Masked", false);
                @global.options.LoadHospitalFilePath = Filename.Text;
                @global.options.SaveHospitalsPath();
                return true;
			} catch (Exception ex) {
                // Either resource may still be null if the failure came before it was created.
                if (file != null) { file.Close(); }
                if (StartupConn != null) { StartupConn.Close(); }
                @global.Logger.ShowError(ex); return false;                
			}
		}




		/// <summary>
		/// Wired up in InitializeComponent. The status area gets the normal colour and a border
		/// before loading, and "Finished reading file." is prepended to whatever LoadFile left
		/// there, whether it returned true or false.
		/// </summary>
		private void LoadFileButton_Click(object sender, EventArgs e) {
			if (!ValidFile(Filename.Text)) { MessageBox.Show("Selected input file does not exist"); return; }
			@global.Logger.LogHeading("Loading hospital table");
			@global.Logger.Log("File: " + Filename.Text);
			
			StatusArea.ForeColor = this.ForeColor;
			StatusArea.BorderStyle = BorderStyle.FixedSingle;
			// On failure StatusArea keeps the counts reached so far, or its earlier text if the
			// failure came before the first line.
			LoadFile(Filename.Text);
			StatusArea.Text = "Finished reading file.  " + StatusArea.Text;
			return;
		}


        /// <summary>
        /// Disposes the designer components along with the base screen.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Lays out the controls in the inherited WorkArea and Buttons panels and limits the file
        /// dialog to .csv files. Of the click handlers, it wires only LoadFileButton's; the
        /// filename and browse handlers are attached in the constructor. LoadEntireFile is created
        /// hidden and disabled.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WLoadHospitals));
            this.DialogFile = new System.Windows.Forms.OpenFileDialog();
            this.StatusArea = new System.Windows.Forms.Label();
            this.BrowseFilenameBtn = new System.Windows.Forms.Button();
            this.Filename = new System.Windows.Forms.TextBox();
            this.Instructions = new System.Windows.Forms.Label();
            this.WindowTitleLabel = new System.Windows.Forms.Label();
            this.OptionsHeader = new System.Windows.Forms.Label();
            this.OverwriteTable = new System.Windows.Forms.CheckBox();
            this.CleanupTable = new System.Windows.Forms.CheckBox();
            this.LoadEntireFile = new System.Windows.Forms.CheckBox();
            this.FormatInstructions = new System.Windows.Forms.Label();
            this.ExampleLine1 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ExampleBox = new System.Windows.Forms.GroupBox();
            this.LoadFileButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.ExampleBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // WorkArea
            // 
            this.WorkArea.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.WorkArea.Controls.Add(this.StatusArea);
            this.WorkArea.Controls.Add(this.label2);
            this.WorkArea.Controls.Add(this.LoadFileButton);
            this.WorkArea.Controls.Add(this.ExampleBox);
            this.WorkArea.Controls.Add(this.FormatInstructions);
            this.WorkArea.Controls.Add(this.LoadEntireFile);
            this.WorkArea.Controls.Add(this.CleanupTable);
            this.WorkArea.Controls.Add(this.OverwriteTable);
            this.WorkArea.Controls.Add(this.OptionsHeader);
            this.WorkArea.Controls.Add(this.WindowTitleLabel);
            this.WorkArea.Controls.Add(this.BrowseFilenameBtn);
            this.WorkArea.Controls.Add(this.Filename);
            this.WorkArea.Controls.Add(this.Instructions);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Location = new System.Drawing.Point(0, 0);
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(569, 539);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 543);
            this.Buttons.Size = new System.Drawing.Size(568, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(0, 0);
            // 
            // DialogFile
            // 
            this.DialogFile.Filter = "Text - Comma Separated (*.csv) |*.csv";
            // 
            // StatusArea
            // 
            this.StatusArea.BackColor = System.Drawing.Color.AliceBlue;
            this.StatusArea.Location = new System.Drawing.Point(23, 284);
            this.StatusArea.Name = "StatusArea";
            this.StatusArea.Size = new System.Drawing.Size(492, 29);
            this.StatusArea.TabIndex = 19;
            this.StatusArea.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BrowseFilenameBtn
            // 
            this.BrowseFilenameBtn.Location = new System.Drawing.Point(446, 95);
            this.BrowseFilenameBtn.Name = "BrowseFilenameBtn";
            this.BrowseFilenameBtn.Size = new System.Drawing.Size(81, 24);
            this.BrowseFilenameBtn.TabIndex = 18;
            this.BrowseFilenameBtn.Text = "Browse...";
            // 
            // Filename
            // 
            this.Filename.CausesValidation = false;
            this.Filename.Location = new System.Drawing.Point(47, 96);
            this.Filename.Name = "Filename";
            this.Filename.Size = new System.Drawing.Size(376, 22);
            this.Filename.TabIndex = 17;
            // 
            // Instructions
            // 
            this.Instructions.Location = new System.Drawing.Point(30, 45);
            this.Instructions.Name = "Instructions";
            this.Instructions.Size = new System.Drawing.Size(500, 48);
            this.Instructions.TabIndex = 16;
            this.Instructions.Text = "Use the browse feature to locate the hospital information file.  This file must be a text file with comma separated values (.csv).   (Example: C:\\data\\hospital_info.csv)";
            // 
            // WindowTitleLabel
            // 
            this.WindowTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WindowTitleLabel.Location = new System.Drawing.Point(15, 14);
            this.WindowTitleLabel.Name = "WindowTitleLabel";
            this.WindowTitleLabel.Size = new System.Drawing.Size(224, 23);
            this.WindowTitleLabel.TabIndex = 23;
            this.WindowTitleLabel.Text = "Load Hospital Table";
            // 
            // OptionsHeader
            // 
            this.OptionsHeader.AutoSize = true;
            this.OptionsHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OptionsHeader.Location = new System.Drawing.Point(16, 138);
            this.OptionsHeader.Name = "OptionsHeader";
            this.OptionsHeader.Size = new System.Drawing.Size(61, 16);
            this.OptionsHeader.TabIndex = 25;
            this.OptionsHeader.Text = "Options";
            // 
            // OverwriteTable
            // 
            this.OverwriteTable.AutoSize = true;
            this.OverwriteTable.Location = new System.Drawing.Point(33, 157);
            this.OverwriteTable.Name = "OverwriteTable";
            this.OverwriteTable.Size = new System.Drawing.Size(260, 20);
            this.OverwriteTable.TabIndex = 26;
            this.OverwriteTable.Text = "Overwrite existing hospital table entries.";
            this.OverwriteTable.UseVisualStyleBackColor = true;
            // 
            // CleanupTable
            // 
            this.CleanupTable.AutoSize = true;
            this.CleanupTable.Location = new System.Drawing.Point(33, 183);
            this.CleanupTable.Name = "CleanupTable";
            this.CleanupTable.Size = new System.Drawing.Size(380, 20);
            this.CleanupTable.TabIndex = 27;
            this.CleanupTable.Text = "Cleanup hospital table.  (Remove entries with 0 discharges.)";
            this.CleanupTable.UseVisualStyleBackColor = true;
            // 
            // LoadEntireFile
            // 
            this.LoadEntireFile.AutoSize = true;
            this.LoadEntireFile.Enabled = false;
            this.LoadEntireFile.Location = new System.Drawing.Point(33, 209);
            this.LoadEntireFile.Name = "LoadEntireFile";
            this.LoadEntireFile.Size = new System.Drawing.Size(317, 20);
            this.LoadEntireFile.TabIndex = 28;
            this.LoadEntireFile.Text = "Load entire file, including those with 0 discharges.";
            this.LoadEntireFile.UseVisualStyleBackColor = true;
            this.LoadEntireFile.Visible = false;
            // 
            // FormatInstructions
            // 
            this.FormatInstructions.Location = new System.Drawing.Point(29, 348);
            this.FormatInstructions.Name = "FormatInstructions";
            this.FormatInstructions.Size = new System.Drawing.Size(526, 84);
            this.FormatInstructions.TabIndex = 29;
            this.FormatInstructions.Text = resources.GetString("FormatInstructions.Text");
            // 
            // ExampleLine1
            // 
            this.ExampleLine1.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ExampleLine1.Location = new System.Drawing.Point(6, 36);
            this.ExampleLine1.Name = "ExampleLine1";
            this.ExampleLine1.Size = new System.Drawing.Size(543, 18);
            this.ExampleLine1.TabIndex = 30;
            this.ExampleLine1.Text = "VA10333A,51013,\"Arlington Med Ctr, Wing A\",22002,,1,2088903";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(6, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(543, 18);
            this.label1.TabIndex = 31;
            this.label1.Text = "VA10322,51013,General Hospital,22201,0.88,1,2088902";
            // 
            // ExampleBox
            // 
            this.ExampleBox.Controls.Add(this.ExampleLine1);
            this.ExampleBox.Controls.Add(this.label1);
            this.ExampleBox.Location = new System.Drawing.Point(5, 456);
            this.ExampleBox.Name = "ExampleBox";
            this.ExampleBox.Size = new System.Drawing.Size(555, 70);
            this.ExampleBox.TabIndex = 32;
            this.ExampleBox.TabStop = false;
            this.ExampleBox.Text = "Example";
            // 
            // LoadFileButton
            // 
            this.LoadFileButton.Location = new System.Drawing.Point(206, 250);
            this.LoadFileButton.Name = "LoadFileButton";
            this.LoadFileButton.Size = new System.Drawing.Size(115, 24);
            this.LoadFileButton.TabIndex = 33;
            this.LoadFileButton.Text = "Load File";
            this.LoadFileButton.Click += new System.EventHandler(this.LoadFileButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(16, 324);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(86, 16);
            this.label2.TabIndex = 34;
            this.label2.Text = "File Format";
            // 
            // WLoadHospitals
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 575);
            this.Name = "WLoadHospitals";
            this.Text = "Load Hospital Table";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ExampleBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
	}
}
