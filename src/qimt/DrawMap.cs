/*
 * Turns per-county rates into report pages and rendered county maps. Rows of area code, key and
 * rate are grouped into parallel per-key lists. The lists are padded and trimmed to the counties
 * that Lookup_County lists for the chosen states, then split into rate classes by ListGroup. Each
 * key becomes an HTML map page, an HTML table page and a map definition that the external shp2img
 * program renders to a GIF. A non-empty button text adds per-measure HTML and CSV summary tables
 * and a combined page built from AllMaps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data.SqlClient;
using System.Data;
using System.Diagnostics;
using QUALANIX;

namespace qimt
{
    /// <summary>
    /// One instance carries the output root, the area title and the state filter between calls.
    /// AllMaps is only ever appended to, so maps from several BuildMap calls on the same instance
    /// all land on the combined page.
    /// </summary>
    class DrawMap
    {
        /// <summary>
        /// Output root; each map folder path is formed by plain concatenation RootDir + MapDir, so
        /// any separator between them must already be in one of the two strings.
        /// </summary>
        string RootDir = "";
        /// <summary>
        /// Comma-separated state codes, possibly single-quoted, set by the main BuildMap.
        /// AddStateParameters, the TestRate file name and the map filter expression all read it.
        /// Substring(1, 2) in those places takes the two characters after a leading quote, so '06'
        /// gives 06.
        /// </summary>
        string State_Fips = "";
        /// <summary>
        /// Already HTML-encoded in the constructor, so it is concatenated into markup without
        /// encoding it again.
        /// </summary>
        string AreaTitle = "";
        /// <summary>
        /// Relative to global.ProgramFiles; the working map file thisMap.map, the shapeFiles data,
        /// fontset.txt and bin\shp2img are all looked up under it.
        /// </summary>
        String workDir = @"Map_Files\";
        /// <summary>
        /// Map sections collected for every key in the avoidable-stays layout and written out by
        /// PrintAllMapPage; nothing in this class clears it.
        /// </summary>
        StringBuilder AllMaps = new StringBuilder();
        /// <summary>
        /// Scratch buffer, reset at the start of each key and reused for both the page body and the
        /// AllMaps section.
        /// </summary>
        StringBuilder CurrentMap = new StringBuilder();

        /// <summary>
        /// Only stores the target folder and the encoded area name; State_Fips stays empty until a
        /// BuildMap overload that takes data runs.
        /// </summary>
        public DrawMap(string TargetDir, string AreaName)
        {
            RootDir = TargetDir;
            AreaTitle = HtmlEncode(AreaName);
        }

        /// <summary>
        /// Tail of a page heading: callers first write &lt;h1&gt;Title &lt;a href=...&gt;. This
        /// string supplies the help icon, closes the link and heading, and opens the sectionbody
        /// div that the callers close after the page content.
        /// </summary>
        string MapPageTop = @"<img src=""../../../img/question.png"" width=""20"" height=""20"" border=""0"" alt=""Click here for additional information."" /></a></h1>
<div class=""sectionbody""><br class=""clearfloat"" />
  <div style='float:left; margin:6px 10px'><button type='button' class='btnRptSel' onClick='idSelect(""MAPS"")'> Select Report for Copying </button> Use the Edit menu to Copy and Paste to another application.</div>
  <div style='float:right;margin:6px 10px'><button type='button' class='btnRptSel' onClick='history.back()'>&nbsp;&nbsp;&lt; Back&nbsp;</button></div><br class='clearfloat' />
";


        /// <summary>
        /// Uses the configured web map size. This overload and the next take width before height,
        /// while the two dictionary overloads take height before width.
        /// </summary>
        public void BuildMap(String MapDir, String userState, SqlCommand cmd, DataTable dtMapTitle, String btnText)
        {
            BuildMap(MapDir, userState, cmd, dtMapTitle, btnText, global.options.WebMapWidth, global.options.WebMapHeight);
        }

        /// <summary>
        /// Runs the caller's query, which must return the columns area, key and RateToMap, possibly
        /// over several result sets. The grouped lists go to the main overload. A connection is
        /// created from global.dsn only when the command has none.
        /// </summary>
        public void BuildMap(String MapDir, String userState, SqlCommand cmd, DataTable dtMapTitle, String btnText, double mapWidthpx, double mapHeightpx)
        {
            // Parallel lists per key: areas[key][i] is the county whose rate is rates[key][i], so
            // every add or remove must touch both lists at the same index.
            Dictionary<string, List<double>> rates = new Dictionary<string, List<double>>();
            Dictionary<string, List<string>> areas = new Dictionary<string, List<string>>();
            string val;
            SqlDataReader reader = null;

            if (cmd.Connection == null)
            {
                cmd.Connection = new SqlConnection(global.dsn);
            }
            try
            {
                cmd.Connection.Open();
                reader = cmd.ExecuteReader();

                global.Logger.LogVerbose("Map CMD Data");
                val = "0";
                // Walks successive result sets; the outer loop keeps going while the current set
                // reports rows.
                while (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        val = (reader["area"]).ToString();
                        // Restores a lost leading zero on four-digit codes, so area 1001 becomes
                        // 01001; only one zero is ever added.
                        if (val.Length < 5)
                        {
                            val = "0" + val;
                        }

                        //These are used because the file of county shapes doesn't fit our numbers at these locations
                        if (val == "12025")
                        {
                            val = "12086";
                        }
                        else if (val == "30113")
                        {
                            val = "30111";
                        }

                        string key = reader["key"].ToString();
                        double rate = Convert.ToDouble(reader["RateToMap"]);
                        // A key gets its pair of lists the first time it is seen, so every key
                        // that reaches the main overload has both lists.
                        if (!areas.ContainsKey(key))
                        {
                            areas.Add(key, new List<String>());
                            rates.Add(key, new List<double>());
                        }
                        if (val != "0")
                        {
                            areas[key].Add(val);
                            // NaN rates are stored as 0 so the rate list keeps exactly one entry
                            // per stored county.
                            if (!double.IsNaN(rate)) rates[key].Add(rate);
                            else rates[key].Add(0);
                        }

                        global.Logger.LogVerbose(val + " " + key + " " + rate.ToString());

                    }
                    reader.NextResult();
                }

                global.Logger.ShowWarning("Map Done Collecting Data");

                // Closed here on success; the finally block covers the error paths.
                cmd.Connection.Close();
            }
            catch (SqlException ex)
            {
                // On a database error nothing is drawn: the query text and the error are logged
                // and the method returns.
                global.Logger.ShowQuery("getting hospital data", cmd.CommandText);
                global.Logger.ShowError(ex);
                return;

            }
            catch (Exception e)
            {
                // Any other failure is only logged, and drawing still goes ahead below with
                // whatever rows were collected before it.
                global.Logger.ShowError(e);
            }
            finally
            {
                if (cmd.Connection != null && cmd.Connection.State != System.Data.ConnectionState.Closed)
                {
                    cmd.Connection.Close();
                }

            }

            // Height comes before width here because the target overload's parameters are ordered
            // height first.
            BuildMap(MapDir, userState, rates, areas, dtMapTitle, btnText, mapHeightpx, mapWidthpx);

        }

        /// <summary>
        /// Entry point for callers that already hold grouped lists; it fills in the configured map
        /// height and width.
        /// </summary>
        public void BuildMap(String MapDir, String userState, Dictionary<string, List<double>> rates, Dictionary<string, List<string>> areas, DataTable dtMapTitle, String btnText)
        {
            BuildMap(MapDir, userState, rates, areas, dtMapTitle, btnText, global.options.WebMapHeight, global.options.WebMapWidth);

        }




        /// <summary>
        /// Does the per-key work. It pads and trims the lists to the state's counties, loads county
        /// names and clears the output folder, and may write the summary reports. Then, for each
        /// key, it writes m_KEY.html and t_KEY.html and renders m_KEY.gif. The areas and rates
        /// dictionaries are changed in place. One outer catch surrounds the key loop, so a failure
        /// for one key ends the loop for all later keys.
        /// </summary>
        public void BuildMap(String MapDir, String userState, Dictionary<string, List<double>> rates, Dictionary<string, List<string>> areas, DataTable dtMapTitle, String btnText, double mapHeightpx, double mapWidthpx)
        {
            // Without the Map_Files folder nothing can be rendered, so the method logs and returns
            // before touching the database or the output folder.
            DirectoryInfo dirInfo = new DirectoryInfo(global.ProgramFiles + workDir);
            if (!dirInfo.Exists)
            {
                global.Logger.ShowError("The folder of files for the Mapping Tool is missing (Map_Files).");
                return;
            }
            string outpath = RootDir + MapDir;
            List<string> Counties = new List<string>();
            // Must be set before the first AddStateParameters call below, which reads it to bind
            // the state filter parameters.
            this.State_Fips = userState;

            // get the specific counties that we need
            SqlConnection db = new SqlConnection(global.dsn);
            db.Open();

            SqlCommand selCmd = null;

            selCmd = new SqlCommand();
            selCmd.Connection = db;
            // State codes are bound as @state0, @state1 and so on by AddStateParameters rather
            // than being written into the SQL text.
            selCmd.CommandText = @"SELECT [County_FIPS] FROM Lookup_County WHERE [State_FIPS] IN (" + AddStateParameters(selCmd) + ")";

            SqlDataReader rsReader = selCmd.ExecuteReader();

            int fld = rsReader.GetOrdinal("County_FIPS");
            while (rsReader.Read())
            {
                try
                {
                    Counties.Add((string)rsReader.GetSqlString(fld));
                }
                catch
                {
                    // nothing, reading raw county fips means we have to skip nulls
                }
            }// end of rsReader
            rsReader.Close();
            db.Close();

            // two things: first make sure out lists have rates for all the counties
            Counties.Sort();
            foreach (string key in areas.Keys)
            {
                foreach (string county in Counties)
                {
                    if (!areas[key].Contains(county))
                    {
                        areas[key].Add(county);
                        rates[key].Add(-1);
                    }
                }
            }

            // second get rid of anything that's not in the state we want (this might be a territory or not)
            foreach (string key in areas.Keys)
            {
                // Codes to drop are gathered first because a list cannot be changed while foreach
                // walks it; these are counties outside the selected states.
                List<string> removes = new List<string>();
                foreach (string county in areas[key])
                {
                    if (!Counties.Contains(county))
                    {
                        removes.Add(county);
                    }
                }

                foreach (string county in removes)
                {
                    // Removes every occurrence, not just the first. It deletes from both lists at
                    // the same index so the county-rate pairing holds; duplicates of a kept county
                    // are left alone.
                    int remIndex = areas[key].IndexOf(county);
                    while (remIndex > -1)
                    {
                        areas[key].RemoveAt(remIndex);
                        rates[key].RemoveAt(remIndex);
                        remIndex = areas[key].IndexOf(county);
                    }

                }
            }


            // County codes and names for the selected states, read once and used by every key: for
            // the county legend under the map and for the code-to-name lookup on the table page.
            DataTable dtStates = new DataTable();
            dtStates.Columns.Add("county_fips");
            dtStates.Columns.Add("county_name");

            SqlCommand cmd = new SqlCommand();
            String mySelect = @"SELECT [County_FIPS], [County_Name] From Lookup_County WHERE [State_FIPS] IN (" + AddStateParameters(cmd) + ")";
            cmd.CommandText = mySelect;

            cmd.Connection = new SqlConnection(global.dsn);



            try
            {
                SqlDataReader reader = null;
                cmd.Connection.Open();

                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    DataRow myRow = dtStates.NewRow();
                    myRow["county_fips"] = reader["County_FIPS"].ToString();
                    myRow["county_name"] = reader["County_Name"].ToString();
                    dtStates.Rows.Add(myRow);
                }

            }
            catch (SqlException ex)
            {
                // On failure the table just stays short or empty and building continues; the table
                // page then shows raw codes instead of names.
                global.Logger.ShowQuery("getting state fips table", cmd.CommandText);
                global.Logger.ShowError(ex);
            }
            finally
            {
                cmd.Connection.Close();
            }


            try
            {
                DirectoryInfo output = new DirectoryInfo(outpath);
                if (!output.Exists)
                {
                    output.Create();
                }
                // Every file already in the output folder is deleted unless MapDir contains test,
                // so a rerun starts clean; a failure here stops the whole build.
                if (!MapDir.Contains("test"))
                {
                    FileInfo[] pngs = output.GetFiles();
                    foreach (FileInfo png in pngs)
                    {
                        png.Delete();
                    }
                }
            }
            catch (Exception exx)
            {
                global.Logger.ShowError("Deleting map files" + exx.Message);
                return;
            }


            // A non-empty btnText selects the avoidable-stays layout: summary reports, the Summary
            // Table link, AllMaps collection and the combined page. An empty one gives the
            // county-rates layout.
            if (btnText != "")
            {
                WriteSummaryReports(outpath, dtMapTitle);
            }

            string projection = "None";


            try
            {
                int cnt;
                int jjj;

                // With no counties for the states, no map pages are written, though the combined
                // page below is still written in the avoidable-stays layout.
                if (Counties.Count > 0)
                {
                    // Computed once from all counties and shared by every key, so every map of one
                    // call has the same extent and projection centre.
                    Dictionary<string, string> mapInfo = GetMapInfo(Counties, mapWidthpx, mapHeightpx);

                    cnt = areas.Count;
                    jjj = 0;

                    foreach (String key in areas.Keys)
                    {
                        jjj++;

                        double percentage = (jjj * 100.0f / cnt);

                        // Build up the info needed in the map page
                        string mapDescrip = "";
                        string tableNm = "";
                        // TestRate gets the state code appended to its file names, e.g. TestRate06
                        // for '06'. Other keys are uppercased, e.g. pqi1 gives PQI1.
                        string keyup = (key == "TestRate") ? key + State_Fips.Substring(1, 2) : key.ToUpper();

                        // Returns the last dtMapTitle row whose key matches, or null. With null
                        // the mapTitle lookups below throw, and the outer catch logs it and skips
                        // every later key.
                        DataRow qiRow = GetQiInfo(key, dtMapTitle);

                        //Builds the individual map page
                        String mapImgNm = "m_" + keyup + ".gif";
                        String tableFileNm = "s_" + keyup + ".html";
                        String mapFileNm = "t_" + keyup + ".html";
                        StreamWriter mapHTM = new StreamWriter(outpath + @"\m_" + keyup + ".html");
                        mapHTM.WriteLine(global.DOCTYPE);
                        mapHTM.WriteLine("<head>");
                        mapHTM.WriteLine(global.PageHeadJS);
                        mapHTM.WriteLine("</head>\r\n<body class=\"thrColLiqHdr\" onload=\"createRequestObject();\">");
                        // Backslashes are doubled before quotes are escaped, so the backslashes
                        // added for quotes are not doubled again. A title Men's health becomes
                        // Men\'s health inside the single-quoted script string.
                        mapHTM.WriteLine("<script type=\"text/javascript\">var heading = '" + (qiRow["mapTitle"].ToString().Replace("\\", "\\\\").Replace("'", "\\'")) + "'; ");
                        mapHTM.WriteLine("var mapmodalname = '" + ((btnText != "") ? "AvoidableStays" : "CountyRates") + "'; var whofor = '" + ((btnText != "") ? "Maps of Avoidable Stays" : "County Rates") + "';</script>");
                        if (btnText != "")
                        {
                            mapDescrip = "AvoidableStays";
                            tableNm = "AvoidableStaysMapInterpret";
                        }
                        else
                        {
                            mapDescrip = "CountyRates";
                            tableNm = "CountyRateMap";
                        }

                        mapHTM.WriteLine("<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/header.js\"></script>");
                        mapHTM.WriteLine("<script type=\"text/javascript\">document.getElementById(\"" + ((btnText != "") ? "asby" : "rbc") + "\").className = \"current\";</script>");
                        // The heading opened here, with its help link, is finished by MapPageTop.
                        mapHTM.WriteLine("<div id=\"aMap\" class=\"rounded box\"><h1>" + HtmlEncode(qiRow["mapTitle"].ToString()) + " <a href=\"javascript:HelpModal('" + mapDescrip + "','3');\">" + MapPageTop);
                        // Clears the previous key's section, since the builder is a field shared
                        // by all keys.
                        CurrentMap.Length = 0;
                        if (btnText != "")
                        {
                            CurrentMap.Append("<div style='clear:both; margin:0; padding:10px;'>\r\n<span class='titl'>" + HtmlEncode(qiRow["mapTitle"].ToString()) + " " + AreaTitle + "</span> &nbsp;<a href=\"javascript:HelpModal('" + key + "','3');\" ><img src=\"../../../img/question.png\" width=\"20\" height=\"20\" border=\"0\" alt=\"Additional information.\" /></a>");
                        }
                        else
                        {
                            CurrentMap.Append("<div style='clear:both; margin:0; padding:10px;'>\r\n<span class='titl'>" + HtmlEncode(qiRow["mapTitle"].ToString()) + " " + AreaTitle + "</span> &nbsp;<a href=\"javascript:HelpModal('BlackHeaderRatesMap','3');\" ><img src=\"../../../img/question.png\" width=\"20\" height=\"20\" border=\"0\" alt=\"Additional information.\" /></a>");
                        }
                        if (btnText != "")
                        {
                            // The caller's text is replaced by Summary Table on the first key.
                            // Because it stays non-empty, the layout the caller chose holds for
                            // the rest of the loop.
                            btnText = "Summary Table";
                            CurrentMap.Append("<div style=\"padding-left:15px;padding-top:5px;\"><a class='slink' href='" + tableFileNm + "'><img src='../../../img/detail.png' border='0' width=\"18\" height=\"18\"  alt=\"Table containing underlying data for the graphic below.\" />&nbsp;" + btnText + "</a></div>");
                        }
                        // These five keys also get a link to an external improvement guide; the
                        // table page and the summary report test the same set.
                        if (key == "PQI1" || key == "PQI3" || key == "PQI14" || key == "PQI15" || key == "PQI16")
                        {
                            CurrentMap.Append("<div style=\"padding-left:15px;padding-top:5px;\"><a class='slink' href='http://www.qualityguide.example/myqi/myqihome.shtml' target='_blank'><img src='../../../img/key.png' border='0' width=\"18\" height=\"18\" alt=\"Link to external web page that contains information about Quality of Care Improvement\" />&nbsp;Quality of Care Improvement</a></div> ");
                        }

                        CurrentMap.Append(@"</div>
<table class='layout' style='clear:both;  margin:0 auto;'>
");
                        CurrentMap.Append("    <tbody>\r\n");

                        CurrentMap.Append(@"<tr><td colspan='3' align=""left""><b><a href=""javascript:HelpModal('" + tableNm + @"','3');"">How do I interpret the maps?</a></b><a href=""javascript:HelpModal('" + tableNm + @"','3');""><img src=""../../../img/question.png"" width='20' height='20' border='0' alt=""Additional information."" /></a></td></tr>");

                        CurrentMap.Append(@"    <tr>
");
                        // The image element uses the same pixel size that the map file asks
                        // shp2img to render.
                        CurrentMap.Append(@"        <td class='maps' colspan='3'><img src='" + mapImgNm + @"' height='" + mapHeightpx.ToString() + "' width='" + mapWidthpx.ToString() + "' alt='" + ((btnText != "") ? @"To access the map&#39;s data, go to: ""Select to access map data in Table Format.""" : "Map showing " + HtmlEncode(qiRow["mapTitle"].ToString())) + "' /></td>\r\n");
                        CurrentMap.Append(@"    </tr>
");
                        CurrentMap.Append(@"    <tr class='listcol'>
<td width='34%' style='border: 1px solid black;'>");

                        // Ceiling of rows over three, giving three legend columns. With 67
                        // counties: 67/3 = 22, and 22*3 = 66 < 67, so each column holds 23.
                        int numRows = dtStates.Rows.Count / 3;

                        if (numRows * 3 < dtStates.Rows.Count)
                        {
                            numRows++;
                        }

                        int countyNumber = 1;
                        Dictionary<string, string> fipToName = new Dictionary<string, string>();
                        foreach (DataRow row in dtStates.Rows)
                        {
                            string fips = "";
                            // With one quoted state code such as '06' (length 4), only the
                            // three-digit county part is shown, so 06037 gives 037. A longer
                            // State_Fips, as with several states, keeps the full five-digit code
                            // so counties stay distinct.
                            if (State_Fips.Length > 4)
                            {
                                fips = row["county_fips"].ToString();
                            }
                            else
                            {
                                fips = row["county_fips"].ToString().Substring(2, 3);
                            }
                            CurrentMap.Append(fips + " - " + row["county_name"].ToString());
                            // A new column cell starts after every numRows counties (the 23rd and
                            // 46th for 67), and no break follows the last county.
                            if (countyNumber % numRows == 0 && countyNumber != dtStates.Rows.Count) //last value doesn't need <BR>
                            {
                                CurrentMap.Append(@"</td>
<td width='33%' style='border: 1px solid black;'>");
                            }
                            else if (countyNumber != dtStates.Rows.Count)
                            {
                                CurrentMap.Append("<br />");
                            }
                            // Rebuilt per key from dtStates. Add throws if Lookup_County returns
                            // the same county code twice, which ends the key loop through the
                            // outer catch.
                            fipToName.Add(row["county_fips"].ToString(), fips + " - " + row["county_name"].ToString());
                            countyNumber++;
                        }
                        CurrentMap.Append("\t</td></tr>\r\n");
                        CurrentMap.Append(@"</tbody></table>
");
                        CurrentMap.Append("<br class='clearfloat' />");

                        CurrentMap.Append("\r\n<p> <a class='slink' href='" + mapFileNm + "'>Select to access map data in Table Format</a> <p>\r\n");
                        mapHTM.WriteLine("<div id='MAPS'>\r\n" + CurrentMap.ToString() + "\r\n</div>\r\n");

                        if (btnText != "")
                        {
                            // Only the avoidable-stays layout collects sections; each one is
                            // followed by a rule and a pagestart paragraph.
                            AllMaps.Append(CurrentMap.ToString() + "\r\n<hr size='3' /><p class='pagestart'></p>\r\n");
                        }
                        mapHTM.WriteLine("</div>\r\n</div>\r\n<script language='javascript' type='text/javascript' src='../../../js/footer.js'></script>");
                        mapHTM.WriteLine("</body>\r\n</html>");
                        mapHTM.Close();

                        // Groups this key's rates and counties into classes. GetNumber, starts,
                        // ends and members drive both the table rows and the map classes, so the
                        // two stay in the same order.
                        ListGroup listGroup = new ListGroup(6, rates[key], areas[key]);

                        // Builds the map in a table
                        StreamWriter tableHTM = new StreamWriter(outpath + @"\t_" + keyup + ".html");
                        tableHTM.WriteLine(global.DOCTYPE);
                        tableHTM.WriteLine("<head>");
                        tableHTM.WriteLine(global.PageHeadJS);
                        tableHTM.WriteLine("<script language=\"javascript\" type=\"text/javascript\" src=\"../../../js/stripetable.js\"></script>");
                        tableHTM.WriteLine("<script type=\"text/javascript\">");
                        tableHTM.WriteLine("\t$(document).ready(function() { stripe_tables(); });");
                        tableHTM.WriteLine("</script>");
                        tableHTM.WriteLine("</head>\r\n<body class=\"thrColLiqHdr\" onload=\"createRequestObject();\">");

                        tableHTM.WriteLine("<script type=\"text/javascript\">var heading = '" + qiRow["mapTitle"].ToString().Replace("\\", "\\\\").Replace("'", "\\'") + "';  var whofor = '" + ((btnText != "") ? "Maps of Avoidable Stays" : "County Rates") + "';</script>");
                        tableHTM.WriteLine("<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/header.js\"></script>");
                        tableHTM.WriteLine("<div id=\"MapAsTable\" class=\"rounded box\"><h1>" + HtmlEncode(qiRow["mapTitle"].ToString()) + " <a href=\"javascript:HelpModal('" + ((btnText != "") ? "AvoidableStays" : "CountyRates") + "','3');\">" + MapPageTop);

                        if (key == "PQI14" || key == "PQI1" || key == "PQI3" || key == "PQI16" || key == "PQI15")
                        {
                            tableHTM.WriteLine("<div id='MapLink'><a class='slink' href='http://www.qualityguide.example/myqi/myqihome.shtml' target='_blank'><img src='../../../img/key.png' border='0' width=\"20\" height=\"20\" align='middle' alt=\"Link to external web page that contains information about Quality of Care Improvement\" />Guide to Quality of Care Improvement</a> ");
                        }

                        tableHTM.WriteLine("<div id='MAPS'>\r\n");

                        // Build the Table
                        tableHTM.WriteLine("<table class=\"FullDetail\" cellspacing=\"0\" width=\"95%\">");

                        if (btnText != "")
                        {
                            tableHTM.WriteLine("<caption class='titl'>" + HtmlEncode(qiRow["mapTitle"].ToString()) + " " + AreaTitle + " <a href=\"javascript:HelpModal('" + key + "', '3');\"><img src=\"../../../img/question.png\" width=\"20\" height=\"20\" border=\"0\" alt=\"Additional information.\" /></a></caption>\r\n");
                        }
                        else
                        {
                            tableHTM.WriteLine("<caption class='titl'>" + HtmlEncode(qiRow["mapTitle"].ToString()) + " " + AreaTitle + " <a href=\"javascript:HelpModal('BlackHeaderRatesMap', '3');\"><img src=\"../../../img/question.png\" width=\"20\" height=\"20\" border=\"0\" alt=\"Additional information.\" /></a></caption>\r\n");
                        }
                        tableHTM.WriteLine(@"<thead><tr style='text-align:center;'>
  <th>" + HtmlEncode(qiRow["legendTitle"].ToString()) + @"</th>
  <th id=""counties"">Counties in range</th>
</thead>
<tbody>
");

                        // One row per class in ListGroup order; a class whose start is -1 is
                        // labelled Not enough data instead of a range.
                        for (int i = 0; i < listGroup.GetNumber(); i++)
                        {
                            if (listGroup.starts[i] == -1)
                            {
                                tableHTM.WriteLine("  <tr><th id=\"R" + i + @""">Not enough data</th>
");
                            }
                            else
                            {

                                // {0:F} prints fixed-point with the culture's default number of
                                // decimals, e.g. 3.5 as 3.50 where that default is two.
                                tableHTM.WriteLine("  <tr><th axis=\"" + qiRow["legendTitle"].ToString() + "\" id=\"R" + i + "\">from {0:F} to {1:F}</th>", listGroup.starts[i], listGroup.ends[i]);
                            }
                            tableHTM.WriteLine("  <td headers=\"R" + i + @" counties"" style=""text-align:left""><ul>");

                            // members[i] is a comma-separated code list; each trimmed code is
                            // shown by name when dtStates knows it, otherwise as the raw code.
                            String[] members = listGroup.members[i].Split(',');
                            for (int j = 0; j < members.Length; j++)
                            {
                                if (fipToName.ContainsKey(members[j].Trim()))
                                {
                                    tableHTM.WriteLine("<li>" + fipToName[members[j].Trim()] + "</li>");
                                }
                                else
                                {
                                    tableHTM.WriteLine("<li>" + members[j].Trim() + "</li>");
                                }
                            }
                            tableHTM.WriteLine("</ul></td></tr>");
                        }
                        tableHTM.WriteLine("</table>\r\n</div>\r\n</div>\r\n</div>\r\n");
                        tableHTM.WriteLine("<script language='javascript' type='text/javascript' src='../../../js/footer.js'></script>");
                        tableHTM.WriteLine("</body>\r\n</html>");
                        tableHTM.Close();


                        // now we actually do the map

                        // COlours being used in the maps '128 128 128', '231 253 255','166 225 252', '95 184 239', '5 130 255', '0 102 204'
                        string grey = "128 128 128"; // not applicable
                        string lblue = "231 253 255";
                        string mBlue = "166 225 252";
                        string mBlue2 = "95 184 239";
                        string dk1 = "5 130 255";
                        string dk2 = "0 102 204";

                        List<string> colorScheme = new List<string>();

                        // numClasses counts only real ranges. A Not enough data class at index 0
                        // takes grey in front, so colorScheme[i] lines up with class i. For
                        // example, 4 classes with starts[0] = -1 give numClasses 3 and the colours
                        // grey, mBlue, mBlue2, dk1.
                        int numClasses = listGroup.GetNumber();
                        if (listGroup.starts[0] == -1)
                        {
                            numClasses--;
                        }

                        // Five or more ranges use all five blues; fewer ranges pick a subset
                        // running from lighter to darker.
                        if (numClasses >= 5)
                        {
                            if (listGroup.starts[0] == -1)
                            {
                                colorScheme.Add(grey);
                            }
                            colorScheme.Add(lblue);
                            colorScheme.Add(mBlue);
                            colorScheme.Add(mBlue2);
                            colorScheme.Add(dk1);
                            colorScheme.Add(dk2);
                        }
                        else if (numClasses >= 4)
                        {
                            if (listGroup.starts[0] == -1)
                            {
                                colorScheme.Add(grey);
                            }
                            colorScheme.Add(lblue);
                            colorScheme.Add(mBlue);
                            colorScheme.Add(dk1);
                            colorScheme.Add(dk2);
                        }
                        else if (numClasses == 3)
                        {
                            if (listGroup.starts[0] == -1)
                            {
                                colorScheme.Add(grey);
                            }
                            colorScheme.Add(mBlue);
                            colorScheme.Add(mBlue2);
                            colorScheme.Add(dk1);
                        }
                        else if (numClasses == 2)
                        {
                            if (listGroup.starts[0] == -1)
                            {
                                colorScheme.Add(grey);
                            }
                            colorScheme.Add(mBlue);
                            colorScheme.Add(dk1);
                        }
                        else if (numClasses == 1)
                        {
                            if (listGroup.starts[0] == -1)
                            {
                                colorScheme.Add(grey);
                            }
                            colorScheme.Add(mBlue);
                        }
                        else
                        {
                            // With no real ranges, grey is the only colour.
                            colorScheme.Add(grey);
                        }

                        // make the working map file
                        StreamWriter mapw = new StreamWriter(global.ProgramFiles + workDir + "thisMap.map");
                        // A single shared file in Map_Files, rewritten for every key, so each
                        // image must be rendered before the next key overwrites it; WaitForExit
                        // below ensures that.
                        mapw.WriteLine("map");
                        mapw.WriteLine("	size " + mapWidthpx + " " + mapHeightpx + "");
                        // In projected metres around the projection centre from GetMapInfo, in the
                        // order min x, min y, max x, max y.
                        mapw.WriteLine("	extent " + mapInfo["extents"] + "");
                        mapw.WriteLine("	transparent true");
                        mapw.WriteLine("	fontset 'fontset.txt'");
                        mapw.WriteLine("	symbol");
                        mapw.WriteLine("		name 'circle'");
                        mapw.WriteLine("		type ellipse");
                        mapw.WriteLine("		filled true");
                        mapw.WriteLine("		points 1 1 end");
                        mapw.WriteLine("	end");
                        mapw.WriteLine("	symbol");
                        mapw.WriteLine("		name 'stickfig'");
                        mapw.WriteLine("		type truetype");
                        mapw.WriteLine("		font webdng");
                        mapw.WriteLine("		filled true");
                        mapw.WriteLine("		antialias true");
                        mapw.WriteLine("		character '&#128;'");
                        mapw.WriteLine("	end");
                        mapw.WriteLine("	projection");
                        mapw.WriteLine("		'proj=laea'");      // Lambert's Azimuthal Equal Area Projection
                        mapw.WriteLine("		'ellps=WGS84'");  // Ellipsoid
                        // Centre of the azimuthal projection, the midpoint of the counties'
                        // bounding box, from which the extent above is measured.
                        mapw.WriteLine("		'lat_0=" + mapInfo["lat_0"] + "'");
                        mapw.WriteLine("		'lon_0=" + mapInfo["lon_0"] + "'");
                        mapw.WriteLine("	end");
                        mapw.WriteLine("	legend");
                        mapw.WriteLine("		status embed");
                        mapw.WriteLine("		position ll");
                        mapw.WriteLine("		keysize 20 15");
                        mapw.WriteLine("		transparent true");
                        mapw.WriteLine("		label");
                        mapw.WriteLine("			size 10");
                        mapw.WriteLine("			font arial");
                        mapw.WriteLine("			type truetype");
                        mapw.WriteLine("			antialias true");
                        mapw.WriteLine("		end");
                        mapw.WriteLine("	end");
                        mapw.WriteLine("	layer");
                        mapw.WriteLine("		type polygon");
                        mapw.WriteLine("		status default");
                        mapw.WriteLine("		labelitem 'cfips'");
                        mapw.WriteLine("		data 'shapeFiles\\countyc020'");
                        mapw.WriteLine("		projection");
                        mapw.WriteLine("			'proj=latlong'");
                        mapw.WriteLine("			'ellps=WGS84'");
                        mapw.WriteLine("		end");
                        mapw.WriteLine("		class");
                        // This first class has no style; it matches features of the state whose
                        // fips appears in none of the class member lists.
                        mapw.WriteLine("			name' " + qiRow["legendTitle"].ToString() + "'");
                        string allCounties = listGroup.members[0];
                        for (int i = 1; i < listGroup.GetNumber(); i++)
                        {
                            allCounties += "," + listGroup.members[i];
                        }

                        // Only the first state's two-digit code is used, taken from State_Fips as
                        // for keyup, so '06' gives state_fips eq 06.
                        mapw.WriteLine("			expression ('[state_fips]' eq '" + State_Fips.Substring(1, 2) + "' && !'[fips]' in '" + allCounties + "')");
                        mapw.WriteLine("		end");
                        // Classes are written in ListGroup order and each takes colorScheme[i], so
                        // the colour list built above must have an entry for every class.
                        for (int i = 0; i < listGroup.GetNumber(); i++)
                        {
                            mapw.WriteLine("		class");
                            if (listGroup.starts[i] == -1)
                            {
                                mapw.WriteLine("			name 'Not enough data'");
                            }
                            else
                            {
                                mapw.WriteLine("			name ' {0:F} - {1:F}'", listGroup.starts[i], listGroup.ends[i]);
                            }
                            mapw.WriteLine("			expression ('[fips]' in '" + listGroup.members[i] + "')");
                            mapw.WriteLine("			style");
                            mapw.WriteLine("				color " + colorScheme[i] + "");
                            mapw.WriteLine("				outlinecolor 100 100 100");
                            mapw.WriteLine("			end");
                            mapw.WriteLine("			label");
                            mapw.WriteLine("				type truetype");
                            mapw.WriteLine("				size " + global.options.WebMapFont);
                            mapw.WriteLine("				font arial");
                            mapw.WriteLine("				minfeaturesize 15");
                            mapw.WriteLine("			end");
                            mapw.WriteLine("		end");
                        }
                        mapw.WriteLine("	end");

                        mapw.WriteLine("	layer");
                        mapw.WriteLine("		name 'title'");
                        mapw.WriteLine("		status default");
                        mapw.WriteLine("		type annotation");
                        // transform false makes the annotation points pixel positions in the image
                        // rather than map coordinates.
                        mapw.WriteLine("		transform false");
                        mapw.WriteLine("		feature");
                        mapw.WriteLine("			points 300 15 end");
                        mapw.WriteLine("		end");
                        mapw.WriteLine("		class");
                        mapw.WriteLine("			label");
                        mapw.WriteLine("				color 0 0 0");
                        mapw.WriteLine("				type truetype");
                        mapw.WriteLine("				size 15");
                        mapw.WriteLine("				font arial");
                        mapw.WriteLine("			end");
                        mapw.WriteLine("		end");
                        mapw.WriteLine("	end");

                        mapw.WriteLine("	layer");
                        mapw.WriteLine("		name 'footnote'");
                        mapw.WriteLine("		status default");
                        mapw.WriteLine("		type annotation");
                        mapw.WriteLine("		transform false");
                        mapw.WriteLine("		feature");
                        // Placed 5 px from the right edge and 13 px from the bottom; for a 600 by
                        // 400 map the point is 595 387.
                        mapw.WriteLine("			points " + (mapWidthpx - 5).ToString() + " " + (mapHeightpx - 13).ToString() + " end");
                        mapw.WriteLine("			text 'MONAHRQ Version 4.0.1'");
                        mapw.WriteLine("		end");
                        mapw.WriteLine("		class");
                        mapw.WriteLine("			label");
                        mapw.WriteLine("				color 0 0 0");
                        mapw.WriteLine("				type truetype");
                        mapw.WriteLine("				size 8");
                        mapw.WriteLine("				position ll");
                        mapw.WriteLine("				font arial");
                        mapw.WriteLine("			end");
                        mapw.WriteLine("		end");
                        mapw.WriteLine("	end");

                        if (projection != "None")
                        {
                            string label = "";
                            string cds = key.Substring(0, 3);
                            if (cds == "PQI" || cds == "PSI")
                            {
                                label = "Persons age 18+";
                                if (key == "PQI9")
                                {
                                    label = "Women age 18-39";
                                }
                            }
                            else if (cds == "IQI")
                            {
                                label = "Persons age 40+";
                                if (key == "IQI28")
                                {
                                    label = "Women age 18+";
                                }
                            }
                            else if (cds == "PDI")
                            {
                                label = "Persons age 0-17";
                            }

                            mapw.WriteLine("	layer");
                            mapw.WriteLine("		type point");
                            mapw.WriteLine("		status default");
                            mapw.WriteLine("		data 'shapeFiles\\cntyCenters'");
                            mapw.WriteLine("		projection");
                            mapw.WriteLine("			'proj=latlong'");
                            mapw.WriteLine("			'ellps=WGS84'");
                            mapw.WriteLine("		end");

                            mapw.WriteLine("		class");
                            mapw.WriteLine("			name '" + label + "'");
                            mapw.WriteLine("			expression ('[fips]' eq '00')");
                            mapw.WriteLine("		end");
                            mapw.WriteLine("	end");
                        }
                        mapw.WriteLine(@"end");
                        mapw.Close();

                        // call the MapServer
                        String path = Directory.GetCurrentDirectory();
                        // shp2img reads thisMap.map and writes the GIF; its window is hidden.
                        Process proc = new Process();
                        proc.StartInfo.FileName = global.ProgramFiles + workDir + @"bin\shp2img";
                        proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                        // The output is a bare file name, so shp2img writes it relative to its
                        // working directory. That directory is not set here and is inherited from
                        // this process. The existence check below looks in Map_Files, so the
                        // current directory is expected to be that folder.
                        proc.StartInfo.Arguments = "-m \"" + global.ProgramFiles + workDir + @"thisMap.map"" -o " + mapImgNm;
                        proc.Start();
                        // Waits so the image exists before it is moved and before the map file is
                        // rewritten for the next key.
                        proc.WaitForExit();

                        // delete the existing image
                        File.Delete(outpath + mapImgNm);

                        // The old image in the output folder was deleted just above because
                        // File.Move throws when the destination exists. A missing new image throws
                        // here, and the outer catch logs it and skips all remaining keys.
                        if (!File.Exists(global.ProgramFiles + workDir + mapImgNm))
                        {
                            throw new Exception("Unable to create mapping file.  Please make sure all of the data elements comply with the specifications");
                        }

                        // move the new image into place
                        File.Move(global.ProgramFiles + workDir + mapImgNm, outpath + mapImgNm);
                        // clean up dir

                        File.Delete(global.ProgramFiles + workDir + mapImgNm);
                    }
                }
                // The combined page is written once after all keys, from whatever AllMaps holds.
                if (btnText != "") PrintAllMapPage(outpath);

            }

            catch (SqlException ex)
            {
                // Errors are only logged; pages already written stay in the output folder.
                global.Logger.ShowError(ex);
            }
            catch (Exception e)
            {
                global.Logger.ShowError(e);
            }

        }

        /// <summary>
        /// Returns lat_0, lon_0 and extents for the map file, taken from the counties' combined
        /// bounding box. If the query or parsing fails, the entries keep the text null and the
        /// error is logged. The state entry is never changed.
        /// </summary>
        private Dictionary<string, string> GetMapInfo(List<string> areas, double mapWidthpx, double mapHeightpx)
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            output.Add("state", "null");
            output.Add("lat_0", "null");
            output.Add("lon_0", "null");
            output.Add("extents", "null");
            SqlConnection cs = null;
            string query = "";
            try
            {
                SqlDataReader reader = null;

                cs = new SqlConnection(global.dsn);
                // Builds a quoted list such as '06001', '06003' that is written into the SQL text;
                // an empty list gives '' so the IN clause stays valid.
                string countyList = "''";
                if (areas.Count > 0)
                {
                    countyList = "'" + areas[0] + "'";
                }
                for (int i = 1; i < areas.Count; i++)
                {
                    countyList += ", '" + areas[i] + "'";
                }

                query = "select min(minlong) as minlong, max(maxlong) as maxlong, min(minlat) as minlat, max(maxlat) as maxlat from lookup_county Where county_fips in (" + countyList + ")";
                cs.Open();
                SqlCommand cmd = new SqlCommand(query, cs);
                reader = cmd.ExecuteReader();
                // The aggregate query returns one row. When no county matches, MIN and MAX are
                // NULL, ToString gives an empty string and double.Parse throws. The catch then
                // leaves the null defaults.
                while (reader.Read())
                {
                    // get the data from the database
                    double minLong = double.Parse(reader["minlong"].ToString());
                    double maxLong = double.Parse(reader["maxlong"].ToString());
                    double minLat = double.Parse(reader["minlat"].ToString());
                    double maxLat = double.Parse(reader["maxlat"].ToString());

                    // now compute the midpoints for lat_0 and long_0
                    output["lat_0"] = ((minLat + maxLat) / 2.0d).ToString();
                    // Midpoints of the box, e.g. latitudes 32 to 42 give lat_0 37.
                    output["lon_0"] = ((minLong + maxLong) / 2.0d).ToString();

                    // get the distance both vertically and horizontally
                    double horDist = 0;

                    // Width is measured along the longest parallel inside the box: the equator
                    // when the box straddles it, otherwise the edge nearest the equator, e.g. 32
                    // for a box from 32 to 42.
                    if (maxLat > 0 && minLat < 0)
                    {
                        horDist = distanceAlongParallel(minLong, maxLong, 0);
                    }
                    else
                    {
                        horDist = distanceAlongParallel(minLong, maxLong, Math.Min(Math.Abs(minLat), Math.Abs(maxLat)));
                    }

                    double mapRat = 1; // height scale of the extent
                    double rat = 1; // width scale of the extent

                    // Height is the meridian arc between the box's latitudes, positive since
                    // minLat is passed first.
                    double vertDist = distanceAlongMeridian(minLat, maxLat);

                    // Compares the box's shape with the image's. When the box is relatively taller
                    // than the image, padding factors for both width and height are set; otherwise
                    // only the height factor grows.
                    if ((vertDist / horDist) > (mapHeightpx / mapWidthpx))
                    {
                        // make the external boundary a bit bigger in width
                        double vartPix = 165.0d;
                        double widthRat = 1 - vartPix / mapWidthpx;
                        // For a 600 px wide map, widthRat = 1 - 165/600 = 0.725 and rat = (1/0.725
                        // - 1) * 2 + 1 ≈ 1.759.
                        rat = (1 / widthRat - 1) * 2.0d + 1;

                        double verPix = 10.0d;
                        double heightRat = 1 - verPix / mapHeightpx;
                        // For a 400 px high map, heightRat = 0.975 and mapRat = (1/0.975 - 1) * 2
                        // + 1 ≈ 1.051.
                        mapRat = (1 / heightRat - 1) * 2.0d + 1;
                    }
                    else
                    {
                        // Here 135 is divided by the height: for 400 px, 1 - 135/400 = 0.6625 and
                        // mapRat ≈ 2.019, while rat stays 1.
                        double widthPix = 135.0d;
                        double widthRat2 = 1 - widthPix / mapHeightpx;
                        mapRat = (1 / widthRat2 - 1) * 2.0d + 1;
                    }

                    // Half-distances in metres around the centre, truncated to int. The min side
                    // is scaled by its factor plus 0.02 and the max side only by 1.02, so extra
                    // room appears on the left and bottom, where the legend is embedded (position
                    // ll). With horDist 400000 and rat 1 the x range is -204000 to 204000.
                    output["extents"] = ((int)(-horDist / 2.0d * (rat + 0.02)))
                                        + " " + ((int)(-vertDist / 2.0d * (mapRat + 0.02)))
                                        + " " + ((int)(horDist / 2.0d * 1.02))
                                        + " " + ((int)(vertDist / 2.0d * 1.02));

                }
            }
            catch (SqlException ex)
            {
                global.Logger.ShowQuery("getting hospital data", query);
                global.Logger.ShowError(ex);

            }
            catch (Exception e)
            {
                global.Logger.ShowError(e);
            }
            finally
            {
                if (cs != null && cs.State != System.Data.ConnectionState.Closed)
                {
                    cs.Close();
                }

            }
            return output;
        }

        /// <summary>
        /// Returns the ellipsoidal meridian arc length in metres from latitude1 to latitude2. The
        /// series is evaluated at each latitude and the two values subtracted, so the result is
        /// negative when latitude2 lies south of latitude1. One degree near the equator is about
        /// 110.6 km.
        /// </summary>
        private double distanceAlongMeridian(double latitude1, double latitude2)
        {
            // the following is an exact solution for the distance along
            // a meridian on a ellepsoid.  the details can be found in the PROJ4 source directory...
            // see pj_mdist.c
            double earthRadius = 6378137.0d;
            // Semi-major axis and first eccentricity of the WGS84 ellipsoid, matching ellps=WGS84
            // in the map file.
            double eccent = 0.08181919084;
            double es = eccent * eccent;
            double convert = Math.PI / 180.0d;
            double la1 = latitude1 * convert;
            double m1 = earthRadius * (((1 - es / 4) - 3 * es * es / 64 - 5 * es * es * es / 256) * la1
                                + (3 * es / 8 + 3 * es * es / 32 + 45 * es * es * es / 1024) * Math.Sin(
                                    2 * la1)
                                + (15 * es * es / 256 + 45 * es * es * es / 1024) * Math.Sin(4 * la1)
                                + (35 * es * es * es / 3072) * Math.Sin(6 * la1));
            double la2 = latitude2 * convert;
            double m2 = earthRadius * (((1 - es / 4) - 3 * es * es / 64 - 5 * es * es * es / 256) * la2
                                + (3 * es / 8 + 3 * es * es / 32 + 45 * es * es * es / 1024) * Math.Sin(
                                    2 * la2)
                                + (15 * es * es / 256 + 45 * es * es * es / 1024) * Math.Sin(4 * la2)
                                + (35 * es * es * es / 3072) * Math.Sin(6 * la2));
            return m2 - m1;
        }

        /// <summary>
        /// Returns, in metres, the arc of a parallel between two longitudes, with deltaLong taken
        /// eastward from longitude1 to longitude2.
        /// </summary>
        private double distanceAlongParallel(double longitude1, double longitude2, double latitude)
        {
            double earthRadius = 6378137.0d;
            double eccent = 0.08181919084;
            double es = eccent * eccent;
            double conversion = Math.PI / 180.0d;
            double lat = latitude * conversion;
            double deltaLong = longitude2 - longitude1;
            // Wraps a negative span so crossing 180 works: 170 to -170 gives -340 + 360 = 20
            // degrees.
            if (deltaLong < 0)
            {
                deltaLong += 360;
            }

            // ellipse radius of curvature
            double eRadSquared = earthRadius * earthRadius * (1 - es);
            double tan = Math.Tan(lat);
            // Distance from the polar axis at which a ray at the given angle from the centre meets
            // the ellipse with semi-axes a and b, solved from x²/a² + x²·tan²/b² = 1. At latitude
            // 0 it equals a.
            double RN = (Math.Sqrt(1 / ((tan * tan / eRadSquared) + (1 / (earthRadius * earthRadius)))));

            double circ = 2 * Math.PI * RN;

            // That circle's circumference times the fraction of 360 degrees; at the equator one
            // degree is 2π·6378137/360 ≈ 111.3 km.
            return (circ * deltaLong / 360);
        }
        /// <summary>
        /// Linear scan in which a later matching row replaces an earlier one, so duplicate keys
        /// resolve to the last row; returns null when no row has the key.
        /// </summary>
        DataRow GetQiInfo(string key_to_find, DataTable dtMapTitle)
        {
            DataRow retVal = null;

            for (int i = 0; i < dtMapTitle.Rows.Count; i++)
            {
                if (key_to_find == dtMapTitle.Rows[i]["key"].ToString())
                {
                    retVal = dtMapTitle.Rows[i];
                }
            }

            return retVal;
        }

        /// <summary>
        /// Writes s_All.html with every selected QIArea measure's table, plus s_CODE.html and
        /// s_CODE.csv per measure, into the output folder. Counties come from Lookup_County for the
        /// selected states, left-joined to the measure's web_data rows, so counties without data
        /// still appear. An exception stops the remaining measures, and the finally block closes
        /// writers and connections.
        /// </summary>
        void WriteSummaryReports(string outpath, DataTable dtMapTitle)
        {


            // When set, every table and CSV gets the five cost-savings columns.
            bool costSavingsRequested = global.options.WebAreaCosts;

            // and now the big link for all of them
            StreamWriter allTables = new StreamWriter(outpath + "\\" + "s_All.html");
            // The combined file is created outside the try, so a failure to create it propagates
            // to the caller.
            allTables.WriteLine(global.DOCTYPE);
            allTables.WriteLine("<head>");
            allTables.WriteLine(global.PageHeadJS);
            allTables.WriteLine("<script language=\"javascript\" type=\"text/javascript\" src=\"../../../js/sortable.js\"></script>");
            allTables.WriteLine("</head>\r\n<body class=\"thrColLiqHdr\" onload=\"createRequestObject();\">");
            allTables.WriteLine("<script type=\"text/javascript\">var heading = 'Detail for all maps'; var whofor = 'Maps of Avoidable Stays';</script>");
            allTables.WriteLine("<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/header.js\"></script>");
            allTables.WriteLine("<div id=\"SumAllMaps\" class=\"rounded box\"><h1>Detail for all maps <a href=\"javascript:HelpModal('CountyRateMap','3');\">" + MapPageTop);

            allTables.WriteLine("<div id='MAPS'>\r\n");

            SqlCommand cmd = null;

            SqlDataReader rdrLoop = null;
            SqlCommand cmdInner = null;
            SqlDataReader reader = null;
            StreamWriter sw = null;
            StreamWriter csv = null;


            try
            {
                // The outer reader lists the measures. Each inner query opens its own connection,
                // since one SqlConnection carries only one open reader at a time unless multiple
                // active result sets are enabled.
                cmd = new SqlCommand("SELECT Code, WebName, RA_Method, Scale_By FROM web_measures wm INNER JOIN web_topic_measures wtm ON (wm.Code = wtm.M_Code) AND wm.MeasureType = 'QIArea' and wtm.Selected = 'Y'");
                cmd.Connection = new SqlConnection(global.dsn);
                cmd.Connection.Open();
                rdrLoop = cmd.ExecuteReader();

                while (rdrLoop.Read())
                {
                    string code = (string)rdrLoop[0];

                    // Title shared by the page heading, the script heading and the table caption:
                    // name, then census year and code in parentheses, then the area title.
                    string TitleCode = HtmlEncode((string)rdrLoop[1]) + " (" + global.options.WebCensusYear + ", " + code + ") " + AreaTitle; ;

                    bool hasRAStuff = ((string)rdrLoop[2]).Equals("yes");
                    int scaleBy = Convert.ToInt32(rdrLoop[3]);

                    // this gets the detail for the measure
                    cmdInner = new SqlCommand();
                    // Stored NULLs become -1 through IsNull, but a county with no web_data row
                    // comes back with NULL columns from the left join. The reader loop maps those
                    // to -1 as well, except cost, where NULL becomes 0. The measure code is bound
                    // as @code.
                    string measureSelect = @"WITH Counties AS ( SELECT County_Name, County_FIPS, State_FIPS FROM Lookup_County WHERE State_FIPS IN ("
                        + AddStateParameters(cmdInner) + ") ),  Measures AS ( SELECT Strat_ID, IsNull(observed_numerator, -1) [numer], IsNull(observed_denominator, -1) [denom], "
                        + "   IsNull(observed_rate, -1) [rate], IsNull(risk_adjusted_rate, -1) [rarate], IsNull(Total_Cost, -1) [cost] "
                        + "   FROM web_data WHERE MeasureCode = @code )  "
                        + "SELECT County_FIPS [area], County_name [areaname], [numer], [denom], [rate], [rarate], [cost] FROM Counties left outer join Measures ON Strat_ID = County_FIPS ";
                    cmdInner.CommandText = measureSelect;
                    cmdInner.Parameters.AddWithValue("@code", code);
                    cmdInner.Connection = new SqlConnection(global.dsn);

                    // CSV preamble: slot 0 holds a placeholder until the title line is known, and
                    // slot 1 holds the column headers.
                    ArrayList theLines = new ArrayList();

                    theLines.Add("x");

                    var headers = "QI" + ",FIPS,County Name,Numerator,Denominator,Observed Rate,Risk Adjusted Rate";
                    if (costSavingsRequested)
                    {
                        headers += ",10%,20%,30%,40%,50%";
                    }

                    theLines.Add(headers);

                    cmdInner.Connection.Open();
                    reader = cmdInner.ExecuteReader();

                    int counter = 0;
                    StringBuilder sb = new StringBuilder();
                    // Per-measure files are named from the uppercased code, matching the
                    // s_KEY.html that the map page's Summary Table link points to.
                    sw = new StreamWriter(outpath + "\\" + "s_" + code.ToUpper() + ".html");
                    csv = new StreamWriter(outpath + "\\" + "s_" + code.ToUpper() + ".csv");

                    #region HTML and CSV headers
                    string mesrHeader = "";
                    mesrHeader = "Rates per " + scaleBy.ToString("#,###,###,###");
                    // Commas are stripped from the rate caption so it stays one CSV field: scaleBy
                    // 100000 gives Rates per 100,000 on the page but Rates per 100000 in the CSV.
                    theLines[0] = "Summary Report, " + DateTime.Now.ToString("MM/dd/yyyy") + "," + mesrHeader.Replace(",", "") + ",,,,";

                    sw.WriteLine(global.DOCTYPE);
                    sw.WriteLine("<head>");
                    sw.WriteLine(global.PageHeadJS);
                    sw.WriteLine("<script language=\"javascript\" type=\"text/javascript\" src=\"../../../js/sortable.js\"></script>");
                    sw.WriteLine("</head>\r\n<body class=\"thrColLiqHdr\" onload=\"createRequestObject();\">");
                    sw.WriteLine("<script type=\"text/javascript\">var heading = '" + TitleCode + "';  var whofor = 'Maps of Avoidable Stays';</script>");
                    sw.WriteLine("<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/header.js\"></script>");
                    sw.WriteLine("<script type=\"text/javascript\">document.getElementById(\"asby\").className = \"current\";</script>");
                    sw.WriteLine("<div id=\"SumOfMap\" class=\"rounded box\"><h1>" + TitleCode + " <a href=\"javascript:HelpModal('AvoidableStaysMapTableInterpret','3');\">" + MapPageTop);
                    sb.Length = 0;
                    if (code == "PQI14" || code == "PQI1" || code == "PQI3" || code == "PQI16" || code == "PQI15")
                    {
                        sb.Append(" <br /><div id='maplinkdetail'><a class='slink' href='http://www.qualityguide.example/myqi/myqihome.shtml' target='_blank'><img src='../../../img/key.png' border='0' width=\"20\" height=\"20\" align='middle' alt=\"Link to external web page that contains information about Quality of Care Improvement\" />&nbsp;Guide to Quality of Care Improvement</a></div> ");
                    }
                    sb.Append("\r\n<table id=\"t" + code + "\" class=\"sortable FullDetail\" cellspacing=\"0\" width=\"95%\" >");
                    sb.Append("\r\n<caption class='titl'>" + TitleCode + " <a href=\"javascript:HelpModal('" + code + "', '3');\"><img src=\"../../../img/question.png\" width=\"20\" height=\"20\" border=\"0\" alt=\"Additional information on this measure.\"/></a><br /><span style=\"font-size:11px;\"><a href=\"javascript:HelpModal('AvoidableStaysMapTableInterpret','3');\">How do I interpret the tables?</a>\r\n<a href=\"javascript:HelpModal('AvoidableStaysMapTableInterpret','3');\">\r\n<img src=\"../../../img/question.png\" width=\"20\" height=\"20\" border=\"0\" alt=\"Additional information on interpreting this table.\"/></a></span></caption>\r\n");
                    sb.Append("<thead><tr style='text-align:center;'>\r\n  <th id='A1'>&nbsp;</th>\r\n  <th id='B1'>&nbsp;</th>\r\n  <th id='C1'>&nbsp;</th>\r\n  <th id='D1'>&nbsp;</th>\r\n  <th colspan='2' id='E1'> -- " + mesrHeader + " -- </th>\r\n");
                    if (costSavingsRequested)
                    {
                        sb.Append("  <th colspan='5' id='I1'> -- Cost savings* with reduction in the numerator of -- </th>\r\n");
                    }
                    sb.Append("</tr><tr>\r\n  <th id='A2'>County FIPS Code</th>\r\n  <th id='B2'>County Name</th>\r\n  <th align='right' id='C2'>Numerator</th>\r\n  <th align='right' id='D2'>Denominator</th>\r\n  <th align='right' id='E2'>Observed Rate</th>\r\n  <th align='right' id='F2'>Risk Adjusted Rate</th>\r\n");
                    if (costSavingsRequested)
                    {
                        sb.Append("  <th align='right' id='I2'>10%</th>\r\n  <th align='right' id='J2'>20%</th>\r\n  <th align='right' id='K2'>30%</th>\r\n  <th align='right' id='L2'>40%</th>\r\n  <th align='right' id='M2'>50%</th>\r\n");
                    }
                    sb.Append("</tr>\r\n</thead>\r\n<tbody>\r\n");

                    // The preamble goes to the CSV before any data row.
                    foreach (var s in theLines)
                    {
                        csv.WriteLine(s);
                    }
                    Int64 totalNumer = 0;
                    double totalCost = 0;
                    Int64 totalDenom = 0;
                    double aveRARate = 0;

                    // Header cells use ids A1/A2, B1/B2 and so on, so data rows get ids A3, A4 and
                    // onward, which the cells' headers attributes refer to.
                    int loopCntr = 3; // start at 3 due to the headers
                    #endregion

                    while (reader.Read())
                    {
                        bool isCensored = false;
                        bool isNumSuppressed = false;
                        bool isDenomSuppressed = false;
                        long numer = 0;
                        long denom = 0;
                        double observedRate = 0;
                        double riskAdjRate = 0;
                        double observedCost = 0;
                        Int64 tenPCost = 0;
                        Int64 twennyPCost = 0;
                        Int64 thirtyPCost = 0;
                        Int64 fourtyPCost = 0;
                        Int64 fittyPCost = 0;
                        string NumF = "";
                        string DenomF = "";
                        string ObsRFl = "";
                        string RARFl = "";
                        string TenPCostF = "";
                        string TwnPCostF = "";
                        string ThrPCostF = "";
                        string ForPCostF = "";
                        string FifPCostF = "";
                        // NULL counts and rates become -1, the same sentinel IsNull supplies, so
                        // later checks only need to test for -1.
                        numer = (reader["numer"] == DBNull.Value) ? -1 : Convert.ToInt32(reader["numer"]);
                        denom = (reader["denom"] == DBNull.Value) ? -1 : Convert.ToInt32(reader["denom"]);
                        observedRate = (reader["rate"] == DBNull.Value) ? -1 : Convert.ToDouble(reader["rate"]);
                        observedCost = (reader["cost"] == DBNull.Value) ? 0 : Convert.ToDouble(reader["cost"]);
                        // Rows without a county code or name are labelled Total and All.
                        string countyFips = (reader["area"] == DBNull.Value) ? "Total" : (string)reader["area"];
                        string countyName = (reader["areaname"] == DBNull.Value) ? " All " : (string)reader["areaname"];
                        if (hasRAStuff)
                        {
                            riskAdjRate = (reader["rarate"] == DBNull.Value) ? -1 : Convert.ToDouble(reader["rarate"]);
                        }
                        else
                        {
                            riskAdjRate = -1;
                        }

                        // Counts at or below a non-zero threshold are suppressed, but zero and -1
                        // never are. With a threshold of 10, a numerator of 5 is suppressed and 0
                        // is shown.
                        isNumSuppressed = (global.options.WebNumeratorSuppression != 0 && numer > 0 && (numer <= global.options.WebNumeratorSuppression));
                        isDenomSuppressed = (global.options.WebDenominatorSuppression != 0 && denom > 0 && (denom <= global.options.WebDenominatorSuppression));
                        // next suppress if the margin of error is too large
                        if (numer > 0 && (denom > 0) && (global.options.WebNumeratorSuppression != 0) && global.options.WebMarginSuppression && ((denom - numer) < (global.options.WebNumeratorSuppression)))
                        {
                            // With margin suppression on, a numerator is also suppressed when
                            // denominator minus numerator is below the numerator threshold:
                            // threshold 10, numerator 50 and denominator 55 gives 5 < 10.
                            isNumSuppressed = true;
                        }
                        // Censored rows show - in every cost cell, in the HTML through AddCell and
                        // in the CSV below.
                        isCensored = (isNumSuppressed || isDenomSuppressed);

                        // Totals include suppressed counts and skip only the -1 sentinel.
                        if (denom > -1) totalDenom += denom;
                        if (numer > -1) totalNumer += numer;
                        if (hasRAStuff)
                        {
                            aveRARate += (riskAdjRate * denom);
                        }

                        counter++;

                        totalCost += observedCost;

                        // Only positive rates are scaled, so -1 keeps marking a missing rate;
                        // 0.0123 with scaleBy 100000 becomes 1230.
                        if (observedRate > 0)
                        {
                            observedRate = observedRate * scaleBy;
                        }

                        if (riskAdjRate > 0)
                        {
                            riskAdjRate = riskAdjRate * scaleBy;
                        }

                        // Savings are 10 to 50 percent of cost, rounded to whole numbers by
                        // Convert.ToInt64; a cost of 12340 gives 1234 at 10 percent and 2468 at 20
                        // percent.
                        if (observedCost > 0)
                        {
                            tenPCost = Convert.ToInt64(observedCost * .10);
                            twennyPCost = Convert.ToInt64(observedCost * .20);
                            thirtyPCost = Convert.ToInt64(observedCost * .30);
                            fourtyPCost = Convert.ToInt64(observedCost * .40);
                            fittyPCost = Convert.ToInt64(observedCost * .50);
                        }

                        NumF = numer.ToString();
                        DenomF = denom.ToString();
                        ObsRFl = observedRate.ToString();
                        RARFl = riskAdjRate.ToString();
                        TenPCostF = tenPCost.ToString();
                        TwnPCostF = twennyPCost.ToString();
                        ThrPCostF = thirtyPCost.ToString();
                        ForPCostF = fourtyPCost.ToString();
                        FifPCostF = fittyPCost.ToString();

                        sb.Append("<tr>\r\n  <td align='center' axis='County FIPS code' id='A" + loopCntr.ToString() + "'>" + countyFips + "</td>\r\n  <td align='left' headers='A" + loopCntr.ToString() + " B1'>" + countyName + "</td>\r\n");

                        // A missing numerator or a suppressed denominator shows -, while a
                        // suppressed numerator shows c; the CSV field follows the same choice.
                        if ((numer == -1) || isDenomSuppressed)
                        {
                            sb.Append("  <td headers='A" + loopCntr.ToString() + " C1'>-</td>\r\n");
                            NumF = "-";
                        }
                        else if (isNumSuppressed)
                        {
                            sb.Append("  <td headers='A" + loopCntr.ToString() + " C1'>c</td>\r\n");
                            NumF = "c";
                        }
                        else
                        {
                            sb.Append("  <td headers='A" + loopCntr.ToString() + " C1'>" + numer.ToString() + "</td>\r\n");
                        }

                        // The denominator follows the numerator's suppression, so a suppressed
                        // numerator hides both counts as c.
                        if ((denom == -1) || isDenomSuppressed)
                        {
                            sb.Append("  <td headers='A" + loopCntr.ToString() + " D1'>-</td>\r\n");
                            DenomF = "-";
                        }
                        else if (isNumSuppressed)
                        {
                            sb.Append("  <td headers='A" + loopCntr.ToString() + " D1'>c</td>\r\n");
                            DenomF = "c";
                        }
                        else
                        {
                            sb.Append("  <td headers='A" + loopCntr.ToString() + " D1'>" + denom.ToString() + "</td>\r\n");
                        }

                        // Rates are hidden only for a missing value or a suppressed denominator; a
                        // row with only the numerator suppressed keeps its rates.
                        if (observedRate == -1 || isDenomSuppressed)
                        {
                            sb.Append("  <td headers='A" + loopCntr.ToString() + " E1 E2'>-</td>\r\n");
                            ObsRFl = "-";
                        }
                        else
                        {
                            sb.Append("  <td headers='A" + loopCntr.ToString() + " E1 E2'>" + observedRate.ToString("###.00") + "</td>\r\n");
                        }

                        // Risk-adjusted rates appear only for measures whose RA_Method is yes.
                        if (!hasRAStuff || isDenomSuppressed || riskAdjRate == -1)
                        {
                            sb.Append("  <td headers='A" + loopCntr.ToString() + " E1 F2'>-</td>\r\n");
                            RARFl = "-";
                        }
                        else
                        {
                            sb.Append("  <td headers='A" + loopCntr.ToString() + " E1 F2'>" + riskAdjRate.ToString("###.00") + "</td>\r\n");
                        }

                        if (costSavingsRequested)
                        {
                            AddCell(sb, tenPCost, isCensored, loopCntr, "I");
                            AddCell(sb, twennyPCost, isCensored, loopCntr, "J");
                            AddCell(sb, thirtyPCost, isCensored, loopCntr, "K");
                            AddCell(sb, fourtyPCost, isCensored, loopCntr, "L");
                            AddCell(sb, fittyPCost, isCensored, loopCntr, "M");
                        }

                        sb.Append("</tr>");

                        // CSV cost fields use - for censored rows and for zero or negative
                        // savings, matching AddCell.
                        TenPCostF = (isCensored || tenPCost <= 0) ? "-" : tenPCost.ToString();
                        TwnPCostF = (isCensored || twennyPCost <= 0) ? "-" : twennyPCost.ToString();
                        ThrPCostF = (isCensored || thirtyPCost <= 0) ? "-" : thirtyPCost.ToString();
                        ForPCostF = (isCensored || fourtyPCost <= 0) ? "-" : fourtyPCost.ToString();
                        FifPCostF = (isCensored || fittyPCost <= 0) ? "-" : fittyPCost.ToString();

                        // Fields are joined with commas without quoting, in the same order as the
                        // header line.
                        csv.WriteLine(code + "," + countyFips + "," + countyName + "," + NumF + "," + DenomF + "," + ObsRFl + "," + RARFl + ((costSavingsRequested) ? ("," + TenPCostF + "," + TwnPCostF + "," + ThrPCostF + "," + ForPCostF + "," + FifPCostF) : ""));

                        loopCntr++;
                    }
                    // Total rate comes from the summed counts, not from the county rates: 120 over
                    // 40000 with scaleBy 100000 gives 300.00. A zero total denominator yields
                    // infinity or NaN from the double division rather than an exception.
                    double totalRate = scaleBy * ((double)totalNumer / (double)totalDenom);
                    aveRARate = aveRARate / totalDenom;

                    sb.Append(@"<tr>
  <td align='center' axis='County FIPS code' id='At'>Total</td>
  <td align='left' headers='At B1'>All</td>
  <td headers='At C1'>" +
    totalNumer.ToString() + "</td>\r\n  <td headers='At D1'>" + totalDenom.ToString() + "</td>\r\n  <td headers='At E1 E2'>" +
    totalRate.ToString("###.00") + "</td>\r\n  <td headers='At E1 F2'>-</td>\r\n");

                    if (costSavingsRequested)
                    {
                        // Total savings are taken from the summed cost rather than from the
                        // rounded county values.
                        sb.Append(@"  <td align='right' headers='At I1 I2'>" + (Convert.ToInt64((totalCost * .10))).ToString("#,###,###,#00") +
    @"</td>
  <td align='right' headers='At I1 J2'>" + (Convert.ToInt64((totalCost * .20))).ToString("#,###,###,#00") + "</td>\r\n  <td align='right' headers='At I1 K2'>" +
     (Convert.ToInt64((totalCost * .30))).ToString("#,###,###,#00") + "</td>\r\n  <td align='right' headers='At I1 L2'>" +
     (Convert.ToInt64((totalCost * .40))).ToString("#,###,###,#00") + "</td>\r\n  <td align='right' headers='At I1 M2'>" + (Convert.ToInt64((totalCost * .50))).ToString("#,###,###,#00") +
     "</td>\r\n");
                    }
                    sb.Append("\r\n</tr>");
                    sb.Append("</tbody>\r\n");
                    sb.Append("</table>\r\n");
                    sb.Append("<br class='clearfloat' />");


                    if (global.options.WebNumeratorSuppression > 0)
                    {
                        // The footnote text comes from global.suppressionMessage for the numerator
                        // threshold; a <br /> separates it from the cost footnote when both
                        // appear.
                        sb.Append("<span class='footnote'>" + global.suppressionMessage(global.options.WebNumeratorSuppression) + "</span>");
                    }

                    if (global.options.WebNumeratorSuppression > 0 && costSavingsRequested)
                    {
                        sb.Append("<br />");
                    }

                    if (costSavingsRequested)
                    {
                        sb.Append("<span class='footnote'>&nbsp; * Cost savings are based on charges that have been adjusted to costs, using hospital-specific cost-to-charge ratios.</span>");
                    }

                    // The same table markup goes to both the combined page and the measure's own
                    // page.
                    allTables.WriteLine(sb);


                    sw.WriteLine("<div id='MAPS'>\r\n" + sb + "</div>\r\n</div>\r\n</div>\r\n");
                    sw.WriteLine("<script language='javascript' type='text/javascript' src='../../../js/footer.js'></script>");
                    sw.WriteLine("</body></html>");
                    sw.Close();
                    csv.Close();
                    // Each measure's reader and connection are closed before the next measure
                    // opens new ones.
                    reader.Close();
                    cmdInner.Connection.Close();
                }
                allTables.WriteLine("</div>\r\n</div>\r\n</div>\r\n<script language='javascript' type='text/javascript' src='../../../js/footer.js'></script>\r\n</body></html>");
                allTables.Close();

                rdrLoop.Close();
                cmd.Connection.Close();

            }
            catch (SqlException ex)
            {
                global.Logger.ShowError(ex);
            }
            catch (Exception e)
            {
                global.Logger.ShowError(e);
            }
            finally
            {
                // Closes whatever is still open after an exception; closing a writer that is
                // already closed has no further effect.
                if (sw != null) sw.Close();
                if (csv != null) csv.Close();
                allTables.Close();
                if (cmdInner != null && cmdInner.Connection != null && cmdInner.Connection.State != System.Data.ConnectionState.Closed)
                {
                    cmdInner.Connection.Close();
                }
                if (cmd != null && cmd.Connection != null && cmd.Connection.State != System.Data.ConnectionState.Closed)
                {
                    cmd.Connection.Close();
                }
            }

        }

        private string AddStateParameters(SqlCommand command)
        {
            List<string> names = new List<string>();
            foreach (string part in State_Fips.Split(','))
            {
                string name = "@state" + names.Count;
                command.Parameters.AddWithValue(name, part.Trim().Trim('\''));
                names.Add(name);
            }
            return string.Join(", ", names.ToArray());
        }

        /// <summary>
        /// Writes one cost cell under the I1 group header. A non-positive or suppressed value shows
        /// -, and others use #,###,###,#00, so 1234 shows as 1,234 and 5 as 05.
        /// </summary>
        void AddCell(StringBuilder sb, Int64 val, bool isSuppressed, int rownum, string colnum)
        {
            if (val <= 0 || isSuppressed == true)
            {
                sb.Append("  <td align='right' headers='A" + rownum.ToString() + " I1 " + colnum + "2'>-</td>\r\n");
                return;
            }

            sb.Append("  <td align='right' headers='A" + rownum.ToString() + " I1 " + colnum + "2'>" + val.ToString("#,###,###,#00") + "</td>\r\n");
        }

        /// <summary>
        /// Writes m_AllQIMaps.html around the sections collected in AllMaps; errors are only
        /// logged.
        /// </summary>
        void PrintAllMapPage(string userDir)
        {
            try
            {
                StreamWriter allMaps = new StreamWriter(userDir + "\\" + "m_AllQIMaps.html");
                allMaps.WriteLine(global.DOCTYPE);
                allMaps.WriteLine("<head>");
                allMaps.WriteLine(global.PageHeadJS);
                allMaps.WriteLine("</head>\r\n<body class=\"thrColLiqHdr\" onload=\"createRequestObject();\">");
                allMaps.WriteLine("<script type=\"text/javascript\">var heading = 'All Maps';var whofor = 'Maps of Avoidable Stays';</script>");
                allMaps.WriteLine("<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/header.js\"></script>");
                allMaps.WriteLine("<div id=\"AllMaps\" class=\"rounded box\"><h1>All Maps <a href=\"javascript:HelpModal('AvoidableStays','3');\">" + MapPageTop);
                allMaps.WriteLine("<div id='MAPS'>\r\n" + AllMaps.ToString() + "</div>\r\n</div>");
                allMaps.WriteLine("</div>\r\n");
                allMaps.WriteLine("<script language='javascript' type='text/javascript' src='../../../js/footer.js'></script>");
                allMaps.WriteLine("</body>");
                allMaps.WriteLine("</html>");
                allMaps.Close();
            }
            catch (Exception ex)
            {
                global.Logger.ShowError(ex);
            }

        }
        /// <summary>
        /// Replaces the five characters " &amp; &lt; &gt; ' with entities, one character at a time,
        /// so A &amp; "B" becomes A &amp;amp; &amp;quot;B&amp;quot;. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public string HtmlEncode(string inS)
        {
            string retVal = "";
            string oneChar = "";
            for (int i = 0; i < inS.Length; i++)
            {
                oneChar = inS.Substring(i, 1);
                if (oneChar.Equals("\""))
                {
                    retVal += "&quot;";
                }
                else if (oneChar.Equals("&"))
                {
                    retVal += "&amp;";
                }
                else if (oneChar.Equals("<"))
                {
                    retVal += "&lt;";
                }
                else if (oneChar.Equals(">"))
                {
                    retVal += "&gt;";
                }
                else if (oneChar.Equals("'"))
                {
                    retVal += "&#39;";
                }
                else
                {
                    retVal += oneChar;
                }
            }
            return retVal;
        }
    }
}
