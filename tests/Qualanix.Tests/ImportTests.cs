using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUALANIX;
using System.Windows.Forms;
using Xunit;

namespace Qualanix.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// qualanix.exe -IMPORT discharges.csv discharges.qim: the Import Discharge Data wizard runs
        /// through its skip path with nobody at the screen, on a database that has never seen the
        /// file (the mapping file alone says how to read it).
        /// </summary>
        [Fact]
        public void BatchImportLoadsTheFileThroughTheWizardsSkipPath()
        {
            Assert.Equal(0, Batch.ImportOnce());

            // twelve discharges; K007 has the age "7O" (a required number) and is not loaded
            List<object[]> main = Db.Rows("SELECT key_id, hospid, sex, pstco, drg, mdc FROM discharge_main ORDER BY row_number");
            Assert.Equal(new[] { "K001", "K002", "K003", "K004", "K005", "K006", "K008", "K009", "K010,B", "K011", "K012" },
                main.Select(r => (string)r[0]).ToArray());
            object[] k010 = main.Single(r => (string)r[0] == "K010,B");
            Assert.Equal("210001", k010[1]);
            Assert.Equal(2, Convert.ToInt32(k010[2]));          // F -> Female through the mapping's crosswalk
            Assert.Equal("24005", k010[3]);
            Assert.All(main, r => Assert.False(r[4] is DBNull || r[5] is DBNull));   // DRG and MDC came from the grouper code

            // diagnoses with present-on-admission flags (Y/W -> 1, N/U -> 0, blank -> none) and procedures
            Assert.Equal(26, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM discharge_diagnoses")));
            Assert.Equal(new object[] { "41071", "1", "41401", "1", "25000", "0" },
                Db.Rows("SELECT d.code, d.poa FROM discharge_diagnoses d JOIN discharge_main m ON m.row_number = d.row_number WHERE m.key_id = 'K003' ORDER BY d.num")
                    .SelectMany(r => r.Select(v => (object)v.ToString())).ToArray());
            Assert.Equal(new[] { "0066", "3606" },
                Db.Rows("SELECT p.code FROM discharge_procedures p JOIN discharge_main m ON m.row_number = p.row_number WHERE m.key_id = 'K003' ORDER BY p.num")
                    .Select(r => (string)r[0]).ToArray());
            Assert.Equal(8, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM discharge_procedures")));

            // discharges per hospital and per county
            Assert.Equal("110001:2 210001:3 210002:3 510001:2 510002:1",
                string.Join(" ", Db.Rows("SELECT hospid, num_discharges FROM discharge_hospital ORDER BY hospid").Select(r => r[0] + ":" + r[1])));
            Assert.Equal("11001:2 24005:2 24031:2 24510:2 51013:1 51059:1 51107:1",
                string.Join(" ", Db.Rows("SELECT FIPS, stays FROM FIPS_Imported ORDER BY FIPS").Select(r => r[0] + ":" + r[1])));

            // the Data Load Report's figures (pass 2)
            Assert.Equal(1, Convert.ToInt32(Db.Scalar(
                "SELECT num_rows FROM dataset_column_errors WHERE pass = 2 AND target_column = 'Age' AND message LIKE 'Required numeric value is not a valid integer%'")));
            Assert.Equal(11, Convert.ToInt32(Db.Scalar("SELECT num_rows FROM dataset_column_errors WHERE pass = 2 AND message = 'Total Rows Loaded'")));
            Assert.Equal(0, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM dataset_column_errors WHERE pass = 2 AND message LIKE 'Invalid POA%'")));
        }

        /// <summary>
        /// A crosswalk entry "keep the input value" (1099), which the value mapping offers and
        /// the saved mapping file holds, comes back when the mapping file is used again.
        /// </summary>
        [Fact]
        public void MappingFileKeepsTheKeepInputValueEntries()
        {
            Db.Create();
            string qim = Path.GetTempFileName();
            try
            {
                File.WriteAllText(qim, "QIMVERSION = 3.1\nFILETYPE = CSV\nMAPPINGTYPE = BY NAME\nRACE -> Race\n"
                    + "Race : 7 -> 1099                # Retain Value\nRace : 8 -> 6\n");
                Mapping m = new Mapping(qim);
                Assert.True(m.IsValidForFile("discharges.csv"));
                using (System.Data.SqlClient.SqlConnection conn = Db.Open())
                    Assert.True(m.MergeValuesMapInWithDatabase(conn));
                Assert.Equal("7:1099 8:6", string.Join(" ", Db.Rows(
                    "SELECT value, dataset_value_id FROM stage_values WHERE target_column = 'Race' AND value IN ('7', '8') ORDER BY value")
                    .Select(r => r[0] + ":" + r[1])));
            }
            finally
            {
                Db.Execute("DELETE FROM stage_values WHERE target_column = 'Race' AND value IN ('7', '8')");
                File.Delete(qim);
            }
        }

        /// <summary> A file row as ReadCSV hands it to the screen that reads the file. </summary>
        class RowCatcher : FileReaderScreen
        {
            public List<string[]> Rows = new List<string[]>();
            public override void ProcessRow(int row_number, string[] vals, int numvals)
            {
                Assert.True(vals.Skip(numvals).All(v => v == null), "values left over from an earlier row");
                Rows.Add(vals.Take(numvals).ToArray());
            }
        }

        static List<string[]> ReadRows(string text, char separator, bool quoted)
        {
            string file = Path.GetTempFileName();
            char before = global.options.TextSeparator;
            string beforeFile = global.options.SelectedInputFilename;
            try
            {
                File.WriteAllText(file, text);
                global.options.TextSeparator = separator;
                global.options.SelectedInputFilename = file;
                Mapping m = new Mapping();
                m.quoteDelimitedStrings = quoted;
                m.firstRowIsColumnHeadings = false;
                List<string[]> rows = null;
                Ui.Run(() =>
                {
                    if (global.Logger == null)
                        global.Logger = new LogWindow();
                    RowCatcher screen = new RowCatcher();
                    new ReadCSV(file, m, screen).LoopThroughFile();
                    rows = screen.Rows;
                    screen.Dispose();
                }, forms => true);
                return rows;
            }
            finally
            {
                global.options.TextSeparator = before;
                global.options.SelectedInputFilename = beforeFile;
                File.Delete(file);
            }
        }

        /// <summary>
        /// Import Discharge Data from the task menu with the mapping file and the skip: Start on
        /// Load Data, then Start again (the screen says a load starts again from the beginning).
        /// </summary>
        [Fact]
        public void ImportWizardLoadStartedAgainCountsItsRowsOnce()
        {
            bool clicked = false;
            int starts = 0;
            string shownLoaded = null;
            Db.WithProgramSettings(() => Ui.Run(() => Ui.Main(), forms =>
            {
                if (Ui.StartingFromMenu(forms, "btn_ImportWizard", ref clicked, null))
                    return false;
                GWizardScreen screen = forms.OfType<GWizardScreen>().LastOrDefault();
                if (shownLoaded != null)
                    return screen == null;                  // the program ends once the wizard has closed
                if (screen is WizardSpash)
                    screen.BeginInvoke((Action)screen.Buttons.NextBtn.PerformClick);
                else if (screen is WSelectFile && !Ui.Find<CheckBox>(screen, "SkipMappingScreens").Checked)
                {
                    Ui.Find<TextBox>(screen, "Filename").Text = Db.DataFile("discharges.csv");
                    Ui.Find<RadioButton>(screen, "UseMappingFile").Checked = true;
                    Ui.Find<TextBox>(screen, "MappingFile").Text = Db.DataFile("discharges.qim");
                    Ui.Find<CheckBox>(screen, "SkipMappingScreens").Checked = true;
                    screen.BeginInvoke((Action)screen.Buttons.NextBtn.PerformClick);
                }
                else if (screen is WDataLoad && Ui.Find<Button>(screen, "btnStartStop").Text == "Start")
                {
                    if (starts++ < 2)
                        screen.BeginInvoke((Action)Ui.Find<Button>(screen, "btnStartStop").PerformClick);
                    else
                    {
                        shownLoaded = Ui.Find<Label>(screen, "ShowLoaded").Text;
                        screen.BeginInvoke((Action)screen.Close);
                    }
                }
                return false;
            }));
            Assert.Equal("11", shownLoaded);
            Assert.Equal(11, Convert.ToInt32(Db.Scalar("SELECT int_val FROM Options WHERE name = 'Discharge Data Rows Loaded'")));
        }

        [Fact]
        public void ReadCsvSplitsOnTheSeparatorAndHonoursQuotes()
        {
            string text = "A1, \"b, c\" ,\"say \"\"hi\"\"\",,x\n"
                        + "\n"
                        + "short,row\n";
            List<string[]> rows = ReadRows(text, ',', true);
            Assert.Equal(2, rows.Count);                                    // the empty line is skipped
            Assert.Equal(new[] { "A1", "b, c", "say \"hi\"", null, "x" }, rows[0]);   // trimmed; "" -> "; empty -> null
            Assert.Equal(new[] { "short", "row" }, rows[1]);

            // without quoted strings the quotes are data; tab-separated files split on tabs only
            Assert.Equal(new[] { "\"b", "c\"" }, ReadRows("\"b,c\"\n", ',', false)[0]);
            Assert.Equal(new[] { "a,b", "c" }, ReadRows("a,b\tc\n", '\t', false)[0]);
        }
    }
}
