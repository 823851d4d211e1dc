/*
 * Builds static report output for each selected measure: two HTML detail tables, for regions "All"
 * and "ZIP", and one JavaScript chart-data file. GenerateDetailPages opens one connection and
 * loads the measure list once into AllMeasures. For each measure it calls GetMeasureDetail to
 * refill the shared dtHospMsrDet table, so MeasureDetailPage and ChartDataPage must run after that
 * refill. MeasureDetailPage walks those rows and sets the per-row suppression flags held in
 * fields. It then hands each row to a Write…Row method chosen by measure type, and those writers
 * read the flags instead of taking them as arguments. Page framing comes from StartDetailPage,
 * GetTableHeader and EndDetailPage, or from WriteDeadPage when there are no rows.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlClient;

namespace QUALANIX
{
     /// <summary>
     /// Keeps per-measure working state in fields: the current measure's rows and the current row's
     /// suppression flags. One instance therefore processes one measure and one row at a time, and
     /// the measure list stays cached for the life of the instance.
     /// </summary>
     public class MeasureDetail
     {
          /// <summary>
          /// Set by the constructor as TargetDirectory, a backslash, then TableFolder. Detail page
          /// file names are formatted directly onto the end of this string.
          /// </summary>
          private string DestinationTableFolder;
          /// <summary>
          /// Set by the constructor the same way. ChartDataPage joins it to "&lt;MsrCode&gt;.js"
          /// with a forward slash.
          /// </summary>
          private string DestinationChartFolder;
          /// <summary>
          /// Measure list filled by GetAllMeasures on first use and never cleared. Later calls to
          /// GenerateDetailPages on the same instance reuse it without querying again.
          /// </summary>
          private DataTable AllMeasures = new DataTable();
          /// <summary>
          /// Hospital and benchmark rows for the measure being processed. GetMeasureDetail refills
          /// it, and MeasureDetailPage and ChartDataPage both read it, so it holds only one measure
          /// at a time.
          /// </summary>
          private DataTable dtHospMsrDet = new DataTable();
          /// <summary>
          /// True when the current row's numerator is below WebNumeratorSuppression, or when the
          /// margin rule applies. MeasureDetailPage resets it for every row before any writer reads
          /// it, and WriteVolumeRow and WriteProviderRow print C_VALUE in its place.
          /// </summary>
          private bool isSuppressedHosp;
          /// <summary>
          /// True when the current row's denominator is below WebDenominatorSuppression.
          /// MeasureDetailPage resets it per row, and the Outcome and Provider writers then print
          /// DASH_VALUE for their rate and interval cells.
          /// </summary>
          private bool isSuppressedHospDenom;
          /// <summary>
          /// Marker written into a table cell in place of a value withheld by the small-count
          /// suppression rules.
          /// </summary>
          private string C_VALUE = "c";
          /// <summary>
          /// Marker for a cell with no value, a negative sentinel, or a value withheld by
          /// denominator suppression. The footer legend written by EndDetailPage explains this
          /// symbol to readers.
          /// </summary>
          private string DASH_VALUE = "-";

          /// <summary>
          /// Only builds the two output folder paths. For example, TargetDirectory "out" and
          /// TableFolder "tables" give "out\tables". Nothing is created or checked on disk here.
          /// </summary>
          public MeasureDetail(string TargetDirectory, string TableFolder, string ChartFolder)
          {
               DestinationTableFolder = TargetDirectory + '\\' + TableFolder;
               DestinationChartFolder = TargetDirectory + '\\' + ChartFolder;
          }

          /// <summary>
          /// Loads the selected measures and their display settings, leaving out QIarea measures.
          /// DISTINCT covers T_Code and Seq, so a measure selected under two topics comes back as
          /// two rows. GenerateDetailPages then builds that measure's pages twice, and the second
          /// run overwrites the first. Rows are ordered by topic code, then BetterHighLow.
          /// </summary>
          private void GetAllMeasures(SqlConnection cn)
          {
               // Cache guard: once any measure rows are loaded, the query is not repeated for this
               // instance.
               if (AllMeasures.Rows.Count > 0) return;
               SqlDataAdapter da = new SqlDataAdapter("SELECT DISTINCT wtm.T_Code, wtm.M_Code, wtm.Seq,  wm.MeasureType, wm.[Source], wm.[WebName], wm.[Desc], wm.[Scale_By], wm.[BetterHighLow], wm.[RA_Method]" +
                     "   FROM web_topic_measures wtm INNER JOIN web_measures wm ON wm.Code = wtm.M_Code AND wtm.Selected = 'Y'" +
                     "  WHERE (wm.MeasureType <> 'QIarea') AND (wtm.Selected = 'Y')" +   
                     "  ORDER by wtm.T_Code Asc, wm.BetterHighLow Asc", cn);
               // On first use Fill also creates the DataTable's columns from the result schema.
               // GenerateDetailPages then reads them by name: M_Code, WebName, MeasureType,
               // RA_Method, BetterHighLow and Scale_By.
               da.Fill(AllMeasures);
          }

          /// <summary>
          /// Refills dtHospMsrDet for one measure and reports success. Any exception is logged and
          /// turned into false, and GenerateDetailPages then skips that measure entirely instead of
          /// building pages from a partial or stale table.
          /// </summary>
          private Boolean GetMeasureDetail(string MsrCode, SqlConnection conn)
          {
               try
               {
                    // Clear removes the previous measure's rows but keeps the columns, so the next
                    // Fill appends into the same schema. The table has no primary key, so without
                    // this step rows from every earlier measure would pile up.
                    dtHospMsrDet.Clear();
                    // The LEFT OUTER JOIN yields one row per hospital in web_hospitals, even when
                    // it has no web_data for this measure; the WD columns are then null. The four
                    // UNION branches add benchmark rows only when a web_data row with that
                    // Strat_ID exists, and their "*" must line up with WD.* after the two label
                    // columns. The leading space in each benchmark label places it ahead of
                    // ordinary hospital names under ORDER BY hosp_name. UNION also discards exact
                    // duplicate rows.
                    SqlCommand cmd = new SqlCommand("WITH WD as (SELECT * FROM web_data WHERE MeasureCode = @MsrCode" +
                         ") SELECT wh.name as hosp_name, wh.hospid as hosp_id, WD.* FROM web_hospitals wh " +
                         "LEFT outer JOIN WD on WD.Strat_ID = wh.hospid " +
                         "UNION SELECT ' Nationwide mean', 'US', * FROM web_data WHERE MeasureCode = @MsrCode and (Strat_ID = 'US')" +
                         "UNION SELECT ' ' + @AreaName + ' mean', 'AVG', * FROM web_data WHERE MeasureCode = @MsrCode and (Strat_ID = 'AVG')" +
                         "UNION SELECT ' Nationwide best 10%', 'TOP10', * FROM web_data WHERE MeasureCode = @MsrCode and (Strat_ID = 'TOP10')" +
                         "UNION SELECT ' ' + @AreaName + ' best 10%', 'TOPIFM', * FROM web_data WHERE MeasureCode = @MsrCode and (Strat_ID = 'TOPIFM') " +
                         "ORDER BY hosp_name", conn);
                    // The same bound parameter serves all five SELECTs, so the measure code
                    // reaches the server as a value and is not spliced into the SQL text.
                    cmd.Parameters.AddWithValue("@MsrCode", MsrCode);
                    // The ?? keeps the parameter from being null. With an empty area name the
                    // regional labels become "  mean" and "  best 10%".
                    cmd.Parameters.AddWithValue("@AreaName", global.options.WebAreaName ?? "");

                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    // The command is built on the caller's open connection. The adapter runs the
                    // query and appends the rows; it does not close that connection.
                    da.Fill(dtHospMsrDet);
               }
               catch (Exception ex)
               {
                    // The measure code is put in the message so the log shows which measure's
                    // query failed.
                    global.Logger.ShowError("Measure Detail for " + MsrCode, ex);
                    return false;
               }
               return true;
          }

          /// <summary>
          /// Entry point for the whole run. It opens one connection, loads the measure list, and
          /// for each measure refills the detail rows and then writes the "All" table, the "ZIP"
          /// table and the chart script in that order. Finally it logs which measure codes were
          /// built.
          /// </summary>
          public void GenerateDetailPages()
          {
               // Collects the codes of measures whose three outputs all finished without an
               // exception.
               StringBuilder sb = new StringBuilder("Detail Pages Built for: ");
               SqlConnection conn = null;
               try
               {
                    // One connection is used for every query in the run and is closed in the
                    // finally block below.
                    conn = new SqlConnection(global.dsn);
                    conn.Open();
                    // Returns at once if the list is already cached on this instance.
                    GetAllMeasures(conn);
                    foreach (DataRow r in AllMeasures.Rows)
                    {
                         // Per-measure guard: an exception while reading columns or building pages
                         // logs the code and moves on to the next measure. Outputs already written
                         // for that measure stay on disk. For example, if the "All" table throws,
                         // the "ZIP" table and chart file for that measure are not produced.
                         try
                         {
                              string MsrCode = r["M_Code"].ToString();
                              string MsrTitle = r["WebName"].ToString();
                              string MsrType = r["MeasureType"].ToString();
                              string RA_Method = r["RA_Method"].ToString();
                              string BetterLow = r["BetterHighLow"].ToString();
                              // Direct unboxing cast: Scale_By must come back as an SQL int. A
                              // null or another type throws InvalidCastException, which is caught
                              // per measure below.
                              int MsrScale = (int)r["Scale_By"];

                              // Skips the measure when its detail query failed, since dtHospMsrDet
                              // could then be empty or only partly filled.
                              if (!GetMeasureDetail(MsrCode, conn)) continue;

                              // Both regions are built from the same rows. They differ only in
                              // file name and in the script EndDetailPage appends.
                              MeasureDetailPage(MsrCode, MsrTitle, MsrType, MsrScale, RA_Method, "All", conn);
                              MeasureDetailPage(MsrCode, MsrTitle, MsrType, MsrScale, RA_Method, "ZIP", conn);
                              // Only the exact value "L" marks a measure as better when lower, and
                              // that flag changes how ChartDataPage handles negative results.
                              ChartDataPage(MsrCode, MsrTitle, MsrType, MsrScale, BetterLow.Equals("L"), conn);

                              
                              // Appended only after all three outputs succeed, so a measure that
                              // threw partway is left out of the summary.
                              sb.Append(MsrCode + ", ");
                         }
                         catch
                         {
                              // Guards against a null code so the log message itself cannot throw
                              // inside the catch.
                              global.Logger.Log("Measure Detail Error: " + (r["M_Code"] == DBNull.Value ? "Unknown" : r["M_Code"].ToString()));
                         }
                    }
                    // The summary ends with a trailing ", " after the last code.
                    global.Logger.Log(sb.ToString());
               }
               catch (SqlException sqlEx)
               {
                    // Only SqlException is handled at this level, for example when opening the
                    // connection or loading the measure list fails. Other exceptions thrown
                    // outside the per-measure block propagate to the caller after the finally
                    // runs.
                    global.Logger.ShowError(sqlEx);
               }
               finally
               {
                    try
                    {
                         // Closes only an open connection, and any error while closing is
                         // swallowed so it cannot replace an exception already propagating.
                         if (conn != null && conn.State == ConnectionState.Open) conn.Close();
                    }
                    catch { }
               }
          }

          /// <summary>
          /// Writes "&lt;MsrCode&gt;.js" into the chart folder. The file defines a Data1 array with
          /// one entry per row, then registers a document-ready handler. That handler puts the
          /// chart block's HTML into the Chart-Holder element, calls BuildChartData on it, fills
          /// the topic_desc and whatfor elements, and calls gotoMark.
          /// </summary>
          private void ChartDataPage(string MsrCode, string MsrTitle, string MsrType, int MsrScale, bool BetterLow, SqlConnection conn)
          {
               // With no rows the method logs and writes no file at all, whereas the table pages
               // write a placeholder page through WriteDeadPage.
               if (dtHospMsrDet.Rows.Count == 0)
               {
                    global.Logger.ShowError("Chart Data Empty for " + MsrCode);
                    return;
               }
               // Fixed at 1, so each file holds one chart. The anchor name, div id "Chart1", array
               // "Data1" and tag "t1" all come from this value and must agree with each other.
               int ScatterNumber = 1;
               int nRow;
               StringBuilder sbJSON = new StringBuilder("");
               StringBuilder sbDat = new StringBuilder();
               // Starts a JavaScript statement that assigns a double-quoted string literal. The
               // HTML appended below uses single-quoted attributes so it does not end that literal
               // early.
               StringBuilder sbChart = new StringBuilder("$(document).ready(function() {\r\n\tdocument.getElementById(\"Chart-Holder\").innerHTML = \"");
               sbDat.Append("var Data1 = [\r\n");
               string tip;
               // Picks the unit wording shown under the chart: -1 gives "minutes.", -2 gives
               // observed-to-expected ratios, 1 gives "counts.", and any other value gives a rate,
               // so 1000 gives "per 1000 cases.".
               if (MsrScale == -1)
                    tip = "minutes.";
               else if (MsrScale == -2)
                    tip = "ratios of Observed to Expected.";
               else if (MsrScale == -2)
                    tip = "ratios of Observed to Expected.";
               else if (MsrScale == 1)
                    tip = "counts.";
               else
                    tip = "per " + MsrScale + " cases.";
               // The sequence \"+ varholder + \" becomes "+ varholder + " in the output. It closes
               // the JS literal, joins the runtime variables varholder and vartext, and reopens
               // the literal. The sequence \\\" becomes \", an escaped quote inside the literal,
               // which is how the HelpModal link keeps its double-quoted href.
               sbChart.Append("<a name='" + ScatterNumber + "' ></a><div class='buttonsAD'><img height='72' src='img/asc.png' alt='Vertical upward-pointing arrow indicating better.' /> <img height='72' src='img/desc.png' alt='Vertical downward-pointing arrow indicating worse.' /></div>" +
                    "<div class='chartText'><h2><a href='\"+ varholder + \"' title='\" + vartext + \"'>" + MsrTitle + "</a> " +
                    "<a href=\\\"javascript:HelpModal('" + MsrCode + "','');\\\"> <img src='img/question.png' width='25' height='25' border='0' alt='Additional information about " + MsrTitle + ".' /></a></h2> " +
                        "<p>Figures presented are " + tip + " &nbsp;&nbsp;&nbsp; <a href='\"+ varholder + \"'>\" + vartext + \"</a></p> " +
                        "<div id='Chart" + ScatterNumber + "' class='plot'></div> " +
                        "<p>Figures presented are " + tip + " &nbsp;&nbsp;&nbsp; <a href='\"+ varholder + \"'>\" + vartext + \"</a></p> " +
                        "</div>");

               // Counts entries actually appended, so commas go only between entries and a skipped
               // or failed row leaves no stray comma.
               nRow = 0;
               foreach (DataRow r in dtHospMsrDet.Rows)
               {
                    try
                    {
                         string Hosp_ID = r["hosp_id"].ToString();
                         string Hosp_Name = r["hosp_name"].ToString();
                         // Replaces the regional benchmark labels with a name built from
                         // WebAreaName. The US and TOP10 rows keep the SQL label, including its
                         // leading space.
                         if (Hosp_ID.Equals("AVG")) Hosp_Name = "Mean " + global.options.WebAreaName;
                         else if (Hosp_ID.Equals("TOPIFM")) Hosp_Name = "Best 10% " + global.options.WebAreaName;
                         // Benchmark rows get no confidence-interval text in their chart entry.
                         bool noChr = Hosp_ID.Equals("US") || Hosp_ID.Equals("AVG") || Hosp_ID.Equals("TOP10") || Hosp_ID.Equals("TOPIFM");
                         float result;
                         int obst;
                         // Volume charts plot the raw numerator count and leave out the regional
                         // mean row. The other three benchmark rows stay in.
                         if (MsrType.Equals("QIvolume"))
                         {
                              if (Hosp_ID.Equals("AVG")) continue;
                              obst = 0;
                              // -1 is the sentinel for no value. Later steps treat any negative
                              // result as missing.
                              if (r["observed_numerator"] == DBNull.Value)
                                   result = -1f;
                              else
                              try
                              {
                                   result = Convert.ToSingle(r["observed_numerator"]);
                                   // Small nonzero counts are hidden by turning them into the
                                   // missing sentinel. For example, with WebNumeratorSuppression
                                   // 11 a count of 4 becomes -1, while a count of 0 or 12 is kept.
                                   // A setting of 0 turns this rule off.
                                   if (global.options.WebNumeratorSuppression != 0 && result > 0 && result < global.options.WebNumeratorSuppression)
                                        result = -1;
                              }
                              catch
                              {
                                   // A value that cannot convert to float is plotted as missing
                                   // instead of failing the row.
                                   result = -1f;
                              }
                         }
                         else
                         {
                              // Every type other than QIvolume plots the risk-adjusted rate.
                              obst = 0;
                              if (r["risk_adjusted_rate"] == DBNull.Value)
                                   result = -1f;
                              else
                              try
                              {
                                   result = Convert.ToSingle(r["risk_adjusted_rate"]);
                              }
                              catch
                              {
                                   result = -1f;
                              }
                         }
                         // Stays empty for benchmark rows and for measure types not matched below,
                         // so their entries carry an empty fifth element.
                         string stringCI = "";
                         if (noChr == false)
                         {
                              // Interval text is added for QI types other than QIvolume, such as
                              // QIprovider and QIcomposite, and for Outcome.
                              if ((MsrType.StartsWith("QI") && !MsrType.Equals("QIvolume")) || MsrType.Equals("Outcome"))
                              {
                                   // The (float) casts require SQL real columns, and null becomes
                                   // 0. A cast failure here happens before the inner try, so the
                                   // row-level catch logs it and the row is left out of the chart.
                                   float risk_adj_ci_low = (r["risk_adj_ci_low"] == DBNull.Value ? 0 : (float)r["risk_adj_ci_low"]);
                                   float risk_adj_ci_high = (r["risk_adj_ci_high"] == DBNull.Value ? 0 : (float)r["risk_adj_ci_high"]);
                                   string chrHiStr, chrLoStr;
                                   try
                                   {
                                        // Either bound holding the -1 sentinel drops the whole
                                        // interval.
                                        if (risk_adj_ci_low == -1f || risk_adj_ci_high == -1f)
                                        {
                                             chrLoStr = "";
                                             chrHiStr = "";
                                             stringCI = "";
                                        }
                                        else
                                        {
                                             // QI intervals are put on the same scale as the
                                             // result. For example, bounds 0.0123 and 0.0150 with
                                             // MsrScale 1000 become 12.3 and 15.0.
                                             if (MsrType.StartsWith("QI") && MsrScale > 0)
                                             {
                                                  risk_adj_ci_high *= MsrScale;
                                                  risk_adj_ci_low *= MsrScale;
                                             }
                                             // Four decimals give text such as "
                                             // (12.3000,15.0000)".
                                             chrLoStr = string.Format("{0:0.0000}", risk_adj_ci_low);
                                             chrHiStr = string.Format("{0:0.0000}", risk_adj_ci_high);
                                             stringCI = String.Concat(" (", chrLoStr, ",", chrHiStr, ")");
                                        }
                                   }
                                   catch
                                   {
                                        // A formatting failure still produces an interval, shown
                                        // as " (0,0)".
                                        chrLoStr = "0";
                                        chrHiStr = "0";
                                        stringCI = String.Concat(" (", chrLoStr, ",", chrHiStr, ")");
                                   }
                              }
                         }
                         // QI results are scaled only when MsrScale is above 1, for example 0.0123
                         // times 1000 gives 12.3. The -1 sentinel is scaled as well, to -1000, and
                         // stays negative, so the check below still catches it.
                         if (MsrType.StartsWith("QI") && MsrScale > 1)
                         {
                              try { result *= MsrScale; }
                              catch { }
                         }

                         if (nRow > 0) sbDat.Append(",\r\n");
                         // When lower is better, every negative result, whether missing or
                         // suppressed, is replaced by 999999 before it is written. For example,
                         // -1000 becomes 999999.
                         if (BetterLow && result < 0)
                              result = 999999f;
                         // Appends one entry of the form [ 12.3,"Name","id",0," (lo,hi)"]. The
                         // value is rounded to four places. The id is taken from the row's hosp_id
                         // column, and the fourth element is obst, which is set to 0 on both paths
                         // above.
                         sbDat.Append("[ " + Math.Round(result, 4) + ",\"" + Hosp_Name + "\",\"" + r["hosp_id"] + "\"," + obst + ",\"" + stringCI + "\"]");
                         nRow++;
                    }
                    catch (Exception ex)
                    {
                         // A row that throws is logged and left out. nRow does not advance, so the
                         // comma placement stays correct.
                         global.Logger.ShowError("ERROR in ChartDataFile(): ", ex);
                    }
               }
               // Closes the Data1 array literal.
               sbDat.Append("\r\n];\r\n");
               // Produces a call such as BuildChartData($("#Chart1"), Data1, HospList, 1, 't1');
               // where the fourth argument is 1 for better-low measures and 0 otherwise.
               sbJSON.Append("\t\tBuildChartData($(\"#Chart" + ScatterNumber + "\"), Data" + ScatterNumber + ", HospList, " +
                    (BetterLow ? "1, 't" : "0, 't") + ScatterNumber + "');\r\n");
               // File order matters: the Data1 array is defined at top level before the ready
               // handler, which refers to it.
               StringBuilder chartData = new StringBuilder();
               chartData.Append(sbDat.ToString());
               chartData.Append(sbChart.ToString() + "\";\r\n" + sbJSON.ToString());
               // The measure title is placed inside single-quoted JavaScript strings for the
               // topic_desc and whatfor elements.
               chartData.Append("\tdocument.getElementById('topic_desc').innerHTML ='" + MsrTitle + "';");
               chartData.Append("\tdocument.getElementById('whatfor').innerHTML ='<a href=\"javascript:goBack()\" >" + MsrTitle + "</a>';");
               // Ends the ready handler after calling gotoMark.
               chartData.Append("\r\n\tgotoMark();\r\n});\r\n");
               // Joins the chart folder and code with a forward slash, unlike the backslash the
               // constructor uses between folder parts.
               string filePath = string.Format("{0}/{1}.js", DestinationChartFolder, MsrCode);
               try
               {
                    // Any failure to create or write the file is logged, and the measure still
                    // counts as built in GenerateDetailPages.
                    StreamWriter mFile = new StreamWriter(filePath);
                    global.Logger.Log("Saving file " + filePath);
                    mFile.Write(chartData.ToString());
                    mFile.Close();
               }
               catch
               {
                    global.Logger.ShowError("ERROR! Saving file " + filePath);
               }
          }

          /// <summary>
          /// Writes the detail table page for one region from dtHospMsrDet. Each row is sent to a
          /// type-specific writer, and benchmark rows are collected apart from hospital rows. No
          /// exception is caught here, so a failure ends this page and reaches the per-measure
          /// catch in GenerateDetailPages.
          /// </summary>
          public void MeasureDetailPage(string MsrCode, string MsrTitle, string MsrType, int MsrScaleToPer, string RA_Method, string Rgn, SqlConnection conn)
          {
               int nObs = 0;
               int nExpected = 0;
               float obsRate = 0;
               float exRate = 0;
               float stRate = 0;
               float upCI = 0;
               float loCI = 0;
               float upCIRA = 0;
               float loCIRA = 0;
               float standardErr = 0;
               bool isMcmc = false;
               bool isMissing = false;
               int threshold = 0;
               // Every row is written with class 'hid'. On the ZIP page, the script from
               // EndDetailPage sets the listed rows to display block.
               string classStr = "class='hid'";

               // Given the LEFT JOIN, the table is empty only when web_hospitals has no rows and
               // no benchmark data exists. The placeholder page goes to the same file name this
               // method would have used.
               if (dtHospMsrDet.Rows.Count == 0)
               {
                    // No data
                    WriteDeadPage(MsrCode, MsrTitle, Rgn);
                    return;
               }
               StreamWriter sw;
               // sb collects benchmark rows and sbz collects hospital rows. sb is written first,
               // so benchmarks lead the table body whatever the SQL ordering.
               StringBuilder sb = new StringBuilder("<tbody class=\"sort scrollContent\">\r\n");
               StringBuilder sbz = new StringBuilder("\r\n");
               foreach (DataRow r in dtHospMsrDet.Rows)
               {
                    string ratingPeer = "";
                    // These flags are fields read by the writers, so they must be cleared here
                    // before the current row's values are tested.
                    isSuppressedHosp = false;
                    isSuppressedHospDenom = false;
                    // Direct string casts: a null name or id throws InvalidCastException and ends
                    // this page.
                    string hName = (string)r["hosp_name"];
                    string hId = (string)r["hosp_id"];
                    // Hospitals whose id starts with "_test" get a "#" appended to their displayed
                    // name.
                    if (hId.StartsWith("_test")) hName += "#";
                    bool noChr = hId.Equals("US") || hId.Equals("AVG") || hId.Equals("TOP10") || hId.Equals("TOPIFM");
                    // Volume tables show hospitals only, with no benchmark rows.
                    if (noChr && MsrType.Equals("QIvolume")) continue;
                    // The index is the row's position in the DataTable and counts rows skipped
                    // above. It can have gaps, but it stays unique for the headers attribute the
                    // writers emit.
                    int rowNumber = dtHospMsrDet.Rows.IndexOf(r);
                    // A null Strat_ID comes from the LEFT JOIN and means this hospital has no
                    // web_data row for the measure. The writers are then told to blank the row.
                    isMissing = (r["Strat_ID"] == DBNull.Value);
                    // Only the exact value "mcmc" adds the expected and risk-adjusted columns to
                    // QIprovider rows and to the header.
                    isMcmc = RA_Method.Equals("mcmc");
                    if (isMissing == false)
                    {
                         // The Observed_Denominator value goes into nExpected, and null becomes
                         // -1. The (int) cast requires an SQL int column.
                         nExpected = (r["Observed_Denominator"] == DBNull.Value ? -1 : (int)r["Observed_Denominator"]);
                         // Example: with WebDenominatorSuppression 30, a denominator of 20 sets
                         // the flag, while -1 (null) and 30 do not. A setting of 0 turns this rule
                         // off.
                         if (global.options.WebDenominatorSuppression != 0 && nExpected > -1 && nExpected < global.options.WebDenominatorSuppression)
                              isSuppressedHospDenom = true;
                         nObs = (r["Observed_Numerator"] == DBNull.Value ? -1 : (int)r["Observed_Numerator"]);
                         // Example with WebNumeratorSuppression 11: a numerator of 5 is
                         // suppressed. With WebMarginSuppression on, numerator 95 over denominator
                         // 100 is also suppressed, because 100 - 95 = 5 is below 11. A numerator
                         // of 0 is never flagged.
                         if (global.options.WebNumeratorSuppression != 0 && nObs > 0)
                         {
                              if (nObs < global.options.WebNumeratorSuppression || (global.options.WebMarginSuppression && nExpected > 0 && nExpected - nObs < global.options.WebNumeratorSuppression))
                                   isSuppressedHosp = true;
                         }
                         // The (float) casts require SQL real columns. Null becomes the -1
                         // sentinel, which every writer shows as a dash.
                         obsRate = (r["Observed_Rate"] == DBNull.Value ? -1f : (float)r["Observed_Rate"]);
                         upCI = (r["Observed_CI_High"] == DBNull.Value ? -1f : (float)r["Observed_CI_High"]);
                         loCI = (r["Observed_CI_Low"] == DBNull.Value ? -1f : (float)r["Observed_CI_Low"]);
                         stRate = (r["Risk_Adjusted_Rate"] == DBNull.Value ? -1f : (float)r["Risk_Adjusted_Rate"]);
                         upCIRA = (r["Risk_Adj_CI_High"] == DBNull.Value ? -1f : (float)r["Risk_Adj_CI_High"]);
                         loCIRA = (r["Risk_Adj_CI_Low"] == DBNull.Value ? -1f : (float)r["Risk_Adj_CI_Low"]);
                         exRate = (r["Expected_Rate"] == DBNull.Value ? -1f : (float)r["Expected_Rate"]);
                         standardErr = (r["Standard_Err"] == DBNull.Value ? 0 : (float)r["Standard_Err"]);
                         threshold = (r["Threshold"] == DBNull.Value ? 0 : (int)r["Threshold"]);
                         // Null ratings become the text "n/a", which WriteStructuralRow prints as
                         // is.
                         string natPeer = (r["Nat_Rating"] == DBNull.Value ? "n/a" : (string)r["Nat_Rating"]);
                         ratingPeer = (r["Peer_Rating"] == DBNull.Value ? "n/a" : (string)r["Peer_Rating"]);
                         
                         // For observed-only measures the risk-adjusted and expected values are
                         // forced to -3, so every writer's "< 0" test prints a dash for them.
                         if (RA_Method.Equals("obsv"))
                         {
                              stRate = -3f;
                              upCIRA = -3f;
                              loCIRA = -3f;
                              exRate = -3f;
                         }
                    }
                    // ROW START

                    if (noChr)
                         sb.Append("<tr id='h" + hId + "' " + classStr + "><th scope='row'>" + hName);
                    else
                         sbz.Append("<tr id='h" + hId + "' " + classStr + "><th scope='row'>" + hName);
                    // Each writer completes the row opened above by closing the header cell,
                    // adding its data cells and closing the row. Outcome and composite benchmark
                    // rows get -1 interval bounds so those cells show dashes. Outcome and Process
                    // rows receive nObs as their count argument.
                    if (MsrType.Equals("Outcome"))
                         WriteOutcomeRow(noChr ? sb : sbz, isMissing, nObs, stRate, noChr ? -1f : loCIRA, noChr ? -1f : upCIRA, rowNumber);
                    else if (MsrType.Equals("Process"))
                         WriteProcessRow(noChr ? sb : sbz, isMissing, nObs, stRate, rowNumber);
                    else if (MsrType.Equals("Structural"))
                         WriteStructuralRow(noChr ? sb : sbz, isMissing, ratingPeer, rowNumber);

                    else if (MsrType.Equals("Binary"))
                    {
                         // Binary rows take the risk-adjusted rate as the "Yes" percentage,
                         // Threshold as the survey-size band and nObs as the response value.
                         WriteBinaryRow(noChr ? sb : sbz, isMissing, stRate, threshold, nObs, rowNumber);
                    }

                    else if (MsrType.Equals("Categorical") || MsrType.Equals("Scale") || MsrType.Equals("YNM"))
                    {
                         // Categorical, Scale and YNM rows share one five-column writer. Only the
                         // header labels differ between them.
                         WriteCategoryRow(noChr ? sb : sbz, isMissing, stRate, exRate, obsRate, threshold, nObs, rowNumber);

                    }
                    else if (MsrType.Equals("QIvolume"))
                    {
                         WriteVolumeRow(noChr ? sb : sbz, isMissing, nObs, rowNumber);

                    }
                    else if (MsrType.Equals("QIprovider"))
                    {
                         // Benchmark provider rows pass -1 for all four bounds so their interval
                         // cells show dashes.
                         if (noChr)
                              WriteProviderRow(noChr ? sb : sbz, isMissing, isMcmc, nObs, nExpected, obsRate, exRate, stRate, -1f, -1f, -1f, -1f, rowNumber);
                         else
                              WriteProviderRow(noChr ? sb : sbz, isMissing, isMcmc, nObs, nExpected, obsRate, exRate, stRate, loCIRA, upCIRA, loCI, upCI, rowNumber);
                    }
                    else if (MsrType.Equals("QIcomposite"))
                    {
                         // Benchmark composite rows get -1 bounds, which WriteCompositeRow prints
                         // as dashes.
                         WriteCompositeRow(noChr ? sb : sbz, isMissing, stRate, noChr ? -1f : loCIRA, noChr ? -1f : upCIRA, rowNumber);
                    }
                    else if (MsrType.Equals("Ratio"))
                    {
                         WriteRatioRow(noChr ? sb : sbz, isMissing, stRate, rowNumber);
                    }
                    // ROW DONE
               }

               {
                    // Rgn and MsrCode are formatted after DestinationTableFolder. WriteDeadPage
                    // uses the same pattern, so whichever runs last for a measure and region
                    // leaves its page in place.
                    sw = new StreamWriter(string.Format("{0}D_{1}_{2}.html", DestinationTableFolder, Rgn, MsrCode));
                    sw.Write(StartDetailPage(MsrTitle, MsrCode));
                    // The "c" variant gives sortable headers with ids such as cB. Those ids match
                    // the headers attribute each writer puts on its cells, for example
                    // headers="Row3 cB".
                    sw.Write("<thead class='fixedHeader'>\r\n" + GetTableHeader(MsrType, "c", isMcmc));
                    sw.Write(sb.ToString() + "\r\n");
                    // The tbody opened in sb is closed only after the hospital rows, so both
                    // groups share one scrolling body.
                    sw.Write(sbz.ToString() + "</tbody>\r\n");
                    // Passes true only for the "ZIP" region, which adds the query-string row
                    // filter.
                    sw.Write(EndDetailPage(Rgn.Equals("ZIP")));
                    sw.Close();
               }

          }

          /// <summary>
          /// Writes four cells: count, risk-adjusted rate, and lower and upper bounds. The count
          /// shows a dash when zero or negative. The rate and bounds show dashes when the row is
          /// blank, the denominator flag is set, or the value is a negative sentinel.
          /// </summary>
          private void WriteOutcomeRow(StringBuilder sb, bool blank, int denominator, float rate, float lowerci, float upperci, int rowNumber)
          {
               string rwNum = "Row" + rowNumber.ToString();
               // ROW START
               sb.Append("</th>");
               sb.Append("<td headers=\"" + rwNum + " cB\" >");
               if (blank || denominator <= 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(denominator.ToString());
               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cC\" >");
               if (blank || isSuppressedHospDenom || rate < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.0000}", rate));
               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cD\" >");
               if (blank || isSuppressedHospDenom || lowerci < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.0000}", lowerci));
               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cE\" >");
               if (blank || isSuppressedHospDenom || upperci < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.0000}", upperci));
               sb.Append("</td></tr>\r\n");
               // ROW DONE
          }

          /// <summary>
          /// Writes five cells: risk-adjusted, expected and observed values to two decimals, a
          /// survey-size band, and the response value. Negative sentinels become dashes.
          /// </summary>
          private void WriteCategoryRow(StringBuilder sb, bool blank, float ra_rate, float exp_rate, float obs_rate, int BigN, float resp, int rowNumber)
          {
               string rwNum = "Row" + rowNumber.ToString();
               //  ROW START

               sb.Append("</th>");
               sb.Append("<td headers=\"" + rwNum + " cB\" >");
               if (blank || ra_rate < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.00}", ra_rate));
               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cC\" >");
               if (blank || exp_rate < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.00}", exp_rate));
               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cD\" >");
               if (blank || obs_rate < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.00}", obs_rate));
               sb.Append("</td>");

               sb.Append("<td headers=\"" + rwNum + " cE\" >");
               // Maps the Threshold code to a size band: 3, 2 and 1 give the three labels, and any
               // other value, including 0 from null, gives a dash. This cell does not check blank.
               if (BigN == 3)
                    sb.Append("More than 300");
               else if (BigN == 2)
                    sb.Append("Between 100 and 300");
               else if (BigN == 1)
                    sb.Append("Fewer than 100");
               else
                    sb.Append(DASH_VALUE);

               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cF\" >");
               sb.Append((blank || resp < 0) ? DASH_VALUE : String.Format("{0:0.00}", resp));
               
               sb.Append("</td></tr>\r\n");
               // ROW DONE
          }

          /// <summary>
          /// Writes the count and the observed rate. The rate cell applies both suppression rules
          /// here, using the options directly instead of the per-row flags.
          /// </summary>
          private void WriteProcessRow(StringBuilder sb, bool blank, int denominator, float rate, int rowNumber)
          {
               string rwNum = "Row" + rowNumber.ToString();
               // ROW START

               sb.Append("</th>");
               sb.Append("<td headers=\"" + rwNum + " cB\" >");
               if (blank || denominator < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(denominator.ToString());
               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cC\" >");
               // Example: with WebDenominatorSuppression 30 and a count of 20, the rate shows a
               // dash. With the setting at 0 no count of zero or more is below it, so this part
               // never applies.
               if (blank || rate < 0 || (denominator > -1 && denominator < global.options.WebDenominatorSuppression))
                    sb.Append(DASH_VALUE);
               else if (denominator > -1 && (rate * denominator) < global.options.WebNumeratorSuppression && rate != 0f)
                    sb.Append(C_VALUE);
               else
                    sb.Append(String.Format("{0:0.0000}", rate));
               sb.Append("</td></tr>\r\n");

               // ROW DONE
          }

          /// <summary>
          /// Writes one cell holding the rating text, or "n/a" from the caller when the rating was
          /// null, with a dash for blank rows.
          /// </summary>
          private void WriteStructuralRow(StringBuilder sb, bool blank, string rating, int rowNumber)
          {
               string rwNum = "Row" + rowNumber.ToString();
               // ROW START

               sb.Append("</th>");
               sb.Append("<td headers=\"" + rwNum + " cB\" >");
               if (blank)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(rating);
               sb.Append("</td></tr>\r\n");
               // ROW DONE
          }

          /// <summary>
          /// Writes four cells: the "Yes" percentage, its complement, the survey-size band and the
          /// response value. The band and response cells do not test blank.
          /// </summary>
          private void WriteBinaryRow(StringBuilder sb, bool blank, float ra_rate, int BigN, float resp, int rowNumber)
          {
               string rwNum = "Row" + rowNumber.ToString();
               // ROW START

               sb.Append("</th>");
               sb.Append("<td headers=\"" + rwNum + " cB\" >");
               if (blank || ra_rate < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.00}", ra_rate));

               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cC\" >");
               if (blank || ra_rate < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.00}", (100.0 - ra_rate)));
               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cD\" >");
               if (BigN == 3)
                    sb.Append("More than 300");
               else if (BigN == 2)
                    sb.Append("Between 100 and 300");
               else if (BigN == 1)
                    sb.Append("Fewer than 100");
               else
                    sb.Append(DASH_VALUE);

               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cE\" >");
               sb.Append((resp < 0) ? DASH_VALUE : String.Format("{0:0.00}", resp));
               sb.Append("</td></tr>\r\n");
               // ROW DONE
          }

          /// <summary>
          /// Writes a single score cell with four decimals, or a dash for blank rows and negative
          /// sentinels.
          /// </summary>
          private void WriteRatioRow(StringBuilder sb, bool blank, float rate, int rowNumber)
          {
               string rwNum = "Row" + rowNumber.ToString();
               // ROW START

               sb.Append("</th>");
               sb.Append("<td headers=\"" + rwNum + " cB\" >");
               if (blank || rate < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.0000}", rate));

               sb.Append("</td></tr>\r\n");
               // ROW DONE
          }

          /// <summary>
          /// Writes the count, "c" when the numerator flag is set, or a dash for blank rows. A
          /// non-breaking space follows every value.
          /// </summary>
          private void WriteVolumeRow(StringBuilder sb, bool blank, int volume, int rowNumber)
          {
               string rwNum = "Row" + rowNumber.ToString();
               // ROW START

               sb.Append("</th>");
               sb.Append("<td headers=\"" + rwNum + " cB\" >");
               if (blank)
                    sb.Append(DASH_VALUE);
               else if (isSuppressedHosp)
                    sb.Append(C_VALUE);
               else
                    sb.Append(volume.ToString());
               sb.Append("&nbsp;</td></tr>\r\n");
               //ROW DONE
          }

          /// <summary>
          /// Cell order B to J must match the QIprovider header. isRA adds expected rate,
          /// risk-adjusted rate and its bounds. The denominator flag turns cells into dashes and
          /// the numerator flag turns them into "c". The denominator cell ignores the denominator
          /// flag, and the risk-adjusted cells never show "c".
          /// </summary>
          private void WriteProviderRow(StringBuilder sb, bool blank, bool isRA, int numerator, int denominator, float observed, float expected, float riskadj, float lowerci, float upperci, float lowerci_o, float upperci_o, int rowNumber)
          {
               string rwNum = "Row" + rowNumber.ToString();
               // ROW START

               sb.Append("</th>");

               sb.Append("<td headers=\"" + rwNum + " cB\" >");

               if (blank || isSuppressedHospDenom || numerator < 0)
                    sb.Append(DASH_VALUE);
               else if (isSuppressedHosp)
                    sb.Append(C_VALUE);
               else
                    sb.Append(numerator.ToString());

               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cC\" >");
               if (blank || denominator < 0)
                    sb.Append(DASH_VALUE);
               else if (isSuppressedHosp)
                    sb.Append(C_VALUE);
               else
                    sb.Append(denominator.ToString());
               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cD\" >");
               if (blank || isSuppressedHospDenom || observed < 0)
                    sb.Append(DASH_VALUE);
               else if (isSuppressedHosp)
                    sb.Append(C_VALUE);
               else
                    sb.Append(String.Format("{0:0.0000}", observed));
               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cE\" >");
               if (blank || isSuppressedHospDenom || lowerci_o < 0)
                    sb.Append(DASH_VALUE);
               else if (isSuppressedHosp)
                    sb.Append(C_VALUE);
               else
                    sb.Append(String.Format("{0:0.0000}", lowerci_o));
               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cF\" >");
               if (blank || isSuppressedHospDenom || upperci_o < 0)
                    sb.Append(DASH_VALUE);
               else if (isSuppressedHosp)
                    sb.Append(C_VALUE);
               else
                    sb.Append(String.Format("{0:0.0000}", upperci_o));
               sb.Append("</td>");

               if (isRA)
               {
                    sb.Append("<td headers=\"" + rwNum + " cG\" >");
                    if (blank || isSuppressedHospDenom || expected < 0)
                         sb.Append(DASH_VALUE);
                    else if (isSuppressedHosp)
                         sb.Append(C_VALUE);
                    else
                         sb.Append(String.Format("{0:0.0000}", expected));
                    sb.Append("</td>");
                    sb.Append("<td headers=\"" + rwNum + " cH\" >");
                    if (blank || isSuppressedHospDenom || riskadj < 0)
                         sb.Append(DASH_VALUE);
                    else
                         sb.Append(String.Format("{0:0.0000}", riskadj));
                    sb.Append("</td>");
                    sb.Append("<td headers=\"" + rwNum + " cI\" >");
                    if (blank || isSuppressedHospDenom || lowerci < 0)
                         sb.Append(DASH_VALUE);
                    else
                         sb.Append(String.Format("{0:0.0000}", lowerci));
                    sb.Append("</td>");
                    sb.Append("<td headers=\"" + rwNum + " cJ\" >");
                    if (blank || isSuppressedHospDenom || upperci < 0)
                         sb.Append(DASH_VALUE);
                    else
                         sb.Append(String.Format("{0:0.0000}", upperci));
                    sb.Append("</td>");
               }
               sb.Append("</tr>\r\n");
               // ROW DONE
          }

          /// <summary>
          /// Writes the composite ratio and its bounds to four decimals. Each cell shows a dash for
          /// blank rows or negative sentinels.
          /// </summary>
          private void WriteCompositeRow(StringBuilder sb, bool blank, float ratio, float lowerci, float upperci, int rowNumber)
          {
               string rwNum = "Row" + rowNumber.ToString();
               // ROW START

               sb.Append("</th>");
               sb.Append("<td headers=\"" + rwNum + " cB\" >");
               if (blank || ratio < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.0000}", ratio));

               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cC\" >");
               if (blank || lowerci < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.0000}", lowerci));

               sb.Append("</td>");
               sb.Append("<td headers=\"" + rwNum + " cD\" >");
               if (blank || upperci < 0)
                    sb.Append(DASH_VALUE);
               else
                    sb.Append(String.Format("{0:0.0000}", upperci));

               sb.Append("</td>");
               sb.Append("</tr>\r\n");
               // ROW DONE
          }

          /// <summary>
          /// Builds the header row for a measure type. row "w" gives plain headers with a "__"
          /// suffix and ids like wB. Any other value gives sortable links with ids like cB, where
          /// sortTable's index is the column position. Cells must stay aligned with the matching
          /// Write…Row method.
          /// </summary>
          private string GetTableHeader(string MsrType, string row, bool isRA)
          {
               // Volume tables hold no benchmark rows, so their first column is labelled only
               // "Hospital".
               string opener = (MsrType.Equals("QIvolume")) ? "Hospital" : "Hospital or Benchmark";
               bool wide = (row == "w");
               // Closing markup shared by every sortable header: a sort-direction span, then the
               // end of the link and the cell.
               string arrow = "<span sortdir='down' class='sortarrow'>&nbsp;</span></a></th>\r\n";
               StringBuilder header = new StringBuilder();

               if (wide) header.Append("<tr id='dTw'>\r\n<th id='wA' style='text-align:left;'>" + opener + "__</th>\r\n");
               else header.Append("<tr id='dTc' class='header'>\r\n<th id='cA' scope='row' style='text-align:left;'><a href='#' onclick='sortTable(this,0);return false;'>" + opener + arrow);
               // Column ids are row plus a letter: "c" gives cB, cC and so on, matching the
               // headers attribute on each data cell.
               string col = (row == "w" ? "<th id='" + row : "<th scope=\"col\" id='" + row);
               switch (MsrType)
               {
                    case "Outcome":
                         if (wide)
                         {
                              header.Append(col + "B'>Denominator__</th>\r\n");
                              header.Append(col + "C'>Risk-Adjusted Rate__</th>\r\n");
                              header.Append(col + "D'>Risk-Adjusted Lower-bound CI__</th>\r\n");
                              header.Append(col + "E'>Risk-Adjusted Upper-bound CI__</th>\r\n");
                         }
                         else
                         {
                              header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Denominator" + arrow);
                              header.Append(col + "C'><a href='#' onclick='sortTable(this,2);return false;'>Risk-Adjusted Rate" + arrow);
                              header.Append(col + "D'><a href='#' onclick='sortTable(this,3);return false;'>Risk-Adjusted Lower-bound CI" + arrow);
                              header.Append(col + "E'><a href='#' onclick='sortTable(this,4);return false;'>Risk-Adjusted Upper-bound CI" + arrow);
                         }

                         break;
                    case "Process":
                         if (wide)
                         {
                              header.Append(col + "B'>Denominator__</th>\r\n");
                              header.Append(col + "C'>Observed Rate__</th>\r\n");
                         }
                         else
                         {
                              header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Denominator" + arrow);
                              header.Append(col + "C'><a href='#' onclick='sortTable(this,2);return false;'>Observed Rate" + arrow);
                         }
                         break;
                    case "Binary":
                         if (wide)
                         {
                              header.Append(col + "B'>Patients responding &quot;Yes&quot;__</th>\r\n");
                              header.Append(col + "C'>Patients responding &quot;No&quot;__</th>\r\n");
                              header.Append(col + "D'>N__</th>\r\n");
                              header.Append(col + "E'>Response rate__</th>\r\n");
                         }
                         else
                         {
                              header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Patients responding &quot;Yes&quot;" + arrow);
                              header.Append(col + "C'><a href='#' onclick='sortTable(this,2);return false;'>Patients responding &quot;No&quot;" + arrow);
                              header.Append(col + "D'><a href='#' onclick='sortTable(this,3);return false;'>Surveys completed" + arrow);
                              header.Append(col + "E'><a href='#' onclick='sortTable(this,4);return false;'>Response rate" + arrow);
                         }

                         break;
                    case "YNM":
                         if (wide)
                         {
                              header.Append(col + "B'>Patient responding<br />&quot;Definitely Yes&quot;__</th>\r\n");
                              header.Append(col + "C'>Patient responding<br />&quot;Possibly Yes&quot;__</th>\r\n");
                              header.Append(col + "D'>Patient responding<br />&quot;Definitely No&quot;__</th>\r\n");
                              header.Append(col + "E'>N__</th>\r\n");
                              header.Append(col + "F'>Response rate__</th>\r\n");
                         }
                         else
                         {
                              header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Patient responding<br />&quot;Definitely Yes&quot;" + arrow);
                              header.Append(col + "C'><a href='#' onclick='sortTable(this,2);return false;'>Patient responding<br />&quot;Possibly Yes&quot;" + arrow);
                              header.Append(col + "D'><a href='#' onclick='sortTable(this,3);return false;'>Patient responding<br />&quot;Definitely No&quot;" + arrow);
                              header.Append(col + "E'><a href='#' onclick='sortTable(this,4);return false;'>Surveys completed" + arrow);
                              header.Append(col + "F'><a href='#' onclick='sortTable(this,5);return false;'>Response rate" + arrow);
                         }

                         break;
                    case "Scale":
                         if (wide)
                         {
                              header.Append(col + "B'>Patient rating of 9 or 10__</th>\r\n");
                              header.Append(col + "C'>Patient rating of 7 or 8__</th>\r\n");
                              header.Append(col + "D'>Patient rating of 6 or lower__</th>\r\n");
                              header.Append(col + "E'>N__</th>\r\n");
                              header.Append(col + "F'>Response rate__</th>\r\n");
                         }
                         else
                         {
                              header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Patient rating of 9 or 10" + arrow);
                              header.Append(col + "C'><a href='#' onclick='sortTable(this,2);return false;'>Patient rating of 7 or 8" + arrow);
                              header.Append(col + "D'><a href='#' onclick='sortTable(this,3);return false;'>Patient rating of 6 or lower" + arrow);
                              header.Append(col + "E'><a href='#' onclick='sortTable(this,4);return false;'>Surveys completed" + arrow);
                              header.Append(col + "F'><a href='#' onclick='sortTable(this,5);return false;'>Response rate" + arrow);
                         }

                         break;
                    case "Categorical":
                         if (wide)
                         {
                              header.Append(col + "B'>Patients responding &quot;Always&quot;__</th>\r\n");
                              header.Append(col + "C'>Patients responding &quot;Usually&quot;__</th>\r\n");
                              header.Append(col + "D'>Patients responding &quot;Never&quot;__</th>\r\n");
                              header.Append(col + "E'>N__</th>\r\n");
                              header.Append(col + "F'>Response rate__</th>\r\n");
                         }
                         else
                         {
                              header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Patients responding &quot;Always&quot;" + arrow);
                              header.Append(col + "C'><a href='#' onclick='sortTable(this,2);return false;'>Patients responding &quot;Usually&quot;" + arrow);
                              header.Append(col + "D'><a href='#' onclick='sortTable(this,3);return false;'>Patients responding &quot;Never&quot;" + arrow);
                              header.Append(col + "E'><a href='#' onclick='sortTable(this,4);return false;'>Surveys completed" + arrow);
                              header.Append(col + "F'><a href='#' onclick='sortTable(this,5);return false;'>Response rate" + arrow);
                         }

                         break;
                    case "Ratio":
                         if (wide)
                         {
                              header.Append(col + "B'>Score__</th>\r\n");
                         }
                         else
                         {
                              header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Score" + arrow);
                         }

                         break;
                    case "Structural":
                         if (wide)
                         {
                              header.Append(col + "B'>Not Available(5), No Program(6), Yes(7), No(8)__</th>\r\n");
                         }
                         else
                         {
                              header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Not Available(5), No Program(6), Yes(7), No(8)" + arrow);
                         }

                         break;
                    case "QIvolume":
                         if (wide)
                         {
                              header.Append(col + "B'>Volume__</th>\r\n");
                         }
                         else
                         {
                              header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Volume" + arrow);
                         }

                         break;
                    case "QIcomposite":
                         if (wide)
                         {
                              header.Append(col + "B'>Composite Ratio__</th>\r\n");
                              header.Append(col + "C'>Composite<br />Lower-bound CI__</th>\r\n");
                              header.Append(col + "D'>Composite<br />Upper-bound CI__</th>\r\n");
                         }
                         else
                         {
                              header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Composite Ratio" + arrow);
                              header.Append(col + "C'><a href='#' onclick='sortTable(this,2);return false;'>Composite<br />Lower-bound CI" + arrow);
                              header.Append(col + "D'><a href='#' onclick='sortTable(this,3);return false;'>Composite<br />Upper-bound CI" + arrow);
                         }
                         break;
                    case "QIprovider":
                         // Must follow the same flag the row writer receives, so the header has
                         // the four extra columns exactly when the rows do.
                         if (isRA)
                         {
                              if (wide)
                              {
                                   header.Append(col + "B'>Numerator__</th>\r\n");
                                   header.Append(col + "C'>Denominator__</th>\r\n");
                                   header.Append(col + "D'>Observed<br />Rate</th>\r\n");
                                   header.Append(col + "E'>Observed<br />Lower-bound CI__</th>\r\n");
                                   header.Append(col + "F'>Observed<br />Upper-bound CI__</th>\r\n");
                                   header.Append(col + "G'>Expected<br />Rate</th>\r\n");
                                   header.Append(col + "H'>Risk-Adjusted<br />Rate</th>\r\n");
                                   header.Append(col + "I'>Risk-Adjusted<br />Lower-bound CI__</th>\r\n");
                                   header.Append(col + "J'>Risk-Adjusted<br />Upper-bound CI__</th>\r\n");
                              }
                              else
                              {
                                   header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Numerator" + arrow);
                                   header.Append(col + "C'><a href='#' onclick='sortTable(this,2);return false;'>Denominator" + arrow);
                                   header.Append(col + "D'><a href='#' onclick='sortTable(this,3);return false;'>Observed<br />Rate" + arrow);
                                   header.Append(col + "E'><a href='#' onclick='sortTable(this,4);return false;'>Observed<br />Lower-bound CI" + arrow);
                                   header.Append(col + "F'><a href='#' onclick='sortTable(this,5);return false;'>Observed<br />Upper-bound CI" + arrow);
                                   header.Append(col + "G'><a href='#' onclick='sortTable(this,6);return false;'>Expected<br />Rate" + arrow);
                                   header.Append(col + "H'><a href='#' onclick='sortTable(this,7);return false;'>Risk-Adjusted<br />Rate" + arrow);
                                   header.Append(col + "I'><a href='#' onclick='sortTable(this,8);return false;'>Risk-Adjusted<br />Lower-bound CI" + arrow);
                                   header.Append(col + "J'><a href='#' onclick='sortTable(this,9);return false;'>Risk-Adjusted<br />Upper-bound CI" + arrow);
                              }
                         }
                         else
                         {
                              if (wide)
                              {
                                   header.Append(col + "B'>Numerator__</th>\r\n");
                                   header.Append(col + "C'>Denominator__</th>\r\n");
                                   header.Append(col + "D'>Observed<br />Rate</th>\r\n");
                                   header.Append(col + "E'>Observed<br />Lower-bound CI__</th>\r\n");
                                   header.Append(col + "F'>Observed<br />Upper-bound CI__</th>\r\n");
                              }
                              else
                              {
                                   header.Append(col + "B'><a href='#' onclick='sortTable(this,1);return false;'>Numerator" + arrow);
                                   header.Append(col + "C'><a href='#' onclick='sortTable(this,2);return false;'>Denominator" + arrow);
                                   header.Append(col + "D'><a href='#' onclick='sortTable(this,3);return false;'>Observed<br />Rate" + arrow);
                                   header.Append(col + "E'><a href='#' onclick='sortTable(this,4);return false;'>Observed<br />Lower-bound CI" + arrow);
                                   header.Append(col + "F'><a href='#' onclick='sortTable(this,5);return false;'>Observed<br />Upper-bound CI" + arrow);
                              }
                         }

                         break;
                    // An unknown type gets one ERROR header cell spanning the table, and the type
                    // is logged.
                    default:
                         header.Append(col + "B' colspan='10'>ERROR</th>\r\n");
                         global.Logger.ShowError("BAD Msr Type: " + MsrType);
                         break;
               }
               header.Append("</tr>\r\n");

               return header.ToString();
          }

          /// <summary>
          /// Emits the doctype, head scripts and page heading, then opens the wrapper divs and the
          /// dT1 table. EndDetailPage closes the table and four of those divs, so the two must stay
          /// paired.
          /// </summary>
          private string StartDetailPage(string heading, string MsrCode)
          {
               StringBuilder page = new StringBuilder();

               page.Append(global.DOCTYPE);

               page.Append("<head>\r\n");    // START HEAD
               page.Append(global.PageHeadJS);
               page.Append("<script type='text/javascript' language='javascript' src='../../../js/sortdetail.js'></script>\r\n");
               page.Append("<script type='text/javascript' language='javascript' src='../../../js/detailhead.js'></script>\r\n");
               page.Append("</head>\r\n<body class=\"thrColLiqHdr\" onload=\"createRequestObject();\">\r\n");
               // Backslashes are doubled before quotes are escaped. If the order were reversed,
               // the backslash added for each quote would itself be doubled. For example, the
               // title Women's becomes 'Women\'s'.
               page.Append("<script type='text/javascript'>var heading = '" + heading.Replace("\\", "\\\\").Replace("'", "\\'") + "'; var mapmodalname = 'AvoidableStays'; var whofor = 'Detailed Quality Statistics';</script>\r\n");
               page.Append("<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/header.js\"></script>\r\n"); // start of content

               page.Append("<div class=\"rounded box\"><h1>Measure details for " + heading + "\r\n");
               page.Append(" <a href=\"javascript:HelpModal('" + MsrCode + "','2');\" ><img src=\"../../../img/question.png\" width=\"20\" height=\"20\" border=\"0\" alt=\"Click here for additional information.\"/></a></h1>\r\n");
               page.Append("<div class=\"sectionbody\"><br class=\"clearfloat\" />\r\n");
               page.Append("<div style='float:left; margin:6px 10px'><button type='button' class='btnRptSel' onClick='idSelect(\"subsectionbody\")'> Select Report for Copying </button> Use the Edit menu to Copy and Paste to another application.</div>\r\n");
               page.Append("<div style='float:right;margin:6px 10px'><button type='button' class='btnRptSel' onClick='goBack()'>&nbsp;<&nbsp;Back&nbsp;</button></div><br class='clearfloat' />\r\n");
               page.Append("<div id='subsectionbody' style='float:left; padding: 5px'>\r\n");

               page.Append("\t<div class='tableContainer'>\r\n");
               page.Append("\t\t\t<table id='dT1' cellspacing='0' cellpadding='0' border='0'>\r\n");

               return page.ToString();
          }

          /// <summary>
          /// Closes the table, adds the legend for the dash symbol and a help link, and closes the
          /// wrappers. It then adds the striping script, plus the row filter for ZIP pages.
          /// </summary>
          private String EndDetailPage(Boolean isZIP)
          {
               StringBuilder page = new StringBuilder();

               page.Append("</table>\r\n"); //  CLOSE TABLE

               page.Append("<div style='float:right'>- Indicates there are not enough data for this hospital.</div>\r\n");
               page.Append("<div style='float:left'><a href=\"javascript:HelpModal('DetailedTableInterpret','2');\" > <img src=\"../../../img/question.png\" width=\"20\" height=\"20\" border=\"0\" alt=\"Additional information.\" /></a> <a href=\"javascript:HelpModal('DetailedTableInterpret','2');\" >How do I interpret the detailed table?</a></div>\r\n"); // start of content

               page.Append("</div>\r\n</div>\r\n</div>\r\n</div>\r\n<br class='clearfloat' />");

               page.Append("<script type='text/javascript' language='javascript' src='../../../js/footer.js'></script>\r\n");

               if (isZIP)
               {
                    // Show selected names by ID in URL
                    page.Append("<script type='text/javascript' language='javascript'>");
                    // Reads the "hosps" query parameter. For example, ?hosps=h12,h40 shows rows
                    // h12 and h40, since row ids carry the "h" prefix. With no "?" or no hosps
                    // key, the list is one empty string, so no row is shown.
                    page.Append("var uparms = window.location.href.slice(window.location.href.indexOf('?') + 1).split('&');");
                    page.Append("var parm;var hosps = '';");
                    page.Append("for (var i = 0; i < uparms.length; i++){");
                    page.Append("parm = uparms[i].split('=');");
                    page.Append("if (parm[0] == 'hosps') hosps = parm[1];}");
                    page.Append("var hnums = hosps.split(',');");
                    page.Append("for (var h = 0; h < hnums.length; h++){");
                    page.Append("var r = document.getElementById(hnums[h]);");
                    page.Append("if (r) r.style.display = 'block';}");
                    // Runs stripe after the selected rows are made visible.
                    page.Append("stripe(document.getElementById(\"dT1\"));");
                    page.Append("</script>");
               }
               else
               {
                    page.Append("<script type=\"text/javascript\" language=\"javascript\">");
                    page.Append("stripe(document.getElementById(\"dT1\"));");
                    page.Append("</script>\r\n");
               }
               page.Append("</body></html>\r\n");
               return page.ToString();
          }

          /// <summary>
          /// Writes a placeholder page that says the measure has no data in the region. It uses the
          /// same file name as MeasureDetailPage and shares the same doctype, head script and
          /// header script.
          /// </summary>
          public void WriteDeadPage(string MsrCode, string MsrTitle, string Rgn)
          {
               StreamWriter sw = new StreamWriter(string.Format("{0}D_{1}_{2}.html", DestinationTableFolder, Rgn, MsrCode));
               sw.WriteLine(global.DOCTYPE);
               sw.WriteLine("<head>");   // START HEAD
               sw.WriteLine(global.PageHeadJS);
               sw.WriteLine("</head>\r\n<body class=\"thrColLiqHdr\" onload=\"createRequestObject();\">");
               // Same escaping as StartDetailPage: backslashes first, then single quotes, so the
               // title stays a valid single-quoted JavaScript string.
               sw.WriteLine("<script type=\"text/javascript\" >var heading = '" + MsrTitle.Replace("\\", "\\\\").Replace("'", "\\'") + "'; var whofor = 'Detailed Quality Statistics';</script>\r\n");
               sw.WriteLine("<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/header.js\"></script>");

               sw.WriteLine("<p class=\"nodata\">There are no data available for measure " + MsrTitle + " in region " + Rgn + ".</p>");
               sw.WriteLine("<p class=\"ctr\"><button id=\"back\" onClick=\"history.go(-1)\"> Back </button></p>");
               sw.WriteLine("<script type=\"text/javascript\" language=\"javascript\" src=\"../../../js/footer.js\"></script>");
               sw.WriteLine("</body></html>");
               sw.Close();
          }

     }
}
