/*
 * Drives the measure-data screens of a full program start and checks what they leave in the
 * database. FromMenu starts the program, lets Ui.StartingFromMenu click a task menu button, and on
 * each idle call hands the opened screen of type T to a callback until it reports done. It then
 * closes the screen and rethrows any exception the callback threw. LoadQi, FipsSummary and the
 * Hospital Compare test are built on FromMenu. Ratings and Option read web_data and Options back
 * as compact strings, so a whole result is compared in one assert. A test's later queries read the
 * web_data rows and load options that its earlier LoadQi calls left.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUALANIX;
using Xunit;

namespace Qualanix.Tests
{
    /// <summary>
    /// The measure-data jobs of the task menu: Import QUALANIX QI Data, Hospital Compare Data,
    /// Discharge Summary by FIPS and the hidden View Measure Data, each opened from the menu of a
    /// program start.
    /// </summary>
    public class MeasureTests
    {
        /// <summary>
        /// Starts the program, clicks a task menu button (after before(menu), e.g. a double-click)
        /// and calls act with the screen it opens each time the program is idle, until act returns
        /// true.
        /// </summary>
        static void FromMenu<T>(string button, Func<T, bool> act, Action<QUALANIX.MainMenu> before = null) where T : Form
        {
            // clicked is passed by ref so Ui.StartingFromMenu can remember, across idle calls,
            // that the button has already been clicked. done stops act from being called again
            // once it has returned true or thrown.
            bool clicked = false, done = false;
            // An exception from act is kept here instead of escaping the idle callback, and is
            // rethrown only after the program has ended.
            Exception failed = null;
            // The callback gets the open forms on each idle call; returning false keeps the
            // program running and returning true ends it.
            Db.WithProgramSettings(() => Ui.Run(() => Ui.Main(), forms =>
            {
                // While the menu step is still in progress, the screen is not looked for yet.
                if (Ui.StartingFromMenu(forms, button, ref clicked, before))
                    return false;
                // FirstOrDefault gives null both before the screen opens and after it has closed
                // and left the form list.
                T screen = forms.OfType<T>().FirstOrDefault();
                // Three cases wait here: act has finished and the close has not yet taken effect,
                // the screen is not open yet, or it exists but is not shown yet.
                if (done || screen == null || !screen.Visible)
                    return done && screen == null;          // the program ends once the screen has closed
                // An act that throws also counts as done, so the screen is closed and the run can
                // end instead of calling the failing act on every idle call.
                try { done = act(screen); }
                catch (Exception ex) { failed = ex; done = true; }
                // act may already have closed the screen itself, for example through Done, and a
                // disposed screen is not closed again.
                if (done && !screen.IsDisposed)
                    screen.Close();
                return false;
            }));
            // The wrapper keeps the assertion's own exception as InnerException, so its message
            // and stack are not lost.
            if (failed != null)
                throw new Exception("The screen failed", failed);
        }

        /// <summary>
        /// Reads an instance field of any visibility by reflection; if no field has that name,
        /// GetField gives null and the call throws a NullReferenceException.
        /// </summary>
        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// Import QUALANIX QI Data: Clear Existing Data, then each file chosen in the file dialog
        /// and loaded with Load Data, then Done. Returns the screen's status messages.
        /// </summary>
        static string LoadQi(params string[] files)
        {
            // status stays null unless act runs.
            string status = null;
            FromMenu<QUALANIXMeasureLoader>("btn_MeasureLoaderQI", screen =>
            {
                // Clearing first makes each row count in the log depend only on the files given
                // here. With no files, LoadQi is just Clear Existing Data followed by Done.
                Ui.Find<Button>(screen, "btnClearData").PerformClick();
                foreach (string f in files)
                {
                    Ui.Find<TextBox>(screen, "Filename").Text = Db.DataFile(f);      // the path typed into the file box
                    // Each click loads the file whose path is in the box at that moment, so the
                    // files are loaded one at a time in the order given.
                    Ui.Find<Button>(screen, "btnLoadData").PerformClick();
                }
                // The log window gathers the messages of the clear and of every load in this run,
                // so the caller can search one string for each file's result.
                status = Ui.Find<RichTextBox>(screen, "LogWindow").Text;
                screen.Buttons.NextBtn.PerformClick();      // Done
                // Returning true lets FromMenu close the screen if Done has not already done so.
                return true;
            });
            return status;
        }

        /// <summary> "code/stratum:peer nat" of the hospital rows of the given measures. </summary>
        static string Ratings(string codes)
        {
            // codes is pasted into the SQL as it is, so it must be a list of codes that are
            // already quoted. Leaving out the AVG, US and TOP10 rows leaves one entry per
            // hospital. Peer_Rating and Nat_Rating are joined with no separator; for example IQI15
            // of 210001 with ratings 1 and 1 gives IQI15/210001:11.
            return string.Join(" ", Db.Rows("SELECT MeasureCode, Strat_ID, Peer_Rating, Nat_Rating FROM web_data WHERE MeasureCode IN (" + codes
                + ") AND Strat_ID NOT IN ('AVG', 'US', 'TOP10') ORDER BY MeasureCode, Strat_ID").Select(r => r[0] + "/" + r[1] + ":" + r[2] + r[3]));
        }

        static string Option(string name)
        {
            // Single throws unless exactly one Options row has this name.
            object[] r = Db.Rows("SELECT int_val, bool_val, string_val FROM Options WHERE name = @p0", name).Single();
            // NULL columns become empty and the int, bool and string values are joined in that
            // order, so a row holding only int_val 11 gives "11" and a row with every column NULL
            // gives "".
            return string.Concat(r.Select(v => v is DBNull ? "" : v.ToString()));
        }

        [Fact]
        public void QiLoaderLoadsTheThreeLayoutsRatesThemAndClears()
        {
            // qi_area.csv is given twice so that the second load is refused, and qi_unknown.csv is
            // a layout the loader does not recognize.
            string status = LoadQi("qi_unknown.csv", "qi_provider.csv", "qi_composite.csv", "qi_area.csv", "qi_area.csv");
            Assert.Contains("Cannot recognize CSV file!", status);
            Assert.Contains("Cannot load this file, it may have already been loaded.", status);    // the second qi_area.csv: its rows are there
            Assert.Contains("0 rows of QUALANIX QI Data Loaded from: [qi_unknown.csv]", status);
            Assert.Contains("11 rows of QUALANIX QI Data Loaded from: [qi_provider.csv]", status);   // the unknown IQI 99 and the blank line left out
            Assert.Contains("6 rows of QUALANIX QI Data Loaded from: [qi_composite.csv]", status);  // TOTAL left out
            Assert.Contains("7 rows of QUALANIX QI Data Loaded from: [qi_area.csv]", status);

            // the values of each layout: provider (TOTAL -> AVG, "06" -> IQI6), area (with cost) and composite
            Assert.Equal("6 200 0.03 0.02 0.045", string.Join(" ", Db.Rows(
                "SELECT observed_numerator, observed_denominator, risk_adjusted_rate, risk_adj_ci_low, risk_adj_ci_high FROM web_data WHERE MeasureCode = 'IQI15' AND Strat_ID = '210001'").Single()));
            Assert.Equal("370", Db.Scalar("SELECT observed_numerator FROM web_data WHERE MeasureCode = 'IQI6' AND Strat_ID = 'AVG'").ToString());
            Assert.Equal("150 480000 1610000", string.Join(" ", Db.Rows(
                "SELECT observed_numerator, observed_denominator, Total_Cost FROM web_data WHERE MeasureCode = 'PQI1' AND Strat_ID = '24510'").Single()));
            Assert.Equal("0.88 0.9 0.98", string.Join(" ", Db.Rows(
                "SELECT observed_rate, risk_adjusted_rate, risk_adj_ci_high FROM web_data WHERE MeasureCode = 'IQI91' AND Strat_ID = '510001'").Single()));

            // ratings against the peer mean (TOTAL row, or the mean of the composites) and the national rate
            Assert.Equal("IQI15/210001:11 IQI15/210002:33 IQI15/510001:22 IQI91/210001:11 IQI91/210002:33 IQI91/510001:21 "
                + "PSI12/210001:13 PSI12/210002:33 PSI12/510001:12 PSI90/210001:22 PSI90/210002:22 PSI90/510001:22",
                Ratings("'IQI15', 'IQI91', 'PSI12', 'PSI90'"));
            // Compared to four decimal places because the benchmark is a mean of the composite
            // values.
            Assert.Equal(0.9667, Convert.ToDouble(Db.Scalar("SELECT Peer_Benchmark FROM web_measures WHERE Code = 'IQI91'")), 4);
            // One US row for each provider-level measure of the file: these are the five national
            // rates that View Measure Data counts later.
            Assert.Equal(5, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM web_data WHERE Strat_ID = 'US' AND MeasureCode IN (SELECT Code FROM web_measures WHERE MeasureType = 'QIprovider')")));
            // The three measures have no peer rating at all. Because of "as string", the maximum
            // reads as null when it is DBNull, and also when it is any value that is not a string.
            Assert.Null(Db.Scalar("SELECT MAX(Peer_Rating) FROM web_data WHERE MeasureCode IN ('IQI6', 'PQI1', 'PQI8')") as string);

            // Done: hospitals, imported measures and topics, and the load in the options a start reads
            Assert.Equal("210001 210002 510001", string.Join(" ", Db.Rows("SELECT hospid FROM discharge_hospital WHERE hospid IN ('210001', '210002', '510001') ORDER BY hospid").Select(r => r[0])));
            // The seven codes are the measures that were actually loaded from the three recognized
            // files.
            Assert.Equal("IQI15 IQI6 IQI91 PQI1 PQI8 PSI12 PSI90", string.Join(" ", Db.Rows("SELECT Code FROM web_measures WHERE Imported = 'Y' AND Source = 'QUALANIX' ORDER BY Code").Select(r => r[0])));
            Assert.Equal(7, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM web_topic_measures WHERE selected = 'Y' AND M_Code IN (SELECT Code FROM web_measures WHERE Source = 'QUALANIX')")));
            // (the refused second area file leaves the area count at 0, as the loader's catch sets it)
            Assert.Equal("11 6 0 Y '24'", string.Join(" ", new[] { "QI Provider Measures Loaded", "QI Composite Measures Loaded",
                "QI Area Measures Loaded", "Web Area Costs", "Region State FIPS" }.Select(Option)));

            // Clear Existing Data empties the measure data and the load options (Done with no file leaves them so)
            Assert.Contains("Web-Data table has been cleared.", LoadQi());
            // The clear empties all of web_data, not only the rows of one source.
            Assert.Equal(0, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM web_data")));
            // After the clear the three counts are back at 0, Web Area Costs is N, and Region
            // State FIPS is an empty string.
            Assert.Equal("0 0 0 N ", string.Join(" ", new[] { "QI Provider Measures Loaded", "QI Composite Measures Loaded",
                "QI Area Measures Loaded", "Web Area Costs", "Region State FIPS" }.Select(Option)));
        }

        [Fact]
        public void QiRatingsTurnOverWhenHigherIsBetter()
        {
            // The direction is changed before the load because the ratings are computed during the
            // load.
            Db.Execute("UPDATE web_measures SET BetterHighLow = 'H' WHERE Code = 'PSI12'");
            try
            {
                LoadQi("qi_provider.csv");
                // Compared with the L ratings of the first test, each digit swaps 1 and 3 while 2
                // stays: 13 becomes 31, 33 becomes 11 and 12 becomes 32.
                Assert.Equal("PSI12/210001:31 PSI12/210002:11 PSI12/510001:32", Ratings("'PSI12'"));
            }
            finally
            {
                // PSI12 is put back to L, which the PSI12 ratings asserted in the first test
                // depend on.
                Db.Execute("UPDATE web_measures SET BetterHighLow = 'L' WHERE Code = 'PSI12'");
            }
        }

        [Fact]
        public void ViewMeasureDataShowsTheLoadedValuesAfterADoubleClickOnTools()
        {
            // Provider rows only: 11 file rows plus the 5 US rows that the viewer counts.
            LoadQi("qi_provider.csv");
            DataTable shown = null;
            // btn_ViewRpt is clicked only after the before action, which raises OnDoubleClick on
            // the menu's lblTools label by reflection because that method is protected.
            FromMenu<DataViewer>("btn_ViewRpt", viewer =>
            {
                Label info = Ui.Find<Label>(viewer, "lblInstructions");
                // While the label still starts with Reading, this idle call returns false and
                // waits for the next one.
                if (info.Text.StartsWith("Reading")) return false;
                Assert.Equal("16 measure values loaded.", info.Text);    // 11 rows of the file and 5 national rates
                shown = (DataTable)Ui.Find<DataGridView>(viewer, "dgvData").DataSource;
                return true;
            }, menu => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Ui.Find<Label>(menu, "lblTools"), new object[] { EventArgs.Empty }));
            // DataTable.Select takes a filter expression, and Single requires exactly one matching
            // row.
            DataRow row = shown.Select("MeasureCode = 'PSI12' AND Strat_ID = '210001'").Single();
            // The ratings 1 and 3 match the PSI12/210001:13 entry that Ratings gives after a load
            // of qi_provider.csv.
            Assert.Equal("QIprovider 0.0054 1 3", row["MeasureType"] + " " + row["risk_adjusted_rate"] + " " + row["Peer_Rating"] + " " + row["Nat_Rating"]);
        }

        static string[] FipsSummary()
        {
            // Element 0 is the instructions text. The rows that follow are grid rows, each made of
            // its first five formatted cells joined by colons, with the new-row placeholder left
            // out.
            string[] rows = null;
            FromMenu<DataSummaryByFIPS>("btn_DataSummary", summary =>
            {
                Label info = Ui.Find<Label>(summary, "lblInstructions");
                // Waits until the instructions label is visible before reading the label and the
                // grid.
                if (!info.Visible) return false;
                rows = new[] { info.Text }.Concat(Ui.Find<DataGridView>(summary, "dgvData").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                    .Select(r => string.Join(":", r.Cells.Cast<DataGridViewCell>().Take(5).Select(c => c.FormattedValue)))).ToArray();
                return true;
            });
            return rows;
        }

        [Fact]
        public void DischargeSummaryByFipsListsTheCountiesOfTheImport()
        {
            // The county rows come from the discharge import.
            Batch.ImportOnce();
            Assert.Equal(new[] { "Click the top left square in the grid below to select all rows for copy/paste.",
                "11001:District of Columbia:2:58850:5", "24005:Baltimore County:2:71050:6", "24031:Montgomery County:2:50900:5",
                "24510:Baltimore city:2:49300:3", "51013:Arlington County:1:9100:2", "51059:Fairfax County:1:64300:9",
                "51107:Loudoun County:1:8700:1" }, FipsSummary());

            // without the county table (no import yet) it says so
            Db.Execute("SELECT * INTO FIPS_Kept FROM FIPS_Imported");
            // FIPS_Imported is copied to FIPS_Kept first so the finally block can rebuild it.
            // SELECT INTO copies columns and rows, but not keys or indexes.
            Db.Execute("DROP TABLE FIPS_Imported");
            try
            {
                // Without the table, only the message comes back and the grid has no rows.
                Assert.Equal(new[] { "There are no FIPS data available" }, FipsSummary());
            }
            finally
            {
                // Rebuilt even if the assertion failed, so that later tests still find the county
                // table.
                Db.Execute("SELECT * INTO FIPS_Imported FROM FIPS_Kept");
                Db.Execute("DROP TABLE FIPS_Kept");
            }
        }

        [Fact]
        public void HospitalCompareLoaderListsTheStatesAndCrunchCmsRatesTheChosenOnes()
        {
            // The file written here is not an Access database, so the load gives no data. The test
            // keeps the instructions, the state list and the StatesCSV field read after the click.
            string access = Path.Combine(Path.GetTempPath(), "qualanix-hospital-compare.mdb");
            File.WriteAllText(access, "not an Access database");
            string instructions = null, states = null, statesCsv = null;
            FromMenu<CMS_MeasureLoader>("btn_MeasureLoader", screen =>
            {
                instructions = Ui.Find<Label>(screen, "DatabaseInstructions").Text;
                ListBox list = Ui.Find<ListBox>(screen, "lstStates");
                // The list items are KeyValuePair<string, string>, and their Values are the
                // abbreviations DC, MD and VA.
                states = string.Join(" ", list.Items.Cast<KeyValuePair<string, string>>().Select(s => s.Value));
                Ui.Find<TextBox>(screen, "Filename").Text = access;
                // FindIndex gives -1 if MD is missing, and that would clear the selection.
                list.SelectedIndex = list.Items.Cast<KeyValuePair<string, string>>().ToList().FindIndex(s => s.Value == "MD");
                Ui.Find<Button>(screen, "btnLoadData").PerformClick();
                // StatesCSV is read by reflection after the load click and passed on to CrunchCMS
                // below.
                statesCsv = (string)Field(screen, "StatesCSV");
                screen.Buttons.NextBtn.PerformClick();
                return true;
            });
            File.Delete(access);
            Assert.StartsWith("Select the Hospital Compare database", instructions);   // from CMS_MeasureLoader.resx
            Assert.Equal("DC MD VA", states);

            // CrunchCMS, as the loader calls it after a load: the hospitals of the chosen state, AVG, ratings
            Db.Execute("DELETE FROM web_data WHERE MeasureCode IN ('30DAY_MORT_HA', 'AMI-2')");
            // Both tables are emptied so CrunchCMS sees only the rows inserted here.
            Db.Execute("TRUNCATE TABLE Hospitals_CMS");
            Db.Execute("TRUNCATE TABLE Data_Hospital_Compare");
            // 490032 is in VA and is not selected, so with MD chosen it must not get a row.
            Db.Execute("INSERT INTO Hospitals_CMS (provid, name, ST, selected) VALUES ('210009', 'A', 'MD', 'Y'), ('210022', 'B', 'MD', 'Y'), ('490032', 'C', 'VA', 'N')");
            Db.Execute(@"INSERT INTO Data_Hospital_Compare (Provider_ID, MeasureCode, Compare_Cat, Score, Denominator, Score_Low, Score_High) VALUES
                ('210009', '30DAY_MORT_HA', 1, 14.0, 300, 12.0, 15.5), ('210022', '30DAY_MORT_HA', 3, 18.0, 250, 16.8, 19.6),
                ('490032', '30DAY_MORT_HA', 2, 16.0, 200, 14.0, 18.0), ('US', '30DAY_MORT_HA', 0, 16.0, 0, -1, -1),
                ('210009', 'AMI-2', 0, 99, 200, -1, -1), ('210022', 'AMI-2', 0, 95, 150, -1, -1), ('490032', 'AMI-2', 0, 98, 100, -1, -1),
                ('US', 'AMI-2', 0, 97, 0, -1, -1), ('TOP10', 'AMI-2', 0, 99, 0, -1, -1)");
            // The stored procedure is called directly with the screen's StatesCSV, just as the
            // loader calls it after a load.
            using (SqlConnection conn = Db.Open())
            {
                SqlCommand cmd = new SqlCommand("CrunchCMS", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@States", statesCsv));
                cmd.ExecuteNonQuery();
            }
            // With these rows, 16 and 97 are both the US scores and the means of the two MD
            // hospitals (14 and 18, 99 and 95).
            Assert.Equal("16 97", string.Join(" ", Db.Rows("SELECT risk_adjusted_rate FROM web_data WHERE Strat_ID = 'AVG' AND MeasureCode IN ('30DAY_MORT_HA', 'AMI-2') ORDER BY MeasureCode").Select(r => r[0])));
            // Only the MD hospitals get ratings. For mortality, Compare_Cat 1 gives 11 and
            // Compare_Cat 3 gives 33. For AMI-2, which has Compare_Cat 0, the higher score 99
            // rates 11 and 95 rates 33.
            Assert.Equal("30DAY_MORT_HA/210009:11 30DAY_MORT_HA/210022:33 AMI-2/210009:11 AMI-2/210022:33",
                Ratings("'30DAY_MORT_HA', 'AMI-2'"));
        }
    }
}
