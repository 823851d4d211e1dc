using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QUALANIX;
using QUALANIX.Website_Maker;
using Xunit;

namespace Qualanix.Tests
{
    /// <summary>
    /// Generate Website (WebMaker, opened from the task menu) on the discharges of the batch import,
    /// the QI measures loaded with Import QUALANIX QI Data and the hospitals chosen for the site.
    /// </summary>
    public class WebsiteTests
    {
        /// <summary>
        /// Starts the program, clicks a task menu button (from the message loop: the screen it
        /// opens is modal) and calls act with the open forms each time the program is idle, until
        /// act returns true, having closed the screen; the program ends once it is closed.
        /// </summary>
        static void FromMenu(string button, Func<Form[], bool> act)
        {
            bool clicked = false, done = false;
            Db.WithProgramSettings(() => Ui.Run(() => Ui.Main(), forms =>
            {
                if (Ui.StartingFromMenu(forms, button, ref clicked, null))
                    return false;
                if (done || (clicked && act(forms)))
                    done = true;
                return done && forms.Length == 1;
            }, 300));
        }

        static string Page(string site, string path)
        {
            return File.ReadAllText(Path.Combine(site, path));
        }

        [Fact]
        public void CreatePagesWritesTheSiteFromTheDataAndAsksBeforeWritingIntoItAgain()
        {
            Assert.Equal(0, Batch.ImportOnce());

            // the provider and area measures, loaded as a user does
            FromMenu("btn_MeasureLoaderQI", forms =>
            {
                QUALANIXMeasureLoader loader = forms.OfType<QUALANIXMeasureLoader>().FirstOrDefault();
                if (loader == null) return false;
                Ui.Find<Button>(loader, "btnClearData").PerformClick();
                foreach (string file in new[] { "qi_provider.csv", "qi_area.csv" })
                {
                    Ui.Find<TextBox>(loader, "Filename").Text = Db.DataFile(file);
                    Ui.Find<Button>(loader, "btnLoadData").PerformClick();
                }
                loader.Buttons.NextBtn.PerformClick();      // Done
                return true;
            });

            // the hospitals of the site as the regions-and-hospitals wizard saves them: 510002 left out
            string[] hospitals = { "110001", "Capitol Hospital", "210001", "Baltimore General", "210002", "Harbor Medical",
                "510001", "Arlington Memorial", "510002", "Fairfax Community" };
            for (int i = 0; i < hospitals.Length; i += 2)
                Db.Execute("UPDATE discharge_hospital SET name = @p1, selected = @p2 WHERE hospid = @p0",
                    hospitals[i], hospitals[i + 1], hospitals[i] == "510002" ? "N" : "Y");
            Db.Execute("DELETE FROM Options WHERE name IN (@p0, @p1, @p2)", Options.HospitalCountParm, Options.RegionStateParm, Options.RegionStateFipsParm);
            Db.Execute("INSERT INTO Options (name, int_val) VALUES (@p0, @p1)", Options.HospitalCountParm, 4);
            Db.Execute("INSERT INTO Options (name, string_val) VALUES (@p0, @p1), (@p2, @p3)",
                Options.RegionStateParm, "'DC','MD','VA'", Options.RegionStateFipsParm, "'11','24','51'");

            string site = Path.Combine(Path.GetTempPath(), "qualanix-site-" + Guid.NewGuid().ToString("N"));
            string firstRun = null, asked = null, programFiles = global.ProgramFiles;
            int creates = 0;
            try
            {
                global.ProgramFiles = Path.GetDirectoryName(typeof(global).Assembly.Location) + "/";   // the maps run its Map_Files/bin/shp2img
                FromMenu("btn_WebWizard", forms =>
                {
                    WebWizDeleteOverwrite box = forms.OfType<WebWizDeleteOverwrite>().FirstOrDefault();
                    if (box != null)
                    {
                        asked = box.Text;
                        Ui.Find<Button>(box, "btnCancel").PerformClick();
                        return false;
                    }
                    WebMaker wm = forms.OfType<WebMaker>().FirstOrDefault();
                    if (wm == null) return false;
                    Button create = Ui.Find<Button>(wm, "btnCreate");
                    if (creates == 0)
                    {
                        Ui.Find<TextBox>(wm, "tbxTargetFolder").Text = site;
                        Ui.Find<TextBox>(wm, "tbxScreenTitle").Text = "Hospital Reports";
                        Ui.Find<TextBox>(wm, "tbxEntityName").Text = "Test Health Department";
                        Ui.Find<TextBox>(wm, "tbxAreaName").Text = "in the Capital Area";
                        Ui.Find<TextBox>(wm, "tbNumeratorSuppress").Text = "1";
                        Ui.Find<TextBox>(wm, "tbDenominatorSuppress").Text = "0";
                        Ui.Find<Button>(wm, "btnAllRadii").PerformClick();
                        Ui.Find<RadioButton>(wm, "rbPerDenom3").Checked = true;          // rates per 100,000
                        foreach (string pages in new[] { "ckHome", "ckQualPages", "ckPHCmaps", "ckUtilPages", "ckRatesPages" })
                            Ui.Find<CheckBox>(wm, pages).Checked = true;
                    }
                    else if (creates == 1)
                        firstRun = Ui.Find<Label>(wm, "lblUserMsg").Text;      // then Create Pages again, into the folder it filled
                    else
                    {
                        if (asked == null) return false;
                        Assert.True(wm.Enabled, "the screen is enabled again once the question is answered");
                        wm.Buttons.NextBtn.PerformClick();          // Done
                        return true;
                    }
                    creates++;
                    wm.BeginInvoke((Action)create.PerformClick);
                    return false;
                });

                Assert.Equal("All Pages Written.", firstRun);
                Assert.Equal("Target Directory Not Empty", asked);

                // utilization: the imported discharges of the chosen hospitals; rates: by patient county
                string util = Page(site, "util/std/u_ALL.html");
                Assert.Contains("<td class='lft'>Baltimore General</td><td>3</td>", util);
                Assert.Contains("<td class='lft'>Capitol Hospital</td><td>2</td>", util);
                Assert.DoesNotContain("Fairfax Community", util);
                string rates = Page(site, "util/rav/r_ALL.html");
                Assert.Contains("24005 Baltimore County</td><td>2</td><td>805,029</td><td>0.25</td>", rates);   // the county's population of the schema
                // a count up to the numerator suppression threshold shows "c", as the footnote says
                Assert.Contains("51013 Arlington County</td><td>c</td>", rates);
                Assert.Contains("Values based on 1 or fewer discharges are suppressed", rates);

                // quality: the loaded values of IQI 15 for the chosen hospitals
                string detail = Page(site, "qual/det/reg/D_All_IQI15.html");
                Assert.Matches("<th scope='row'>Baltimore General</th><td[^>]*>6</td><td[^>]*>200</td><td[^>]*>0.0300</td>", detail);
                Assert.DoesNotContain("Fairfax Community", detail);
                Assert.Contains("3 (2,4.5)", Page(site, "qual/cls/pro/T_A_A.html"));      // risk-adjusted rate per 100 and its interval

                // the map of an area measure and its page
                Assert.True(new FileInfo(Path.Combine(site, "qual/PHC/maps/m_PQI1.gif")).Length > 1000);
                Assert.Contains("m_PQI1.gif", Page(site, "qual/PHC/maps/m_PQI1.html"));
            }
            finally
            {
                global.ProgramFiles = programFiles;
                if (Directory.Exists(site))
                    Directory.Delete(site, true);
            }
        }
    }
}
