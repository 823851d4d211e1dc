/*
 * Checks an input file for data errors before it is loaded, and collects the distinct values that
 * the crosswalk maps. ProcessFile reads the header, loads column definitions from the database and
 * then scans the file. ProcessRow parses each mapped cell into the column's per-row state, counts
 * problems on the Column objects and in four screen totals, and logs a capped number of messages
 * through LogDataError. When the scan ends without a stop, FinishWithFile saves the checked file
 * size, rewrites this pass's rows in dataset_column_errors, refills stage_values with value counts
 * and enables Next. The shared connection is closed at the end whether or not the scan was
 * stopped.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections; // for Hashtable
using System.IO;
using System.Drawing;

namespace QUALANIX 
{
  /// <summary>
  /// Wizard screen built on FileReaderScreen; the column array, connection, stop flag and row
  /// counters used below are inherited from it.
  /// </summary>
  public class WPrepareCrosswalk : QUALANIX.FileReaderScreen
  {
    /// <summary>
    /// Running totals shown by UpdateStatsDisplay; ProcessRow adds to them and nothing here resets
    /// them, so they cover one scan per screen instance.
    /// </summary>
    long totalFatalErrors = 0;	// These are counts to display to screen (running total)
    long totalDataErrors = 0; 
    long totalWarnings = 0;

    /// <summary>
    /// Number of distinct enum values added across all columns; values refused because a column
    /// reached its cap are not counted.
    /// </summary>
    int totalEnumValues = 0;

    /// <summary>
    /// Remaining budget of logged messages for the whole file; LogDataError counts it down and
    /// stops logging at zero.
    /// </summary>
    long totalErrorsToLog;

    /// <summary>
    /// Null when no key column is defined or the row is too short to reach it; LogDataError then
    /// leaves the KEY part out of the message.
    /// </summary>
    string currentKey; // this is needed to log which row a certain error occured on. 
    
    public WPrepareCrosswalk()
    {
        InitializeComponent();

      helpPage = Help.Check_for_Data_Errors;

      // Copied once, so the budget is used up across the whole scan rather than per row or per
      // column.
      totalErrorsToLog = global::QUALANIX.global.options.MaxTotalErrorsToLog;

      this.Text = "Check for Data Errors";
      TitleLabel.Text = "Checking for Data Errors";
      WhatIsThisScreenFor.Text = "Scanning the entire file for all distinct values in mapped variables. Also searching for invalid data and warnings. Press Start to begin this process; you may stop it at any time although you will need to start it from the beginning to continue.";
      // A positive saved size means FinishWithFile already completed a check, so the screen
      // reports it; otherwise Next stays disabled until a scan finishes without being stopped.
      if (global::QUALANIX.global.options.InputFileCheckKB > 0)
      {
        Status1.Text = "Check has been performed.";
        Status2.Text = "View Error Report on Next Screen.";
        FileSizeDisplay.Text = global::QUALANIX.global.options.InputFileCheckKB.ToString("n0") + " KB";
      }

      else
          Buttons.NextBtn.Enabled = false;
    }


    ////////////////////////////////////////////////////////////////////////////////////////////////////

    
    protected override bool ProcessFile(QUALANIX.CFileReader reader)
    {
      // Each stage is followed by DoEvents and a StopMe test, so a Stop click, which is only
      // handled while messages are pumped, takes effect between stages; returning false reports
      // the abort or failure.
      Application.DoEvents();
      if (StopMe)
      {
        global::QUALANIX.global.Logger.Log("Process aborted by Stop Button.");
        return false;
      }

      Status1.Text = "Reading Column Names";
      // Update repaints the label at once, because the work below does not return to the message
      // loop except at the DoEvents calls.
      Status1.Update();
      reader.ReadColumnNamesFromFile();

      Application.DoEvents();
      if (StopMe)
      {
        global::QUALANIX.global.Logger.Log("Process aborted by Stop Button.");
        return false;
      }

      // Call PrepareToReadFile AFTER reading the column name, or we won't find them in the database to get their ID#.
      Status1.Text = "Preparing To Read";
      Status1.Update();
      // False when loading column definitions raised a SqlException; the error has already been
      // shown, so nothing more is logged here.
      if (!PrepareToReadFile()) 
      {
        return false;
      }

      Application.DoEvents();
      if (StopMe)
      {
        global::QUALANIX.global.Logger.Log("Process aborted by Stop Button.");
        return false;
      }

      Status1.Text = "Scanning File";
      Status1.Update();
      // A stop requested during the scan is only acted on by the test after this call returns.
      reader.LoopThroughFile();

      Application.DoEvents();
      if (StopMe)
      {
        global::QUALANIX.global.Logger.Log("Process aborted by Stop Button.");
        return false;
      }

      Status1.Text = "Finished";
      Status1.Update();

      return true;
    }


    ////////////////////////////////////////////////////////////////////////////////////////////////////


    public override void ProcessRow(int row_number, string[] vals, int numvals)
    {
      // With SkipFirstRow the header line is dropped before rowsRead is incremented, so logged row
      // numbers count data rows: the second line of the file is reported as Row 1.
      if (SkipFirstRow && row_number == 1)
      {
        // don't increment rows_read_from_file
        return;
      }

      try
      {
        // rowsRead is the row number LogDataError prints, so it has to be incremented before any
        // check below logs.
        rowsRead++;

        Column col; // local var to shorten code
        int i; // idx

        // initialize some column vars for each field we are scanning
        for (i = 0; i < columns.Length; i++)
        {
          if (columns[i].hasMapping)
          {
            col = columns[i];
            string val = null;

            // Short rows leave trailing columns null, and whitespace-only cells are treated the
            // same as missing: "  7 " becomes "7", "   " becomes null.
            if (i < vals.Length && vals[i] != null)
            {
              string tempVal = vals[i].Trim();
              if (!tempVal.Equals(""))
                val = tempVal;
            }

			// IsNull and the other per-row flags set in this loop are read by the second loop and
			// the age check, and by other columns through indexOfOtherColumnToCheckOnNotNull, so
			// every mapped column must be parsed before any cross-column test.
			columns[i].IsNull = val == null;

            // this block reads the data if the column accepts integers
            if (col.checkIfInt && val != null)
            {
              try
              {
                col.IsNotInteger = false;
                // Convert.ToInt32 throws on text such as "12.5" or "abc" and on values outside the
                // Int32 range, and each case marks the cell as not an integer; myNum then keeps
                // its earlier value, which is why later checks test IsNotInteger first.
                col.myNum = Convert.ToInt32(val);
              }
              catch (Exception) // this doesn't happen often
              {
                col.IsNotInteger = true;
              }
            }
            else
            {
              // Null cells and columns that don't check integers are never flagged, so
              // IsNotInteger means a non-empty value failed to parse.
              col.IsNotInteger = false;
            }//</int & num>

            // Check for Int Value problems
            if ((col.qiDataType == "INTEGER") && !col.IsNull && !col.IsNotInteger)
            {
              // Range checks only count and log; the message says whether the load will use zero
              // or missing according to setNullsToZero. With maxAllowedValue 99, a value of 120
              // adds one to the over-max count.
              if (col.myNum > col.maxAllowedValue)
              {
                col.Null_Due_To_Int_Value_Greater_Than_Max++;
                LogDataError(col, "Number value greater than the maximum allowed. (" + col.maxAllowedValue + ")" +
                   ((col.setNullsToZero) ? " Set to zero. " : " Changed to missing"), col.myNum.ToString());
              }
              if (col.myNum < col.minAllowedValue)
              {
                col.Null_Due_To_Int_Value_Less_Than_Min++;
                LogDataError(col, "Number value less than the minimum allowed. (" + col.minAllowedValue + ")" +
                   ((col.setNullsToZero) ? " Set to zero. " : " Changed to missing"), col.myNum.ToString());
              }

              // for checking year/quarter
              if (((col.databaseColumn == "year") || (col.databaseColumn == "dqtr")))
              {
                // MinValueRead and MaxValueRead track the span of year and quarter values across
                // the file; every parsed integer is folded in, even one that just failed a range
                // test.
                if (col.MinValueRead > col.myNum)
                  col.MinValueRead = col.myNum;

                if (col.MaxValueRead < col.myNum)
                  col.MaxValueRead = col.myNum;
              }
            } // Int check

            if ((col.qiDataType == "STRING") && (val != null))
            {
              int l = val.Length;
              // Lengths are measured after trimming; with maxStringLength 5, "ABCDEF" counts as
              // too long and is logged with its full value.
              if (l > col.maxStringLength)
              {
                col.Truncated_Due_To_Data_length++;
                LogDataError(col, "String value too long (max for this column is " + col.maxStringLength + ")", val);
              }
              if (l < col.minStringLength)
              {
                col.String_Less_Than_Min_Length++;
                LogDataError(col, "String value too short (min for this column is " + col.minStringLength + ")", val);
              }
            }//</string length check>

            ///////////
            if ((val != null) && val.Contains("\""))
            {
              col.Quote_Character_Found_In_String++;
              LogDataError(col, "Value countains a double-qoute (\")", val);
            }//</quote mark check>

            // The HasUnwantedDecimalPoint tells us to log any decimal point found in the next chunk of code 
            // until we're finished. Place any code tha uses that value before resetting it to false.
            col.HasUnwantedDecimalPoint = (col.checkForDecimalPoints && (val != null) && (val.IndexOf('.') != -1));

            // Once cleared here the flag is not set again, so after the scan it is true only if no
            // value in the column started with '0'; WriteStats reports that only when the column
            // had values.
            if (col.Failed_To_Find_At_Least_One_Leading_Zero && // if we HAVEN'T found a leading zero yet
                (val != null) && val.StartsWith("0")) // and this val starts with '0' 
            {
              col.Failed_To_Find_At_Least_One_Leading_Zero = false; // the fact that this val has a zero is good
              // since we really should find one '0' leader, not MORE.
            }

            // check if value appears in this mapped column, if it does, increment its count, 
            // otherwise add it to the list if there's room
            if (col.isEnumType && (val != null))
            {
              // The Hashtable maps each distinct trimmed value to its occurrence count; string
              // keys compare case-sensitively, so "m" and "M" are separate entries.
              if (col.mapping.ContainsKey(val))
              {
                int count = (int) col.mapping[val];
                count++;
                col.mapping[val] = count;
              }
              else
              {
                // New values are added only while the column holds fewer than
                // maxValuesForEnumVariable distinct values; with a cap of 3 and A, B, C present, D
                // is dropped uncounted while A, B and C keep counting.
                if (col.numValues < global::QUALANIX.global.maxValuesForEnumVariable)
                {
                  col.mapping.Add(val, 1);
                  col.numValues++;
                  totalEnumValues++;
                }
              }
            }
          }
        } // for i

        // columnNumber is 1-based, so a key in column 3 reads vals[2]; a row too short to reach it
        // gives a null key.
        if (KeyColumn != null)
        {
          // the -1 just lets us know this is the cell # to the user rather than internal coding
          currentKey = (KeyColumn.columnNumber - 1 < vals.Length) ? vals[KeyColumn.columnNumber - 1] : null;
        }
        else
        {
          currentKey = null;
        }

        // now that we've processed the row into column stats, tally errs & warnings based on each column
        for (i = 0; i < columns.Length; i++)
        {
          if (columns[i].hasMapping)
          {
            col = columns[i];

            // check for null in this cell if we're expecting nulls to occur
            if (col.IsNull)
            {
              // Every null in a mapped column counts here, and WriteEnumHistograms writes this
              // count as the null row for enum columns.
              col.Null_Value++;

              // A missing required value is fatal but is not added to totalDataErrors, unlike the
              // non-numeric cases below.
              if (col.isRequired)
              {
                col.Exclude_Due_To_Empty_Required_Value++;
                totalFatalErrors++;
                LogDataError(col, "Missing or invalid required value", null);
              }

              if (col.hasNullWarning)
              {
                col.Count_of_On_Null_Warnings++;
                totalWarnings++;
              }
            }
            else if (!col.Has_Some_Values)
            {
              // Has_Some_Values turns true on the first non-null value and stays true; WriteStats
              // uses it to hold back the leading-zero warning for empty columns.
              col.Has_Some_Values = true;
            }

            // check if this is listed as an integer field and failed to find one
            if (col.IsNotInteger)
            {
              // A required column with a non-integer is both fatal and a data error; an optional
              // one is only a data error and will become missing.
              if (col.isRequired)
              {
                col.Exclude_Due_To_Nonnumeric_Required_Value++;
                totalFatalErrors++;
                totalDataErrors++;
              }
              else
              {
                col.Null_Due_To_Nonnumeric_Value++;
                totalDataErrors++;
              }
              // vals[i] is the untrimmed original; IsNotInteger is only set when val was non-null,
              // which means i is within vals.
              LogDataError(col, "Not an integer", vals[i]);
            }

            // check if this data item has a decimal point when it shouldn't
            if (col.HasUnwantedDecimalPoint)
            {
                // Counted apart from the integer test, so "12.5" in a column that checks both adds
                // to both counts.
                col.Found_Decimal_In_Value++;
                totalDataErrors++;
                LogDataError(col, "Unexpected decimal point in value", vals[i]);
            }

            // Warns when this column has a value but the column it points to is empty in the same
            // row; that column's IsNull was set in the first loop, which is why these checks come
            // after it.
            if (!col.IsNull && col.checkForNullWithNonNullPredecessor)
              if (columns[col.indexOfOtherColumnToCheckOnNotNull].IsNull)
              {
                col.Count_of_Null_With_NonNull_Predecesssors++;
                totalWarnings++;
              }

          }
        } //</for each column>

        // check the age in days
        if ((AgeColumn != null) && (AgeDayColumn != null))
        {
          // note: IsNull refers to current row

          if ((!AgeDayColumn.IsNull && ! AgeColumn.IsNull) && (!AgeDayColumn.IsNotInteger && !AgeColumn.IsNotInteger) && ((AgeColumn.myNum > 0) && (AgeDayColumn.myNum > 0)))
          {
            // Only rows where both are valid integers above zero count, such as Age 2 with Age in
            // Days 10; Age 0 with any days value passes. WriteStats writes this count, but no
            // screen total includes it.
            AgeDayColumn.Both_Age_And_Ageday_Nonzero++;
            LogDataError(AgeDayColumn, "Age in Days has a value even though Age is non zero.", "(Age = " + AgeColumn.myNum
                + ", Age in Days = " + AgeDayColumn.myNum + ")");
          }
        }

      } // won't crash out just because there's an error writing one row of data. Let's just log it and go on.
      catch (Exception e)
      {
        // An exception in one row is shown and the scan goes on with the next row; counts already
        // updated for the failing row are kept.
        global::QUALANIX.global.Logger.ShowError("Calling ProcessRow() in the check for errors screen", e);
      }

    }//</ProcessRow>

    ////////////////////////////////////////////////////////////////////////////////////////////////////

    private void LogDataError(Column col, string errmsg, string val)
    {
      // Both budgets must be positive, the file-wide totalErrorsToLog and the column's
      // numberOfErrorsToLog, and each logged message uses one from each. Only the message is
      // suppressed; the counts are kept regardless.
      if ((totalErrorsToLog > 0) && (col.numberOfErrorsToLog > 0))
      {
        totalErrorsToLog--;
        col.numberOfErrorsToLog--;
        
        // Produces lines like Row 42, COLUMN name, KEY 1001.\t Not an integer: "abc"; the KEY part
        // is dropped when currentKey is null and the quoted value when val is null.
        global::QUALANIX.global.Logger.ShowWarning("Row " + rowsRead + ", COLUMN " + col.targetColumn +
            ((currentKey != null) ? ", KEY " + currentKey : "") +
            ".\t " + errmsg + ((val != null) ? ": \"" + val + "\"" : ""));

        // The budget is tested before it is decremented, so this notice is written once, right
        // after the last allowed message; with a maximum of 0 nothing is logged and the notice
        // never appears.
        if (totalErrorsToLog == 0)
        {
          global::QUALANIX.global.Logger.Log(global::QUALANIX.global.options.MaxTotalErrorsToLog + " errors/warnings have been printed. Additional erorrs will not be logged.\n");
        }
      }
    }


    ////////////////////////////////////////////////////////////////////////////////////////////////////


    public override void UpdateStatsDisplay(long numrows)
    {
      // Copies the four running totals into the count labels; it only reads them, so it can be
      // called at any point in the scan.
      ShowSevere.Text = totalFatalErrors.ToString();
      ShowWarnings.Text = totalWarnings.ToString();
      ShowMapped.Text = totalEnumValues.ToString();
      ShowInvalid.Text = totalDataErrors.ToString();

    }


    ////////////////////////////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// Populate the stage_values table from the value counts computed during the scan.
    /// First, we delete all records from stage_values.
    /// Then, we go through each enum variable's mapping (as computed during the scan), and write
    /// stage_value records to the database.
    /// Next, we update all stage_values records which contain a value equal to the description
    /// (or id) of a value in the dataset_values table, setting their dataset_value_id field accordingly.
    /// Finally, if there is a valid current mapping, its values map is merged in with the database.
    /// </summary>
    /// <returns>true if the write was successful, otherwise false</returns>
    private bool WriteEnumHistograms()
    {
      // The result turns false on a SqlException or when the mapping merge reports failure.
      bool retval = true;

      try
      {
        // delete everything
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("DELETE stage_values", conn);
        // Every row is removed, not only those for the columns written below, so after a
        // successful run stage_values holds only this scan's counts.
        cmd.ExecuteNonQuery();

        string sqlstring = "INSERT INTO stage_values " +
                                 " (target_column, value, num_occurrences) " +
                                 " VALUES (@target_column, @value, @num_occurrences)";
        SqlParameter target_column_param = new SqlParameter("@target_column", System.Data.SqlDbType.VarChar, 50);
        SqlParameter value_param = new SqlParameter("@value", System.Data.SqlDbType.VarChar, 100);
        SqlParameter occurrences_param = new SqlParameter("@num_occurrences", System.Data.SqlDbType.Int);

        // One command is reused for every insert with only parameter values changing; SqlClient
        // binds parameters by name, so the order they are added in does not matter.
        cmd = new System.Data.SqlClient.SqlCommand(sqlstring, conn);
        cmd.Parameters.Add(target_column_param);
        cmd.Parameters.Add(occurrences_param);
        cmd.Parameters.Add(value_param);

        for (int i = 0; i < columns.Length; i++)
        {
            // Any enum column is written, including ones without a mapping, whose counts
            // ProcessRow never touches.
            if (columns[i].isEnumType)
            {
              Column col = columns[i];

              target_column_param.Value = columns[i].targetColumn;

              // write the Null records, if there were any for this variable
              if (col.Null_Value > 0)
              {
                // Null cells become one row with a NULL value and the null count, so a column with
                // 5 empty cells gets value NULL, num_occurrences 5.
                value_param.Value = DBNull.Value;
                occurrences_param.Value = col.Null_Value;
                cmd.ExecuteNonQuery();
              }

              // Values refused by the enum cap were never stored, so they get no row here.
              foreach (string key in col.mapping.Keys)
              {
                value_param.Value = key;
                occurrences_param.Value = (int) col.mapping[key];
                cmd.ExecuteNonQuery();
              }
            }

        } // for i

        // update dataset_values id columns
        cmd = new SqlCommand(" UPDATE stage_values " +
                             " SET dataset_value_id = dv.id " +
                             " FROM stage_values sv " + 
                             " JOIN dataset_values dv ON sv.target_column = dv.target_column " + 
                             " WHERE " + 
                             " sv.value IS NOT NULL " +
                             " AND (ltrim(rtrim(upper(sv.value))) = ltrim(rtrim(upper(dv.description))) " + 
                             " OR (ltrim(rtrim(sv.value)) = cast(dv.id as varchar)))", conn);
	    // Links each non-null staged value to a dataset_values row of the same target column when,
	    // trimmed, it equals the description ignoring case or equals the id as text: " m " matches
	    // description "M", and "2" matches id 2.
	    cmd.ExecuteNonQuery();
        Mapping m = global::QUALANIX.global.CurrentMapping;
        // Merging runs only after the link update, and its result becomes the method's result.
        if (m != null && m.IsValid)
        {
            retval = m.MergeValuesMapInWithDatabase(conn);
        }
      }
      catch (SqlException e)
      {
        global::QUALANIX.global.Logger.ShowError(e);
        retval = false;
      }

      return retval;
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////

    protected void WriteStats()
    {
      try
      {
        // delete everything
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("DELETE dataset_column_errors WHERE pass = @pass", conn);
        // Only rows for the current validation pass are deleted, so rows written by other passes
        // stay.
        cmd.Parameters.AddWithValue("@pass", global::QUALANIX.global.DataValidationPass);
        cmd.ExecuteNonQuery();

        string sqlstring = "INSERT INTO dataset_column_errors " +
                                 " (target_column, pass, severity, num_rows, message) " +
                                 " VALUES (@target_column, @pass, @severity, @num_rows, @message)";
        SqlParameter target_column_param = new SqlParameter("@target_column", System.Data.SqlDbType.VarChar, 50);
        SqlParameter pass_param = new SqlParameter("@pass", System.Data.SqlDbType.SmallInt);
        SqlParameter severity_param = new SqlParameter("@severity", System.Data.SqlDbType.SmallInt);
        SqlParameter count_param = new SqlParameter("@num_rows", System.Data.SqlDbType.Int);
        SqlParameter message_param = new SqlParameter("@message", System.Data.SqlDbType.VarChar, 100);

        cmd = new System.Data.SqlClient.SqlCommand(sqlstring, conn);
        cmd.Parameters.Add(target_column_param);
        cmd.Parameters.Add(pass_param);
        cmd.Parameters.Add(severity_param);
        cmd.Parameters.Add(count_param);
        cmd.Parameters.Add(message_param);

        // this will write the record that tells us this was pass #N
        pass_param.Value = global::QUALANIX.global.DataValidationPass;
        // pass_param keeps this value for every insert below; only the other parameters change.
        WriteColumnStats(conn, global::QUALANIX.global.DataValidationPass);

        // We only update if that column has a mapping, indicating it's part of this crosswalk.
        for (int i = 0; i < columns.Length; i++)
        {
          if (columns[i].hasMapping)
          {
            Column col = columns[i];

            target_column_param.Value = col.targetColumn;
            // Severity is 1 for fatal counts, 2 for the data errors that follow, 3 for warnings
            // and 0 for the final informational row; it is set back to 1 at the start of each
            // column.
            severity_param.Value = 1; // fatal error

            if (col.Exclude_Due_To_Empty_Required_Value > 0)
            {
              message_param.Value = "Required Field Empty - Record will not be loaded";
              count_param.Value = col.Exclude_Due_To_Empty_Required_Value;
              cmd.ExecuteNonQuery();
            }

            if (col.Exclude_Due_To_Nonnumeric_Required_Value > 0)
            {
              message_param.Value = "Required numeric value is not a valid number - Record will not be loaded";
              count_param.Value = col.Exclude_Due_To_Nonnumeric_Required_Value;
              cmd.ExecuteNonQuery();
            }

            severity_param.Value = 2;

            if (col.Both_Age_And_Ageday_Nonzero > 0)
            {
              message_param.Value = "Age is greater than zero.  Age in Days only applies for Age < 1.";
              count_param.Value = col.Both_Age_And_Ageday_Nonzero;
              cmd.ExecuteNonQuery();
            }

            if (col.Null_Due_To_Nonnumeric_Value > 0)
            {
              message_param.Value = "Numeric value is not a valid number - Value will be changed to 'Missing'";
              count_param.Value = col.Null_Due_To_Nonnumeric_Value;
              cmd.ExecuteNonQuery();
            }

            if (col.Null_Due_To_Int_Value_Less_Than_Min > 0)
            {
              if (col.setNullsToZero)
                message_param.Value = "Value less than " + col.minAllowedValue + ".  Value will be changed 0";
              else
                message_param.Value = "Value less than " + col.minAllowedValue + ".  Value will be changed to 'Missing'";
              count_param.Value = col.Null_Due_To_Int_Value_Less_Than_Min;
              cmd.ExecuteNonQuery();
            }

            // When the drg column is reached, msdrgColumn's over-max count is written under
            // msdrgColumn's own name, and target_column is restored so the drg rows below keep
            // their name.
            if ((col.databaseColumn == "drg") && (msdrgColumn.Null_Due_To_Int_Value_Greater_Than_Max > 0))
            {
              string tmsg = "";
              
              if (msdrgColumn.setNullsToZero)
                  tmsg = "MS-DRG value greater than " + msdrgColumn.maxAllowedValue + ".  Value will be changed 0";
              else
                  tmsg = "MS-DRG value greater than " + msdrgColumn.maxAllowedValue + ".  Value will be changed to 'Missing'";
              
              message_param.Value = tmsg; 
              count_param.Value = msdrgColumn.Null_Due_To_Int_Value_Greater_Than_Max;
              
              target_column_param.Value = msdrgColumn.targetColumn; // write with the OTHER column name
              cmd.ExecuteNonQuery();
              target_column_param.Value = col.targetColumn; // reset for rest of loop
            }

            if (col.Null_Due_To_Int_Value_Greater_Than_Max > 0)
            {
              string tmsg = ""; 

              if (col.setNullsToZero)
                tmsg = "Value greater than " + col.maxAllowedValue + ".  Value will be changed 0";
              else
                tmsg = "Value greater than " + col.maxAllowedValue + ".  Value will be changed to 'Missing'";
              
              // For this target column the generic message is replaced, so over-max values are
              // reported as invalid codes rather than against the maximum.
              if (col.targetColumn == "Diagnosis Related Group")
                tmsg = "Invalid MS-DRG or DRG value ";
                
              message_param.Value = tmsg;
              count_param.Value = col.Null_Due_To_Int_Value_Greater_Than_Max;
               
              cmd.ExecuteNonQuery();
            }

            if (col.Found_Decimal_In_Value > 0)
            {
              message_param.Value = "Value has decimal point and shouldn't";
              count_param.Value = col.Found_Decimal_In_Value;
              cmd.ExecuteNonQuery();
            }

            if (col.Truncated_Due_To_Data_length > 0)
            {
              message_param.Value = "Value is longer than " + col.maxStringLength + " characters and will be truncated";
              count_param.Value = col.Truncated_Due_To_Data_length;
              cmd.ExecuteNonQuery();
            }

            if (col.String_Less_Than_Min_Length > 0)
            {
              message_param.Value = "Invalid value.  Valid codes must be at least " + col.minStringLength + " characters";
              count_param.Value = col.String_Less_Than_Min_Length;
              cmd.ExecuteNonQuery();
            }

            // For Excel input, a mapped column whose provider type is not one of the four
            // character types gets one row with a NULL count, since the problem is the column type
            // rather than particular rows.
            if ((global::QUALANIX.global.CurrentMapping.FileType == FileType.Excel) &&
                (!((col.inputDataType == "DBTYPE_WCHAR") ||
                  (col.inputDataType == "DBTYPE_WVARCHAR") ||
                  (col.inputDataType == "DBTYPE_CHAR") ||
                  (col.inputDataType == "DBTYPE_VARCHAR"))))
            {
              message_param.Value = "Excel column is not a TEXT type (" + col.inputDataType + ")";
              count_param.Value = System.DBNull.Value;
              cmd.ExecuteNonQuery();
            }

            severity_param.Value = 3;

            // warnings
            if (col.Count_of_Null_With_NonNull_Predecesssors > 0)
            {
              message_param.Value = "Column has a value, but '" +
                                     columns[col.indexOfOtherColumnToCheckOnNotNull].targetColumn +
                                     "' column does not (warning)";
              count_param.Value = col.Count_of_Null_With_NonNull_Predecesssors;
              cmd.ExecuteNonQuery();
            }

            if (col.Quote_Character_Found_In_String > 0)
            {
              message_param.Value = "Doublequote character (\") found in string.";
              count_param.Value = col.Quote_Character_Found_In_String;
              cmd.ExecuteNonQuery();
            }

            if (col.Count_of_On_Null_Warnings > 0)
            {
              message_param.Value = "Null values (effects some indicators)";
              count_param.Value = col.Count_of_On_Null_Warnings;
              cmd.ExecuteNonQuery();
            }

            // Written with a NULL count because it describes the column as a whole.
            if (col.Failed_To_Find_At_Least_One_Leading_Zero && col.Has_Some_Values)
            {
              message_param.Value = "Column of ICD-9-CM codes does not have any leading zeros (warning)";
              count_param.Value = DBNull.Value;
              cmd.ExecuteNonQuery();
            }

            severity_param.Value = 0; // no error
          }
        }

        // This row has no target column and severity 0, and it is written once after the column
        // loop.
        if (emptyRowsRead > 0)
        {
          target_column_param.Value = DBNull.Value;
          severity_param.Value = 0;
          message_param.Value = "Empty rows skipped";
          count_param.Value = emptyRowsRead;
          cmd.ExecuteNonQuery();
        }
      }

      catch (SqlException e)
      {
        // Rows inserted before the exception stay, since the commands run one at a time without a
        // transaction.
        global::QUALANIX.global.Logger.ShowError(e);
      }
    }


    ////////////////////////////////////////////////////////////////////////////////////////////////////


    public override void FinishWithFile()
    {
      // After a stop the saved size, stats and stage_values are left as they were and Next is not
      // enabled here, so the previous check result still stands.
      if (!StopMe)
      {
        // Saving a positive size is what the constructor reads as a completed check.
        global::QUALANIX.global.options.InputFileCheckKB = Convert.ToInt32(fileSizeKb);
        global::QUALANIX.global.options.SaveFileCheckToDatabase();
        
        Status1.Text = "Writing Stats";
        WriteStats();

        Status1.Text = "Writing Mapped Vals";
        WriteEnumHistograms();

        Status1.Text = "Finished";

        Buttons.NextBtn.Enabled = true;
      }

      try
      {
        // The connection is closed on both the finished and the stopped path.
        conn.Close();
      }
      catch (SqlException e)
      {
        global::QUALANIX.global.Logger.ShowError(e);
      }
    }


    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public override bool PrepareToReadFile()
    {

      try
      {
        GetColumnsFromDatabase(conn);
        SetKeyColumnLocations();
      }
      catch (SqlException e)
      {
        // A SqlException is shown and turned into false, which makes ProcessFile stop before
        // scanning; other exceptions are not caught here.
        global::QUALANIX.global.Logger.ShowError(e);
        return false;
      }
      return true; // everything seems to be OK
    }
    /// <summary>
    /// Fixed captions placed in WarningsBox for the four totals.
    /// </summary>
    private System.Windows.Forms.Label SevereLabel;
    private System.Windows.Forms.Label MappedLabel;
    private System.Windows.Forms.Label WarningsLabel;
    private System.Windows.Forms.Label InvalidLabel;

    /// <summary>
    /// Count labels written by UpdateStatsDisplay; they start at "0" and sit right-aligned beside
    /// their captions.
    /// </summary>
    private System.Windows.Forms.Label ShowSevere;
    private System.Windows.Forms.Label ShowInvalid;
    private System.Windows.Forms.Label ShowWarnings;
    private System.Windows.Forms.Label ShowMapped;
    
    /// <summary>
    /// Designer layout: creates the eight labels, adds them to the inherited WarningsBox and
    /// resizes inherited controls, with layout suspended while controls are added.
    /// </summary>
    private void InitializeComponent()
    {
        this.SevereLabel = new System.Windows.Forms.Label();
        this.MappedLabel = new System.Windows.Forms.Label();
        this.WarningsLabel = new System.Windows.Forms.Label();
        this.InvalidLabel = new System.Windows.Forms.Label();
        this.ShowSevere = new System.Windows.Forms.Label();
        this.ShowInvalid = new System.Windows.Forms.Label();
        this.ShowWarnings = new System.Windows.Forms.Label();
        this.ShowMapped = new System.Windows.Forms.Label();
        this.WarningsBox.SuspendLayout();
        this.WorkArea.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
        this.SuspendLayout();
        // 
        // WarningsBox
        // 
        this.WarningsBox.Controls.Add(this.ShowMapped);
        this.WarningsBox.Controls.Add(this.ShowWarnings);
        this.WarningsBox.Controls.Add(this.ShowInvalid);
        this.WarningsBox.Controls.Add(this.ShowSevere);
        this.WarningsBox.Controls.Add(this.InvalidLabel);
        this.WarningsBox.Controls.Add(this.WarningsLabel);
        this.WarningsBox.Controls.Add(this.MappedLabel);
        this.WarningsBox.Controls.Add(this.SevereLabel);
        // 
        // btnStartStop
        // 
        this.btnStartStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
        // 
        // ProgressPanel
        // 
        this.ProgressPanel.Size = new System.Drawing.Size(144, 678);
        // 
        // Banner
        // 
        this.Banner.Size = new System.Drawing.Size(1184, 46);
        // 
        // SevereLabel
        // 
        this.SevereLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.SevereLabel.ForeColor = System.Drawing.Color.Black;
        this.SevereLabel.Location = new System.Drawing.Point(16, 24);
        this.SevereLabel.Name = "SevereLabel";
        this.SevereLabel.Size = new System.Drawing.Size(104, 23);
        this.SevereLabel.TabIndex = 0;
        this.SevereLabel.Text = "Severe Errors:";
        // 
        // MappedLabel
        // 
        this.MappedLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.MappedLabel.ForeColor = System.Drawing.Color.Black;
        this.MappedLabel.Location = new System.Drawing.Point(8, 120);
        this.MappedLabel.Name = "MappedLabel";
        this.MappedLabel.Size = new System.Drawing.Size(192, 23);
        this.MappedLabel.TabIndex = 1;
        this.MappedLabel.Text = "Count of Values for Crosswalk:";
        // 
        // WarningsLabel
        // 
        this.WarningsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.WarningsLabel.ForeColor = System.Drawing.Color.Black;
        this.WarningsLabel.Location = new System.Drawing.Point(16, 72);
        this.WarningsLabel.Name = "WarningsLabel";
        this.WarningsLabel.Size = new System.Drawing.Size(104, 23);
        this.WarningsLabel.TabIndex = 2;
        this.WarningsLabel.Text = "Warnings:";
        // 
        // InvalidLabel
        // 
        this.InvalidLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.InvalidLabel.ForeColor = System.Drawing.Color.Black;
        this.InvalidLabel.Location = new System.Drawing.Point(16, 48);
        this.InvalidLabel.Name = "InvalidLabel";
        this.InvalidLabel.Size = new System.Drawing.Size(104, 23);
        this.InvalidLabel.TabIndex = 3;
        this.InvalidLabel.Text = "Invalid Values:";
        // 
        // ShowSevere
        // 
        this.ShowSevere.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ShowSevere.ForeColor = System.Drawing.Color.Black;
        this.ShowSevere.Location = new System.Drawing.Point(208, 24);
        this.ShowSevere.Name = "ShowSevere";
        this.ShowSevere.Size = new System.Drawing.Size(104, 23);
        this.ShowSevere.TabIndex = 4;
        this.ShowSevere.Text = "0";
        this.ShowSevere.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // ShowInvalid
        // 
        this.ShowInvalid.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ShowInvalid.ForeColor = System.Drawing.Color.Black;
        this.ShowInvalid.Location = new System.Drawing.Point(208, 48);
        this.ShowInvalid.Name = "ShowInvalid";
        this.ShowInvalid.Size = new System.Drawing.Size(104, 23);
        this.ShowInvalid.TabIndex = 5;
        this.ShowInvalid.Text = "0";
        this.ShowInvalid.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // ShowWarnings
        // 
        this.ShowWarnings.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ShowWarnings.ForeColor = System.Drawing.Color.Black;
        this.ShowWarnings.Location = new System.Drawing.Point(208, 72);
        this.ShowWarnings.Name = "ShowWarnings";
        this.ShowWarnings.Size = new System.Drawing.Size(104, 23);
        this.ShowWarnings.TabIndex = 6;
        this.ShowWarnings.Text = "0";
        this.ShowWarnings.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // ShowMapped
        // 
        this.ShowMapped.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ShowMapped.ForeColor = System.Drawing.Color.Black;
        this.ShowMapped.Location = new System.Drawing.Point(208, 120);
        this.ShowMapped.Name = "ShowMapped";
        this.ShowMapped.Size = new System.Drawing.Size(104, 23);
        this.ShowMapped.TabIndex = 7;
        this.ShowMapped.Text = "0";
        this.ShowMapped.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // WPrepareCrosswalk
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.ClientSize = new System.Drawing.Size(866, 655);
        this.Name = "WPrepareCrosswalk";
        this.WarningsBox.ResumeLayout(false);
        this.WorkArea.ResumeLayout(false);
        this.WorkArea.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
        this.ResumeLayout(false);

    }
  }
}
