/*
 * Draws county-level maps of measure rates through DrawMap. WritePHCMaps reads the map and legend
 * titles for the area measures, gets the selected measure codes from GetMeasureCodes, and joins
 * one query per code into a single command. TestAllMaps instead draws one map per state, filled
 * with random test rates. In both cases a titles table and a rate command are handed together to
 * DrawMap.BuildMap, and the rate rows carry key, area and RateToMap, with key tying each rate row
 * to its title row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using qimt;
using System.Text;
using System.Windows.Forms;

namespace QUALANIX
{
    public class MapMaker
    {
        // target file to output JSON objects and global maps
        public string TargetDirectory = "";
        public string MapDirectory = "";
        
        public MapMaker(string TargetFolder, string MapFolder)
        {
            TargetDirectory = TargetFolder;
            // The folder is stored with a leading "/" before it is passed to BuildMap.
            MapDirectory = @"/" + MapFolder;
        }

        /// <summary>
        /// to write grouped maps of all Measures that are tagged for the SummaryTable
        /// </summary>
        public void WritePHCMaps()
        {
            // For Scale_By 100000, the money conversion with style 1 gives "100,000.00" and
            // REPLACE drops ".00". A risk-adjusted area measure then gets the legend
            // "Risk-adjusted rate per 100,000 people", followed by " for " and Rate_Label unless
            // that is TBD.
            string sqlSummaryCmd = @"SELECT Code AS [key],  WebName + ' (" + global.options.WebCensusYear.ToString() + ", ' + Code + ')' AS mapTitle,"
                + @"   CASE WHEN RA_Method = 'no' THEN 'Observed rate per ' ELSE 'Risk-adjusted rate per ' END "
                + @"+  + REPLACE(CONVERT(varchar(20), (CAST(Scale_By AS money)), 1), '.00', '') "
                + @" + CASE Scale_Target " 
                + @" WHEN 'Area' THEN ' people' WHEN 'Discharges' THEN ' discharges' END "
                + @" + CASE Rate_Label WHEN 'TBD' THEN '' ELSE ' for ' + Rate_Label END "
                + @" AS [legendTitle], Scale_By FROM web_measures WHERE MeasureType = 'QIarea'";
            SqlCommand mDataCmd = new SqlCommand(sqlSummaryCmd);
            mDataCmd.Connection = new SqlConnection(global.dsn);
            SqlDataAdapter mDataAda = new SqlDataAdapter(mDataCmd);
            DataTable mDataTable = new DataTable();
            // Fill opens the closed connection itself, so no Open call is needed before it.
            mDataAda.Fill(mDataTable);
            mDataCmd.Connection.Close();
            //building the query for all grouped maps by get the measure codes first
            string[] MeasureCodes = this.GetMeasureCodes().Split(',');
            // Splitting an empty string yields one empty element, so an empty first code means no
            // measures are selected.
            if (MeasureCodes[0].Length == 0)
            {
                global.Logger.ShowWarning("No area measures are selected, so no maps are drawn.");
                return;
            }
            global.Logger.ShowWarning("Map Titles for PHC");
            foreach (DataRow titleRow in mDataTable.Rows)
            {
                global.Logger.ShowWarning(titleRow["key"].ToString() + " " + titleRow["mapTitle"].ToString()
                    + " " + titleRow["legendTitle"].ToString() + " " + titleRow["Scale_By"].ToString());
            }
            //for each map build the sql to spit the data out
            mDataCmd.CommandType = CommandType.Text;
            // The text is cleared and then grows by one statement per code, so the single command
            // returns one result set per measure, in the order of MeasureCodes.
            mDataCmd.CommandText = ""; 
            foreach (string MC in MeasureCodes )
            {
                // Only counties of the states in RegionStateFips are listed. A county with no
                // web_data row for this measure comes out of the left join with a null Strat_ID
                // and gets -1. Otherwise the observed or risk-adjusted rate, taken as 0 if null,
                // is multiplied by Scale_By, so 0.0025 with Scale_By 100000 maps as 250.
                mDataCmd.CommandText = mDataCmd.CommandText
                    + @"WITH CNTYcte as (SELECT [County_FIPS] FROM Lookup_County WHERE [State_FIPS] IN ("
                        + global.options.RegionStateFips
                    + @")) SELECT '" + MC + "' [key], County_FIPS [area],"
                    + @" CASE WHEN Strat_ID IS NULL THEN -1"
                    + @" ELSE CASE RA_Method WHEN 'no' THEN IsNull(observed_rate, 0) * Scale_By ELSE IsNull(risk_adjusted_rate, 0)* Scale_By END END [RateToMap] FROM CNTYcte"
                    + @" LEFT JOIN web_data wd ON wd.Strat_ID = CNTYcte.County_FIPS AND wd.MeasureCode = '" + MC + "'"
                    + @" JOIN web_measures ON Code = '" + MC + "'; ";
             }
            //making up the map output information
            {
                // The command has not been run here; BuildMap receives it alongside the titles
                // table.
                DrawMap qiMap = new DrawMap(TargetDirectory, global.options.WebAreaName);
                qiMap.BuildMap(MapDirectory, global.options.RegionStateFips , mDataCmd, mDataTable, "Summary Table");
            }
        }


        /// <summary>
        /// to write grouped Test maps of all states tagged for the SummaryTable
        /// </summary>
        public void TestAllMaps()
        {
            string QueryStrat = @"SELECT fips_state FROM [lookup_state]";
            // The single title row uses the key TestRate, the same key every generated rate row
            // carries.
            string QueryData = @"SELECT 'TestRate' AS [key],  'We are testing maps of all states' AS [mapTitle], "
                        + @"  'Test rate per capa' AS [legendTitle], 1 AS [Scale_By] ";
            SqlCommand mDataCmd = new SqlCommand(QueryStrat);
            mDataCmd.Connection = new SqlConnection(global.dsn);
            mDataCmd.Connection.Open();
            SqlDataReader StratReader = mDataCmd.ExecuteReader();
            StringBuilder strFips = new StringBuilder();
            while (StratReader.Read())
            {
                strFips.Append(StratReader[0].ToString() + ",");
            }
            StratReader.Close();
            mDataCmd.CommandText = QueryData;
            SqlDataAdapter mDataAda = new SqlDataAdapter(mDataCmd);
            DataTable mDataTable = new DataTable();
            mDataAda.Fill(mDataTable);
            mDataCmd.Connection.Close();
            // Drops the trailing comma appended in the read loop, then splits the list into one
            // FIPS code per state.
            string[] pFips = strFips.ToString().Substring(0, strFips.Length - 1).Split(',');
            DrawMap qiMap = new DrawMap(TargetDirectory, global.options.WebAreaName);
            foreach (string sFips in pFips)
            {
                // RAND seeded with CHECKSUM(NEWID()) draws a fresh value for each row, and 99 *
                // RAND + 1 truncated to tinyint gives each county a rate from 1 to 99.
                mDataCmd.CommandText = @"WITH CNTYcte as (SELECT County_FIPS FROM Lookup_County WHERE State_FIPS  = '" + sFips + @"' ) "
                    + @"SELECT 'TestRate' [key], County_FIPS [area], Cast( 99 * Rand( CHECKSUM(NEWID()))  + 1 As tinyint) [RateToMap] FROM CNTYcte;";
                // The same DrawMap and titles table serve every state; only the command text and
                // the state code change.
                qiMap.BuildMap(MapDirectory, sFips, mDataCmd, mDataTable, "");

            }

        }
        /// <summary>
        /// to get measure codes that used in Summary Table 
        /// </summary>
        /// <returns>series of the Measure Codes in String that separated by comma</returns>
        private string GetMeasureCodes()
        {
            StringBuilder codeStr = new StringBuilder("");
            //part of the query command where I am querying only the area QIs that are selected for the SummaryTable
            SqlCommand mCode = new SqlCommand("SELECT Code FROM web_measures wm INNER JOIN web_topic_measures wtm ON (wm.Code = wtm.M_Code) AND wm.MeasureType = 'QIArea' and wtm.Selected = 'Y'");
            mCode.Connection = new SqlConnection(global.dsn);
            mCode.Connection.Open();
            SqlDataReader mReader = mCode.ExecuteReader();
            while (mReader.Read())
            {
                codeStr.Append(mReader[0].ToString() + ",");
            }
            mReader.Close();
            mCode.Connection.Close();
            // With no rows this returns "" instead of trimming a comma; otherwise codes A and B
            // come back as "A,B".
            if (codeStr.Length == 0) return "";
            return codeStr.ToString().Substring(0, codeStr.Length - 1);
        }
    }//-----[endOf class MapMaker]

}//-----[endOf namespace QUALANIX]
