/*
 * Loads a text mapping file into lists of column rules and value-crosswalk rules, pushes those
 * rules into the stage_columns and stage_values tables, and can write the staged state back out as
 * a mapping file. A Mapping built from a filename parses the file at once, and IsValid records
 * whether at least one column rule was read. Callers are expected to check IsValid or
 * IsValidForFile first, then call MatchColumnMappingWithColumnsInDatabase and
 * MergeValuesMapInWithDatabase on an open connection. SaveMapping reads the staging tables rather
 * than the in-memory lists, so it reflects whatever the database holds at that moment.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

namespace QUALANIX
{
   /// <summary>
   ///A mapping file is created when the user runs QI Builder.  After answering
   /// preliminary questions about how their data approximates a Dataset, the
   /// user is asked to map their variables to dataset variables.  What results 
   /// is a "mapping", essentially a set of rules that can be applied to certain
   /// input data files to create a Dataset.
   /// </summary>
   /// 
   public class Mapping
   {
       #region mapping

      /// <summary>
      /// Set only by the constructors, from ReadMappingFromFile's result; NumCols and
      /// IsValidForFile refuse to work while it is false.
      /// </summary>
      public bool IsValid;
      public bool quoteDelimitedStrings;

      /// <summary>
      /// Written as COLUMNHEADINGS = Y or N; anything other than "Y" in any case reads back as
      /// false.
      /// </summary>
      public bool firstRowIsColumnHeadings = true;
      public string AccessTableName;
      public bool Use3MGrouper;   // the 3M APR-DRG option of WSelectFileOptions
      public string ExcelSheetName;
      public FileType FileType;
      public string Filename;

      public MappingType MappingType;

      /// <summary>
      /// Taken verbatim from the QIMVERSION line; stays null if the file has none, which makes
      /// IsValidForFile reject the mapping.
      /// </summary>
      public string qimversion;

      /// <summary>
      /// Holds ColEntry rules and vals holds ValEntry rules; both stay null until
      /// ReadMappingFromFile runs.
      /// </summary>
      private ArrayList cols;
      private ArrayList vals;
      /// <summary>
      /// IsValidForFile demands an exact string match with this, and SaveMapping always stamps it
      /// into new files.
      /// </summary>
      public const string currentQIMVersion = "3.1";

      private const string MAPPINGTYPEVAR = "MAPPINGTYPE";
      private const string FILETYPEVAR = "FILETYPE";
      private const string QIMVERSIONVAR = "QIMVERSION";
      private const string COLUMNHEADINGSVAR = "COLUMNHEADINGS";
      private const string EXCELSHEETVAR = "EXCELSHEET";
      private const string ACCESSTABLEVAR = "ACCESSTABLE";
      private const string QUOTEDSTRINGSVAR = "QUOTEDSTRINGS";
      private const string GROUPERVAR = "GROUPER";
      /// <summary>
      /// Neither GROUPERVAR nor BIRTHWEIGHTVAR appears in the parser's switch, so a line setting
      /// either one is reported as an unrecognized variable.
      /// </summary>
      private const string BIRTHWEIGHTVAR = "BIRTHWEIGHT OPTION";

      private const string MAPPINGTYPEBYPOSITION = "BY POSITION";
      private const string MAPPINGTYPEBYNAME = "BY NAME";

      private const string FILETYPECSV = "CSV";
      private const string FILETYPEEXECL = "EXCEL";
      private const string FILETYPEACCESS = "MSACCESS";

      private const string GROUPER3M = "INTERNAL 3M GROUPER";
      private const string GROUPERFILE = "APRDRG FROM FILE";

      //defines a mapping from fieldname in grouper to fieldname in input sample
      private class ColEntry
      {
         public string inputColumn;
         /// <summary>
         /// Stays -1 for by-name rules, where only inputColumn is filled.
         /// </summary>
         public int inputColPosition = -1;
         /// <summary>
         /// Null means the input column is deliberately unmapped ("Not Used" or blank in the file).
         /// </summary>
         public string targetColumn;

         public ColEntry() { }
      }

      private class ValEntry
      {
         public string targetColumn;
         /// <summary>
         /// Null stands for a blank input value, so the rule matches NULL values in stage_values.
         /// </summary>
         public string inputValue;
         /// <summary>
         /// Kept as text here but already checked by the reader to parse as an integer from -1 to
         /// 255, or 1099 (keep the input value).
         /// </summary>
         public string targetValue;

         public ValEntry() { }
      }

      public Mapping(string filename)
      {
         global.Logger.Log("Reading mapping file " + filename);
         Filename = filename;
         IsValid = false;

         // A missing file leaves IsValid false and cols/vals null, without raising an error.
         if (!File.Exists(filename)) { return; /* invalid - no file */ }
         IsValid = ReadMappingFromFile();
      }

      public Mapping()
      {
         IsValid = false;
      }

      public int NumCols()
      {
         // Returns -1 instead of 0 so callers can tell "no usable mapping" apart from an empty
         // one.
         if (!IsValid) { return -1; }
         return (cols.Count);
      }

      /// <summary>
      /// Returns true when any staged column heading contains a colon; such a heading can't be
      /// written as a by-name rule, because the reader treats a colon on the left of "-&gt;" as a
      /// crosswalk entry. On a SqlException the error is shown and false is returned.
      /// </summary>
      public bool ColumnsContainUnmappableCharacters(SqlConnection conn)
      {
         SqlDataReader rdr;
         SqlCommand cmd;
         string query;    // check for column names with a colon

         bool isUnmappable = false;

         try
         {
            query = "select column_heading "
                + "from stage_columns where column_heading like '%:%'";
            cmd = new SqlCommand(query, conn);
            rdr = cmd.ExecuteReader();
            isUnmappable = rdr.Read();
            rdr.Close();
         }
         catch
         (SqlException e)
         {
            global.Logger.ShowError("Checking columns", e);
         }

         return isUnmappable;
      }

      /// <summary>
      /// Chooses the type from the extension alone (.xls and .xlsx in any case), so "data.csv",
      /// "data.txt" or a name with no extension all become CommaSeparatedText. A trailing backslash
      /// is taken as a folder and yields Error.
      /// </summary>
      public static FileType GetFileType(string filename)
      {
         if (filename == null || filename.Equals("") || filename.EndsWith("\\"))
         {
            return FileType.Error;
         }
         else if (filename.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) || filename.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
         {
            return FileType.Excel;
         }
         else if (filename.EndsWith(".mdb"))
         {
            return FileType.MSAccess;
         }
         else if (filename.EndsWith(".accdb"))
         {
            return FileType.MSAccess;
         }
         else
         {
            return FileType.CommaSeparatedText;
         }
      }

      /// <summary>
      /// A by-position mapping can't be applied to an Access table, and any QIMVERSION other than
      /// exactly "3.1" is rejected; "3.10" fails as well.
      /// </summary>
      public bool IsValidForFile(string filename)
      {
         if (!IsValid) { return false; }

         FileType ft = GetFileType(filename);

         if (MappingType == MappingType.ByPosition && ft == FileType.MSAccess)
            return false;
         if (qimversion != currentQIMVersion)
         {
            global.Logger.ShowError("Rejecting mapping file version "
                 + qimversion + " is older than 3.1 in file " + Filename);
            return false;
         }
         return true;
      }

      /// <summary>
      /// Returns null for CSV input, which has no table or sheet name.
      /// </summary>
      public string GetInputFileTable()
      {
         if (FileType == FileType.MSAccess)
         {
            return AccessTableName;
         }
         else if (FileType == FileType.Excel)
         {
            return ExcelSheetName;
         }
         else
         {
            return null;
         }
      }

      /// <summary>
      /// walk through the mapping file line by line and pick out 4 kinds of lines
      /// 1: Variable declarations (contains equals sign)
      /// 2: Crosswalk entries, such as converting "female" to 1 (contains a colon before an arrow ->)
      /// 3: Variable Mapping (contains an arrow ->)
      /// 4: Comments (has a "#" symbol somewhere, and everything after it is ignored)
      /// </summary>
      /// <returns></returns>
      public bool ReadMappingFromFile()
      {
         // Every setting is reset first, so a file that omits a variable gets the default rather
         // than a value left from an earlier read.
         firstRowIsColumnHeadings = true;
         quoteDelimitedStrings = false;
         AccessTableName = null;
         ExcelSheetName = null;
         FileType = FileType.CommaSeparatedText;
         MappingType = MappingType.ByPosition;

         StreamReader sr = new StreamReader(Filename);

         vals = new ArrayList();
         cols = new ArrayList();

         string line;
         while ((line = sr.ReadLine()) != null)
         {
            //strip comments
            if (line.IndexOf("#") > -1) { line = line.Substring(0, line.IndexOf("#")); }

            line = line.Trim();
            if (!line.Equals("")) // don't process blank lines
            {
               // The '=' test runs before the "->" test, so a line holding both is always taken as
               // a variable declaration.
               if (line.IndexOf("=") > -1)  // this is a variable declaration
               {
                  //make the left variable match all caps compares better
                  string variable = line.Substring(0, line.IndexOf("=")).Trim().ToUpper();
                  string value = line.Substring(line.IndexOf("=") + 1).Trim();
                  switch (variable)
                  {
                     case FILETYPEVAR:
                        switch (value.ToUpper())
                        {
                           case FILETYPEEXECL: FileType = FileType.Excel; break;
                           case FILETYPEACCESS: FileType = FileType.MSAccess; break;
                           case FILETYPECSV: FileType = FileType.CommaSeparatedText; break;
                           default: global.Logger.ShowError("Unknown file type: " + value); break;
                        }
                        break;
                     case QIMVERSIONVAR:
                        qimversion = value;
                        break;

                     case COLUMNHEADINGSVAR:
                        firstRowIsColumnHeadings = value.ToUpper().Equals("Y");
                        break;
                     case EXCELSHEETVAR:
                        ExcelSheetName = value;
                        break;
                     case QUOTEDSTRINGSVAR:
                        quoteDelimitedStrings = value.ToUpper().Equals("Y");
                        break;
                     case ACCESSTABLEVAR:
                        AccessTableName = value;
                        break;
                     case MAPPINGTYPEVAR:
                        // Any value other than "BY NAME" falls back to by-position; this must
                        // appear above the column rules, because each rule is parsed using the
                        // MappingType current when its line is read.
                        MappingType = (value.ToUpper().Equals(MAPPINGTYPEBYNAME))
                              ? MappingType.ByName : MappingType.ByPosition;
                        break;

                     default: global.Logger.ShowError("Unrecognized variable in mapping file ignored: " + line); break;
                  }

               }
               else if (line.IndexOf("->") == -1)
               {
                  global.Logger.ShowError("Unrecognized line in mapping file ignored: " + line);
               }
               else
               {
                  string left = line.Substring(0, line.IndexOf("->"));
                  string right = line.Substring(line.IndexOf("->") + 2);
                  // Only the left side is searched for ':', so "SEX : F -> 2" is a crosswalk entry
                  // with target column SEX, input value F and target value 2.
                  if (left.IndexOf(":") > -1) // this is a crosswalk entry
                  {
                     ValEntry t = new ValEntry();
                     t.targetColumn = left.Substring(0, left.IndexOf(":")).Trim();
                     t.inputValue = left.Substring(left.IndexOf(":") + 1).Trim();
                     t.targetValue = right.Trim();
                     // A rule such as "SEX : -> 0" keeps a null input value, standing for blank or
                     // NULL data.
                     if (t.inputValue.Equals("")) { t.inputValue = null; }

                     int targetValue;
                     // Rejected entries are reported and dropped while reading carries on, so a
                     // file with bad crosswalk lines can still come out valid.
                     if (!int.TryParse(t.targetValue, out targetValue))
                     {
                        global.Logger.ShowError("Invalid mapping file crosswalk entry: " + t.inputValue + " -> "
                              + t.targetValue + ". Target value must be a number.");
                     }
                     else if (targetValue < -1)
                     {
                        global.Logger.ShowError("Invalid mapping file crosswalk: " + t.inputValue + " -> "
                              + t.targetValue + ". Target value must be -1 or higher.  Perhaps this is an old mapping file?");
                     }
                     else if (targetValue > 255 && targetValue != 1099)   // 1099: keep the input value (SaveMapping writes it)
                     {
                        global.Logger.ShowError("Invalid mapping file crosswalk entry: " + t.inputValue + " -> "
                              + t.targetValue + ". Target value cannot exceed 255.  Perhaps this is an old mapping file?");
                     }
                     else
                     {
                        vals.Add(t);
                     }
                  }
                  else // this is a variable mapping
                  {
                     ColEntry t = new ColEntry();
                     string inputColumn = left.Trim();
                     // With by position, "3 -> AGE" stores position 3; with by name, "Age Years ->
                     // AGE" stores the trimmed heading text.
                     switch (MappingType)
                     {
                        case MappingType.ByName:
                           t.inputColumn = inputColumn;
                           break;
                        case MappingType.ByPosition:
                           try
                           { t.inputColPosition = int.Parse(inputColumn); }
                           catch
                           {
                              global.Logger.ShowError("Error with mapping file; could not parse number: " + inputColumn);
                              // Here continue applies to the while loop, so an unparsable position
                              // skips the whole rule and moves on to the next line.
                              continue;
                           }
                           break;
                     }

                     t.targetColumn = right.Trim();
                     // "Not Used" is what SaveMapping writes for unmapped columns, so an unmapped
                     // column survives a save and reload as a rule with a null target.
                     if (t.targetColumn.Equals("") || t.targetColumn.Equals("Not Used"))
                     {
                        t.targetColumn = null;
                     }
                     cols.Add(t);
                  }
               }// end if/else  var/crosswalk/varmapping
            }
         } // end big while loop


         sr.Close();

         // Validity depends only on the column rules; a file with settings and crosswalk entries
         // but no column rules is rejected.
         if (cols.Count == 0)
         {
            global.Logger.ShowError("No columns in mapping file ");
            return false;
         }

         return true;
      }

      /// <summary>
      /// Shows the given lists rather than the fields, one line per rule with values first, in a
      /// single message box.
      /// </summary>
      public void DebugShowMapping(ArrayList vals, ArrayList cols)
      {
         string all = "";
         foreach (ValEntry t in vals)
         {
            all = all + "VALUE Col: " + t.targetColumn
                  + ", Input: " + t.inputValue
                  + ", Target: " + t.targetValue + "\n";
         }
         foreach (ColEntry t in cols)
         {
            all = all + "COLUMN # " + t.inputColPosition
                  + ", Input: " + t.inputColumn
                  + ", Target: " + t.targetColumn + "\n";
         }
         MessageBox.Show(all);
      }

      /// <summary>
      /// Rebuilds stage_columns.target_column from the column rules and returns false if a rule
      /// matches more than one staged column or if SQL fails. A rule that matches nothing is
      /// reported but does not stop the run.
      /// </summary>
      public bool MatchColumnMappingWithColumnsInDatabase(SqlConnection conn)
      {
         global.Logger.Log("Running column mapper on a mapping defined " + MappingType);
         try
         {
            // Every target is cleared first, so staged columns with no rule in this mapping end up
            // unmapped instead of keeping an old target.
            SqlCommand cmd = new
                   SqlCommand("UPDATE stage_columns SET target_column = null", conn);
            cmd.ExecuteNonQuery();

            // get columns from our new mapping file and set the appropriate target
            // depending on whether we're mapping by name or position
            string query = "UPDATE stage_columns "
                       + " SET target_column = dscols.target_column "
                       + " FROM stage_columns "
                       + " JOIN dataset_columns dscols ON dscols.target_column = @target ";
            SqlParameter target = new SqlParameter("@target", SqlDbType.VarChar, 50);


            if (MappingType == MappingType.ByName)
               query += "WHERE column_heading = @heading";
            else
               query += "WHERE column_number = @colnum";

            SqlParameter id;
            if (MappingType == MappingType.ByName)
               id = new SqlParameter("@heading", SqlDbType.VarChar, 100);
            else
               id = new SqlParameter("@colnum", SqlDbType.SmallInt);

            if (debug.showEveryQuery) { global.Logger.Log("Query = " + query); }
            // One command is built once and reused for every rule; only the @target and id
            // parameter values change on each pass.
            cmd = new SqlCommand(query, conn);
            cmd.Parameters.Add(target);
            cmd.Parameters.Add(id);

            foreach (ColEntry entry in cols)
            {
               if (entry.targetColumn != null)  // don't bother though if this column is blank in the mapping
               {
                  if (debug.showMappingDetails)
                  {
                     global.Logger.Log("Matching column " + entry.inputColPosition + ":"
                           + entry.inputColumn + " -> " + entry.targetColumn);
                  }
                  if (MappingType == MappingType.ByName)
                     id.Value = entry.inputColumn;
                  else
                     id.Value = entry.inputColPosition;

                  if (entry.targetColumn != null)
                     target.Value = entry.targetColumn;
                  else
                     target.Value = DBNull.Value;

                  int results = cmd.ExecuteNonQuery();
                  if (results == 0)
                  {
                     global.Logger.ShowError("Error - could not match column " + id.Value + " to " + target.Value);
                  }
                  else if (results > 1)
                  {
                     global.Logger.ShowError("Error " + results + " columns named " + id.Value + " for " + target.Value);
                     global.Logger.Log("Program cannot use this mapping file.");
                     return false;
                  }
               }
            } // for each column in our mapping file

            return true;  // made it through the loop!
         }
         catch (SqlException e)
         {
            global.Logger.ShowError(e);
            return false;
         }
      }

      /// <summary>
      /// Applies each crosswalk rule to stage_values, setting dataset_value_id on rows with the
      /// same target column and input value. A rule with no matching staged row is inserted as a
      /// new row with zero occurrences, so it still shows up for review. An unparsable target value
      /// marks the result false but the remaining rules still run.
      /// </summary>
      public bool MergeValuesMapInWithDatabase(SqlConnection conn)
      {
         bool success = true;
         try
         {
            int matched = 0, inserted = 0;

            #region match mapping with input
            // ISNULL turns both sides' NULLs into the same literal, so a rule with a null input
            // value matches rows whose value is NULL, which a plain '=' would never do.
            string matchQuery = " UPDATE stage_values "
               + " SET dataset_value_id = @dataset_value_id "
               + " WHERE target_column = @target_column "
               + " AND ISNULL(value, '-qinull-') = ISNULL(@value, '-qinull-')";

            SqlCommand matchCmd = new SqlCommand(matchQuery, conn);
            SqlParameter target_column = new SqlParameter("@target_column", SqlDbType.VarChar, 50);
            SqlParameter value = new SqlParameter("@value", SqlDbType.VarChar, 100);
            SqlParameter dataset_value_id = new SqlParameter("@dataset_value_id", SqlDbType.SmallInt);

            matchCmd.Parameters.Add(target_column);
            matchCmd.Parameters.Add(value);
            matchCmd.Parameters.Add(dataset_value_id);
            #endregion

            #region add anything unmatched
            string addQuery = " INSERT INTO stage_values "
                     + " (target_column, value, num_occurrences, dataset_value_id) "
                     + " VALUES (@target_column, @value, 0, @dataset_value_id)";

            SqlCommand addCmd = new SqlCommand(addQuery, conn);
            // The insert gets its own SqlParameter objects because a parameter can belong to only
            // one command's collection at a time.
            SqlParameter target_column2 = new SqlParameter("@target_column", SqlDbType.VarChar, 50);
            SqlParameter value2 = new SqlParameter("@value", SqlDbType.VarChar, 100);
            SqlParameter dataset_value_id2 = new SqlParameter("@dataset_value_id", SqlDbType.SmallInt);
            addCmd.Parameters.Add(dataset_value_id2);
            addCmd.Parameters.Add(target_column2);
            addCmd.Parameters.Add(value2);
            #endregion

            foreach (ValEntry t in vals)
            {
               target_column.Value = t.targetColumn;
               // An empty or null input value is sent as DBNull, matching the NULL handling in the
               // match query.
               if (t.inputValue == null || t.inputValue.Equals(""))
               {  // blank value!
                  value.Value = DBNull.Value;
               }
               else
               {
                  value.Value = t.inputValue;
               }

               try
               {
                  // Values read by ReadMappingFromFile already lie between -1 and 255 or are 1099,
                  // so they fit in a smallint.
                  dataset_value_id.Value = Convert.ToInt16(t.targetValue);
               }
               catch (FormatException e)
               {
                  global.Logger.ShowError("Parsing target column \"" + t.targetColumn + "\", Input: \"" + t.inputValue + "\", value id \"" + t.targetValue + "\"", e);
                  success = false;
                  continue;
               }

               int results = matchCmd.ExecuteNonQuery();
               if (results > 0) { matched += 1; }
               else
               {  // can't match this value in our mapping, so add it to the ones to review
                  inserted += 1;
                  // The insert reuses the values just bound for the match, so the new row carries
                  // exactly the key that failed to match.
                  target_column2.Value = target_column.Value;
                  value2.Value = value.Value;
                  dataset_value_id2.Value = Convert.ToInt16(t.targetValue);
                  addCmd.ExecuteNonQuery();
               }
            }
            global.Logger.Log("The saved crosswalk matched " + matched + " values and inserted " + inserted);
            return success;
         }
         catch (SqlException e)
         {
            global.Logger.ShowError("Error saving mapping " + e.Message);
            return false;
         }
      }


      /// <summary>
      /// Writes a mapping file in the format ReadMappingFromFile parses, built from the staging
      /// tables and the current settings, and opens the connection itself if needed. Any existing
      /// file at fn is overwritten.
      /// </summary>
      public void SaveMapping(string fn, SqlConnection conn)
      {
         if (conn.State != ConnectionState.Open) { conn.Open(); }
         StreamWriter sw = new StreamWriter(fn, false);
         SqlDataReader sdr = null;
         try
         {

         sw.WriteLine("# Quality Indicators Mapping file");
         sw.WriteLine("#");
         sw.WriteLine("# Generated on " + DateTime.Now.ToString());
         sw.WriteLine("#");
         sw.WriteLine("QIMVERSION = " + currentQIMVersion);
         sw.Write("FILETYPE = ");
         // Only the settings that matter for the file type are written: the sheet name for Excel,
         // the quoting flag for CSV, and the table name, with no heading flag, for Access.
         switch (FileType)
         {
            case FileType.Excel:
               sw.WriteLine(FILETYPEEXECL);
               sw.WriteLine("COLUMNHEADINGS = " + (firstRowIsColumnHeadings ? "Y" : "N"));
               if (ExcelSheetName != null)
                  sw.WriteLine("EXCELSHEET = " + ExcelSheetName);
               break;
            case FileType.CommaSeparatedText:
               sw.WriteLine(FILETYPECSV);
               sw.WriteLine("COLUMNHEADINGS = " + (firstRowIsColumnHeadings ? "Y" : "N"));
               sw.WriteLine("QUOTEDSTRINGS = " + (quoteDelimitedStrings ? "Y" : "N"));
               break;
            case FileType.MSAccess: sw.WriteLine(FILETYPEACCESS);
               sw.WriteLine("ACCESSTABLE = " + AccessTableName);
               break;
            default:
               sw.WriteLine("# FILETYPE = (MSACCESS, EXCEL, CSV)");
               // This line has no '#', '=' or "->", so reading the file back reports it as an
               // unrecognized line.
               sw.WriteLine("Error - I do not know what type of file this is");
               break;
         }
         sw.Write("MAPPINGTYPE = ");
         sw.WriteLine((MappingType == MappingType.ByName)
                  ? MAPPINGTYPEBYNAME : MAPPINGTYPEBYPOSITION);
         sw.WriteLine("");
         sw.WriteLine("");
         sw.WriteLine("######################");
         sw.WriteLine("# Variable Mapping");
         sw.WriteLine("######################");
         sw.WriteLine("");
         sw.WriteLine("# Input Column -> Dataset Column");
         sw.WriteLine("");

         string query = "SELECT column_number, column_heading, "
                + " target_column "
                + " FROM stage_columns "
                + " order by column_number";
         SqlCommand cmd = new SqlCommand(query, conn);
         sdr = cmd.ExecuteReader();
         // Column ids are padded to 3 characters for positions and 30 for names, so the arrows
         // line up in the output.
         int len = (MappingType == MappingType.ByPosition) ? 3 : 30;
         while (sdr.Read())
         {
            // A NULL target is written as "Not Used", which the reader turns back into a null target.
            string target_column = (sdr.IsDBNull(2)) ? "Not Used" : sdr.GetString(2);
            // GetInt16 requires column_number to be a smallint column.
            int column_number = sdr.GetInt16(0);
            string column_name = (sdr.IsDBNull(1)) ? "" : sdr.GetString(1);
            string column_id = (MappingType == MappingType.ByPosition) ? column_number.ToString()
                                        : column_name;
            string colheading = "";
            // The heading goes after '#' so that it is readable in the file but stripped when the
            // file is read back.
            if (MappingType == MappingType.ByPosition && firstRowIsColumnHeadings)   // append the column heading
            { colheading = "  #  " + column_name; }
            sw.WriteLine(column_id.PadRight(len, ' ') + " -> " + target_column.PadRight(30, ' ') + colheading);
         }
         sdr.Close();
         sw.WriteLine("");
         sw.WriteLine("");
         sw.WriteLine("######################");
         sw.WriteLine("# Crosswalk ");
         sw.WriteLine("######################");
         sw.WriteLine("");
         sw.WriteLine("# Dataset column : Input Value -> Dataset Value");

         // The inner join keeps only values whose target column is currently mapped by some staged
         // column, so values for unmapped targets are left out of the file.
         query = " SELECT v.target_column, sc.column_heading, "
                 + " v.value, v.dataset_value_id "
                 + " FROM stage_columns sc "
                 + " JOIN stage_values v ON sc.target_column = v.target_column "
                 + " ORDER BY v.target_column, v.dataset_value_id";

         cmd = new SqlCommand(query, conn);
         sdr = cmd.ExecuteReader();
         while (sdr.Read())
         {
            string comment = "";
            string heading = "";
            string inputValue = "";
            string targetColumn = sdr.GetString(0);
            int targetValue = sdr.GetInt16(3);
            // A NULL staged value is written with nothing after the colon, and the reader turns
            // that back into a null input value.
            if (sdr.IsDBNull(2))
            {
               inputValue = "";
            }
            else
            {
               inputValue = sdr.GetString(2);
            }
            // Produces lines such as "SEX : F -> 2", the same shape the reader takes as a
            // crosswalk entry.
            heading = targetColumn + " : " + inputValue + " -> " + targetValue;
            switch (targetValue)
            {
               case -1: comment += "# Exclude from dataset"; break;
               case 0: comment += "# Map to missing"; break;
               case 1099: comment += "# Retain Value"; break;
            }

            // The rule is left-aligned in a 30-character field, and any trailing note starts with
            // '#' so the reader ignores it.
            sw.WriteLine("{0,-30}{1}", heading, comment);
         }
         sdr.Close();
         sw.Close();
         }
         finally
         {
            if (sdr != null) { sdr.Close(); }
            sw.Close();
         }
      }
      #endregion mapping

   }

}
