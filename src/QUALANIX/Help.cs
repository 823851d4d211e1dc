/*
 * Maps help topics to integer page numbers and opens them through the RoboHelp API. Callers pick
 * one of the public static numbers and pass it, with a parent value, to Show. Show builds a new
 * CRoboHelpAPI for that call and asks it to display the page from the help location read from
 * global.helpURL. The class keeps no state of its own beyond these numbers.
 */
using qimt;
using RoboHelpAPI;
using System.Windows.Forms;


namespace QUALANIX
{
    /// <summary>
    /// The topic numbers are public static fields that are neither const nor readonly, so any code
    /// can reassign them at run time, and Show then opens whatever number the field holds at that
    /// moment.
    /// </summary>
    public class Help
    {
        /// <summary>
        /// UseForDefault and Input_Data both hold 1, so passing either one opens the same page; the
        /// remaining topics run on from 2 to 73 with no gaps or repeats.
        /// </summary>
        public static int UseForDefault = 1;
        public static int Input_Data = 1;
        public static int Reports = 2;
        public static int Area_Report_Wizard = 3;
        public static int Provider_Report_Wizard = 4;
        public static int Helpful_Tools = 5;
        public static int About_the_Input_Data = 6;
        public static int Specifying_and_Viewing_Reports = 7;
        public static int Using_Different_Types_of_QI_Rates = 8;
        public static int Data_Security_and_Privacy = 9;
        public static int Data_Elements_and_Coding_Conventions = 10;
        public static int Questions_on_Input_Data = 11;
        public static int Check_File_Readability = 12;
        public static int Data_Mapping = 13;
        public static int Data_Mapping_Quick_Check = 14;
        public static int Check_for_Data_Errors = 15;
        public static int Data_Errors_Report = 16;
        public static int Crosswalk_Map_Input_Values_to_QI_Values = 17;
        public static int Load_Data_ = 18;
        public static int Data_Load_Report = 19;
        public static int Generate_Indicator_Flags = 20;
        public static int Save_Data_and_Mapping = 21;
        public static int Data_Load_Completed = 22;
        public static int View_Report = 23;
        public static int Quick_Report = 24;
        public static int Patient_Level_Report = 25;
        public static int Welcome_Area_Report_Wizard = 26;
        public static int Select_Indicators_Area_Report_Wizard = 27;
        public static int Select_Stratifiers_For_Use_With_Area_Indicators = 28;
        public static int Select_Date_Range_Area_Reports_ = 29;
        public static int Additional_Options_For_Data_Analysis = 30;
        public static int Generating_Report = 31;
        public static int Welcome_Provider_Report_Wizard = 32;
        public static int Select_Indicators_Provider_Report_Wizard = 33;
        public static int Select_Stratifiers_For_Use_With_Provider_Indicators = 34;
        public static int Select_Composite_Indicators_and_Weights_ = 35;
        public static int Select_Hospitals_Provider_Reports_Only_ = 36;
        public static int Select_Date_Range_Provider_Reports_ = 37;
        public static int Additional_Options_For_Data_Analysis_Provider_Report_Wizard = 38;
        public static int Generating_Report_Provider_Report_Wizard = 39;
        public static int Program_Options = 40;
        public static int Hospital_Table = 41;
        public static int Data_Mapper_Shortcuts = 42;
        public static int Case_Details_ = 43;
        public static int Predicted_Probability_ = 44;
        public static int Code_List = 45;
        public static int Pediatric_Quality_Indicators_PDIs_ = 46;
        public static int Acknowledgments = 47;
        public static int Overview_of_the_Quality_Indicators = 48;
        public static int Reference_Populations = 49;
        public static int Data_Included = 50;
        public static int Benchmarks = 51;
        public static int Using_the_QIs_for_Analysis = 52;
        public static int Other_Documentation = 53;
        public static int Rates_Calculated = 54;
        public static int Technical_Questions = 55;
        public static int About_the_Software = 56;
        public static int Main_Screen_and_Session_Log = 57;
        public static int Main_Screen = 58;
        public static int QI_Session_Log = 59;
        public static int Import_Data_Wizard = 60;
        public static int Welcome_to_the_Quality_Indicators_Wizard = 61;
        public static int Select_Input_File = 62;
        public static int Input_File_Format = 63;
        public static int Sampling_Wizard = 64;
        public static int Quality_Indicators_Sampling_Wizard = 65;
        public static int Select_Sampling_Parameters = 66;
        public static int Run_Sample = 67;
        public static int View_Sample = 68;
        public static int Reference = 69;
        public static int Quality_Indicators_Name_and_Definition = 70;
        public static int Inpatient_Quality_Indicators_IQIs_ = 71;
        public static int Patient_Safety_Indicators_PSIs_ = 72;
        public static int Prevention_Quality_Indicators_PQIs_ = 73;

        /// <summary>
        /// pageNo is a plain int that is passed through without any check against the constants
        /// above, so a number outside 1 to 73 is still handed to the help viewer; parent is
        /// forwarded unchanged as the first argument of RH_ShowHelp.
        /// </summary>
        public static void Show(int pageNo, int parent)
        {
            // A fresh API object is created on every call and is not kept afterwards, so separate
            // Show calls share no object between them.
            CRoboHelpAPI rh = new CRoboHelpAPI();
            // The third argument is the fixed value 1 on every call; only parent and the page
            // number vary. For example, Show(Help.Quick_Report, parent) sends page 24 together
            // with global.helpURL.
            rh.RH_ShowHelp(parent, global.helpURL, 1, pageNo);
        }
    }
}
