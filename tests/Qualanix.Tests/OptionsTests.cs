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
                Ui.Find<NumericUpDown>(po, "MaxHospitals").Value = 42;
                Ui.Find<CheckBox>(po, "VerboseLog").Checked = true;
                po.Buttons.NextBtn.PerformClick();
                return false;
            });

            Options restarted = new Options();
            restarted.GetOptionsFromDatabase();
            Assert.Equal(42, restarted.MaxHosptitalsCheck);
            Assert.True(restarted.VerboseLog);
            global.options = restarted;
        }
    }
}
