/*
 * Shows the discharge records for one quality indicator in a paged grid read from SQL Server, and
 * can export the whole filtered set to CSV. Indicators load once at construction. Picking a module
 * fills the indicator list, and picking an indicator, display option or search rebuilds a shared
 * WHERE filter, counts the matching rows, repaginates and fetches the current page. Paging is
 * keyed on row_number: each fetched page stores its last row_number in pageEnds, and the next page
 * asks for the TOP n rows above the previous page's end. A second constructor makes the same
 * selections in code and writes a file, setting BatchErrorOccurred on failure.
 */
namespace QUALANIX
{
	using System;
	using System.IO;
	using System.Collections;
	using System.Drawing;
	using System.Data;
	using System.Data.SqlClient;
	using System.Windows.Forms;
	using CPHRE.DataApplicationBlock;
	using Microsoft.ApplicationBlocks.Data;

	/// <summary>
	/// Holds the selection, filter and paging state shared by the query methods below, and the one
	/// connection that each query opens and closes again.
	/// </summary>
	public class PatientReporting:Form
	{

		private System.ComponentModel.Container components;
		private System.Windows.Forms.ComboBox IndicatorSelector;
		private System.Windows.Forms.ComboBox ModuleSelector;
		private System.Windows.Forms.Label IndicatorLabel;
		private System.Windows.Forms.Label ModuleLabel;
		private System.Windows.Forms.GroupBox SelectorBox;
		private System.Windows.Forms.Label DisplayLabel;
		private System.Data.SqlClient.SqlConnection conn;
		private System.Windows.Forms.ComboBox SelectWhatToInclude;
		protected System.Windows.Forms.Panel WorkArea;
		protected PictureBox Banner;
		private DataGrid Data;

		/// <summary>
		/// Every visible Indicator read by GetIndicators, in module then number order;
		/// ModuleSelector_SelectedIndexChanged filters it by module.
		/// </summary>
		ArrayList indicators = new ArrayList();
		ArrayList modules = new ArrayList();
		/// <summary>
		/// The page currently bound to the grid; Data_DoubleClick indexes its rows by the grid's
		/// current row.
		/// </summary>
		DataSet GridDataSet = null;
		string module;
		/// <summary>
		/// Stays null until an indicator is picked; the paging and refresh methods return early
		/// while it is null.
		/// </summary>
		Indicator selectedIndicator = null;

		private System.Windows.Forms.Label RowsPerPageLabel;
		private System.Windows.Forms.ComboBox RowsPerPage;
		private ReportButtons Buttons;
		private System.Windows.Forms.SaveFileDialog FilenameDialog;
		private System.Windows.Forms.Label LabelRecords;
		private System.Windows.Forms.Label RecordCount;
		private System.Windows.Forms.Label instructions;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox SearchFor;
		private System.Windows.Forms.Button SearchBtn;

		/// <summary>
		/// The Need flags say which optional columns the current selection calls for, and the
		/// CurrentlyDisplaying flags record what SetupColumns last built, so the grid style is
		/// rebuilt only when they differ.
		/// </summary>
		private bool NeedExclusions = true;
		private bool NeedDenominator = true;
		private bool NeedsExpectedRate = true;
		private bool NeedWtnNum = true;

		/// <summary>
		/// Set by Pallative() on each refresh; when false for an mcmc indicator, rows with the _pal
		/// flag set count as excluded.
		/// </summary>
		private bool PallativeIndicator = false;
		
		private bool CurrentlyDisplayingExclusions = false;
		private bool CurrentlyDisplayingDenominators = false;
		private bool CurrentlyDisplayingExpectedRate = false;
		private bool CurrentlyDisplayingWeightedNumerator = false;

		/// <summary>
		/// These texts are both the combo box items and the keys matched in
		/// ChangeFilterOrIndicator, so a change to one must be made in both places.
		/// </summary>
		const string SelectDenominator = "Population at Risk";
		const string SelectNumerator = "Outcome of Interest";
		const string SelectTotalDenominator = "Population at Risk Before Exclusions";
		const string SelectTotalNumerator = "Outcome of Interest Before Exclusions";
		const string SelectAll = "All Discharges";

		private System.Windows.Forms.ToolTip tip;

		/// <summary>
		/// Set when the batch constructor cannot find the module or indicator, and by WriteData
		/// when an export fails.
		/// </summary>
		public bool BatchErrorOccurred = false;

		/// <summary>
		/// True while IndicatorSelector rebuilds SelectWhatToInclude, so the display handler skips
		/// its refresh and only one refresh runs, at the end.
		/// </summary>
		bool indicatorChanging = false;

		/// <summary>
		/// currentPage is zero-based; pageEnds[i] holds the row_number of the last row on page i
		/// once that page has been fetched.
		/// </summary>
		int currentPage = 0;
		int rowsPerPage = 25;
		int totalRows = 0;
		int numPages = 0;
		int [] pageEnds;
		/// <summary>
		/// The WHERE body, without the keyword, built by ChangeFilterOrIndicator and reused by the
		/// count, the page query and the export.
		/// </summary>
		string queryFilter = null;
		private TextBox txtPOArates;

		public PatientReporting()
		{
			// InitializeComponent must run first, since SetupButtons fills RowsPerPage and the
			// selectors' handlers are wired there.
			InitializeComponent();
			SetupButtons();

			// The connection stays closed between queries; each method opens it if needed and
			// closes it in its finally block.
			conn = new SqlConnection(global.ExtractStringFromSS(global. dbSecureConnString ));

			SelectWhatToInclude.Items.Add(SelectDenominator);
			SelectWhatToInclude.Items.Add(SelectNumerator);
			SelectWhatToInclude.Items.Add(SelectTotalDenominator);
			SelectWhatToInclude.Items.Add(SelectTotalNumerator);
			SelectWhatToInclude.Items.Add(SelectAll);
			// This raises the display handler, but ChangeFilterOrIndicator returns at once because
			// no indicator is selected yet.
			SelectWhatToInclude.SelectedIndex = 0;
			Buttons.CancelBtn.DialogResult = DialogResult.No;

			// Retrieve available indicators...
			GetIndicators();

			// With every Need flag still true, the first table style holds all the optional
			// columns.
			SetupColumns();

			tip = new ToolTip();
			tip.SetToolTip(Data,"Select the module and number to display the cases for an indicator.");

			Data.DoubleClick += new EventHandler(this.Data_DoubleClick);

		}

		/// <summary>
		/// Runs the default constructor first, so indicators and modules are already loaded. The
		/// DialogResult is set to Wizard.ErrorResult before any step, and RecordSelect.Denominator
		/// maps to index 0 while any other value picks index 1.
		/// </summary>
		public PatientReporting(string filename, string module, int indicatorNumber, RecordSelect sel):this()
		{
			global.Logger.iAmAt("In PatientReporting Batch Constructor, Batchmode = "  + global.BatchMode);
			this.DialogResult = Wizard.ErrorResult;
			// Set up params as given in arguments to this constructor.
			if (sel == RecordSelect.Denominator)
				SelectWhatToInclude.SelectedIndex = 0;
			else
				SelectWhatToInclude.SelectedIndex = 1;

			// Find the module in the selector.
			int find = -1;
			for (int i = 0; i < modules.Count; i++)
				if ( ((string)modules[i]).Equals(module))
					find = i;
			// With no matching module, nothing is selected and no file is written.
			if ( find < 0)
			{
				BatchErrorOccurred = true;
				return;
			}
			
			// Selecting the module raises its handler, which fills IndicatorSelector; the search
			// below relies on that list.
			ModuleSelector.SelectedIndex = find;
			
			find = -1;
			for (int i = 0; i < IndicatorSelector.Items.Count; i++)
			{
				Indicator ind = (Indicator) IndicatorSelector.Items[i];
				if (ind.indicatorNumber == indicatorNumber)
					find = i;
			}
			
			if ( find < 0)
			{
				global.Logger.ShowError("Invalid indicator selection: " + indicatorNumber);
				BatchErrorOccurred = true;
				return;
			}
			
			// This raises the indicator handler, which may reshape the display list and then runs
			// the count and first page. For an indicator whose denominator is not summarized,
			// indices 0 and 1 both land on Outcome of Interest.
			IndicatorSelector.SelectedIndex = find;
			WriteData(filename);
		}

		/// <summary>
		/// Builds the bottom button bar, wires its handlers and fills the page-size choices.
		/// </summary>
		public void SetupButtons()
		{
			Buttons = new ReportButtons();
			Buttons.Parent = this;
			Buttons.BackColor= Color.LightSteelBlue;
			Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
			Buttons.Location = new System.Drawing.Point(0, 424);
			Buttons.Name = "Buttons";
			Buttons.Size = new Size(570,32);
			Buttons.Visible = true;
			Buttons.ExportAllBtn.Click +=new EventHandler(ExportAllBtn_Click);
			Buttons.ExportSelected.Click +=new EventHandler(ExportSelected_Click);
			Buttons.BackBtn.Click +=new EventHandler(BackBtn_Click);
			Buttons.NextBtn.Click +=new EventHandler(NextBtn_Click);
			Buttons.HelpBtn.Click +=new EventHandler(HelpBtn_Click);
			Buttons.CancelBtn.Click +=new EventHandler(CancelBtn_Click);

			Buttons.ExportSelected.Visible = false;

			RowsPerPage.Items.Add(25);
			RowsPerPage.Items.Add(100);
			RowsPerPage.Items.Add(500);
			RowsPerPage.Items.Add(2000);
			RowsPerPage.Items.Add(10000);
			RowsPerPage.Items.Add(50000);

			RowsPerPage.SelectedIndex = 0;
			// Selects the entry that matches rowsPerPage, 25 by default.
			for (int i = 0; i < RowsPerPage.Items.Count; i++)
				if (RowsPerPage.Items[i].ToString().Equals(this.rowsPerPage.ToString()))
					RowsPerPage.SelectedIndex = i;
			
			// Attached after the initial selection, so filling the list does not trigger a
			// repagination.
			RowsPerPage.SelectedIndexChanged += new EventHandler(this.RowsPerPage_SelectedIndexChanged);
		}


		/// <summary>
		/// Reads the visible indicators, ordered by module and number, into indicators, and builds
		/// the distinct module list from the points where the module changes.
		/// </summary>
		private void GetIndicators()
		{
			SqlCommand cmd = null;
			SqlDataReader dr = null;
			try
			{
				if (conn.State != ConnectionState.Open)
					conn.Open();

				// Load idicators
				string query = 
					"SELECT i.module, i.indicator_number, i.name, i.colname, " + 
					"	i.total_numerator, i.total_denominator, i.summarize_den, i.risk_adjust_discharge, i.id, i.risk_adj_method " + 
					" FROM indicators i " +
					" WHERE i.is_visible = 'Y' " +
					" ORDER BY i.module, i.indicator_number ";
				cmd = new SqlCommand(query, conn);
				dr = cmd.ExecuteReader();

				// Rows arrive grouped by module, so any value that differs from the first module
				// starts the list.
				string currentMod = "blah";
				while(dr.Read())
				{
					string module = dr.GetString(0);
					if (!module.Equals(currentMod))
					{
						currentMod = module;
						modules.Add(module);
					}
					// GetInt16 and the byte unbox below need the columns to come back as smallint
					// and tinyint; another type throws.
					int number = dr.GetInt16(1);
					int id = (byte)dr["id"];
					string name = dr.GetString(2);
					string column = dr.GetString(3);
					bool summarizeDenominator = !dr.IsDBNull(6) && dr.GetString(6).Equals("Y");
					bool riskAdjustDischarge = !(dr["risk_adjust_discharge"] == System.DBNull.Value) && ((string)dr["risk_adjust_discharge"]).Equals("Y");
					string riskAdjMethod = (dr["risk_adj_method"] == System.DBNull.Value ? "" : dr["risk_adj_method"].ToString());
					
					// Make name the right length...
					if (!dr.IsDBNull(4))
					{
						string results = "(" + dr[4].ToString();
						if (!dr.IsDBNull(5))
							results += "/" + dr[5].ToString();
						results += ")";
						if (number < 10)
							results = " " + results;
						name = name.PadRight(70,' ')+ " " + results;

					}

					Indicator ind = new Indicator(module, number, id, name, column, summarizeDenominator, riskAdjustDischarge, riskAdjMethod);

					this.indicators.Add(ind);
				}
			}
			catch(SqlException sex)
			{
				global.Logger.ShowError(sex);
			}
			finally
			{
				if ((dr != null) && (!dr.IsClosed))
					dr.Close();
				if ((conn != null) && (conn.State == ConnectionState.Open))
					conn.Close();
			}

			try
			{
				foreach(string m in modules)
					ModuleSelector.Items.Add(m);
			}
			catch(Exception ex)
			{
				global.Logger.ShowError(ex);
			}
		}

		/// <summary>
		/// The main refresh. It sets the filter for the display choice, for example colname "C"
		/// with Outcome of Interest gives "C = 1 ", then counts, repaginates, loads page one and
		/// rebuilds the columns when needed.
		/// </summary>
		private void ChangeFilterOrIndicator()
		{
			if (selectedIndicator == null)
				return;
			this.NeedsExpectedRate = selectedIndicator.riskAdjustDischarge;

			#region Denominators and Numerators

			if ( SelectDenominator.Equals(SelectWhatToInclude.SelectedItem.ToString()) )
			{
				queryFilter = selectedIndicator.colname + " IS NOT NULL ";
				this.NeedExclusions = false;
			}
			else if ( SelectNumerator.Equals(SelectWhatToInclude.SelectedItem.ToString()) )
			{
				queryFilter = selectedIndicator.colname + " = 1 ";
				this.NeedExclusions = false;
			}
			else if ( SelectTotalDenominator.Equals(SelectWhatToInclude.SelectedItem.ToString()) )
			{
				// The before-exclusions choices test the colname_noex column, and they show the
				// Excluded column.
				queryFilter = selectedIndicator.colname + "_noex IS NOT NULL ";
				this.NeedExclusions = true;
			}
			else if ( SelectTotalNumerator.Equals(SelectWhatToInclude.SelectedItem.ToString()) )
			{
				this.NeedExclusions = true;
				queryFilter = selectedIndicator.colname + "_noex = 1 ";
			}
			else if ( SelectAll.Equals(SelectWhatToInclude.SelectedItem.ToString()) )
			{
				this.NeedExclusions = true;
				queryFilter = " 1 = 1";
			}

			#endregion


			// Only mcmc risk adjustment shows the weighted numerator column.
			this.NeedWtnNum = selectedIndicator.riskAdjustMethod.Equals("mcmc");
			
			this.PallativeIndicator = Pallative();
			bool isMCMCIndicator = selectedIndicator.riskAdjustMethod.Equals("mcmc");
			// For an mcmc indicator outside Pallative()'s list, when excluded rows are not shown,
			// rows with _pal = 1 are dropped; null _pal rows are kept.
			if(isMCMCIndicator  && !this.NeedExclusions && !PallativeIndicator)
                this.queryFilter = queryFilter + " And (" + selectedIndicator.colname + "_pal = 0 Or " + selectedIndicator.colname + "_pal is null) ";

			// The cleaned search text is matched anywhere within key_id.
			string searchText = global.CleanSQLString(SearchFor.Text.Trim() );
			if(searchText.Length > 0)
			{
				
				queryFilter += " AND key_id like '%" + searchText + "%'";
			}

			// Figure out the count.

			try
			{
				if (conn.State != ConnectionState.Open)
					conn.Open();

				string cmdstr = "SELECT COUNT(*) FROM discharge_main WHERE " + queryFilter;
				SqlCommand cmd = new SqlCommand(cmdstr, conn);
				// If the count fails, totalRows keeps its previous value and paging uses it.
				totalRows = (int) cmd.ExecuteScalar();
			}
			catch(SqlException sex)
			{
				global.Logger.ShowError(sex);
			}
			finally
			{
				if ((conn != null) && (conn.State == ConnectionState.Open))
					conn.Close();
			}
			RecordCount.Text = totalRows.ToString();
			// Repaginate resets to page 0 and empties pageEnds before the first page is fetched.
			this.Repaginate();

			UpdateDataGrid();

			if (NeedExclusions != CurrentlyDisplayingExclusions || 
				NeedDenominator != CurrentlyDisplayingDenominators || 
				NeedsExpectedRate != CurrentlyDisplayingExpectedRate)
				SetupColumns();
		}

		/// <summary>
		/// Page n+1 depends on pageEnds[n], which the fetch of the current page filled in. With
		/// numPages 3 and currentPage 2, it shows the last-page message.
		/// </summary>
		private void GoNextPage()
		{
			if (selectedIndicator == null)
				return;
			if ((currentPage + 1) >= numPages)
			{
				MessageBox.Show("You are at the last page");
				return;
			}
			currentPage++;
			UpdateDataGrid();
		}

		/// <summary>
		/// Going back re-queries from pageEnds[currentPage-1], which is still held from the forward
		/// pass.
		/// </summary>
		private void GoPrevPage()
		{
			if ((selectedIndicator == null) || (currentPage < 1))
				return;
			currentPage--;
			UpdateDataGrid();
		}

		private void ChangeRowsPerPage()
		{
			Repaginate();
			UpdateDataGrid();
		}

		/// <summary>
		/// With nothing selected it takes the saved option and tries to select the matching entry;
		/// otherwise it saves the selection back to global.options.
		/// </summary>
		private void Repaginate()
		{
			if (this.RowsPerPage.SelectedItem == null)
			{
				rowsPerPage = global.options.RowPerReportPage;
				for (int i = 0; i < RowsPerPage.Items.Count; i++)
					if (RowsPerPage.Items[i].ToString().Equals(this.rowsPerPage.ToString()))
						RowsPerPage.SelectedIndex = i;
			
			}
			else
			{
				rowsPerPage = (int) RowsPerPage.SelectedItem;
				global.options.RowPerReportPage = rowsPerPage;						
			}

			// For example, 60 rows at 25 per page gives Ceiling(2.4) = 3 pages. With 0 rows there
			// are 0 pages, and UpdateDataGrid shows "No Data".
			numPages = Convert.ToInt32(Math.Ceiling((double)totalRows / (double) rowsPerPage));
			currentPage = 0;
			pageEnds = new int[numPages];
		}

		/// <summary>
		/// Fetches the current page and binds it to the grid, then stores the page's last
		/// row_number for the next forward step.
		/// </summary>
		private void UpdateDataGrid()
		{
			if (selectedIndicator == null)
				return;

			txtPOArates.Visible = (this.selectedIndicator.riskAdjustMethod.Equals("mcmc") ? true : false);
			
			// Leave out pallitative care cases when NOT using POA
			bool usePAL = (this.selectedIndicator.riskAdjustMethod.Equals("mcmc") && !this.PallativeIndicator );
			// With usePAL, the _pal rows are marked excluded, lose their denominator, and get a
			// null numerator.
			string exAddendum = (usePAL? " Or " + selectedIndicator.colname + "_pal = 1 " :"");
			string numAddendum = (usePAL? " When " + selectedIndicator.colname + "_pal = 1 Then null " : "");

			tip.SetToolTip(Data, "Highlight rows with the mouse, then type Ctrl-C to copy to the clipboard.");
			SqlCommand cmd = null;
			try
			{
				if (conn.State != ConnectionState.Open)
					conn.Open();

				// Update page label
				if (numPages > 0)
					Buttons.NowShowing.Text = "Page " + (currentPage + 1) + " of " + numPages;
				else
					Buttons.NowShowing.Text = "No Data";

				// On page 0, -1 lets every row_number through; otherwise, if page 0 ended at row
				// 57, page 1 asks for row_number > 57.
				int first = (currentPage < 1 ? -1 : pageEnds[currentPage-1]);
				string filter =  (queryFilter == null ? "" : " AND ") +  " discharge_main.row_number > " + first;
				string orderby = " ORDER BY discharge_main.row_number ";

				// TOP with ORDER BY row_number gives the next rowsPerPage rows after the key.
				// "WHEN 1 = 0" never matches; it only gives the optional _pal WHEN clause a place
				// to go.
				string query = "SELECT TOP " + rowsPerPage + // SQLServer cannot simply do limits...
					" discharge_main.row_number, key_id as \"key\", hospid, age, sex, mdc, " + 
					" CASE WHEN drg_ver > 24 THEN ms_drg ELSE drg END As drg, drg_ver, " +
					" CASE WHEN (" + selectedIndicator.colname + " is null " + 
					"  				AND " + selectedIndicator.colname + "_noex is not null) " + exAddendum + 
					" 					THEN 'X' " +
					" 					ELSE null END AS Excluded " +
					" , CASE WHEN " + selectedIndicator.colname + " is null " + exAddendum + " THEN null " + 
					"  				ELSE 1 END AS Denominator " +
					" , CASE When 1 = 0 THEN null " + numAddendum + " ELSE " +
					"  CAST(" + selectedIndicator.colname + 
					"				AS tinyint) END AS Numerator ";

				string joins = " FROM discharge_main ";

				// Risk-adjusted indicators left-join this indicator's expected values; discharges
				// with no match get nulls in wtd_num, predicted and weight.
				if (selectedIndicator.riskAdjustDischarge) 
				{
					joins += " LEFT OUTER JOIN discharge_expected de ON de.row_number = discharge_main.row_number ";
					joins += " AND de.indicator_id = " + selectedIndicator.id;
                    query += ", CASE When 1 = 0 Then null " + numAddendum + 
						" ELSE de.wtd_num END AS [wtd_num]" +
						", de.rate AS predicted" +
						", de.weight AS weight ";
				}

				string cmdstr = query + joins +
					" WHERE " + queryFilter + filter + orderby;

				global.Logger.ShowQuery("Get discharges", cmdstr);

				cmd = new SqlCommand(cmdstr, conn);
				SqlDataAdapter da = new SqlDataAdapter();
				da.TableMappings.Add("Table", "discharge_main");

				cmd.CommandType = CommandType.Text;	
				da.SelectCommand = cmd;
				GridDataSet = new DataSet("discharge_main");
				da.Fill(GridDataSet);

				// Associate the Data grid with data table 
				Data.SetDataBinding(GridDataSet, "discharge_main");

				// Column 0 is row_number. An empty page leaves its pageEnds entry as it was.
				int len = GridDataSet.Tables[0].Rows.Count;
				int last = 0;
				if (len > 0 )
				{
					last = (int)GridDataSet.Tables[0].Rows[len-1].ItemArray[0];
					pageEnds[currentPage] = last;
				}
			}
			catch(SqlException sex)
			{
				global.Logger.ShowError(sex);
			}
			finally
			{
				if ((conn != null) && (conn.State == ConnectionState.Open))
					conn.Close();
			}
		}

		/// <summary>
		/// Builds the same columns as UpdateDataGrid, but without TOP or the page key, so the whole
		/// filtered set is written in row_number order. The headings follow the SELECT column
		/// order.
		/// </summary>
		private void WriteData(string filename)
		{
			try
			{
				if ( SelectWhatToInclude.SelectedItem == null
					|| ModuleSelector.SelectedItem == null
					|| IndicatorSelector.SelectedItem == null	)
				{
					MessageBox.Show("You must select a report first");
					return;
				}

				string joins = " FROM discharge_main ";
				string orderby = " ORDER BY discharge_main.row_number ";
				string headings = "Row Number, Key, Hospital Id, Age, Sex, MDC, DRG, DRG Version, Excluded, Denominator, Numerator";

				bool usePAL = (this.selectedIndicator.riskAdjustMethod.Equals("mcmc") && !this.PallativeIndicator);
				string exAddendum = (usePAL? " Or " + selectedIndicator.colname + "_pal = 1 " :"");
				string numAddendum = (usePAL? " When " + selectedIndicator.colname + "_pal = 1 Then null " : "");
			

				string query = "SELECT " +
					" discharge_main.row_number, key_id as \"key\", hospid, age, sex, mdc, " + 
					" CASE WHEN drg_ver > 24 THEN ms_drg else drg end AS drg, drg_ver , " +
					" CASE WHEN (" + this.selectedIndicator.colname + " IS NULL  " + 
					"   AND " + this.selectedIndicator.colname + "_noex IS NOT NULL) " + exAddendum + 
					"   THEN 'X' " + 
					" 		ELSE null END AS Excluded " +
					"  , CASE WHEN " + this.selectedIndicator.colname + " is null " + exAddendum +
					"	THEN null " + 
					" 		ELSE 1 END AS Denominator " + 
					"  , CASE WHEN 1 = 0 THEN null " + numAddendum + 
					" 	ELSE " +
					"  CAST(" + this.selectedIndicator.colname + " as tinyint) " +
					" 		END AS Numerator ";

				if ( selectedIndicator != null && selectedIndicator.riskAdjustDischarge)
				{
					joins += " LEFT OUTER JOIN discharge_expected ex " + 
						" ON ex.row_number = discharge_main.row_number " + 
						" AND ex.indicator_id = " + selectedIndicator.id;
					query += ", CASE When 1 = 0 Then null " + numAddendum + 
						" ELSE ex.wtd_num END AS [wtd_num] " +
						", ex.rate AS predicted " +
						", ex.weight AS weight ";
					headings += ",Wtd Num,Predicted Probability,Weight";
				}

				string cmdstr = query + joins + 
					(queryFilter == null ? "" : " WHERE " + queryFilter ) +
					orderby;

				global.Logger.ShowQuery("WriteData", cmdstr);
				global.Logger.Log("Writing " + selectedIndicator.colname + " " + SelectWhatToInclude.SelectedItem + " to " + filename);
				ArrayList headers = new ArrayList();
				headers.Add(headings);
				// FileWriter also returns false for an empty result, so an error is flagged only
				// when the last count was above zero.
				if (!FileWriter.WriteFileFromQuery(conn, cmdstr, headers, filename) && totalRows > 0)   // false too for a report with no rows
					BatchErrorOccurred = true;

			}
			catch(SqlException sex)
			{
				global.Logger.ShowError(sex);
				BatchErrorOccurred = true;
			}
			catch(IOException ioe)
			{
				global.Logger.ShowError(ioe);
				BatchErrorOccurred = true;
			}
			catch(Exception e)
			{
				global.Logger.ShowError("Error saving patient report", e);
				BatchErrorOccurred = true;
			}
		}

		/// <summary>
		/// Returns the chosen path, or null on cancel, a non-".csv" ending, or special characters.
		/// </summary>
		private string GetFileName()
		{
			FilenameDialog.InitialDirectory = global.WorkingDirectory;
			DialogResult res = FilenameDialog.ShowDialog();
			if ( res != DialogResult.Cancel && !FilenameDialog.FileName.Equals("") )
			{
				string s = FilenameDialog.FileName;
				// The last four characters are compared with an ordinal, case-sensitive Equals.
				if ( !(s.Substring(s.Length - 4, 4)).Equals(".csv") )
				{
					MessageBox.Show("Only a file extension of 'csv' is allowed");
					return null;
				}

				// HasSpecialChar writes to s through out, but the path returned is the dialog's
				// FileName.
				bool invalidCharFlag = global.options.HasSpecialChar(s, out s);
				if (invalidCharFlag == true)
				{
					MessageBox.Show ("Special characters not allowed in file name");
					return null ;
				}

				return FilenameDialog.FileName;
			}
			return null;
		}

		/// <summary>
		/// NullText "" shows null Excluded, Denominator and Numerator cells as blanks.
		/// </summary>
		private DataGridColumnStyle FormatColumn(string columnName, string header, int width, HorizontalAlignment alignment)
		{
			DataGridColumnStyle column = new DataGridTextBoxColumn();
			column.MappingName = columnName;
			column.NullText = "";
			column.HeaderText = header;
			column.Width = width;
			column.Alignment = alignment;
			return column;
		}

		private DataGridColumnStyle FloatFormatColumn(string columnName, string header, int width, HorizontalAlignment alignment)
		{
			DataGridTextBoxColumn column = new DataGridTextBoxColumn();
			column.MappingName = columnName;
			column.NullText = "";
			column.HeaderText = header;
			column.Width = width;
			column.Alignment = alignment;
			// "N6" shows six decimals, so 0.0123 is shown as 0.012300.
			column.Format = "N" + 6;
			return column;
		}

		/// <summary>
		/// The style's MappingName must match the "discharge_main" table name that UpdateDataGrid
		/// maps, or the grid ignores it.
		/// </summary>
		private void SetupColumns()
		{
			global.Logger.iAmAt("SetupColumns() Selected indicator is " + (selectedIndicator == null? "none": selectedIndicator.module + selectedIndicator.indicatorNumber));
			DataGridTableStyle tableStyle = new DataGridTableStyle();
			tableStyle.MappingName = "discharge_main";
			tableStyle.GridColumnStyles.Add(FormatColumn("row_number", "Row in File", 60, HorizontalAlignment.Left));
			tableStyle.GridColumnStyles.Add(FormatColumn("key", "Key", 105, HorizontalAlignment.Left));
			tableStyle.GridColumnStyles.Add(FormatColumn("hospid", "Hospital ID", 80, HorizontalAlignment.Left));
			tableStyle.GridColumnStyles.Add(FormatColumn("age", "Age", 40, HorizontalAlignment.Left));
			tableStyle.GridColumnStyles.Add(FormatColumn("sex", "Sex", 40, HorizontalAlignment.Left));
			tableStyle.GridColumnStyles.Add(FormatColumn("mdc", "MDC", 45, HorizontalAlignment.Left));
			tableStyle.GridColumnStyles.Add(FormatColumn("drg", "DRG", 45, HorizontalAlignment.Left));
			tableStyle.GridColumnStyles.Add(FormatColumn("drg_ver", "DRG Version", 55, HorizontalAlignment.Left));
			if (NeedExclusions)
				tableStyle.GridColumnStyles.Add(FormatColumn("Excluded", "Excluded", 68, HorizontalAlignment.Center));
			tableStyle.GridColumnStyles.Add(FormatColumn("Numerator", "Num", 49, HorizontalAlignment.Center));
			if (NeedDenominator)
				tableStyle.GridColumnStyles.Add(FormatColumn("Denominator", "Den", 48, HorizontalAlignment.Center));
			if (NeedWtnNum)
				tableStyle.GridColumnStyles.Add(FormatColumn("wtd_Num", "Wtd Num", 53, HorizontalAlignment.Center));
			if (NeedsExpectedRate)
			{
				tableStyle.GridColumnStyles.Add(FloatFormatColumn("predicted", "Pred. Probability", 90, HorizontalAlignment.Left));
				tableStyle.GridColumnStyles.Add(FloatFormatColumn("weight", "Weight", 55, HorizontalAlignment.Left));
			}

			// Records what was built, so ChangeFilterOrIndicator can skip the rebuild when nothing
			// changed.
			CurrentlyDisplayingExclusions = NeedExclusions;
			CurrentlyDisplayingDenominators = NeedDenominator;
			CurrentlyDisplayingExpectedRate = NeedsExpectedRate;
			CurrentlyDisplayingWeightedNumerator = NeedWtnNum;
			Data.TableStyles.Clear();
			Data.TableStyles.Add(tableStyle);
		}

		private void SelectWhatToInclude_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!indicatorChanging)
				ChangeFilterOrIndicator();
		}

		/// <summary>
		/// Rebuilds the indicator list for the chosen module and clears the grid and count;
		/// selectedIndicator keeps its old value until a new indicator is picked.
		/// </summary>
		private void ModuleSelector_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			IndicatorSelector.Items.Clear();
			module = ModuleSelector.SelectedItem.ToString();
			foreach(Indicator ind in indicators)
			{
				if (ind.module.Equals(this.module))
					IndicatorSelector.Items.Add(ind);
			}
			Data.DataSource = null;
			RecordCount.Text = "0";
		}

		private void IndicatorSelector_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			indicatorChanging = true;
			selectedIndicator = (Indicator) IndicatorSelector.SelectedItem;

			// NeedDenominator is false only when an indicator is selected and its
			// summarizeDenominator is false.
			NeedDenominator = !(selectedIndicator != null && !selectedIndicator.summarizeDenominator);
			// The list holds 5 items with denominators and 3 without, and it is rebuilt only when
			// the count does not fit.
			if ( (NeedDenominator && SelectWhatToInclude.Items.Count == 3) ||
				( !NeedDenominator && SelectWhatToInclude.Items.Count == 5))
			{
				int orig = SelectWhatToInclude.SelectedIndex;
			
				SelectWhatToInclude.Items.Clear();
				if (NeedDenominator)
					SelectWhatToInclude.Items.Add(SelectDenominator);
				SelectWhatToInclude.Items.Add(SelectNumerator);
				if (NeedDenominator)
					SelectWhatToInclude.Items.Add(SelectTotalDenominator);
				SelectWhatToInclude.Items.Add(SelectTotalNumerator);
				SelectWhatToInclude.Items.Add(SelectAll);

				// Going to 5 items: 0→1, 1→3, 2→4. Going to 3 items: 0,1→0; 2,3→1; 4→2. Each
				// choice keeps its closest counterpart.
				if (NeedDenominator)
					SelectWhatToInclude.SelectedIndex = (orig == 0 ? 1 : orig + 2);
				else
					SelectWhatToInclude.SelectedIndex = (orig < 2 ? 0 : (orig < 4 ? 1 : 2) );
			}
			indicatorChanging = false;
			ChangeFilterOrIndicator();
		}

		/// <summary>
		/// True for a fixed set of column names or for any indicator in module "IQI"; C# ==
		/// compares the string values.
		/// </summary>
		private bool Pallative()
		{

			if (selectedIndicator.colname == "PDI6" || selectedIndicator.colname == "NQI2" || selectedIndicator.colname == "PSI2" || selectedIndicator.colname == "PSI4" || selectedIndicator.module == "IQI")
			{
				return true;
			}
			else
			{
				return false;
			}
		}


		private void BackBtn_Click(object sender, System.EventArgs e)
		{
			GoPrevPage();
		}

		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
           
		}

		private void NextBtn_Click(object sender, System.EventArgs e)
		{
			GoNextPage();
		}

		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			// Opens the help topic for this report, with this window as its owner.
			Help.Show(Help.Patient_Level_Report, this.Handle.ToInt32());
		}

		/// <summary>
		/// Exports with the current filter; a null file name means the dialog was cancelled or the
		/// name was rejected.
		/// </summary>
		private void ExportAllBtn_Click(object sender, System.EventArgs e)
		{
			string file = GetFileName();
			if (file != null)
				WriteData(file);
		}

		private void ExportSelected_Click(object sender, System.EventArgs e)
		{
			global.Logger.Log("Export Selected pressed");
			MessageBox.Show("Export Selected Function not implemented yet");
		}

		private void RowsPerPage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ChangeRowsPerPage();
		}

		/// <summary>
		/// Opens the case details for the grid's current row, passing its row_number and the value
		/// at index 7 of the row, which is 0 when null. Any exception is swallowed.
		/// </summary>
		private void Data_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				int currentRow = Data.CurrentRowIndex;
				if (currentRow > -1 && selectedIndicator != null)
				{
					int rowNumber = (int) GridDataSet.Tables[0].Rows[currentRow].ItemArray[0];
					int numValue = 0;
					if (GridDataSet.Tables[0].Rows[currentRow].ItemArray[7] != System.DBNull.Value)
						numValue = Convert.ToInt16(GridDataSet.Tables[0].Rows[currentRow].ItemArray[7]);
					
					WCaseFlagDetails frm = new WCaseFlagDetails(rowNumber, selectedIndicator.module, selectedIndicator.indicatorNumber, numValue, this.PallativeIndicator);
					frm.Show();
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Runs the full refresh, so the count, paging and grid all reflect the search text.
		/// </summary>
		private void SearchBtn_Click(object sender, EventArgs e)
		{
			
			this.ChangeFilterOrIndicator();
		}


		/// <summary>
		/// Drops the connection reference and, when disposing, the designer components.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			
			if (conn != null)
			{
				conn = null;
			}
			if( disposing )
			{				
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. It also wires the selector and search handlers, so they exist before
		/// the constructor sets the first selections.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatientReporting));
			this.WorkArea = new System.Windows.Forms.Panel();
			this.Data = new System.Windows.Forms.DataGrid();
			this.SelectorBox = new System.Windows.Forms.GroupBox();
			this.txtPOArates = new System.Windows.Forms.TextBox();
			this.SearchBtn = new System.Windows.Forms.Button();
			this.SearchFor = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.instructions = new System.Windows.Forms.Label();
			this.RecordCount = new System.Windows.Forms.Label();
			this.LabelRecords = new System.Windows.Forms.Label();
			this.RowsPerPageLabel = new System.Windows.Forms.Label();
			this.RowsPerPage = new System.Windows.Forms.ComboBox();
			this.DisplayLabel = new System.Windows.Forms.Label();
			this.SelectWhatToInclude = new System.Windows.Forms.ComboBox();
			this.IndicatorSelector = new System.Windows.Forms.ComboBox();
			this.ModuleSelector = new System.Windows.Forms.ComboBox();
			this.IndicatorLabel = new System.Windows.Forms.Label();
			this.ModuleLabel = new System.Windows.Forms.Label();
			this.Banner = new System.Windows.Forms.PictureBox();
			this.FilenameDialog = new System.Windows.Forms.SaveFileDialog();
			this.WorkArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Data)).BeginInit();
			this.SelectorBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
			this.SuspendLayout();
			// 
			// WorkArea
			// 
			this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.WorkArea.BackColor = System.Drawing.Color.AliceBlue;
			this.WorkArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.WorkArea.Controls.Add(this.Data);
			this.WorkArea.Controls.Add(this.SelectorBox);
			this.WorkArea.Location = new System.Drawing.Point(0, 48);
			this.WorkArea.Name = "WorkArea";
			this.WorkArea.Padding = new System.Windows.Forms.Padding(0, 46, 0, 32);
			this.WorkArea.Size = new System.Drawing.Size(825, 600);
			this.WorkArea.TabIndex = 4;
			// 
			// Data
			// 
			this.Data.BackgroundColor = System.Drawing.Color.WhiteSmoke;
			this.Data.CaptionBackColor = System.Drawing.Color.AliceBlue;
			this.Data.CaptionVisible = false;
			this.Data.DataMember = "";
			this.Data.FlatMode = true;
			this.Data.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.Data.Location = new System.Drawing.Point(8, 128);
			this.Data.Name = "Data";
			this.Data.ReadOnly = true;
			this.Data.Size = new System.Drawing.Size(793, 464);
			this.Data.TabIndex = 2;
			// 
			// SelectorBox
			// 
			this.SelectorBox.Controls.Add(this.txtPOArates);
			this.SelectorBox.Controls.Add(this.SearchBtn);
			this.SelectorBox.Controls.Add(this.SearchFor);
			this.SelectorBox.Controls.Add(this.label1);
			this.SelectorBox.Controls.Add(this.instructions);
			this.SelectorBox.Controls.Add(this.RecordCount);
			this.SelectorBox.Controls.Add(this.LabelRecords);
			this.SelectorBox.Controls.Add(this.RowsPerPageLabel);
			this.SelectorBox.Controls.Add(this.RowsPerPage);
			this.SelectorBox.Controls.Add(this.DisplayLabel);
			this.SelectorBox.Controls.Add(this.SelectWhatToInclude);
			this.SelectorBox.Controls.Add(this.IndicatorSelector);
			this.SelectorBox.Controls.Add(this.ModuleSelector);
			this.SelectorBox.Controls.Add(this.IndicatorLabel);
			this.SelectorBox.Controls.Add(this.ModuleLabel);
			this.SelectorBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SelectorBox.Location = new System.Drawing.Point(8, 8);
			this.SelectorBox.Name = "SelectorBox";
			this.SelectorBox.Size = new System.Drawing.Size(793, 112);
			this.SelectorBox.TabIndex = 1;
			this.SelectorBox.TabStop = false;
			// 
			// txtPOArates
			// 
			this.txtPOArates.BackColor = System.Drawing.Color.AliceBlue;
			this.txtPOArates.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtPOArates.Location = new System.Drawing.Point(712, 50);
			this.txtPOArates.Name = "txtPOArates";
			this.txtPOArates.Size = new System.Drawing.Size(71, 14);
			this.txtPOArates.TabIndex = 21;
			this.txtPOArates.Text = "POA rates";
			this.txtPOArates.Visible = false;
			// 
			// SearchBtn
			// 
			this.SearchBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SearchBtn.Location = new System.Drawing.Point(736, 16);
			this.SearchBtn.Name = "SearchBtn";
			this.SearchBtn.Size = new System.Drawing.Size(32, 24);
			this.SearchBtn.TabIndex = 20;
			this.SearchBtn.Text = "Go";
			this.SearchBtn.Click += new System.EventHandler(this.SearchBtn_Click);
			// 
			// SearchFor
			// 
			this.SearchFor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SearchFor.Location = new System.Drawing.Point(624, 16);
			this.SearchFor.Name = "SearchFor";
			this.SearchFor.Size = new System.Drawing.Size(104, 21);
			this.SearchFor.TabIndex = 19;
			this.SearchFor.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(568, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 18;
			this.label1.Text = "Search: ";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// instructions
			// 
			this.instructions.AutoSize = true;
			this.instructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.instructions.Location = new System.Drawing.Point(192, 80);
			this.instructions.Name = "instructions";
			this.instructions.Size = new System.Drawing.Size(430, 15);
			this.instructions.TabIndex = 17;
			this.instructions.Text = "Doubleclick to the left of any record to display the case details for this indicat" +
				"or.";
			this.instructions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RecordCount
			// 
			this.RecordCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.RecordCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.RecordCount.Location = new System.Drawing.Point(704, 80);
			this.RecordCount.Name = "RecordCount";
			this.RecordCount.Size = new System.Drawing.Size(64, 23);
			this.RecordCount.TabIndex = 16;
			this.RecordCount.Text = "0";
			this.RecordCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelRecords
			// 
			this.LabelRecords.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelRecords.Location = new System.Drawing.Point(632, 80);
			this.LabelRecords.Name = "LabelRecords";
			this.LabelRecords.Size = new System.Drawing.Size(64, 23);
			this.LabelRecords.TabIndex = 15;
			this.LabelRecords.Text = "Records:";
			this.LabelRecords.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RowsPerPageLabel
			// 
			this.RowsPerPageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.RowsPerPageLabel.Location = new System.Drawing.Point(16, 80);
			this.RowsPerPageLabel.Name = "RowsPerPageLabel";
			this.RowsPerPageLabel.Size = new System.Drawing.Size(104, 23);
			this.RowsPerPageLabel.TabIndex = 13;
			this.RowsPerPageLabel.Text = "Rows Per Page:";
			this.RowsPerPageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RowsPerPage
			// 
			this.RowsPerPage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.RowsPerPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.RowsPerPage.Location = new System.Drawing.Point(120, 80);
			this.RowsPerPage.Name = "RowsPerPage";
			this.RowsPerPage.Size = new System.Drawing.Size(64, 23);
			this.RowsPerPage.TabIndex = 14;
			// 
			// DisplayLabel
			// 
			this.DisplayLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.DisplayLabel.Location = new System.Drawing.Point(216, 16);
			this.DisplayLabel.Name = "DisplayLabel";
			this.DisplayLabel.Size = new System.Drawing.Size(64, 23);
			this.DisplayLabel.TabIndex = 5;
			this.DisplayLabel.Text = "Display:";
			this.DisplayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SelectWhatToInclude
			// 
			this.SelectWhatToInclude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SelectWhatToInclude.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SelectWhatToInclude.Location = new System.Drawing.Point(288, 16);
			this.SelectWhatToInclude.Name = "SelectWhatToInclude";
			this.SelectWhatToInclude.Size = new System.Drawing.Size(256, 23);
			this.SelectWhatToInclude.TabIndex = 4;
			this.SelectWhatToInclude.SelectedIndexChanged += new System.EventHandler(this.SelectWhatToInclude_SelectedIndexChanged);
			// 
			// IndicatorSelector
			// 
			this.IndicatorSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.IndicatorSelector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.IndicatorSelector.Location = new System.Drawing.Point(88, 48);
			this.IndicatorSelector.Name = "IndicatorSelector";
			this.IndicatorSelector.Size = new System.Drawing.Size(608, 21);
			this.IndicatorSelector.TabIndex = 3;
			this.IndicatorSelector.SelectedIndexChanged += new System.EventHandler(this.IndicatorSelector_SelectedIndexChanged);
			// 
			// ModuleSelector
			// 
			this.ModuleSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ModuleSelector.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ModuleSelector.Location = new System.Drawing.Point(88, 16);
			this.ModuleSelector.Name = "ModuleSelector";
			this.ModuleSelector.Size = new System.Drawing.Size(96, 23);
			this.ModuleSelector.TabIndex = 2;
			this.ModuleSelector.SelectedIndexChanged += new System.EventHandler(this.ModuleSelector_SelectedIndexChanged);
			// 
			// IndicatorLabel
			// 
			this.IndicatorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.IndicatorLabel.Location = new System.Drawing.Point(16, 48);
			this.IndicatorLabel.Name = "IndicatorLabel";
			this.IndicatorLabel.Size = new System.Drawing.Size(64, 23);
			this.IndicatorLabel.TabIndex = 1;
			this.IndicatorLabel.Text = "Indicator:";
			this.IndicatorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ModuleLabel
			// 
			this.ModuleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ModuleLabel.Location = new System.Drawing.Point(16, 16);
			this.ModuleLabel.Name = "ModuleLabel";
			this.ModuleLabel.Size = new System.Drawing.Size(64, 23);
			this.ModuleLabel.TabIndex = 0;
			this.ModuleLabel.Text = "Module:";
			this.ModuleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Banner
			// 
			this.Banner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.Banner.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(67)))), ((int)(((byte)(138)))));
			this.Banner.Image = ((System.Drawing.Image)(resources.GetObject("Banner.Image")));
			this.Banner.Location = new System.Drawing.Point(0, 0);
			this.Banner.Name = "Banner";
			this.Banner.Size = new System.Drawing.Size(1025, 46);
			this.Banner.TabIndex = 7;
			this.Banner.TabStop = false;
			// 
			// FilenameDialog
			// 
			this.FilenameDialog.DefaultExt = "csv";
			this.FilenameDialog.Filter = "Comma Separated (*.csv)|*.csv";
			this.FilenameDialog.Title = "Save Report";
			// 
			// PatientReporting
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.ClientSize = new System.Drawing.Size(819, 680);
			this.Controls.Add(this.Banner);
			this.Controls.Add(this.WorkArea);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "PatientReporting";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Patient Level Report";
			this.WorkArea.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Data)).EndInit();
			this.SelectorBox.ResumeLayout(false);
			this.SelectorBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
