/*
 * Holds the application's shared state and helpers in one static class: limits and field widths,
 * flags that windows and wizard steps set and read, database connection settings, folder paths
 * under the install folder, registry value names, and the HTML fragments that begin report pages.
 * Static field initializers run in textual order, and the static constructor then fills the secure
 * connection string. The methods build the suppression footnote for reports, test and clean input
 * text, and read a SecureString back into a plain string.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace QUALANIX
{
    public delegate void CheckBoxClickedHandler(Boolean state);

    public enum FileType { CommaSeparatedText, MSAccess, Excel, Error, Missing };
    public enum WarningLevelsToDisplay { RowWarnings, FileWarnings, AllWarnings };
    public enum MappingType { ByName, ByPosition };
    public enum RecordSelect { Numerator, Denominator };
    public enum Target {
		Area,
		Provider
    };

    public class global
    {
        public const string AppName = "MONAHRQ";
        public const string ReleaseDate = "12/04/2012";
        public const string ReleaseVersion = "4.0.1";
        public const string DatabaseVersion = "4.0.1";
        public const string EmailSupport = "support@agency.example";
        public const string WebSupport = "www.agency.example";
        public const int DefaultQueryShortTimeout = 60;
        public const int DefaultQueryLongTimeout = 600;
        public const int NumberOfRowsToUpdateAtAtime = 1000;
        public const int MAXSTRATS = 10;
        public const string WINDOWS_AUTH = "0";
        /// <summary>
        /// Code widths in characters for diagnoses and procedures; the CMS pair differs only for
        /// procedures, which are 5 wide instead of 4.
        /// </summary>
        public const int DXWIDTH = 5;
        public const int PRWIDTH = 4;
        public const int DXWIDTHCMS = 5;
        public const int PRWIDTHCMS = 5;
        public const int MAXHOSPID = 12;
        public const int MAXHOSPNAME = 50;
        public const string flagged = "Flagged Cases";
        public const string unflagged = "Unflagged";

        public static bool thereAreAreaIndicatorsSelected = false;
        public static bool thereAreProviderIndicatorsSelected = false;
        public static Form currentWindow;
        public static int maxDisplayedColumnLength = 17;

		public static MainWindow MainWindow = null;

        public static bool DataLoad = false;
        public static bool MeasureLoad = false;
        /// <summary>
        /// The field and the enum share the name Target; in the initializer, Target.Area still
        /// resolves to the enum member because C# allows a member named after its own type.
        /// </summary>
        public static Target Target = Target.Area;
        public static bool AreaMap = false;
        public static bool WebReport = false;

        public static bool WizardStayOnScreen = false;
        public static bool WizardErrorOccurred = false;
        public static bool WizardCancelled = false;
        public static bool SkipNextScreen = false;
        public static Mapping CurrentMapping = null;
        public static Options options = new Options();
        public static string DefaultMappingFileDirectory;   // = WorkingDirectory, set in the static constructor (declared below)
        //Determines if the user created mapping should be used or if we should use the predefined mapping which is stored in the millennium adapter
        public static bool DataMappingIsPredefined = false;

        public static bool UseOptionsFileAndSkipScreens = false;
        // set by the command line: no person is at the screen
        public static bool BatchMode = false;
        public static int MAXPROCS = 30;	//Maximum number of procedures (was 20 for HQMS)
        public static int MAXDIAGS = 35;	//Maximum number of diagnoses (was 25 for HQMS)
        public static int DataLoadPass = 2;	//Validation pass where load data happens
        public static int DataValidationPass = 1;	//Validation pass where hospital code is
                                                    // realligned and exception file checks completed
        public static int numRowsToStageBeforeColumnMatcher = MAXHOSPNAME;
        public static int numRowsToStageBetweenProcAndDiagCodeCheckpoint = 800;
        public static int MAXCOLS = 200;	//Maximum number of columns in Odbc data (technical limit - will not see this many columns ever)
        public static int maxValuesForEnumVariable = 100;
        public static int numRowsToDeleteAtATime = 2000;
        public static int rowsPerDataLoadMessage = 5000;
        public static int precisionForReports = 7;
        /// <summary>
        /// Two-sided standard-normal multipliers for 95% and 90% intervals; multiplying a standard
        /// error by one gives the half-width, e.g. 1.960 × 0.02 = 0.0392.
        /// </summary>
        public static double ConfInterval_95Pct = 1.960;
        public static double ConfInterval_90Pct = 1.645;
        public static int numRowsToShowInDischargeReport = 250;
        public static int maxDecimals = 15;
        public static string LogFilename = null;
        public static LogWindow Logger;
        public static int MaxLogFileSizeBytes = 200000;

        // Elapsed seconds of the data load
        // Used to display the elapsed time for the data load task window
        public static double DataLoadElapsedSeconds = 0;
        public static System.Security.SecureString dbSecureConnString = new System.Security.SecureString();
        public static string dsn = null;
        public static string dbServer = null;
        public static string dbDatabase = null;
        public static string dbAuthmode = null;
        public static string dbUsername = null;
        public static string dbPassword = null;
        public static System.Security.SecureString dbSecurePassword = new System.Security.SecureString();

        /// <summary>
        /// The executable's folder with a trailing backslash, so the paths below are joined by
        /// plain concatenation, e.g. C:\Tool\ + Work gives C:\Tool\Work.
        /// </summary>
        public static string ProgramFiles = Path.GetDirectoryName(Application.ExecutablePath) + "\\";
        public static string WorkingDirectory = ProgramFiles + "Work";
        public static string MappingOutputDirectory = ProgramFiles + "Maps";
        public static string helpURL = ProgramFiles + "QI_HelpFile.hlp";

        // Use these variables for messages that are internationalized
        public static string NQF_UI = "*These indicators are endorsed by the National Quality Forum (NQF). Visit www.qualityforum.org to learn more.";
        /// <summary>
        /// The same notice as the plain-text form above, but with an HTML anchor for use in report
        /// pages.
        /// </summary>
        public static string NQFtext = "*These indicators are endorsed by the National Quality Forum (NQF). Visit <a href='http://www.qualityforum.org'>www.qualityforum.org</a> to learn more about NQF endorsements.";

        /// <summary>
        /// Runs once, after all static field initializers and before first use of the class. The
        /// default connection text asks for the local server and a Windows-integrated login, and it
        /// is copied into the SecureString one character at a time.
        /// </summary>
        static global()
        {
            DefaultMappingFileDirectory = WorkingDirectory;
            string connString = "Data Source=(local);Initial Catalog=qualityindicators;Integrated Security=SSPI";
            foreach (char c in connString)
            {
                dbSecureConnString.AppendChar(c);
            }
        }

        /// <summary>
        /// Opens a file (a web page) with the system's opener. On Linux, Mono's Process.Start
        /// hands a document to no opener (it throws "Access denied"), so there xdg-open gets it;
        /// a missing file fails as Process.Start fails for it.
        /// </summary>
        public static void OpenWithSystem(string file)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                if (!System.IO.File.Exists(file))
                    throw new System.ComponentModel.Win32Exception(2);   // "The system cannot find the file specified"
                System.Diagnostics.Process.Start("xdg-open", "\"" + file + "\"");
            }
            else
                System.Diagnostics.Process.Start(file);
        }

        /// <summary>
        /// Gets suppression text for discharges.
        /// </summary>
        public static string suppressionMessage(int nSupp)
        {
            // Passes -1 for hospitals, which the two-argument form treats as no hospital
            // suppression.
            return suppressionMessage(nSupp, -1);
        }
        /// <summary>
        /// Gets suppression text for discharges and hospitals.
        /// </summary>
        public static string suppressionMessage(int nSupp, int hSupp)
        {
            // Marker shown in cells whose values are hidden; it is wrapped in &quot; entities
            // because the message is HTML text.
            string scount = "c";
            // A hospital count of zero or less means only discharges are named; if both counts are
            // zero or less, no footnote is produced.
            if (hSupp <= 0)
            {
                if (nSupp <= 0)
                {
                    return "";
                }
                // When n+1 is a multiple of 5, the cutoff is worded as "fewer than n+1", otherwise
                // as "n or fewer"; both state the same limit. E.g. nSupp 4 gives "fewer than 5
                // discharges", and nSupp 10 gives "10 or fewer discharges".
                if ((nSupp + 1) % 5 == 0)
                {
                    return "Values based on fewer than " + (nSupp + 1).ToString() + " discharges "
                        + "are suppressed to protect confidentiality of patients and are designated with a &quot;"
                        + scount + "&quot;.";
                }
                else
                {
                    return "Values based on " + nSupp.ToString() + " or fewer discharges "
                        + "are suppressed to protect confidentiality of patients and are designated with a &quot;"
                        + scount + "&quot;.";
                }
            }
            else
            {
                // The same wording choice applies to hospitals: hSupp 4 gives "fewer than 5
                // hospitals", and hSupp 3 gives "3 or fewer hospitals".
                if ((hSupp + 1) % 5 == 0)
                {
                    // Discharges are not suppressed, so only the hospital cutoff is named.
                    if (nSupp <= 0)
                    {
                        //Suppression count for hospitals
                        return "Values based on fewer than " + (hSupp + 1).ToString() + " hospitals are suppressed "
                            + "to protect confidentiality of patients and are designated with a &quot;"
                            + scount + "&quot;.";
                    }
                    else
                    {
                        // Both cutoffs are named, each worded by its own rule; e.g. nSupp 9 and
                        // hSupp 4 give "fewer than 10 discharges or fewer than 5 hospitals".
                        if ((nSupp + 1) % 5 == 0)
                        {
                            //Suppression count for discharges and Suppression count for hospitals
                            return "Values based on fewer than " + (nSupp + 1).ToString()
                                + " discharges or fewer than " + (hSupp + 1).ToString()
                                + " hospitals are suppressed "
                                + "to protect confidentiality of patients and are designated with a &quot;"
                                + scount + "&quot;.";
                        }
                        else
                        {
                            //Suppression count for discharges and Suppression count for hospitals
                            return "Values based on " + nSupp.ToString() + " or fewer discharges or fewer than "
                                + (hSupp + 1).ToString()
                                + " hospitals are suppressed "
                                + "to protect confidentiality of patients and are designated with a &quot;"
                                + scount + "&quot;.";
                        }
                    }
                }
                else
                {
                    if (nSupp <= 0)
                    {
                        //Suppression count for hospitals
                        return "Values based on " + hSupp.ToString() + " or fewer hospitals are suppressed "
                            + "to protect confidentiality of patients and are designated with a &quot;"
                            + scount + "&quot;.";
                    }
                    else
                    {
                        // Hospitals use the "n or fewer" wording in this branch; e.g. nSupp 4 and
                        // hSupp 3 give "fewer than 5 discharges or 3 or fewer hospitals".
                        if ((nSupp + 1) % 5 == 0)
                        {
                            //Suppression count for discharges and Suppression count for hospitals
                            return "Values based on fewer than " + (nSupp + 1).ToString() + " discharges or "
                                + hSupp.ToString()
                                + " or fewer hospitals are suppressed "
                                + "to protect confidentiality of patients and are designated with a &quot;"
                                + scount + "&quot;.";
                        }
                        else
                        {
                            //Suppression count for discharges and Suppression count for hospitals
                            return "Values based on " + nSupp.ToString() + " or fewer discharges or "
                                + hSupp.ToString()
                                + " or fewer hospitals are suppressed "
                                + "to protect confidentiality of patients and are designated with a &quot;"
                                + scount + "&quot;.";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns whether Convert.ToUInt32 accepts the text; any exception, such as from letters
        /// or a negative or too-large number, gives false with num set to 0. E.g. "42" gives true
        /// and 42, and "-1" gives false.
        /// </summary>
        public static bool IsUnsignedInteger(string val, out uint num)
        {
            try
            {
                num = Convert.ToUInt32(val);
                return (true);
            }
            catch
            {
                num = 0;
                return (false);
            }
        }
        /// <summary>
        /// Replaces only the six entities in the chain, with &amp;mdash; becoming a plain hyphen;
        /// other entities stay as they are, and the input must not be null.
        /// </summary>
        public static string HTMLDecode(string inS)
        {
            //Decodes specific html characters into a string value
            //&lt;
            //&gt;
            //&amp;
            //&quot;
            string outS = inS.Replace("&amp;", "&").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&mdash;", "-").Replace("&#39;", "'");
            return outS;
        }
        public static string CleanSQLString(string sqlInputString)
        {
            string outputString = string.Empty;

            if (null != sqlInputString)
            {
                if (sqlInputString.Length > 0)
                {
                    outputString = sqlInputString.Replace("'", "''")
                            .Replace("--", String.Empty)
                            .Replace(";", String.Empty)
                            .Replace("/*", String.Empty)
                            .Replace("*/", String.Empty)
                            .Replace("xp_", String.Empty);
                }
            }
            return outputString;
        }

        /// <summary>
        /// Extracts the plain string from a secure string.
        /// </summary>
        /// <param name="ss">secure string</param>
        /// <returns>non-protected secure string</returns>
        public static string ExtractStringFromSS(System.Security.SecureString ss)
        {
            // The BSTR is unmanaged memory holding the plain text; it is copied into a managed
            // string and then zeroed and freed, so the only plain copy left is the returned
            // string.
            IntPtr pss = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(ss);
            string val = System.Runtime.InteropServices.Marshal.PtrToStringBSTR(pss);
            System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(pss);

            return val;
        }

        //External programs to call
        public static string RAPMN = "MD0KtQmTK9HC0sgU0JgrkZCcPySA2FQQrlB7dXgQyyw=";
        public static string RAFLL = "G3ZI49rLiIDkwa+0KSeDDw==";
        public static string IEXP = "L6TPsPe+eoB0bu8J/Xwtxg==";
        public static string RSV = "cphre";

        //QI Website
        public static string QI_URL = "www.qualityindicators.agency.example";

        //
        //Variables used to call the RA website; to create the RA makefile
        //
        public static string DEFAULT_INSTALL_PATH = "C:\\AHRQQI";
        /// <summary>
        /// The folder path ends in a backslash for concatenation, and the subfolder name does not.
        /// </summary>
        public static string RA_WORKFOLDER_PATH = "rawork\\";
        public static string RA_WORKSUBFOLDER_NAME = "work";

        /// <summary>
        /// Start of a report page: the XHTML 1.0 Transitional doctype, then the opening html tag
        /// with an English language attribute, which the page writer must close.
        /// </summary>
        public static string DOCTYPE = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n" +
                                        "<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"en-US\">";

        /// <summary>
        /// Every link goes up three folders, so a page using this head must be written three levels
        /// below the folder holding control.css and the css and js folders. The jQuery core loads
        /// before its plugins and the site scripts, and the inline block rounds corners and toggles
        /// #flash once the page is ready.
        /// </summary>
        public static string PageHeadJS = "<link rel=\"stylesheet\" type=\"text/css\" href=\"../../../control.css\" charset=\"ISO-8859-1\" />\r\n" +
            "<link rel=\"stylesheet\" type=\"text/css\" href=\"../../../css/content.css\" media=\"all\" />\r\n" +
            "<link rel=\"stylesheet\" type=\"text/css\" href=\"../../../css/basic.css\" charset=\"ISO-8859-1\" />\r\n" +
            "<link rel=\"stylesheet\" type=\"text/css\" href=\"../../../css/jquery-ui.css\" />\r\n" +
            "\r\n" +
            "<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/jquery-1.4.2.min.js\"></script>\r\n" +
            "<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/jquery-ui-1.8.2.custom.min.js\"></script>\r\n" +
            "<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/jquery.dropdownPlain.js\"></script>\r\n" +
            "<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/jquery.corners.min.js\"></script>\r\n" +
            "<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/basic.js\"></script>\r\n" +
            "<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/head.js\"></script>\r\n" +
            "<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/PopupHelp.js\"></script>\r\n" +
            "<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/tooltip.js\"></script>\r\n" +
            "<script type=\"text/javascript\" language=\"javascript\">\r\n" +
            "\t$(document).ready(function() { $('.rounded').corners(); $('#flash').toggle(); });\r\n" +
            "\t$('html').addClass('js');\r\n" +
            "</script>\r\n";
        // Track the state of MONAHRQ. This is initially what the APP needs. Need to be turned to true after it runs sucessfully the first time.
        public static bool SampleHasBeenRun = false;
        public static string SampleNeedsToBeSavedTo = null;

        // Registry key for current user
        public static string REGISTRY_KEY = "Software\\QUALANIX\\MONAHRQv4\\";
        // Refer to the key values by name with the below declarations
        public static string SERVER_KEY = "IS_SQLSERVER_SERVER";
        public static string DATABASE_KEY = "IS_SQLSERVER_DATABASE";
        public static string AUTHTYPE_KEY = "IS_SQLSERVER_AUTHENTICATION";
        public static string USERNAME_KEY = "IS_SQLSERVER_SECUSERNAME";
        public static string PASSWORD_KEY = "IS_SQLSERVER_SECPASSWORD";
        public static string LOGFILE_KEY = "LOG_FILE";
        public static string VERSION_DB_KEY = "VERSION_DB";
    }
}
