using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Qualanix.Tests
{
    /// <summary>
    /// Runs a piece of the program on its own UI thread with a message loop, the way the
    /// program runs, and lets a test act on the forms it opens.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Runs start (which runs a message loop, e.g. App.Main) on an STA thread; each time the
        /// loop is idle, onIdle is called with the open forms until it returns true.
        /// </summary>
        public static void Run(Action start, Func<Form[], bool> onIdle, int timeoutSeconds = 120)
        {
            Exception failure = null;
            bool finished = false;
            Thread t = new Thread(() =>
            {
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    if (finished) return;
                    Form[] open = Application.OpenForms.Cast<Form>().ToArray();
                    if (open.Length == 0 || !open.All(f => f.Visible && f.IsHandleCreated)) return;
                    try
                    {
                        if (onIdle(open))
                            finished = true;
                    }
                    catch (Exception ex) { failure = ex; finished = true; }
                    if (finished)
                    {
                        Application.Idle -= idle;
                        foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray())
                            if (f.IsHandleCreated)
                                f.BeginInvoke((Action)f.Close);
                    }
                };
                Application.Idle += idle;
                try { start(); }
                catch (Exception ex) { if (failure == null) failure = ex; }
                finally { Application.Idle -= idle; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            if (!t.Join(TimeSpan.FromSeconds(timeoutSeconds)))
                throw new TimeoutException("The program's window did not finish in time");
            if (failure != null)
                throw new Exception("UI thread failed", failure);
        }

        /// <summary> Starts the program as qualanix.exe does (App.Main). </summary>
        public static void Main(params string[] args)
        {
            MethodInfo main = typeof(QUALANIX.App).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            main.Invoke(null, new object[] { args });
        }

        /// <summary>
        /// The start of a task menu job as a user does it, for an onIdle of Run(Main): closes the
        /// splash screen, then clicks the menu button once (after before(menu)). True until then.
        /// </summary>
        public static bool StartingFromMenu(Form[] forms, string button, ref bool clicked, Action<QUALANIX.MainMenu> before)
        {
            if (clicked) return false;
            QUALANIX.SplashScreen splash = forms.OfType<QUALANIX.SplashScreen>().FirstOrDefault();
            QUALANIX.MainWindow mw = forms.OfType<QUALANIX.MainWindow>().FirstOrDefault();
            if (splash != null)
                Find<Button>(splash, "CloseButton").PerformClick();
            else if (mw != null)
            {
                QUALANIX.MainMenu menu = mw.Controls.OfType<QUALANIX.MainMenu>().First();
                before?.Invoke(menu);
                clicked = true;
                mw.BeginInvoke((Action)Find<Button>(menu, button).PerformClick);
            }
            return true;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return parent.Controls.Find(name, true).OfType<T>().First();
        }
    }
}
