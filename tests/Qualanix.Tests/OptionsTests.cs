/*
 * Checks that values saved on the Program Options screen are what a fresh Options object reads
 * from the database, and that a value with quotes survives an export and import of the
 * configuration file. Each test first rebuilds the database with Db.Create and loads
 * global.options from it.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QUALANIX;
using Xunit;

namespace Qualanix.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void ProgramOptionsSavedAreReadAtTheNextStart()
        {
            Db.Create();
            global.options = new Options();
            global.options.GetOptionsFromDatabase();
            Ui.Run(() => Application.Run(new WProgramOptions()), forms =>
            {
                WProgramOptions po = forms.OfType<WProgramOptions>().First();
                // The screen's controls are set directly, and Next is clicked to save them.
                Ui.Find<NumericUpDown>(po, "MaxHospitals").Value = 42;
                Ui.Find<CheckBox>(po, "VerboseLog").Checked = true;
                po.Buttons.NextBtn.PerformClick();
                return false;
            });

            // A new Options object read from the database is what the next start would read.
            Options restarted = new Options();
            restarted.GetOptionsFromDatabase();
            Assert.Equal(42, restarted.MaxHosptitalsCheck);
            Assert.True(restarted.VerboseLog);
            // The reloaded object is kept in global.options for whatever runs next.
            global.options = restarted;
        }

        /// <summary>
        /// Program Options' Export and Import of the configuration file (the buttons hand the chosen
        /// file to Options.SaveKeepersToCSV and LoadKeepersFromCSV): a value with quotes comes back as it was.
        /// </summary>
        [Fact]
        public void AnExportedConfigurationIsImportedAsItWas()
        {
            Db.Create();
            global.options = new Options();
            global.options.GetOptionsFromDatabase();
            string file = Path.GetTempFileName();
            const string entity = "The \"Capital\" Health Department";
            try
            {
                // Deleting first ensures the Options table holds exactly one row for this name.
                Db.Execute("DELETE FROM Options WHERE name = @p0", Options.WebEntityNameParm);
                Db.Execute("INSERT INTO Options (name, string_val) VALUES (@p0, @p1)", Options.WebEntityNameParm, entity);
                Options.SaveKeepersToCSV(file);
                // Changed after the export so that the import has something to put back.
                Db.Execute("UPDATE Options SET string_val = 'Other' WHERE name = @p0", Options.WebEntityNameParm);

                // For this file the import returns an empty string, and the stored value comes
                // back with its quotes.
                Assert.Equal("", Options.LoadKeepersFromCSV(file));
                Assert.Equal(entity, Db.Scalar("SELECT string_val FROM Options WHERE name = @p0", Options.WebEntityNameParm));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
