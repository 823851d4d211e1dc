/*
 * Writes the fixed parts of the public web site into the target folder: the style sheets,
 * scripts and images (copied from the WebTemplates folder beside the program), control.css with
 * the web colour options, the logo, index.html and the menu page of each section. Page
 * templates hold %NAME% markers that are replaced here; the section pages also get a list of
 * what the section holds. makePathControl() writes js/header.js last, whose menu shows only
 * the sections that have been generated.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;

namespace QUALANIX
{
    /// <summary>
    /// One instance writes into a single target folder. The public name and logo-size fields are
    /// read whenever templates are filled, so set them before calling GenerateBase, outputPage or
    /// makePathControl.
    /// </summary>
    public class SiteGenerator
    {
        private string folder;
        private string templateDir;
        private string logoFile = "";
        private string logoName = "";

        public string ScreenTitle = "";
        public string AreaName = "";
        public string EntityName = "";
        public string LogoWidth = "";
        public string LogoHeight = "";

        public SiteGenerator(string folder)
        {
            this.folder = folder;
            // The folder is found beside the assembly, not in the working directory, so templates
            // are located wherever the program is started from.
            templateDir = Path.Combine(Path.GetDirectoryName(typeof(SiteGenerator).Assembly.Location), "WebTemplates");
        }

        /// <summary>
        /// The logo image is copied into img/ as logo.&lt;extension&gt; by GenerateBase.
        /// </summary>
        public void SetLogo(string fileName)
        {
            logoFile = fileName ?? "";
            // A missing or empty file name leaves logoName empty, so GenerateBase copies no logo
            // and header.js gets an empty %LOGO%. For C:\pics\Seal.PNG the name becomes logo.png.
            logoName = (logoFile.Length > 0 && File.Exists(logoFile)) ? "logo" + Path.GetExtension(logoFile).ToLower() : "";
        }

        /// <summary>
        /// The home page with its style sheets, scripts and images.
        /// </summary>
        public void GenerateBase()
        {
            try
            {
                Directory.CreateDirectory(folder);
                // Only the files directly inside each template subfolder are copied, overwriting
                // any already present; nested subfolders are not copied.
                foreach (string dir in new string[] { "css", "js", "img" })
                    copyFolder(Path.Combine(templateDir, dir), Path.Combine(folder, dir));

                Options o = global.options;
                // A WebFixedWidth of 0 or less becomes none, while 960 becomes 960px.
                string css = File.ReadAllText(Path.Combine(templateDir, "control.css"))
                    .Replace("%FONT_FAMILY%", o.WebFontFamily).Replace("%TEXT_COLOR%", o.WebTextColor).Replace("%BACKGROUND%", o.WebBackground)
                    .Replace("%HEADER_TEXT%", o.WebHeaderTextColor).Replace("%HEADER_BG%", o.WebHeaderBackground)
                    .Replace("%FOOTER_TEXT%", o.WebFooterTextColor).Replace("%FOOTER_BG%", o.WebFooterBackground)
                    .Replace("%TITLE_COLOR%", o.WebTitleColor).Replace("%TITLE_BG%", o.WebTitleBackground)
                    .Replace("%BOX_COLOR%", o.WebBoxColor).Replace("%BOX_BG%", o.WebBoxBackground)
                    .Replace("%BTN_TEXT%", o.WebBtnText).Replace("%BTN_BG_HOVER%", o.WebBtnBackgroundHover).Replace("%BTN_BG%", o.WebBtnBackground)
                    .Replace("%HM_BORDER%", o.WebHMBorder).Replace("%HM_TEXT%", o.WebHMText)
                    .Replace("%HM_BG_HOVER%", o.WebHMBackgroundHover).Replace("%HM_BG_ACTIVE%", o.WebHMBackgroundActive)
                    .Replace("%HM_SUB_BG%", o.WebHMSubBackground).Replace("%HM_BG%", o.WebHMBackground)
                    .Replace("%FIXED_WIDTH%", o.WebFixedWidth > 0 ? o.WebFixedWidth + "px" : "none");
                File.WriteAllText(Path.Combine(folder, "control.css"), css);

                // Overwrite is on, so a logo from an earlier run with the same extension is
                // replaced.
                if (logoName.Length > 0)
                    File.Copy(logoFile, Path.Combine(Path.Combine(folder, "img"), logoName), true);

                // Only the home page is written here; section menu pages are written by separate
                // outputPage calls, and js/header.js by makePathControl.
                outputPage("index.html");
            }
            catch (Exception ex)
            {
                // All the steps share one try block, so the first exception skips every step after
                // it. A missing template folder is only logged by copyFolder and does not stop the
                // run.
                global.Logger.ShowError("Error writing the menu pages, images and style sheets", ex);
            }
        }

        /// <summary>
        /// Writes one page of the site's top folder from its template.
        /// </summary>
        public void outputPage(string pageName)
        {
            string file = Path.Combine(folder, pageName);
            try
            {
                string page = LoadHTMLTemplate(pageName);
                // Only templates containing %CONTENT% call pageContent, which may open a database
                // connection; other pages just get their names filled in.
                if (page.Contains("%CONTENT%"))
                    page = page.Replace("%CONTENT%", pageContent(pageName));
                File.WriteAllText(file, page);
                global.Logger.Log("Saving file " + file);
            }
            catch (Exception ex)
            {
                // Errors are reported, not rethrown, so a caller writing several pages goes on to
                // the next one.
                global.Logger.ShowError("Error writing " + file, ex);
            }
        }

        /// <summary>
        /// A template from the WebTemplates folder with the site's names filled in.
        /// </summary>
        public string LoadHTMLTemplate(string templateName)
        {
            string file = Path.Combine(templateDir, templateName);
            if (!File.Exists(file))
            {
                global.Logger.ShowError("The web page template " + file + " is missing.");
                // The empty result contains no markers, so outputPage then writes an empty page
                // file.
                return "";
            }
            // Every ../../../ is removed from the head script text, so its relative paths resolve
            // from the site's top folder, where these pages are written.
            return File.ReadAllText(file)
                .Replace("%DOCTYPE%", global.DOCTYPE)
                .Replace("%HEAD%", global.PageHeadJS.Replace("../../../", ""))
                .Replace("%SCREEN_TITLE%", ScreenTitle)
                .Replace("%ENTITY_NAME%", EntityName)
                .Replace("%AREA_NAME%", AreaName)
                .Replace("%TIMEFRAME%", global.options.WebTimeframe ?? "");
        }

        /// <summary>
        /// Writes js/header.js, the site header and menu, showing the sections whose pages exist
        /// (quality tables, maps of avoidable stays, county rates, utilization).
        /// </summary>
        public void makePathControl(string qualDir, string mapDir, string ratesDir, string utilDir)
        {
            try
            {
                // Names pass through jsText and sizes through digits because they are inserted
                // into script text; a width of abc or -5 becomes empty.
                string js = File.ReadAllText(Path.Combine(Path.Combine(templateDir, "js"), "header.js"))
                    .Replace("%SCREEN_TITLE%", jsText(ScreenTitle))
                    .Replace("%ENTITY_NAME%", jsText(EntityName))
                    .Replace("%AREA_NAME%", jsText(AreaName))
                    .Replace("%LOGO%", logoName)
                    .Replace("%LOGO_WIDTH%", digits(LogoWidth))
                    .Replace("%LOGO_HEIGHT%", digits(LogoHeight))
                    .Replace("%PATH_QI%", flag(global.options.WebPathQI, qualDir))
                    .Replace("%PATH_QMAPS%", flag(global.options.WebPathQMAPS, mapDir))
                    .Replace("%PATH_UTIL%", flag(global.options.WebPathUTIL, utilDir))
                    .Replace("%PATH_RATES%", flag(global.options.WebPathRATES, ratesDir));
                string jsDir = Path.Combine(folder, "js");
                // The js folder is created here as well, so header.js can be written even if
                // GenerateBase has not run, as long as the js template exists.
                Directory.CreateDirectory(jsDir);
                File.WriteAllText(Path.Combine(jsDir, "header.js"), js);
            }
            catch (Exception ex)
            {
                global.Logger.ShowError("Error writing the site menu (js/header.js)", ex);
            }
        }

        private string flag(bool made, string dir)
        {
            // A section is marked shown only when its option is on and its folder exists under the
            // site folder. The slashes are trimmed because Path.Combine drops the first path when
            // the second is rooted: /qual/ becomes qual.
            return (made && Directory.Exists(Path.Combine(folder, dir.Trim('/')))) ? "true" : "false";
        }

        /// <summary>
        /// The list a section page shows: topics, area measures, or utilization and rates pages.
        /// </summary>
        private string pageContent(string pageName)
        {
            // The list is always wrapped in ul tags. An unknown page name or a failed query
            // therefore still yields an empty list rather than no markup.
            StringBuilder sb = new StringBuilder("<ul>\r\n");
            // The connection is declared outside the try so that the finally block can close it
            // when a query throws.
            SqlConnection conn = null;
            try
            {
                switch (pageName)
                {
                    case "Quality.html":
                        conn = new SqlConnection(global.dsn);
                        conn.Open();
                        // A null table leaves the list empty. Each topic row adds a Summary link
                        // under pub and a Details link under pro, both to T_<topic_id>_A.html.
                        DataTable topics = new PageGenerator(folder, "", "").GetMainTopics(conn);
                        if (topics != null)
                            foreach (DataRow t in topics.Rows)
                                sb.Append("<li><b>" + t["name"] + "</b> " + t["title"] + " <a href=\"qual/cls/pub/T_" + t["topic_id"] + "_A.html\">Summary</a> | " +
                                    "<a href=\"qual/cls/pro/T_" + t["topic_id"] + "_A.html\">Details</a></li>\r\n");
                        break;
                    case "AvoidableStays.html":
                        conn = new SqlConnection(global.dsn);
                        conn.Open();
                        // Rows are QIArea measures marked Selected = 'Y' in web_topic_measures,
                        // listed in Seq order.
                        SqlDataAdapter da = new SqlDataAdapter("SELECT Code, WebName FROM web_measures wm INNER JOIN web_topic_measures wtm ON (wm.Code = wtm.M_Code) AND wm.MeasureType = 'QIArea' and wtm.Selected = 'Y' ORDER BY wtm.Seq", conn);
                        DataTable measures = new DataTable();
                        da.Fill(measures);
                        foreach (DataRow m in measures.Rows)
                        {
                            // Only the file name is upper-cased: code pqi01 links to m_PQI01.html,
                            // while the link text still shows (pqi01).
                            string code = m["Code"].ToString().ToUpper();
                            sb.Append("<li><a href=\"qual/PHC/maps/m_" + code + ".html\">" + m["WebName"] + " (" + m["Code"] + ")</a> " +
                                "<a href=\"qual/PHC/maps/s_" + code + ".html\">Table</a></li>\r\n");
                        }
                        // The All maps and All tables links appear only when at least one measure
                        // was listed.
                        if (measures.Rows.Count > 0)
                            sb.Append("<li><a href=\"qual/PHC/maps/m_AllQIMaps.html\">All maps</a> <a href=\"qual/PHC/maps/s_All.html\">All tables</a></li>\r\n");
                        break;
                    case "Utilization.html":
                        // These two pages need no database; their lists come from files already on
                        // disk.
                        listPages(sb, "util/std/", "u_");
                        break;
                    case "RatesMaps.html":
                        listPages(sb, "util/rav/", "r_");
                        break;
                }
            }
            catch (Exception ex)
            {
                global.Logger.ShowError("Error listing the contents of " + pageName, ex);
            }
            finally
            {
                // If Open threw, the state is not Open, so nothing is closed.
                if (conn != null && conn.State == ConnectionState.Open) conn.Close();
            }
            return sb.Append("</ul>").ToString();
        }

        private void listPages(StringBuilder sb, string dir, string prefix)
        {
            // Five fixed groupings; their order here sets the order of the list.
            string[,] pages = {
                { "ALL", "All discharges" },
                { "DRG", "Diagnosis-Related Groups (DRG)" },
                { "MDC", "Major Diagnostic Categories (MDC)" },
                { "DXCCS", "Principal diagnosis (CCS category)" },
                { "PRCCS", "Principal procedure (CCS category)" } };
            for (int i = 0; i < pages.GetLength(0); i++)
            {
                string name = prefix + pages[i, 0] + ".html";
                // Only pages already generated are listed; for example util/std/u_DRG.html adds
                // the DRG entry.
                if (File.Exists(Path.Combine(Path.Combine(folder, dir), name)))
                    sb.Append("<li><a href=\"" + dir + name + "\">" + pages[i, 1] + "</a></li>\r\n");
            }
        }

        private static void copyFolder(string from, string to)
        {
            // A missing source folder is logged and skipped rather than thrown, so the caller
            // continues.
            if (!Directory.Exists(from))
            {
                global.Logger.ShowError("The web page templates folder " + from + " is missing.");
                return;
            }
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
        }

        private static string jsText(string s)
        {
            // Makes text safe inside a single-quoted script string. Backslashes are doubled first
            // so that the backslashes added for quotes are not doubled again, for example O'Hare
            // becomes O\'Hare. Line breaks become spaces, and </ becomes <\/ so the text cannot
            // end a script element.
            return (s ?? "").Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", " ").Replace("\n", " ").Replace("</", "<\\/");
        }

        private static string digits(string s)
        {
            int n;
            // Only positive whole numbers pass: " 120 " gives 120, while 0, blank or 12.5 give an
            // empty string.
            return int.TryParse((s ?? "").Trim(), out n) && n > 0 ? n.ToString() : "";
        }
    }
}
