/*
 * Lets the user choose, per indicator and sample set, a percentage chance of sampling a case, and
 * saves those choices to the sample_indicators table. Setup loads the saved rows, joined to
 * indicator totals, into the Indicators list of SPIndicator objects. Each object carries its
 * counts, available cases, probability and expected count, plus its own row of controls. The add,
 * remove and edit handlers change that list and then call TallyCases, which updates the totals and
 * the Adjust button state. After any add or remove, LayoutIndicators has to restack the rows, and
 * CompleteScreen writes the list back when the wizard leaves the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace QUALANIX
{
	/// <summary>
	/// Builds on GWizardScreen for helpPage, Buttons, WorkArea, Banner and ProgressPanel, and
	/// overrides CompleteScreen to save.
	/// </summary>
	public class WSampleParameters : GWizardScreen 
	{
		/// <summary>
		/// Row height in pixels, given to SetLocationsAndSizes for every control in a row.
		/// </summary>
		private int indHeight = 18;
		/// <summary>
		/// Vertical gap in pixels between rows, and between the last row and the add-indicator
		/// controls.
		/// </summary>
		private int indicatorSpacing = 10;

		private System.Windows.Forms.Label TitleLabel;
		private System.Windows.Forms.Label HeadingIndicator;
		private System.Windows.Forms.Label HeadingSampleSet;
		private System.Windows.Forms.Label HeadingProb;
		private System.Windows.Forms.Panel IndicatorListPanel;
		private System.Windows.Forms.Label HeadingCases;
		private System.Windows.Forms.Label HeadingObserved;
		private System.Windows.Forms.Label LabelTotalCases;
		private System.Windows.Forms.Label ShowTotalCases;
		private System.Windows.Forms.Button AdjustProbabilties;
		private System.Windows.Forms.TextBox DesiredCases;
		private System.Windows.Forms.Label LabelDesiredCass;
		private System.Windows.Forms.Button AddIndicatorButton;
		private System.Windows.Forms.ComboBox SelectIndicator;
		private System.Windows.Forms.ComboBox SelectModule;
		private System.Windows.Forms.Label ShowTotalAvail;
		private System.Windows.Forms.Label LabelTheWordAvail;
		private System.Windows.Forms.Label LabelTheWordOf;
		private IContainer components;
		private System.Windows.Forms.Button CancelInd;
		private System.Windows.Forms.ComboBox SelectSet;

		/// <summary>
		/// SPIndicator rows in display order; layout, tallying, saving and the sender lookups in
		/// the edit handlers all walk this list.
		/// </summary>
		ArrayList Indicators = new ArrayList();

		/// <summary>
		/// Maps each indicator description offered in SelectIndicator to its indicator number;
		/// rebuilt whenever a module is selected.
		/// </summary>
		Hashtable indicatorNumbers = new Hashtable();

		/// <summary>
		/// Descriptions of indicators in the chosen module whose summarize_den is not Y; used to
		/// withhold the Unflagged set for them.
		/// </summary>
		Hashtable indsThatDontHaveDenominators = new Hashtable();

		/// <summary>
		/// Rounded sum of availCases over all rows; set by TallyCases and used as the upper bound
		/// for the desired count.
		/// </summary>
		public int TotalAvailCases;

		/// <summary>
		/// Rounded sum of availCases * probability / 100 over all rows; zero blocks automatic
		/// adjustment.
		/// </summary>
		public int TotalCases;

		

		/// <summary>
		/// One indicator and sample-set pair on screen: its totals, the cases it can draw from, the
		/// chosen percentage, the resulting expected count, and the controls that show them; the
		/// controls only appear once SetLocationsAndSizes parents them to the panel.
		/// </summary>
		private class SPIndicator
		{
			public string module;
			public int indicatorNumber;
			public string sampleSet;
			public int numerator;
			public int denominator;
			public bool hasDenominator;
			/// <summary>
			/// Cases this row can sample from, fixed at construction.
			/// </summary>
			public int availCases;
			/// <summary>
			/// A percentage from 0 to 100, not a fraction.
			/// </summary>
			public float probability;
			public int expectedCount;

			public Label showName = new Label();
			public Label showCounts = new Label();
			public Label showSampleSet = new Label();
			public TextBox targetCount = new TextBox();
			public TextBox targetProb = new TextBox();
			public Button removeButton = new Button();
			public Label pctSign = new Label();

			/// <summary>
			/// Probability and expectedCount are still 0 when the text boxes are filled, so a new
			/// row shows 0 until SetProb or an edit handler changes it.
			/// </summary>
			public SPIndicator(string module, int indicatorNumber, string sampleSet, string desc,
				int numerator, int denominator, bool hasDenominator)
			{
				if (numerator < 0) 
				{
					numerator = 0; // shouldn't happen, but prevent a disaster
				}
				if (denominator < 0) 
				{
					denominator = 0; // shouldn't happen, but prevent a disaster
				}
				this.module = module;
				this.indicatorNumber = indicatorNumber;
				showName.Text = desc;
				this.sampleSet = sampleSet;
				this.numerator = numerator;
				this.denominator = denominator;
				this.hasDenominator = hasDenominator;

				if (hasDenominator) 
				{
					showCounts.Text = numerator + " / " + denominator;
				}
				else
				{
					showCounts.Text = numerator.ToString();
				}
				showSampleSet.Text = sampleSet;
				targetProb.Text = probability.ToString();
				targetCount.Text = expectedCount.ToString();
				pctSign.Text = "%";
				// Flagged Cases draws from the numerator, any other set from denominator minus
				// numerator; e.g. numerator 40 and denominator 250 give 40 flagged or 210
				// unflagged.
				availCases = (sampleSet == "Flagged Cases") ? numerator : denominator - numerator;
				removeButton.Text = "Remove";
			}

			/// <summary>
			/// Sets the percentage and derives expectedCount as that percent of availCases, rounded
			/// by Convert.ToInt32 to the nearest integer with halves to even; e.g. 12.5 of 210 is
			/// 26.25, shown as 26.
			/// </summary>
			public void SetProb(float prob)
			{
				probability = prob;
				expectedCount = Convert.ToInt32(prob/100*availCases);
				targetProb.Text = prob.ToString();
				targetCount.Text = expectedCount.ToString();
			}

			/// <summary>
			/// Gives the top-left point for the next row: this row's X, and Y just below its name
			/// label plus the spacing. It is only meaningful after SetLocationsAndSizes has placed
			/// the label.
			/// </summary>
			public Point NextLocation(int spacing)
			{
				Point p = showName.Location;
				return new Point(p.X, showName.Location.Y + showName.Height + spacing);
			}

			/// <summary>
			/// Places each control at height Ys under its column heading's X, using the heading's
			/// width, and parents it to the panel. The text boxes are 30 pixels narrower than their
			/// headings, with the percent sign and Remove button placed just after them. It uses
			/// three tab indexes starting at tabSequence, but the increments are local, so the
			/// caller must advance its own counter by 3.
			/// </summary>
			public void SetLocationsAndSizes(Panel parent, int Ys, int heights,
				Label nameHeading, Label countHeading, Label setHeading, Label targetCountHeading, 
				Label probHeading, int tabSequence)
			{
				showName.Location = new Point(nameHeading.Location.X,Ys);
				showName.Size = new Size(nameHeading.Width, heights);
				showName.Parent = parent;
				showCounts.Location = new Point(countHeading.Location.X,Ys);
				showCounts.Size = new Size(countHeading.Width, heights);
				showCounts.Parent = parent;
				showSampleSet.Location = new Point(setHeading.Location.X,Ys);
				showSampleSet.Size = new Size(setHeading.Width, heights);
				showSampleSet.Parent = parent;
				targetProb.Location = new Point(probHeading.Location.X, Ys);
				targetProb.Size = new Size(probHeading.Width-30, heights);
				targetProb.Parent = parent;
				targetProb.TabIndex = tabSequence++;
				targetCount.Location = new Point(targetCountHeading.Location.X, Ys);
				targetCount.Size = new Size(targetCountHeading.Width-30, heights);
				targetCount.Parent = parent;
				targetCount.TabIndex = tabSequence++;
				pctSign.Location = new Point(targetProb.Location.X + targetProb.Width, Ys);
				pctSign.Size = new Size(20, heights);			
				pctSign.Parent = parent;
				// The button is offset 3 pixels above the row and 4 pixels right of the count box,
				// and sizes itself to its text.
				removeButton.Location = new Point(targetCount.Location.X + targetCount.Width+4, Ys-3);
				removeButton.Font = new Font(parent.Font.FontFamily, 8, FontStyle.Regular);
				removeButton.Margin = new Padding(0,0,0,0);
				removeButton.AutoSize = true;
				removeButton.Parent = parent;
				removeButton.TabIndex = tabSequence++;
			}

			/// <summary>
			/// Disposing a WinForms control also removes it from its parent, so this clears the row
			/// from the panel; the caller still has to drop the object from Indicators.
			/// </summary>
			public void Dispose()
			{
				showName.Dispose();
				showCounts.Dispose();
				showSampleSet.Dispose();
				targetCount.Dispose();
				targetProb.Dispose();
				removeButton.Dispose();
				pctSign.Dispose();
			}
		}

		/// <summary>
		/// Setup positions rows against the headings and panel, so it must run after
		/// InitializeComponent creates them. The Back button is hidden on this screen.
		/// </summary>
		public WSampleParameters()
		{
			InitializeComponent();
			helpPage = Help.Select_Sampling_Parameters;
			Buttons.BackBtn.Visible = false;
			Setup();
		}

		/// <summary>
		/// Fills the module list, rebuilds Indicators from saved sample_indicators rows ordered by
		/// module, indicator number and sample type, then tallies and lays out. A SQL failure logs
		/// the query text and the error, and finally closes the connection either way.
		/// </summary>
		private void Setup()
		{
			SqlConnection sqlCon = null;
			SqlDataReader reader = null;
			string sqlText = null;
			SqlCommand cmd = null;
			
			try 
			{
				SelectModule.Items.Clear();
				// The selection combos stay hidden until Add Indicator is clicked.
				SelectModule.Visible = false;
				SelectIndicator.Visible = false;
				sqlCon = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));

				sqlCon.Open();  // initial setup
				sqlText = "SELECT module FROM modules ";
				cmd = new SqlCommand(sqlText, sqlCon);
				reader = cmd.ExecuteReader();
				while (reader.Read()) 
				{
					SelectModule.Items.Add((string)reader["module"]);
				}
				reader.Close();

				sqlText = "SELECT ind.name, samp.module, samp.indicator_number, samp.sample_type, samp.sampling_probability, "
					+ " ind.total_numerator, ind.total_denominator, ind.summarize_den "
					+ " FROM sample_indicators samp "
					+ " JOIN indicators ind ON samp.module = ind.module AND samp.indicator_number = ind.indicator_number "
					+ " ORDER BY 2, 3, 4";
				cmd = new SqlCommand(sqlText, sqlCon);
				cmd.CommandTimeout = @global.options.QueryShortTimeout;
				reader = cmd.ExecuteReader();

				while (reader.Read()) 
				{
					string module = (string)reader["module"];
					string sampleType = (string)reader["sample_type"];
					string indName = (string)reader["name"];
					// indicator_number is read as a smallint column and widened to int.
					int indNum = (short)reader["indicator_number"];
					bool hasDenom = reader["summarize_den"].ToString() == "Y";
					// A null total or probability counts as 0, so that row has no available cases
					// or no chance of selection.
					int numerator = (reader["total_numerator"] == DBNull.Value) ? 0 : (int)reader["total_numerator"];
					int denominator = (reader["total_denominator"] == DBNull.Value) ? 0 : (int)reader["total_denominator"];
					double prob = (reader["sampling_probability"] == DBNull.Value) ? 0 : (double)reader["sampling_probability"];
					if (double.IsNaN(prob)) prob = 0;	// sanity check

					// Rows with an unknown sample type, or an Unflagged set on an indicator
					// without a denominator, are reported and left out of Indicators, so the next
					// CompleteScreen does not write them back.
					if (sampleType != "Unflagged" && sampleType != "Flagged Cases")
					{
						@global.Logger.ShowError("Invalid sample type for " + module + indNum + ": " + sampleType);
					}
					else 
					{
						if (!hasDenom && sampleType == "Unflagged")
						{
							@global.Logger.ShowError("Invalid sample selection: " + module + indNum
								+ " cannot select " + sampleType + " since there is no discharge based denominator.");
						}
						else
						{
							string descr = module + indNum + " - " + indName;

							SPIndicator i = new SPIndicator(module, indNum, sampleType, descr,
								numerator, denominator, hasDenom);

							Indicators.Add(i);
							// SetProb runs once the row exists, so expectedCount and both text
							// boxes reflect the stored probability. The LostFocus handlers then
							// carry typed edits back into the row.
							i.SetProb((float)prob);
							i.targetProb.LostFocus += new EventHandler(targetProb_LostFocus);
							i.targetCount.LostFocus += new EventHandler(targetCount_LostFocus);
							i.removeButton.Click += new EventHandler(removeButton_Click);
						}
					}
				}
				reader.Close();

				// Tallying before layout makes the totals and the Adjust button state match the
				// loaded rows.
				TallyCases();
				LayoutIndicators();
			}
			catch (SqlException ex) 
			{
				@global.Logger.ShowQuery("Get indicators",sqlText);
				@global.Logger.ShowError(ex);
			}
			catch (Exception e) 
			{
				@global.Logger.ShowError(e);
			}
			finally 
			{
				if (sqlCon != null && sqlCon.State == ConnectionState.Open) sqlCon.Close();	
			}		
		}

		/// <summary>
		/// Linear search for a row with the same module, number and sample set; the add controls
		/// use it so that each such triple appears at most once.
		/// </summary>
		private bool AlreadyHas(string set, string module, int indicatorNumber)
		{
			foreach (SPIndicator i in Indicators)
			{
				if (i.module == module && i.indicatorNumber == indicatorNumber && i.sampleSet == set)
					return true;
			}

			return false;
		}
		
		/// <summary>
		/// Reloads the indicator choices for the chosen module and resets the set combo. An
		/// indicator is offered if it still lacks a Flagged Cases row, or if it lacks an Unflagged
		/// row and has a denominator. Because &amp;&amp; binds tighter than ||, the denominator
		/// check applies only to the Unflagged test; e.g. an indicator with a Flagged row and no
		/// denominator is not offered.
		/// </summary>
		private void SelectModule_SelectedIndexChanged(object sender, EventArgs e)
		{
			SqlConnection sqlCon = null;
			SqlDataReader reader = null;
			string sqlText = null;
			SqlCommand cmd = null;
			try
			{
				SelectIndicator.Items.Clear();
				indicatorNumbers.Clear();
				indsThatDontHaveDenominators.Clear();
				sqlCon = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));

				sqlCon.Open();

				sqlText = "SELECT module, indicator_number, name, summarize_den FROM indicators "
					+ " WHERE module = @module "
					+ " ORDER BY indicator_number ";
				cmd = new SqlCommand(sqlText, sqlCon);
				cmd.Parameters.AddWithValue("@module", SelectModule.SelectedItem.ToString());
				cmd.CommandTimeout = @global.options.QueryShortTimeout;
				reader = cmd.ExecuteReader();

				while (reader.Read()) 
				{
					int num = (short)reader["indicator_number"];
					string mod = (string)reader["module"];
					bool hasDenom = reader["summarize_den"].ToString() == "Y";
					string desc = mod + num + " - " + reader["name"].ToString();

					// Every denominator-less indicator is recorded here, whether or not it ends up
					// in the list.
					if (!hasDenom)
						indsThatDontHaveDenominators.Add(desc,desc);

					if (!AlreadyHas("Flagged Cases",mod,num) || !AlreadyHas("Unflagged",mod,num)&&hasDenom ) 
					{
						SelectIndicator.Items.Add(desc);
						indicatorNumbers.Add(desc, num);
					}
				}
				reader.Close();

				SelectIndicator.Enabled = true;
				SelectSet.Enabled = false;
				SelectSet.Items.Clear();
			}
			catch (SqlException ex) 
			{
				@global.Logger.ShowError(ex);
			}
			catch (Exception er) 
			{
				@global.Logger.ShowError(er);
			}
			finally 
			{
				if (sqlCon != null && sqlCon.State == ConnectionState.Open) sqlCon.Close();	
			}		
		}

		/// <summary>
		/// Stacks rows down from panel Y 0, each step being the row height plus indicatorSpacing,
		/// then moves the add button, the three combos and Cancel one spacing below the last row.
		/// Example: two rows of height 18 with spacing 10 sit at 0 and 28, and the add controls at
		/// 66; with no rows they sit at 10.
		/// </summary>
		private void LayoutIndicators()
		{
			try 
			{
				int tabSequence = 0;
				Point p = new Point(0,0);
				foreach (SPIndicator i in Indicators)
				{
					i.SetLocationsAndSizes(IndicatorListPanel, p.Y, indHeight, HeadingIndicator, HeadingObserved,
						HeadingSampleSet, HeadingCases, HeadingProb, tabSequence);
					tabSequence+=3;
					p = i.NextLocation(indicatorSpacing);
				}
				p.Y += indicatorSpacing;
				AddIndicatorButton.Location = new Point(AddIndicatorButton.Location.X, p.Y);

				SelectModule.Location = new Point(SelectModule.Location.X, p.Y);
				SelectIndicator.Location = new Point(SelectIndicator.Location.X, p.Y);
				SelectSet.Location = new Point(SelectSet.Location.X, p.Y);
				CancelInd.Location = new Point(CancelInd.Location.X, p.Y);
				// Collapses the add controls back to the Add Indicator button, which also ends any
				// add in progress once a row is added or removed.
				CancelInd_Click(null, null);
			}
			catch (Exception er) 
			{
				@global.Logger.ShowError(er);
			}
		}

		/// <summary>
		/// Rescales probabilities so the sum of rounded expected counts approaches DesiredCases.
		/// Rows at exactly 100 are scaled by fixedFactor and the rest by scaleFactor. Any row
		/// pushed past 100 is capped, and the loop repeats with fresh sums in which that row now
		/// counts as fixed. Example: desired 100, fixed rows 40 cases, others 30 cases gives need
		/// 60 and scale 2, so a row at 60 would reach 120 and be capped.
		/// </summary>
		private void AdjustProbabilties_Click(object sender, EventArgs e)
		{
			int desired;

			if (!int.TryParse(DesiredCases.Text, out desired)) return;

			//			Scaling Algorithm
			//			-----------------
			//
			//We look at the indicators whose sampling probability was 100%, and count
			//how many cases those indicators have selected.  We leave these alone unless 
			//they alone already reach the desired number, because we do not want to scale 
			//down one that we have carefully chosen to sample every time.
			//
			//We determine how many additional cases are needed, and calculate a scale factor
			//to apply to the rest of the indicators.

			bool rerun = true;

			while (rerun)
			{
				rerun = false;

				@global.Logger.Log("Adjusting probabilities to get " + desired + " cases.");

				TallyCases();

				// With no expected cases, no ratio can reach a target, so the user is asked to set
				// probabilities first.
				if (TotalCases == 0) 
				{
					MessageBox.Show("You must first set the probabilities to nonzero "
						+ "values before you can auto adjust them.");
					return;
				}

				int fixedCases = 0;
				int otherCases = 0;
				float fixedIndicators = 0;
				float otherIndicators = 0;
				foreach (SPIndicator i in Indicators) 
				{
					// This is an exact float comparison: only rows holding exactly 100, from
					// typing 100 or from SetProb(100), count as fixed.
					if (i.probability == 100) 
					{
						fixedCases += i.expectedCount;
						fixedIndicators ++;
					}
					else 
					{
						otherCases += i.expectedCount;
						otherIndicators ++;
					}
				}

				@global.Logger.Log(fixedIndicators + " indicators (" + fixedCases + " cases) are set at 100% "
					+ "and will not be scaled.");

				float fixedFactor = 1;
				float scaleFactor = 1;

				// These sums add per-row rounded counts, so they can differ slightly from
				// TotalCases, which rounds the whole sum once.
				if (fixedCases+otherCases==desired)
				{
					@global.Logger.Log("Leaving current probabilities, because we already have the desired cases.");
					return;
				}

				// When the fixed rows alone meet or exceed the target, they are scaled down and
				// every other row goes to 0; e.g. desired 30 against 60 fixed cases gives
				// fixedFactor 0.5, so those rows drop to 50.
				if (fixedCases >= desired) 
				{
					fixedFactor = (float)desired / (float)fixedCases;
					scaleFactor = 0;
				}
				else 
				{
					float need = desired - fixedCases;
					fixedFactor = 1;
					// If the other rows expect no cases, a scale of 1 leaves them unchanged.
					scaleFactor = (otherCases > 0) ? need / otherCases : 1;
				}

				@global.Logger.Log("Leaving " + fixedIndicators + " indicators at 100% "
					+ "and adjusting " + otherIndicators + " other indicators by " + scaleFactor);

				foreach (SPIndicator i in Indicators) 
				{
					float scale = (i.probability == 100) ? fixedFactor : scaleFactor;

					// A scale of 1 skips the row, so fixed rows keep 100 unless fixedFactor
					// changed.
					if (scale != 1) 
					{
						if (i.probability * scale <= 100) 
						{
							i.SetProb(i.probability * scale);
						}
						else 
						{
							// This could happen if we have multiple indicators with 100% selection 
							// chance combined with individual indicators that are selected at
							// probabilities that don't add up to 100.
							i.SetProb(100);
							// Each rerun sets at least one unfixed row to exactly 100, which moves
							// it into the fixed group on the next pass, so the number of unfixed
							// rows shrinks every time.
							rerun = true;
							@global.Logger.Log("New probability for " + i.module + i.indicatorNumber + " is over 100%.  Setting to 100.");
						}
					}
				}
				TallyCases();

				if (rerun) 
				{
					@global.Logger.Log("Repeating adjustment because probabilities were truncated at 100%.");
				}
			}
		}		

		/// <summary>
		/// Enables Adjust only for a whole number above 0 and no more than TotalAvailCases, while
		/// TotalCases is above 0. TallyCases calls this with null arguments so the button follows
		/// changes to the totals.
		/// </summary>
		private void DesiredCases_TextChanged(object sender, EventArgs e)
		{
			int desired;

			if (!int.TryParse(DesiredCases.Text, out desired)) 
			{
				AdjustProbabilties.Enabled = false;
				return;
			}

			AdjustProbabilties.Enabled = desired > 0 && desired  <= TotalAvailCases && TotalCases > 0;
		}

		/// <summary>
		/// Offers only the sample sets this indicator lacks, and Unflagged only when the indicator
		/// has a denominator. Clearing the items leaves SelectSet with no selection, so choosing an
		/// entry afterwards fires its change event.
		/// </summary>
		private void SelectIndicator_SelectedIndexChanged(object sender, EventArgs e)
		{
			string module = (string)SelectModule.SelectedItem;
			string indName = (string)SelectIndicator.SelectedItem;
			int indNum = (int)indicatorNumbers[indName];

			SelectSet.Items.Clear();
			if (!AlreadyHas("Flagged Cases",module,indNum)) 
				SelectSet.Items.Add("Flagged Cases");
			if (!AlreadyHas("Unflagged",module,indNum) && !indsThatDontHaveDenominators.Contains(indName))
				SelectSet.Items.Add("Unflagged");

			SelectSet.Enabled = true;
		}

		/// <summary>
		/// Picking a set adds the row at once; there is no separate confirm step.
		/// </summary>
		private void SelectSet_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (SelectSet.SelectedItem != null) AddNewIndicator((string)SelectSet.SelectedItem);
		}

		/// <summary>
		/// Shows the add controls. If a module is already chosen, the indicator list is rebuilt
		/// against the current rows; otherwise indicator selection stays disabled until a module is
		/// picked.
		/// </summary>
		private void AddIndicatorButton_Click(object sender, EventArgs e)
		{
			SelectModule.Visible = true;
			SelectIndicator.Visible = true;
			SelectSet.Visible = true;
			CancelInd.Visible = true;
			AddIndicatorButton.Visible = false;
			if (SelectModule.SelectedIndex >= 0) SelectModule_SelectedIndexChanged(null,null);
			else SelectIndicator.Enabled = false;
		}

		/// <summary>
		/// Restores the collapsed state; LayoutIndicators calls this directly with null arguments.
		/// </summary>
		private void CancelInd_Click(object sender, EventArgs e)
		{
			AddIndicatorButton.Visible = true;
			SelectModule.Visible = false;
			SelectIndicator.Visible = false;
			SelectSet.Visible = false;
			CancelInd.Visible = false;
		}

		/// <summary>
		/// Reads the chosen indicator's totals, creates a row for setType, wires its handlers, lays
		/// out and retallies, then focuses the probability box so the user can type a value. A
		/// description missing from indicatorNumbers is only logged.
		/// </summary>
		private void AddNewIndicator(string setType)
		{
			SqlConnection sqlCon = null;
			SqlCommand cmd = null;
			SqlDataReader reader = null;
			string sqlText = null;
			
			try 
			{
				string selectedModule = (string) SelectModule.SelectedItem;
				string desc = (string) SelectIndicator.SelectedItem;

				if (desc == null || !indicatorNumbers.Contains(desc)) 
				{
					@global.Logger.Log("\tIndicator " + selectedModule + desc + " does not exist");
					return;
				}

				int indNum = (int) indicatorNumbers[desc];

				sqlCon = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));

				sqlCon.Open();

				sqlText = "SELECT total_numerator, total_denominator, ind.summarize_den "
					+" FROM indicators ind"
					+" WHERE ind.module = @module"
					+" AND ind.indicator_number = @indNum";

				cmd = new SqlCommand(sqlText, sqlCon);
				cmd.Parameters.AddWithValue("@module", selectedModule);
				cmd.Parameters.AddWithValue("@indNum", indNum);
				cmd.CommandTimeout = @global.options.QueryShortTimeout;
				reader = cmd.ExecuteReader();
				reader.Read();

				int numerator = (reader["total_numerator"] == DBNull.Value) ? 0 : (int)reader["total_numerator"];
				int denominator = (reader["total_denominator"] == DBNull.Value) ? 0 : (int)reader["total_denominator"];
				bool hasDenom = reader["summarize_den"].ToString() == "Y";
				// No SetProb here, so the new row starts at 0 percent and 0 cases.
				SPIndicator newInd = new SPIndicator(selectedModule, indNum, setType, (string)SelectIndicator.SelectedItem, 
					numerator, denominator, hasDenom);
				Indicators.Add(newInd);

				newInd.targetProb.LostFocus += new EventHandler(targetProb_LostFocus);
				newInd.targetCount.LostFocus += new EventHandler(targetCount_LostFocus);
				newInd.removeButton.Click += new EventHandler(removeButton_Click);

				reader.Close();
				// Layout also collapses the add controls and moves them below the new row.
				LayoutIndicators();
				TallyCases();
				newInd.targetProb.Focus();
			}
			catch (SqlException ex) 
			{
				@global.Logger.ShowError(ex);
			}
			catch (Exception e) 
			{
				@global.Logger.ShowError(e);
			}
			finally 
			{
				if (sqlCon != null && sqlCon.State == ConnectionState.Open) sqlCon.Close();	
			}		
		}

		/// <summary>
		/// Finds the row that owns the clicked button, removes it from Indicators and disposes its
		/// controls. Retallying and relayout then close the gap. A button that matches no row
		/// raises an error, which is logged.
		/// </summary>
		private void removeButton_Click(object sender, EventArgs e)
		{
			try 
			{
				System.Windows.Forms.Button delButton = (Button) sender;
				SPIndicator deadInd = null;
				foreach (SPIndicator i in Indicators)
				{
					if (i.removeButton == delButton) deadInd = i;
				}
				if (deadInd == null) throw new Exception("Indicator not found");

				Indicators.Remove(deadInd);
				deadInd.Dispose();
				TallyCases();
				LayoutIndicators();
			}
			catch (Exception er) 
			{
				@global.Logger.ShowError(er);
			}
		}

		/// <summary>
		/// Turns a typed case count into a probability. Unparsable or negative text reverts to the
		/// current expected count, and counts above availCases are clamped. If the count equals
		/// what the current probability already yields, nothing changes, so tabbing through keeps
		/// the exact probability. Otherwise the probability becomes 100 * count / avail; e.g. 26 of
		/// 210 gives about 12.38.
		/// </summary>
		private void targetCount_LostFocus(object sender, EventArgs e)
		{
			try 
			{
				System.Windows.Forms.TextBox targetCount = (TextBox) sender;
				SPIndicator curInd = null;
				foreach (SPIndicator i in Indicators)
				{
					if (i.targetCount == targetCount) curInd = i;
				}
				if (curInd == null) throw new Exception("Indicator not found");

				int newCount = -1;
				if (!int.TryParse(targetCount.Text, out newCount)) newCount = -1;
				@global.Logger.iAmAt(" now count = " + newCount + ",  avail = " + curInd.availCases);
				if (newCount < 0)
				{
					targetCount.Text = curInd.expectedCount.ToString();
					return;
				}
				if (newCount > curInd.availCases) 
				{
					newCount = curInd.availCases;
					targetCount.Text = newCount.ToString();
				}

				if (getCountFrom(curInd.availCases,curInd.probability) == newCount) return;

				float prob = 0;
				// With no available cases the probability stays 0 rather than dividing by zero.
				if (curInd.availCases > 0) prob = 100f * newCount / curInd.availCases;
				curInd.probability = prob;
				curInd.expectedCount = newCount;
				curInd.targetCount.Text = newCount.ToString();
				curInd.targetProb.Text = curInd.probability.ToString();
				TallyCases();
			}
			catch (Exception er) 
			{
				@global.Logger.ShowError(er);
			}
		}

		/// <summary>
		/// Uses the same rounding as SetProb: the percent of avail, rounded to the nearest integer
		/// with halves to even.
		/// </summary>
		private int getCountFrom(int avail, float prob)
		{
			return Convert.ToInt32(prob/100*avail);
		}
		
		/// <summary>
		/// Parses a percentage; anything unparsable or outside 0 to 100 reverts to the stored
		/// probability. A valid value is kept as typed and the expected count is recomputed; e.g.
		/// 50 with 210 available gives 105.
		/// </summary>
		private void targetProb_LostFocus(object sender, EventArgs e)
		{
			try 
			{
				System.Windows.Forms.TextBox targetProb = (TextBox) sender;
				SPIndicator curInd = null;
				foreach (SPIndicator i in Indicators)
				{
					if (i.targetProb == targetProb) curInd = i;
				}
				if (curInd == null) throw new Exception("Indicator not found");
				float prob;
				try 
				{
					prob = float.Parse(targetProb.Text);
				}
				catch (Exception) 
				{
					prob = -1;
				}
				if (prob < 0 || prob > 100) 
				{
					curInd.targetProb.Text = curInd.probability.ToString();
					return;
				}
				curInd.probability = prob;
				curInd.expectedCount = getCountFrom(curInd.availCases,prob);
				curInd.targetCount.Text = curInd.expectedCount.ToString();
				TallyCases();
			}
			catch (Exception er) 
			{
				@global.Logger.ShowError(er);
			}
		}

		/// <summary>
		/// Sums unrounded expected cases and available cases across rows, rounds each total once,
		/// shows both, then re-evaluates the Adjust button. Example: rows of 210 at 12.5 and 40 at
		/// 50 give 26.25 + 20 = 46.25, shown as 46 of 250.
		/// </summary>
		private void TallyCases()
		{
			float expected = 0;
			float avail = 0;
			
			foreach (SPIndicator i in Indicators) 
			{
				expected += i.availCases * i.probability / 100;
				avail += i.availCases;
			}

			TotalCases = Convert.ToInt32(expected);
			TotalAvailCases = Convert.ToInt32(avail);

			ShowTotalCases.Text = TotalCases.ToString();
			ShowTotalAvail.Text = TotalAvailCases.ToString();

			DesiredCases_TextChanged(null, null);
		}

		/// <summary>
		/// Replaces the whole sample_indicators table with the current rows. One unconditional
		/// delete runs first, then one insert per row through a single command whose parameter
		/// values are reassigned each time. The statements run without a transaction, so a failure
		/// partway leaves the table holding only the rows inserted before it. Out-of-range
		/// probabilities are reported and clamped to 0 or 100 before being written.
		/// </summary>
		public override void CompleteScreen()
		{
			SqlConnection sqlCon = null;
			SqlCommand cmd = null;
			string sqlText = null;
			try 
			{	
				sqlCon = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
				sqlCon.Open();

				sqlText = "DELETE sample_indicators";
				cmd = new SqlCommand(sqlText, sqlCon);
				cmd.CommandTimeout = @global.options.QueryLongTimeout;
				cmd.ExecuteNonQuery();

				sqlText = "INSERT INTO sample_indicators (module, indicator_number, sample_type, sampling_probability) "
					+ "VALUES (@mod, @ind, @sample, @prob)";
				// Module values are sent as varchar of up to 3 characters and sample types up to
				// 20.
				SqlParameter pmod = new SqlParameter("@mod", SqlDbType.VarChar, 3);
				SqlParameter pind = new SqlParameter("@ind", SqlDbType.SmallInt);
				SqlParameter psample = new SqlParameter("@sample", SqlDbType.VarChar, 20);
				SqlParameter pprob = new SqlParameter("@prob", SqlDbType.Float);

				cmd = new SqlCommand(sqlText, sqlCon);
				cmd.CommandTimeout = @global.options.QueryShortTimeout;
				cmd.Parameters.Add(pmod);
				cmd.Parameters.Add(pind);
				cmd.Parameters.Add(psample);
				cmd.Parameters.Add(pprob);

				foreach (SPIndicator i in Indicators) 
				{
					pmod.Value = i.module;
					pind.Value = i.indicatorNumber;
					psample.Value = i.sampleSet;
					if (i.probability < 0 || i.probability > 100)
					{
						@global.Logger.ShowError("Error - Invalid probability for " + i.module + i.indicatorNumber + ": "
							+ i.probability);
						i.probability = (i.probability < 0) ? 0 : 100;
					}
					pprob.Value = i.probability;
					cmd.ExecuteNonQuery();
				}
			}
			catch (SqlException ex) 
			{
				@global.Logger.ShowQuery("Saving sample parameters", sqlText);
				@global.Logger.ShowError(ex);
			}
			catch (Exception e) 
			{
				@global.Logger.ShowError(e);
			}
			finally
			{
				if (sqlCon != null && sqlCon.State == ConnectionState.Open) sqlCon.Close();	
			}
		}

		#region Designer Garbage

		/// <summary>
		/// Disposes the designer's component container, then hands off to the base class.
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
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.TitleLabel = new System.Windows.Forms.Label();
			this.HeadingIndicator = new System.Windows.Forms.Label();
			this.HeadingSampleSet = new System.Windows.Forms.Label();
			this.HeadingProb = new System.Windows.Forms.Label();
			this.HeadingObserved = new System.Windows.Forms.Label();
			this.HeadingCases = new System.Windows.Forms.Label();
			this.IndicatorListPanel = new System.Windows.Forms.Panel();
			this.CancelInd = new System.Windows.Forms.Button();
			this.SelectSet = new System.Windows.Forms.ComboBox();
			this.SelectIndicator = new System.Windows.Forms.ComboBox();
			this.SelectModule = new System.Windows.Forms.ComboBox();
			this.AddIndicatorButton = new System.Windows.Forms.Button();
			this.LabelTotalCases = new System.Windows.Forms.Label();
			this.ShowTotalCases = new System.Windows.Forms.Label();
			this.LabelDesiredCass = new System.Windows.Forms.Label();
			this.DesiredCases = new System.Windows.Forms.TextBox();
			this.AdjustProbabilties = new System.Windows.Forms.Button();
			this.LabelTheWordOf = new System.Windows.Forms.Label();
			this.LabelTheWordAvail = new System.Windows.Forms.Label();
			this.ShowTotalAvail = new System.Windows.Forms.Label();
			this.WorkArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
			this.IndicatorListPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ProgressPanel
			// 
			this.ProgressPanel.Size = new System.Drawing.Size(152, 496);
			// 
			// WorkArea
			// 
			this.WorkArea.Controls.Add(this.ShowTotalAvail);
			this.WorkArea.Controls.Add(this.LabelTheWordAvail);
			this.WorkArea.Controls.Add(this.LabelTheWordOf);
			this.WorkArea.Controls.Add(this.AdjustProbabilties);
			this.WorkArea.Controls.Add(this.DesiredCases);
			this.WorkArea.Controls.Add(this.LabelDesiredCass);
			this.WorkArea.Controls.Add(this.ShowTotalCases);
			this.WorkArea.Controls.Add(this.LabelTotalCases);
			this.WorkArea.Controls.Add(this.HeadingCases);
			this.WorkArea.Controls.Add(this.HeadingObserved);
			this.WorkArea.Controls.Add(this.IndicatorListPanel);
			this.WorkArea.Controls.Add(this.HeadingProb);
			this.WorkArea.Controls.Add(this.HeadingSampleSet);
			this.WorkArea.Controls.Add(this.HeadingIndicator);
			this.WorkArea.Controls.Add(this.TitleLabel);
			this.WorkArea.Location = new System.Drawing.Point(150, 46);
			this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
			this.WorkArea.Size = new System.Drawing.Size(646, 498);
			// 
			// Buttons
			// 
			this.Buttons.Location = new System.Drawing.Point(0, 544);
			this.Buttons.Size = new System.Drawing.Size(796, 32);
			// 
			// Banner
			// 
			this.Banner.Size = new System.Drawing.Size(796, 46);
			// 
			// TitleLabel
			// 
			this.TitleLabel.AutoSize = true;
			this.TitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.TitleLabel.Location = new System.Drawing.Point(123, 12);
			this.TitleLabel.Name = "TitleLabel";
			this.TitleLabel.Size = new System.Drawing.Size(356, 20);
			this.TitleLabel.TabIndex = 0;
			this.TitleLabel.Text = "Select Indicators and Sampling Parameters";
			// 
			// HeadingIndicator
			// 
			this.HeadingIndicator.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.HeadingIndicator.Location = new System.Drawing.Point(7, 90);
			this.HeadingIndicator.Name = "HeadingIndicator";
			this.HeadingIndicator.Size = new System.Drawing.Size(168, 21);
			this.HeadingIndicator.TabIndex = 1;
			this.HeadingIndicator.Text = "Indicator";
			// 
			// HeadingSampleSet
			// 
			this.HeadingSampleSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.HeadingSampleSet.Location = new System.Drawing.Point(305, 90);
			this.HeadingSampleSet.Name = "HeadingSampleSet";
			this.HeadingSampleSet.Size = new System.Drawing.Size(104, 23);
			this.HeadingSampleSet.TabIndex = 2;
			this.HeadingSampleSet.Text = "Sample Set";
			// 
			// HeadingProb
			// 
			this.HeadingProb.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.HeadingProb.Location = new System.Drawing.Point(415, 74);
			this.HeadingProb.Name = "HeadingProb";
			this.HeadingProb.Size = new System.Drawing.Size(91, 39);
			this.HeadingProb.TabIndex = 5;
			this.HeadingProb.Text = "Sampling Probability";
			// 
			// HeadingObserved
			// 
			this.HeadingObserved.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.HeadingObserved.Location = new System.Drawing.Point(181, 74);
			this.HeadingObserved.Name = "HeadingObserved";
			this.HeadingObserved.Size = new System.Drawing.Size(103, 39);
			this.HeadingObserved.TabIndex = 6;
			this.HeadingObserved.Text = "Numerator / Denominator";
			// 
			// HeadingCases
			// 
			this.HeadingCases.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.HeadingCases.Location = new System.Drawing.Point(504, 74);
			this.HeadingCases.Name = "HeadingCases";
			this.HeadingCases.Size = new System.Drawing.Size(91, 37);
			this.HeadingCases.TabIndex = 7;
			this.HeadingCases.Text = "Approx. Cases";
			// 
			// IndicatorListPanel
			// 
			this.IndicatorListPanel.AutoScroll = true;
			this.IndicatorListPanel.Controls.Add(this.CancelInd);
			this.IndicatorListPanel.Controls.Add(this.SelectSet);
			this.IndicatorListPanel.Controls.Add(this.SelectIndicator);
			this.IndicatorListPanel.Controls.Add(this.SelectModule);
			this.IndicatorListPanel.Controls.Add(this.AddIndicatorButton);
			this.IndicatorListPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.IndicatorListPanel.Location = new System.Drawing.Point(0, 116);
			this.IndicatorListPanel.Name = "IndicatorListPanel";
			this.IndicatorListPanel.Size = new System.Drawing.Size(645, 274);
			this.IndicatorListPanel.TabIndex = 8;
			// 
			// CancelInd
			// 
			this.CancelInd.Location = new System.Drawing.Point(547, 12);
			this.CancelInd.Name = "CancelInd";
			this.CancelInd.Size = new System.Drawing.Size(60, 23);
			this.CancelInd.TabIndex = 4;
			this.CancelInd.Text = "Cancel";
			this.CancelInd.UseVisualStyleBackColor = true;
			this.CancelInd.Visible = false;
			this.CancelInd.Click += new System.EventHandler(this.CancelInd_Click);
			// 
			// SelectSet
			// 
			this.SelectSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SelectSet.Enabled = false;
			this.SelectSet.FormattingEnabled = true;
			this.SelectSet.Location = new System.Drawing.Point(332, 12);
			this.SelectSet.Name = "SelectSet";
			this.SelectSet.Size = new System.Drawing.Size(197, 24);
			this.SelectSet.TabIndex = 3;
			this.SelectSet.Visible = false;
			this.SelectSet.SelectedIndexChanged += new System.EventHandler(this.SelectSet_SelectedIndexChanged);
			// 
			// SelectIndicator
			// 
			this.SelectIndicator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SelectIndicator.Enabled = false;
			this.SelectIndicator.FormattingEnabled = true;
			this.SelectIndicator.Location = new System.Drawing.Point(70, 13);
			this.SelectIndicator.Name = "SelectIndicator";
			this.SelectIndicator.Size = new System.Drawing.Size(256, 24);
			this.SelectIndicator.TabIndex = 2;
			this.SelectIndicator.Visible = false;
			this.SelectIndicator.SelectedIndexChanged += new System.EventHandler(this.SelectIndicator_SelectedIndexChanged);
			// 
			// SelectModule
			// 
			this.SelectModule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SelectModule.FormattingEnabled = true;
			this.SelectModule.Location = new System.Drawing.Point(10, 12);
			this.SelectModule.Name = "SelectModule";
			this.SelectModule.Size = new System.Drawing.Size(52, 24);
			this.SelectModule.TabIndex = 1;
			this.SelectModule.Visible = false;
			this.SelectModule.SelectedIndexChanged += new System.EventHandler(this.SelectModule_SelectedIndexChanged);
			// 
			// AddIndicatorButton
			// 
			this.AddIndicatorButton.Location = new System.Drawing.Point(10, 13);
			this.AddIndicatorButton.Name = "AddIndicatorButton";
			this.AddIndicatorButton.Size = new System.Drawing.Size(135, 23);
			this.AddIndicatorButton.TabIndex = 0;
			this.AddIndicatorButton.Text = "Add Indicator";
			this.AddIndicatorButton.UseVisualStyleBackColor = true;
			this.AddIndicatorButton.Click += new System.EventHandler(this.AddIndicatorButton_Click);
			// 
			// LabelTotalCases
			// 
			this.LabelTotalCases.AutoSize = true;
			this.LabelTotalCases.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelTotalCases.Location = new System.Drawing.Point(7, 405);
			this.LabelTotalCases.Name = "LabelTotalCases";
			this.LabelTotalCases.Size = new System.Drawing.Size(349, 16);
			this.LabelTotalCases.TabIndex = 9;
			this.LabelTotalCases.Text = "Estimated Total Number of Cases to be Selected:";
			// 
			// ShowTotalCases
			// 
			this.ShowTotalCases.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ShowTotalCases.Location = new System.Drawing.Point(359, 405);
			this.ShowTotalCases.Name = "ShowTotalCases";
			this.ShowTotalCases.Size = new System.Drawing.Size(59, 23);
			this.ShowTotalCases.TabIndex = 10;
			this.ShowTotalCases.Text = "----";
			// 
			// LabelDesiredCass
			// 
			this.LabelDesiredCass.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelDesiredCass.Location = new System.Drawing.Point(7, 452);
			this.LabelDesiredCass.Name = "LabelDesiredCass";
			this.LabelDesiredCass.Size = new System.Drawing.Size(195, 23);
			this.LabelDesiredCass.TabIndex = 11;
			this.LabelDesiredCass.Text = "Desired Number of Cases:";
			// 
			// DesiredCases
			// 
			this.DesiredCases.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.DesiredCases.Location = new System.Drawing.Point(226, 451);
			this.DesiredCases.Name = "DesiredCases";
			this.DesiredCases.Size = new System.Drawing.Size(100, 22);
			this.DesiredCases.TabIndex = 12;
			this.DesiredCases.TextChanged += new System.EventHandler(this.DesiredCases_TextChanged);
			// 
			// AdjustProbabilties
			// 
			this.AdjustProbabilties.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.AdjustProbabilties.Location = new System.Drawing.Point(353, 449);
			this.AdjustProbabilties.Name = "AdjustProbabilties";
			this.AdjustProbabilties.Size = new System.Drawing.Size(176, 23);
			this.AdjustProbabilties.TabIndex = 13;
			this.AdjustProbabilties.Text = "Adjust Probabilities";
			this.AdjustProbabilties.UseVisualStyleBackColor = true;
			this.AdjustProbabilties.Click += new System.EventHandler(this.AdjustProbabilties_Click);
			// 
			// LabelTheWordOf
			// 
			this.LabelTheWordOf.AutoSize = true;
			this.LabelTheWordOf.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelTheWordOf.Location = new System.Drawing.Point(433, 405);
			this.LabelTheWordOf.Name = "LabelTheWordOf";
			this.LabelTheWordOf.Size = new System.Drawing.Size(21, 16);
			this.LabelTheWordOf.TabIndex = 14;
			this.LabelTheWordOf.Text = "of";
			// 
			// LabelTheWordAvail
			// 
			this.LabelTheWordAvail.AutoSize = true;
			this.LabelTheWordAvail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelTheWordAvail.Location = new System.Drawing.Point(555, 405);
			this.LabelTheWordAvail.Name = "LabelTheWordAvail";
			this.LabelTheWordAvail.Size = new System.Drawing.Size(74, 16);
			this.LabelTheWordAvail.TabIndex = 15;
			this.LabelTheWordAvail.Text = "Available";
			// 
			// ShowTotalAvail
			// 
			this.ShowTotalAvail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ShowTotalAvail.Location = new System.Drawing.Point(490, 405);
			this.ShowTotalAvail.Name = "ShowTotalAvail";
			this.ShowTotalAvail.Size = new System.Drawing.Size(59, 23);
			this.ShowTotalAvail.TabIndex = 16;
			this.ShowTotalAvail.Text = "----";
			// 
			// WSampleParameters
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(796, 576);
			this.Name = "WSampleParameters";
			this.Text = "Select Sampling Parameters";
			this.WorkArea.ResumeLayout(false);
			this.WorkArea.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
			this.IndicatorListPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}

}
