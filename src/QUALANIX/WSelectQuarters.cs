/*
 * Builds one year selector box for each distinct year in lookup_year_quarter, stacks the boxes in
 * the work area, and saves each box's quarter choices when the screen is completed. GetYears runs
 * from the constructor on its own connection and hands that connection to every box.
 * CompleteScreen opens a new connection for SaveSelections. Both methods, and
 * ResizeScreenAroundYearBoxes, share the yearBoxes list. When the table holds a single row, every
 * box is told so and a blue note is added below the boxes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;


namespace QUALANIX
{
	public class WSelectQuarters : QUALANIX.GWizardScreen
	{
		private const string nullval = "null";
		/// <summary>
		/// Both start points are equal; Point is a struct, so GetYears moves a copy and these
		/// fields keep their values.
		/// </summary>
		private Point AreaStart = new Point(30, 87);
		private Point ProviderStart = new Point(30, 87);

		private System.ComponentModel.IContainer components;
		private const string AreaInstructionsText = "Select the records by discharge quarter that you wish to include in your report.  If you wish to use a different or scaled population for the denominator, you may change it here.";
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label Instructions;
		/// <summary>
		/// True when lookup_year_quarter has exactly one row. GetYears sets it before building any
		/// box, because each box receives it.
		/// </summary>
		private bool ThereIsOnlyOneYearQuarter = false;
        /// <summary>
        /// SQYearSelectorBox instances in top-to-bottom order; the last one fixes the height used
        /// by ResizeScreenAroundYearBoxes.
        /// </summary>
        private ArrayList yearBoxes = new ArrayList();
		public WSelectQuarters()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Only area reports get the longer text about the denominator; provider reports keep
			// the designer text.
			if (QUALANIX.@global.Target == Target.Area)
				Instructions.Text = AreaInstructionsText;
			
			if (QUALANIX.@global.Target == Target.Area)
				this.helpPage = Help.Select_Date_Range_Area_Reports_;
			else
				this.helpPage = Help.Select_Date_Range_Provider_Reports_;

			GetYears();			
		}


		private void GetYears()
		{

			SqlConnection conn = null;
		    SqlDataReader dr = null;
		    SqlCommand sqlCommand = null;
		    string sql = "Not assigned";

			Point start;

            try
            {
                conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
                conn.Open();

                sql = "SELECT COUNT(*) FROM lookup_year_quarter";
                sqlCommand = new SqlCommand(sql, conn);
				sqlCommand.CommandTimeout = global.options.QueryShortTimeout;

                // The count is read before any box is built, because every box needs the
                // one-quarter flag.
                int yearQuarterCount = (int) sqlCommand.ExecuteScalar();

                QUALANIX.@global.Logger.Log("There are " + yearQuarterCount + " distinct (year, quarter) combinations including missing values.");

				ThereIsOnlyOneYearQuarter = (yearQuarterCount == 1);

                sql = "SELECT distinct yq.year " + 
                      " FROM lookup_year_quarter yq " +
                      " order by year";
                sqlCommand = new SqlCommand(sql, conn);
				sqlCommand.CommandTimeout = global.options.QueryShortTimeout;

                ArrayList years = new ArrayList();

                dr = sqlCommand.ExecuteReader();
                while (dr.Read())
                { 
                    years.Add(dr["year"]); 
                }
                dr.Close();

                SQYearSelectorBox selectYear;

                if (@global.Target == Target.Area)
                    start = this.AreaStart;
                else
                    start = this.ProviderStart;

                foreach (object year in years)
                {
                    // The open connection is passed to each box and stays open until the finally
                    // block below.
                    selectYear = new SQYearSelectorBox(year, ThereIsOnlyOneYearQuarter, @global.Target, conn);
                    selectYear.Parent = this.WorkArea;
                    selectYear.Location = start;
                    // Boxes are stacked with a 10-pixel gap: a box 80 high starting at Y 87 puts
                    // the next one at Y 177.
                    start.Y += (selectYear.Size.Height + 10);
                    selectYear.Show();
                    yearBoxes.Add(selectYear);
                }

                if (ThereIsOnlyOneYearQuarter)
                {
                    System.Windows.Forms.Label oneQuarterNote = new System.Windows.Forms.Label();
                    oneQuarterNote.Text = "All of your discharges share the same values for Year and Quarter.  " +
                                          "That quarter is automatically selected.";
                    if (@global.Target == Target.Area)
                        oneQuarterNote.Text += " You may only change the denominator here.";
                    // The note sits 30 pixels below the last box: 10 from the stacking step plus
                    // these 20.
                    start.Y += 20;
                    oneQuarterNote.Parent = this.WorkArea;
                    oneQuarterNote.Visible = true;
                    oneQuarterNote.Size = new Size(470, 40);
                    oneQuarterNote.Location = start;
                    oneQuarterNote.Font = new Font(this.Font.FontFamily, 9, FontStyle.Regular);
                    oneQuarterNote.ForeColor = Color.Blue;

                }

                // Called only after all boxes exist, since it measures the last one.
                ResizeScreenAroundYearBoxes();
            }
            catch (Exception e)
            {
                // On failure the query text is shown with the error; boxes already added stay on
                // the screen.
                QUALANIX.@global.Logger.ShowQuery("Get years", sql);
                QUALANIX.@global.Logger.ShowError(e);
            }
            finally
            {
                if (conn != null && conn.State != ConnectionState.Closed)
                    conn.Close();
            }

		}

        public void ResizeScreenAroundYearBoxes()
        {
            int minHeight = 350;
            int maxHeight = 600;

            // Bottom of the last box in WorkArea coordinates, or 0 when there are no years.
            int lastpoint = 0;
            if (yearBoxes.Count > 0)
            {
                SQYearSelectorBox last = (SQYearSelectorBox)yearBoxes[yearBoxes.Count - 1];
                lastpoint = last.Location.Y + last.Height;
            }
            // The needed height is clamped to 350..600; anything taller is reached by scrolling,
            // since WorkArea has AutoScroll on.
            int reqsize = lastpoint;
            if (lastpoint < minHeight)
                reqsize = minHeight;
            if (lastpoint > maxHeight)
                reqsize = maxHeight;

            int ht = 0;
            Size size=this.WorkArea.Size;
            // The form changes by the gap between the work area's height and the needed height.
            // With a work area 593 high and a last box ending at 420, ht is 173 and the form
            // shrinks by 173. A box ending at 800 is clamped to 600, which gives ht -7, and the
            // form grows by 7.
            ht = size.Height - reqsize;
            Size=new Size(this.Size.Width, this.Size.Height - ht);
        }


		public override void CompleteScreen()
		{
			SqlConnection conn = null;
            try
            {

                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                int numberSelected = 0;
                // SaveSelections returns how many quarters its box saved; the total is only
                // logged.
                foreach (SQYearSelectorBox yearBox in yearBoxes)
                {
					numberSelected += yearBox.SaveSelections(conn);
                }

                QUALANIX.@global.Logger.Log("Selected a total of " + numberSelected + " quarters.");
            }
            catch (Exception e)
            {
                // Only the message is shown; boxes after the failing one are not saved.
                QUALANIX.@global.Logger.ShowError(e.Message);
            }
            finally
            {
                if (conn != null && conn.State != ConnectionState.Closed)
                    conn.Close();
            }
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    this.label1 = new System.Windows.Forms.Label();
		    this.Instructions = new System.Windows.Forms.Label();
		    this.WorkArea.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
		    this.SuspendLayout();
		    // 
		    // ProgressPanel
		    // 
		    this.ProgressPanel.Size = new System.Drawing.Size(144, 593);
		    // 
		    // WorkArea
		    // 
		    this.WorkArea.AutoScroll = true;
		    this.WorkArea.Controls.Add(this.Instructions);
		    this.WorkArea.Controls.Add(this.label1);
		    this.WorkArea.Size = new System.Drawing.Size(530, 593);
		    // 
		    // Buttons
		    // 
		    this.Buttons.Location = new System.Drawing.Point(0, 641);
		    this.Buttons.Size = new System.Drawing.Size(674, 32);
		    // 
		    // Banner
		    // 
		    this.Banner.Size = new System.Drawing.Size(674, 46);
		    // 
		    // label1
		    // 
		    this.label1.AutoSize = true;
		    this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
		    this.label1.Location = new System.Drawing.Point(120, 10);
		    this.label1.Name = "label1";
		    this.label1.Size = new System.Drawing.Size(263, 20);
		    this.label1.TabIndex = 0;
		    this.label1.Text = "Select Date Range (by Quarter)";
		    // 
		    // Instructions
		    // 
		    this.Instructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
		    this.Instructions.Location = new System.Drawing.Point(-1, 46);
		    this.Instructions.Name = "Instructions";
		    this.Instructions.Size = new System.Drawing.Size(497, 38);
		    this.Instructions.TabIndex = 1;
		    this.Instructions.Text = "Select the records by discharge quarter that you wish to include in your report.";
		    this.Instructions.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		    // 
		    // WSelectQuarters
		    // 
		    this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		    this.ClientSize = new System.Drawing.Size(674, 673);
		    this.Name = "WSelectQuarters";
		    this.Text = "Select Date Range";
		    this.WorkArea.ResumeLayout(false);
		    this.WorkArea.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
		    this.ResumeLayout(false);

		}

		#endregion
	}
}
