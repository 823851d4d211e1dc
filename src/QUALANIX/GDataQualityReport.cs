/*
 * Builds a styled data quality report inside a read-only rich text box on a wizard screen, and
 * lets the user save it as an RTF file. Subclasses override ShowReport to write the content, and
 * the Load handler runs it on the screen's own thread before moving the caret back to the top.
 * Every writer except CR sets the selection font and color before it appends, so appended text
 * takes the style of the last writer called. ShowWarnings, ShowSummaryStats and ShowAllColumns
 * each read one pass from the error or statistics tables over an open connection that the caller
 * owns. They also replace the tab stops with their own column layout before writing rows.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace QUALANIX
{
	/// <summary>
	/// Base screen for report pages: derived screens fill ReportBox by overriding ShowReport and
	/// calling the styled append helpers below.
	/// </summary>
	public class GDataQualityReport : GWizardScreen
	{
		protected System.Windows.Forms.RichTextBox ReportBox;

		/// <summary>
		/// These fonts and colors are assigned to the caret position just before each append, so
		/// each helper's style applies only to the text it appends.
		/// </summary>
		Font SectionFont = new Font("Microsoft Sans Serif", (float)12, FontStyle.Bold);
		Font FieldHeadingFont = new Font("Microsoft Sans Serif", (float)10, FontStyle.Bold);
		Font DataFont = new Font("Microsoft Sans Serif", (float)10, FontStyle.Regular);
		Font BoldDataFont = new Font("Microsoft Sans Serif", (float)10, FontStyle.Bold);
		Font FixedFont = new Font("Courier New", (float)10, FontStyle.Regular);  
		Font TableHeadingFont =  new Font("Microsoft Sans Serif", (float)10, FontStyle.Bold);

		protected Color SectionColor = Color.Black;
		Color FieldHeadingColor = Color.Brown;
		Color DataColor = Color.Black;
		Color TableHeadingColor = Color.Navy;
		Color ErrorColor = Color.Red;
		Color WarningColor = Color.Green;

		Color PageCaptionColor = Color.Navy;

		Font PageCaptionFont = new Font("Microsoft Sans Serif", (float)11, FontStyle.Italic);
		Font PageCaptionDetailFont = new Font("Microsoft Sans Serif", (float)10, FontStyle.Regular);

		/// <summary>
		/// Prefix for the suggested save name. SaveReport adds six date digits in yyMMdd form and
		/// the .rtf extension.
		/// </summary>
		protected string DefaultFilename = "qi";

		private System.ComponentModel.IContainer components;

		public GDataQualityReport()
		{
			InitializeComponent();
			// Tab stops are in pixels. The Show* helpers overwrite them with their own column
			// positions.
			this.ReportBox.SelectionTabs = new int[] {15, 250, 400};
			ReportBox.BackColor = WorkArea.BackColor;
			Buttons.SaveBtn.Visible = true;
			// built on the screen's own thread when it loads: the report box can't be filled from another thread
			this.Load += delegate { callreport(); };
		}

		/// <summary>
		/// Writes the report as RTF to the given path without asking the user. It returns false and
		/// shows the error if the write throws, so callers can test for success.
		/// </summary>
		protected bool SaveToFile(string filename)
		{
			try 
			{
				ReportBox.SaveFile(filename);
				return true;
			}
			catch (Exception ex) 
			{
				global.Logger.ShowError("Could not data quality save report file to " + filename, ex);
				return false;
			}
		}

		/// <summary>
		/// Asks for a path, offering the dated default name in the working directory. A cancelled
		/// dialog or an empty name writes nothing, and any failure is shown to the user rather than
		/// thrown.
		/// </summary>
		public override void SaveReport()
		{
			string filename;
			SaveFileDialog sf = new SaveFileDialog();
			try
			{
				DateTime RightNow = DateTime.Today;
				string CustTime = RightNow.ToString("yyMMdd");
				sf.FileName = DefaultFilename + CustTime + ".rtf";
			}
			catch  
			{ 
				sf.FileName = DefaultFilename + ".rtf"; 
			}

			try 
			{
				DialogResult result;
				sf.InitialDirectory = global.WorkingDirectory;
				sf.Filter = "Rich Text Files (*.rtf) | *.rtf";
				result = sf.ShowDialog();

				if (result != DialogResult.Cancel && !sf.FileName.Equals("")) 
				{
					filename = sf.FileName;
					ReportBox.SaveFile(filename);
					global.Logger.Log("Saved quality report " + filename);
				
				}
			}
			catch (Exception ex)
			{
				global.Logger.ShowError(ex);
			}
		}
		/// <summary>
		/// Appending leaves the caret at the end of the text, so it is moved back to the start once
		/// ShowReport returns, which scrolls the box to the top.
		/// </summary>
		private void callreport() 
        {
            // Show report in RichTextBox on Screen
            ShowReport();
			ReportBox.SelectionStart = 1;  // Scroll to beginning of report
		}

		/// <summary>
		/// Empty here; each report screen overrides it to append its content.
		/// </summary>
		protected virtual void ShowReport()
		{
		}

		/// <summary>
		/// The heading writers (Section, TableHeading, Field, captions) end their line. The inline
		/// writers (Err, Warn, Data, Numbers, Bold) add no newline, so callers put the line breaks
		/// in their text.
		/// </summary>
		protected void Section(string text)
		{
			ReportBox.SelectionFont = SectionFont;
			ReportBox.SelectionColor = SectionColor;
			ReportBox.AppendText(text + "\n");
		}
		protected void TableHeading(string text)
		{
			ReportBox.SelectionFont = TableHeadingFont;
			ReportBox.SelectionColor = TableHeadingColor;
			ReportBox.AppendText(text + "\n");
		}
		/// <summary>
		/// Changes neither font nor color, so the blank line takes whatever style was set last.
		/// </summary>
		protected void CR()
		{
			ReportBox.AppendText("\n");
		}

		protected void Field(string text)
		{
			ReportBox.SelectionFont = FieldHeadingFont;
			ReportBox.SelectionColor = FieldHeadingColor;
			ReportBox.AppendText(text + "\n");
		}

		/// <summary>
		/// Wraps by character count, not pixel width. The trailing space stays at the end of each
		/// line.
		/// </summary>
		protected void PageCaption(string text, int linelength)
		{
			ReportBox.SelectionFont = PageCaptionFont;
			ReportBox.SelectionColor = PageCaptionColor;

			// Wordwrap and break into pieces if too long
			int start = 0;
			// Example with "aaa bbb ccc" and a limit of 5: the scan back from index 5 finds the
			// space at 3, and a newline goes in at 4. The next scan runs from index 10, finds the
			// space at 8, and puts a newline at 9, giving "aaa ", "bbb ", "ccc".
			while (start + linelength <  text.Length)
			{
				int test = start + linelength;
				while (test > start && text [test] != ' ')
				{
					test --;
				}
				// The backward scan stops at start when no space lies after it.
				if (test == start)   // no space  
				{
					start = start + linelength;
                    text = text.Insert (linelength, "\n");
				}
				else
				{
					text = text.Insert (test + 1, "\n");
					start = test + 2;
				}
			}
			ReportBox.AppendText(text + "\n");
		}

		/// <summary>
		/// Uses the same wrapping as PageCaption, but in the smaller regular detail font.
		/// </summary>
		protected void PageCaptionDetail(string text, int linelength)
		{
			ReportBox.SelectionFont = PageCaptionDetailFont;
			ReportBox.SelectionColor = PageCaptionColor;

			// Wordwrap and break into pieces if too long
			int start = 0;
			while (start + linelength <  text.Length)
			{
				int test = start + linelength;
				while (test > start && text [test] != ' ')
				{
					test --;
				}
				if (test == start)   // no space  
				{
					start = start + linelength;
					text = text.Insert (linelength, "\n");
				}
				else
				{
					text = text.Insert (test + 1, "\n");
					start = test + 2;
				}
			}
			ReportBox.AppendText(text + "\n");
		}
		/// <summary>
		/// Writes red text, used for severity 1 rows by ShowWarnings and ShowSummaryStats.
		/// </summary>
		protected void Err(string text)
		{
			ReportBox.SelectionFont = DataFont;
			ReportBox.SelectionColor = ErrorColor;
            char[] cErr = text.ToCharArray();   // Convert to a character array
            ReportBox.AppendText(text);
		}

		/// <summary>
		/// Writes green text, used for severity 2 rows.
		/// </summary>
		protected void Warn(string text)
		{
			ReportBox.SelectionFont = DataFont;
			ReportBox.SelectionColor = WarningColor;
			char[] cWarn = text.ToCharArray();   // Convert to a character array
			ReportBox.AppendText(text);
		}

		protected void Data(string text)
		{
			ReportBox.SelectionFont = DataFont;
			ReportBox.SelectionColor = DataColor;
		
			ReportBox.AppendText(text);
		}

		/// <summary>
		/// A fixed-width font keeps the padded values from ShowAllColumns aligned under their tab
		/// stops.
		/// </summary>
		protected void Numbers(string text)
		{
			ReportBox.SelectionFont = FixedFont;
			ReportBox.SelectionColor = DataColor;
			ReportBox.AppendText(text);
		}

		protected void Bold(string text)
		{
			ReportBox.SelectionFont = BoldDataFont;
			ReportBox.SelectionColor = DataColor;
			ReportBox.AppendText(text);
		}

		/// <summary>
		/// Lists one pass's messages per column, in the column list's sort order, with one line per
		/// message colored by severity. The column name is printed only on the first message of
		/// each group. FileWarnings keeps only rows with no record count and drops the count
		/// column, RowWarnings keeps only rows with a count, and other levels keep both. Only
		/// SqlException is caught here.
		/// </summary>
		protected void ShowWarnings(SqlConnection conn, int pass, WarningLevelsToDisplay level)
		{
			// Depending on the warning level choice, show all warnings, show only row warnings, or show only file warnings

			SqlCommand cmd;
			SqlDataReader rdr = null;

			try 
			{
                
				// Tab stops set the count column at 170 pixels and the message column at 240.
				ReportBox.SelectionTabs = new int[] {170, 240};
				if (level != WarningLevelsToDisplay.FileWarnings)
				{
					Bold("\tRecords\n");
					Bold("Column\tAffected\tMessage\n");
				}
				else
				{
					Bold("Column\tMessage\n");
				}
				string sql = " SELECT  ISNULL(ds.target_column, \'n/a\'),  st.severity, st.message, st.num_rows";
				sql += "  FROM dataset_column_errors st ";
				sql +=  " JOIN dataset_columns ds on ds.target_column = st.target_column  WHERE st.pass = ";
				sql += pass;
				switch (level)
				{
					case WarningLevelsToDisplay.FileWarnings:
						sql += " AND st.num_rows IS NULL ";
						break;
					case WarningLevelsToDisplay.RowWarnings:
						sql += " AND st.num_rows IS NOT NULL ";
						break;

				}
				sql += " ORDER BY ds.sort_order, st.severity ";

				cmd = new SqlCommand (sql, conn);
                rdr = cmd.ExecuteReader();
				// Starting value differs from the first row's column name, so that name gets
				// printed.
				string PreviousCol = "!DKL$#";
				while (rdr.Read())
				{
					string Col="";
					if (! PreviousCol.Equals(rdr.GetString(0)))
					{
						PreviousCol = (string)rdr[0];
						Col = rdr.GetString(0);
					}					
					// GetInt16 does not convert, so severity must be stored as a smallint.
					int severity = rdr.GetInt16(1);
					if (level != WarningLevelsToDisplay.FileWarnings)
					{
						// A null count prints the word column in the records column. Otherwise the
						// count uses group separators, so 12345 becomes 12,345 in an English
						// culture.
						Col += ( rdr.IsDBNull(3) ) ? "\tcolumn" : "\t" + rdr.GetInt32(3).ToString("n0");
					}
					string msg = rdr.GetString(2);
					// In the validation pass, this column's message says the value will be derived
					// from DRG instead of being set to Missing.
					if (rdr.GetString(0) == "Major Diagnostic Group" && pass == global.DataValidationPass)
						msg = msg.Replace("Value will be changed to 'Missing'", "Will try to derive from DRG");
					Col += "\t" +  msg + "\n";
					switch ( severity )
					{
					  case 1 :
						Err ( Col );
						break;
					  case 2 :
						Warn ( Col );
						break;
					  default :
						Data ( Col );
						break;
					}

				}
				rdr.Close();
			}
			catch (SqlException ex)
			{
				global.Logger.ShowError(ex);
			}

		}

		/// <summary>
		/// Prints pass-wide counts, that is rows with no target column, as message, tab and count,
		/// colored by severity. Exceptions are not caught here, and num_rows must be non-null
		/// because GetInt32 throws on DBNull.
		/// </summary>
		protected void ShowSummaryStats(SqlConnection conn, int pass)
		{
			ReportBox.SelectionTabs = new int[] {300};
			string sql = " SELECT st.severity, st.message, st.num_rows  FROM dataset_column_errors st  WHERE st.pass = ";
			sql += pass + " AND st.target_column is null";   // Number of rows that could not be parsed, ect.
			SqlCommand cmd = new SqlCommand (sql, conn);
			SqlDataReader rdr = cmd.ExecuteReader();
			while (rdr.Read())
			{
				int severity = rdr.GetInt16(0);
				string Col = rdr.GetString(1) + "\t" + rdr.GetInt32(2).ToString("n0") + "\n";
				switch ( severity )
				{
					case 1 :
						Err ( Col );
						break;
					case 2 :
						Warn ( Col );
						break;
					default :
						Data ( Col );
						break;
				}

			}
			rdr.Close();	
		}

		/// <summary>
		/// Prints one row per column, in sort order, with the missing count, the missing percentage
		/// and optionally the minimum and maximum. A null percentage or min/max prints a dash.
		/// </summary>
		protected void ShowAllColumns(SqlConnection conn, bool showMinMaxes, int pass)
		{
			ReportBox.SelectionTabs = new int[] {230, 300, 360, 480, 560};
			CR();
			if (showMinMaxes)
			{
				Bold("Column\tNumber Missing\t% Missing\t      Min\t     Max\n");
			}
			else
			{
				Bold("Column\tNumber Missing\t% Missing\n");
			}
			string sql = "SELECT stat.target_column, stat.null_rows, stat.min_val, stat.max_val, stat.percent_null ";
			sql += " FROM dataset_column_statistics stat JOIN dataset_columns ds ON stat.target_column = ds.target_column ";
			sql += " WHERE stat.pass = ";
			sql += pass;
			sql += " ORDER BY ds.sort_order";

			SqlCommand cmd = new SqlCommand (sql, conn);
			SqlDataReader rdr = cmd.ExecuteReader();

			ReportBox.SelectionFont = FixedFont;
			while (rdr.Read())
			{
				// The column name uses the proportional data font, and the rest of the row goes
				// through Numbers in the fixed font.
				Data(rdr.GetString(0));                              // Target column name

				// The missing count is right-aligned in 13 characters.
				string data = "\t" + string.Format("{0,13}", rdr.GetInt32(1)) + "\t";    // Number missing
				if (rdr.IsDBNull(4))
				{
					data += "-\t";
				}
				else
				{
					// The 0% format multiplies by 100 and rounds, so 0.256 prints as 26%,
					// right-aligned in 8 characters.
					data += string.Format("{0,8:0%}", rdr.GetDouble(4)) + "\t";          // Percent missing
				}
				if (showMinMaxes)
				{
					// Min and max are read as integers, right-aligned in 6 characters.
					data += rdr.IsDBNull(2) ? "     -\t" : string.Format("{0,6:0}", rdr.GetInt32(2)) + "\t";     // Minimum value
					data += rdr.IsDBNull(3) ? "     -" : string.Format("{0,6:0}", rdr.GetInt32(3));              // Maximum value
				}
				data += "\n";
				Numbers(data);
			}
			rdr.Close();
		}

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
		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout: puts the borderless, read-only report box inside the work area.
		/// </summary>
		private void InitializeComponent()
		{
			this.ReportBox = new System.Windows.Forms.RichTextBox();
			this.WorkArea.SuspendLayout();
			// 
			// WorkArea
			// 
			this.WorkArea.BackColor = System.Drawing.SystemColors.Window;
			this.WorkArea.Controls.Add(this.ReportBox);
			this.WorkArea.DockPadding.All = 46;
			this.WorkArea.Location = new System.Drawing.Point(144, 46);
			this.WorkArea.Name = "WorkArea";
			this.WorkArea.Size = new System.Drawing.Size(936, 730);
			// 
			// Buttons
			// 
			this.Buttons.Location = new System.Drawing.Point(0, 600);
			this.Buttons.Name = "Buttons";
			this.Buttons.Size = new System.Drawing.Size(858, 32);
			// 
			// ProgressPanel
			// 
			this.ProgressPanel.Name = "ProgressPanel";
			this.ProgressPanel.Size = new System.Drawing.Size(144, 728);
			// 
			// Banner
			// 
			this.Banner.Name = "Banner";
			this.Banner.Size = new System.Drawing.Size(1720, 46);
			// 
			// ReportBox
			// 
			this.ReportBox.AutoSize = true;
			this.ReportBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.ReportBox.Location = new System.Drawing.Point(8, 8);
			this.ReportBox.Name = "ReportBox";
			this.ReportBox.ReadOnly = true;
			this.ReportBox.Size = new System.Drawing.Size(700, 544);
			this.ReportBox.TabIndex = 1;
			this.ReportBox.Text = "";
			// 
			// GDataQualityReport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(858, 632);
			this.Name = "GDataQualityReport";
			this.Text = "Select File";
			this.WorkArea.ResumeLayout(false);

		}
		#endregion
	}
}
