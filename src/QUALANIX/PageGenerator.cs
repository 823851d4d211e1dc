/*
 * Builds static HTML classification pages for quality topics, writing a public and a professional
 * page for each top-level topic under each of two benchmark modes (logged as IFM and NM).
 * GenerateQIWebPages opens one SqlConnection into the conn field and runs BuildBenchmarkData for
 * mode 1 and then mode 2. Each run reads the top-level topics and subtopics, asks
 * OutputClassificationTable for one sortable table per matching subtopic, joins the tables into
 * tabs, and writes T_{topic}_{A|B}.html into both target directories. SG must be assigned before
 * generation starts, because the page preamble and footer are loaded through it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace QUALANIX
{
    /// <summary>
    /// Holds the two output directories and the connection shared by one generation run; the query
    /// helpers take their connection as an argument.
    /// </summary>
    public class PageGenerator
    {
        string mPubTargDir;
        string mProTargDir;
        /// <summary>
        /// Must be set before GenerateQIWebPages; BuildBenchmarkData calls SG.LoadHTMLTemplate, and
        /// a null SG throws a NullReferenceException that is not a SqlException, so only the
        /// finally block there runs.
        /// </summary>
        public SiteGenerator SG;
        DataTable AllMeasures = new DataTable();
        DataTable AllRegions = new DataTable();
        /// <summary>
        /// Opened by GenerateQIWebPages and read by BuildBenchmarkData and the SubTopic objects it
        /// creates; it is open only for the duration of that call.
        /// </summary>
        SqlConnection conn;

        /// <summary>
        /// Only combines the paths; no directory is created or checked here, so a missing directory
        /// shows up later as a logged save failure.
        /// </summary>
        public PageGenerator(string WebsiteDirectory, string m_ProDir, string m_PubDir)
        {
            // Joined with a forward slash, e.g. WebsiteDirectory "site" and m_PubDir "pub" give
            // "site/pub".
            mPubTargDir = String.Format("{0}/{1}", WebsiteDirectory, m_PubDir);
            mProTargDir = String.Format("{0}/{1}", WebsiteDirectory, m_ProDir);
        }

        /// <summary>
        /// Turns line breaks and tabs into spaces, adds a space after '.', ',', ';' and '&gt;',
        /// then packs words greedily into lines shorter than maxLength, ending each line but the
        /// last with "&lt;br /&gt;". Example with "aa bb cc" and maxLength 6: " aa" (length 3),
        /// then 3+2+1=6 is not below 6 so the line breaks, then "bb cc" (length 5). The result is "
        /// aa&lt;br /&gt;bb cc", including the leading space.
        /// </summary>
        string wrap(string text, int maxLength)
        {
            text = text.Replace("\n", " ");
            text = text.Replace("\r", " ");
            text = text.Replace(".", ". ");
            text = text.Replace(">", "> ");
            text = text.Replace("\t", " ");
            text = text.Replace(",", ", ");
            text = text.Replace(";", "; ");
            text = text.Replace("<br>", " ");
            text = text.Replace(" ", " ");
            // The added spaces can create empty entries such as "a.  b", and the Length check
            // below skips them.
            string[] words = text.Split(' ');
            int length = 0;
            // maxLength must be positive: zero throws DivideByZeroException and a negative value
            // gives a negative capacity; the capacity is only an initial size.
            ArrayList buf = new ArrayList(text.Length/maxLength);
            String temp ="";
            foreach (string word in words)
            {                
                if (word.Length > 0)
                {
                    // A word at least maxLength long is never split; it goes onto a line of its
                    // own.
                    if (length + word.Length + 1 < maxLength)
                    {
                        temp += " " + word;
                        length += word.Length + 1;
                    }
                    else
                    {
                        buf.Add(temp + "<br />");
                        temp = word;
                        length = word.Length;
                    }
                }
            }
            if (temp != "") buf.Add(temp);

            string wrapped = "";
            foreach (string lines in buf)
            {
                wrapped += lines;
            }
            return wrapped;
        }

        /// <summary>
        /// Returns the selected regions ordered by id. A SqlException is shown through the logger
        /// and null is returned, so callers must check for null; other exceptions propagate.
        /// </summary>
        public DataTable GetRegions(SqlConnection conn)
        {
            DataTable dt = new DataTable();
            try
            {
                String sql = "SELECT DISTINCT R.region_id, region_title " +
                                    "FROM web_regions R " +
                                    "WHERE  R.Selected = 'Y' " +
                               "ORDER BY region_id";
                SqlDataAdapter da = new SqlDataAdapter(sql, conn);
                da.Fill(dt);
                return dt;
            }
            catch (SqlException e)
            {
                global.Logger.ShowError(e.Message);
                return null;
            }
        }

        /// <summary>
        /// The region id is bound as a parameter rather than concatenated into the SQL. A
        /// SqlException yields null in the same way as GetRegions.
        /// </summary>
        public DataTable GetHospitalsByRegion(string region_id, SqlConnection conn)
        {
            DataTable dt = new DataTable();
            try
            {
                String sql = "SELECT H.hospid, H.name " +
                                    "FROM web_regions R " +
                                    "INNER JOIN web_hospitals H ON H.region_id = R.region_id " +
                                    "WHERE  R.selected = 'Y' AND R.region_id = @region_id" +
                               " ORDER BY name";
                SqlDataAdapter da = new SqlDataAdapter(sql, conn);
                // A null region_id is sent as DBNull.Value, because a parameter whose value is a
                // null reference is not sent to the server at all.
                da.SelectCommand.Parameters.AddWithValue("@region_id", (object)region_id ?? DBNull.Value);
                da.Fill(dt);
                return dt;
            }
            catch (SqlException e)
            {
                global.Logger.ShowError(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Top-level topics are web_topics rows with a one-character code. The join keeps only
        /// topics that have at least one selected measure whose T_Code starts with that code and a
        /// dot; for example, topic "3" matches T_Code "3.2". DISTINCT removes the duplicates that
        /// several measures would produce, and the rows are ordered by seq.
        /// </summary>
        public DataTable GetMainTopics(SqlConnection conn)
        {
            DataTable qualityTopics = new DataTable();
            try
            {
                SqlDataAdapter da = new SqlDataAdapter(
                 "WITH TopicsCTE AS (SELECT code AS topic_id, [name], [title],[method],[seq] as TopSeq " +
                                  "FROM web_topics " +
                                  "WHERE LEN(Code) = 1) " +
                    "SELECT DISTINCT topic_id, [name], [title],[method],[TopSeq] " +
                        "FROM TopicsCTE " +
                        "JOIN web_topic_measures on (topic_id+'.') = SUBSTRING(T_Code,1,2) and selected = 'Y' " +
                        "ORDER BY TopSeq"
                , conn);
                da.Fill(qualityTopics);
                global.Logger.Log("Total Topics: " + qualityTopics.Rows.Count.ToString());

                return qualityTopics;
            }
            catch (SqlException e)
            {
                global.Logger.ShowError(e.Message);
                return null;
            }
        }
        /// <summary>
        /// Subtopics are codes longer than one character, grouped by their first character (the
        /// parent topic) and ordered by Seq. There is no selected-measure filter here; subtopics
        /// with no data are dropped later when OutputClassificationTable returns an empty builder.
        /// </summary>
        private DataTable GetTopicList(SqlConnection conn)
        {
            DataTable qualityTopics = new DataTable();
            try
            {
                SqlDataAdapter da = new SqlDataAdapter(
                 "SELECT Code AS Topic_ID, [Name], [Title], [Method] " +
                                  "FROM web_topics " +
                                  "WHERE LEN(Code) > 1 " +
                 "ORDER BY Substring(Code,1,1), Seq"
                , conn);
                da.Fill(qualityTopics);
                global.Logger.Log("Total Topics: " + qualityTopics.Rows.Count.ToString());

                return qualityTopics;
            }
            catch (SqlException e)
            {
                global.Logger.ShowError(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Mode 1 pages are written completely before mode 2 starts. A SqlException that escapes
        /// either run is shown, and the finally block closes the connection whatever exception
        /// occurs.
        /// </summary>
        public void GenerateQIWebPages()
        {
            try
            {
                conn = new SqlConnection(global.dsn);
                conn.Open();

                BuildBenchmarkData(1);
                BuildBenchmarkData(2);


            }
            catch (SqlException e)
            {
                global.Logger.ShowError(e.Message);
            }
            finally
            {
                if (conn != null && conn.State == ConnectionState.Open) conn.Close();
            }
        }

        /// <summary>
        /// bmark 1 gives files ending in _A and reads peer ratings; any other value gives _B files
        /// and reads national ratings. Public and professional files for one topic share the same
        /// tab script and differ only in their table bodies.
        /// </summary>
        private void BuildBenchmarkData(int bmark)
        {
            DataTable qualityTopics = GetMainTopics(conn);
            // A query error (null) or an empty topic list writes nothing for this mode.
            if (qualityTopics == null || qualityTopics.Rows.Count == 0) return;

            // If this is null or empty, each topic page is still written, but with only the
            // preamble and the footer.
            DataTable dsTopicList = GetTopicList(conn);
            // The shared head markup has content.css swapped for classtable.css. HDNG is a
            // placeholder for the JavaScript heading variable and is replaced with the topic name
            // when each file is written.
            string preamble = global.DOCTYPE
            + @"
<head>
" + global.PageHeadJS.Replace("content.css", "classtable.css") + @"
<script type=""text/javascript"" language=""javascript"" src=""../../../js/ie6.js""></script>
<script type=""text/javascript"" language=""javascript"" src=""../../../js/sortclass.js""></script>
<script type=""text/javascript"" language=""javascript"" src=""../../../js/classtable.js""></script>
</head>
<body class=""thrColLiqHdr"" onload=""createRequestObject();"">
<script type=""text/javascript"">var heading = 'HDNG';</script>
<script type=""text/javascript"" language=""javascript"" src=""../../../js/header.js""></script>
" + SG.LoadHTMLTemplate("Class_Header.html");

            string extension = SG.LoadHTMLTemplate("Class_Footer.html");


            // Index preselected in the compareGroup dropdown: 0 in mode 1 and 1 otherwise.
            string sel = "0";
            if (bmark == 2) sel = "1";
            foreach (DataRow topic in qualityTopics.Rows)
            {
                StringBuilder pageC = new StringBuilder("");
                StringBuilder proC = new StringBuilder("");
                // One-character top-level code used to pick out the subtopics below and to build
                // file names.
                string probe = topic["topic_id"].ToString();

                if (dsTopicList != null && dsTopicList.Rows.Count > 0)
                {
                    
                    // js collects per-tab click handlers, li the tab links, tabC and tabbm the
                    // public and professional tables, bmlist the measure-type keys, and heightFix
                    // the body of the fixS function.
                    StringBuilder js = new StringBuilder("<script type=\"text/javascript\" language=\"javascript\">\r\n\t$(function() {\r\n");

                    StringBuilder li = new StringBuilder("<ul class=\"tabNavigation\">\r\n");
                    StringBuilder tabC = new StringBuilder("");
                    StringBuilder tabbm = new StringBuilder("");
                    string bmlist = "";
                    StringBuilder heightFix = new StringBuilder("function fixS(oid) {\r\n");
                    foreach (DataRow row in dsTopicList.Rows)
                    {
                        string probe2 = row["topic_id"].ToString();
                        // A subtopic belongs to this topic when its first character equals the
                        // topic code, e.g. "3.1" under "3"; codes starting with "MAPS" are never
                        // tabbed.
                        if (!probe2.StartsWith("MAPS") && probe2.Substring(0, 1) == probe)
                        {
                            String name = (string)row["name"];
                            // Two objects for the same code: t feeds the public table and at the
                            // professional one.
                            SubTopic t = new SubTopic(conn, row["topic_id"].ToString(), 0);
                            SubTopic at = new SubTopic(conn, row["topic_id"].ToString(), 1);
                            global.Logger.Log("Processing Public Topic (" + (bmark == 1 ? "IFM" : "NM") + "): " + t.ID);

                            // Only the public table receives heightFix, yet the finished fixS is
                            // appended to both pages.
                            StringBuilder h = OutputClassificationTable(mPubTargDir, bmark, t, heightFix, probe);

                            // An empty result means no measures or no hospitals. The tab is then
                            // left out of both pages, because the professional table is only built
                            // inside this branch.
                            if (h.Length > 0)
                            {

                                string cbm = t.GetMeasureTypes();
                           
                                // Clicking the tab calls showkeys with this subtopic's measure
                                // types and focuses the hospital-name header link cH{seq}0 created
                                // in OutputClassificationTable.
                                js.Append("\t\t$('#tabbtn" + t.Sequence + "').click(function () { showkeys('" + cbm + "'); document.getElementById('cH" + t.Sequence + "0').focus(); });\r\n");
                                li.Append("<li><a id=\"tabbtn" + t.Sequence + "\" href=\"#tabs-" + t.Sequence + "\" >" + name + "</a></li>\r\n");
                                tabC.Append(h.ToString());

                                tabbm.Append(OutputClassificationTable(mProTargDir, bmark, at, null, probe).ToString());
                                global.Logger.Log("Processing Professional Topic (" + (bmark == 1 ? "IFM" : "NM") + "): " + t.ID);
                                if (bmlist.Length > 0) bmlist += ",";
                                // Builds a JavaScript array literal, e.g. two tabs with types X
                                // and Y give "'X','Y'".
                                bmlist += "'" + cbm + "'";
                            }
                        }
                    }
                    // Double quotes are backslash-escaped so the name can sit inside the
                    // double-quoted JavaScript strings below.
                    string nm = topic["name"].ToString().Replace("\"", "\\\"");
                    // This script block is deliberately left open. heightFix, appended right after
                    // it, supplies the closing </script>, so tscript must always be followed by
                    // heightFix.
                    string tscript = "<script type=\"text/javascript\">\r\n var keys=[" + bmlist + "];\r\n$(document).ready(function() {\r\n\tdocument.getElementById(\"topic_title\").innerHTML =\""
                       + nm + " <a href=\\\"javascript:HelpModal('" + probe + "', '2');\\\"><img src=\\\"../../../img/question.png\\\"  alt=\\\"additional information on " + nm + "\\\" width=\\\"20\\\" height=\\\"20\\\" border=\\\"0\\\"/></a>\";\r\n" +
                       "\tdocument.getElementById(\"topic_desc\").innerHTML =\"" + topic["title"].ToString().Replace("\"", "\\\"") + "\";\r\n" +
                        "\tdocument.getElementById(\"compareGroup\").selectedIndex = " + sel + ";\r\n" +
                        "});\r\n";
                    // Closes fixS(oid): it sets the height of element oid+"h" to the height of
                    // oid+"t" plus 10, matching the dT{seq}h and dT{seq}t rows built in
                    // OutputClassificationTable.
                    heightFix.Append("\tvar newHeight = $(\"#\" + oid + \"t\").height();\r\n\t$(\"#\" + oid + \"h\").css({ 'height': (newHeight + 10) });\r\n}\r\n</script>");
                    js.Append("\t});\r\n</script>\r\n");
                    li.Append("</ul>\r\n<div class=\"clearfloat\"></div>\r\n");
                    pageC.Append(js.ToString() + "<div id=\"tabs\">\r\n" + li.ToString() + tabC.ToString() + "</div>\r\n" + tscript + heightFix.ToString());
                    proC.Append(js.ToString() + "<div id=\"tabs\">\r\n" + li.ToString() + tabbm.ToString() + "</div>\r\n" + tscript + heightFix.ToString());
                }
                string nm2 = topic["name"].ToString().Replace("\"", "\\\"");
                // For example, topic "3" in mode 1 gives "{public dir}/T_3_A.html", and in mode 2
                // "T_3_B.html".
                string filename = string.Format("{0}/T_{1}_{2}.html", mPubTargDir, probe, (bmark == 1 ? "A" : "B"));
                try
                {
                    using (StreamWriter file = new StreamWriter(filename))
                    {
                        global.Logger.Log("Saving file " + filename);
                        file.Write(preamble.Replace("HDNG", nm2) + pageC.ToString() + extension);
                        file.Close();
                    }
                }
                catch
                {
                    global.Logger.LogVerbose("ERROR! Saving file " + filename);
                }
                // Same file name, written into the professional directory.
                filename = string.Format("{0}/T_{1}_{2}.html", mProTargDir, probe, (bmark == 1 ? "A" : "B"));
                
                try
                {
                    using (StreamWriter file = new StreamWriter(filename))
                    {
                        global.Logger.Log("Saving file " + filename);
                        file.Write(preamble.Replace("HDNG", nm2) + proC.ToString() + extension);
                        file.Close();
                    }
                }
                catch
                {
                    global.Logger.LogVerbose("ERROR! Saving file " + filename);
                }
            }
          
        }

        /// <summary>
        /// Returns one tab div holding a sortable table: a header row, a spacer row used by fixS,
        /// an unsorted body for benchmark rows and a sortable body for hospitals. It returns an
        /// empty builder when there are no measures or no hospitals. fixSize may be null, in which
        /// case no width-sync statements are added.
        /// </summary>
        private StringBuilder OutputClassificationTable(string TargetDirectory, int BmRun, SubTopic subTopic, StringBuilder fixSize, string topic_id)
        {
            StringBuilder page = new StringBuilder("");
            try
            {
                // On failure the returned error div is non-empty, so the caller still creates a
                // tab for this subtopic.
                subTopic.GetMeasureList();
            }
            catch (SqlException e)
            {
                global.Logger.ShowError("Error extracting Measure List for SubTopic ID " + subTopic.ID + ".  " + e.Message);

                if (subTopic.Connection != null && subTopic.Connection.State == ConnectionState.Open)
                    subTopic.Connection.Close();

                return new StringBuilder("<div>Error extracting Measure List</div>");
            }

            #region Image Declarations
            // Assigned again for every measure cell, because the image set depends on the measure
            // type.
            string IMG_BEST = null;
            string IMG_BETTER = null;
            string IMG_BELOW = null;
            string IMG_NREA = null;


            int nMeasure = subTopic.Measures.Rows.Count;
            int nHospital = subTopic.Hospitals.Rows.Count;

            page = new StringBuilder("");
            string tableHeader = "<div id=\"tabs-" + subTopic.Sequence + "\" style=\"min-height:10px;\">\r\n<div class=\"subsectionbody\">\r\n<div class=\"outerTable\">\r\n\t<div class=\"innerTable\">\r\n\t\t<table id=\"dT" + subTopic.Sequence + "\" class=\"data_table sortable\" cellspacing=\"0\" cellpadding=\"0\">\r\n";
            string tableFooter = "\t\t</table>\r\n\t</div>\r\n</div>\r\n</div>\r\n</div>\r\n";
            string tableHeadOpen = "\t\t\t<thead>\r\n";
            string tableHeadClose = "\t\t\t</thead>\r\n";
            string tableBodyOpen = "\t\t\t<tbody class=\"sort\">\r\n";
            string tableBodyClose = "\t\t\t</tbody>\r\n";
            // Hospital rows carry the hospital id as a class along with "hid"; benchmark rows use
            // the id as the element id instead.
            string rowHeader = "\t\t\t\t<tr class=\"{0} hid\">\r\n";
            string rowHighlight = "\t\t\t\t<tr id=\"{0}\">\r\n";
            string rowClose = "\t\t\t\t</tr>\r\n";
            string cellClose = "\t\t\t\t\t</td>\r\n";
            string nothingNew = "\t\t\t\t\t\t";
            string clsID = "\r\n";
            #endregion
            if (nMeasure > 0 && nHospital > 0)
            {
                // page1 is the header row dT{seq}t and page3 is the spacer row dT{seq}h with empty
                // cells w{seq}{i}; fixS and the fixSize statements depend on these ids.
                StringBuilder page1 = new StringBuilder(tableHeadOpen + "\t\t\t\t<tr id=\"dT" + subTopic.Sequence + "t\" class=\"header\">\r\n");
                StringBuilder page2 = new StringBuilder(tableBodyOpen);
                StringBuilder pageB = new StringBuilder("");
                StringBuilder page3 = new StringBuilder("\t\t\t\t<tr id=\"dT" + subTopic.Sequence + "h\" class=\"inserted\"> ");

                page1.Append("\t\t\t\t\t<th id=\"c" + subTopic.Sequence + "0\" style=\"width:18%;\"> <div class=\"dTh\"> " +
                    "<a id=\"cH" + subTopic.Sequence + "0\" href=\"#\" class=\"sortheader\" onclick=\"ts_resortTable(this);return false;\">Hospital Name<span sortdir=\"down\" class=\"sortarrow\">&nbsp;</span></a></div></th>\r\n");

                if (fixSize != null)
                    fixSize.Append("\t$(\"#c" + subTopic.Sequence + "0\").css({ 'width': $(\"#w" + subTopic.Sequence + "0\").innerWidth() });\r\n");
                page3.Append("<td id=\"w" + subTopic.Sequence + "0\" class=\"dTf\"></td>");

                // Becomes true when any measure type neither starts with "QI" nor equals
                // "Outcome"; while it stays false, the TOP10 and TOPIFM rows are dropped.
                bool containQI = false;
                int i = 1;
                // The measures split 70% of the width with integer division, e.g. 3 measures give
                // 23% each next to the 18% name column; nMeasure is positive here, so this cannot
                // divide by zero.
                int width = 70 / nMeasure;
                string strWidth = width + "";
                string cIdRoot = "c" + subTopic.Sequence;

                foreach (DataRow mr in subTopic.Measures.Rows)
                {
                    string mTypeRps = mr["MeasureType"].ToString();
                    string rpsId = mr["M_Code"].ToString();
                    // For example, T_Code "3.2" with Seq 4 gives "3_2_4".
                    string rpsId2 = mr["T_Code"].ToString().Replace(".", "_") + "_" + mr["Seq"].ToString();

                    if (!mTypeRps.StartsWith("QI") && !mTypeRps.Equals("Outcome"))
                        containQI = true;

                    string extMeasName = mr["WebName"].ToString();

                    // Every T_Code must contain a dot, or indexing [1] throws
                    // IndexOutOfRangeException; the same holds for subTopic.ID in the next line,
                    // whose second part is passed to showChart.
                    string[] spilter = mr["T_Code"].ToString().Split('.');
                    string cond = spilter[1];
                    string[] idParts = subTopic.ID.Split('.');

                    // The professional layout (DataType 1) adds a detail-table icon and uses the
                    // proImgs class.
                    page1.Append("\t\t\t\t\t<th id=\"" + cIdRoot + i + "\" style=\"width:" + strWidth + "%;\"> <div class=\"dTh\">" +
                        "<a href=\"#\" class=\"sortheader\" onclick=\"ts_resortTable(this);return false;\">" + extMeasName + "<span sortdir=\"up\" class=\"sortarrow\">&nbsp;</span></a></div>"
                        + (subTopic.DataType == 1 ? "<div class='proImgs'>" : "<div class='pubImgs'>")
                        + "<a href=\"javascript:showChart(" + idParts[1] + ",'" + rpsId + "',compare);\"><img src='../../../img/chart.png' width='25' height='25' align='left' border='0' alt=\"Bar chart of underlying data for this measure\" /></a>"
                        + (subTopic.DataType == 1 ? "<a href=\"javascript:godet('" + rpsId + "');\"><img src='../../../img/detail.png' width='25' height='25' align='left' border='0' alt=\"Table containing underlying data for this measure\" /></a>" : "")
                        + "<a href=\"javascript:HelpModal2('" + rpsId + "', '2','" + rpsId2 + "');\"><img src='../../../img/question.png' width='25' height='25' align='left' border='0' alt=\"Information on this measure\" /></a><br clear='left' /></div></th>\r\n");
                    page3.Append("<td id=\"w" + subTopic.Sequence + i + "\" class=\"dTf\"></td>");

                    
                    if (fixSize != null)
                        fixSize.Append("\t$(\"#c" + subTopic.Sequence + i + "\").css({ 'width': $(\"#w" + subTopic.Sequence + i + "\").innerWidth() });\r\n");
                    i++;
                }

                page1.Append(rowClose);
                page1.Append(page3.ToString() + "</tr>\r\n");
                page1.Append(tableHeadClose);

                // z counts only hospitals that produced measure cells; cell ids join z, j and the
                // hospital id, e.g. z 2, j 3 and "H7" give "23H7".
                int z = 1;
                StringBuilder allBMHospital = new StringBuilder();
                foreach (DataRow hospital in subTopic.Hospitals.Rows)
                {
                    string hospId = hospital["hospid"].ToString();
                    string hospName = hospital["hosp_name"].ToString();

                    // Mode 1 keeps the AVG and TOPIFM benchmarks and mode 2 keeps US and TOP10.
                    if (BmRun == 1 && (hospId.Equals("US") || hospId.Equals("TOP10"))) continue; // Purge benchmarks for IFM;
                    if (BmRun == 2 && (hospId.Equals("AVG") || hospId.Equals("TOPIFM"))) continue; // Purge benchmarks for NM;

                    // Purge benchmarks  when pure QI tables
                    if (!containQI && (hospId.Equals("TOP10") || hospId.Equals("TOPIFM"))) continue;

                    // Benchmark rows are collected in pageB, which goes into a separate nosort
                    // tbody so that sorting never moves them.
                    bool isBM = (hospId.Equals("US") || hospId.Equals("AVG") || hospId.Equals("TOP10") || hospId.Equals("TOPIFM"));
                    // The buffer is reused for each hospital, so it is cleared before the row is
                    // built.
                    allBMHospital.Length = 0;
                    if (isBM)
                    {
                        allBMHospital.Append(String.Format(rowHighlight, hospId) + "\t\t\t\t\t<th class='rth' id=\"RH" + hospId + "\" style=\"width:18%;\"><div class=\"dTh\" id=\"" + hospId + "\">" + hospName + "</div></th>\r\n");
                    }
                    else
                    {
                        allBMHospital.Append(String.Format(rowHeader, hospId) + "\t\t\t\t\t<th class='rth' id=\"RH" + hospId + "\" style=\"width:18%;\"><div class=\"dTh\">" + hospName + "</div></th>\r\n");
                    }

                    // Each cell's headers attribute lists its row header RH{hospId} and its column
                    // header c{seq}{j}.
                    string rhX = "RH" + hospId + " ";
                    // When this returns true, the rows of subTopic.CurrentHospitalMeasures are
                    // rendered in order; j pairs each row with header column j, so that order must
                    // match the order of Measures.
                    if (subTopic.GetMeasuresByHospital(hospId, BmRun.ToString()))
                    {
                        #region IF SUBTOPIC HAS PEER GROUIP
                        int j = 1;
                        int counter = 0;
                        string actualRating = null;

                        foreach (DataRow measure in subTopic.CurrentHospitalMeasures.Rows)
                        {
                            string midIfm1 =null;
                            string dscIfm1=null;
                            string codeIfm1= null;

                            string cId = z + "" + j + hospId;
                            string rowHtml =
                                "\t\t\t\t\t<td id=\"" + cId + "\" style=\"width:" + strWidth + "%;\" headers=\"" + rhX + cIdRoot + j + "\">\r\n" +
                                "\t\t\t\t\t\t";

                            // Despite its name, this holds the sort key written into the hidden
                            // div in front of each cell's visible content.
                            string denominaterValue = "0";

                            #region Extract Measure Info
                            string mType = measure["MeasureType"].ToString();
                            bool isBHL = measure["BetterHighLow"].Equals("H");
                            string mRpsId = measure["M_Code"].ToString();
                            int scale = (int)measure["Scale"];
                            #endregion

                            bool isNREA = false;
                            bool isSupNumerator = false;

                            // QI and Outcome measures use the "a" image set, whose middle grade
                            // reads "Average"; other measures use the plain set, where it reads
                            // "Better".
                            if ((mType.StartsWith("QI") || mType.Equals("Outcome")))
                            {
                                IMG_BEST = "<img src='../../../img/0a.gif' alt='Best' align='middle' />";
                                IMG_BETTER = "<img src='../../../img/1a.gif' alt='Average' align='middle' />";
                                IMG_BELOW = "<img src='../../../img/2a.gif' alt='Below Average' align='middle' />";
                                IMG_NREA = "<img src='../../../img/3a.gif' alt='Not Enough Data' align='middle' />";
                            }
                            else
                            {
                                IMG_BEST = "<img src='../../../img/0.gif' alt='Best' align='middle' />";
                                IMG_BETTER = "<img src='../../../img/1.gif' alt='Better' align='middle' />";
                                IMG_BELOW = "<img src='../../../img/2.gif' alt='Below Average' align='middle' />";
                                IMG_NREA = "<img src='../../../img/3.gif' alt='Not Enough Data' align='middle' />";
                            }

                            // -1 marks a missing numerator.
                            int rawNumerator = -1;
                            int rawDenominator = 0;
                            if (measure["observed_denominator"] != DBNull.Value)
                            {
                                rawDenominator = (int)measure["observed_denominator"];
                                // A threshold of 0 turns suppression off. For example, threshold
                                // 30 with denominator 12 suppresses the rating, which then shows
                                // as Not Enough Data.
                                if (global.options.WebDenominatorSuppression != 0 && rawDenominator < global.options.WebDenominatorSuppression)
                                    isSupNumerator = true;
                            }
                            if (measure["observed_numerator"] != DBNull.Value)
                            {
                                rawNumerator = (int)measure["observed_numerator"];
                                // A numerator of zero is never flagged. For example, threshold 5
                                // flags 3 but not 0; this flag only affects QIvolume cells.
                                if (global.options.WebNumeratorSuppression != 0 && rawNumerator < global.options.WebNumeratorSuppression && rawNumerator != 0)
                                    isNREA = true;
                            }


                            #region Pub/Pro = 0
                            if (subTopic.DataType == 0)
                            {
                                // Volume cells show the raw count. The sort key adds 1000000000 so
                                // that keys have equal digit counts when compared as text, e.g. 42
                                // gives "1000000042"; counts above 1147483647 would overflow int.
                                if (mType.Equals("QIvolume"))
                                {
                                    actualRating = "-99";
                                    // Benchmark rows and missing or flagged counts show the Not
                                    // Enough Data image with sort key 0.
                                    if (rawNumerator == -1 || isNREA || isBM)
                                    {
                                        codeIfm1 = IMG_NREA;
                                        denominaterValue = "0";
                                    }
                                    else
                                    {
                                        int val = 1000000000 + rawNumerator;
                                        denominaterValue = val + "";
                                        codeIfm1 = rawNumerator + "";
                                    }
                                }
                                else if (BmRun == 1)
                                {
                                    #region IFM
                                    // Mode 1 reads peer_rating and other modes read nat_rating;
                                    // the column must hold strings, or the cast throws
                                    // InvalidCastException.
                                    if (measure["peer_rating"] != DBNull.Value && !isSupNumerator)
                                        actualRating = (string)measure["peer_rating"];
                                    else
                                        actualRating = "0";

                                    // A missing risk-adjusted rate forces the Not Enough Data
                                    // rating even when a rating is present.
                                    double num = measure["risk_adjusted_rate"] == DBNull.Value ? -1 : Convert.ToDouble(measure["risk_adjusted_rate"]);
                                    if (num == -1)
                                        actualRating = "0";
                                    #endregion
                                }
                                else
                                {
                                    #region NM
                                    if (measure["nat_rating"] != DBNull.Value && !isSupNumerator)
                                        actualRating = (string)measure["nat_rating"];
                                    else
                                        actualRating = "0";

                                    double num = measure["risk_adjusted_rate"] == DBNull.Value ? -1 : Convert.ToDouble(measure["risk_adjusted_rate"]);
                                    if (num == -1)
                                        actualRating = "0";
                                    #endregion
                                }

								#region Assemble Content
								// Hidden sort keys are 1, 2 and 3 for the graded results, 7 for no
								// data and 8 for unrecognized ratings, so cells without data sort
								// after graded ones; "-1" and "0" render the same.
								switch (actualRating)
								{
									case "-99":
										rowHtml += "<div class='hid'>" + denominaterValue + "</div>" + codeIfm1;
										break;
									case "-1":
										rowHtml += "<div class='hid'>7</div>" + IMG_NREA;
										break;
									case "0":
										rowHtml += "<div class='hid'>7</div>" + IMG_NREA;
										break;
									case "1":
									case "better":
										rowHtml += "<div class='hid'>1</div>" + IMG_BEST;
										break;
									case "2":
									case "average":
										rowHtml += "<div class='hid'>2</div>" + IMG_BETTER;
										break;
									case "3":
									case "worse":
										rowHtml += "<div class='hid'>3</div>" + IMG_BELOW;
										break;
									default:
										rowHtml += "<div class='hid'>8</div>" + IMG_NREA;
										global.Logger.Log("UNKNOWN Rating: " + actualRating);
										break;
								}
								#endregion
                                // Counts the cells rendered for this hospital; it is compared with
                                // nMeasure after the loop.
                                counter++;
                            }
                            #endregion

                            #region PubPro = 1
                            else
                            {
                                if (mType.Equals("QIvolume"))
                                {
                                    actualRating = "-99";
                                    if (rawNumerator == -1 || isNREA || isBM)
                                    {
                                        codeIfm1 = IMG_NREA;
                                        denominaterValue = "0";
                                    }
                                    else
                                    {
                                        int val = 1000000000 + rawNumerator;
                                        denominaterValue = val + "";
                                        codeIfm1 = rawNumerator + "";
                                    }
                                }
                                else
                                {
                                    if (BmRun == 1)
                                    {
                                        if (measure["Peer_rating"] != DBNull.Value && !isSupNumerator)
                                            actualRating = (string)measure["Peer_rating"];
                                        else
                                            actualRating = "0";
                                    }
                                    else
                                    {
                                        if (measure["Nat_rating"] != DBNull.Value && !isSupNumerator)
                                            actualRating = (string)measure["Nat_rating"];
                                        else
                                            actualRating = "0";
                                    }

                                    // Benchmark rows show only the rate, without a grade image,
                                    // under rating "100" and key prefix "0.", unless the rate is
                                    // missing below.
                                    if (isBM)
                                        actualRating = "100";

                                    string mTypeIfm = measure["MeasureType"].ToString();
                                    double rISval = measure["risk_adjusted_rate"] == DBNull.Value ? -1 : Convert.ToDouble(measure["risk_adjusted_rate"]);
                                    double rIS_cl = measure["risk_adj_ci_low"] == DBNull.Value ? -1 : Convert.ToDouble(measure["risk_adj_ci_low"]);
                                    double rIS_ch = measure["risk_adj_ci_high"] == DBNull.Value ? -1 : Convert.ToDouble(measure["risk_adj_ci_high"]);

                                    // QI rates with scale above 1 are multiplied, e.g. 0.0123 with
                                    // scale 100 gives 1.23; the -1 marker is left unscaled.
                                    if ((mTypeIfm.StartsWith("QI") && scale > 1))
                                    {
                                        if (rISval != -1)
                                            rISval = rISval * scale;
                                        if (rIS_ch != -1)
                                            rIS_ch = rIS_ch * scale;
                                        if (rIS_cl != -1)
                                            rIS_cl = rIS_cl * scale;
                                    }

                                    // Rounding to four places leaves the -1 marker equal to -1, so
                                    // the checks below still detect it.
                                    rISval = Math.Round(rISval, 4);
                                    rIS_cl = Math.Round(rIS_cl, 4);
                                    rIS_ch = Math.Round(rIS_ch, 4);

                                    if (rISval == -1)
                                        actualRating = "0";

                                    // The visible text is "-" when there is no usable rating. For
                                    // non-benchmark QI and Outcome cells with both bounds present,
                                    // the interval is added, e.g. "1.23 (0.9,1.6)".
                                    midIfm1 = actualRating.Equals("0") || rISval == -1 ? "-" : rISval + "";
                                    denominaterValue = actualRating.Equals("0") || rISval == -1 ? "0" : rISval + "";

                                    if (!midIfm1.Equals("-") && !isBM)
                                    {
                                        if (mType.StartsWith("QI") || mType.Equals("Outcome"))
                                        {
                                            if (measure["risk_adj_ci_low"] != DBNull.Value && measure["risk_adj_ci_high"] != DBNull.Value)
                                                midIfm1 = midIfm1 + " (" + rIS_cl + "," + rIS_ch + ")";
                                        }
                                    }

                                    // When higher is better ("H"), the key becomes 1000 minus the
                                    // rate so that an ascending sort lists higher rates first. For
                                    // example, 85.5 gives "0914.5000" with "H" and "0085.5000"
                                    // otherwise, and rating 1 then yields "1.0914.5000".
                                    if (isBHL && !denominaterValue.Equals("0"))
                                        denominaterValue = String.Format("{0:0000.0000}", 1000 - rISval);
                                    else if (!denominaterValue.Equals("0"))
                                        denominaterValue = String.Format("{0:0000.0000}", rISval);
                                }

                                #region Assemble Content
								// As in the public branch, but each key carries the rating prefix
								// followed by the rate, so cells sort by grade first and by rate
								// within a grade.
								switch (actualRating)
								{
									case "-99":
										rowHtml += "<div class='hid'>" + denominaterValue + "</div>" + codeIfm1;
										break;
									case "-1":
										rowHtml += "<div class='hid'>7." + denominaterValue + "</div>" + IMG_NREA;
										break;
									case "0":
										rowHtml += "<div class='hid'>7." + denominaterValue + "</div>" + IMG_NREA;
										break;
									case "100":
										rowHtml += "<div class='hid'>0." + denominaterValue + "</div>" + midIfm1;
										break;
									case "1":
									case "better":
										rowHtml += "<div class='hid'>1." + denominaterValue + "</div>" + IMG_BEST + "<br />" + midIfm1;
										break;
									case "2":
									case "average":
										rowHtml += "<div class='hid'>2." + denominaterValue + "</div>" + IMG_BETTER + "<br />" + midIfm1;
										break;
									case "3":
									case "worse":
										rowHtml += "<div class='hid'>3." + denominaterValue + "</div>" + IMG_BELOW + "<br />" + midIfm1;
										break;
									default:
										rowHtml += "<div class='hid'>8</div>" + IMG_NREA;
										break;
								}
								#endregion
                                counter++;
                            }
                            #endregion

                            rowHtml += clsID + cellClose;

                            allBMHospital.Append(rowHtml);
                            j++;
                        }
                        // Fewer cells than header columns is only logged, and only when verbose
                        // logging is on.
                        if (counter != nMeasure && global.options.VerboseLog)
                        {
                            global.Logger.LogVerbose("Missing Measure: " + subTopic.ID + " for Hospital: " + hospId);
                        }
                        z++;
                        #endregion
                    }
                    else
                    {
                        // One cell spans all measure columns; z is not advanced for such
                        // hospitals.
                        allBMHospital.Append("<td colspan='" + nMeasure + "'>Measures Missing for this Hospital.</td>");
                    }
                    allBMHospital.Append(rowClose);

                    if (isBM)
                        pageB.Append(allBMHospital);
                    else
                        page2.Append(allBMHospital);
                }


                page2.Append(tableBodyClose);
                // The benchmark tbody is emitted only when there is at least one benchmark row,
                // and it always precedes the sortable body.
                page.Append(tableHeader + page1 + (pageB.Length > 0 ? "\t\t\t<tbody class=\"nosort bmhead\">\r\n" + pageB.ToString() + tableBodyClose : "") + page2 + tableFooter);
            }
            else
            {
                // An empty builder tells BuildBenchmarkData to omit this tab.
                page.Length = 0;
                global.Logger.Log("EMPTY CLASS TAB: " + subTopic.Name + " | " + subTopic.Title + " | " + subTopic.Sequence);
            }

            return page;
        }
    }
}
