/*
 * Holds one input column's settings and its running tallies. Some fields describe the column's
 * type, length and value limits, its null handling, its mapping and its database targets. Public
 * counters and flags record how many values were rejected, set to null, truncated or otherwise
 * flagged. There is no logic beyond field initializers, so other code reads and updates these
 * fields directly. The constructor's only work is copying the per-column error-logging limit from
 * global options.
 */
using System; 
using System.Collections;

namespace QUALANIX
{
    public class Column : Object
    {
        /// <summary>
        /// Starting value for MinValueRead, the high end of the two sentinels.
        /// </summary>
        public static int MYMAXINT = 2000000000;
        /// <summary>
        /// Starting value for MaxValueRead; note it is -999999999, not the negative of MYMAXINT.
        /// </summary>
        public static int MYMININT = -999999999;

        public bool hasMapping = false;
        public bool calculated = false; 
        public string qiDataType; 
        public int intDataBytes;
        public int maxStringLength; 
        public int minStringLength; 
        public bool isRequired = false; 
        public bool hasNullWarning = false; 
        public int columnNumber;  

        public string sourceColumnHeading; 
        public string myStr;

        public bool setNullsToZero = false;
        public int numberOfErrorsToLog;
        public string databaseColumn; 
        public string databaseTable; 
        public string targetColumn; 
        public string inputDataType = "text file"; 

        public int databaseNumber; 
        public int dxNum; 
        public int prNum; 
        public int prdayNum;
        public int dxPOANum;

        public object parmValue;
        public object retainedParmValue;
        /// <summary>
        /// Defaults to the Int16 range, -32768 through 32767, although the bounds are stored as
        /// int.
        /// </summary>
        public int minAllowedValue = System.Int16.MinValue;
        public int maxAllowedValue = System.Int16.MaxValue;
        public bool isEnumType = false;

        public int numValues; 
        /// <summary>
        /// Null until assigned, since no initializer creates it; hasMapping defaults to false
        /// alongside it.
        /// </summary>
        public Hashtable mapping; 
        public int myNum = -98761; 
        public DateTime myDate = new DateTime(); 

        public bool hasRetainValue = false;
        public bool checkIfInt = false; 

        public bool checkForDecimalPoints;
        public bool IsNull = false;
        public bool IsNotInteger= false;
        public bool HasUnwantedDecimalPoint = false;
        public bool checkForNullWithNonNullPredecessor = false;
        public int indexOfOtherColumnToCheckOnNotNull;
        public string nameOfOtherColumnToCheckOnNotNull; 
        /// <summary>
        /// Starts at 2000000000, so any smaller value compared against it replaces it; if no value
        /// is ever recorded it keeps that sentinel.
        /// </summary>
        public int MinValueRead = MYMAXINT;
        /// <summary>
        /// Starts at -999999999, so any larger value compared against it replaces it; a recorded
        /// value below that sentinel would not.
        /// </summary>
        public int MaxValueRead = MYMININT;

        //ERROR COUNT VARIABLES

        //rejects     
        public int Exclude_Due_To_Empty_Required_Value = 0;
        public int Exclude_Due_To_Nonnumeric_Required_Value = 0;
        public int Exclude_Due_To_Int_Value_Less_Than_Min = 0;
        public int Exclude_Due_To_Int_Value_Greater_Than_Max = 0;
        public int Exclude_Due_To_DateFormat = 0;

        //nulls
        public int Null_Due_To_Nonnumeric_Value = 0;
        public int Null_Due_To_Int_Value_Less_Than_Min = 0;
        public int Null_Due_To_Int_Value_Greater_Than_Max = 0;
        public int Null_Due_To_No_Mapping = 0;
        public int Null_Due_To_DateFormat = 0;
        public int Both_Age_And_Ageday_Nonzero = 0;
        public int Count_of_Null_With_NonNull_Predecesssors = 0;
        public int Count_of_On_Null_Warnings = 0;

        //strings
        public int Truncated_Due_To_Data_length = 0;
        public int String_Less_Than_Min_Length = 0;
        public int Quote_Character_Found_In_String = 0;
        public int SpecialCharacter_Found_In_String = 0;

        //ints
        public int Found_Decimal_In_Value = 0;
        /// <summary>
        /// A single flag rather than a count, unlike the counters around it.
        /// </summary>
        public bool Failed_To_Find_At_Least_One_Leading_Zero = false;

        //mapping
        public int Null_Value = 0;
        public bool Has_Some_Values = false;
        public int Exclude_Due_To_Mapping = 0;
        public int Null_Due_To_Mapping = 0;


        //constructor
        public Column()
        {
            // Copied into this column once here, so changing the option later does not alter
            // columns already built.
            numberOfErrorsToLog = global.options.MaxIndividualErrorsToLog;
        }
    }
}
