/*
 * Drives the real program on its own UI thread through Ui.Run. Each idle call looks at the topmost
 * form and moves a step counter forward, so each action happens once and only when the expected
 * form is on top. The test saves settings that name a database that does not exist yet, then goes
 * splash, main window, Database Manager Save, Yes, Exit. Afterwards it checks that the database
 * holds every table the schema script creates, along with the options read from it. The finally
 * block recreates the shared test database and rereads options for the tests that run after it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QUALANIX;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Qualanix.Tests
{
    public class StartTests
    {
        /// <summary>
        /// As the README's first start: the program starts on a database that does not exist yet
        /// (its open fails), Database Manager's Save, answered Yes at once, creates it from the
        /// schema script, and the program goes on with that database and its options.
        /// </summary>
        [Fact]
        public void StartOnAMissingDatabaseThenDatabaseManagerSaveCreatesItAndExitCloses()
        {
            // The timestamp and process id keep this name apart from databases made by earlier
            // runs.
            string fresh = "qistart_" + DateTime.Now.ToString("MMdd_HHmmss") + "_" + Process.GetCurrentProcess().Id;
            int step = 0;
            bool sawMenu = false, readBeforeSave = true;
            MainWindow shown = null;
            try
            {
                Db.WithProgramSettings(() =>
                {
                    // Saving to the registry before Main makes the program start on the missing
                    // database.
                    DatabaseManager.ApplySettings(Db.Server, fresh, Db.AuthMode, Db.User, Db.Password);
                    DatabaseManager.SaveSettingsToRegistry();
                    // A new Options starts unread, so step 1 can record whether startup read any
                    // options before Save.
                    global.options = new Options();
                    Ui.Run(() => Ui.Main(), forms =>
                    {
                        // The last open form is the most recently opened one; the step check stops
                        // a form seen again on later idle calls from being acted on twice.
                        Form top = forms.Last();
                        if (step == 0 && top is SplashScreen)
                        {
                            Ui.Find<Button>(top, "CloseButton").PerformClick();
                            step++;
                        }
                        else if (step == 1 && top is MainWindow)
                        {
                            shown = (MainWindow)top;
                            sawMenu = shown.Controls.OfType<QUALANIX.MainMenu>().Any()
                                && shown.Controls.OfType<LogWindow>().Any()
                                && Ui.Find<Button>(shown, "btn_ImportWizard").Text.Contains("Import Discharge Data");
                            Assert.Same(shown, global.MainWindow);
                            readBeforeSave = global.options.optionsHaveBeenRead;
                            Click(Ui.Find<Button>(shown, "btn_DatabaseManager"));
                            step++;
                        }
                        else if (step == 2 && top is DatabaseManager)
                        {
                            // Save opens a modal question, so the click is deferred rather than
                            // made inside this idle call.
                            Click(((DatabaseManager)top).Buttons.NextBtn);      // "Save"
                            step++;
                        }
                        else if (step == 3 && top.GetType().Name == "MessageBoxForm")
                        {
                            Click(top.Controls.OfType<Button>().Single(b => b.Text == "Yes"));
                            step++;
                        }
                        else if (step == 4 && top is MainWindow)
                        {
                            Ui.Find<Button>(top, "btn_Exit").PerformClick();   // Exit ends the program's message loop
                            step++;
                        }
                        // Never returning true leaves ending to the program's Exit; Run returns
                        // once Main's message loop ends.
                        return false;
                    });
                });
                // 5 proves every step ran, in order.
                Assert.Equal(5, step);
                Assert.True(sawMenu);
                Assert.False(readBeforeSave);
                Assert.True(shown.IsDisposed);
                Assert.Equal(fresh, global.dbDatabase);
                Assert.True(global.options.optionsHaveBeenRead);
                Assert.Equal(2012, global.options.MaxRefYear);   // the script's 'Max Reference Year' row

                // Table names come from script lines beginning with CREATE TABLE, lowercased to
                // compare with the database's names.
                string[] tables = Regex.Matches(File.ReadAllText(DatabaseManager.SchemaScript), @"^CREATE TABLE (\w+)", RegexOptions.Multiline)
                    .Cast<Match>().Select(m => m.Groups[1].Value.ToLowerInvariant()).ToArray();
                Assert.NotEmpty(tables);
                using (SqlConnection conn = new SqlConnection(global.dsn))
                {
                    conn.Open();
                    List<string> found = new List<string>();
                    using (SqlDataReader r = new SqlCommand("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES", conn).ExecuteReader())
                        while (r.Read())
                            found.Add(r.GetString(0).ToLowerInvariant());
                    // Except keeps script tables the database lacks; extra database tables are
                    // allowed.
                    Assert.Empty(tables.Except(found));
                    Assert.Equal(7, (int)new SqlCommand("SELECT COUNT(*) FROM Options", conn).ExecuteScalar());   // the script's rows
                }
            }
            finally
            {
                Db.Create();                                  // the other tests work on this run's database
                global.options = new Options();
                global.options.GetOptionsFromDatabase();
            }
        }

        /// <summary> Clicks a button after the present idle call, as a user's click comes. </summary>
        static void Click(Button b)
        {
            // BeginInvoke queues the click on the button's thread, so a modal dialog it opens runs
            // its own loop after the current idle handler returns.
            b.BeginInvoke((Action)b.PerformClick);
        }
    }
}
