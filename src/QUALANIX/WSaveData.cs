/*
 * Exports the discharge data held in the SQL Server database to a comma-separated file, and saves
 * the current column mapping to a mapping file. The checkboxes are filled from global.options.
 * When a save starts they are copied back into it, and SaveQIDFile then reads global.options to
 * decide which columns to write. A save starts from a browse button or, through the filename
 * constructor, from the form's Load event. RunSave runs SaveQIDFile on the screen's own thread in
 * the filename case and on a new thread otherwise. SaveQIDFile builds a header line and a main
 * query, then steps ordered readers for discharges, diagnoses, procedures and expected rates
 * together by row_number, writing one line per discharge.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

namespace QUALANIX
{
	/// <summary>
	/// This screen allows the client to save the currently loaded data as well as an associated
	/// mapping.
	/// </summary>
	public class WSaveData : GWizardScreen
	{
		private Label Instructions;
		private Button BrowseDataBtn;
		private Button BrowseMappingBtn;
		private SaveFileDialog QIDFileBrowser;
		private SaveFileDialog MappingFileBrowser;
		private Label DataSaved;
		private Label MappingSaved;
		private Label SaveMappingLabel;
		private Label SaveDataLabel;
		private Label MappingInstructions;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private CheckBox IncludeIndicators;
		private CheckBox IncludeComorbidities;
		private CheckBox IncludeExpectedRates;
		private CheckBox IncludeDischargeData;
		private CheckBox IncludeProcAndDiag;
		private CheckBox IncludePOA;
		private Label Windowtitle;
		private RadioButton ByPosition;
		private RadioButton ByName;
		private Label SelectItemsLabel;
		private CheckBox IncludePatientId;
		private CheckBox IncludeTempFlags;
		/// <summary>
		/// Set only by the filename constructor. It makes RunSave call SaveQIDFile directly, and
		/// makes SaveQIDFile close the form with DialogResult Yes on success or Cancel on failure.
		/// </summary>
		private bool ExitAfterSave = false;
		/// <summary>
		/// The file to save exported data to.
		/// </summary>
		string filename;
		private Button SaveOnlySampledCasesBtn;
		/// <summary>
		/// Set by the sampled-cases button. It adds a Sample ID column and joins every export query
		/// to sample_discharges. CheckDatabaseToEnableSettings clears it when that table has no
		/// rows.
		/// </summary>
		bool saveOnlySampledCases = false;

		public WSaveData()
		{
			// With no data loaded, both browse buttons are disabled and the constructor returns
			// before filling any control from global.options, so the checkboxes keep their
			// designer defaults.
			InitializeComponent();

			helpPage = Help.Save_Data_and_Mapping;

			if (global.options.LoadedInputFilename == null)
			{
				if (global.BatchMode)   // nobody at the screen: the log tells
					global.Logger.ShowWarning("You don't have any data loaded.");
				else
				MessageBox.Show("You don't have any data loaded.");

				BrowseDataBtn.Enabled = false;
				BrowseMappingBtn.Enabled = false;
				return;
			}

			// initialize options to default values
			this.IncludeComorbidities.Checked = global.options.ExportComorbidities;
			this.IncludeDischargeData.Checked = global.options.ExportDischargeData;
			this.IncludeExpectedRates.Checked = global.options.ExportExpectedRates;
			this.IncludeIndicators.Checked = global.options.ExportIndicatorFlags;
			this.IncludeProcAndDiag.Checked = global.options.ExportProcsAndDiags;

			// Present-on-admission values are written beside the diagnosis columns, so they cannot
			// be exported without them. The option itself is forced off here, not just the
			// checkbox.
			if (!global.options.ExportProcsAndDiags) {
				global.options.ExportPOA = false;
				this.IncludePOA.Enabled = false;
			} else {
				this.IncludePOA.Enabled = true;
			}
			this.IncludePOA.Checked = global.options.ExportPOA;
			this.IncludePatientId.Checked = global.options.ExportPatientId;
			this.IncludeTempFlags.Checked = global.options.ExportTempFlags;
			// Runs after the checkboxes are filled, so a database with no patient id rows
			// overrides the stored ExportPatientId setting with an unchecked, disabled box.
			CheckDatabaseToEnableSettings();

			// determine initial values for radio buttons
			FileType filetype;
			bool firstRowIsColumnHeadings = true;
			MappingType mapping_type = MappingType.ByPosition;

			// A mapping from this session supplies file type, header flag and mapping type.
			// Otherwise only the file type can be derived from the input filename, and the header
			// flag stays true.
			if (global.CurrentMapping != null)
			{
				filetype = global.CurrentMapping.FileType;
				firstRowIsColumnHeadings = global.CurrentMapping.firstRowIsColumnHeadings;
				mapping_type = global.CurrentMapping.MappingType;
			}
			else
			{
				filetype = Mapping.GetFileType(global.options.LoadedInputFilename);
			}

			if (filetype == FileType.MSAccess)
			{
				// access databases can't have name/position - they are by name by default
				this.ByPosition.Enabled = false;
				this.ByName.Checked = true;
			}
			else if (firstRowIsColumnHeadings == false)
			{
				// in this case, rows can't be mapped by position and must be mapped by name.
				this.ByName.Enabled = false;
				this.ByPosition.Checked = true;
			}
			else
			{
				// if it is a csv or excel file, either mapping is possible. (default is by name)
				if (mapping_type == MappingType.ByName)
					this.ByName.Checked = true;
				else
					this.ByPosition.Checked = true;
			}
		}

		/// <summary>
		/// Probes two tables for any row: an empty discharge_patient_id disables the patient id
		/// checkbox, and an empty sample_discharges hides the sampled-cases button. A failing query
		/// is shown to the user, and the controls keep whatever state was reached before it.
		/// </summary>
		private void CheckDatabaseToEnableSettings()
		{
			SqlConnection dbConn = null;
			SqlCommand dbCmd = null;
			string query = null;
			try
			{
				dbConn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				dbConn.Open();

				query = "SELECT top 1 row_number FROM discharge_patient_id";
				dbCmd = new SqlCommand(query, dbConn);
				object result = dbCmd.ExecuteScalar();
				// A table with no rows makes ExecuteScalar return null; DBNull covers a row whose
				// row_number is null.
				if (result == null || result == DBNull.Value)
				{
					global.Logger.Log("There is no patient id data.");
					this.IncludePatientId.Enabled = false;
					this.IncludePatientId.Checked = false;
				}

				query = "SELECT top 1 row_number FROM sample_discharges";
				dbCmd = new SqlCommand(query, dbConn);
				result = dbCmd.ExecuteScalar();
				if (result == null || result == DBNull.Value)
				{
					this.SaveOnlySampledCasesBtn.Visible = false;
					this.SaveOnlySampledCasesBtn.Enabled = false;
					this.saveOnlySampledCases = false;
				}
			}
			catch (SqlException sqlErr)
			{
				global.Logger.ShowQuery("Check for patient id or sample data", query);
				global.Logger.ShowError(sqlErr);
			}
			catch (Exception err)
			{
				global.Logger.ShowError(err);
			}
			finally
			{
				// The connection may never have opened if the constructor or Open threw, hence the
				// state check before closing.
				if (dbConn != null && dbConn.State == System.Data.ConnectionState.Open)
				{
					dbConn.Close();
				}
			}		
		}

		/// <summary>
		/// Hides the option controls and the data save buttons, so nothing can be changed or
		/// restarted while an export runs. The mapping controls are left alone.
		/// </summary>
		private void HideCheckboxes()
		{
			this.BrowseDataBtn.Visible = false;
			this.SaveOnlySampledCasesBtn.Visible = false;
			this.IncludeIndicators.Visible = false;
			this.IncludeComorbidities.Visible = false;
			this.IncludeExpectedRates.Visible = false;
			this.IncludeDischargeData.Visible = false;
			this.IncludeProcAndDiag.Visible = false;
			this.IncludePOA.Visible = false;
			this.IncludeTempFlags.Visible = false;
			this.IncludePatientId.Visible = false;
			this.SelectItemsLabel.Visible = false;
		}

		/// <summary>
		/// Used when no one picks options: it chains to the default constructor, hides every choice
		/// and starts the export from the Load event, using global.options exactly as they stand.
		/// </summary>
		public WSaveData(string filename)
			:this()
		{
			this.BrowseMappingBtn.Visible = false;
			this.SaveMappingLabel.Visible = false;
			this.MappingInstructions.Visible = false;
			this.ByPosition.Visible = false;
			this.ByName.Visible = false;

			// we don't allow them to choose these fields..
			this.HideCheckboxes();


			this.filename = filename;
			this.ExitAfterSave = true;

			this.Load += new EventHandler(RunSave);

			// With CalledFromWizard false, SaveQIDFile relabels the Cancel button to "Close" once
			// it finishes.
			this.CalledFromWizard = false;
		}

		/// <summary>
		/// Shared by the Load event and both browse handlers. On the wizard path the new thread
		/// returns control at once, so the click handler ends before the file is written.
		/// </summary>
		void RunSave(object sender, EventArgs e)
		{
			DataSaved.Visible = true;
			if (this.ExitAfterSave)   // command line: saved on the screen's thread, which also draws the session log
			{
				SaveQIDFile();
				return;
			}
			Thread saveThread = new Thread(new ThreadStart(SaveQIDFile));
			saveThread.Start();
		}

		// let the client select a file to save the data to
		private void BrowseBtn_Click(object sender, System.EventArgs e)
		{
			QIDFileBrowser.InitialDirectory = global.WorkingDirectory;
			DialogResult result = QIDFileBrowser.ShowDialog();
			// GetCheckBoxes runs before SaveExportOptionsToDatabase so the stored options are the
			// ones just chosen, and before RunSave because SaveQIDFile reads only global.options
			// for these choices.
			if (result != DialogResult.Cancel && !QIDFileBrowser.FileName.Equals(""))
			{
				GetCheckBoxes();
				HideCheckboxes();
				this.filename = QIDFileBrowser.FileName;
				global.options.SaveExportOptionsToDatabase();
				RunSave(null,null);
			}
		}

		/// <summary>
		/// Copies every option checkbox into global.options, the only place SaveQIDFile looks for
		/// most of them.
		/// </summary>
		private void GetCheckBoxes() {
			global.options.ExportComorbidities = IncludeComorbidities.Checked;
			global.options.ExportDischargeData = IncludeDischargeData.Checked;
			global.options.ExportExpectedRates = IncludeExpectedRates.Checked;
			global.options.ExportIndicatorFlags = IncludeIndicators.Checked;
			global.options.ExportProcsAndDiags = IncludeProcAndDiag.Checked;
			global.options.ExportPOA = IncludePOA.Checked;
			global.options.ExportTempFlags = IncludeTempFlags.Checked;
			global.options.ExportPatientId = IncludePatientId.Checked;
		}

		
		private void SaveOnlySampledCasesBtn_Click(object sender, EventArgs e)
		{
			QIDFileBrowser.InitialDirectory = global.WorkingDirectory;
			DialogResult result = QIDFileBrowser.ShowDialog();
			if (result != DialogResult.Cancel && !QIDFileBrowser.FileName.Equals(""))
			{
				GetCheckBoxes();

				HideCheckboxes();

				this.filename = QIDFileBrowser.FileName;
				// Same flow as BrowseBtn_Click, but it also restricts the export to rows in
				// sample_discharges.
				this.saveOnlySampledCases = true;
				RunSave(null, null);
			}
		}

		// let the client select a file to save the mapping to
		private void BrowseMappingBtn_Click(object sender, System.EventArgs e)
		{
			// The mapping exists only in memory for the session that loaded the data; a later
			// session has no CurrentMapping to write.
			if (global.CurrentMapping == null)
				MessageBox.Show("Currently, you can only save a mapping file during the same session that you loaded the data.");
			else
			{
				// The connection is opened before the file dialog because the colon check already
				// needs it; it is closed on the early return and after the dialog.
				SqlConnection conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));

				conn.Open();

				if (ByName.Checked && global.CurrentMapping.ColumnsContainUnmappableCharacters(conn))
				{
					MessageBox.Show("You cannot save this mapping 'By Name' because some of your columns have a colon (:) character in their names.\nTry saving this mapping 'By Position' instead, or remove the colons from your column names.");
					conn.Close();
					return;
				}


				MappingFileBrowser.InitialDirectory = global.DefaultMappingFileDirectory;
				DialogResult result = MappingFileBrowser.ShowDialog();
				if (result != DialogResult.Cancel && !MappingFileBrowser.FileName.Equals(""))
				{
					string filename = MappingFileBrowser.FileName;

					BrowseMappingBtn.Visible = false;
					this.MappingSaved.Visible = true;
					this.MappingSaved.Text = "Saving file...";

					// make sure mapping has the right mapping type
					if (ByPosition.Checked)
						global.CurrentMapping.MappingType = MappingType.ByPosition;
					else
						global.CurrentMapping.MappingType = MappingType.ByName;

					// MappingType is set from the radio buttons just before saving, so the file
					// records the user's final choice and not the type the mapping was loaded
					// with.
					global.CurrentMapping.SaveMapping(filename, conn);
					this.MappingSaved.Text = "Saved QI Mapping to '" + filename + "'";
					global.Logger.Log("Saved QI Mapping to " + filename);

					this.ByPosition.Visible = false;
					this.ByName.Visible = false;
				}

				conn.Close();
			}
		}

		// make it so that if the user turns off indicators, it should also turn off
		// the expected rates.
		private void IncludeIndicators_CheckedChanged(object sender, System.EventArgs e)
		{
			// Expected rates depend on indicators, so unchecking indicators also clears and
			// disables the expected rates box; rechecking only enables it again.
			if (!this.IncludeIndicators.Checked)
				this.IncludeExpectedRates.Checked = false;

			this.IncludeExpectedRates.Enabled = this.IncludeIndicators.Checked;
		}

		// Save the current data to the specified file. The format should be readable
		// back into SQL if it was previously unloaded using this program.
		private void SaveQIDFile()
		{
			// Four connections are needed because the main, procedure, diagnosis and expected
			// readers stay open at the same time while rows are merged.
			SqlConnection conn = null; // main connection
			SqlConnection procConn = null; // proc connection
			SqlConnection diagConn = null; // diag connection
			SqlConnection expConn = null; // exp connection
			StreamWriter output = null; // output stream
			// Ordinal of key_id in the main reader. Ordinals 0 to 3 hold row_number and the three
			// comorbidity words, so every later column is counted from here.
			int nExtraCols = 0; // # of columns in output before procs and diags

			try
			{
				DataSaved.Text = "Saving file...";

				if (this.saveOnlySampledCases)
					global.Logger.Log("Only saving cases selected by the Sampling Tool.");

				Buttons.NextBtn.Enabled = false;

				// Create sql connection
				conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));

				if (conn == null)
					throw new InvalidProgramException("SqlConnection(mainConn) constructor failed.");

				// create separate SQL connections for reading procedures and diagnosis
				// (needed because we will need a sql reader for each procedure/diagnosis and
				// you can only have one per connection
				if (global.options.ExportProcsAndDiags)
				{
					diagConn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
					if (diagConn == null)
						throw new InvalidProgramException("SqlConnection(diagConn) constructor failed.");

					procConn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
					if (procConn == null)
						throw new InvalidProgramException("SqlConnection(procConn) constructor failed.");

					procConn.Open();
					diagConn.Open();
				}

					// write about this export into the log
				global.Logger.LogHeading("\nExporting Data To File");
				global.Logger.Log("\tFilename: " + this.filename);
				global.Logger.Log("\tRows: " + global.options.LoadedRows);
				global.Logger.Log("\tDischarge Data: " + global.options.ExportDischargeData);
				global.Logger.Log("\tProcedures and Diagnoses: " + global.options.ExportProcsAndDiags);
				global.Logger.Log("\tIndicators: " + global.options.ExportIndicatorFlags);
				global.Logger.Log("\tExpected rates: " + global.options.ExportExpectedRates);
				global.Logger.Log("\tComorbidities: " + global.options.ExportComorbidities);
				global.Logger.Log("\tPatient ID Data: " + global.options.ExportPatientId);
				global.Logger.Log("\tTemp Variables: " + global.options.ExportTempFlags);

				// create a connection to the expected database - used if we're including expected rates in the export
				expConn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				if (expConn == null)
					throw new InvalidProgramException("SqlConnection(expConn) constructor failed.");
				conn.Open();
				expConn.Open();

				SqlDataReader mainRdr = null;
				SqlDataReader procRdr = null;
				SqlDataReader diagRdr = null;
				SqlDataReader expRdr = null;

				// We want to select every row from the main discharge table
				string mainSelect = "SELECT discharge_main.row_number,"
					+ " comorb_flag1, comorb_flag2, comorb_flag3, key_id ";
				// Example: key_id is ordinal 4 and is written as the first CSV cell; with a Sample
				// ID, that column lands at ordinal 5.
				nExtraCols = 4;
				string columnHeadings = "Key";
				// Counts the columns selected after key_id (sample id, dataset columns and temp
				// flags); indicator flags are tracked separately in nInd.
				int numFields = 0;

				if (this.saveOnlySampledCases)
				{
					mainSelect += ", sample_discharges.sample_id ";
					numFields++;
					columnHeadings += ", Sample ID";
				}

				// Select the appropriate fields from the database - excluding the key_...
				// because it's not a true "column" - and including any columns from discharge_patient_id or discharge_main as applicable
				string query;
				// dataset_columns gives the database column, its heading name and its table, in
				// sort_order. Patient id columns are listed only when stage_columns has a matching
				// target_column.
				if (global.options.ExportDischargeData || global.options.ExportPatientId)
				{
					query = "SELECT ds.database_column, ds.target_column, ds.database_table " +
						" FROM dataset_columns " +
						" ds " +
						" LEFT OUTER JOIN stage_columns sc ON sc.target_column = ds.target_column " +
						" WHERE (ds.database_table = 'discharge_main' AND ds.database_column <> 'KEY_ID') ";

					if (this.IncludePatientId.Checked)
						query += " OR (ds.database_table = 'discharge_patient_id' AND sc.target_column IS NOT NULL) ";
					query += " ORDER BY ds.sort_order";
					SqlCommand cmd = new SqlCommand(query, conn);
					if (cmd == null)
						throw new InvalidProgramException("cmd object is null.");

					SqlDataReader rdr = cmd.ExecuteReader();
					if (rdr == null)
						throw new InvalidProgramException("rdr object is null.");

					while (rdr.Read())
					{
						// The query can return discharge_main columns even when only patient id
						// data is wanted, so each row is kept only if its own table's option is
						// on.
						string table = (string) rdr["database_table"];
						if ((table == "discharge_main" && global.options.ExportDischargeData)
							|| (table == "discharge_patient_id" && global.options.ExportPatientId))
						{
							
							mainSelect += "," + rdr[0];
							numFields++;
							columnHeadings += "," + (string) rdr[1];
						}
					}
					rdr.Close();
				}
				
				if (debug.showEveryQuery)
					global.Logger.ShowQuery("Discharge Main Export Query: ", mainSelect);

				// add the temporary flag fields if requested
				#region Write Procedures & Diagnoses
				if (global.options.ExportTempFlags)
				{
					// The first group is cast and aliased back to its own name, so the selected
					// column and its heading keep the same name.
					string[] extraIntFields = new string [] {"has_medical_drg", "has_surgical_drg", "has_adult_drg",
																"has_or_proc", "has_pediatric_or_proc", "has_pediatric_medical_drg",
																"is_neonate", "is_newborn"};

					string[] otherExtraIntFields = new string [] {"mdc", "bwhtcat", "OR_Procedure_Count", "Cardiac_Count",
																	 "Cardiac_PDA", "hpd1", "hpd6", "hpd10", "rachs_multiple",
																	 "premature_mdx4d", "strcabn", "pdi1_risk_cat", "pdi2_risk_cat",
																	 "pdi8_risk_cat", "pdi10_risk_cat", "pdi11_risk_cat", "pdi12_risk_cat"};
				
					foreach (string fieldName in extraIntFields)
					{
						mainSelect += ",CAST(" + fieldName + " AS tinyint) AS " + fieldName;
						columnHeadings = columnHeadings + ", " + fieldName;
							++numFields;
					}

					foreach (string fieldName in otherExtraIntFields)
					{
						mainSelect = mainSelect + "," + fieldName;
						columnHeadings = columnHeadings + ", " + fieldName;
						++numFields;
					}


					global.Logger.iAmAt("Added temp flags to mainSelect and to columnHeadings, field count now = " + numFields);
				}

				// Every row is padded to these counts so all lines have the same number of cells;
				// both start at 2 and only grow when the table's highest num is larger.
				int maxDiagnoses = 0;
				int maxProcedures = 0;

				if (global.options.ExportProcsAndDiags)
				{
					maxDiagnoses = 2;
					maxProcedures = 2;

					// lookup the number of procedures in the table
					string procCountQuery = "SELECT max(cast(num as int)) FROM discharge_procedures";
					// give this a timeout since this can sometimes take a long time
					SqlCommand procCountCmd = new SqlCommand(procCountQuery, conn);
					if (procCountCmd == null)
						throw new InvalidProgramException("cmd object is null.");
					
					procCountCmd.CommandTimeout = global.options.QueryShortTimeout;
					SqlDataReader procCountRdr = procCountCmd.ExecuteReader();
					if (procCountRdr == null)
						throw new InvalidProgramException("rdr object is null.");

					if (procCountRdr.Read())
					{
						if (!procCountRdr.IsDBNull(0))
						{
							if (procCountRdr.GetInt32(0) > 2)
								maxProcedures = procCountRdr.GetInt32(0);
						}
					}
					procCountRdr.Close();

					// look up the number of diagnoses in the database
					string diagCountQuery = "SELECT max(cast(num as int)) FROM discharge_diagnoses";
					SqlCommand diagCountCmd = new SqlCommand(diagCountQuery, conn);
					if (diagCountCmd == null)
						throw new InvalidProgramException("cmd object is null.");

					diagCountCmd.CommandTimeout = global.options.QueryShortTimeout;
					SqlDataReader diagCountRdr = diagCountCmd.ExecuteReader();
					if (diagCountRdr == null)
						throw new InvalidProgramException("rdr object is null.");

					if (diagCountRdr.Read())
					{
						if (!diagCountRdr.IsDBNull(0))
						{
							if (diagCountRdr.GetInt32(0) > 2)
								maxDiagnoses = diagCountRdr.GetInt32(0);
						}
					}
					diagCountRdr.Close();

					global.Logger.Log("Max number of procedures = " + maxProcedures);
					global.Logger.Log("Max number of diagnoses = " + maxDiagnoses);

					// POA headings are gathered separately and appended after all DX headings.
					// This matches the row layout, where sPOA is added after every diagnosis cell.
					string colHeadingPOA = "";
					for (int i = 1; i <= maxDiagnoses; i++)
					{
						columnHeadings += ",DX" + i;
						if (global.options.ExportPOA)
							colHeadingPOA += ",POA" + i;
					}
					columnHeadings += colHeadingPOA;

					// Each procedure takes two cells, code then day, so maxProcedures 3 gives
					// PR1,PRDAY1 through PR3,PRDAY3.
					for (int i = 1; i <= maxProcedures; i++)
					{
						columnHeadings += ",PR" + i + ",PRDAY" + i;
					}
				}
				#endregion
				#region Write indicators and expected rates headings
				// add indicator columns
				ArrayList indIds = new ArrayList();
				string indicatorFlagFields = "";
				string expFields = "";
				int nInd = 0;
				int nExp = 0;
				query = "SELECT id, colname, risk_adjust_discharge " + 
						 "  FROM indicators WHERE is_visible = 'Y' ORDER BY 1";
				SqlCommand indCmd = new SqlCommand(query, conn);
				if (indCmd == null)
					throw new InvalidProgramException("cmd object is null.");
				SqlDataReader indRdr = indCmd.ExecuteReader();
				if (indRdr == null)
					throw new InvalidProgramException("rdr object is null.");
				while (indRdr.Read())
				{
					string colName = indRdr.GetString(1);
					string riskAdjust = indRdr.GetString(2);
					nInd++;
					indicatorFlagFields = indicatorFlagFields + "," + colName;
					// Only risk-adjusted indicators get expected columns. Example: ids 1 (Y), 2
					// (N), 3 (Y) give indIds [1,3], nExp 2, and six expected headings.
					if (riskAdjust.Equals("Y"))
					{
						indIds.Add(indRdr.GetByte(0));
						expFields = expFields + "," + colName + "_WtdNum";
						expFields = expFields + "," + colName + "_expected";
						expFields = expFields + "," + colName + "_weight";
						nExp++;
					}
				}
				indRdr.Close();
				if (global.options.ExportIndicatorFlags)
				{
					columnHeadings += indicatorFlagFields;
				}
				if (global.options.ExportExpectedRates)
				{
					columnHeadings += expFields;
				}

				// add comorbidity columns
				ArrayList comb1 = new ArrayList();
				ArrayList comb2 = new ArrayList();
				ArrayList comb3 = new ArrayList();
				// Masks are grouped by the flag word they test. Ordering by discharge_var puts the
				// headings in flag1, flag2, flag3 groups, the same order the row loop writes them
				// in. An unknown variable aborts the whole export.
				if (global.options.ExportComorbidities)
				{
					query = "SELECT name, discharge_var, mask FROM comorbidities " +
							" WHERE visible = 'Y' ORDER BY discharge_var, id";
					SqlCommand cmbCmd = new SqlCommand(query, conn);
					if (cmbCmd == null)
						throw new InvalidProgramException("cmd object is null.");
					SqlDataReader cmbRdr = cmbCmd.ExecuteReader();
					if (cmbRdr == null)
						throw new InvalidProgramException("rdr object is null.");
					while (cmbRdr.Read())
					{
						columnHeadings += "," + (string) cmbRdr["name"];
						switch ((string) cmbRdr["discharge_var"])
						{
							case "comorb_flag1": comb1.Add((int) cmbRdr["mask"]); break;
							case "comorb_flag2": comb2.Add((int) cmbRdr["mask"]); break;
							case "comorb_flag3": comb3.Add((int) cmbRdr["mask"]); break;
							default:
								throw new Exception("Datbase error - unknown comorbidity variable - " + cmbRdr["discharge_var"]);
						}
					}

					cmbRdr.Close();
				}
				#endregion

				// This return sits inside the outer try, so the finally block still closes every
				// connection and, in exit-after-save mode, sets DialogResult to Cancel.
				if (numFields == 0 && global.options.ExportDischargeData)
				{
					global.Logger.ShowError("Error getting columns from the database before saving the QID file");
					return;
				}

				// finish main discharge query by adding indicator columns			
				string mainQry = mainSelect;

				if (global.options.ExportIndicatorFlags)
					mainQry += indicatorFlagFields;

				mainQry += " FROM discharge_main ";


				#region Build Procedure/Diagnoses Query
				string procQry = "SELECT dp.row_number, dp.code, dp.prday"
							   + " FROM discharge_procedures dp ";
				string diagQry = "SELECT dd.row_number, dd.code, dd.poa"
							   + " FROM discharge_diagnoses dd ";
				#endregion
				#region Build Expected Rates Query
				string expQry = "SELECT de.row_number, de.indicator_id, de.wtd_num, de.rate, de.weight FROM discharge_expected de ";
				#endregion

				// All four queries are joined to the same sample table so every reader steps over
				// the same set of row_numbers.
				if (saveOnlySampledCases)
				{
					mainQry += " JOIN sample_discharges ON sample_discharges.row_number = discharge_main.row_number";
					procQry += " JOIN sample_discharges ON sample_discharges.row_number = dp.row_number";
					diagQry += " JOIN sample_discharges ON sample_discharges.row_number = dd.row_number";
					expQry += " JOIN sample_discharges ON sample_discharges.row_number = de.row_number";
				}

				if (global.options.ExportPatientId)
				{
					mainQry += " LEFT OUTER JOIN discharge_patient_id ON discharge_patient_id.row_number = discharge_main.row_number";
				}

				// finish main discharge query by ordering
				mainQry += " ORDER BY discharge_main.row_number";
				procQry += " ORDER BY dp.row_number, dp.num";
				diagQry += " ORDER BY dd.row_number, dd.num";
				expQry += " ORDER BY de.row_number, de.indicator_id";

				if (debug.showEveryQuery)
				{
					global.Logger.ShowQuery("Main query", mainQry);
					global.Logger.ShowQuery("Proc query", procQry);
					global.Logger.ShowQuery("Diag query", diagQry);
					global.Logger.ShowQuery("Exp query", expQry);
				}

				// These flags show whether the procedure or diagnosis reader still has a current
				// row; the first Read below primes them.
				bool bprMoreProcs = false;
				bool bprMoreDiags = false;

				if (global.options.ExportProcsAndDiags)
				{
					// open the procedure and diagnoses commands and connections
					SqlCommand procCmd = new SqlCommand(procQry, procConn);
					if (procCmd == null)
						throw new InvalidProgramException("procCmd object is null.");
					SqlCommand diagCmd = new SqlCommand(diagQry, diagConn);
					if (diagCmd == null)
						throw new InvalidProgramException("diagCmd object is null.");

					procCmd.CommandTimeout = global.options.QueryShortTimeout;
					diagCmd.CommandTimeout = global.options.QueryShortTimeout;
					procRdr = procCmd.ExecuteReader();
					if (procRdr == null)
						throw new InvalidProgramException("procRdr object is null.");
					diagRdr = diagCmd.ExecuteReader();
					if (diagRdr == null)
						throw new InvalidProgramException("diagRdr object is null.");

					bprMoreProcs = procRdr.Read();
					bprMoreDiags = diagRdr.Read();
				}

				// open the main select and the expected select
				SqlCommand mainCmd = new SqlCommand(mainQry, conn);
				if (mainCmd == null)
					throw new InvalidProgramException("mainCmd object is null.");
				SqlCommand expCmd = new SqlCommand(expQry, expConn);
				if (expCmd == null)
					throw new InvalidProgramException("expCmd object is null.");

				try
				{
					mainCmd.CommandTimeout = global.options.QueryLongTimeout;
					expCmd.CommandTimeout = global.options.QueryLongTimeout;
					mainRdr = mainCmd.ExecuteReader();
					if (mainRdr == null)
						throw new InvalidProgramException("mainRdr object is null.");
					expRdr = expCmd.ExecuteReader();
					if (expRdr == null)
						throw new InvalidProgramException("expRdr object is null.");
					bool expMore = expRdr.Read();


					int count = 0;
					// The second argument false overwrites any existing file rather than appending
					// to it.
					output = new StreamWriter(filename, false);
					output.WriteLine(columnHeadings);

					// The cancel check is made before each row, so a cancel stops after the row
					// being written.
					while (mainRdr.Read() && !CancelPressed)
					{
						string thisRow = "";
						// key_id opens the line with no leading comma; a null key leaves the first
						// cell empty.
						if (!mainRdr.IsDBNull(nExtraCols))
							thisRow += mainRdr[nExtraCols].ToString();

						if (global.options.ExportDischargeData || global.options.ExportPatientId || global.options.ExportTempFlags || this.saveOnlySampledCases)
						{
							// Example: nExtraCols 4 and numFields 3 read ordinals 5, 6 and 7, each
							// preceded by a comma; a null writes just the comma.
							for (int i = nExtraCols + 1; i < nExtraCols + numFields + 1; i++)
							{
								if (mainRdr.IsDBNull(i))
									thisRow += ",";
								else
									thisRow += "," + mainRdr[i];
							}
						}

						if (global.options.ExportProcsAndDiags)
						{
							int nDiag = 0;
							string sPOA = "";

							// Consumes every diagnosis row whose row_number equals the current
							// discharge, then leaves the reader on the first row of a later
							// discharge.
							while (bprMoreDiags && diagRdr != null
								&& mainRdr != null
								&& diagRdr.GetInt32(0) == mainRdr.GetInt32(0))
							{
								nDiag++;
								thisRow += "," + diagRdr.GetString(1);
								if (global.options.ExportPOA)
								{
									sPOA += "," + (diagRdr[2] == DBNull.Value ? "" : diagRdr.GetString(2));
								}
								bprMoreDiags = diagRdr.Read();
							}
							// Example: maxDiagnoses 3 with one diagnosis found adds two empty DX
							// cells and, with POA on, two empty POA cells, keeping the columns
							// aligned.
							for (int i = 0; i < (maxDiagnoses - nDiag); i++)
							{
								thisRow += ",";
								if (global.options.ExportPOA)
									sPOA += ",";
							}
							thisRow += sPOA;
						}

						if (global.options.ExportProcsAndDiags)
						{
							int nProc = 0;
							// Each procedure writes its code and then its day, leaving the day
							// empty when it is null; missing procedures are padded with two empty
							// cells each.
							while (bprMoreProcs
								&& procRdr.GetInt32(0) == mainRdr.GetInt32(0))
							{
								nProc++;
								thisRow = thisRow + "," + procRdr.GetString(1) + ",";
								if (!procRdr.IsDBNull(2))
									thisRow += procRdr[2];
								bprMoreProcs = procRdr.Read();
							}
							for (int i = 0; i < (maxProcedures - nProc); i++)
							{
								thisRow += ",,";
							}
						}

						// handle indicator flags - readjust by row to make sure that
						// each value ends up in the correct column
						if (global.options.ExportIndicatorFlags)
						{
							for (int i = 0; i < nInd; i++)
							{
								if (!mainRdr.IsDBNull(numFields + nExtraCols + 1 + i))
									thisRow += (mainRdr.GetBoolean(numFields + nExtraCols + 1 + i) ? ",1" : ",0");
								else
									thisRow += ",";
							}
						}

						if (global.options.ExportExpectedRates)
						{
							for (int i = 0; i < nExp; i++)
							{
								// indIds and the expected reader are both in indicator_id order. A
								// matching row writes weighted number, rate and weight and
								// advances the reader; otherwise three empty cells keep the
								// columns aligned.
								if (expMore && expRdr.GetInt32(0) == mainRdr.GetInt32(0) && expRdr.GetByte(1) == (byte) indIds[i])
								{
									thisRow += "," + expRdr[2];
									thisRow += "," + expRdr[3];
									thisRow += "," + expRdr[4];
									expMore = expRdr.Read();
								}
								else
								{
									thisRow += ",,,";
								}
							}

						}

						if (global.options.ExportComorbidities)
						{
							// Each mask is tested with a bitwise AND. Example: mask 4 against a
							// flag word of 6 writes 1; mask 8 against 6 writes 0. A null word
							// counts as 0.
							int com1 = 0;
							int com2 = 0;
							int com3 = 0;
							if (!mainRdr.IsDBNull(1))
								com1 = mainRdr.GetInt32(1);
							if (!mainRdr.IsDBNull(2))
								com2 = mainRdr.GetInt32(2);
							if (!mainRdr.IsDBNull(3))
								com3 = mainRdr.GetInt32(3);

							foreach (int mask in comb1)
							{
								thisRow += "," + (((mask & com1) > 0) ? "1" : "0");
							}

							foreach (int mask in comb2)
							{
								thisRow += "," + (((mask & com2) > 0) ? "1" : "0");
							}

							foreach (int mask in comb3)
							{
								thisRow += "," + (((mask & com3) > 0) ? "1" : "0");
							}
						}

						output.WriteLine(thisRow);

						// The label updates at records 1, 501, 1001 and so on.
						if (++count % 500 == 1)
							DataSaved.Text = "Saving QI Data  (" + count + " records written)";
					}
					// A cancelled export deletes the file only when at least one data row was
					// written.
					if (!CancelPressed)
					{
						DataSaved.Text = "Saved " + count + " records to '" + this.filename + "'";
						global.Logger.Log("Saved " + count + " records to '" + this.filename + "'");
					}
					else if (count > 0)
					{
						global.Logger.Log("Cancel button pressed, deleting partially written file: " + this.filename);
						File.Delete(this.filename);
					}
				}
				catch (Exception e) { throw e; } // do this so that the finally works
				finally
				{
					if (mainRdr != null)
						mainRdr.Close();
					if (global.options.ExportProcsAndDiags)
					{
						if (procRdr != null)
							procRdr.Close();
						if (diagRdr != null)
							diagRdr.Close();
					}
					if (expRdr != null)
						expRdr.Close();
					if (output != null)
						output.Close();

					output = null;
				}
				
				// turn buttons back on
				if (!this.CalledFromWizard)
				{
					this.Buttons.CancelBtn.Text = "Close";
					Buttons.NextBtn.Enabled = true;
				}
				
				// Closing with DialogResult Yes tells the caller of the filename constructor that
				// the export succeeded.
				if (this.ExitAfterSave)
				{
					this.DialogResult = DialogResult.Yes;
					this.Close();
				}

				Buttons.NextBtn.Enabled = true;
			}
			catch (IOException ioe)
			{
				global.Logger.ShowError("IO Error Saving file " + this.filename + ": " + ioe.Message);
				
				DataSaved.Text = "Error Saving file:  " + ioe.Message;
				DataSaved.ForeColor = System.Drawing.Color.Red;
			}
			catch (SqlException se)
			{
				global.Logger.ShowError("SQL Error Saving file " + this.filename + ": " + se.Message);
				
				DataSaved.Text = "Error Saving file:  " + se.Message;
				DataSaved.ForeColor = System.Drawing.Color.Red;
			}
			catch (Exception e)
			{
				global.Logger.ShowError("Error Saving file " + this.filename + ": " + e.Message);
				
				DataSaved.Text = "Error Saving file:  " + e.Message;
				DataSaved.ForeColor = System.Drawing.Color.Red;
				Buttons.NextBtn.ForeColor = System.Drawing.Color.Red;
			}
			finally
			{
				// Any failure in exit-after-save mode sets DialogResult to Cancel, so that caller
				// gets an answer too.
				if (this.ExitAfterSave && this.DialogResult != DialogResult.Yes)
					this.DialogResult = DialogResult.Cancel;   // the command line's export failed: close, don't wait
				if (conn != null && conn.State == System.Data.ConnectionState.Open)
					conn.Close();
				if (procConn != null && procConn.State == System.Data.ConnectionState.Open)
					procConn.Close();
				if (diagConn != null && diagConn.State == System.Data.ConnectionState.Open)
					diagConn.Close();
				if (expConn != null && expConn.State == System.Data.ConnectionState.Open)
					expConn.Close();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released here, and only when called from Dispose rather
			// than a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BrowseDataBtn = new System.Windows.Forms.Button();
			this.Instructions = new System.Windows.Forms.Label();
			this.SaveMappingLabel = new System.Windows.Forms.Label();
			this.SaveDataLabel = new System.Windows.Forms.Label();
			this.MappingInstructions = new System.Windows.Forms.Label();
			this.BrowseMappingBtn = new System.Windows.Forms.Button();
			this.QIDFileBrowser = new System.Windows.Forms.SaveFileDialog();
			this.MappingFileBrowser = new System.Windows.Forms.SaveFileDialog();
			this.DataSaved = new System.Windows.Forms.Label();
			this.MappingSaved = new System.Windows.Forms.Label();
			this.Windowtitle = new System.Windows.Forms.Label();
			this.IncludeIndicators = new System.Windows.Forms.CheckBox();
			this.IncludeComorbidities = new System.Windows.Forms.CheckBox();
			this.IncludeExpectedRates = new System.Windows.Forms.CheckBox();
			this.ByPosition = new System.Windows.Forms.RadioButton();
			this.ByName = new System.Windows.Forms.RadioButton();
			this.IncludeDischargeData = new System.Windows.Forms.CheckBox();
			this.IncludeProcAndDiag = new System.Windows.Forms.CheckBox();
			this.SelectItemsLabel = new System.Windows.Forms.Label();
			this.IncludePatientId = new System.Windows.Forms.CheckBox();
			this.IncludeTempFlags = new System.Windows.Forms.CheckBox();
			this.SaveOnlySampledCasesBtn = new System.Windows.Forms.Button();
			this.IncludePOA = new System.Windows.Forms.CheckBox();
			this.WorkArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
			this.SuspendLayout();
			// 
			// ProgressPanel
			// 
			this.ProgressPanel.Size = new System.Drawing.Size(144, 587);
			// 
			// WorkArea
			// 
			this.WorkArea.Controls.Add(this.IncludePOA);
			this.WorkArea.Controls.Add(this.SaveOnlySampledCasesBtn);
			this.WorkArea.Controls.Add(this.IncludeTempFlags);
			this.WorkArea.Controls.Add(this.IncludePatientId);
			this.WorkArea.Controls.Add(this.SelectItemsLabel);
			this.WorkArea.Controls.Add(this.IncludeProcAndDiag);
			this.WorkArea.Controls.Add(this.IncludeDischargeData);
			this.WorkArea.Controls.Add(this.ByName);
			this.WorkArea.Controls.Add(this.ByPosition);
			this.WorkArea.Controls.Add(this.IncludeExpectedRates);
			this.WorkArea.Controls.Add(this.IncludeComorbidities);
			this.WorkArea.Controls.Add(this.IncludeIndicators);
			this.WorkArea.Controls.Add(this.Windowtitle);
			this.WorkArea.Controls.Add(this.MappingSaved);
			this.WorkArea.Controls.Add(this.DataSaved);
			this.WorkArea.Controls.Add(this.BrowseMappingBtn);
			this.WorkArea.Controls.Add(this.MappingInstructions);
			this.WorkArea.Controls.Add(this.SaveDataLabel);
			this.WorkArea.Controls.Add(this.SaveMappingLabel);
			this.WorkArea.Controls.Add(this.BrowseDataBtn);
			this.WorkArea.Controls.Add(this.Instructions);
			this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
			this.WorkArea.Size = new System.Drawing.Size(529, 587);
			// 
			// Buttons
			// 
			this.Buttons.Location = new System.Drawing.Point(0, 632);
			this.Buttons.Size = new System.Drawing.Size(673, 32);
			// 
			// Banner
			// 
			this.Banner.Size = new System.Drawing.Size(673, 46);
			// 
			// BrowseDataBtn
			// 
			this.BrowseDataBtn.Location = new System.Drawing.Point(88, 357);
			this.BrowseDataBtn.Name = "BrowseDataBtn";
			this.BrowseDataBtn.Size = new System.Drawing.Size(168, 24);
			this.BrowseDataBtn.TabIndex = 13;
			this.BrowseDataBtn.Text = "Save Data To File (CSV)";
			this.BrowseDataBtn.Click += new System.EventHandler(this.BrowseBtn_Click);
			// 
			// Instructions
			// 
			this.Instructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Instructions.Location = new System.Drawing.Point(88, 96);
			this.Instructions.Name = "Instructions";
			this.Instructions.Size = new System.Drawing.Size(400, 32);
			this.Instructions.TabIndex = 11;
			this.Instructions.Text = "Save your data in the QI format.  This is not mandatory.  Your data will remain u" +
				"ntil you load a new data file -- even after you quit the program.";
			// 
			// SaveMappingLabel
			// 
			this.SaveMappingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SaveMappingLabel.ForeColor = System.Drawing.Color.DarkBlue;
			this.SaveMappingLabel.Location = new System.Drawing.Point(49, 391);
			this.SaveMappingLabel.Name = "SaveMappingLabel";
			this.SaveMappingLabel.Size = new System.Drawing.Size(162, 23);
			this.SaveMappingLabel.TabIndex = 14;
			this.SaveMappingLabel.Text = "Save Data Mapping";
			// 
			// SaveDataLabel
			// 
			this.SaveDataLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SaveDataLabel.ForeColor = System.Drawing.Color.DarkBlue;
			this.SaveDataLabel.Location = new System.Drawing.Point(56, 64);
			this.SaveDataLabel.Name = "SaveDataLabel";
			this.SaveDataLabel.Size = new System.Drawing.Size(100, 23);
			this.SaveDataLabel.TabIndex = 16;
			this.SaveDataLabel.Text = "Save Data";
			// 
			// MappingInstructions
			// 
			this.MappingInstructions.Location = new System.Drawing.Point(88, 414);
			this.MappingInstructions.Name = "MappingInstructions";
			this.MappingInstructions.Size = new System.Drawing.Size(352, 32);
			this.MappingInstructions.TabIndex = 18;
			this.MappingInstructions.Text = "Save your data mapping and crosswalk information.  This may be used to load addi" +
				"tional files in the same format.";
			// 
			// BrowseMappingBtn
			// 
			this.BrowseMappingBtn.Location = new System.Drawing.Point(88, 534);
			this.BrowseMappingBtn.Name = "BrowseMappingBtn";
			this.BrowseMappingBtn.Size = new System.Drawing.Size(112, 24);
			this.BrowseMappingBtn.TabIndex = 20;
			this.BrowseMappingBtn.Text = "Save Mapping";
			this.BrowseMappingBtn.Click += new System.EventHandler(this.BrowseMappingBtn_Click);
			// 
			// QIDFileBrowser
			// 
			this.QIDFileBrowser.DefaultExt = "csv";
			this.QIDFileBrowser.Filter = "QI Data Files (*.csv) | *.csv";
			this.QIDFileBrowser.Title = "Save Quality Indicator Data";
			// 
			// MappingFileBrowser
			// 
			this.MappingFileBrowser.DefaultExt = "qim";
			this.MappingFileBrowser.Filter = "QI Mapping Files (*.qim) | *.qim";
			this.MappingFileBrowser.Title = "Save Data Mapping";
			// 
			// DataSaved
			// 
			this.DataSaved.Location = new System.Drawing.Point(80, 216);
			this.DataSaved.Name = "DataSaved";
			this.DataSaved.Size = new System.Drawing.Size(416, 56);
			this.DataSaved.TabIndex = 21;
            this.DataSaved.Visible = false;
			// 
			// MappingSaved
			// 
			this.MappingSaved.Location = new System.Drawing.Point(88, 454);
			this.MappingSaved.Name = "MappingSaved";
			this.MappingSaved.Size = new System.Drawing.Size(424, 40);
			this.MappingSaved.TabIndex = 22;
			this.MappingSaved.Visible = false;
			// 
			// Windowtitle
			// 
			this.Windowtitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Windowtitle.Location = new System.Drawing.Point(24, 16);
			this.Windowtitle.Name = "Windowtitle";
			this.Windowtitle.Size = new System.Drawing.Size(280, 23);
			this.Windowtitle.TabIndex = 25;
			this.Windowtitle.Text = "Save Data and Mapping";
			// 
			// IncludeIndicators
			// 
			this.IncludeIndicators.Checked = true;
			this.IncludeIndicators.CheckState = System.Windows.Forms.CheckState.Checked;
			this.IncludeIndicators.Location = new System.Drawing.Point(112, 224);
			this.IncludeIndicators.Name = "IncludeIndicators";
			this.IncludeIndicators.Size = new System.Drawing.Size(200, 24);
			this.IncludeIndicators.TabIndex = 24;
			this.IncludeIndicators.Text = "Indicator Flags";
			this.IncludeIndicators.CheckedChanged += new System.EventHandler(this.IncludeIndicators_CheckedChanged);
			// 
			// IncludeComorbidities
			// 
			this.IncludeComorbidities.Location = new System.Drawing.Point(112, 248);
			this.IncludeComorbidities.Name = "IncludeComorbidities";
			this.IncludeComorbidities.Size = new System.Drawing.Size(240, 24);
			this.IncludeComorbidities.TabIndex = 0;
			this.IncludeComorbidities.Text = "Adult and Pediatric Comorbidities";
			// 
			// IncludeExpectedRates
			// 
			this.IncludeExpectedRates.Location = new System.Drawing.Point(112, 272);
			this.IncludeExpectedRates.Name = "IncludeExpectedRates";
			this.IncludeExpectedRates.Size = new System.Drawing.Size(384, 24);
			this.IncludeExpectedRates.TabIndex = 26;
			this.IncludeExpectedRates.Text = "Discharge Level Predicted Probabilities (Provider Indicators)";
			// 
			// ByPosition
			// 
			this.ByPosition.Location = new System.Drawing.Point(96, 470);
			this.ByPosition.Name = "ByPosition";
			this.ByPosition.Size = new System.Drawing.Size(248, 24);
			this.ByPosition.TabIndex = 27;
			this.ByPosition.Text = "Recognize Columns By Position";
			// 
			// ByName
			// 
			this.ByName.Location = new System.Drawing.Point(96, 494);
			this.ByName.Name = "ByName";
			this.ByName.Size = new System.Drawing.Size(248, 24);
			this.ByName.TabIndex = 28;
			this.ByName.Text = "Recognize Columns By Column Name";
			// 
			// IncludeDischargeData
			// 
			this.IncludeDischargeData.Checked = true;
			this.IncludeDischargeData.CheckState = System.Windows.Forms.CheckState.Checked;
			this.IncludeDischargeData.Location = new System.Drawing.Point(112, 152);
			this.IncludeDischargeData.Name = "IncludeDischargeData";
			this.IncludeDischargeData.Size = new System.Drawing.Size(200, 24);
			this.IncludeDischargeData.TabIndex = 29;
			this.IncludeDischargeData.Text = "Discharge Data";
			// 
			// IncludeProcAndDiag
			// 
			this.IncludeProcAndDiag.Checked = true;
			this.IncludeProcAndDiag.CheckState = System.Windows.Forms.CheckState.Checked;
			this.IncludeProcAndDiag.Location = new System.Drawing.Point(112, 176);
			this.IncludeProcAndDiag.Name = "IncludeProcAndDiag";
			this.IncludeProcAndDiag.Size = new System.Drawing.Size(264, 24);
			this.IncludeProcAndDiag.TabIndex = 30;
			this.IncludeProcAndDiag.Text = "Procedure and Diagnosis Codes";
			this.IncludeProcAndDiag.CheckedChanged += new System.EventHandler(this.IncludeProcAndDiag_CheckedChanged);
			// 
			// SelectItemsLabel
			// 
			this.SelectItemsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SelectItemsLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.SelectItemsLabel.Location = new System.Drawing.Point(88, 128);
			this.SelectItemsLabel.Name = "SelectItemsLabel";
			this.SelectItemsLabel.Size = new System.Drawing.Size(160, 23);
			this.SelectItemsLabel.TabIndex = 31;
			this.SelectItemsLabel.Text = "Select Items to Include:";
			// 
			// IncludePatientId
			// 
			this.IncludePatientId.Location = new System.Drawing.Point(112, 296);
			this.IncludePatientId.Name = "IncludePatientId";
			this.IncludePatientId.Size = new System.Drawing.Size(328, 24);
			this.IncludePatientId.TabIndex = 32;
			this.IncludePatientId.Text = "Patient Identifier Data    (Medical Id, Birth Date, etc)";
			// 
			// IncludeTempFlags
			// 
			this.IncludeTempFlags.Location = new System.Drawing.Point(112, 320);
			this.IncludeTempFlags.Name = "IncludeTempFlags";
			this.IncludeTempFlags.Size = new System.Drawing.Size(328, 24);
			this.IncludeTempFlags.TabIndex = 33;
			this.IncludeTempFlags.Text = "Temporary Flag Variables";
			// 
			// SaveOnlySampledCasesBtn
			// 
			this.SaveOnlySampledCasesBtn.Location = new System.Drawing.Point(292, 357);
			this.SaveOnlySampledCasesBtn.Name = "SaveOnlySampledCasesBtn";
			this.SaveOnlySampledCasesBtn.Size = new System.Drawing.Size(168, 24);
			this.SaveOnlySampledCasesBtn.TabIndex = 34;
			this.SaveOnlySampledCasesBtn.Text = "Save Only Sampled Cases";
			this.SaveOnlySampledCasesBtn.Click += new System.EventHandler(this.SaveOnlySampledCasesBtn_Click);
			// 
			// IncludePOA
			// 
			this.IncludePOA.Enabled = false;
			this.IncludePOA.Location = new System.Drawing.Point(136, 200);
			this.IncludePOA.Name = "IncludePOA";
			this.IncludePOA.Size = new System.Drawing.Size(264, 24);
			this.IncludePOA.TabIndex = 35;
			this.IncludePOA.Text = "Present on Admission";
			// 
			// WSaveData
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(673, 664);
			this.Name = "WSaveData";
			this.Text = "Save Data and Mapping (optional)";
			this.WorkArea.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Keeps the same rule as the constructor: POA can only be chosen while procedure and
		/// diagnosis codes are included, and unchecking them also clears POA.
		/// </summary>
		private void IncludeProcAndDiag_CheckedChanged(object sender, EventArgs e) {
			if (this.IncludeProcAndDiag.Checked) {
				this.IncludePOA.Enabled = true;
			} else {
				this.IncludePOA.Checked = false;
				this.IncludePOA.Enabled = false;
			}
		}
	}
}
