/*
 * Shows one discharge year as a group box with a checkbox for each of that year's quarters, and
 * writes the user's choices back to lookup_year_quarter. The constructor sets the title and calls
 * GetQuarters, which reads the quarter rows and stacks one checkbox per row, recording each in
 * CheckBoxToQuarter. For area targets it also reads lookup_area_year and builds a combo of
 * population denominators. SaveSelections later walks CheckBoxToQuarter and runs one flag UPDATE
 * per checkbox, then for area targets one UPDATE that sets the population multiplier and census
 * year. A year of -1 means a missing year throughout, in both the SQL and the labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Data.SqlClient;

namespace QUALANIX
{
	public class SQYearSelectorBox : System.Windows.Forms.GroupBox
	{
		private const string nullval = "null";
		private static Size			checkBoxSize			= new Size(300, 18);
		private static Size			denominatorSelectorSize = new Size(320, 18);
		private static Size			denominatorLabelSize	= new Size(100, 18);
		private static int			denominatorLabelIndent	= 10;
		private static int			checkBoxIndent			= 20;
		/// <summary>
		/// Width of the box: 320 + 100 + 10 * 2 = 440 pixels.
		/// </summary>
		private static int			totalWidth				= denominatorSelectorSize.Width + denominatorLabelSize.Width + 
															  denominatorLabelIndent * 2;

		private static int			startY					= 15;
		private static int			itemSpacing				= 5;

		private ComboBox			denominatorSelector;
		/// <summary>
		/// -1 is the missing-year marker and matches rows whose year is NULL in both queries.
		/// </summary>
		private short				myYear					= -1;
		private Target				myTarget;
		private bool				thereIsOnlyOneYearQuarter;
		private Hashtable			YearCheckBoxToArrayOfQuarters;
		/// <summary>
		/// Maps each quarter checkbox to its DQuarter; SaveSelections iterates its keys to know
		/// what to write.
		/// </summary>
		private Hashtable			CheckBoxToQuarter;
		private Hashtable			QuarterCbToYearCb;

		public SQYearSelectorBox(object year, bool onlyOneYearQuarter, Target target, SqlConnection conn)
		{
			YearCheckBoxToArrayOfQuarters = new Hashtable();
			CheckBoxToQuarter = new Hashtable();
			QuarterCbToYearCb = new Hashtable();

			// Null or DBNull becomes -1; any other value is unboxed as a short, so the caller must
			// pass a boxed short.
			myYear = (year == null || year == DBNull.Value) ? (short) -1 : (short) year;
			myTarget = target;
			thereIsOnlyOneYearQuarter = onlyOneYearQuarter;
			// Years from 1951 to 2099 get a plain title; other values are shown in quotes, so year
			// 0 gives Discharges from the year "0".
			if (myYear == -1)
			{
				Text = "Discharges With Missing Year";
			}
			else if (myYear > 1950 && myYear < 2100) 
			{
				Text = "Discharges from " + year + "  ";
			}
			else 
			{
                Text = "Discharges from the year \"" + myYear + "\"  ";
			}
			Font = new Font(Font, FontStyle.Bold);
			GetQuarters(conn);
		}

		private void GetQuarters(SqlConnection conn)
		{
			SqlDataReader reader = null;
			string cmd = "Not assigned";
			try
			{
				// The flag column is chosen from global.Target, not from the target passed to the
				// constructor.
				string FLAGGED_FIELD = global.Target == Target.Provider ? 
					"is_selected_provider" : "is_selected_area";

				// ISNULL turns a NULL year into -1, so @MY_YEAR = -1 selects missing-year rows;
				// ordering by dqtr stacks the checkboxes in quarter order.
				cmd = "SELECT yq.dqtr, yq.num_rows, " + FLAGGED_FIELD +
					" FROM lookup_year_quarter yq  WHERE ISNULL(yq.year, -1) = @MY_YEAR order by dqtr";
				
				SqlCommand gquery = new		SqlCommand(cmd, conn);
                gquery.Parameters.AddWithValue("@MY_YEAR",myYear);
				gquery.CommandTimeout  = global.options.QueryShortTimeout;
				reader = gquery.ExecuteReader();
				// Layout cursor: starts at (20, 15), and each checkbox moves it down by its height
				// plus 5.
				Point point = new Point(checkBoxIndent, startY);
				Font font = new Font(Font, FontStyle.Regular);
				while (reader.Read())
				{
					DQuarter dq = new DQuarter(myYear, reader["dqtr"], (int) reader["num_rows"]);
					CheckBox cb = new CheckBox();
					// With only one year-quarter, that quarter is forced on and locked so it
					// cannot be deselected.
					if (thereIsOnlyOneYearQuarter)
					{
						cb.Checked = true;
						cb.Enabled = false;
					}
					else
					{
						// Only the exact flag "Y" checks the box; any other value leaves it
						// unchecked.
						cb.Checked = (string) reader[FLAGGED_FIELD] == "Y";
					}
					cb.Text = dq.dqtr == 0 ? "Missing Quarter" : dq.ToString();
					cb.Size = checkBoxSize;
					cb.Font = font;
					cb.Location = point;
					point.Y += cb.Height + itemSpacing;
					cb.Parent = this;
					CheckBoxToQuarter.Add(cb, dq);
				}
				reader.Close();
				// A provider box ends at the last checkbox; an area box is resized after its
				// denominator controls are added.
				if (myTarget == Target.Provider)
				{
					
					Size = new Size(totalWidth, point.Y);
				}
				// Collects every year that has population data and notes whether this box's own
				// year is among them.
				cmd = "SELECT year FROM lookup_area_year";
				gquery = new		SqlCommand(cmd, conn);
				gquery.CommandTimeout  = global.options.QueryShortTimeout;
				reader = gquery.ExecuteReader();
				ArrayList arr = new ArrayList();
				bool theMainYearIsInLookupAreaYear = false;
				while (reader.Read())
				{
					int year2 = (short) reader["year"];
					arr.Add(year2);
					if (year2 == myYear)
					{
						theMainYearIsInLookupAreaYear = true;
					}
				}
				reader.Close();
				reader = null;
				// The combo sits to the right of the auto-sized "Denominator =" label and is
				// raised 3 pixels to line up with its text.
				if (myTarget == Target.Area)
				{
					point.Y += 10;
					Label l = new Label();	l.Location = point;	l.Size = new Size(300, 15);	l.Font = font;
					l.Text = "Numerator  =  Count of Flagged " + myYear + " Discharges";
					point.Y += l.Size.Height + 5;	l.Parent = this;
					
					Label l2 = new Label();	l2.Location = point;	l2.Text = "Denominator  = ";
					l2.Font = font;	l2.AutoSize = true;
                    point.Y += l2.Size.Height + 5;		l2.Parent = this;

					Point pt = new Point(l2.Location.X + l2.Size.Width + 5, l2.Location.Y - 3);
					denominatorSelector = new ComboBox();
					denominatorSelector.Size = denominatorSelectorSize;
					denominatorSelector.Location = pt;	denominatorSelector.Font = font;
					denominatorSelector.Parent = this;
					denominatorSelector.DropDownStyle = ComboBoxStyle.DropDownList;
					// Own-year population options are offered only when that year appears in
					// lookup_area_year.
					if (theMainYearIsInLookupAreaYear)
					{
						denominatorSelector.Items.Add(new DenominatorSelection(myYear, false, "County population(s) from " + myYear));
						denominatorSelector.Items.Add(new DenominatorSelection(myYear, true, "Adjusted " + myYear + " population (annulize rates for selected quarters)"));
					}
					denominatorSelector.Items.Add(new DenominatorSelection(-1, false, "None. (Do not stratify by year)"));
					// Index 0 is the own-year county population when it exists, otherwise "None".
					denominatorSelector.SelectedIndex = 0;
					// Other years are listed twice, first all plain populations and then all
					// annualized ones, each pass in lookup order.
					foreach (int y in arr)
					{
						if (y != myYear)
							denominatorSelector.Items.Add(new DenominatorSelection(y, false, "Population from " + y + "  (a different year)"));
					}
					foreach (int y in arr)
					{
						if (y != myYear)
							denominatorSelector.Items.Add(new DenominatorSelection(y, true, "Adjusted " + y + " population (annualize rates for selected quarters)"));
					}
					int		totalHeight	= point.Y + itemSpacing;
					Size = new Size(totalWidth, totalHeight);
				}

			}
			catch(SqlException err)
			{
				global.Logger.ShowSQLError(cmd, err);
				global.Logger.ShowError(err);
			}
			catch(Exception err)
			{
				global.Logger.ShowQuery("Get year and quarter info", cmd);
				global.Logger.ShowError(err);
			}
			finally
			{
				if (reader != null && !reader.IsClosed)
					reader.Close();
			}
		}

		/// <summary>
		/// Combo item for a denominator choice; a negative year means no denominator, and ToString
		/// supplies the text shown in the combo.
		/// </summary>
		private class DenominatorSelection
		{
			public int year;
			public bool noDenominator;
			public bool annualize;
			private string description;

			public DenominatorSelection(int year, bool annualize, string description)
			{
				this.year = year;
				noDenominator = year < 0;
				this.annualize = annualize;
				this.description = description;
			}

			public override string ToString()
			{
				return description;
			}
		}
		public override string ToString()
		{
			return myYear.ToString();
		}

		/// <summary>
		/// Returns the number of checked quarters, or 0 if any exception is caught.
		/// </summary>
		public int SaveSelections(SqlConnection conn)
		{
			SqlCommand updater = null;
			string cmd = null;
			int count = 0;
			try
			{
				// Both parameter objects are reused for every checkbox; only their values change
				// per row.
				SqlParameter pqq = new SqlParameter("@qq", System.Data.SqlDbType.TinyInt);
				SqlParameter psel = new SqlParameter("@sel", System.Data.SqlDbType.Char);
				cmd = "UPDATE lookup_year_quarter SET ";
				if (global.Target == Target.Provider)
					cmd += "is_selected_provider = @sel";
				else
					cmd += "is_selected_area = @sel";
					
				// NULL quarters are matched through the DQuarter.NULLQTR substitute value.
				cmd += " WHERE ISNULL(dqtr, " + DQuarter.NULLQTR + ") = @qq";
				// A missing year needs IS NULL, because year = NULL never matches; @yr is added
				// only when a real year exists.
				if (myYear == -1)
					cmd += " AND year IS NULL";
				else
					cmd += " AND year = @yr";
				updater = new SqlCommand(cmd, conn);
				updater.CommandTimeout  = global.options.QueryShortTimeout;
				updater.Parameters.Add(pqq);
				updater.Parameters.Add(psel);
				if (myYear != -1)
					updater.Parameters.AddWithValue("@yr", myYear);

				string sel = "";
				string notsel = "";
				int notcount = 0;
				// Hashtable order is unspecified, so the logged selected and not-selected lists
				// may be unsorted.
				foreach (CheckBox cb in CheckBoxToQuarter.Keys)
				{
					DQuarter dq = (DQuarter) CheckBoxToQuarter[cb];
					if (cb.Checked)
					{
						psel.Value = "Y";
						sel += (count > 0 ? ", " : "") + dq.dqtr;
						count ++;
					}
					else
					{
						psel.Value = "N";
						notsel += (notcount > 0 ? ", " : "") + dq.dqtr;
						notcount ++;
					}
					pqq.Value = dq.dqtr;
					int res = updater.ExecuteNonQuery();
					// Each quarter is expected to match exactly one row; any other count is
					// reported and the loop continues.
					if (res != 1)
						global.Logger.ShowError("Error - updated " + res + " for " + dq.year + "/" + dq.dqtr);
				}
				global.Logger.Log((myYear > 0 ? "Year " + myYear : "Missing Year") + " -- Selected Quarters: " + sel + ". Not Selected Quarters: " + notsel);
				// One UPDATE covers every quarter row of this year.
				if (global.Target == Target.Area)
				{
					// We need to figure out what the population scaling factor is
					pqq = new SqlParameter("@scale", System.Data.SqlDbType.Float);
					SqlParameter pye = new SqlParameter("@census", System.Data.SqlDbType.SmallInt);
					cmd = "UPDATE lookup_year_quarter SET population_multiplier = @scale, census_pop_year = @census " ;
					if (myYear == -1)
						cmd += " WHERE year IS NULL";
					else
						cmd += " WHERE  year = @yr";
					updater = new SqlCommand(cmd, conn);
					updater.CommandTimeout  = global.options.QueryShortTimeout;
					updater.Parameters.Add(pqq);
					updater.Parameters.Add(pye);
					if (myYear != -1)
						updater.Parameters.AddWithValue("@yr", myYear);
					// denominatorSelector exists only if GetQuarters took its area branch, which
					// also depends on the target.
					DenominatorSelection dsel = (DenominatorSelection) denominatorSelector.SelectedItem;
					// No denominator stores a multiplier of 0 and a NULL census year.
					if (dsel.noDenominator)
					{
						pye.Value = DBNull.Value;
						pqq.Value = 0.0;
					}
					else
					{
						pye.Value = dsel.year;
						// Annualizing scales by checked quarters over 4; for example, 2 checked
						// quarters give 0.5, while a plain population gives 1.0.
						if (dsel.annualize)
							pqq.Value = count / 4f;
						else
							pqq.Value = 1.0;
						global.Logger.iAmAt("For year " + myYear + ", scale = " + pqq.Value);
					}
					updater.ExecuteNonQuery();
				}
			}
			catch(SqlException err)
			{
				global.Logger.ShowQuery("Saving quarter selection", cmd);
				global.Logger.ShowError("Error saving quarters: " + err.Message);
				return 0;
			}
			catch(Exception err)
			{
				global.Logger.ShowError(err);
				return 0;
			}

			return count;
		}
	}
}
