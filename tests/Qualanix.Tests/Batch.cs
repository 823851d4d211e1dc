using System;
using QUALANIX;

namespace Qualanix.Tests
{
    /// <summary>
    /// Runs the program as "qualanix.exe args" does (App.Main with arguments: MainWindow(args)
    /// runs the CommandLineProcessor when shown and closes) on this run's database.
    /// </summary>
    public static class Batch
    {
        static int? importExit;

        /// <summary> Runs the command line and returns the program's exit code. </summary>
        public static int Run(params string[] args)
        {
            try
            {
                Environment.ExitCode = 0;
                Db.WithProgramSettings(() => Ui.Run(() => Ui.Main(args), forms => false, 300));
                return Environment.ExitCode;
            }
            finally
            {
                // the command line leaves the program in batch mode: later tests start it afresh
                Environment.ExitCode = 0;
                global.BatchMode = false;
                global.UseOptionsFileAndSkipScreens = false;
                global.SkipNextScreen = false;
            }
        }

        /// <summary>
        /// The batch import of data/discharges.csv with data/discharges.qim (mapping saved by the
        /// wizard), once per test run; tests of the other commands run on the data it loads.
        /// </summary>
        public static int ImportOnce()
        {
            lock (typeof(Batch))
            {
                if (importExit == null)
                    importExit = Run("-IMPORT", Db.DataFile("discharges.csv"), Db.DataFile("discharges.qim"));
                return importExit.Value;
            }
        }
    }
}
