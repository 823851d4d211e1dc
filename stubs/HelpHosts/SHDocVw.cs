// Stand-in for the Internet Explorer COM automation types (SHDocVw) that RoboHelpAPI/CRoboHelpAPI.cs
// uses to show .htm help pages. There is no COM or Internet Explorer here: Navigate hands the page
// to the system's default browser, and the window handle is 0.

namespace SHDocVw
{
    public interface IWebBrowserApp
    {
        int HWND { get; }
        void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
        void Quit();
    }

    public class InternetExplorer : IWebBrowserApp
    {
        public int HWND { get { return 0; } }

        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            QUALANIX.global.OpenWithSystem(URL);
        }

        public void Quit() { }
    }
}
