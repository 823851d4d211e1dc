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
        public void MainWindowOpensOnTheDatabaseWithTaskMenuAndSessionLogAndExitCloses()
        {
            bool sawSplash = false, sawMenu = false;
            MainWindow shown = null;
            Db.WithProgramSettings(() => Ui.Run(() => Ui.Main(), forms =>
            {
                SplashScreen splash = forms.OfType<SplashScreen>().FirstOrDefault();
                if (splash != null)
                {
                    sawSplash = true;
                    Ui.Find<Button>(splash, "CloseButton").PerformClick();
                    return false;
                }
                MainWindow mw = forms.OfType<MainWindow>().FirstOrDefault();
                if (mw == null) return false;
                sawMenu = mw.Controls.OfType<QUALANIX.MainMenu>().Any()
                    && mw.Controls.OfType<LogWindow>().Any()
                    && Ui.Find<Button>(mw, "btn_ImportWizard").Text.Contains("Import Discharge Data");
                Assert.Same(mw, global.MainWindow);
                shown = mw;
                Ui.Find<Button>(mw, "btn_Exit").PerformClick();   // Exit ends the program's message loop
                return false;
            }));
            Assert.True(sawSplash);
            Assert.True(sawMenu);
            Assert.True(shown.IsDisposed);
            Assert.True(global.options.optionsHaveBeenRead);
            Assert.Equal(Db.Name, global.dbDatabase);
        }
    }
}
