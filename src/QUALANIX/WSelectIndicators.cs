/*
 * Loads the visible indicators for the current target from the database and arranges them in tabs.
 * Tab placement comes from the indicator_tabs rows: outer tabs, inner tabs, and a select-all
 * checkbox per module on the All Indicators page. Indicators holds one Indicator object per row.
 * The tabs, the count display, Clear All and SaveIndicators all read and change those same
 * objects. CompleteScreen writes the selections back with SaveIndicators and sets the global flags
 * for selected Area and Provider indicators.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using QUALANIX.Properties;
using CPHRE;
using System.ComponentModel;

namespace QUALANIX
{
	/// <summary>
	///     Screen to allow the user to choose which indicators will appear in the report
	/// </summary>
	public class WSelectIndicators : GWizardScreen
	{
		private ArrayList Indicators; // array of Indicator objects wider scope for refreshing
		/// <summary>
		/// Holds the inner tabs under the By Module page, each with a select-all checkbox on
		/// AllIndicatorsTab, walked to resync those checkboxes.
		/// </summary>
		private ArrayList ModuleTabs;
		/// <summary>
		/// Position for the next select-all checkbox; each checkbox moves it down by allCbIncY, so
		/// checkboxes land at y = 10, 40, 70 and so on.
		/// </summary>
		private Point nextAllCb = new Point(10, 10);
		private readonly int allCbIncY = 30;
		private Button ClearAllBtn;
		public TabControl MainTabControl;
		public TabPage AllIndicatorsTab;
		private Label LevelWarningLine2;
		private Label label1;
		private Label LevelWarningLine1;
		private Label ShowCounts;
		private IContainer components;

		public WSelectIndicators()
		{
			InitializeComponent();
			helpPage = (global.Target == Target.Area ? Help.Select_Indicators_Area_Report_Wizard : Help.Select_Indicators_Provider_Report_Wizard);

			this.Buttons.BackBtn.Visible = !global.options.SkipWizardReportWelcome;

			// Both lists must exist before GetIndicators, which appends to them, and before the
			// Paint handler, which walks ModuleTabs.
			Indicators = new ArrayList();
			ModuleTabs = new ArrayList();

			GetIndicators();
			AllIndicatorsTab.Paint += AllIndicatorsTab_Paint;
			ClearAllBtn.Click += new EventHandler(ClearAllBtn_Click);

			// Index 0 is the All Indicators page; outer tabs follow in level1 sort order. The
			// sixth page is selected only when more than five pages exist.
			if (global.WebReport && MainTabControl.TabPages.Count > 5)
			{ // only web reports need composites
				MainTabControl.SelectedTab = MainTabControl.TabPages[5];
			}

			if (global.AreaMap)
			{
				Text = "Select Avoidable Hospitalizations";
			}
		}
		//
		// -----------------------------------------------------------
		//
		public override void CompleteScreen()
		{
			SaveIndicators();
		}
		//
		// -----------------------------------------------------------
		//
		public void GetIndicators()
		{
			SqlConnection conn = null;
			SqlCommand cmd;
			SqlDataReader reader = null;
			// Gives the catch block some query text to log if the failure happens before a query
			// is built.
			string sql = "not yet";
			// Keyed by module plus indicator number, so module PDI and number 5 give "PDI5". The
			// tab query uses this key to reach the same Indicator objects.
			Hashtable indicatorsByKey = new Hashtable();

			try
			{ // catch any db error
				conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();

				// Get Indicators from db and instantiate them
				sql = "SELECT indicators.NQF, indicators.module, indicator_number, target,   name, indicators.description, indicators.is_selected, modules.description "
				+ " FROM INDICATORS "
				+ " JOIN modules ON modules.module = indicators.module "
				+ " WHERE is_visible = 'Y'";
				if (global.AreaMap)
				{ // for now exclude PDIs from area side
					sql += " AND indicators.MODULE != 'PDI' ";
				}
				// The module and number ordering fixes the order of the Indicators list, which
				// SaveIndicators and the counts walk.
				sql += " AND target = "
					+ (global.Target == Target.Provider
					? "'Provider'" : "'Area'")
					+ " ORDER BY indicators.module, indicator_number ";

				cmd = new SqlCommand(sql, conn);
				reader = cmd.ExecuteReader();

				while (reader.Read()) // get the next indicator row and instantiate the internal object
				{
					// GetInt16 requires a smallint column; another column type throws
					// InvalidCastException.
					int ind = reader.GetInt16(reader.GetOrdinal("indicator_number"));
					string mod = reader.GetString(reader.GetOrdinal("module"));
					// The label is the name with the NQF value appended directly, with no
					// separator.
					string text = reader.GetString(reader.GetOrdinal("name")) + reader.GetString(reader.GetOrdinal("NQF"));
					string indName = reader.GetString(reader.GetOrdinal("name"));
					string target = reader.GetString(reader.GetOrdinal("target"));
					bool isSel = false;
					// Ordinal 6 is is_selected in the select list. A null leaves the indicator
					// unselected, and only the exact value "Y" selects it.
					if (!reader.IsDBNull(6))
						isSel = reader["is_selected"].Equals("Y");
					// Read by position because the query returns two columns named description,
					// and ordinal 7 is the module's.
					string modDesc = reader.GetString(7);
					Indicator indicator =
					  new Indicator(ind, mod, target, text, indName, isSel);
					indicatorsByKey.Add(mod + ind, indicator); // store the indicator so we can pick it up when setting up the display
					Indicators.Add(indicator); // store the indicator so we can query selections later and number of total indicators
				}
				reader.Close();

				// Returns one row per tab placement, so an indicator can sit in several tabs.
				// Every placement shares the single Indicator object, so a check in one tab shows
				// in the others.
				sql = "SELECT  tb.level1, tb.level2, modules.module, tb.indicator_number, modules.description "
				+ " FROM indicator_tabs tb "
				+ " JOIN modules ON modules.module = tb.module "
				+ " JOIN indicators ind ON ind.module = tb.module AND ind.indicator_number = tb.indicator_number "
				+ " WHERE ind.target = "
				+ (global.Target == Target.Provider ? "'Provider'" : "'Area'");
				if (global.AreaMap)
				{ // for now exclude PDIs from area side
					sql += " AND modules.module != 'PDI' ";
				}
				// Desktop reports drop the By Topic pages, and web reports keep only indicators
				// that have rates.
				if (!global.WebReport)
				{ // only web reports can see the By Topic tabs
					sql += " AND tb.level1 != 'By Topic' ";
				}
				else // ap very inefficient, but far simpler than modifying indicator tab file layout
				{
					sql += " AND ind.has_rates = 'Y' ";
				}
				// Sorting by level1, level2, module and number keeps each tab's rows together. The
				// loop below opens a new tab whenever the text changes from the previous row.
				sql += " ORDER BY 1,2,3,4 ";
				cmd = new SqlCommand(sql, conn);
				reader = cmd.ExecuteReader();
				InnerTab currentInner = null;
				OuterTab currentOuter = null;
				while (reader.Read()) // get the next indicator tab arrangement and instantiate the internal object
				{
					string OuterTabText = reader.GetString(0);
					string InnerTabText = reader.GetString(1);
					string mod = reader.GetString(2);
					int ind = reader.GetInt16(3); // indicator number
					string modDesc = reader.GetString(4);
					// Null when the first query skipped the indicator, for example because it is
					// not visible. That placement is then logged and skipped.
					Indicator indicator = (Indicator)indicatorsByKey[mod + ind]; // pick up Indicator object saved earlier
					if (indicator == null)
					{
						global.Logger.Log("Lookup failed for indicator " + mod + ind);
						continue;
					}

					bool newOuter = currentOuter == null || !OuterTabText.Equals(currentOuter.tabtext);
					if (newOuter)
					{ // time for a new page
						currentOuter = new OuterTab(OuterTabText, MainTabControl);
					}
					// A new outer tab always starts a new inner tab. Inner tabs with the same text
					// under different outer tabs therefore stay separate.
					if (currentInner == null || newOuter
						|| !InnerTabText.Equals(currentInner.Text))
					{ // time for a new sub-tab
						currentInner = new InnerTab(InnerTabText, currentOuter, this);
						// Only By Module inner tabs get a select-all checkbox. It is labelled with
						// the module description from the row that opened the tab.
						if (currentOuter.tabtext.Equals("By Module"))
						{ // add an SelectAll checkbox to this page
							MakeAllCheckbox(currentInner, modDesc);
							ModuleTabs.Add(currentInner);
						}
					}
					currentInner.Add(indicator);
				}
				reader.Close();
				conn.Close();
				UpdateIndicatorCountDisplay();
			}
			catch (SqlException ex)
			{
				global.Logger.ShowQuery("Getting indicators", sql);
				conn.Close();
				global.Logger.ShowError(ex);
			}
			finally
			{
				if (reader != null && !reader.IsClosed)
				{
					reader.Close(); // close the db reader
				}
				if (conn != null && conn.State == ConnectionState.Open)
				{
					conn.Close();
				}
			}
		}
		//
		// -------------------------------------------
		//
		public void MakeAllCheckbox(InnerTab inner, string moduleDescription)
		{
			CheckBox allCb = new CheckBox();
			allCb.Text = "All " + moduleDescription;
			allCb.Font = InnerTab.boldFont;
			allCb.Location = nextAllCb;
			// The checkbox keeps the previous point because Point is a value type, and only the
			// field advances.
			nextAllCb.Y += allCbIncY;
			allCb.Parent = AllIndicatorsTab;
			// The width is 20 pixels less than the page so the checkbox fits within it.
			allCb.Size = new Size(this.AllIndicatorsTab.Size.Width - 20, 20);
			allCb.Show();
			// Checking this box runs the inner tab's handler, so the select-all page drives that
			// module's indicators.
			allCb.CheckedChanged += new EventHandler(inner.OtherAllCheckChanged);
			inner.checkAllOnSelectAllTab = allCb; // save this so we can update the checkbox when the user checks or unchecks indicators on the tab
		}
		//
		// -----------------------------------------------------------
		// Display the number of Indicators selected by level  
		//
		public void UpdateIndicatorCountDisplay()
		{
			int areaCount = 0;
			int provCount = 0;
			// Indicators whose target is neither "Area" nor "Provider" count in neither total.
			foreach (Indicator ind in Indicators)
			{
				if (ind.isSelected && ind.target.Equals("Area"))
				{
					areaCount++;
				}
				if (ind.isSelected && ind.target.Equals("Provider"))
				{
					provCount++;
				}
			}
			string count = "";
			// Three Area and two Provider give "3  Area Level and 2  Provider Level Indicators
			// Selected". One Area alone gives "1  Area Level Indicator Selected". None gives "0
			// Indicators Selected".
			if (areaCount > 0)
			{
				count += areaCount + "  Area Level ";
				if (provCount > 0)
				{
					count += "and ";
				}
			}
			if (provCount > 0)
			{
				count += provCount + "  Provider Level ";
			}
			if (provCount + areaCount == 0)
			{
				count += "0 ";
			}
			count += (provCount + areaCount == 1) ? "Indicator Selected" : "Indicators Selected";
			ShowCounts.Text = count;

			// The mixed-level warning shows only when both levels have selections.
			LevelWarningLine1.Visible = (provCount > 0 && areaCount > 0);
			LevelWarningLine2.Visible = (provCount > 0 && areaCount > 0);

			// In area map mode, the two labels carry a different note whenever the mixed-level
			// warning is off.
			if (!LevelWarningLine1.Visible && global.AreaMap) // don't use (global.Target == Target.Area) since indicators will be PDI
			{
				LevelWarningLine1.Text = "Note: This version of MINEREX does not include all quality indicators.";
				LevelWarningLine2.Text = "A future release of MINEREX will include the remaining quality indicators.";
				LevelWarningLine1.Visible = true;
				LevelWarningLine2.Visible = true;
			}
		}
		//
		// -----------------------------------------------------------
		//
		public void SaveIndicators()
		{
			SqlConnection conn = null;
			try
			{ // catch any db error
				conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();
				// The extra condition updates only rows whose stored value is null or differs, so
				// unchanged rows are not rewritten.
				string sql = "UPDATE INDICATORS SET IS_SELECTED = @sel "
							+ " WHERE module = @mod AND indicator_number = @num "
							+ " AND (is_selected is null OR is_selected <> @sel)";
				var selParam = new SqlParameter("@sel", SqlDbType.Char);
				var modParam = new SqlParameter("@mod", SqlDbType.VarChar, 3);
				var numParam = new SqlParameter("@num", SqlDbType.SmallInt);
				// One command is built once, and only its parameter values change for each
				// indicator.
				var update = new SqlCommand(sql, conn);
				update.Parameters.Add(selParam);
				update.Parameters.Add(modParam);
				update.Parameters.Add(numParam);
				// The flags are cleared first so they reflect only the current selections.
				global.thereAreAreaIndicatorsSelected = false;
				global.thereAreProviderIndicatorsSelected = false;
				foreach (Indicator ind in Indicators) // loop through the indicator objects and save the 
				{
					if (ind.isSelected && ind.target.Equals("Area"))
					{
						global.thereAreAreaIndicatorsSelected = true;
					}
					if (ind.isSelected && ind.target.Equals("Provider"))
					{
						global.thereAreProviderIndicatorsSelected = true;
					}
					// The flag is stored as a single character, 'Y' or 'N'.
					selParam.Value = ind.isSelected ? 'Y' : 'N';
					modParam.Value = ind.module;
					numParam.Value = ind.indicatorNumber;
					update.ExecuteNonQuery();
				}

			}
			catch (SqlException ex)
			{
				global.Logger.ShowError(ex);
			}
			finally
			{
				if (conn != null && conn.State == ConnectionState.Open)
				{
					conn.Close();
				}
			}
		}

		private void fixChecksOnAllIndicatorsTab() // when page top becomes visible again, re-check to see if the set of indicators has changed
		{
			// Each module tab sets its select-all checkbox from the current state of its
			// indicators.
			foreach (InnerTab inner in ModuleTabs)
			{
				inner.updateSelectAll();
			}
		}

		private void AllIndicatorsTab_Paint(object sender, PaintEventArgs e)
		{
			// The resync runs on every repaint, so changes made on other tabs show when this page
			// is drawn again.
			fixChecksOnAllIndicatorsTab();
		}
		//
		// -----------------------------------------------------------
		//
		private void ClearAllBtn_Click(object sender, EventArgs e)
		{
			// Clearing the shared objects unselects them in every tab that shows them.
			foreach (Indicator ind in Indicators)
			{
				ind.isSelected = false; // this is pretty risky -- it will clear the selects by NQF Domain unless that is done after this
			}
			UpdateIndicatorCountDisplay();
			// On the select-all page only the checkboxes need a resync.
			if (MainTabControl.SelectedTab == AllIndicatorsTab)
			{
				fixChecksOnAllIndicatorsTab();  // make sure SelecAll checkbox is off
				return;
			}
			try
			{ // blind copy from InnerTab.CheckBox_Changed, which also sets the All/None link appropriately
				// Assumes the selected page is an OuterTab whose own selected page is an InnerTab.
				// A failed cast is caught and shown.
				var outer = (OuterTab)MainTabControl.SelectedTab;
				var inner = (InnerTab)outer.control.SelectedTab;
				// Calls the visibility handler directly, with no sender, to refresh the visible
				// inner tab's checkboxes.
				inner.InnerTab_VisibleChanged(null, null);
			}
			catch (Exception ex)
			{
				global.Logger.ShowError("Clear all indicators", ex);
			}
		}

		/// <summary>
		///     Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		///     Required method for Designer support - do not modify
		///     the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.ClearAllBtn = new System.Windows.Forms.Button();
            this.ShowCounts = new System.Windows.Forms.Label();
            this.AllIndicatorsTab = new System.Windows.Forms.TabPage();
            this.MainTabControl = new System.Windows.Forms.TabControl();
            this.LevelWarningLine2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.LevelWarningLine1 = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.MainTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 1263);
            // 
            // WorkArea
            // 
            this.WorkArea.BackColor = System.Drawing.Color.Gainsboro;
            this.WorkArea.Controls.Add(this.label1);
            this.WorkArea.Controls.Add(this.LevelWarningLine1);
            this.WorkArea.Controls.Add(this.LevelWarningLine2);
            this.WorkArea.Controls.Add(this.ShowCounts);
            this.WorkArea.Controls.Add(this.ClearAllBtn);
            this.WorkArea.Controls.Add(this.MainTabControl);
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(722, 574);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1616, 46);
            // 
            // ClearAllBtn
            // 
            this.ClearAllBtn.Location = new System.Drawing.Point(416, 522);
            this.ClearAllBtn.Name = "ClearAllBtn";
            this.ClearAllBtn.Size = new System.Drawing.Size(75, 23);
            this.ClearAllBtn.TabIndex = 4;
            this.ClearAllBtn.Text = "Clear All";
            // 
            // ShowCounts
            // 
            this.ShowCounts.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShowCounts.Location = new System.Drawing.Point(32, 515);
            this.ShowCounts.Name = "ShowCounts";
            this.ShowCounts.Size = new System.Drawing.Size(368, 18);
            this.ShowCounts.TabIndex = 5;
            this.ShowCounts.Text = "49 Area level and 43 Provider level Indicators Selected";
            this.ShowCounts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AllIndicatorsTab
            // 
            this.AllIndicatorsTab.BackColor = System.Drawing.Color.AliceBlue;
            this.AllIndicatorsTab.Location = new System.Drawing.Point(4, 25);
            this.AllIndicatorsTab.Name = "AllIndicatorsTab";
            this.AllIndicatorsTab.Size = new System.Drawing.Size(624, 467);
            this.AllIndicatorsTab.TabIndex = 0;
            this.AllIndicatorsTab.Text = "All Indicators";
            // 
            // MainTabControl
            // 
            this.MainTabControl.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.MainTabControl.Controls.Add(this.AllIndicatorsTab);
            this.MainTabControl.ItemSize = new System.Drawing.Size(72, 21);
            this.MainTabControl.Location = new System.Drawing.Point(0, 0);
            this.MainTabControl.Multiline = true;
            this.MainTabControl.Name = "MainTabControl";
            this.MainTabControl.SelectedIndex = 0;
            this.MainTabControl.Size = new System.Drawing.Size(632, 496);
            this.MainTabControl.TabIndex = 1;
            // 
            // LevelWarningLine2
            // 
            this.LevelWarningLine2.AutoSize = true;
            this.LevelWarningLine2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LevelWarningLine2.ForeColor = System.Drawing.Color.Red;
            this.LevelWarningLine2.Location = new System.Drawing.Point(24, 551);
            this.LevelWarningLine2.Name = "LevelWarningLine2";
            this.LevelWarningLine2.Size = new System.Drawing.Size(466, 15);
            this.LevelWarningLine2.TabIndex = 8;
            this.LevelWarningLine2.Text = "These will be split into separate reports.  You will select stratifiers separate" +
    "ly for each.";
            this.LevelWarningLine2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(35, 498);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(522, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "*These indicators are endorsed by the National Quality Forum (NQF). Visit www.qua" +
    "lityforum.org to learn more.";
            // 
            // LevelWarningLine1
            // 
            this.LevelWarningLine1.AutoSize = true;
            this.LevelWarningLine1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LevelWarningLine1.ForeColor = System.Drawing.Color.Red;
            this.LevelWarningLine1.Location = new System.Drawing.Point(24, 533);
            this.LevelWarningLine1.Name = "LevelWarningLine1";
            this.LevelWarningLine1.Size = new System.Drawing.Size(320, 15);
            this.LevelWarningLine1.TabIndex = 7;
            this.LevelWarningLine1.Text = "You have selected both Provider and Area level indicators.";
            this.LevelWarningLine1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // WSelectIndicators
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "WSelectIndicators";
            this.Text = "Select Indicators";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.MainTabControl.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
