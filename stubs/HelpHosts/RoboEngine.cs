// Stand-in for the RoboEngine help-server client (CRoboEngine, CRoboEngineWindow) that
// RoboHelpAPI/CRoboHelpAPI.cs calls for help URLs served by a RoboEngine server. No such server
// can be had here: every server reports itself offline, so the help code falls back to its
// local help file.
namespace RoboEngine
{
    public class CRoboEngineWindow
    {
        public string m_strHelpURL = "";
        public string m_strWindowName = "";
        public int m_nLeft, m_nTop, m_nWidth, m_nHeight;
        public bool m_bLeftPercent, m_bTopPercent, m_bWidthPercent, m_bHeightPercent;
        public bool m_bUseProp, m_bToolbar, m_bLocation, m_bDirectories, m_bStatus, m_bMenubar, m_bScrollbars, m_bResizable;
    }

    public class CRoboEngine
    {
        public bool IsServerOnline(string strServer)
        {
            return false;
        }

        public CRoboEngineWindow RoboWindow(string strServer, string strType, string strData, string strProjAndWindow)
        {
            return null;
        }
    }
}
