/*
 * Holds plain data for reports and discharge quarters. Report keeps a report's settings and builds
 * comma-separated stratification column names from numStrats. DQuarter takes a year and quarter
 * that may be DBNull, keeps sentinel values in that case, and formats a label with its discharge
 * count.
 */
using System;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Reflection;
using CPHRE.DataApplicationBlock;
using System.Collections;
namespace QUALANIX
{
    public class Report
    {
        public string name;
        public string target;
        public int id;
        public int numStrats;
        public int numRows;
        public string stratString;
        public string[] strats;
        public DateTime createdDate;
        public bool hasObservedRates;
        public bool hasExpectedRates;
        public bool hasRiskAdjRates;
        public bool hasSmoothedRates;
        public bool hasConfInterval;
        public bool hasCellSuppression;
        public bool hasOERatio;
        public bool hasPopRates;
        public int ratesPer;
        public int suppressionSize;
        public int populationDate;
        public bool indicatorsAsColumns;
        public bool showIndicatorNames;
        public System.Collections.ArrayList Inds;
        public String sourceTable = "report_data";

        public Report(int id, string name, string target)
        {
            this.id = id;
            this.name = name;
            this.target = target;
        }

        /// <summary>
        /// Builds "strat1, strat2, ..." up to numStrats, so numStrats 3 gives "strat1, strat2,
        /// strat3"; zero or negative gives null rather than an empty string.
        /// </summary>
        public string stratCols()
        {
            if (this.numStrats < 1)
            {
                return null;
            }

            string tmp = "strat1";

            for (int i = 2; i <= this.numStrats; i++)
            {
                tmp = tmp + ", strat" + i;
            }

            return tmp;
        }

        /// <summary>
        /// Same list with each name qualified by prefix, so prefix "r" with numStrats 2 gives
        /// "r.strat1, r.strat2".
        /// </summary>
        public string stratCols(string prefix)
        {
            if (this.numStrats < 1)
            {
                return null;
            }

            string tmp = prefix + ".strat1";

            for (int i = 2; i <= this.numStrats; i++)
            {
                tmp = tmp + ", " + prefix + ".strat" + i;
            }

            return tmp;
        }

        /// <summary>
        /// Returns target rather than name, so any display that calls ToString shows the target.
        /// </summary>
        public override string ToString()
        {
            return this.target;
        }

    }

    public class DQuarter
    {
        /// <summary>
        /// Sentinels that stay in place when the constructor receives DBNull for year or quarter.
        /// </summary>
        public const short NULLYEAR = -1;
        public const byte NULLQTR = 132;

        public short year = NULLYEAR;
        public byte dqtr = NULLQTR;
        public int numDischarges;

        /// <summary>
        /// Arguments are object so DBNull can be passed; other values must be a boxed short and a
        /// boxed byte exactly, because unboxing to any other type throws InvalidCastException.
        /// </summary>
        public DQuarter(object year, object dqtr, int numDischarges)
        {

            if (year != System.DBNull.Value)
            {
                this.year = (short)year;
            }

            if (dqtr != System.DBNull.Value)
            {
                this.dqtr = (byte)dqtr;
            }

            this.numDischarges = numDischarges;
        }

        public override string ToString()
        {
            // Only the quarter decides the label; year is never shown.
            if (this.dqtr != NULLQTR)
            {
                return "Quarter " + this.dqtr.ToString() + "   (" + this.numDischarges.ToString() + " discharges)";
            }
            else
            {
                return "Missing Quarter    (" + this.numDischarges.ToString() + " discharges)";
            }
        }

    }

}
