/*
 * Loads a comma-separated regions file into the web_regions table from a Windows Forms screen.
 * Typing or browsing a filename runs FilenameChanged, which checks the file with ValidFile and
 * updates the status line. Clicking Load File checks the file again and calls LoadFile. LoadFile
 * can empty the table and reseed region 0 first. It then parses each line into an id, a title, a
 * state and an optional active flag, and inserts or updates the row by region id. Four counters
 * are shared between the parse loop and the summary it writes to the status label, and the chosen
 * path is saved to options after any run that does not throw.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
namespace QUALANIX
{
	public class WLoadRegions : QIScreen
	{
		private IContainer components;
		private const String ClickNextMessage = "Click \"Load File\" to continue.";
		private System.Windows.Forms.OpenFileDialog DialogFile;
		private System.Windows.Forms.Label StatusArea;
		private System.Windows.Forms.Button BrowseFilenameBtn;
		private System.Windows.Forms.TextBox Filename;
		private System.Windows.Forms.Label Instructions;
		private System.Windows.Forms.Label WindowTitleLabel;
		private System.Windows.Forms.CheckBox ckClearFirst;
		private System.Windows.Forms.Label FormatInstructions;
		private System.Windows.Forms.Label lblExampleRegions;
		private System.Windows.Forms.GroupBox ExampleBox;
		private System.Windows.Forms.Button LoadFileButton;
		private System.Windows.Forms.Label lblFileFormat;
		/// <summary>
		/// Reset at the start of each LoadFile run; notUpdatedCount counts existing ids whose
		/// UPDATE touched no row, and it is reported as skipped together with errCount.
		/// </summary>
		private int insertCount, updateCount, notUpdatedCount, errCount;

		public WLoadRegions ()
		{
			InitializeComponent ();
			helpPage = Help.About_the_Software;
			// Install a function that will re-evaluate when a filename is changed
			Filename.TextChanged += new EventHandler (FilenameChanged);
			BrowseFilenameBtn.Click += new EventHandler (BrowseFilenameBtn_Click);
			FilenameChanged ( null, null ); // Perform initial check for completeness
			// Remove unnecessary wizard buttons.
			Buttons.BackBtn.Visible = false;
			Buttons.NextBtn.Visible = false;
			Buttons.CancelBtn.Text = "Close";

			// Set after the handlers are attached, so assigning a saved path raises TextChanged
			// and revalidates it at once.
			if ( @global.options.LoadRegionsFilePath != null )
				{
				Filename.Text = @global.options.LoadRegionsFilePath;
				}
		}

		/// <summary> Function to check for a valid filename. Must be an existing file. </summary>
		private bool ValidFile ( string fn )
			{
			if ( fn == null ) return false;
			fn = fn.Trim ();
			// Trimming comes before the checks, so surrounding spaces do not fail the test; a path
			// ending in a backslash is rejected before File.Exists is tried.
			if ( fn.Equals ( "" ) || fn.EndsWith ( @"\" ) || !File.Exists ( fn ) ) // filename is not valid
				return false;
			return true;
			}

		/// <summary> Opens dialog box to browse for a filename </summary>
		private void BrowseFilenameBtn_Click (object sender, EventArgs e)
			{
			// Set previous defaults in dialog box if already exist
			if ( File.Exists ( Filename.Text ) )
				DialogFile.FileName = Filename.Text;
			else if ( Directory.Exists ( Filename.Text ) )
				DialogFile.InitialDirectory = Filename.Text;
			DialogFile.ValidateNames = true;
			DialogResult result = DialogFile.ShowDialog ();
			// Cancel leaves the textbox unchanged; a chosen name goes into Filename.Text, which
			// fires FilenameChanged.
			if ( result != DialogResult.Cancel && !DialogFile.FileName.Equals ("") )
				Filename.Text = DialogFile.FileName;
			}

		/// <summary> Function to check filename as it is changed. </summary>
		private void FilenameChanged (object sender, EventArgs e)
			{
			if ( ValidFile(Filename.Text) )
				{
				StatusArea.Text = ClickNextMessage;
				StatusArea.ForeColor = Color.Green;
				Buttons.OkBtn.Enabled = true;
				}
			else  // filename not valid. Warn user.
				{
				// Only the prompt this method wrote is cleared, so a result message from an
				// earlier load stays visible while the name is edited.
				if ( StatusArea.Text == ClickNextMessage )
					{
					StatusArea.Text = "";
					StatusArea.ForeColor = this.ForeColor;
					}
				Buttons.OkBtn.Enabled = false;
				}
			}

		/// <summary>
		/// Returns true when the file was read to the end or stopped on a format error, and false
		/// only when an exception escaped; each command runs without a transaction, so rows written
		/// before a failure stay.
		/// </summary>
		private bool LoadFile ( String filename )
			{
			SqlConnection conn = null;
			StreamReader inF = null;
			bool bErrors = false;        // Are we in an error state?
			bool inQuotes = false;       // Are we in quoted string?
			char quote = '"'; // Quote character expected
			char sep = ','; // field seperator character

			insertCount = 0;
			updateCount = 0;
			notUpdatedCount = 0;
			errCount = 0;
			string sqlUpdate = "UPDATE web_regions SET state_abbr = @state, region_title = @title, selected = @active " +
							 " WHERE region_id = @id ";
			string sqlInsert = "INSERT INTO web_regions (region_id, region_title, state_abbr, selected ) " +
							 " VALUES (@id, @title, @state, @active)";
			try
				{
                conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
				conn.Open ();
				// Empties the table and reseeds region 0 ('Unknown', state XX, flag N); it runs
				// only when the Clear box is checked, and always before any file row is read.
				string truncateQuery = "TRUNCATE TABLE web_regions; INSERT INTO web_regions (region_id, region_title, state_abbr, selected ) " +
							 " VALUES (0, 'Unknown', 'XX', 'N')";
				SqlCommand cmd = new SqlCommand ( truncateQuery, conn );
				cmd.CommandTimeout = @global.options.QueryShortTimeout;
				if ( ckClearFirst.Checked )
					{
					SqlCommand cntCmd = new SqlCommand ( "SELECT COUNT(*) FROM web_regions", conn );
					cntCmd.CommandTimeout = @global.options.QueryShortTimeout;
					int numDel = Convert.ToInt32 ( cntCmd.ExecuteScalar () );
					cmd.ExecuteNonQuery ();
					@global.Logger.Log ( "Deleted " + numDel + " existing Web_Regions records." );
					}
				// Select - to find if it is there.
				SqlCommand sqlCheck ;
				sqlCheck = new SqlCommand ( "SELECT region_id " +
				  						    "FROM web_regions " +
			   							    "WHERE region_id = @id", conn );
				sqlCheck.CommandTimeout = @global.options.QueryShortTimeout;
				SqlParameter pID = new SqlParameter("@id", SqlDbType.Int);
				sqlCheck.Parameters.Add ( pID );

				// Inserting a new region
				SqlCommand sqlIns;
				sqlIns = new SqlCommand ( sqlInsert, conn );
				sqlIns.CommandTimeout = @global.options.QueryShortTimeout;
				SqlParameter pInsID = new SqlParameter("@id", SqlDbType.Int);
				SqlParameter pInsTitle = new SqlParameter("@title", SqlDbType.VarChar);
				SqlParameter pInsState = new SqlParameter("@state", SqlDbType.VarChar, 2);
				SqlParameter pInsActive = new SqlParameter("@active", SqlDbType.Char, 1);
				sqlIns.Parameters.Add ( pInsID );
				sqlIns.Parameters.Add ( pInsTitle );
				sqlIns.Parameters.Add ( pInsState );
				sqlIns.Parameters.Add ( pInsActive );

				// Updating a region
				SqlCommand sqlUpd;
				sqlUpd = new SqlCommand ( sqlUpdate, conn );
				sqlUpd.CommandTimeout = @global.options.QueryShortTimeout;
				SqlParameter pUpdID = new SqlParameter("@id", SqlDbType.Int);
				SqlParameter pUpdTitle = new SqlParameter("@title", SqlDbType.VarChar);
				SqlParameter pUpdState = new SqlParameter("@state", SqlDbType.VarChar, 2);
				SqlParameter pUpdActive = new SqlParameter("@active", SqlDbType.Char, 1);
				sqlUpd.Parameters.Add ( pUpdID );
				sqlUpd.Parameters.Add ( pUpdTitle );
				sqlUpd.Parameters.Add ( pUpdState );
				sqlUpd.Parameters.Add ( pUpdActive );
  
				// Read the file and parse the fields
				@global.Logger.Log ( "Loading Region Information File." );

				inF = new StreamReader ( filename );
				string line;
				int lineno = 0;
				// The loop also ends once bErrors is set, so a format error stops the load at that
				// line while rows from earlier lines remain in the table.
				while ( (line = inF.ReadLine ()) != null && !bErrors ) // For each row
					{
					lineno++;
					int fieldno = 0; // count the fields
					String oneField = "";// Build the value of one field
					String regionIdStr = null;
					String titleStr = null;
					String stateStr = null;
					String activeStr =null;

					// The trailing separator makes the last field close like the others:
					// "1,North,MN" becomes "1,North,MN," and yields id 1, title North and state
					// MN, with fieldno ending at 3.
					inQuotes = false;
					line = line + sep; // Add a separator to the end to ensure all fields processed
					// Process one character at a time .. building the fields
					foreach ( char c in line )
						{
						if ( !inQuotes && c == sep ) // not processing a string, and at field end
							{
							if ( fieldno == 0 ) regionIdStr = oneField.Trim ();
							else if ( fieldno == 1 )   titleStr    = oneField.Trim ();
							else if ( fieldno == 2 )   stateStr    = oneField.Trim ();
							else if ( fieldno == 3 )   activeStr   = oneField.Trim ();
							else // Too many fields
								{
								// A fifth field gets here with fieldno at 4; for example, in
								// "1,A,MN,Y,x" the appended separator after x triggers it.
								@global.Logger.ShowError ("Extra text after expected fields on line " + lineno);
								bErrors = true;
								break;
								}
							// Start a new field
							oneField = "";
							fieldno++;
							continue;
							}

						// Quote characters are dropped and toggle inQuotes, so separators between
						// them stay in the field: 3,"North, East",MN gives the title North, East.
						if ( c == quote ) // Begin or end quoted string
							{
							inQuotes = ! inQuotes;
							continue;
							}

						// All other characters just add to the field.
						oneField = oneField + c; // append one character.
						} // end of characters in one line

					// Check that we got at least 3 fields
					if ( fieldno < 3 ) 
						{
						// Fewer than three fields ends the load with a format error; a blank line
						// becomes "," and yields fieldno 1.
						bErrors = true;
						}
					
					if ( bErrors ) break;
      
					// Now do something with each row
					int intRegionId = 0;
					try
						{
						intRegionId = int.Parse ( regionIdStr );
						}
					catch
						{
						// A non-numeric id on the first line is taken as a header and skipped
						// without counting an error; on any later line it is reported and counted.
						if ( lineno != 1 )
							{
							@global.Logger.ShowError ("Invalid Region ID = " + regionIdStr + " on line " + lineno);
							errCount++;
							}
						continue;
						}

					// Only the first failing check is reported for a line, and a rejected row is
					// neither inserted nor updated.
					if ( titleStr == null || titleStr == "")
						{
						@global.Logger.ShowError ("Empty Title is invalid on line " + lineno);
						errCount++;
						}
					else if ( stateStr == null || stateStr.Length != 2 )
						{
						if ( stateStr == null ) stateStr = "NULL";
						@global.Logger.ShowError ("Invalid State Abbreviation = " + stateStr + " on line " + lineno);
						errCount++;
						}
					else if ( activeStr != null && activeStr.Length != 1 )
						{
						@global.Logger.ShowError ("Invalid Active flag = " + activeStr + " on line " + lineno);
						errCount++;
						}
					else
						{
						// A three-field line leaves activeStr null, so such regions are stored
						// with the flag 'Y'.
						if ( activeStr == null ) activeStr = "Y";
						sqlCheck.Parameters [0].Value = regionIdStr;
						// The existence check decides between INSERT and UPDATE; the reader is
						// closed first so the connection is free for the next command.
						SqlDataReader res = sqlCheck.ExecuteReader();
						bool regionExists = res.Read();
						res.Close();
						if ( !regionExists ) // Nothing there for this region ... Insert
							{
							pInsID.Value = regionIdStr;
							pInsTitle.Value = titleStr;
							pInsState.Value = stateStr;
							pInsActive.Value = activeStr;
							sqlIns.ExecuteNonQuery ();
							insertCount++;
							}
						else // Update
							{
							pUpdID.Value = regionIdStr;
							pUpdTitle.Value = titleStr;
							pUpdState.Value = stateStr;
							pUpdActive.Value = activeStr;
							// An UPDATE that matches no row counts as not updated and is later
							// shown among the skipped.
							if ( sqlUpd.ExecuteNonQuery () > 0 )
								{
								updateCount++;
								}
							else
								{
								notUpdatedCount++;
								}
							}
						}
					}

				inF.Close ();

				if ( bErrors )
					{
					StatusArea.Text = "Format Error with regions file.";
					@global.Logger.Log ( StatusArea.Text );
					StatusArea.ForeColor  = Color.Red;
					}
				else
					{
					// Example: 2 errors, 5 inserted, 3 updated and 1 not updated shows "2 Errors,
					// 5 inserted, 3 Updated, 3 skipped." in red.
					int errtotal = errCount + notUpdatedCount;
					StatusArea.Text = errCount + " Errors, " + insertCount + " inserted, " + updateCount + " Updated, " + errtotal + " skipped.";
					if ( errCount == 0 )		
						{
						StatusArea.ForeColor  = Color.Blue;
						StatusArea.Text += " Click Close.";
						}
					else
						{
						StatusArea.ForeColor  = Color.Red;
						StatusArea.Text += " Close - Cancel - View Session Log.";
						}
					@global.Logger.Log ( "Updated region table: " + StatusArea.Text );
					}
                // Reached after a clean run and after a format error alike, so the path is
                // remembered for the next visit; an exception skips this step.
                @global.options.LoadRegionsFilePath = Filename.Text;
                @global.options.SaveRegionsPath();
				return true;
				}
			catch (Exception e)
				{
				@global.Logger.ShowError (e);
				return false;
				}
			finally
				{
				if ( inF != null ) inF.Close ();
				if ( conn != null ) conn.Close ();
				}
			}

		private void LoadFileButton_Click(object sender, EventArgs e)
			{
				// Double check input file exists.
				if ( !ValidFile ( Filename.Text ) )
				{
					MessageBox.Show("Selected input file does not exist");
					return;
				}

				@global.Logger.LogHeading ("Loading region table");
				@global.Logger.Log ("File: " + Filename.Text );
				// Clear out the status area
				StatusArea.ForeColor = this.ForeColor;
				StatusArea.BorderStyle = BorderStyle.FixedSingle;
				// Do the work
				LoadFile ( Filename.Text );
				// Prefixes whatever LoadFile left in the label; after an exception the label still
				// holds the text it had before the load.
				StatusArea.Text = "Processed file. " + StatusArea.Text;
			}

		/// <summary> Clean up any resources being used. </summary>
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

		#region Designer generated code
		/// <summary> Init form </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WLoadRegions));
			this.DialogFile = new System.Windows.Forms.OpenFileDialog();
			this.StatusArea = new System.Windows.Forms.Label();
			this.BrowseFilenameBtn = new System.Windows.Forms.Button();
			this.Filename = new System.Windows.Forms.TextBox();
			this.Instructions = new System.Windows.Forms.Label();
			this.WindowTitleLabel = new System.Windows.Forms.Label();
			this.ckClearFirst = new System.Windows.Forms.CheckBox();
			this.FormatInstructions = new System.Windows.Forms.Label();
			this.lblExampleRegions = new System.Windows.Forms.Label();
			this.ExampleBox = new System.Windows.Forms.GroupBox();
			this.LoadFileButton = new System.Windows.Forms.Button();
			this.lblFileFormat = new System.Windows.Forms.Label();
			this.WorkArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
			this.ExampleBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// WorkArea
			// 
			this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.WorkArea.Controls.Add(this.lblFileFormat);
			this.WorkArea.Controls.Add(this.LoadFileButton);
			this.WorkArea.Controls.Add(this.ExampleBox);
			this.WorkArea.Controls.Add(this.FormatInstructions);
			this.WorkArea.Controls.Add(this.ckClearFirst);
			this.WorkArea.Controls.Add(this.WindowTitleLabel);
			this.WorkArea.Controls.Add(this.StatusArea);
			this.WorkArea.Controls.Add(this.BrowseFilenameBtn);
			this.WorkArea.Controls.Add(this.Filename);
			this.WorkArea.Controls.Add(this.Instructions);
			this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.WorkArea.Location = new System.Drawing.Point(0, 0);
			this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
			// 
			// Buttons
			// 
			this.Buttons.Location = new System.Drawing.Point(0, 440);
			this.Buttons.Size = new System.Drawing.Size(568, 32);
			this.WorkArea.Size = new System.Drawing.Size(569, 434);
			// 
			// Banner
			// 
			this.Banner.Size = new System.Drawing.Size(1, 1);
			// 
			// DialogFile
			// 
			this.DialogFile.Filter = "Text - Comma Separated (*.csv) |*.csv";
			// 
			// StatusArea
			// 
			this.StatusArea.BackColor = System.Drawing.Color.AliceBlue;
			this.StatusArea.Location = new System.Drawing.Point(38, 374);
			this.StatusArea.Name = "StatusArea";
			this.StatusArea.Size = new System.Drawing.Size(492, 44);
			this.StatusArea.TabIndex = 19;
			this.StatusArea.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// BrowseFilenameBtn
			// 
			this.BrowseFilenameBtn.Location = new System.Drawing.Point(440, 88);
			this.BrowseFilenameBtn.Name = "BrowseFilenameBtn";
			this.BrowseFilenameBtn.Size = new System.Drawing.Size(85, 24);
			this.BrowseFilenameBtn.TabIndex = 18;
			this.BrowseFilenameBtn.Text = "Browse...";
			// 
			// Filename
			// 
			this.Filename.CausesValidation = false;
			this.Filename.Location = new System.Drawing.Point(47, 89);
			this.Filename.Name = "Filename";
			this.Filename.Size = new System.Drawing.Size(376, 22);
			this.Filename.TabIndex = 17;
			// 
			// Instructions
			// 
			this.Instructions.Location = new System.Drawing.Point(30, 38);
			this.Instructions.Name = "Instructions";
			this.Instructions.Size = new System.Drawing.Size(500, 48);
			this.Instructions.TabIndex = 16;
			this.Instructions.Text = "Use the browse feature to locate the regions  file.  This file must be a comma se" +
    "parated text file (.csv).   (Example: c:\\data\\regions.csv)";
			// 
			// WindowTitleLabel
			// 
			this.WindowTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.WindowTitleLabel.Location = new System.Drawing.Point(10, 8);
			this.WindowTitleLabel.Name = "WindowTitleLabel";
			this.WindowTitleLabel.Size = new System.Drawing.Size(224, 23);
			this.WindowTitleLabel.TabIndex = 23;
			this.WindowTitleLabel.Text = "Load Regions Table";
			// 
			// ckClearFirst
			// 
			this.ckClearFirst.AutoSize = true;
			this.ckClearFirst.Checked = true;
			this.ckClearFirst.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckClearFirst.Location = new System.Drawing.Point(49, 136);
			this.ckClearFirst.Name = "ckClearFirst";
			this.ckClearFirst.Size = new System.Drawing.Size(268, 20);
			this.ckClearFirst.TabIndex = 26;
			this.ckClearFirst.Text = "Clear existing regions before loading file.";
			this.ckClearFirst.UseVisualStyleBackColor = true;
			// 
			// FormatInstructions
			// 
			this.FormatInstructions.Location = new System.Drawing.Point(49, 198);
			this.FormatInstructions.Name = "FormatInstructions";
			this.FormatInstructions.Size = new System.Drawing.Size(500, 59);
			this.FormatInstructions.TabIndex = 29;
			this.FormatInstructions.Text = resources.GetString("FormatInstructions.Text");
			// 
			// lblExampleRegions
			// 
			this.lblExampleRegions.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblExampleRegions.Location = new System.Drawing.Point(11, 28);
			this.lblExampleRegions.Name = "lblExampleRegions";
			this.lblExampleRegions.Size = new System.Drawing.Size(498, 65);
			this.lblExampleRegions.TabIndex = 31;
			this.lblExampleRegions.Text = "0,Unknown,XX,N\r\n1,North,MN,Y\r\n2,South,MN,Y\r\n";
			// 
			// ExampleBox
			// 
			this.ExampleBox.Controls.Add(this.lblExampleRegions);
			this.ExampleBox.Location = new System.Drawing.Point(23, 260);
			this.ExampleBox.Name = "ExampleBox";
			this.ExampleBox.Size = new System.Drawing.Size(532, 100);
			this.ExampleBox.TabIndex = 32;
			this.ExampleBox.TabStop = false;
			this.ExampleBox.Text = "Example";
			// 
			// LoadFileButton
			// 
			this.LoadFileButton.Location = new System.Drawing.Point(440, 136);
			this.LoadFileButton.Name = "LoadFileButton";
			this.LoadFileButton.Size = new System.Drawing.Size(85, 24);
			this.LoadFileButton.TabIndex = 33;
			this.LoadFileButton.Text = "Load File";
			this.LoadFileButton.Click += new System.EventHandler(this.LoadFileButton_Click);
			// 
			// lblFileFormat
			// 
			this.lblFileFormat.AutoSize = true;
			this.lblFileFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFileFormat.Location = new System.Drawing.Point(20, 176);
			this.lblFileFormat.Name = "lblFileFormat";
			this.lblFileFormat.Size = new System.Drawing.Size(86, 16);
			this.lblFileFormat.TabIndex = 34;
			this.lblFileFormat.Text = "File Format";
			// 
			// WLoadRegions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.ClientSize = new System.Drawing.Size(568, 472);
			this.Name = "WLoadRegions";
			this.Text = "Load Regions Table";
			this.WorkArea.ResumeLayout(false);
			this.WorkArea.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
			this.ExampleBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
