/*
 * Writes the utilization pages (util/std) and the county rates pages (util/rav) of the web site
 * from the UT_ cube tables that CubeBuilder builds. generatePages() writes one page per call and
 * returns 1 while pages remain, 0 when all are written and 2 after an error, so the caller can
 * show progress between calls.
 *
 * Utilization (when the web options ask for utilization pages): u_ALL.html (all discharges by
 * patient group, region and hospital), u_<dim>.html (one row per code of the dimension) and
 * u_<dim>_<code>.html (that code by patient group, region and hospital); a dimension without
 * data (e.g. CCS when no ICD-to-CCS table is loaded) gets no pages.
 * County rates (when the web options ask for rates pages): r_ALL.html (all discharges by county
 * and patient group), r_<dim>.html and r_<dim>_<code>.html (that code by county). A rate is
 * discharges per WebRatesDenom people; it shows "-" where no population is loaded.
 * Counts above zero and up to the numerator suppression threshold show "c", with what derives
 * from them (as the footnote global.suppressionMessage says).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Text;
using static QUALANIX.global;

namespace Util
{
    /// <summary>
    /// Keeps one connection open for its lifetime: the constructor opens it, generatePages is
    /// called repeatedly until it returns 0 or 2, and Close releases it. The page list is planned
    /// once, on the first call, and consumed through nextPage, so one writer produces one run of
    /// pages.
    /// </summary>
    public class PageWriter
    {
        /// <summary>
        /// Every query and hasTable call uses this connection; it stays null if the SqlConnection
        /// constructor threw.
        /// </summary>
        private SqlConnection Conn;
        private string targetFolder;
        /// <summary>
        /// Counts above zero and at most this value are suppressed; zero or less turns suppression
        /// and its footnote off.
        /// </summary>
        private int numSuppr;
        private string areaName;

        /// <summary>
        /// Null until planPages runs; each entry is folder and page name, e.g. "std/u_DRG_123",
        /// which writePage splits back apart.
        /// </summary>
        private List<string> pages = null;
        /// <summary>
        /// Index of the next page to write; it advances only after a page is written.
        /// </summary>
        private int nextPage = 0;
        /// <summary>
        /// Any non-empty value makes every later generatePages call return 2; the constructor,
        /// generatePages and hasTable set it.
        /// </summary>
        private string lastErrorMessage = "";

        /// <summary>
        /// Keyed by trimmed hospital id, matching the trimmed lookup in hospitalName.
        /// </summary>
        private Dictionary<string, string> hospitals = new Dictionary<string, string>();
        private Dictionary<string, string> regions = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by the county code parsed as an integer, so countyName can look up the integer
        /// value of STCO.
        /// </summary>
        private Dictionary<int, string> counties = new Dictionary<int, string>();
        /// <summary>
        /// Keyed by lowercased target column, a slash and the id, e.g. "sex/1", the same key
        /// valueName builds.
        /// </summary>
        private Dictionary<string, string> values = new Dictionary<string, string>();
        /// <summary>
        /// One code-to-label map per dimension in dims, stored even when empty.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> labels = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Numbers are formatted with the invariant culture so group and decimal separators do not
        /// change with the machine's culture.
        /// </summary>
        private static readonly CultureInfo us = CultureInfo.InvariantCulture;

        // dimension, title, label tables as table/code column/label column
        private static readonly string[,] dims = {
            { "DRG", "Diagnosis-Related Groups (DRG)", "DRG_LABEL,DRG,LABEL;lookup_msdrg,ms_drg,msdrg_desc" },
            { "MDC", "Major Diagnostic Categories (MDC)", "MDC_LABEL,MDC,LABEL;lookup_mdc,mdc,mdc_desc" },
            { "DXCCS", "Principal Diagnosis (CCS Category)", "DXCCS_LABEL,DXCCS,LABEL" },
            { "PRCCS", "Principal Procedure (CCS Category)", "PRCCS_LABEL,PRCCS,LABEL" }
        };

        /// <summary>
        /// Index 0 is empty so age codes 1 to 5 index the array directly; catLabel shows any other
        /// code as a number.
        /// </summary>
        private static readonly string[] ageGroups = { "", "Under 18", "18 to 44", "45 to 64", "65 to 84", "85 and over" };

        /// <summary>
        /// firstPage and maxPages are not used: the only caller, WebMaker, passes 0 and -1 (every page).
        /// </summary>
        public PageWriter(string dsn, string folder, int firstPage, int numSuppr, string areaName, int maxPages)
        {
            targetFolder = folder;
            this.numSuppr = numSuppr;
            // A null area name becomes empty so intro can test its length.
            this.areaName = areaName ?? "";
            try
            {
                Conn = new SqlConnection(dsn);
                Conn.Open();
            }
            catch (Exception error)
            {
                // A failed open is logged and recorded, so the first generatePages call returns 2
                // without using the connection.
                Logger.ShowError("Could not open connection in page writer", error);
                lastErrorMessage = error.ToString();
            }
        }

        public int generatePages()
        {
            // Returns 2 at once after any recorded error, including one from the constructor or
            // hasTable.
            if (lastErrorMessage.Length > 0)
                return 2;
            try
            {
                // Planning runs inside the try, so a failing query during planning is reported
                // like a failed page.
                if (pages == null)
                    planPages();
                // An empty plan returns 0 without writing anything.
                if (nextPage >= pages.Count)
                    return 0;
                writePage(pages[nextPage]);
                nextPage++;
                // The last page returns 0 directly; e.g. with three pages the calls return 1, 1,
                // 0.
                return nextPage < pages.Count ? 1 : 0;
            }
            catch (Exception error)
            {
                // nextPage is not advanced on failure, so the message names the page that failed.
                string page = (pages != null && nextPage < pages.Count) ? pages[nextPage] : "";
                Logger.ShowError("Error writing utilization page " + page, error);
                lastErrorMessage = " (" + page + "): " + error.Message;
                return 2;
            }
        }

        public double getProgress()
        {
            // Before planning, or with no pages, progress is 0; otherwise it is the fraction
            // written, e.g. 5 of 20 gives 0.25.
            if (pages == null || pages.Count == 0)
                return 0;
            return (double)nextPage / pages.Count;
        }

        public string getLastErrorMessage()
        {
            return lastErrorMessage;
        }

        public void Close()
        {
            try
            {
                // Any exception, including the one from a null connection after a failed
                // constructor, is ignored.
                Conn.Close();
            }
            catch
            {
            }
        }

        public static string elapsedTime(DateTime start)
        {
            TimeSpan t = DateTime.Now - start;
            // Under a minute gives seconds with one decimal, e.g. "12.3 seconds"; otherwise total
            // hours, minutes and seconds, e.g. 3725 seconds gives "1:02:05".
            if (t.TotalSeconds < 60)
                return t.TotalSeconds.ToString("F1", us) + " seconds";
            return string.Format("{0}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);
        }

        // ---------------------------------------------------------------- plan

        private void planPages()
        {
            pages = new List<string>();
            // Names are loaded once before any page is written; every page takes its labels from
            // these maps.
            loadNames();
            bool util = options.ckUtilPagesChecked;
            bool rates = options.ckRatesPagesChecked;

            // Utilization pages are planned first and rates pages after, and pages are written in
            // this order.
            if (util && hasTable("UT_ALLDXPR"))
                pages.Add("std/u_ALL");
            for (int d = 0; util && d < dims.GetLength(0); d++)
            {
                string dim = dims[d, 0];
                if (!hasTable("UT_" + dim)) continue;
                // A dimension gets its list page and one page per code only if it has rows with
                // CATVAR = 0; otherwise it is skipped entirely.
                DataTable codes = query("SELECT " + dim + " FROM UT_" + dim + " WHERE CATVAR = 0 ORDER BY " + dim);
                if (codes.Rows.Count == 0) continue;
                pages.Add("std/u_" + dim);
                foreach (DataRow r in codes.Rows)
                    pages.Add("std/u_" + dim + "_" + r[0]);
            }
            if (rates && hasTable("UT_CNTY"))
                pages.Add("rav/r_ALL");
            for (int d = 0; rates && d < dims.GetLength(0); d++)
            {
                string dim = dims[d, 0];
                // Both tables are needed: the list page reads UT_INSTATE<dim> and each code page
                // reads UT_CNTY<dim>.
                if (!hasTable("UT_INSTATE" + dim) || !hasTable("UT_CNTY" + dim)) continue;
                // DISTINCT because UT_CNTY<dim> can hold the same code under several counties,
                // while each code needs only one page.
                DataTable codes = query("SELECT DISTINCT " + dim + " FROM UT_CNTY" + dim + " WHERE CATVAR = 0 ORDER BY " + dim);
                if (codes.Rows.Count == 0) continue;
                pages.Add("rav/r_" + dim);
                foreach (DataRow r in codes.Rows)
                    pages.Add("rav/r_" + dim + "_" + r[0]);
            }
            Logger.Log(pages.Count + " utilization and rates pages to write");
        }

        private void loadNames()
        {
            foreach (DataRow r in query("SELECT hospid, name FROM discharge_hospital").Rows)
                hospitals[r[0].ToString().Trim()] = r[1] == DBNull.Value ? r[0].ToString() : r[1].ToString();
            foreach (DataRow r in query("SELECT region_id, region_title FROM web_regions").Rows)
                regions[r[0].ToString()] = r[1].ToString();
            foreach (DataRow r in query("SELECT County_FIPS, County_Name FROM Lookup_County").Rows)
            {
                int fips;
                // Rows whose county code does not parse as an integer are skipped.
                if (int.TryParse(r[0].ToString(), out fips))
                    counties[fips] = r[1].ToString();
            }
            // Without dataset_values, catLabel uses its built-in fallbacks.
            if (hasTable("dataset_values"))
                foreach (DataRow r in query("SELECT target_column, id, description FROM dataset_values").Rows)
                    values[r[0].ToString().ToLower() + "/" + r[1]] = r[2].ToString();
            for (int d = 0; d < dims.GetLength(0); d++)
            {
                Dictionary<string, string> l = new Dictionary<string, string>();
                // Sources are tried in order and only the first existing table is read; e.g. DRG
                // reads DRG_LABEL if present, else lookup_msdrg. If none exists the dimension
                // keeps an empty map and its labels are empty.
                foreach (string source in dims[d, 2].Split(';'))
                {
                    string[] t = source.Split(',');
                    if (!hasTable(t[0])) continue;
                    foreach (DataRow r in query("SELECT " + t[1] + ", " + t[2] + " FROM " + t[0]).Rows)
                        l[r[0].ToString().Trim()] = r[1].ToString();
                    break;
                }
                labels[dims[d, 0]] = l;
            }
        }

        // ---------------------------------------------------------------- pages

        private void writePage(string page)
        {
            string[] parts = page.Split('/');
            string name = parts[1];
            // Splitting into at most three parts keeps the code whole even if it contains an
            // underscore: "u_DRG_123" gives u, DRG, 123, while "u_ALL" gives no code.
            string[] nm = name.Split(new char[] { '_' }, 3);
            string dim = nm[1];
            string code = nm.Length > 2 ? nm[2] : null;
            string title;
            StringBuilder body = new StringBuilder();

            // A "u_" name selects the utilization writers; any other name is a rates page.
            if (name.StartsWith("u_"))
            {
                if (dim == "ALL")
                {
                    title = "Hospital Utilization - All Discharges";
                    writeUtilAll(body);
                }
                else if (code == null)
                {
                    title = "Hospital Utilization by " + dimTitle(dim);
                    writeUtilDim(body, dim);
                }
                else
                {
                    title = "Hospital Utilization - " + dim + " " + code + " " + label(dim, code);
                    writeUtilCode(body, dim, code);
                }
            }
            else
            {
                if (dim == "ALL")
                {
                    title = "County Rates - All Discharges";
                    writeRatesAll(body);
                }
                else if (code == null)
                {
                    title = "County Rates by " + dimTitle(dim);
                    writeRatesDim(body, dim);
                }
                else
                {
                    title = "County Rates - " + dim + " " + code + " " + label(dim, code);
                    writeRatesCode(body, dim, code);
                }
            }

            // Pages go to util/std or util/rav under targetFolder; the relative paths in pageStart
            // rely on this depth of two.
            string dir = Path.Combine(Path.Combine(targetFolder, "util"), parts[0]);
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, name + ".html");
            // The file is opened only after the body is built, so a failing query leaves no
            // partial file for that page.
            using (StreamWriter sw = new StreamWriter(file))
            {
                // The menu value picks the header menu item to highlight and the whofor text.
                sw.Write(pageStart(title, name.StartsWith("u_") ? "util" : "rbc"));
                sw.Write(body.ToString());
                sw.Write(pageEnd());
            }
            Logger.LogVerbose("Saving file " + file);
        }

        private void writeUtilAll(StringBuilder b)
        {
            b.Append(intro("all discharges"));
            // The patient group table keeps every CATVAR and CATVAL row; the region and hospital
            // tables keep only CATVAR = 0, all patients.
            DataTable all = query("SELECT * FROM UT_ALLDXPR ORDER BY CATVAR, CATVAL");
            b.Append(utilTable("All discharges by patient group", "Patient group", all, "CATVAR", false));
            // The region table is added only when UT_HREG exists.
            if (hasTable("UT_HREG"))
                b.Append(utilTable("All discharges by region", "Region", query("SELECT * FROM UT_HREG WHERE CATVAR = 0 ORDER BY REGION_ID"), "REGION_ID", false));
            b.Append(utilTable("All discharges by hospital", "Hospital", query("SELECT * FROM UT_HOSP WHERE CATVAR = 0 ORDER BY HOSPID"), "HOSPID", false));
        }

        private void writeUtilDim(StringBuilder b, string dim)
        {
            b.Append(intro(dimTitle(dim)));
            DataTable t = query("SELECT * FROM UT_" + dim + " WHERE CATVAR = 0 ORDER BY " + dim);
            b.Append(utilTable(dimTitle(dim), dim, t, dim, isCCS(dim)));
        }

        private void writeUtilCode(StringBuilder b, string dim, string code)
        {
            // codeParm parses the code as an integer, so a non-integer code makes the page fail
            // and generatePages return 2.
            List<SqlParameter> p = codeParm(dim, code);
            b.Append("<p><a href='u_" + dim + ".html'>&lt; All " + enc(dimTitle(dim)) + "</a></p>\r\n");
            b.Append(utilTable("By patient group", "Patient group", query("SELECT * FROM UT_" + dim + " WHERE " + dim + " = @code ORDER BY CATVAR, CATVAL", p), "CATVAR", isCCS(dim)));
            if (hasTable("UT_HREG" + dim))
                b.Append(utilTable("By region", "Region", query("SELECT * FROM UT_HREG" + dim + " WHERE " + dim + " = @code AND CATVAR = 0 ORDER BY REGION_ID", codeParm(dim, code)), "REGION_ID", isCCS(dim)));
            b.Append(utilTable("By hospital", "Hospital", query("SELECT * FROM UT_HOSP" + dim + " WHERE " + dim + " = @code AND CATVAR = 0 ORDER BY HOSPID", codeParm(dim, code)), "HOSPID", isCCS(dim)));
        }

        private void writeRatesAll(StringBuilder b)
        {
            b.Append(intro("all discharges by patient county"));
            if (hasTable("UT_INSTATE"))
                b.Append(rateTable("Residents of the area by patient group", "Patient group", query("SELECT * FROM UT_INSTATE ORDER BY CATVAR, CATVAL"), "CATVAR", false));
            b.Append(rateTable("All discharges by patient county", "County", query("SELECT * FROM UT_CNTY WHERE CATVAR = 0 ORDER BY STCO"), "STCO", false));
        }

        private void writeRatesDim(StringBuilder b, string dim)
        {
            b.Append(intro(dimTitle(dim) + " for residents of the area"));
            // Reads UT_INSTATE<dim>, which planPages required to exist before planning this page.
            DataTable t = query("SELECT * FROM UT_INSTATE" + dim + " WHERE CATVAR = 0 ORDER BY " + dim);
            b.Append(rateTable(dimTitle(dim), dim, t, dim, isCCS(dim)));
        }

        private void writeRatesCode(StringBuilder b, string dim, string code)
        {
            b.Append("<p><a href='r_" + dim + ".html'>&lt; All " + enc(dimTitle(dim)) + "</a></p>\r\n");
            if (hasTable("UT_INSTATE" + dim))
                b.Append(rateTable("Residents of the area by patient group", "Patient group", query("SELECT * FROM UT_INSTATE" + dim + " WHERE " + dim + " = @code ORDER BY CATVAR, CATVAL", codeParm(dim, code)), "CATVAR", isCCS(dim)));
            b.Append(rateTable("By patient county", "County", query("SELECT * FROM UT_CNTY" + dim + " WHERE " + dim + " = @code AND CATVAR = 0 ORDER BY STCO", codeParm(dim, code)), "STCO", isCCS(dim)));
        }

        // ---------------------------------------------------------------- tables

        private string utilTable(string caption, string firstHeader, DataTable t, string labelColumn, bool ccs)
        {
            // Median columns appear only when MEDLOS exists and holds at least one non-null value;
            // the same flag gates median charges and costs.
            bool medians = hasValues(t, "MEDLOS");
            List<string> heads = new List<string>();
            heads.Add(firstHeader);
            heads.Add(ccs ? "Discharges (principal)" : "Discharges");
            if (ccs) heads.Add("Discharges (all-listed)");
            heads.Add("Mean length of stay (days)");
            if (medians) heads.Add("Median length of stay (days)");
            if (options.WebShowCharges) heads.Add("Mean charges");
            if (options.WebShowCharges && medians) heads.Add("Median charges");
            if (options.WebShowCosts) heads.Add("Mean costs");
            if (options.WebShowCosts && medians) heads.Add("Median costs");
            heads.Add("Mean age (years)");
            heads.Add("Died (%)");

            // Cells below must be appended under the same conditions and in the same order as
            // these headers, or columns shift.
            StringBuilder b = tableStart(caption, heads);
            foreach (DataRow r in t.Rows)
            {
                // When N is suppressed every statistic in the row shows "c"; count handles the
                // count cells' own suppression.
                bool sup = suppressed(r["N"]);
                b.Append("<tr><td class='lft'>" + rowLabel(r, labelColumn, "u_") + "</td>");
                cell(b, count(r["N"]));
                if (ccs) cell(b, count(r["NALL"]));
                cell(b, sup ? "c" : number(r["MEANLOS"], "0.0"));
                if (medians) cell(b, sup ? "c" : number(r["MEDLOS"], "0.0"));
                if (options.WebShowCharges) cell(b, sup ? "c" : number(r["MEANCHG"], "$#,##0"));
                if (options.WebShowCharges && medians) cell(b, sup ? "c" : number(r["MEDCHG"], "$#,##0"));
                if (options.WebShowCosts) cell(b, sup ? "c" : number(r["MEANCOS"], "$#,##0"));
                if (options.WebShowCosts && medians) cell(b, sup ? "c" : number(r["MEDCOS"], "$#,##0"));
                cell(b, sup ? "c" : number(r["MEANAGE"], "0.0"));
                // Died shows "c" also when only NDIED is suppressed; e.g. with threshold 10, N 50
                // and NDIED 3 give "c", while N 50 and NDIED 12 give 24.0.
                cell(b, (sup || suppressed(r["NDIED"])) ? "c" : percent(r["NDIED"], r["N"]));
                b.Append("</tr>\r\n");
            }
            return tableEnd(b, t.Rows.Count);
        }

        private string rateTable(string caption, string firstHeader, DataTable t, string labelColumn, bool ccs)
        {
            // A denominator of zero or less falls back to 1000.
            int per = options.WebRatesDenom > 0 ? options.WebRatesDenom : 1000;
            List<string> heads = new List<string>();
            heads.Add(firstHeader);
            heads.Add(ccs ? "Discharges (principal)" : "Discharges");
            if (ccs) heads.Add("Discharges (all-listed)");
            heads.Add("Population");
            heads.Add("Discharges per " + per.ToString("#,##0", us) + " people");
            heads.Add("Mean length of stay (days)");
            if (options.WebShowCharges) heads.Add("Mean charges");
            if (options.WebShowCosts) heads.Add("Mean costs");

            StringBuilder b = tableStart(caption, heads);
            foreach (DataRow r in t.Rows)
            {
                bool sup = suppressed(r["N"]);
                // A null population or count is read as 0.
                double pop = r["POP"] == DBNull.Value ? 0 : Convert.ToDouble(r["POP"]);
                double n = r["N"] == DBNull.Value ? 0 : Convert.ToDouble(r["N"]);
                b.Append("<tr><td class='lft'>" + rowLabel(r, labelColumn, "r_") + "</td>");
                cell(b, count(r["N"]));
                if (ccs) cell(b, count(r["NALL"]));
                // Population is shown even on suppressed rows; the rate needs population above
                // zero, e.g. N 250, POP 50000 and per 1000 give 5.00.
                cell(b, pop > 0 ? pop.ToString("#,##0", us) : "-");
                cell(b, sup ? "c" : (pop > 0 ? (n / pop * per).ToString("#,##0.00", us) : "-"));
                cell(b, sup ? "c" : number(r["MEANLOS"], "0.0"));
                if (options.WebShowCharges) cell(b, sup ? "c" : number(r["MEANCHG"], "$#,##0"));
                if (options.WebShowCosts) cell(b, sup ? "c" : number(r["MEANCOS"], "$#,##0"));
                b.Append("</tr>\r\n");
            }
            return tableEnd(b, t.Rows.Count);
        }

        private static StringBuilder tableStart(string caption, List<string> heads)
        {
            StringBuilder b = new StringBuilder("<table class='sortable FullDetail' cellspacing='0' width='95%'>\r\n<caption class='titl'>" + enc(caption) + "</caption>\r\n<thead><tr>");
            foreach (string h in heads)
                b.Append("<th>" + enc(h) + "</th>");
            b.Append("</tr></thead>\r\n<tbody>\r\n");
            return b;
        }

        private string tableEnd(StringBuilder b, int rows)
        {
            // colspan 12 covers the widest row either table can build, 11 columns in utilTable
            // with every option on.
            if (rows == 0)
                b.Append("<tr><td colspan='12'>No data.</td></tr>\r\n");
            b.Append("</tbody>\r\n</table>\r\n<br class='clearfloat' />\r\n");
            return b.ToString();
        }

        private static void cell(StringBuilder b, string text)
        {
            b.Append("<td>" + text + "</td>");
        }

        private bool suppressed(object n)
        {
            // Null and zero counts are never suppressed, and a threshold of zero or less disables
            // suppression; e.g. threshold 10 suppresses 1 to 10 but not 0 or 11.
            if (n == DBNull.Value || numSuppr <= 0) return false;
            double v = Convert.ToDouble(n);
            return v > 0 && v <= numSuppr;
        }

        private string count(object n)
        {
            if (n == DBNull.Value) return "-";
            // Null shows "-", suppressed "c", anything else grouped, e.g. 12345 gives "12,345".
            return suppressed(n) ? "c" : Convert.ToDouble(n).ToString("#,##0", us);
        }

        private static string number(object v, string format)
        {
            return v == DBNull.Value ? "-" : Convert.ToDouble(v).ToString(format, us);
        }

        private static string percent(object part, object whole)
        {
            // Shows "-" when either value is null or the whole is zero; e.g. 3 of 40 gives "7.5".
            if (part == DBNull.Value || whole == DBNull.Value || Convert.ToDouble(whole) == 0) return "-";
            return (100.0 * Convert.ToDouble(part) / Convert.ToDouble(whole)).ToString("0.0", us);
        }

        private static bool hasValues(DataTable t, string column)
        {
            // False when the column is missing or every value is null.
            if (!t.Columns.Contains(column)) return false;
            foreach (DataRow r in t.Rows)
                if (r[column] != DBNull.Value) return true;
            return false;
        }

        // ---------------------------------------------------------------- names

        // the first cell of a row, by the column that names it; a code of a dimension links to its page
        private string rowLabel(DataRow r, string column, string prefix)
        {
            switch (column)
            {
                case "CATVAR": return catLabel(r);
                case "REGION_ID": return regionName(r[column]);
                case "HOSPID": return hospitalName(r[column]);
                case "STCO": return countyName(r[column]);
                // A dimension code links to its own page, e.g. column DRG, value 123 and prefix
                // "u_" give u_DRG_123.html, the name planPages gave that page.
                default: return "<a href='" + prefix + column + "_" + r[column] + ".html'>" + r[column] + "</a> " + enc(label(column, r[column].ToString()));
            }
        }

        private string catLabel(DataRow r)
        {
            int catvar = Convert.ToInt32(r["CATVAR"]);
            // Only the low six digits of CATVAL are used, e.g. 2000003 gives 3; 999999 marks a
            // missing value in any group.
            int code = Convert.ToInt32(r["CATVAL"]) % 1000000;
            if (catvar == 0) return "All patients";
            // CATVAR 1 is age, 2 sex, 3 payer and any other nonzero value race, the same mapping
            // as the switch below.
            if (code == 999999) return (catvar == 1 ? "Age" : catvar == 2 ? "Sex" : catvar == 3 ? "Payer" : "Race") + ": missing";
            switch (catvar)
            {
                case 1: return "Age: " + (code > 0 && code < ageGroups.Length ? ageGroups[code] : code.ToString());
                // Sex falls back to Male for 1 and Female for 2 when dataset_values has no entry.
                case 2: return "Sex: " + valueName("sex", code, code == 1 ? "Male" : code == 2 ? "Female" : code.ToString());
                case 3: return "Payer: " + valueName("primary payer", code, code.ToString());
                default: return "Race: " + valueName("race", code, code.ToString());
            }
        }

        private string valueName(string column, int code, string fallback)
        {
            string name;
            // The key matches the format loadNames stores; the name or the fallback is
            // HTML-encoded.
            return enc(values.TryGetValue(column + "/" + code, out name) ? name : fallback);
        }

        private string hospitalName(object id)
        {
            string name;
            string key = id.ToString().Trim();
            // An unknown hospital shows its trimmed id.
            return enc(hospitals.TryGetValue(key, out name) ? name : key);
        }

        private string regionName(object id)
        {
            string name;
            if (id == DBNull.Value) return "No region";
            // A null id shows "No region"; an id without a title shows "Region" and the id.
            return enc(regions.TryGetValue(id.ToString(), out name) ? name : "Region " + id);
        }

        private string countyName(object stco)
        {
            int fips = Convert.ToInt32(stco);
            // Codes of 99999 and above show as outside or unknown; others are zero-padded to five
            // digits, e.g. 1234 gives "01234" and the county name, or nothing after it if unknown.
            if (fips >= 99999) return "Outside the area or unknown";
            string name;
            return fips.ToString("00000") + " " + enc(counties.TryGetValue(fips, out name) ? name : "");
        }

        private string label(string dim, string code)
        {
            string name;
            // Returns empty when the dimension or the code has no label.
            return labels.ContainsKey(dim) && labels[dim].TryGetValue(code, out name) ? name : "";
        }

        private static string dimTitle(string dim)
        {
            for (int d = 0; d < dims.GetLength(0); d++)
                if (dims[d, 0] == dim) return dims[d, 1];
            // A dimension not in dims is returned as its own title.
            return dim;
        }

        private static bool isCCS(string dim)
        {
            // True for DXCCS and PRCCS among dims; their tables are read for the extra NALL
            // column.
            return dim.EndsWith("CCS");
        }

        // ---------------------------------------------------------------- html

        private string intro(string what)
        {
            // Area name and timeframe are added only when set; the suppression footnote appears
            // only when numSuppr is above zero.
            string text = "<p>Hospital discharges" + (areaName.Length > 0 ? " " + enc(areaName) : "");
            if (!string.IsNullOrEmpty(options.WebTimeframe))
                text += " " + enc(options.WebTimeframe);
            return text + ": " + enc(what) + ".</p>\r\n" +
                (numSuppr > 0 ? "<p class='footnote'>" + suppressionMessage(numSuppr) + "</p>\r\n" : "");
        }

        private static string pageStart(string title, string menu)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added before
            // each quote is not doubled again; this keeps the title a valid single-quoted
            // JavaScript string.
            string t = title.Replace("\\", "\\\\").Replace("'", "\\'");
            // PageHeadJS paths are rewritten from three levels up to two, since pages sit two
            // levels below targetFolder.
            return DOCTYPE + "\r\n<head>\r\n" + PageHeadJS.Replace("../../../", "../../") +
                "<script type=\"text/javascript\" language=\"javascript\" src=\"../../js/sortable.js\"></script>\r\n</head>\r\n" +
                "<body class=\"thrColLiqHdr\" onload=\"createRequestObject();\">\r\n" +
                "<script type=\"text/javascript\">var heading = '" + t + "'; var whofor = '" + (menu == "util" ? "Utilization" : "County Rates") + "';</script>\r\n" +
                "<script type=\"text/javascript\" language=\"javascript\" src=\"../../js/header.js\"></script>\r\n" +
                "<script type=\"text/javascript\">document.getElementById(\"" + menu + "\").className = \"current\";</script>\r\n" +
                "<div class=\"rounded box\"><h1>" + enc(title) + "</h1>\r\n<div class=\"sectionbody\">\r\n";
        }

        private static string pageEnd()
        {
            return "</div>\r\n</div>\r\n<script type=\"text/javascript\" language=\"javascript\" src=\"../../js/footer.js\"></script>\r\n</body></html>\r\n";
        }

        private static string enc(string s)
        {
            // The ampersand is replaced first so the entities produced by later replacements are
            // not escaped again; null becomes empty.
            return (s ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&#39;").Replace("\"", "&quot;");
        }

        // ---------------------------------------------------------------- sql

        private static List<SqlParameter> codeParm(string dim, string code)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            // int.Parse throws on a code that is not an integer.
            p.Add(new SqlParameter("@code", int.Parse(code)));
            return p;
        }

        private DataTable query(string sql)
        {
            return query(sql, null);
        }

        private DataTable query(string sql, List<SqlParameter> parms)
        {
            DataTable dt = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter(sql, Conn);
            // Every query uses the long timeout from options.
            da.SelectCommand.CommandTimeout = options.QueryLongTimeout;
            if (parms != null)
                da.SelectCommand.Parameters.AddRange(parms.ToArray());
            da.Fill(dt);
            return dt;
        }

        private bool hasTable(string table)
        {
            // sum(1) is null when no user table matches, so the case yields 0; xtype 'U' limits
            // the check to user tables.
            SqlCommand comm = new SqlCommand("select case when sum(1) is null then 0 else sum(1) end from sysobjects where sysobjects.name=@table and sysobjects.xtype = 'U'", Conn);
            comm.Parameters.AddWithValue("@table", table);
            try
            {
                return (int)comm.ExecuteScalar() > 0;
            }
            catch (Exception error)
            {
                // A failing check returns false and records the error, which makes the next
                // generatePages call return 2.
                lastErrorMessage = error.ToString();
                return false;
            }
        }
    }
}
