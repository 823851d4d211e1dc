/*
 * Builds a wizard screen that lists each composite having at least one selected indicator, each
 * followed by its indicators with two editable weights, and writes the user's choices back to the
 * database. The constructor calls GetMeasures once. GetMeasures first asks
 * DisallowControlsDueToStrats whether any Provider-group stratifier rules composites out, and if
 * so shows only a notice. Otherwise it creates the checkboxes and weight boxes on WorkArea and
 * records each editable indicator in indicators, linked to its composite's checkbox.
 * CompleteScreen later reads those same controls, resets and re-sets composite selection, and
 * saves weights that parse as non-negative numbers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using System.Data;
namespace QUALANIX
{
    
    public partial class WCompositeMeasures : GWizardScreen
    {
        /// <summary>
        /// Links one selected indicator's on-screen weight boxes to the checkbox of the composite
        /// it belongs to, so CompleteScreen can save weights only for checked composites. The two
        /// weight fields are filled only at save time, by parsing the boxes.
        /// </summary>
        private class CompInd
        {
            public string module;
            public int indicatorNumber;
            /// <summary>
            /// The same CheckBox object held in composites; its Checked state at save time decides
            /// whether this indicator's weights are written.
            /// </summary>
            public CheckBox compositeCb;
            public double weight;
            public double weight_wopoa;
            /// <summary>
            /// GetMeasures replaces both initial boxes with the ones it places on the form, so
            /// these defaults are never parented to anything.
            /// </summary>
            public TextBox weightBox = new TextBox();
            public TextBox weight_wopoaBox = new TextBox();
        }
        // List of CheckBoxes, each is a checkbox containing the composite's name and "is_selected" status
        private System.Collections.ArrayList composites = new System.Collections.ArrayList();

        // List of CompInd, each containing lots of info a/b indicators including weight boxes, names etc.
        private System.Collections.ArrayList indicators = new System.Collections.ArrayList();

        /// <summary>
        /// labelSize sets the width of both composite checkboxes and indicator labels, and the
        /// heading and weight columns are computed from that width, so changing it shifts every
        /// column.
        /// </summary>
        private System.Drawing.Size labelSize = new System.Drawing.Size(300, 20),
                                    weightSize = new System.Drawing.Size(50, 20),
                                    weight_rateSize = new System.Drawing.Size(60, 35),
                                    nselSize = new System.Drawing.Size(80, 20);
        /// <summary>
        /// Worked layout: each composite row advances the cursor by spacing + 15 = 38 pixels, each
        /// indicator row by 23, and each group gets an extra 23 / 2 = 11 (integer division).
        /// </summary>
        private int indLength = 70,         // Indicator names longer than this get truncated for window display
                    spacing = 23,           // Spacing between Composite checkboxes, and indicator lines. "spacing/2" added between composite groups
                    weightIndent = 15;      // Slight indentation of the weight text boxes: not indented so far that they could overlap the weight_rate label.
        /// <summary>
        /// Indicator labels start at x = 30 + 20 = 50, so their weight boxes land at 50 + 300 + 15
        /// = 365 and 50 + 300 + 50 + 5 × 15 = 475, just under the column labels placed at 364 and
        /// 471.
        /// </summary>
        private const int indIndent = 20;   // Indent of indicators from their respective composites.
        /// <summary>
        /// Mutable: GetMeasures moves its Y down by 25 after placing the headings, so the first
        /// composite row sits at y = 115, while the stratifier notice uses the unmoved y = 90.
        /// </summary>
        private System.Drawing.Point startLocation = new System.Drawing.Point(30, 90);
        private System.Drawing.Font compositeFont, composite_rateFont;
        /// <summary>
        /// Comma-separated names of disallowed stratifiers, or null when none were found; any
        /// non-null value makes GetMeasures show a notice instead of composites.
        /// </summary>
        private string prohibitedStrats;

        /// <summary>
        /// InitializeComponent must run first: both fonts are derived from WorkArea.Font, and
        /// GetMeasures parents every control it creates to WorkArea. Database loading happens here,
        /// once per screen instance.
        /// </summary>
        public WCompositeMeasures()
        {
            InitializeComponent();
            compositeFont = new Font(WorkArea.Font, FontStyle.Bold);
            composite_rateFont = new Font(WorkArea.Font, FontStyle.Regular);

            // Kept so CompleteScreen can stop after clearing all selections when no composite list
            // was shown.
            this.thereAreAnyComposites = GetMeasures();
            this.helpPage = Help.Select_Composite_Indicators_and_Weights_;
        }

        private bool thereAreAnyComposites;
        /// <summary>
        /// Returns true only when the composite list was built; false when a disallowed stratifier
        /// is selected, when no composite has a selected indicator, or when an error occurs
        /// (logged). One connection serves the stratifier check and every query, and the finally
        /// block closes it on every path.
        /// </summary>
        private bool GetMeasures()
        {
            SqlConnection conn = null;
            SqlCommand comm = null;
            string query = null;            // generic query

            SqlDataReader dr = null;

            try
            {
                // Find ALL composites which have one or more indicators in the current selected module.  Select ONLY from selected composites
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                // Must run on the open connection before any composite query, because it sets
                // prohibitedStrats, which the next check reads.
                DisallowControlsDueToStrats(conn);

                if (prohibitedStrats != null)
                {
                    Label prob = new Label();
                    prob.Text = "Composite measures are only appropriate for Hospital-level and above.\n" +
                              "The following selected stratifiers are not permitted with composite measures: \n" + prohibitedStrats;
                    prob.Parent = WorkArea;
                    prob.Size = new Size(500, 50);
                    prob.Location = startLocation;
                    prob.ForeColor = System.Drawing.Color.DarkBlue;

                    // Returning here leaves composites empty, so CompleteScreen will only clear
                    // every composite's selection.
                    return false;
                }
                // A composite qualifies when any of its indicators is selected, whatever its own
                // is_selected value; DISTINCT drops the duplicate rows the joins produce for a
                // composite with several selected indicators.
                query = "SELECT DISTINCT comp.id, comp.module, comp.name, comp.is_selected " +
                        " FROM composites comp " +
                            " JOIN composite_indicators ci ON ci.composite_id = comp.id " +
                            " JOIN indicators ind ON ind.module = ci.module AND ci.indicator_number = ind.indicator_number " +
                        " WHERE ind.is_selected = 'Y' " +
                        " ORDER BY comp.module, comp.name, comp.is_selected";

                comm = new SqlCommand(query, conn);
                dr = comm.ExecuteReader();

                while (dr.Read())
                {
                    CheckBox cb = new CheckBox();
                    cb.Text = (string)dr["name"];
                    // Preselects the checkbox from the stored flag, so choices saved earlier
                    // reappear.
                    cb.Checked = ((string)dr["is_selected"] == "Y") ? true : false;
                    composites.Add(cb);
                }
                dr.Close(); // close this reader to prepare for the next one

                if (composites.Count == 0)  // no composites found - maybe module F.
                {
                    return false;
                }

                // Put the headings
                Label headings = new Label();
                headings.Text = " W E I G H T S";
                // Placed at x = 30 + 300 + 65 = 395, y = 90, above the pair of weight columns.
                headings.Location = new Point(startLocation.X + labelSize.Width + 65, startLocation.Y);
                headings.Font = compositeFont;
                headings.Size = new Size(100, indIndent);
                headings.Parent = WorkArea;

                startLocation.Y = startLocation.Y + 25;

                Point p = startLocation;

                // Fill in the indicators, after the composites
                foreach (CheckBox cb in composites) // ordered by is_selected too.
                {
                    cb.Location = p;
                    cb.Parent = WorkArea;
                    cb.Font = compositeFont;
                    cb.Size = labelSize;
                    // Calculate location in case indicators.

                    p.Y += spacing + 15;

                    // Both column labels sit on the composite's own row, to the right of its
                    // checkbox, so each group repeats its own column titles.
                    Label w_r = new Label();
                    w_r.Text = "     with POA rate";
                    w_r.Location = new Point(cb.Location.X + cb.Size.Width + indIndent + weightIndent - 1, cb.Location.Y);
                    w_r.Font = composite_rateFont;
                    w_r.Size = weight_rateSize;
                    w_r.Parent = WorkArea;

                    Label wo_r = new Label();
                    wo_r.Text = " without POA rate";
                    wo_r.Location = new Point(cb.Location.X + cb.Size.Width + indIndent + weightSize.Width + 4 * weightIndent + 11, cb.Location.Y);
                    wo_r.Font = composite_rateFont;
                    wo_r.Size = weight_rateSize;
                    wo_r.Parent = WorkArea;

                    // Get the indicators.
                    query = "SELECT ind.module, ind.indicator_number, ind.name, ind.is_selected, ci.weight, ci.weight_wopoa " +
                            " FROM composites comp " +
                            " JOIN composite_indicators ci ON comp.id = ci.composite_id " +
                            " JOIN indicators ind ON ind.indicator_number = ci.indicator_number AND ind.module = ci.module " +
                            " WHERE comp.name = @compText" +
                            " ORDER BY ind.is_selected DESC, ind.module, ind.indicator_number";

                    // A new command per composite. The query matches on the composite's display
                    // name, so the checkbox text is the lookup key and every composite sharing
                    // that name contributes indicators; rows with is_selected 'Y' sort before 'N'.
                    comm = new SqlCommand(query, conn);
                    comm.Parameters.AddWithValue("@compText", cb.Text);
                    dr = comm.ExecuteReader();
                    while (dr.Read())
                    {
                        // The column arrives boxed as a short, which must be unboxed to short
                        // before widening to int; a direct (int) cast would throw
                        // InvalidCastException.
                        int iNumber = (short)dr["indicator_number"];
                        string iModule = (string)dr["module"];
                        string ind_name = (string)dr["name"];
                        // A NULL is_selected counts as not selected instead of failing the string
                        // cast.
                        bool is_selected = dr["is_selected"] != System.DBNull.Value && (string)dr["is_selected"] == "Y";

                        // Example: a 75-character label keeps its first 70 characters plus "...",
                        // 73 characters in all.
                        string label_text = iNumber.ToString() + " - " + ind_name;
                        // Truncate if too long
                        if (label_text.Length > indLength)
                            label_text = label_text.Substring(0, indLength) + "...";
                        // Both weights are read for every row, so a NULL weight throws and ends
                        // loading through the general catch, even for an indicator that would show
                        // as not selected.
                        double weight = (double)dr["weight"];
                        double weight_wopoa = (double)dr["weight_wopoa"];

                        // Put an indented label with text body matching the indicator_name
                        Label indic = new Label();
                        indic.Text = label_text;
                        indic.Location = new Point(p.X + indIndent, p.Y);
                        indic.Size = labelSize;
                        indic.Parent = WorkArea;

                        // Calculate location for weight/"not selected" message
                        Point weightLoc = new Point(indic.Location.X + indic.Size.Width + weightIndent, p.Y);
                        Point weight_woPoaLoc = new Point(indic.Location.X + indic.Size.Width + weightSize.Width + 5 * weightIndent, p.Y);

                        // Unselected indicators get only greyed-out text and are never added to
                        // indicators, so CompleteScreen leaves their stored weights untouched.
                        if (!is_selected)    // if not selected, aka disabled, show the "not selected" text
                        {
                            indic.Enabled = false;
                            Label nselLabel = new Label();
                            nselLabel.Text = "not selected";
                            nselLabel.Location = weightLoc;
                            nselLabel.Size = nselSize;
                            nselLabel.Enabled = false;
                            nselLabel.Parent = WorkArea;

                        }
                        else
                        {
                            indic.Enabled = true;
                            TextBox weightBox = new TextBox();
                            // The round-trip "R" format writes enough digits that parsing the
                            // unedited text back in CompleteScreen yields the same double.
                            weightBox.Text = weight.ToString("R");
                            weightBox.Size = weightSize;
                            weightBox.Location = weightLoc;
                            weightBox.Parent = WorkArea;

                            TextBox weight_wopoaBox = new TextBox();
                            weight_wopoaBox.Text = weight_wopoa.ToString("R");
                            weight_wopoaBox.Size = weightSize;
                            weight_wopoaBox.Location = weight_woPoaLoc;
                            weight_wopoaBox.Parent = WorkArea;

                            // Only module, number, checkbox and boxes are stored; the weight
                            // fields stay unset until CompleteScreen parses the boxes.
                            WCompositeMeasures.CompInd ci = new WCompositeMeasures.CompInd();
                            ci.module = iModule;
                            ci.indicatorNumber = iNumber;
                            ci.compositeCb = cb;
                            ci.weightBox = weightBox;
                            ci.weight_wopoaBox = weight_wopoaBox;

                            indicators.Add(ci);
                        }

                        // Move ahead to each line
                        p.Y += spacing;
                    }
                    // Must be closed before the next composite's ExecuteReader, since by default a
                    // SqlConnection allows only one open reader at a time.
                    dr.Close(); // this will cycle back up to reload the composite

                    // Add a bit of extra space between composite groups
                    p.Y += spacing / 2;
                }
                return true;
            }
            catch (SqlException se)
            {
                // query is still null if opening the connection failed.
                global.Logger.ShowQuery("Get composites", query);
                global.Logger.ShowError("SQL Error getting composites" + se.Message);
                return false;
            }
            catch (Exception e)
            {
                global.Logger.ShowError("Error getting composites" + e.Message);
                return false;
            }
            finally
            {
                if (conn != null && conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Collects the names of stratifiers in the Provider target group flagged disallow_ra_rate
        /// = 'Y' into prohibitedStrats. At Area target it returns at once, leaving prohibitedStrats
        /// as it was. Errors are logged, not rethrown, so GetMeasures goes on with whatever
        /// prohibitedStrats then holds.
        /// </summary>
        public void DisallowControlsDueToStrats(SqlConnection conn)
        {
            string qstring = null;
            SqlDataReader dr = null;

            if (global.Target == Target.Area)      // No composites at Area level, so no  worries
            {
                return;

            }
            global.Logger.iAmAt("In CompositeMeasures.DisalllowControlsDueToStrats()");

            try
            {
                qstring = "SELECT s.name FROM stratifiers s " +
                                " JOIN stratifier_groups sg ON sg.group_target = 'Provider' AND sg.strat_id = s.id " +
                                " WHERE s.disallow_ra_rate = 'Y' ";
                SqlCommand comm = new SqlCommand(qstring, conn);
                dr = comm.ExecuteReader();
                // Reset so a repeated call does not append to an earlier list.
                prohibitedStrats = null;

                while (dr.Read())
                {
                    if (prohibitedStrats == null)
                    {
                        // Example: rows A, B, C build "A, B, C".
                        prohibitedStrats = dr["name"].ToString();
                    }
                    else
                    {
                        prohibitedStrats += ", " + dr["name"];
                    }
                }
                dr.Close();

            }

            catch (SqlException sqle)
            {
                global.Logger.ShowSQLError(qstring, sqle);
            }
            catch (Exception e)
            {
                global.Logger.ShowError(e);
            }

        }      // end DisallowControlsDueToStrats()

        /// <summary>
        /// Runs when the wizard leaves this screen. It first marks every composite unselected,
        /// including ones never shown, then, if the list was built, marks each checked composite
        /// selected by name and saves weights. Only SqlException is caught here; the connection is
        /// closed on every path.
        /// </summary>
        public override void CompleteScreen()
        {
            SqlCommand comm = null;
            SqlConnection conn = null;
            string query = null; // to be shown upon exception

            // Update composite weights.     
            try
            {
                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                // First, clear out the composites
                query = "UPDATE composites SET is_selected = 'N'";

                // This reset runs before the thereAreAnyComposites check, so a screen that showed
                // only the stratifier notice still leaves all composites unselected.
                comm = new SqlCommand(query, conn);
                comm.ExecuteNonQuery();

                if (!this.thereAreAnyComposites)
                {
                    return;
                }

                // Then only select the ones chosen.
                query = "UPDATE composites SET is_selected = 'Y' WHERE name = @compname";
                // One command and one parameter are reused; only the value changes for each
                // checked box.
                SqlParameter compParam = new SqlParameter("@compname", SqlDbType.VarChar, 50);
                comm = new SqlCommand(query, conn);
                comm.Parameters.Add(compParam);

                foreach (CheckBox cb in composites)
                {
                    if (cb.Checked)
                    {
                        compParam.Value = cb.Text;
                        comm.ExecuteNonQuery();
                    }
                }

                query = "UPDATE composite_indicators SET weight = @weight, weight_wopoa = @weight_wopoa " +
                       " FROM composite_indicators " +
                       " JOIN composites ON composites.id = composite_id " +
                       " WHERE composite_indicators.module = @module AND composite_indicators.indicator_number = @ind " +
                       " AND composites.name = @compname";           
                comm = new SqlCommand(query, conn);

                // A fresh parameter object is needed because a SqlParameter cannot belong to two
                // commands' parameter collections.
                compParam = new SqlParameter("@compname", SqlDbType.VarChar, 50);
                SqlParameter modParam = new SqlParameter("@module", SqlDbType.VarChar, 3);
                SqlParameter indParam = new SqlParameter("@ind", SqlDbType.SmallInt);
                SqlParameter weightParam = new SqlParameter("@weight", SqlDbType.Float);
                SqlParameter weight_wopoaParam = new SqlParameter("@weight_wopoa", SqlDbType.Float);

                comm.Parameters.Add(compParam);
                comm.Parameters.Add(modParam);
                comm.Parameters.Add(indParam);
                comm.Parameters.Add(weightParam);
                comm.Parameters.Add(weight_wopoaParam);

                foreach (CompInd ci in indicators)
                {
                    // Weights are saved only while the owning composite is checked; unchecked
                    // composites keep their stored weights.
                    if (ci.compositeCb.Checked) // if enabled and there are numbers in indicator boxes..
                    {
                        // The checks run in order and stop at the first failure: a bad or negative
                        // value in either box skips this indicator, with a log entry, while the
                        // others continue. Example: "-0.5" parses but is rejected as negative;
                        // "abc" fails to parse.
                        if (!double.TryParse(ci.weightBox.Text, out ci.weight))
                        {
                            global.Logger.Log("Invalid w/ poa weight for " + ci.module + ci.indicatorNumber + ": " + ci.weightBox.Text);
                        }
                        else if (ci.weight < 0)
                        {
                            global.Logger.Log("POA Weight must be >= 0.  " + ci.module + ci.indicatorNumber + ": " + ci.weight);
                        }
                        else if (!double.TryParse(ci.weight_wopoaBox.Text, out ci.weight_wopoa))
                        {
                            global.Logger.Log("Invalid w/o poa rate weight for " + ci.module + ci.indicatorNumber + ": " + ci.weight_wopoaBox.Text);
                        }
                        else if (ci.weight_wopoa < 0)
                        {
                            global.Logger.Log("w/o POA Weight must be >= 0.  " + ci.module + ci.indicatorNumber + ": " + ci.weight_wopoa);
                        }
                        else
                        {
                            // The update matches module, number and composite name together, so an
                            // indicator in several composites gets a separate weight for each.
                            compParam.Value = ci.compositeCb.Text;
                            modParam.Value = ci.module;
                            indParam.Value = ci.indicatorNumber;
                            weightParam.Value = ci.weight;
                            weight_wopoaParam.Value = ci.weight_wopoa;
                            comm.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (SqlException se)
            {
                global.Logger.ShowQuery("Saving composite weights", query);
                global.Logger.ShowError(se);
            }
            finally
            {
                if (conn != null && conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
        }
    }

}
