/*
 * Runs the program's batch commands end to end and checks what they leave behind. Each test passes
 * a command line to Batch.Run, asserts on the exit code it returns, then reads the files the
 * command wrote. Most tests first call Batch.ImportOnce so the sample discharges are in the
 * database. Some then overwrite indicator columns with Db.Execute so that the flagged rows are
 * known in advance.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Qualanix.Tests
{
    /// <summary>
    /// The batch commands, each run as "qualanix.exe -COMMAND ..." (MainWindow(args) runs the
    /// CommandLineProcessor and closes) on the data of the batch import.
    /// </summary>
    public class BatchTests
    {
        /// <summary>
        /// The folder name carries the process id, so separate test processes never share files.
        /// Deleting any earlier file means an assertion can only see what this run wrote. Because
        /// only a file is deleted, Temp("no-such-folder") names a folder that does not exist.
        /// </summary>
        static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "qualanix-batch-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(dir);
            string f = Path.Combine(dir, name);
            File.Delete(f);
            return f;
        }

        /// <summary>
        /// Blank lines, such as a trailing empty line, are dropped so that a count means the
        /// heading plus one line per row.
        /// </summary>
        static string[] CsvLines(string file)
        {
            return File.ReadAllLines(file).Where(l => l.Trim().Length > 0).ToArray();
        }

        [Fact]
        public void DataLoadReportIsSavedAsRtf()
        {
            Batch.ImportOnce();
            string rtf = Temp("load.rtf");
            Assert.Equal(0, Batch.Run("-DATALOADREPORT", rtf));
            string text = File.ReadAllText(rtf);
            Assert.StartsWith("{\\rtf", text);
            Assert.Contains("Data Load Report", text);
            Assert.Contains("Total Rows Loaded\t11", text);
            Assert.Contains("Required numeric value is not a valid integer - Rows not loaded", text);
        }

        [Fact]
        public void ExportWritesTheChosenParts()
        {
            Batch.ImportOnce();
            // PQI8 and IQI16 are cleared on every row before three known PQI8 values are set, so
            // values left by earlier tests cannot reach the export.
            Db.Execute("UPDATE discharge_main SET PQI8 = NULL, IQI16 = NULL");
            Db.Execute("UPDATE discharge_main SET PQI8 = 1 WHERE key_id IN ('K001', 'K012')");
            Db.Execute("UPDATE discharge_main SET PQI8 = 0 WHERE key_id = 'K002'");
            string csv = Temp("export.csv");
            Assert.Equal(0, Batch.Run("-EXPORT", "data,icd9s,flags", csv));

            string[] lines = CsvLines(csv);
            string[] head = lines[0].Split(',');
            Assert.Equal("Key", head[0]);
            Assert.Contains("Hospital ID", head);
            Assert.Contains("DX3", head);
            Assert.Contains("PR2", head);
            Assert.DoesNotContain(head, h => h.EndsWith("_expected"));      // no expected rates asked for
            // The heading plus the eleven loaded discharges, since K007 is not loaded.
            Assert.Equal(12, lines.Length);
            int pqi8 = Array.IndexOf(head, "PQI8");
            // Only rows with a non-empty PQI8 are kept, each shown as key:value in file order.
            Assert.Equal(new[] { "K001:1", "K002:0", "K012:1" },
                lines.Skip(1).Select(l => l.Split(','))
                    .Where(v => v[pqi8] != "").Select(v => v[0] + ":" + v[pqi8]).ToArray());
        }

        [Fact]
        public void PatientLevelReportListsTheFlaggedCases()
        {
            Batch.ImportOnce();
            Db.Execute("UPDATE discharge_main SET IQI16 = NULL");
            Db.Execute("UPDATE discharge_main SET IQI16 = 0 WHERE key_id IN ('K001', 'K008')");
            Db.Execute("UPDATE discharge_main SET IQI16 = 1 WHERE key_id = 'K012'");
            string num = Temp("iqi16num.csv"), den = Temp("iqi16den.csv");
            // Both commands share one command line, and exit code 0 requires both to succeed.
            Assert.Equal(0, Batch.Run("-PATIENTLEVELREPORT", "IQI", "16", "numerator", num,
                                      "-PATIENTLEVELREPORT", "IQI", "16", "denominator", den));
            // Column 1 holds the key. Only K012, flagged 1, is in the numerator, while the
            // denominator takes every row flagged 0 or 1.
            Assert.Equal(new[] { "K012" }, CsvLines(num).Skip(1).Select(l => l.Split(',')[1]).ToArray());
            Assert.Equal(new[] { "K001", "K008", "K012" }, CsvLines(den).Skip(1).Select(l => l.Split(',')[1]).ToArray());
            // The output path lies in a folder that does not exist, so the report cannot be
            // written and the run exits with 1.
            Assert.Equal(1, Batch.Run("-PATIENTLEVELREPORT", "IQI", "16", "denominator", Path.Combine(Temp("no-such-folder"), "den.csv")));
        }

        [Fact]
        public void ImportAndExportRunInOneCommandLine()
        {
            string csv = Temp("imported.csv");
            // The import runs in the same command line instead of through ImportOnce, and the
            // export reads what it just loaded.
            Assert.Equal(0, Batch.Run("-IMPORT", Db.DataFile("discharges.csv"), Db.DataFile("discharges.qim"), "-EXPORT", "data", csv));
            string[] lines = CsvLines(csv);
            Assert.Equal(12, lines.Length);                      // heading and the eleven imported discharges
            Assert.StartsWith("K001,210001,67,", lines[1]);
        }

        [Fact]
        public void ChangeLogFileMovesTheSessionLog()
        {
            string log = Temp("moved.log"), dummy = Temp("dummy.txt");
            // The log is moved first, so the dummy-file message is written to the new log.
            Assert.Equal(0, Batch.Run("-CHANGELOGFILE", log, "-DUMMYFILE", dummy));
            Assert.Contains("Creating dummy file", File.ReadAllText(log));
            Assert.StartsWith("dummy file created by qualanix quality indicators on ", File.ReadAllText(dummy));
        }

        [Fact]
        public void HelpAndBadArgumentsAreReportedAsErrors()
        {
            string log = Temp("bad.log");
            Assert.Equal(1, Batch.Run("-CHANGELOGFILE", log, "-HELP"));
            Assert.Equal(1, Batch.Run("-CHANGELOGFILE", log, "bogus", "-NOSUCH"));
            Assert.Equal(1, Batch.Run("-CHANGELOGFILE", log, "-DUMMYFILE", Path.Combine(Temp("no-such-folder"), "dummy.txt")));
            string renamed = Temp("renamed_year.csv");   // its mapping names YEAR: Discharge Year is not mapped and the load throws
            File.WriteAllText(renamed, File.ReadAllText(Db.DataFile("discharges.csv")).Replace(",YEAR,", ",DYEAR,"));
            Assert.Equal(1, Batch.Run("-CHANGELOGFILE", log, "-IMPORT", renamed, Db.DataFile("discharges.qim")));
            Assert.Equal(0, Batch.Run("-IMPORT", Db.DataFile("discharges.csv"), Db.DataFile("discharges.qim")));   // the discharges other tests read
            string text = File.ReadAllText(log);
            // These messages come from the run with "bogus" and "-NOSUCH". Every failing run
            // writes to the same log file.
            Assert.Contains("Invalid option #2: bogus", text);
            Assert.Contains("I don't know this command: -NOSUCH", text);
        }
    }
}
