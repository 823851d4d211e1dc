/*
 * Implements the readability-check screen: it scans the input file and tallies how many columns
 * each row has. It stages the first rows' raw values into the stage table, then writes the column
 * headings to stage_columns and matches them to dataset columns. ProcessFile drives these steps.
 * PrepareToReadFile builds the insert command, and ProcessRow updates the shared counters
 * (rowsWithColCount, firstRowWithColCount, minCols, maxCols) and stages each row while StageData
 * is set. Afterwards ProcessFile chooses a column count, saves headings and runs matching. When
 * SkipRead is set, the scan is skipped: the screen only rebuilds the column names, then closes
 * with Yes.
 */
using System;


using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace QUALANIX
{
	/// <summary>
	/// Summary description for WVerifyFile.
	/// </summary>
	public class WVerifyFile : FileReaderScreen 
	{
		private Button ShowVarCountBtn;
		private Label CountMostFreq;
		private Label CountMinMax;
		private Label CountFirstRow;
		private Label MostFreqLabel;
		private Label MaxLabel;	
		private Label FirstRowLabel;
		private Label ColumnsLabel;

        /// <summary>
        /// Built by PrepareToReadFile. ProcessRow sets the values on each call and drops the
        /// command once staging stops.
        /// </summary>
        private SqlParameter rownumParm;
		private SqlCommand insertIntoStageCmd;
        private SqlParameter[] insertIntoStageParms;
        /// <summary>
        /// True only between a successful PrepareToReadFile and the first row at or past
        /// global.numRowsToStageBeforeColumnMatcher.
        /// </summary>
        private Boolean StageData = false;
		      		
		/// <summary>
		/// Taken from global.UseOptionsFileAndSkipScreens. When true, ProcessFile skips the scan
		/// and only handles headings and matching.
		/// </summary>
		private bool SkipRead = false;
			
		/// <summary>
		/// minCols starts at the top of the range and maxCols at 0, so the first tallied row
		/// narrows both.
		/// </summary>
		private	int minCols	= global.MAXCOLS;
		private	int maxCols	= 0;
	
            //if special characters are present we will want to let the user know that the
            //special characters will be removed from the header.
            private bool HasSpecChr = false;

		/// <summary>
		/// Limits the too-many-columns error to 20 displays; the last display is followed by a
		/// notice that no more will be shown.
		/// </summary>
		private int numTimesToShowTooManyErrMsg = 20;


		public	WVerifyFile()
		{
			InitializeComponent();

            // A saved scan size means a previous scan finished, so Next stays enabled. Without
            // one, Next is disabled until FinishWithFile enables it.
            if (global.options.InputFileScanKB > 0)
            {
                this.Status1.Text = "Scan has been performed.";
                FileSizeDisplay.Text = global.options.InputFileScanKB.ToString("n0") + " KB";
                this.Status2.Text = "View Scan Results on Next Screen.";
            }
            else 
            { Buttons.NextBtn.Enabled = false; }

            maxRowsToRead = global.options.MaxRowsInReadabilityCheck;
            // A nonzero debug.MaxLinesToRead overrides the configured row limit.
            if (debug.MaxLinesToRead != 0)
            {
                maxRowsToRead = debug.MaxLinesToRead;
            }
            SkipRead = global.UseOptionsFileAndSkipScreens;
            // OR-ing makes a skipping screen start by itself while keeping any start-when-shown
            // setting already in place.
            StartWhenShown |= SkipRead;

            this.helpPage = Help.Check_File_Readability;
            this.Text = "Check File Readability";
            TitleLabel.Text = "Check File Readability";
            WhatIsThisScreenFor.Text = "Reads through the input file to make sure that every row can be read and that every row has the same number of columns. Press Start to begin this process; you may stop it at any time although you will need to start it from the beginning to continue.";
		}

		/// <summary>
		/// Returns true to continue to the following screens and false on Stop or on any error. In
		/// every case the finally block closes and clears conn.
		/// </summary>
		protected override bool ProcessFile(CFileReader reader)
		{
			int i;	

            try 
            {
                //adding these lines b/c it seems that if you get an
                //error in reading the file you might not be able to run it a second time
                System.Windows.Forms.Application.DoEvents();

                // Stop is checked before the scan and again after it.
                if (StopMe)
                { global.Logger.Log("Process aborted by Stop Button."); return false; }
                
				int maxColWithOneCount = 0;
				int maxColWithRows = 0;
				
				if( ! SkipRead )
				{
					Status1.Text = "Preparing To Read";
					Status1.Update();
					if( ! PrepareToReadFile()) {return false;}

					global.Logger.Log( "Looping through the file." );
				
					Status1.Text = "Scanning File";
					Status1.Update();

					reader.LoopThroughFile();
                    System.Windows.Forms.Application.DoEvents();

                    if (StopMe)
                    { global.Logger.Log("Process aborted by Stop Button."); return false; }
            
					Status1.Text = "Counting Columns";
					Status1.Update();
				
					// Finds the column count with the most rows. The >= sends ties to the larger
					// count, and maxColWithRows ends as the widest count that has any rows. With
					// 10 rows at 3 columns, 10 at 4 and 2 at 5, the result is 4 and 5.
					for(i=1; i < this.rowsWithColCount.Length; i++)
					{
						if (this.rowsWithColCount[i] >= this.rowsWithColCount[maxColWithOneCount])  { maxColWithOneCount = i; } 
						if (this.rowsWithColCount[i] > 0) { maxColWithRows = i; }
					}
				}
				else
				{
					global.Logger.Log( "Skipping read of file in VerifyFile()" );
				}

				if( someRowsWereTruncated )
				{
					ShowWarning( "Some rows had more than " + global.MAXCOLS + " columns.\nOnly the first " + global.MAXCOLS + " can be read. (see log)" );
				}

				// get the column names if there are any
				Mapping map = global.CurrentMapping;
				// Stays empty unless the mapping says the first row holds headings, so a by-name
				// adjustment then has no effect.
				string[] headers = new string[0];
				if(map.firstRowIsColumnHeadings)
				{
					Status1.Text = "Reading Column Names";
					Status1.Update();
					headers = reader.ReadColumnNamesFromFile();
				}
				
				int columnsInMapping = 0;
				if(map.IsValid) 
				{
					columnsInMapping = map.NumCols();
				}

				// For a by-position mapping that names more columns than the most common count,
				// use the larger of the mapping size and the widest row. A mapping of 8 with
				// common 6 and widest 7 gives 8.
				if( map.MappingType == MappingType.ByPosition && columnsInMapping > maxColWithOneCount)
				{ 
					maxColWithOneCount = (columnsInMapping > maxColWithRows) ? columnsInMapping: maxColWithRows;
				}

				// A by-name mapping needs at least one column per heading read.
				if( map.MappingType == MappingType.ByName && maxColWithOneCount < headers.Length)
				{
					maxColWithOneCount = headers.Length;
				}
		
				Status1.Text = "Saving Column Names";
				Status1.Update();
				// Headings must be in stage_columns before either matching step below, because
				// both work on that table.
				SaveColumnHeadersToDatabase( headers, maxColWithOneCount );

                // A valid mapping does its own matching; otherwise headings are matched by name in
                // the database.
                if (global.CurrentMapping.IsValid)
                {
                    global.CurrentMapping.MatchColumnMappingWithColumnsInDatabase(conn);
                }
                else
                {
                    AutomatchColumnsInDatabase( conn );
                }
				
                //Delete the staged values.
                SqlCommand cmdst_del = new SqlCommand("DELETE stage_values", conn);
				cmdst_del.ExecuteNonQuery(); 

				// After saving and matching headings, a skipping screen merges the values map and
				// closes with Yes. It still falls through to "Finished" and returns true.
				if(SkipRead) // we only went in here to get the column names ...
				{
					map.MergeValuesMapInWithDatabase(conn);
					global.SkipNextScreen = true;   // and on to the load, past the mapping screens

					DialogResult = System.Windows.Forms.DialogResult.Yes;
					this.Close();
				}

				Status1.Text = "Finished";
				Status1.Update();

				return true; // continue on to following screens	
			}
			catch( SqlException e )
			{
				global.Logger.ShowError(e);
				return false;
			}
			catch( Exception e )
			{
				global.Logger.ShowError(e);
				Status1.Text = "Check Session Log for Errors!";
				Status1.Update();
				return false;
			}
			finally
			{
				try
				{
					// Errors while closing are ignored so that they cannot replace the outcome
					// already returned.
					if(conn != null && conn.State == ConnectionState.Open)
					{
						conn.Close();
					}
				
					conn = null;
				}
				catch
				{						
				}
			}
		
		}
		
		// moves the matching column name in stage_columns into mapping_column
		// this is particularly useful for when using a VFM because we don't want
		// to ask the user to translate column names to ints if we don't have to
		protected void AutomatchColumnsInDatabase( SqlConnection conn )
		{
			// Runs three UPDATEs in order against stage_columns, and each can overwrite the result
			// of the one before.
			if (StopMe)
            { global.Logger.Log("Process aborted by Stop Button."); return; }

            try 
            {
                //MATCH FILE COL TO DS_COL NAME
                string strSql = "UPDATE STAGE_COLUMNS "
                    + " set target_column = ds.target_column "
                    + "FROM stage_columns sc "
                    + "JOIN dataset_columns ds ON rtrim(ltrim(upper(sc.column_heading))) = rtrim(ltrim(upper(ds.target_column))) "
                    + " WHERE ds.source = 'FILE' ";
                // Pass 1: a heading equal to the name of a FILE-source dataset column, compared
                // trimmed and upper-cased, takes that column as its target.
                SqlCommand cmdAutomatchPhysToLogName = new SqlCommand(strSql, conn);
                int ctAutoMatch = cmdAutomatchPhysToLogName.ExecuteNonQuery();

                //MATCH AUTOMATCH COL TO DS_COL NAME
                strSql = "UPDATE STAGE_COLUMNS "
                    + " set target_column = auto.target_column "
                    + "FROM stage_columns sc  "
                    + "JOIN automatch_columns auto ON rtrim(ltrim(upper(sc.column_heading))) = rtrim(ltrim(upper(auto.column_heading))) "
                    + " JOIN dataset_columns ds ON ds.target_column = auto.target_column "
                    + " WHERE ds.source = 'FILE' ";
                // Pass 2: a heading listed in automatch_columns takes that table's target,
                // provided the target is a FILE-source dataset column. It runs second, so it
                // replaces a pass-1 target for the same heading.
                SqlCommand cmdAutomatchColName = new SqlCommand(strSql, conn);
                ctAutoMatch += cmdAutomatchColName.ExecuteNonQuery();

                //FIND COLS MATCHED TO THE SAME TARGET - KEEP THE FIRST ONE ONLY
                strSql = "UPDATE stage_columns SET stage_columns.target_column = NULL "
                    + " FROM stage_columns "
                    + " JOIN stage_columns sc2 ON stage_columns.target_column = sc2.target_column "
                    + " AND sc2.column_number < stage_columns.column_number ";
                // Pass 3: any column sharing a target with a lower-numbered column loses its
                // target. If columns 2, 4 and 5 all point to one target, columns 4 and 5 are
                // cleared and dups is 2.
                SqlCommand cmdFindDupCols = new SqlCommand(strSql, conn);
                int dups = cmdFindDupCols.ExecuteNonQuery();

                //ERROR:  SHOW ANY DUPS FOUND
                if (dups > 0)
                {
                    global.Logger.ShowError("Error: Found " + dups + " duplicate column " + (dups > 1 ? "names" : "name"));
                }

            }
            catch (System.Data.SqlClient.SqlException se)
            {
                // The error is shown but not rethrown, so ProcessFile carries on to clear
                // stage_values.
                global.Logger.ShowError("Automatch columns", se);
            }
		}

		public override bool PrepareToReadFile()
		{
			try 
			{	
				// set up a prepared command for inserting into stage
				SqlCommand cmdReset = new SqlCommand("DELETE stage", conn);
				cmdReset.ExecuteNonQuery();

				string strSql = "INSERT INTO stage (";
				int col;
				for( col = 1; col <= global.MAXCOLS; col++)
				{
					strSql += "col" + col + ", ";
				}
				strSql += "row_number ) VALUES (";
				for( col = 1; col <= global.MAXCOLS; col++)
				{
					strSql += "@v" + col + ", ";
				}
				strSql += "@row_number )";
				insertIntoStageCmd = new SqlCommand(strSql, conn);
				insertIntoStageCmd.Prepare();
				
				insertIntoStageParms = new System.Data.SqlClient.SqlParameter[global.MAXCOLS];
				for( int i = 0; i < global.MAXCOLS; i++ )
				{
					// Every value parameter is VarChar with size 50, and parameter i is named
					// @v(i+1) to match the SQL.
					insertIntoStageParms[i] = new SqlParameter( "@v" + (i+1), System.Data.SqlDbType.VarChar, 50 );
					insertIntoStageCmd.Parameters.Add( insertIntoStageParms[i] );

				}
				
				rownumParm = new SqlParameter( "@row_number", System.Data.SqlDbType.Int, 4);
				insertIntoStageCmd.Parameters.Add( rownumParm );

				// Turns on staging in ProcessRow. It is reached only if every step above
				// succeeded.
				StageData = true;
			}
			catch (SqlException e)
			{
				global.Logger.ShowError(e);
				// A false result here makes ProcessFile stop and return false.
				return false;
			}

			return true;
		}

		public void SaveColumnHeadersToDatabase( string[] headers, int numCols)
		{
			//	Build the columns table in the database
			try 
			{	
				SqlCommand cmd;

				//clear the source for used in calculation
				string strSql = "UPDATE dataset_columns SET source = 'FILE'";
				cmd = new SqlCommand(strSql, conn);
				cmd.ExecuteNonQuery();

				//we have to do this because sometimes an input file comes in with some or all of the value populated
				strSql = "UPDATE dataset_columns SET source = 'CALCULATED'" +
						" WHERE target_column in ('MS DRG', 'RATES DRG', " +
						" 'ICD VER', 'Diagnosis Related Group', 'DRG Version', " +
						"'Major Diagnostic Category', 'XPR-DRG Risk of Mortality')"; 

				cmd = new SqlCommand(strSql, conn);
				cmd.ExecuteNonQuery();

				// Rebuilds stage_columns from scratch, one row per column from 1 to numCols.
				SqlCommand cmdReset = new SqlCommand("DELETE stage_columns", conn);
				cmdReset.ExecuteNonQuery();

				strSql = "INSERT INTO stage_columns (column_number, column_heading) " 
                    + " VALUES (@column_number, @column_heading)";
				cmd = new SqlCommand(strSql, conn);
				SqlParameter colNumParm  = new SqlParameter( "@column_number",  System.Data.SqlDbType.SmallInt);
				SqlParameter colNameParm = new SqlParameter( "@column_heading", System.Data.SqlDbType.VarChar, 100);
				cmd.Parameters.Add( colNumParm );
				cmd.Parameters.Add( colNameParm );
				
                string cleanedHeader;
				// When there are fewer headings than columns, the extra columns still get rows,
				// with a null heading.
				if( headers != null && headers.Length < numCols )
				{
					global.Logger.Log( "You only have " + headers.Length 
										+ " column headers but there are " + numCols + " columns.  Creating additional columns" );
				}

				int i;

				for( i = 0; i < numCols; i++ )
				{
					// A missing, null or blank heading is stored as DBNull.
					if( headers != null && i < headers.Length && headers[i] != null && ! headers[i].Trim().Equals(""))
					{
                        // HasSpecialChar returns whether anything was removed and gives back the
                        // cleaned text, which is what gets stored. The field keeps only the result
                        // for the latest heading.
                        HasSpecChr = global.options.HasSpecialChar(headers[i].Trim(), out cleanedHeader);
						//clean column name from special characters
						colNameParm.Value = cleanedHeader;

                        if (HasSpecChr)
                        {
							 global.Logger.ShowWarning("Special character(s) removed from header name: '" + headers[i] + "'");
						}
                    }
					else
					{
						colNameParm.Value = DBNull.Value;
					}
					// Column numbers are stored 1-based.
					colNumParm.Value = i + 1;
					cmd.ExecuteNonQuery();
				}
			
				// put a warning in if there were extra columns
				if( headers != null )
				{
					// Headings beyond numCols are logged and not stored.
					for( i = numCols; i < headers.Length; i ++ )
					{
						global.Logger.Log( "Not using column #" + i + "(" + headers[i] + ") because it appears that there should be only " + numCols + " columns.");
					}
				}
			}
			catch (SqlException e)
			{
				// SQL and IO errors are shown but not rethrown, so ProcessFile goes on to
				// matching.
				global.Logger.ShowError(e);
			}
			catch (System.IO.IOException e)
			{
				global.Logger.ShowError("Error Reading file" + e);
			}
		}

        public override void ProcessRow(int row_number, string[] vals, int numvals)
        {
            rowsRead++;

            // Shows the first row's column count as soon as that row arrives.
            if (row_number == 1)
            {
                CountFirstRow.Text = numvals.ToString();
            }

            // A row wider than global.MAXCOLS is counted as exactly MAXCOLS, and
            // someRowsWereTruncated triggers a warning in ProcessFile.
            if (numvals > global.MAXCOLS)
            {
                if (numTimesToShowTooManyErrMsg > 0)
                {
                    global.Logger.ShowError("Too many columns (" + numvals + ") in row " + row_number + ". Ignoring those beyond " + global.MAXCOLS + ".");
                    someRowsWereTruncated = true;
                    if (numTimesToShowTooManyErrMsg == 1)
                    {
                        global.Logger.ShowError("This message will not be printed again.");
                    }
                    numTimesToShowTooManyErrMsg--;
                }
                numvals = global.MAXCOLS;
            }

            // rowsWithColCount is indexed by column count. firstRowWithColCount records the first
            // row number seen for each count, and 0 there means no row has had that count yet.
            rowsWithColCount[numvals]++;
            if (firstRowWithColCount[numvals] == 0)
            {
                firstRowWithColCount[numvals] = row_number;
            }

            if (numvals > maxCols) { maxCols = numvals; }
            if (numvals < minCols) { minCols = numvals; }

            // Rows numbered below global.numRowsToStageBeforeColumnMatcher are inserted. The first
            // row at or past it disposes the command and ends staging without being inserted, so a
            // limit of 100 stages rows below 100.
            if (StageData)
            {
                if (row_number >= global.numRowsToStageBeforeColumnMatcher)
                {
                    if (insertIntoStageCmd != null)
                    {
                        insertIntoStageCmd.Dispose();
                    }
                    
                    insertIntoStageCmd = null;
                    insertIntoStageParms = null;
                    StageData = false;
                }
                else
                {
                    int i;

                    for (i = 0; i < global.MAXCOLS; i++)
                    {
                        // Slots past numvals, and null values, are sent as DBNull so that no value
                        // from the previous row remains.
                        string val = (i < numvals) ? vals[i] : null;

                        if (val != null)
                        {
                            insertIntoStageParms[i].Value = val;
                        }
                        else
                        {
                            insertIntoStageParms[i].Value = DBNull.Value;
                        }
                    }

                    rownumParm.Value = row_number;

                    insertIntoStageCmd.ExecuteNonQuery();
                }
            }
        }

		public override void FinishWithFile()
		{	
			// CompleteScreen runs before the Stop check, so it runs even when the scan was
			// aborted.
			CompleteScreen();

            if (StopMe)
            {
                Status1.Text = "Scan Aborted!";
                Status1.Update();
                return;
            }

            global.Logger.Log(this.VarCountsString());

            // The saved scan size is what the constructor checks next time to decide whether Next
            // starts enabled.
            global.options.InputFileScanKB = Convert.ToInt32(this.fileSizeKb);
            global.options.SaveFileScanToDatabase();
            Buttons.NextBtn.Enabled = true;
		}

		/// <summary>
		/// Statistics are shown only for comma-separated files; other types get dashes and the
		/// distribution button is disabled.
		/// </summary>
		public override void UpdateStatsDisplay(long rowCount)
		{
			if(global.CurrentMapping.FileType != FileType.CommaSeparatedText)
			{
				CountMinMax.Text = "-";
				CountMostFreq.Text = "-";
				ShowVarCountBtn.Enabled = false;
				return;
			}
			
			// When every row has the same count, there is no range to show and that count is the
			// most frequent.
			if(minCols == maxCols)
			{
				CountMinMax.Text = "-";
				CountMostFreq.Text = minCols.ToString();
				return;
			}
			
			int	maxColsWithSameCount = 0;
			
			// Starts from index 0 as the baseline and uses >, so ties go to the smaller count,
			// unlike the >= in ProcessFile.
			for( int i = minCols; i <= maxCols; i ++)
			{
				if( rowsWithColCount[i] > rowsWithColCount[ maxColsWithSameCount ] )
				{
					maxColsWithSameCount = i;
				}
			}

			CountMinMax.Text        = ( minCols == maxCols ) ? "-" : minCols + " / " + maxCols;
			// The percent format multiplies by 100, so 955 rows out of 1000 shows as "95.5%".
			CountMostFreq.Text	= maxColsWithSameCount + String.Format( "   ({0:###.#%})", rowsWithColCount[ maxColsWithSameCount] * 1.0 / rowCount );

		}

		/// <summary>
		/// Builds a tab-separated table with one line per column count that has rows, giving the
		/// row total and the first row number. It is used both for the log and for the distribution
		/// button.
		/// </summary>
		private string VarCountsString()
		{
			string strOut	= "Row Counts for each # of Columns\n\n";
				strOut		+= "\tColumns" + "\t" + "Rows" + "\t" + "First Row" + "\n";
			
			for(int i = 0; i < global.MAXCOLS; i++)
			{
				if(rowsWithColCount[i] > 0)
				{
					strOut	+= "\t" + i + "\t" + rowsWithColCount[i] + "\t" + firstRowWithColCount[i] + "\n";
				}
			}

			return strOut;
		}

		private void ShowVarCountBtn_Click(object sender, System.EventArgs e)
		{
            System.Windows.Forms.MessageBox.Show(VarCountsString());
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.ShowVarCountBtn = new System.Windows.Forms.Button();
            this.CountMostFreq = new System.Windows.Forms.Label();
            this.CountMinMax = new System.Windows.Forms.Label();
            this.CountFirstRow = new System.Windows.Forms.Label();
            this.MostFreqLabel = new System.Windows.Forms.Label();
            this.MaxLabel = new System.Windows.Forms.Label();
            this.FirstRowLabel = new System.Windows.Forms.Label();
            this.ColumnsLabel = new System.Windows.Forms.Label();
            this.WarningsBox.SuspendLayout();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.SuspendLayout();
            // 
            // WarningsBox
            // 
            this.WarningsBox.Controls.Add(this.ShowVarCountBtn);
            this.WarningsBox.Controls.Add(this.CountMostFreq);
            this.WarningsBox.Controls.Add(this.CountMinMax);
            this.WarningsBox.Controls.Add(this.CountFirstRow);
            this.WarningsBox.Controls.Add(this.MostFreqLabel);
            this.WarningsBox.Controls.Add(this.MaxLabel);
            this.WarningsBox.Controls.Add(this.FirstRowLabel);
            this.WarningsBox.Controls.Add(this.ColumnsLabel);
            // 
            // btnStartStop
            // 
            this.btnStartStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            // 
            // ShowVarCountBtn
            // 
            this.ShowVarCountBtn.ForeColor = System.Drawing.Color.Black;
            this.ShowVarCountBtn.Location = new System.Drawing.Point(180, 131);
            this.ShowVarCountBtn.Name = "ShowVarCountBtn";
            this.ShowVarCountBtn.Size = new System.Drawing.Size(120, 23);
            this.ShowVarCountBtn.TabIndex = 15;
            this.ShowVarCountBtn.Text = "Show Distribution";
            this.ShowVarCountBtn.Visible = false;
            this.ShowVarCountBtn.Click += new System.EventHandler(this.ShowVarCountBtn_Click);
            // 
            // CountMostFreq
            // 
            this.CountMostFreq.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CountMostFreq.ForeColor = System.Drawing.Color.Black;
            this.CountMostFreq.Location = new System.Drawing.Point(208, 96);
            this.CountMostFreq.Name = "CountMostFreq";
            this.CountMostFreq.Size = new System.Drawing.Size(100, 23);
            this.CountMostFreq.TabIndex = 14;
            // 
            // CountMinMax
            // 
            this.CountMinMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CountMinMax.ForeColor = System.Drawing.Color.Black;
            this.CountMinMax.Location = new System.Drawing.Point(208, 72);
            this.CountMinMax.Name = "CountMinMax";
            this.CountMinMax.Size = new System.Drawing.Size(100, 23);
            this.CountMinMax.TabIndex = 13;
            // 
            // CountFirstRow
            // 
            this.CountFirstRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CountFirstRow.ForeColor = System.Drawing.Color.Black;
            this.CountFirstRow.Location = new System.Drawing.Point(208, 48);
            this.CountFirstRow.Name = "CountFirstRow";
            this.CountFirstRow.Size = new System.Drawing.Size(100, 23);
            this.CountFirstRow.TabIndex = 12;
            // 
            // MostFreqLabel
            // 
            this.MostFreqLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MostFreqLabel.ForeColor = System.Drawing.Color.Black;
            this.MostFreqLabel.Location = new System.Drawing.Point(50, 96);
            this.MostFreqLabel.Name = "MostFreqLabel";
            this.MostFreqLabel.Size = new System.Drawing.Size(109, 23);
            this.MostFreqLabel.TabIndex = 11;
            this.MostFreqLabel.Text = "Most Frequent:";
            this.MostFreqLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MaxLabel
            // 
            this.MaxLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaxLabel.ForeColor = System.Drawing.Color.Black;
            this.MaxLabel.Location = new System.Drawing.Point(50, 72);
            this.MaxLabel.Name = "MaxLabel";
            this.MaxLabel.Size = new System.Drawing.Size(109, 23);
            this.MaxLabel.TabIndex = 10;
            this.MaxLabel.Text = "Min / Max:";
            this.MaxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FirstRowLabel
            // 
            this.FirstRowLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FirstRowLabel.ForeColor = System.Drawing.Color.Black;
            this.FirstRowLabel.Location = new System.Drawing.Point(50, 48);
            this.FirstRowLabel.Name = "FirstRowLabel";
            this.FirstRowLabel.Size = new System.Drawing.Size(109, 23);
            this.FirstRowLabel.TabIndex = 9;
            this.FirstRowLabel.Text = "First Row:";
            this.FirstRowLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ColumnsLabel
            // 
            this.ColumnsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ColumnsLabel.ForeColor = System.Drawing.Color.Black;
            this.ColumnsLabel.Location = new System.Drawing.Point(15, 24);
            this.ColumnsLabel.Name = "ColumnsLabel";
            this.ColumnsLabel.Size = new System.Drawing.Size(200, 23);
            this.ColumnsLabel.TabIndex = 8;
            this.ColumnsLabel.Text = "Variables Per Record (Row)";
            // 
            // WVerifyFile
            // 
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "WVerifyFile";
            this.WarningsBox.ResumeLayout(false);
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
	}
}
