using System.Linq;
using System.Windows.Forms;
using QUALANIX;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Qualanix.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithTaskMenuAndSessionLog()
        {
            bool sawMenu = false;
            Ui.Run(() => Ui.Main(), forms =>
            {
                MainWindow mw = forms.OfType<MainWindow>().FirstOrDefault();
                if (mw == null) return false;
                sawMenu = mw.Controls.OfType<QUALANIX.MainMenu>().Any()
                    && mw.Controls.OfType<LogWindow>().Any()
                    && Ui.Find<Button>(mw, "btn_ImportWizard").Text.Contains("Import Discharge Data");
                Assert.Same(mw, global.MainWindow);
                return true;
            });
            Assert.True(sawMenu);
        }
    }
}
