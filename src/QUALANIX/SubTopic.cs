/*
 * Loads one report subtopic from SQL Server and serves its data as DataTables that the screens
 * read. The constructor reads the subtopic's header fields and fills the hospital list. The
 * measure list, the per-measure hospital results and the per-hospital measure results load only
 * when their methods are called, and each one clears and refills its own table. All queries share
 * the one SqlConnection passed in. On a SqlException, most methods log the error and close that
 * connection if it was open.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace QUALANIX
{
    public class SubTopic
    {
        private string m_ID;
        private Int32 m_DataType;
        private string m_Sequence;
        private string m_Name;
        private string m_Description;
        private string m_Title;
        private SqlConnection m_Conn;
        /// <summary>
        /// The three tables are created once and reused: the loaders clear their rows and fill
        /// again, so a caller holding a table reference sees the new rows.
        /// </summary>
        private DataTable m_Measures = new DataTable();
        private DataTable m_Hospitals = new DataTable();
        private DataTable m_CurrentHospitalMeasures = new DataTable();

        public string ID
        {
            get { return m_ID; }
        }

        public Int32 DataType
        {
            get { return m_DataType; }
            set { m_DataType = value; }
        }

        public string Sequence
        {
            get { return m_Sequence; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public string Description
        {
            get { return m_Description; }
        }

        public string Title
        {
            get { return m_Title; }
        }

        public SqlConnection Connection
        {
            get { return m_Conn; }
            set { m_Conn = value; }
        }

        public DataTable Measures
        {
            get { return m_Measures; }
        }

        public DataTable Hospitals
        {
            get { return m_Hospitals; }
        }

        public DataTable CurrentHospitalMeasures
        {
            get { return m_CurrentHospitalMeasures; }
        }

        public SubTopic(SqlConnection conn, string subtopicid, Int32 datatype)
        {
            m_Conn = conn;
            m_ID = subtopicid;
            m_DataType = datatype;

            try
            {
                // The parent topic is the row whose Code is the first character of this subtopic's
                // code, and its name becomes Title; a subtopic coded B2, for example, takes its
                // title from topic B.
                SqlDataAdapter subtopicDataAdapter = new SqlDataAdapter("SELECT ST.Seq,ST.[name],PTO.[Name] as Title,ST.[method] FROM web_topics ST inner join web_topics PTO on PTO.Code = substring(ST.Code,1,1) WHERE ST.code = @Code", m_Conn);
                subtopicDataAdapter.SelectCommand.Parameters.AddWithValue("@Code", m_ID ?? "");
                DataTable subtopicDataTable = new DataTable();
                subtopicDataAdapter.Fill(subtopicDataTable);

                // Exactly one matching row is expected; with none, Rows[0] throws an
                // IndexOutOfRangeException, which the SqlException handler below does not catch.
                m_Sequence = subtopicDataTable.Rows[0]["Seq"].ToString();
                m_Name = subtopicDataTable.Rows[0]["name"].ToString();
                m_Title = subtopicDataTable.Rows[0]["title"].ToString();
                m_Description =  subtopicDataTable.Rows[0]["method"].ToString();
            }
            catch (SqlException SQLex)
            {
                @global.Logger.ShowError("Error extracting Measure List for SubTopic ID " + m_ID + ".  " + SQLex.Message);
                if (m_Conn != null && m_Conn.State == ConnectionState.Open)
                {
                    m_Conn.Close();
                }
            }
            // Runs even when the header query failed, so the hospital list can load while the
            // header fields stay null.
            try
            {
                GetHospitalList(datatype); 
            }
            catch (SqlException SQLex)
            {
                @global.Logger.ShowError("Error extracting hospitals with measures for SubTopic ID " + m_ID + ".  " + SQLex.Message);
                if (m_Conn != null && m_Conn.State == ConnectionState.Open)
                {
                    m_Conn.Close();
                }
            }

        }

        /// <summary>
        /// The constructor does not call this, so callers load the selected measures themselves,
        /// ordered by Seq; a SqlException is not caught and reaches the caller.
        /// </summary>
        public void GetMeasureList()
        {
            m_Measures.Clear(); 
            SqlDataAdapter measuresDataAdapter = new SqlDataAdapter("SELECT wtm.T_Code,wtm.M_Code,wtm.Seq,wm.[Source],[WebName],[Method],wm.[scale_by] AS [Scale],wm.[BetterHighLow],wm.[MeasureType] FROM  web_topic_measures wtm INNER JOIN web_measures wm ON Code= wtm.M_Code WHERE wtm.T_Code = @Code AND wtm.selected='Y' " +
                " ORDER BY wtm.Seq", Connection);
            measuresDataAdapter.SelectCommand.Parameters.AddWithValue("@Code", m_ID ?? "");
            measuresDataAdapter.Fill(m_Measures);
        }
   
        private void GetHospitalList(Int32 datatype)
        {  
            // Apostrophes in names become the HTML entity &#39;, so Children's Hospital arrives as
            // Children&#39;s Hospital.
            SqlCommand hospitalListCommand = new SqlCommand("SELECT web_id, hospid, REPLACE([name], '''', '&#39;') AS hosp_name FROM web_hospitals ORDER by name Asc", m_Conn);
            
            SqlDataAdapter hospitalListAdapter = new SqlDataAdapter(hospitalListCommand);

            hospitalListAdapter.Fill(m_Hospitals);
            
            if (datatype == 1) // for provider data, add US, AVG, TOP10, TOPIFM aggregate options
            {
                // The benchmark rows are appended after the name-sorted hospitals and set their
                // columns by position, matching web_id, hospid and hosp_name in the query above;
                // AVG carries -2 in web_id and the other three carry -1.
                DataRow hRow;
                hRow = Hospitals.NewRow();
                hRow[0] = -1;
                hRow[1] = "US";
                hRow[2] = "Nationwide Mean";
                Hospitals.Rows.Add(hRow);
                hRow = Hospitals.NewRow();
                hRow[0] = -2;
                hRow[1] = "AVG";
                hRow[2] = @global.options.WebAreaName + " Mean";
                Hospitals.Rows.Add(hRow);
                hRow = Hospitals.NewRow();
                hRow[0] = -1;
                hRow[1] = "TOP10";
                hRow[2] = "Nationwide Best 10%";
                Hospitals.Rows.Add(hRow);
                hRow = Hospitals.NewRow();
                hRow[0] = -1;
                hRow[1] = "TOPIFM";
                hRow[2] = @global.options.WebAreaName + " Best 10%";
                Hospitals.Rows.Add(hRow);
            }
        }

        public void GetHospitalsByMeasure(string MsrCode, Int32 BmRun)
        {
            try
            {
                // Clear keeps the columns left by the constructor's hospital list, and Fill with
                // the default MissingSchemaAction adds this query's columns beside them, so old
                // columns such as web_id stay null in the new rows.
                m_Hospitals.Clear();
               
                            
                    // The CTE restricts web_data to one measure, and the LEFT JOIN keeps every
                    // hospital, with null data columns when it has no result. Each UNION branch
                    // adds a benchmark row whose name starts with a space, which places it ahead
                    // of hospital names in ORDER BY hosp_name; UNION also drops fully duplicate
                    // rows.
                    SqlCommand hospitalsByMeasureCommand = new SqlCommand("WITH WD as " + 
                        "(SELECT * FROM web_data WHERE MeasureCode = @MsrCode) " +
                        "SELECT wh.name as hosp_name, wh.hospid as hosp_id, WD.* FROM web_hospitals wh LEFT outer JOIN WD on WD.STRAT_ID = wh.hospid " +
                        "UNION SELECT ' Nationwide Mean', 'US', * FROM web_data WHERE MeasureCode = @MsrCode and (strat_id = 'US')" +
                        "UNION SELECT ' ' + @AreaName + ' Mean', 'AVG', * FROM web_data WHERE MeasureCode = @MsrCode and (strat_id = 'AVG')" +
                        "UNION SELECT ' Nationwide Best 10%', 'TOP10', * FROM web_data WHERE MeasureCode = @MsrCode and (strat_id = 'TOP10')" +
                        "UNION SELECT  ' ' + @AreaName + ' Best 10%', 'TOPIFM', * FROM web_data WHERE MeasureCode = @MsrCode and (strat_id = 'TOPIFM') " +
                        "ORDER BY hosp_name", m_Conn);
                    hospitalsByMeasureCommand.Parameters.AddWithValue("@MsrCode", MsrCode ?? "");
                    hospitalsByMeasureCommand.Parameters.AddWithValue("@AreaName", @global.options.WebAreaName ?? "");
                    SqlDataAdapter hospitalsByMeasureAdapter = new SqlDataAdapter(hospitalsByMeasureCommand);

                    hospitalsByMeasureAdapter.Fill(m_Hospitals);
                
            }
            catch (SqlException SQLex)
            {
                @global.Logger.ShowError("Error extracting hospitals with measures for Measure Code " + MsrCode + ".  " + SQLex.Message);
                if (m_Conn != null && m_Conn.State == ConnectionState.Open)
                {
                    m_Conn.Close();
                }
            }
        }

          // Retrieve measures that should apply to specific hosp_id
        public Boolean GetMeasuresByHospital(string hospid, string BMRun)
        {
            try
            {
                m_CurrentHospitalMeasures.Clear();

                // Each selected measure is left joined to the web_data rows whose Strat_ID is
                // hospid: a measure with no row still appears once with null data columns, and one
                // with several rows appears once per row. Passing US returns the nationwide
                // figures in the same shape.
                string querystring = "SELECT * FROM (SELECT wtm.T_Code,wtm.M_Code,wtm.Seq,wm.[Source],wtm.selected, wm.BetterHighLow, wm.MeasureType, wm.scale_by AS SCALE " +
                    "FROM    web_topic_measures wtm INNER JOIN web_measures wm ON Code= wtm.M_Code    WHERE wtm.T_Code=@Code AND wtm.selected='Y' " +
                    ") A LEFT JOIN (SELECT wr.* FROM web_data wr WHERE wr.Strat_ID=@HospID) B " +
                    " ON A.M_Code = B.MeasureCode ORDER BY A.Seq"; 
                    


                SqlDataAdapter da = new SqlDataAdapter(querystring, m_Conn);
                da.SelectCommand.Parameters.AddWithValue("@Code", m_ID ?? "");
                da.SelectCommand.Parameters.AddWithValue("@HospID", hospid ?? "");

                da.Fill(m_CurrentHospitalMeasures);
                da.Dispose();
                // True means the table was refilled; false means a SqlException was logged and the
                // table may be empty.
                return true;
            }
            catch (SqlException SQLex)
            {
                @global.Logger.ShowError("Error extracting Measure List for HospID " + hospid + " for SubTopic ID " + ID + ".  " + SQLex.Message);


                if (m_Conn != null && m_Conn.State == ConnectionState.Open)
                {
                    m_Conn.Close();
                }

                return false;
            }
  
        }
        /// <summary>
        /// Sums up the selected measures' types as a key of up to three letters, always in the
        /// order X, P, O: X when any type is outside the known ones, P for Process, O for the
        /// outcome and rate types, and nothing for QIvolume. Types Ratio, Process and QIvolume give
        /// PO; only volume measures give an empty string.
        /// </summary>
        public string GetMeasureTypes()
        {
            
            SqlDataReader rMeasTypes = null;
            SqlCommand hMeasTypesCmd = null;
            string rkey = "";
            string ckey = "";
            string hkey = "";
            bool openedHere = false;

            try
            {
                string strMeasTypes = "SELECT distinct MeasureType FROM [web_topic_measures] wtm INNER JOIN [web_measures] wm on M_code = [Code] WHERE T_Code = @Code and wtm.[selected] = 'Y'";
                hMeasTypesCmd = new SqlCommand(strMeasTypes, m_Conn);
                hMeasTypesCmd.Parameters.AddWithValue("@Code", m_ID ?? "");

                // ExecuteReader needs an already open connection, unlike the Fill calls, which
                // open and close a closed one themselves; a closed connection is opened here and
                // closed again in the finally block.
                if (m_Conn != null && m_Conn.State == ConnectionState.Closed)
                {
                    m_Conn.Open();
                    openedHere = true;
                }
                rMeasTypes = hMeasTypesCmd.ExecuteReader();

                while (rMeasTypes.Read())
                {
                    string r = rMeasTypes.GetString(0);
                    // Each key is a fixed letter, so several types mapping to the same key leave
                    // it unchanged, and the keys found before a failure are still returned.
                    switch (r)
                    {
                        case "QIprovider":
                        case "QIcomposite":
                        case "Outcome":
                        case "Ratio":
                            // Outcome / Rate
                            hkey = "O";
                            break;
                        case "Process":
                            // Process
                            ckey = "P";
                            break;
                        case "QIvolume":
                            // Volume
                            break;
                        default:
                            rkey = "X";
                            break;
                    }
                }
            }
            catch (SqlException SQLex)
            {
                @global.Logger.ShowError("Error extracting Measure Types for ratings keys for Measure ID: " + m_ID + ".  " + SQLex.Message);
                
            }
            finally
            {
                // The reader is closed whether or not the query failed, which frees the shared
                // connection for the next command.
                if (rMeasTypes != null)
                {
                    rMeasTypes.Close();
                }
                if (openedHere && m_Conn.State == ConnectionState.Open)
                {
                    m_Conn.Close();
                }
            }
            return rkey + ckey + hkey;
        }

    }
}
