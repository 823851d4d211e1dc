/*
 * Holds the program's settings as fields of one object and stores them in a SQL Server table named
 * Options, one row per setting name with int, Y/N and string columns. GetOptionsFromDatabase reads
 * every row into the matching fields and records which names have rows. The Save and Clear methods
 * write groups of fields back through InsertOrUpdate helpers, which update a recorded name and
 * insert any other. That record is shared state, so a read must come before any write. Two static
 * methods copy the Keepers subset of rows to and from a comma-separated file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

namespace QUALANIX
{
    // saves the input options that were set by the End User in MonaHRQ during the wizard
    // (options are RO but all shown in optional config settings)
    public class Options
    {
        /// <summary>
        /// The text of each ...Parm constant is the key stored in the Options name column. Changing
        /// a constant's text means rows saved under the old text are no longer matched by the
        /// switch in GetOptionsFromDatabase. These first values carry data versions and report
        /// messages; they are read here, but no method in this class writes them.
        /// </summary>
        public const string RU_NISParm = "HCUP NIS Message";
        public const string RU_RMsgParm = "Rates Unadjusted Message";
        public const string RU_UMsgParm = "Utilization Unadjusted Message";
        /// <summary>
        /// Dual DB is read from the Y/N column, and the two version names from the string column.
        /// </summary>
        public const string DualDBParm = "Dual DB";
        public const string CMSVersionParm = "CMS Data Version";
        public const string QIVersionParm = "QUALANIX QI Data Version";
        /// <summary>
        /// NIS Year is read from the string column into a string field, while Max Reference Year is
        /// read from the int column.
        /// </summary>
        public const string NISYEARParm = "NIS Year";
        public const string MaxRefYearParm = "Max Reference Year";
        /// SQL load parameters dependent upon the input Text File

        // File load parms that are LOADED at load time
        private const string SelectedInputFileParm = "Default Input File";
        /// <summary>
        /// These private names are used only inside this class. SaveFileOptionsToDatabase writes
        /// the selected file, table, header and quote settings, and GetOptionsFromDatabase reads
        /// them back.
        /// </summary>
        private const string SelectedInputTableParm = "Input Table";
        private const string SelectedInputHeadersParm = "Input Headers";
        private const string SelectedInputQuotesParm = "Input Quotes";

        // File load parms that are UPDATED by scanning 
        private const string InputFileScanKBParm = "Scanned KB";
        // File load parms that are UPDATED by checks
        private const string InputFileCheckKBParm = "Checked KB";

        // File load parms that are UPDATED by actual load
        private const string LoadedInputFileParm = "Discharge Data Input Filename";
        /// <summary>
        /// Written by SaveLoadedFilenameToDatbase after a load and reset by ClearLoadedFilename;
        /// the table name comes from the current mapping.
        /// </summary>
        private const string LoadedInputFileTableParm = "Discharge Data Input Table";
        private const string LoadedRowsParm = "Discharge Data Rows Loaded";
        /// <summary>
        /// ClearLoadsToDatabase zeroes the CMS count and the three QI counts together, while
        /// SaveCMSLoadToDatabase and SaveQILoadToDatabase save them separately.
        /// QUALANIX_QI_DataLoaded looks at two of the QI counts.
        /// </summary>
        private const string LoadedCMSParm = "CMS Data Rows Loaded";
        private const string LoadedQIProviderParm = "QI Provider Measures Loaded";
        private const string LoadedQICompositeParm = "QI Composite Measures Loaded";
        private const string LoadedQIAreaParm = "QI Area Measures Loaded";
        /// <summary>
        /// The mapping file name is kept in MappingFilename. The two flags after it are read into,
        /// and saved from, static members of global rather than fields of this class.
        /// </summary>
        private const string DefaultMappingFileParm = "Default Mapping File";
        private const string MappingFileSelectedParm = "Mapping File Checked";
        private const string UseMappingAndSkipToLoadParm = "Use Mapping and Skip To Load";

        /// <summary>
        /// Stored in the string column as a one-character string. On read only the first character
        /// is used, and ',' is used when the column is NULL or empty.
        /// </summary>
        private const string TextSeparatorParm = "Text Separator";
        /// <summary>
        /// Both names are in the Keepers list. The hospitals limit is read into MaxHosptitalsCheck,
        /// whose name differs from its option.
        /// </summary>
        private const string MaxRowsInReadabilityCheckParm = "Maximum rows in readability check";
        private const string MaxHospitalsParm = "Maximum number of Hospitals for selection";

        /// <summary>
        /// Public so other code can refer to these names. Whatever is stored,
        /// GetOptionsFromDatabase forces both flags to true when debug.debugDefaultSkipSplashes is
        /// set.
        /// </summary>
        public const string SkipSpashParm = "Skip Splash Window";
        public const string SkipWizardDataLoadWelcomeParm = "Skip Wizard Welcome Page";

        // Global error console parms
        private const string MaxIndividualErrorsToLogParm = "Max Individual Errors To Log";
        /// <summary>
        /// Logging limits, written by SaveProgramOptions. They are in the Keepers list, so they
        /// travel through the CSV export and import.
        /// </summary>
        private const string MaxTotalErrorsToLogParm = "Max Total Errors To Log";
        private const string NumRowsBetweenLogMessagesParm = "Rows Loaded Between Log Messages";
        private const string VerboseLogParm = "Verbose Log";
        private const string MaxLogFileSizeBytesParm = "Max Log File Size";
       
        // Internal system load timeouts
        private const string QueryLongTimeoutParm = "Long Query Timeout";
        /// <summary>
        /// The short timeout is also applied to the command that LoadKeepersFromCSV uses for each
        /// imported row.
        /// </summary>
        private const string QueryShortTimeoutParm = "Short Query Timeout";

        /// <summary>
        /// Report parameters
        /// </summary>
        public const string WebZipRadiiParm = "Web Zip Radii";
        /// <summary>
        /// Web report names are written by SaveWebPageOptions, SaveWebColorOptions and
        /// SaveWebGeneralOptionsToDatabase. Web Area Costs is the exception: it is written by
        /// SaveQILoadToDatabase and ClearLoadsToDatabase and is not in Keepers.
        /// </summary>
        public const string WebAreaCostsParm = "Web Area Costs";
        public const string WebShowCostsParm = "Web Costs";
        public const string WebShowChargesParm = "Web Charges";
        public const string WebRatesDenomParm = "Web Rates Denominator";
        public const string WebCensusYearParm = "Web Census Year";
        public const string WebCost2ChargeRatioParm = "Web Cost To Charge Ratio";
        public const string WebNumeratorSuppressionParm = "Web Numerator Suppression";
        public const string WebDenominatorSuppressionParm = "Web Denominator Suppression";
        public const string WebMarginSuppressionParm = "Web Margin Suppression";
        public const string WebTargetFolderParm = "Web Target Folder";
        public const string WebEntityNameParm = "Web Entity Name";
        public const string WebAreaNameParm = "Web Area Name";
        /// <summary>
        /// Web Timeframe is saved with the page options but is not in the Keepers list, so the CSV
        /// export leaves it out.
        /// </summary>
        public const string WebTimeframeParm = "Web Timeframe";
        public const string WebBrowserTitleParm = "Web Browser Title";
        public const string WebMapFontParm = "Web Map Font Size";
        public const string WebMapHeightParm = "Web Map Height";
        public const string WebMapWidthParm = "Web Map Width";
        public const string WebFixedWidthParm = "Web Panel Width";
        public const string WebLogoNameParm = "Web Logo Name";
        public const string WebLogoWidthParm = "Web Logo Width";
        public const string WebLogoHeightParm = "Web Logo Height";
        public const string WebRefPopDescParm = "Web Ref Pop Desc";

        /// <summary>
        /// These four path flags and the six page-creation flags below are saved by
        /// SaveWebPageOptions and read back, but none of them is in Keepers.
        /// </summary>
        public const string WebPathQIParm = "Web Path QI";
        public const string WebPathQMAPSParm = "Web Path Area QI Maps";
        public const string WebPathUTILParm = "Web Path UTIL";
        public const string WebPathRATESParm = "Web Path RATES";

        public const string ckHomeCheckedParm = "Create Home Pages";
        public const string ckUtilPagesCheckedParm = "Create Util Pages";
        public const string ckRatesPagesCheckedParm = "Create Rates Pages";
        public const string ckQualPagesCheckedParm = "Create Qual Pages";
        public const string ckPHCmapsCheckedParm = "Create Maps Pages";
        public const string ckUtilMediansCheckedParm = "Compute Medians";

        /// <summary>
        /// The font family and the colour names below are written by SaveWebColorOptions, and all
        /// of them appear in Keepers.
        /// </summary>
        public const string WebFontFamilyParm = "Web Font Family";

        /// <summary>
        /// Colour values are stored and read as plain strings; nothing in this class checks their
        /// format.
        /// </summary>
        public const string WebTextColorParm = "Web Foreground";
        public const string WebBackgroundParm = "Web Background";
        public const string WebHeaderTextColorParm = "Web Header Foreground";
        public const string WebHeaderBackgroundParm = "Web Header Background";
        public const string WebFooterTextColorParm = "Web Footer Foreground";
        public const string WebFooterBackgroundParm = "Web Footer Background";
        public const string WebTitleColorParm = "Web Title Foreground";
        public const string WebTitleBackgroundParm = "Web Title Background";
        public const string WebBoxColorParm = "Web Box Foreground";
        public const string WebBoxBackgroundParm = "Web Box Background";
        public const string WebBtnTextParm = "Web Button Foreground";
        public const string WebBtnBackgroundParm = "Web Button Background";
        public const string WebBtnBackgroundHoverParm = "Web Button Background Hover";
        /// <summary>
        /// Menu colour names, saved with the other colours in SaveWebColorOptions.
        /// </summary>
        public const string WebHMBorderParm = "Web Menu Border";
        public const string WebHMTextParm = "Web Menu Foreground";
        public const string WebHMBackgroundParm = "Web Menu Background";
        public const string WebHMBackgroundHoverParm = "Web Menu Background Hover";
        public const string WebHMBackgroundActiveParm = "Web Menu Background Active";
        public const string WebHMSubBackgroundParm = "Web Sub-Menu Background";

        // Region and hospital parms
        public const string RegionGroupingParm = "Region Group";
        /// <summary>
        /// The region names and both file paths are in Keepers; Hospital Count and Hospitals Masked
        /// are not. ClearLoadsToDatabase resets the five region and hospital values but leaves the
        /// two paths alone.
        /// </summary>
        public const string RegionStateParm = "Region State";
        public const string RegionStateFipsParm = "Region State FIPS";
        public const string HospitalCountParm = "Hospital Count";
        public const string HospitalsMaskedParm = "Hospitals Masked";
        public const string LoadHospitalFilePathParm = "Hospitals File Path";
        public const string LoadRegionsFilePathParm = "Regions File Path";

        // export options (WSaveData, -EXPORT)
        private const string ExportDischargeDataParm = "Export Discharge Data";
        /// <summary>
        /// Export flags are written only by SaveExportOptionsToDatabase and read back by the
        /// switch; none of them is in Keepers.
        /// </summary>
        private const string ExportProcsAndDiagsParm = "Export Procedures and Diagnoses";
        private const string ExportPOAParm = "Export POA";
        private const string ExportIndicatorFlagsParm = "Export Indicator Flags";
        private const string ExportExpectedRatesParm = "Export Expected Rates";
        private const string ExportComorbiditiesParm = "Export Comorbidities";
        private const string ExportPatientIdParm = "Export Patient ID";
        private const string ExportTempFlagsParm = "Export Temp Variables";

        // indicator run, area mapping and website wizard parms
        private const string DefaultAPRDRGParm = "Default APR-DRG Grouper";
        /// <summary>
        /// Area mapping state and year are written by SaveAreaMappingOptionsToDatabase and by
        /// SaveWebGeneralOptionsToDatabase. The quarter is written only by the latter, and the
        /// output folder and population file only by the former.
        /// </summary>
        private const string AreaMappingStateParm = "Area Mapping State";
        private const string AreaMappingYearParm = "Area Mapping Year";
        private const string AreaMappingQtrParm = "Area Mapping Quarter";
        private const string AreaMappingOutputParm = "Area Mapping Output Folder";
        private const string AreaMappingPopLocParm = "Area Mapping Population File";
        /// <summary>
        /// Written by SaveWebGeneralOptionsToDatabase and read into MakeContentPages.
        /// </summary>
        private const string MakeContentPagesParm = "Web Make Content Pages";

        /// <summary>
        /// Exports the rows whose names are in Keepers to FileName, one line per row in the form
        /// name,int,bool,"string". Any NULL column is written as the bare word NULL.
        /// LoadKeepersFromCSV reads this layout back. An existing file is overwritten, and rows
        /// whose names are not in Keepers are read and skipped.
        /// </summary>
        public static void SaveKeepersToCSV(string FileName)
        {
            // Declared null outside the try so the finally block can tell whether each object was
            // created before closing it.
            SqlConnection W_SerialConnection = null;
            SqlCommand W_SerialCommand;
            SqlDataReader myReader;
            StreamWriter SR = null;

            try
            {
                W_SerialConnection = new SqlConnection(global.dsn);

                W_SerialConnection.Open();
                // All rows are fetched and the Keepers filter runs in C#. The name match is
                // therefore the case-sensitive comparison of List.Contains, not the database
                // collation.
                W_SerialCommand = new SqlCommand(@"SELECT [name], [int_val], [bool_val], [string_val] FROM Options ", W_SerialConnection);

                myReader = W_SerialCommand.ExecuteReader();

                SR = new StreamWriter(FileName);

                while (myReader.Read())
                {
                    string Name = myReader.GetString(0);
                    // An int column holding 25000 becomes the text 25000. A NULL becomes NULL
                    // without quotes, so the loader can tell it apart from a value.
                    string intV = myReader.IsDBNull(1) ? "NULL" : myReader.GetInt32(1).ToString();
                    // The Y/N column is copied as stored, without quotes and without the
                    // upper-casing that GetOptionsFromDatabase applies.
                    string boolV = myReader.IsDBNull(2) ? "NULL" : myReader.GetString(2);
                    // Strings are quoted with inner quotes doubled. For example, the value a "b" c
                    // is written as "a ""b"" c", which keeps commas inside a value from splitting
                    // the field when it is read back.
                    string strV = myReader.IsDBNull(3) ? "NULL" : "\"" + myReader.GetString(3).Replace("\"", "\"\"") + "\"";

                    if (Keepers.Contains(Name))
                    {
                        // For example, a row with name Web Map Font Size, int 8 and the other
                        // columns NULL produces the line Web Map Font Size,8,NULL,NULL.
                        SR.WriteLine(Name + "," + intV + "," + boolV + "," + strV);
                    }
                }
                // Closing here flushes the file before the connection closes; the finally block
                // closes both again.
                SR.Close();

                W_SerialConnection.Close();
            }
            catch (SqlException Ex)
            {
                // Only SqlException is caught and logged. File errors, such as an unwritable path,
                // reach the caller after the finally block runs.
                global.Logger.ShowError(Ex);
            }
            finally
            {
                if (SR != null)
                    SR.Close();
                if (W_SerialConnection != null)
                    W_SerialConnection.Close();
            }

        }
        /// <summary>
        /// Imports a file in the layout SaveKeepersToCSV writes. Each line is parsed by hand into
        /// four fields and upserted as one Options row, and then all fields are reloaded from the
        /// database. Unlike the export, any name is accepted, not only Keepers. Returns an empty
        /// string on success and the SqlException message on a database failure. Other exceptions,
        /// such as a missing file, pass to the caller.
        /// </summary>
        public static string LoadKeepersFromCSV(string FileName)
        {
      
            StreamReader SR = null;
            SqlConnection W_SerialConnection = null;
            // Set on a structural error in a line. It ends the whole import, and rows already
            // written from earlier lines stay in the table.
            System.Boolean FoundError = false;
            System.Boolean InString = false;
            // Fixed to a comma whatever the TextSeparator option holds, matching what
            // SaveKeepersToCSV writes.
            char Separator = ',';
            // Counts lines skipped for missing fields or a bad integer. Such lines are skipped
            // without stopping the import, and the count is not reported.
            int NumBadLines = 0;

            try
            {
                W_SerialConnection = new SqlConnection(global.dsn);
                W_SerialConnection.Open();
                // Each row is first tried as an UPDATE by name and is inserted only when no row
                // was updated.
                const string insSQL = @"INSERT INTO Options ([name], [int_val], [bool_val], [string_val])  VALUES (@Nval, @Ival, @Bval, @Sval)";
                const string updSQL = @"UPDATE Options  SET [int_val] = @Ival, [bool_val] = @Bval, [string_val] = @Sval WHERE [name] = @Nval;";
                // One command serves both statements. Its CommandText is swapped per line while
                // the four parameters stay attached, so both statements see the same values.
                SqlCommand cmd = new SqlCommand("", W_SerialConnection);

                // Read from global.options, so whatever value that object holds at call time
                // applies; it is 60 seconds by default until the options are read.
                cmd.CommandTimeout = global.options.QueryShortTimeout;

                // Name and string values are declared as varchar(100), and the flag as char(1).
                SqlParameter ParmNval = new SqlParameter("@Nval", SqlDbType.VarChar, 100);
                SqlParameter ParmIval = new SqlParameter("@Ival", SqlDbType.Int);
                SqlParameter ParmBval = new SqlParameter("@Bval", SqlDbType.Char, 1);
                SqlParameter ParmSval = new SqlParameter("@Sval", SqlDbType.VarChar, 100);

                cmd.Parameters.Add(ParmNval);
                cmd.Parameters.Add(ParmIval);
                cmd.Parameters.Add(ParmBval);
                cmd.Parameters.Add(ParmSval);

                global.Logger.Log("Loading MONAHRQ Configuration File.");

                SR = new StreamReader(FileName);

                int LineNum = 0;
                string LineData;
                // The loop stops at end of file or after the first structural error.
                while ((LineData = SR.ReadLine()) != null && !FoundError)
                {
                    LineNum++;
                    // The quote state is reset for each line, so an unclosed quote never runs into
                    // the next line.
                    InString = false;

                    int i = 0;
                    string Str = "";
                    string Name = null;
                    string intV = null;
                    string boolV = null;
                    string strV = null;
                    char C;

                    // A trailing comma makes the last field end on a separator like the others.
                    // For A,1,Y,"x" the loop sees four separators and fills all four fields.
                    LineData += ",";

                    for (int j = 0; j < LineData.Length; j++)
                    {
                        C = LineData[j];

                        // A comma outside quotes closes the current field; i is the index of the
                        // field being closed.
                        if (!InString && C == Separator)
                        {
                            if (i == 0)
                            {
                                // The name, int and flag fields lose surrounding whitespace of any
                                // kind.
                                Name = Str.Trim();
                            }
                            else if (i == 1)
                            {
                                intV = Str.Trim();
                            }
                            else if (i == 2)
                            {
                                boolV = Str.Trim();
                            }
                            else if (i == 3)
                            {
                                // The string field is trimmed of spaces only, after its quotes
                                // have been dropped. A quoted " x " is therefore stored as x,
                                // while tabs at the ends would survive.
                                strV = Str.Trim(' ');
                            }
                            else
                            {
                                // A fifth field counts as a structural error: it is reported with
                                // the line number and the import stops, so later lines are not
                                // read.
                                global.Logger.ShowError("Extra text after expected fields on line " + LineNum.ToString());
                                FoundError = true;
                                break;
                            }
                            Str = "";
                            i++;
                        }
                        else if (C == '\"')
                        {
                            // Inside a quoted field, a doubled quote stands for one literal quote
                            // and both characters are consumed. For example, "a ""b""" yields a
                            // "b".
                            if (InString && j + 1 < LineData.Length && LineData[j + 1] == '\"')
                            {
                                Str += C;
                                j++;
                            }
                            else
                            {
                                // Any other quote opens or closes quoting and is not kept. This
                                // applies in every field, not only the string one.
                                InString = !InString;
                            }
                        }
                        else
                        {
                            Str += C;
                        }
                    }


                    // Leaves the file loop at once after a fifth-field error.
                    if (FoundError)
                    {
                        break;

                    }
                    else if (Name == null || intV == null || boolV == null || strV == null)
                    {
                        // A line with fewer than four fields, such as A,1,Y, leaves strV null, so
                        // it is counted as bad and skipped without a message.
                        NumBadLines++;
                    }
                    else
                    {
                        // The bare word NULL, after trimming, marks a database NULL for the int
                        // column.
                        if (intV.Equals("NULL"))
                        {
                            ParmIval.Value = System.DBNull.Value;
                        }
                        else
                        {
                            // On a parse failure the error is shown with the line number and the
                            // line is counted as bad. The continue then moves to the next line
                            // before any statement runs for this one.
                            int val = -1;

                            try
                            {
                                val = int.Parse(intV);
                            }
                            catch
                            {
                                global.Logger.ShowError("Invalid Integer Value " + intV + " on line " + LineNum.ToString());
                                NumBadLines++;
                                continue;
                            }
                            ParmIval.Value = val;
                        }


                        ParmNval.Value = Name;
                        // Both nullable parameters are reset to DBNull on every line, so a value
                        // from the previous line cannot carry over. The flag text is passed as
                        // given, without checking that it is Y or N.
                        ParmBval.Value = System.DBNull.Value;
                        if (!boolV.Equals("NULL"))
                        {
                            ParmBval.Value = boolV;
                        }

                        // Quotes were already removed, so a quoted string whose text is NULL is
                        // also stored as a database NULL.
                        ParmSval.Value = System.DBNull.Value;
                        if (!strV.Equals("NULL"))
                        {
                            ParmSval.Value = strV;
                        }


                        cmd.CommandText = updSQL;

                        // ExecuteNonQuery returns the number of rows the UPDATE matched. Zero
                        // means no row has this name, so the same parameters are reused for an
                        // INSERT.
                        int ret = cmd.ExecuteNonQuery();

                        if (ret == 0)
                        {
                            cmd.CommandText = insSQL;
                            ret = cmd.ExecuteNonQuery();
                        }
                    }

                }

                // Reloads every field and rebuilds the record of known names from the table. Later
                // Save calls then see the rows the import inserted and update them instead of
                // inserting again.
                global.options.GetOptionsFromDatabase();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
                // The caller gets the database message; an empty string is reserved for success.
                return Ex.Message;
            }
            finally
            {
                // The connection is closed only when still open, since a failed Open leaves it
                // closed.
                if (W_SerialConnection != null)
                {
                    if (W_SerialConnection.State == ConnectionState.Open)
                    {
                        W_SerialConnection.Close();
                    }
                }

                if (SR != null)
                    SR.Close();
               
            }

            // Success is reported even when some lines were skipped as bad.
            return "";

        }

        /// <summary>
        /// Names exported by SaveKeepersToCSV: region settings, hospital and region file paths,
        /// timeouts, the readability and hospital limits, the separator, log limits, and web report
        /// layout and colour settings. Loaded counts, file selections, export flags and
        /// page-creation flags are not listed, so the export does not carry them.
        /// </summary>
        private static List<string> Keepers = new List<string>
        {
                RegionGroupingParm,
                RegionStateParm,
                RegionStateFipsParm,
                LoadHospitalFilePathParm,
                LoadRegionsFilePathParm,
                QueryLongTimeoutParm,
                QueryShortTimeoutParm,
                MaxRowsInReadabilityCheckParm,
                MaxHospitalsParm,
                TextSeparatorParm,
                MaxTotalErrorsToLogParm,
                MaxIndividualErrorsToLogParm,
                VerboseLogParm,
                MaxLogFileSizeBytesParm,
                NumRowsBetweenLogMessagesParm,
                WebZipRadiiParm,
                WebShowCostsParm,
                WebShowChargesParm,
                WebRatesDenomParm,
                WebNumeratorSuppressionParm,
                WebDenominatorSuppressionParm,
                WebMarginSuppressionParm,
                WebCost2ChargeRatioParm,
                WebCensusYearParm,
                WebTargetFolderParm,
                WebEntityNameParm,
                WebAreaNameParm,
                WebRefPopDescParm,
                WebBrowserTitleParm,
                WebMapFontParm,
                WebMapHeightParm,
                WebMapWidthParm,
                WebFixedWidthParm,
                WebLogoNameParm,
                WebLogoWidthParm,
                WebLogoHeightParm,
                WebFontFamilyParm,
                WebTextColorParm,
                WebBackgroundParm,
                WebHeaderTextColorParm,
                WebHeaderBackgroundParm,
                WebFooterTextColorParm,
                WebFooterBackgroundParm,
                WebTitleColorParm,
                WebTitleBackgroundParm,
                WebBoxColorParm,
                WebBoxBackgroundParm,
                WebBtnTextParm,
                WebBtnBackgroundParm,
                WebBtnBackgroundHoverParm,
                WebHMBorderParm,
                WebHMTextParm,
                WebHMBackgroundParm,
                WebHMBackgroundHoverParm,
                WebHMBackgroundActiveParm,
                WebHMSubBackgroundParm
        };
      

        // these are accessible from options from database and will be RW as import/export to file
        public bool optionsHaveBeenRead = false;
        /// <summary>
        /// Keys are the option names known to have a row, plus the sentinel key Read Settings,
        /// which GetOptionsFromDatabase adds first. The InsertOrUpdate helpers check the sentinel
        /// and use the other keys to choose UPDATE over INSERT. Only the keys are consulted; the
        /// values are names, or values stored by the filename methods.
        /// </summary>
        private Hashtable CurrentDatabaseSettings;

        /// <summary>
        /// Default used until a Dual DB row is read.
        /// </summary>
        public bool DualDB = false;

        /// <summary>
        /// Data version information
        /// </summary>
        public string CMSVersion = "";
        /// <summary>
        /// After a read, a NULL string column leaves these fields null rather than empty, and a
        /// NULL int column sets MaxRefYear to -1.
        /// </summary>
        public string QIVersion = "";
        public string NISYEAR = "2008";
        public int MaxRefYear = 2010;

        //EOM Messages used on reports. Will read these to determine what to display where.
        public string RU_NIS_Messagge = "**";
        /// <summary>
        /// Report messages default to ** and are replaced by the string column, or set to null when
        /// that column is NULL.
        /// </summary>
        public string RU_Rates_Unadjusted_Messagge = "**";
        public string RU_Utils_Unadjusted_Messagge = "**";

        /// <summary>
        /// Log limits. When a row exists but its int column is NULL, the read sets the field to -1,
        /// not back to these defaults.
        /// </summary>
        public int MaxLogFileSizeBytes = 200000;
        public int MaxIndividualErrorsToLog = 10;
        public int MaxTotalErrorsToLog = 150;
        public int NumRowsBetweenLogMessages = 25000;

        public bool VerboseLog = false;
        /// <summary>
        /// Region and hospital state. SaveRegionOptions writes the grouping, state and FIPS code,
        /// SaveLoadedFilenameToDatbase also writes the FIPS code, and ClearLoadsToDatabase resets
        /// and writes all five.
        /// </summary>
        public int RegionGrouping = 0;
        public string RegionState = "";
        public string RegionStateFips = "";
        public int HospitalCount = 0;
        public bool HospitalsMasked = false;

        /// <summary>
        /// Written by SaveHospitalsPath and SaveRegionsPath, each over its own connection.
        /// </summary>
        public string LoadHospitalFilePath = "";
        public string LoadRegionsFilePath = "";

        /// <summary>
        /// No option name maps to this field, so the database methods in this class never set or
        /// save it.
        /// </summary>
        public string CMSDataStatesList = "";

        // wizard and file load settings
        public bool SkipSplash;
        /// <summary>
        /// The flags and counts below that have no initializer start as false, 0 or null until a
        /// matching row is read.
        /// </summary>
        public bool SkipWizardDataLoadWelcome;
        public int MaxRowsInReadabilityCheck;
        public string LoadedInputFilename;
        /// <summary>
        /// Private. It is set from global.CurrentMapping when the loaded filename is saved, and
        /// cleared along with it.
        /// </summary>
        private string LoadedInputFileTable;
        public int LoadedRows;
        public int LoadedCMS;
        public int LoadedQIProvider;
        public int LoadedQIComposite;
        public int LoadedQIArea;
        /// <summary>
        /// MaxRowsRead and RowSkip have no option name, so they are never read from or written to
        /// the table.
        /// </summary>
        public int MaxRowsRead;
        public string SelectedInputFilename;
        public string SelectedInputTable;
        /// <summary>
        /// The header and quote flags default to true when no row exists.
        /// </summary>
        public bool SelectedInputHeaders = true;
        public bool SelectedInputQuotes = true;
        public int RowSkip = 1;
        public int InputFileScanKB;
        public int InputFileCheckKB;
        public string MappingFilename;

        // global program settings
        public char TextSeparator = ',';
        /// <summary>
        /// QueryShortTimeout is assigned to SqlCommand.CommandTimeout in LoadKeepersFromCSV, which
        /// counts in seconds, so its default is one minute.
        /// </summary>
        public int QueryShortTimeout = 60;
        public int QueryLongTimeout = 600;

        /// <summary>
        /// Web report setup info
        /// </summary>
        public int WebCensusYear = 2000;
        /// <summary>
        /// Kept as a string and saved by SaveWebGeneralOptionsToDatabase.
        /// </summary>
        public string WebCost2ChargeRatio = "Y";
        /// <summary>
        /// Suppression thresholds default to -1 until a value is read. webMakeSuppressionTestData
        /// below has no option name.
        /// </summary>
        public int WebNumeratorSuppression = -1;
        public int WebDenominatorSuppression = -1;
        public bool WebMarginSuppression = true;
        public bool webMakeSuppressionTestData = false;
        /// <summary>
        /// Written by both SaveWebPageOptions and SaveWebGeneralOptionsToDatabase.
        /// </summary>
        public int WebRatesDenom = 1000;
        public bool WebShowCosts = true;
        public bool WebShowCharges = true;
        public bool WebAreaCosts = false;
        public string WebZipRadii = "";

        /// <summary>
        /// Has no option name, so the database methods in this class never set or save it.
        /// </summary>
        public int WebStyleType = 0;    // default to home grown static pages
        public string WebTargetFolder = "";
        public string WebEntityName = "";
        public string WebAreaName = "";
        public string WebTimeframe = "";
        public string WebBrowserTitle = "";
        public int WebMapFont = 8;
        /// <summary>
        /// Map and panel sizes, all stored in the int column and all listed in Keepers.
        /// </summary>
        public int WebMapHeight = 696;
        public int WebMapWidth = 928;
        public int WebFixedWidth = 660;
        public string WebLogoName = "";
        public int WebLogoWidth = 0;
        public int WebLogoHeight = 0;
        public string WebRefPopDesc = "";
        /// <summary>
        /// Path flags saved by SaveWebPageOptions; they stay false until a row sets them.
        /// </summary>
        public bool WebPathQI = false;
        public bool WebPathQMAPS = false;
        public bool WebPathUTIL = false;
        public bool WebPathRATES = false;

        /// <summary>
        /// Page-creation choices, saved by SaveWebPageOptions and restored by the read.
        /// </summary>
        public bool ckHomeChecked = false;
        public bool ckUtilPagesChecked = false;
        public bool ckRatesPagesChecked = false;
        public bool ckQualPagesChecked = false;
        public bool ckPHCmapsChecked = false;
        public bool ckUtilMediansChecked = false;

        // these are CSS options that are actually password-protected on teh options screen (e.g., earlier criteria)
        public string WebFontFamily = "Arial, Helvetica, sans-serif";
        /// <summary>
        /// These defaults apply only until a row exists. A read replaces them with the stored text,
        /// or with null if the string column is NULL.
        /// </summary>
        public string WebTextColor = "#000000";    // changed from blue 20120424 replicating bootstrap.css (tivo default was 336699
        public string WebBackground = "#FFFFFF";
        public string WebHeaderTextColor = "#000000";  // change from yellow 20120424 changing to bootstrap (tivo default black)
        public string WebHeaderBackground = "#698E00";
        public string WebFooterTextColor = "#000000";
        public string WebFooterBackground = "#FFFFFF";  // change from gradient to solid
        public string WebTitleColor = "#FFFFFF";  // change from yellow 20120424 changing to bootstrap (tivo default white)
        public string WebTitleBackground = "#947852";  // change from black 20120424 changing to bootstrap (tivo default 5a6377)
        public string WebBoxColor = "#000000";   // change from blue 20120424 changing (tivo default black)
        public string WebBoxBackground = "#F3E8CF"; // change from gradient to displace color to FeF7EF
        public string WebBtnText = "#6D5747";
        public string WebBtnBackground = "#F6F6F6"; 
        public string WebBtnBackgroundHover = "#FDF5CE";

        // add new font parms 5/8/2012
        public string WebHMBorder = "#C2BDAE";
        /// <summary>
        /// Menu colours follow the same read and save path as the other colours.
        /// </summary>
        public string WebHMText = "#000000";
        public string WebHMBackground = "#F3E8CF"; //Blank #FAF9ED
        public string WebHMBackgroundActive = "#947852";
        public string WebHMBackgroundHover = "#CDAA7D";
        public string WebHMSubBackground = "#F6F6F6";
        /// <summary>
        /// Filled from the Maximum number of Hospitals for selection row and saved by
        /// SaveProgramOptions.
        /// </summary>
        public int MaxHosptitalsCheck = 600;

        /// <summary>
        /// Export flags, saved together by SaveExportOptionsToDatabase.
        /// </summary>
        public bool ExportDischargeData = true;
        public bool ExportProcsAndDiags = true;
        public bool ExportPOA = false;
        public bool ExportIndicatorFlags = false;
        public bool ExportExpectedRates = false;
        public bool ExportComorbidities = false;
        public bool ExportPatientId = false;
        public bool ExportTempFlags = false;
        /// <summary>
        /// RowPerReportPage and BatchFilename have no option name in this class.
        /// </summary>
        public int RowPerReportPage = 100;
        public string BatchFilename = null;

        // report wizard, indicator run and risk adjustment settings
        public bool SkipWizardReportWelcome;
        /// <summary>
        /// Saved by SaveFileOptionsToDatabase. Of the fields from SkipWizardReportWelcome to
        /// UsePovcatRiskAdjustment, it is the only one with an option name, so the rest are never
        /// loaded from or saved to the table.
        /// </summary>
        public bool DefaultAPRDRG;
        public int QueryFlagTimeout = 600;
        public bool ViewPredictionConsole = false;
        public bool QUALANIXDataReady;
        public string ReportTitle = "";
        public bool CalculateObservedRates = true;
        public bool CalculateExpectedRates = true;
        public bool CalculateRiskAdjustedRates = true;
        public bool CalculateSmoothedRates = true;
        public bool CalculatePopRate;
        public bool CalculateOERatio;
        public bool CalculateConfidenceInterval = true;
        public int ConfidenceIntervalPercent = 95;
        public bool CalculateTotals = true;
        public bool ShowIndicatorsAsColumns = false;
        public bool ShowIndicatorNames;
        public int RatesPer = 1;
        public bool ApplyCellSuppression = false;
        public int CellSuppressionSize;
        public bool UsePOARateCalc;
        public bool UsePovcatRiskAdjustment;

        // area mapping and website wizard settings
        public string AreaMappingState = "";
        /// <summary>
        /// AreaMappingQtr is written only by SaveWebGeneralOptionsToDatabase, and AreaMappingOutput
        /// and AreaMappingPopLoc only by SaveAreaMappingOptionsToDatabase.
        /// </summary>
        public string AreaMappingYear = "";
        public string AreaMappingQtr = "";
        public string AreaMappingOutput = "";
        public string AreaMappingPopLoc = "";
        public bool MakeContentPages = true;
        /// <summary>
        /// Has no option name, so it is never loaded or saved here.
        /// </summary>
        public bool BuildLinksPage;

        /// <summary>
        /// Starts with an empty name table that lacks the Read Settings key. Any save before
        /// GetOptionsFromDatabase therefore logs an error and, finding no names, inserts rows
        /// rather than updating them.
        /// </summary>
        public Options()
        {
            CurrentDatabaseSettings = new Hashtable();
        }
       
        /// <summary>
        /// Reads the whole Options table, sets each field whose option name appears, and rebuilds
        /// the table of known names. Fields whose names have no row keep their current values. Any
        /// exception is logged with a generic message and leaves already-set fields in place.
        /// optionsHaveBeenRead becomes true only when every row was processed.
        /// </summary>
        public void GetOptionsFromDatabase()
        {
            SqlConnection conn = new SqlConnection(global.dsn);

            try
            {
                conn.Open();
                // The flag column is upper-cased in the query, so a stored y counts as true just
                // like Y.
                string Q = "SELECT name, int_val, upper(bool_val), string_val FROM Options";
                SqlCommand cmd = new SqlCommand(Q, conn);
                SqlDataReader dr = cmd.ExecuteReader();
                // A fresh table replaces the old one and gets the Read Settings key before any
                // row, marking that a read was attempted.
                CurrentDatabaseSettings = new Hashtable();
                CurrentDatabaseSettings.Add("Read Settings", "Y");
                while (dr.Read())
                {
                    string name = dr.GetString(0);

                    // Any flag other than Y, including NULL, reads as false. A NULL int reads as
                    // -1 and a NULL string as null, and each case below takes the one value its
                    // field needs.
                    bool boolVal = !dr.IsDBNull(2) && dr.GetString(2) == "Y";
                    int intVal = dr.IsDBNull(1) ? -1 : dr.GetInt32(1);
                    string strVal = dr.IsDBNull(3) ? null : dr.GetString(3);
                    // Only TextSeparator uses this value. A stored | gives '|', a stored ab gives
                    // 'a', and NULL or empty keeps ','.
                    Char Cval = ',';

                    if (strVal != null && strVal.Length > 0)
                    {
                        Cval = strVal[0];
                    }

                    // Hashtable.Add throws on a repeated key. Two rows with the same name, or a
                    // row named Read Settings, therefore end the read in the catch below with
                    // optionsHaveBeenRead still false.
                    CurrentDatabaseSettings.Add(dr.GetString(0), dr.GetString(0));

                    // Names with no case here are still recorded as known, but they set no field.
                    switch (name)
                    {
                        case RU_NISParm : RU_NIS_Messagge = strVal; 
                            break;
                        case RU_RMsgParm : RU_Rates_Unadjusted_Messagge = strVal; 
                            break;
                        case RU_UMsgParm : RU_Utils_Unadjusted_Messagge = strVal; 
                            break;
                        case DualDBParm : DualDB = boolVal; 
                            break;
                        case CMSVersionParm : CMSVersion = strVal; 
                            break;
                        case QIVersionParm : QIVersion = strVal; 
                            break;
                        case NISYEARParm : NISYEAR = strVal; 
                            break;
                        case MaxRefYearParm : MaxRefYear = intVal; 
                            break;
                        case SkipSpashParm : SkipSplash = boolVal;
                            break;
                        case SkipWizardDataLoadWelcomeParm : SkipWizardDataLoadWelcome = boolVal;
                            break;
                        // File load parms 
                        case LoadedInputFileParm : LoadedInputFilename = strVal; 
                            break;
                        case LoadedInputFileTableParm : LoadedInputFileTable = strVal;
                            break;
                        case LoadedRowsParm : LoadedRows = intVal; 
                            break;

                        ///
                        /// 20120608
                        /// FIX Per May 7 Tec Memo - omitting the NON-QI option key load parms for PSIs, etc
                        /// and leaving only those parms for setting the CMS, QI options
                        /// 
                        case LoadedCMSParm : LoadedCMS = intVal; 
                            break;
                        case LoadedQIProviderParm : LoadedQIProvider = intVal; 
                            break;
                        case LoadedQICompositeParm : LoadedQIComposite = intVal; 
                            break;
                        case LoadedQIAreaParm : LoadedQIArea = intVal; 
                            break;

                        case DefaultMappingFileParm : MappingFilename = strVal;
                            break;
                        // These two flags go to static members of global, not to fields of this
                        // object.
                        case MappingFileSelectedParm : global.DataMappingIsPredefined = boolVal; 
                            break;
                        case UseMappingAndSkipToLoadParm : global.UseOptionsFileAndSkipScreens = boolVal; 
                            break;

                        case SelectedInputFileParm : SelectedInputFilename = strVal; 
                            break;
                        case SelectedInputTableParm : SelectedInputTable = strVal;
                            break;
                        case SelectedInputHeadersParm : SelectedInputHeaders = boolVal;
                            break;
                        case SelectedInputQuotesParm : SelectedInputQuotes = boolVal;
                            break;

                        case MaxRowsInReadabilityCheckParm : MaxRowsInReadabilityCheck = intVal; 
                            break;

                        // scan/check parameters
                        case InputFileScanKBParm : InputFileScanKB = intVal; 
                            break;
                        case InputFileCheckKBParm : InputFileCheckKB = intVal; 
                            break;

                        case MaxHospitalsParm : MaxHosptitalsCheck = intVal;
                            break;

                        // global options
                        case TextSeparatorParm : TextSeparator = Cval; 
                            break;
                        case QueryLongTimeoutParm : QueryLongTimeout = intVal; 
                            break;
                        case QueryShortTimeoutParm : QueryShortTimeout = intVal; 
                            break;
                        case MaxLogFileSizeBytesParm : MaxLogFileSizeBytes = intVal; 
                            break;
                        case VerboseLogParm : VerboseLog = boolVal; 
                            break;
                        case MaxIndividualErrorsToLogParm : MaxIndividualErrorsToLog = intVal; 
                            break;
                        case MaxTotalErrorsToLogParm : MaxTotalErrorsToLog = intVal; 
                            break;
                        case NumRowsBetweenLogMessagesParm : NumRowsBetweenLogMessages = intVal; 
                            break;

                        // web report parameters (loaded as desired)
                        // web report exceptions
                        case WebZipRadiiParm : 
                            WebZipRadii = strVal; 
                            break;
                        case WebAreaCostsParm : 
                            WebAreaCosts = boolVal; 
                            break;
                        case WebShowCostsParm : 
                            WebShowCosts = boolVal; 
                            break;
                        case WebShowChargesParm : 
                            WebShowCharges = boolVal; 
                            break;
                        case WebRatesDenomParm : 
                            WebRatesDenom = intVal; 
                            break;
                        case WebNumeratorSuppressionParm : 
                            WebNumeratorSuppression = intVal; 
                            break;
                        case WebDenominatorSuppressionParm : 
                            WebDenominatorSuppression = intVal; 
                            break;
                        case WebMarginSuppressionParm : 
                            WebMarginSuppression = boolVal; 
                            break;
                        case WebCost2ChargeRatioParm : 
                            WebCost2ChargeRatio = strVal; 
                            break;
                        case WebCensusYearParm : 
                            WebCensusYear = intVal; 
                            break;

                        // web report formatting
                        case WebTargetFolderParm : 
                            WebTargetFolder = strVal; 
                            break;
                        case WebEntityNameParm : 
                            WebEntityName = strVal; 
                            break;
                        case WebAreaNameParm : 
                            WebAreaName = strVal; 
                            break;
                        case WebTimeframeParm : 
                            WebTimeframe = strVal; 
                            break;
                        case WebRefPopDescParm : 
                            WebRefPopDesc = strVal; 
                            break;
                        case WebBrowserTitleParm : 
                            WebBrowserTitle = strVal; 
                            break;

                        case ckHomeCheckedParm : 
                            ckHomeChecked = boolVal;
                            break;
                        case ckUtilPagesCheckedParm : 
                            ckUtilPagesChecked = boolVal;
                            break;
                        case ckRatesPagesCheckedParm : 
                            ckRatesPagesChecked = boolVal;
                            break;
                        case ckQualPagesCheckedParm : 
                            ckQualPagesChecked = boolVal;
                            break;
                        case ckPHCmapsCheckedParm : 
                            ckPHCmapsChecked = boolVal;
                            break;
                        case ckUtilMediansCheckedParm : 
                            ckUtilMediansChecked = boolVal;
                            break;

                        case WebMapFontParm : 
                            WebMapFont = intVal; 
                            break;
                        case WebMapHeightParm : 
                            WebMapHeight = intVal; 
                            break;
                        case WebMapWidthParm : 
                            WebMapWidth = intVal; 
                            break;
                        case WebFixedWidthParm : 
                            WebFixedWidth = intVal; 
                            break;
                        case WebLogoNameParm : 
                            WebLogoName = strVal; 
                            break;
                        case WebLogoWidthParm : 
                            WebLogoWidth = intVal; 
                            break;
                        case WebLogoHeightParm : 
                            WebLogoHeight = intVal; 
                            break;

                        // web report page font parameters
                        case WebFontFamilyParm : 
                            WebFontFamily = strVal; 
                            break;
                        case WebTextColorParm : 
                            WebTextColor = strVal; 
                            break;
                        case WebBackgroundParm : 
                            WebBackground = strVal; 
                            break;
                        case WebHeaderTextColorParm : 
                            WebHeaderTextColor = strVal; 
                            break;
                        case WebHeaderBackgroundParm : 
                            WebHeaderBackground = strVal; 
                            break;
                        case WebFooterTextColorParm : 
                            WebFooterTextColor = strVal; 
                            break;
                        case WebFooterBackgroundParm : 
                            WebFooterBackground = strVal; 
                            break;
                        case WebTitleColorParm : 
                            WebTitleColor = strVal; 
                            break;
                        case WebTitleBackgroundParm : 
                            WebTitleBackground = strVal; 
                            break;
                        case WebBoxColorParm : 
                            WebBoxColor = strVal; 
                            break;
                        case WebBoxBackgroundParm : 
                            WebBoxBackground = strVal; 
                            break;
                        case WebBtnTextParm : 
                            WebBtnText = strVal; 
                            break;
                        case WebBtnBackgroundParm : 
                            WebBtnBackground = strVal; 
                            break;
                        case WebBtnBackgroundHoverParm : 
                            WebBtnBackgroundHover = strVal; 
                            break;

                        // add new font menu variable subsets rel #N+1 5/8
                        case WebHMBorderParm : 
                            WebHMBorder = strVal; 
                            break;
                        case WebHMTextParm : 
                            WebHMText = strVal; 
                            break;
                        case WebHMBackgroundParm : 
                            WebHMBackground = strVal; 
                            break;
                        case WebHMBackgroundHoverParm : 
                            WebHMBackgroundHover = strVal; 
                            break;
                        case WebHMBackgroundActiveParm : 
                            WebHMBackgroundActive = strVal; 
                            break;
                        case WebHMSubBackgroundParm : 
                            WebHMSubBackground = strVal; 
                            break;

                        case WebPathQIParm : 
                            WebPathQI = boolVal; 
                            break;
                        case WebPathQMAPSParm : 
                            WebPathQMAPS = boolVal; 
                            break;
                        case WebPathUTILParm : 
                            WebPathUTIL = boolVal; 
                            break;
                        case WebPathRATESParm : 
                            WebPathRATES = boolVal; 
                            break;

                        case RegionGroupingParm : 
                            RegionGrouping = intVal; 
                            break;
                        case RegionStateParm : 
                            RegionState = strVal; 
                            break;
                        case RegionStateFipsParm : 
                            RegionStateFips = strVal; 
                            break;
                        case HospitalCountParm : 
                            HospitalCount = intVal; 
                            break;
                        case HospitalsMaskedParm : 
                            HospitalsMasked = boolVal; 
                            break;

                        case LoadHospitalFilePathParm :
                            LoadHospitalFilePath = strVal;
                            break;
                        case LoadRegionsFilePathParm :
                            LoadRegionsFilePath = strVal;
                            break;
                        case ExportDischargeDataParm : ExportDischargeData = boolVal;
                            break;
                        case ExportProcsAndDiagsParm : ExportProcsAndDiags = boolVal;
                            break;
                        case ExportPOAParm : ExportPOA = boolVal;
                            break;
                        case ExportIndicatorFlagsParm : ExportIndicatorFlags = boolVal;
                            break;
                        case ExportExpectedRatesParm : ExportExpectedRates = boolVal;
                            break;
                        case ExportComorbiditiesParm : ExportComorbidities = boolVal;
                            break;
                        case ExportPatientIdParm : ExportPatientId = boolVal;
                            break;
                        case ExportTempFlagsParm : ExportTempFlags = boolVal;
                            break;

                        case DefaultAPRDRGParm : DefaultAPRDRG = boolVal;
                            break;
                        case AreaMappingStateParm : AreaMappingState = strVal;
                            break;
                        case AreaMappingYearParm : AreaMappingYear = strVal;
                            break;
                        case AreaMappingQtrParm : AreaMappingQtr = strVal;
                            break;
                        case AreaMappingOutputParm : AreaMappingOutput = strVal;
                            break;
                        case AreaMappingPopLocParm : AreaMappingPopLoc = strVal;
                            break;
                        case MakeContentPagesParm : MakeContentPages = boolVal;
                            break;
                        
                    }
                }
                // Reached only when every row was read without an exception.
                optionsHaveBeenRead = true;
            }
            catch
            {
                // Any failure lands here, not only a failed open. The fields keep the values they
                // had or were given before the failure.
                global.Logger.Log("Failed to open Options table.");
            }
            finally
            {
                // conn is never null here; the state check avoids closing a connection that never
                // opened.
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }

            // Applied after the read whether or not it succeeded, overriding any stored values.
            if (debug.debugDefaultSkipSplashes)
            {
                SkipSplash = true;
                SkipWizardDataLoadWelcome = true;
            }
        }

        /// <summary>
        /// Update the boolean behavior option
        /// 
        /// </summary>
        public void SaveBoolOptionToDatabase(string oName, bool oValue)
        {

            // Writes one flag over its own connection, built from global.dbSecureConnString rather
            // than global.dsn. There is no exception handling here: an open failure goes to the
            // caller, while a failing statement is caught and logged inside
            // InsertOrUpdateBoolOption.
            SqlConnection conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
            conn.Open();
            InsertOrUpdateBoolOption(conn, oName, oValue);
            conn.Close();
        }

        public void SaveIntOptionToDatabase(string oName, int oValue)
        {

            // Writes one int over its own connection. InsertOrUpdateIntOption does not catch, so
            // any SqlException reaches the caller.
            SqlConnection conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
            conn.Open();
            InsertOrUpdateIntOption(conn, oName, oValue);
            conn.Close();
        }

        /// <summary>
        /// Uses the caller's open connection and leaves it open. It takes the input table name from
        /// the current mapping, then writes the loaded row count, census year, region FIPS code,
        /// and loaded file and table names. Any exception is logged and the remaining writes are
        /// skipped.
        /// </summary>
        public void SaveLoadedFilenameToDatbase(SqlConnection conn)
        {
            global.Logger.Log("Saving default input file = " + SelectedInputFilename);
            try
            {
                // With no current mapping the error is shown, but the writes still run using the
                // table name set earlier.
                if (global.CurrentMapping == null)
                {
                    global.Logger.ShowError("No current mapping in SaveLoadedFilename()");
                }
                else
                {
                    LoadedInputFileTable = global.CurrentMapping.GetInputFileTable();
                }

                // load C DB params 
                InsertOrUpdateIntOption(conn, LoadedRowsParm, LoadedRows);
                InsertOrUpdateIntOption(conn, WebCensusYearParm, WebCensusYear);
                InsertOrUpdateStringOption(conn, RegionStateFipsParm, RegionStateFips);
                // A null filename or table name is stored as a database NULL.
                InsertOrUpdateStringOption(conn, LoadedInputFileParm, LoadedInputFilename);
                InsertOrUpdateStringOption(conn, LoadedInputFileTableParm, LoadedInputFileTable);

                // The helpers only test whether a key exists and never read the values stored
                // here; the keys were already added when each row was inserted.
                CurrentDatabaseSettings[LoadedRowsParm] = LoadedRows;
                CurrentDatabaseSettings[WebCensusYearParm] = WebCensusYear;
                CurrentDatabaseSettings[RegionStateFipsParm] = RegionStateFips;
                CurrentDatabaseSettings[LoadedInputFileParm] = SelectedInputFilename;
                CurrentDatabaseSettings[LoadedInputFileTableParm] = LoadedInputFileTable;
            }
            catch (Exception e)
            {
                global.Logger.ShowError(e);
            }
        }

        /// <summary>
        /// Resets the loaded filename, table and row count, in memory and in the table, over the
        /// caller's connection. Nothing is caught, so a database error reaches the caller after the
        /// fields are already cleared.
        /// </summary>
        public void ClearLoadedFilename(SqlConnection conn)
        {
            LoadedInputFilename = null;
            LoadedInputFileTable = null;
            LoadedRows = 0;

            // The null strings become database NULLs in the string column.
            InsertOrUpdateStringOption(conn, LoadedInputFileParm, LoadedInputFilename);
            InsertOrUpdateStringOption(conn, LoadedInputFileTableParm, LoadedInputFileTable);
            InsertOrUpdateIntOption(conn, LoadedRowsParm, LoadedRows);

            CurrentDatabaseSettings[LoadedRowsParm] = LoadedRows;
            CurrentDatabaseSettings[LoadedInputFileParm] = SelectedInputFilename;
            CurrentDatabaseSettings[LoadedInputFileTableParm] = LoadedInputFileTable;
        }

        /// <summary>
        /// Saves the data load wizard's choices: skip flags, selected input file and table, header
        /// and quote flags, mapping file, the two mapping flags from global, and the APR-DRG
        /// default. Only SqlException is caught.
        /// </summary>
        public void SaveFileOptionsToDatabase()
        {
            global.Logger.Log("Saving file options to database.");

            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();

                //load load RO parameters after a data load
                InsertOrUpdateBoolOption(conn, SkipSpashParm, SkipSplash);
                InsertOrUpdateBoolOption(conn, SkipWizardDataLoadWelcomeParm, SkipWizardDataLoadWelcome);
                InsertOrUpdateStringOption(conn, SelectedInputFileParm, SelectedInputFilename);
                InsertOrUpdateStringOption(conn, SelectedInputTableParm, SelectedInputTable);
                InsertOrUpdateBoolOption(conn, SelectedInputHeadersParm, SelectedInputHeaders);
                InsertOrUpdateBoolOption(conn, SelectedInputQuotesParm, SelectedInputQuotes);
                // The mapping filename is read from global.options rather than from this instance.
                InsertOrUpdateStringOption(conn, DefaultMappingFileParm, global.options.MappingFilename);
                InsertOrUpdateBoolOption(conn, MappingFileSelectedParm, global.DataMappingIsPredefined);
                InsertOrUpdateBoolOption(conn, UseMappingAndSkipToLoadParm, global.UseOptionsFileAndSkipScreens);
                InsertOrUpdateBoolOption(conn, DefaultAPRDRGParm, DefaultAPRDRG);

                conn.Close();
                
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }

        }

        /// <summary>
        /// Saves the scanned size from InputFileScanKB over its own connection, logging any
        /// SqlException.
        /// </summary>
        public void SaveFileScanToDatabase()
        {
            global.Logger.Log("Saving file scan statistics to database.");

            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();

                //load load RO parameters after a data load
                InsertOrUpdateIntOption(conn, InputFileScanKBParm, InputFileScanKB);

                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }

        }

        /// <summary>
        /// Saves the checked size from InputFileCheckKB in the same way.
        /// </summary>
        public void SaveFileCheckToDatabase()
        {
            global.Logger.Log("Saving file error checks to database.");

            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();

                //load load RO parameters after a data load
                InsertOrUpdateIntOption(conn, InputFileCheckKBParm, InputFileCheckKB);

                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }

        }

        /// <summary>
        /// Saves the general program settings: separator, both timeouts, readability row limit, log
        /// size and logging limits, and the hospital limit. All of them are in Keepers.
        /// </summary>
        public void SaveProgramOptions()
        {
            global.Logger.Log("Saving program options to database.");

            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();

                // The separator is stored as a one-character string, and the read takes its first
                // character back.
                InsertOrUpdateStringOption(conn, TextSeparatorParm, TextSeparator.ToString());
                InsertOrUpdateIntOption(conn, QueryLongTimeoutParm, QueryLongTimeout);
                InsertOrUpdateIntOption(conn, QueryShortTimeoutParm, QueryShortTimeout);
                InsertOrUpdateIntOption(conn, MaxRowsInReadabilityCheckParm, MaxRowsInReadabilityCheck);
                InsertOrUpdateIntOption(conn, MaxLogFileSizeBytesParm, MaxLogFileSizeBytes);
                InsertOrUpdateBoolOption(conn, VerboseLogParm, VerboseLog);
                InsertOrUpdateIntOption(conn, MaxIndividualErrorsToLogParm, MaxIndividualErrorsToLog);
                InsertOrUpdateIntOption(conn, MaxTotalErrorsToLogParm, MaxTotalErrorsToLog);
                InsertOrUpdateIntOption(conn, NumRowsBetweenLogMessagesParm, NumRowsBetweenLogMessages);
                InsertOrUpdateIntOption(conn, MaxHospitalsParm, MaxHosptitalsCheck);

                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Zeroes the CMS and QI counts, turns off area costs, and clears the region and hospital
        /// settings, first in memory and then in the table. The fields are reset before the
        /// connection opens, so they stay reset even if the database writes fail.
        /// </summary>
        public void ClearLoadsToDatabase()
        {
            try
            {
                LoadedCMS = 0;
                LoadedQIProvider = 0;
                LoadedQIComposite = 0;
                LoadedQIArea = 0;
                WebAreaCosts = false;
                RegionGrouping = 0;
                RegionState = "";
                RegionStateFips = "";
                HospitalCount = 0;
                HospitalsMasked = false;

                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();
                InsertOrUpdateIntOption(conn, LoadedCMSParm, LoadedCMS);
                InsertOrUpdateIntOption(conn, LoadedQIProviderParm, LoadedQIProvider);
                InsertOrUpdateIntOption(conn, LoadedQICompositeParm, LoadedQIComposite);
                InsertOrUpdateIntOption(conn, LoadedQIAreaParm, LoadedQIArea);
                InsertOrUpdateIntOption(conn, RegionGroupingParm, RegionGrouping);
                InsertOrUpdateStringOption(conn, RegionStateParm, RegionState);
                InsertOrUpdateStringOption(conn, RegionStateFipsParm, RegionStateFips);
                InsertOrUpdateIntOption(conn, HospitalCountParm, HospitalCount);
                InsertOrUpdateBoolOption(conn, HospitalsMaskedParm, HospitalsMasked);
                InsertOrUpdateBoolOption(conn, WebAreaCostsParm, WebAreaCosts);

                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Saves only the CMS count.
        /// </summary>
        public void SaveCMSLoadToDatabase()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();
                InsertOrUpdateIntOption(conn, LoadedCMSParm, LoadedCMS);
                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Saves the three QI counts together with the area costs flag.
        /// </summary>
        public void SaveQILoadToDatabase()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();
                InsertOrUpdateIntOption(conn, LoadedQIProviderParm, LoadedQIProvider);
                InsertOrUpdateIntOption(conn, LoadedQICompositeParm, LoadedQIComposite);
                InsertOrUpdateIntOption(conn, LoadedQIAreaParm, LoadedQIArea);
                InsertOrUpdateBoolOption(conn, WebAreaCostsParm, WebAreaCosts);
                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Saves only the reference population description.
        /// </summary>
        public void SaveRefPop()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();
                InsertOrUpdateStringOption(conn, WebRefPopDescParm, WebRefPopDesc);
                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Saves only the census year, which SaveLoadedFilenameToDatbase and
        /// SaveWebGeneralOptionsToDatabase also write.
        /// </summary>
        public void SaveYearToDatabase()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();
                InsertOrUpdateIntOption(conn, WebCensusYearParm, WebCensusYear);
                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Saves only the regions file path.
        /// </summary>
        public void SaveRegionsPath()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();
                InsertOrUpdateStringOption(conn, LoadRegionsFilePathParm, LoadRegionsFilePath);
                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Saves only the hospitals file path.
        /// </summary>
        public void SaveHospitalsPath()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();
                InsertOrUpdateStringOption(conn, LoadHospitalFilePathParm, LoadHospitalFilePath);
                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }
       
        /// <summary>
        /// Saves the website layout: target folder, titles and names, panel, logo and map sizes,
        /// zip radii, cost and charge display, rate denominator and suppression settings. It then
        /// saves the four path flags and the six page-creation flags.
        /// </summary>
        public void SaveWebPageOptions()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();
                InsertOrUpdateStringOption(conn, WebTargetFolderParm, WebTargetFolder);
                InsertOrUpdateStringOption(conn, WebBrowserTitleParm, WebBrowserTitle);
                InsertOrUpdateStringOption(conn, WebEntityNameParm, WebEntityName);
                InsertOrUpdateStringOption(conn, WebAreaNameParm, WebAreaName);
                InsertOrUpdateStringOption(conn, WebTimeframeParm, WebTimeframe);
                InsertOrUpdateIntOption(conn, WebFixedWidthParm, WebFixedWidth);
                InsertOrUpdateStringOption(conn, WebLogoNameParm, WebLogoName);
                InsertOrUpdateIntOption(conn, WebLogoWidthParm, WebLogoWidth);
                InsertOrUpdateIntOption(conn, WebLogoHeightParm, WebLogoHeight);
                InsertOrUpdateIntOption(conn, WebMapFontParm, WebMapFont);
                InsertOrUpdateIntOption(conn, WebMapHeightParm, WebMapHeight);
                InsertOrUpdateIntOption(conn, WebMapWidthParm, WebMapWidth);
                InsertOrUpdateStringOption(conn, WebZipRadiiParm, WebZipRadii);
                InsertOrUpdateBoolOption(conn, WebShowChargesParm, WebShowCharges);
                InsertOrUpdateBoolOption(conn, WebShowCostsParm, WebShowCosts);
                InsertOrUpdateIntOption(conn, WebRatesDenomParm, WebRatesDenom);
                InsertOrUpdateIntOption(conn, WebNumeratorSuppressionParm, WebNumeratorSuppression);
                InsertOrUpdateIntOption(conn, WebDenominatorSuppressionParm, WebDenominatorSuppression);
                InsertOrUpdateBoolOption(conn, WebMarginSuppressionParm, WebMarginSuppression);

                // Path flags, which are not part of Keepers.
                InsertOrUpdateBoolOption(conn, WebPathQIParm, WebPathQI);
                InsertOrUpdateBoolOption(conn, WebPathQMAPSParm, WebPathQMAPS);
                InsertOrUpdateBoolOption(conn, WebPathUTILParm, WebPathUTIL);
                InsertOrUpdateBoolOption(conn, WebPathRATESParm, WebPathRATES);

                InsertOrUpdateBoolOption(conn, ckHomeCheckedParm, ckHomeChecked);
                InsertOrUpdateBoolOption(conn, ckUtilPagesCheckedParm, ckUtilPagesChecked);
                InsertOrUpdateBoolOption(conn, ckRatesPagesCheckedParm, ckRatesPagesChecked);
                InsertOrUpdateBoolOption(conn, ckQualPagesCheckedParm, ckQualPagesChecked);
                InsertOrUpdateBoolOption(conn, ckPHCmapsCheckedParm, ckPHCmapsChecked);
                InsertOrUpdateBoolOption(conn, ckUtilMediansCheckedParm, ckUtilMediansChecked);

                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Saves every colour setting and the font family, each written as a string with no format
        /// check.
        /// </summary>
        public void SaveWebColorOptions()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();
               
                InsertOrUpdateStringOption(conn, WebTextColorParm, WebTextColor);
                InsertOrUpdateStringOption(conn, WebBackgroundParm, WebBackground);
                InsertOrUpdateStringOption(conn, WebHeaderTextColorParm, WebHeaderTextColor);
                InsertOrUpdateStringOption(conn, WebHeaderBackgroundParm, WebHeaderBackground);
                InsertOrUpdateStringOption(conn, WebFooterTextColorParm, WebFooterTextColor);
                InsertOrUpdateStringOption(conn, WebFooterBackgroundParm, WebFooterBackground);
                InsertOrUpdateStringOption(conn, WebTitleColorParm, WebTitleColor);
                InsertOrUpdateStringOption(conn, WebTitleBackgroundParm, WebTitleBackground);
                InsertOrUpdateStringOption(conn, WebBoxColorParm, WebBoxColor);
                InsertOrUpdateStringOption(conn, WebBoxBackgroundParm, WebBoxBackground);
                InsertOrUpdateStringOption(conn, WebBtnTextParm, WebBtnText);
                InsertOrUpdateStringOption(conn, WebBtnBackgroundParm, WebBtnBackground);
                InsertOrUpdateStringOption(conn, WebBtnBackgroundHoverParm, WebBtnBackgroundHover);

                // add new font parameters rel 5/8/2012
                InsertOrUpdateStringOption(conn, WebHMBorderParm, WebHMBorder);
                InsertOrUpdateStringOption(conn, WebHMTextParm, WebHMText);
                InsertOrUpdateStringOption(conn, WebHMBackgroundParm, WebHMBackground);
                InsertOrUpdateStringOption(conn, WebHMBackgroundActiveParm, WebHMBackgroundActive);
                InsertOrUpdateStringOption(conn, WebHMBackgroundHoverParm, WebHMBackgroundHover);
                InsertOrUpdateStringOption(conn, WebHMSubBackgroundParm, WebHMSubBackground);

                InsertOrUpdateStringOption(conn, WebFontFamilyParm, WebFontFamily);

                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Saves the eight export flags.
        /// </summary>
        public void SaveExportOptionsToDatabase()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();

                InsertOrUpdateBoolOption(conn, ExportDischargeDataParm, ExportDischargeData);
                InsertOrUpdateBoolOption(conn, ExportProcsAndDiagsParm, ExportProcsAndDiags);
                InsertOrUpdateBoolOption(conn, ExportPOAParm, ExportPOA);
                InsertOrUpdateBoolOption(conn, ExportIndicatorFlagsParm, ExportIndicatorFlags);
                InsertOrUpdateBoolOption(conn, ExportExpectedRatesParm, ExportExpectedRates);
                InsertOrUpdateBoolOption(conn, ExportComorbiditiesParm, ExportComorbidities);
                InsertOrUpdateBoolOption(conn, ExportPatientIdParm, ExportPatientId);
                InsertOrUpdateBoolOption(conn, ExportTempFlagsParm, ExportTempFlags);

                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Saves the area mapping state, year, output folder and population file. The quarter is
        /// saved by SaveWebGeneralOptionsToDatabase.
        /// </summary>
        public void SaveAreaMappingOptionsToDatabase()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();

                InsertOrUpdateStringOption(conn, AreaMappingStateParm, AreaMappingState);
                InsertOrUpdateStringOption(conn, AreaMappingYearParm, AreaMappingYear);
                InsertOrUpdateStringOption(conn, AreaMappingOutputParm, AreaMappingOutput);
                InsertOrUpdateStringOption(conn, AreaMappingPopLocParm, AreaMappingPopLoc);

                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Saves the general website settings. Several of these names are also written by
        /// SaveWebPageOptions, SaveYearToDatabase or SaveAreaMappingOptionsToDatabase, and
        /// whichever call runs last sets the stored value.
        /// </summary>
        public void SaveWebGeneralOptionsToDatabase()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();

                InsertOrUpdateIntOption(conn, WebRatesDenomParm, WebRatesDenom);
                InsertOrUpdateBoolOption(conn, MakeContentPagesParm, MakeContentPages);
                InsertOrUpdateStringOption(conn, AreaMappingStateParm, AreaMappingState);
                InsertOrUpdateIntOption(conn, WebCensusYearParm, WebCensusYear);
                InsertOrUpdateStringOption(conn, AreaMappingYearParm, AreaMappingYear);
                InsertOrUpdateStringOption(conn, AreaMappingQtrParm, AreaMappingQtr);
                InsertOrUpdateStringOption(conn, WebCost2ChargeRatioParm, WebCost2ChargeRatio);
                InsertOrUpdateBoolOption(conn, WebShowChargesParm, WebShowCharges);
                InsertOrUpdateBoolOption(conn, WebShowCostsParm, WebShowCosts);
                InsertOrUpdateStringOption(conn, WebZipRadiiParm, WebZipRadii);

                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

        /// <summary>
        /// Saves the region grouping, state and FIPS code.
        /// </summary>
        public void SaveRegionOptions()
        {
            try
            {
                SqlConnection conn = new SqlConnection(global.dsn);
                conn.Open();
               
                InsertOrUpdateIntOption(conn, RegionGroupingParm, RegionGrouping);
                InsertOrUpdateStringOption(conn, RegionStateParm, RegionState);
                InsertOrUpdateStringOption(conn, RegionStateFipsParm, RegionStateFips);

                conn.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }
        }

       
        /// <summary>
        /// Writes one value to the string column of the row for name, updating when the name is
        /// known and inserting otherwise. The update runs even when the stored text is already
        /// equal. Exceptions are not caught here, so they reach the caller's handler.
        /// </summary>
        private void InsertOrUpdateStringOption(SqlConnection conn, string name, string val)
        {
            // A missing Read Settings key means GetOptionsFromDatabase has not run. The error is
            // shown, but the write still proceeds.
            if (!CurrentDatabaseSettings.ContainsKey("Read Settings"))
            {
                global.Logger.ShowError("Error - trying to insert " + name + " before reading settings");
            }
            SqlCommand cmd;

            // Hashtable.Contains tests keys, so this is the same check as ContainsKey. After an
            // INSERT the name is recorded, so the next call for it updates instead.
            if (CurrentDatabaseSettings.Contains(name))
            {
                cmd = new SqlCommand("UPDATE Options SET string_val = @string_val WHERE name = @name", conn);
            }
            else
            {
                cmd = new SqlCommand("INSERT INTO Options (name, string_val) VALUES(@name, @string_val)", conn);
                CurrentDatabaseSettings.Add(name, name);
            }

            SqlParameter nameParam = new SqlParameter("@name", SqlDbType.VarChar, 100);
            SqlParameter val_Param = new SqlParameter("@string_val", SqlDbType.VarChar, 100);

            cmd.Parameters.Add(nameParam);
            cmd.Parameters.Add(val_Param);

            // A null value is sent as DBNull, so the column becomes NULL.
            if (val == null)
            {
                val_Param.Value = DBNull.Value;
            }
            else
            {
                val_Param.Value = val;
            }

            nameParam.Value = name;

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes one flag as 'Y' or 'N' to the bool column, updating or inserting as the string
        /// helper does. SqlException is caught and logged with the option name, so callers go on to
        /// their next write.
        /// </summary>
        private void InsertOrUpdateBoolOption(SqlConnection conn, string name, bool val)
        {
            if (!CurrentDatabaseSettings.ContainsKey("Read Settings"))
            {
                global.Logger.ShowError("Error - trying to insert " + name + " before reading settings");
            }

            try
            {
                SqlCommand cmd;

                if (CurrentDatabaseSettings.Contains(name))
                {
                    // The update changes the row only when the stored flag differs or is NULL; an
                    // equal value leaves the row unchanged.
                    cmd = new SqlCommand("UPDATE Options SET bool_val = @bool_val WHERE name = @name AND (bool_val <> @bool_val OR bool_val IS NULL) ", conn);
                }
                else
                {
                    cmd = new SqlCommand("INSERT INTO Options (name, bool_val) VALUES(@name, @bool_val)", conn);
                    CurrentDatabaseSettings.Add(name, name);
                }

                SqlParameter nameParam = new SqlParameter("@name", SqlDbType.VarChar, 100);
                SqlParameter valParam = new SqlParameter("@bool_val", SqlDbType.Char, 1);

                cmd.Parameters.Add(nameParam);
                cmd.Parameters.Add(valParam);

                // true is stored as 'Y' and false as 'N', the same letters the read compares
                // against after upper-casing.
                valParam.Value = val ? 'Y' : 'N';
                nameParam.Value = name;

                cmd.ExecuteNonQuery();
            }
            catch (SqlException Ex)
            {
                // The option name is included in the log so the failing write can be identified.
                global.Logger.ShowError("Saving " + name, Ex);
            }
        }

        /// <summary>
        /// Writes one int in the same way as the flag helper, but without catching, so a
        /// SqlException reaches the caller.
        /// </summary>
        private void InsertOrUpdateIntOption(SqlConnection conn, string name, int val)
        {
            if (!CurrentDatabaseSettings.ContainsKey("Read Settings"))
            {
                global.Logger.ShowError("Error - trying to insert " + name + " before reading settings");
            }

            SqlCommand cmd;

            if (CurrentDatabaseSettings.Contains(name))
            {
                // Like the flag update, this changes the row only when the stored int differs or
                // is NULL.
                cmd = new SqlCommand("UPDATE Options SET int_val = @int_val WHERE name = @name AND (int_val <> @int_val OR int_val IS NULL) ", conn);
            }
            else
            {
                cmd = new SqlCommand("INSERT INTO Options (name, int_val) VALUES(@name, @int_val)", conn);
                CurrentDatabaseSettings.Add(name, name);
            }

            SqlParameter nameParam = new SqlParameter("@name", SqlDbType.VarChar, 100);
            SqlParameter val_Param = new SqlParameter("@int_val", SqlDbType.Int);

            cmd.Parameters.Add(nameParam);
            cmd.Parameters.Add(val_Param);

            val_Param.Value = val;
            nameParam.Value = name;

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes an unsigned 32-bit value to the bigint column of the row for name, updating a
        /// known name and inserting otherwise. Exceptions are not caught.
        /// </summary>
        private void InsertOrUpdateBigIntOption(SqlConnection conn, string name, UInt32 val)
        {
            if (!CurrentDatabaseSettings.ContainsKey("Read Settings"))
            {
                global.Logger.ShowError("Error - trying to insert " + name + " before reading settings");
            }
            SqlCommand cmd = null;

            // Widening to Int64 keeps every UInt32 value, including 4294967295, which would not
            // fit an int column.
            Int64 longval = val;
            
            if (CurrentDatabaseSettings.Contains(name))
            {
                // The update applies only where the stored value differs from the new one.
                cmd = new SqlCommand("UPDATE Options SET bigint_val = @bigint_val WHERE name = @name AND bigint_val <> @bigint_val ", conn);
            }
            else
            {
                cmd = new SqlCommand("INSERT INTO Options (name, bigint_val) VALUES(@name, @bigint_val)", conn);
                CurrentDatabaseSettings.Add(name, name);
            }

            SqlParameter nameParam = new SqlParameter("@name", SqlDbType.VarChar, 100);
            SqlParameter val_Param = new SqlParameter("@bigint_val", SqlDbType.BigInt);

            val_Param.Value = longval;
            nameParam.Value = name;

            cmd.Parameters.Add(nameParam);
            cmd.Parameters.Add(val_Param);

            cmd.ExecuteNonQuery();
        }

        public Boolean HasSpecialChar(string AText,out string NewText)
        {
            if (AText == null)
            {
                NewText = null;
                return false;
            }

            // The replacements run in order, so every * is gone after the fourth step: 2*3 becomes
            // 23. Likewise O'Brien becomes O''Brien, and a--b becomes a b.
            NewText = AText.Replace(";", "").Replace("/*", "").Replace("*/", "").Replace("*", "").Replace("xp_", "").Replace("--", " ").Replace("'", "''");
            // String == is an ordinal comparison, so any change at all, even a single doubled
            // quote, makes the result true.
            if (AText == NewText)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Runs the same test without returning the changed text; a null input gives false.
        /// </summary>
        public Boolean HasSpecialChar(string AText)
        {
            if (AText == null)
            {
                return false;
            }

            if (AText == AText.Replace(";", "").Replace("/*", "").Replace("*/", "").Replace("*", "").Replace("xp_", "").Replace("--", " ").Replace("'", "''"))
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// True when any QI provider or composite measures were loaded. The area count is not
        /// considered, so LoadedQIArea = 5 with the other two counts at 0 gives false.
        /// </summary>
        public bool QUALANIX_QI_DataLoaded()
        {
            if (LoadedQIProvider > 0 || LoadedQIComposite > 0)
            {
                return true;
            }

            return false;
        }
    }
}
