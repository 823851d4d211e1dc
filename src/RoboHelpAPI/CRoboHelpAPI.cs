/*
 * Opens context-sensitive help for a caller-supplied URL by picking a viewer from the URL's
 * extension: WinHelp for .hlp, HTML Help for .chm, a server-built page for .asp or .dll, and a
 * shared Internet Explorer automation window for .htm. RH_ShowHelp tries the given URL first. If
 * that fails, it looks up a backup registered through RH_AssociateOfflineHelp and tries that the
 * same way. A trailing ">name" on a URL names the target window, and the helpers either split it
 * off or carry it over. The connection state read in the constructor and the per-server online and
 * offline results sit in static fields, so every instance in the process shares them.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Web.Services.Protocols;

namespace RoboHelpAPI
{
	// API function access
	public class CRoboHelpAPI
	{
		/// <summary>
		/// Native entry points and command constants. Window and internet handles are declared as
		/// int, so they travel as 32-bit values. The HELP_* values are meant for WinHelp and the
		/// HH_* values for HtmlHelp, and ShowWinHelp and ShowHtmlHelp pick from them.
		/// </summary>
		private class CWin32API
		{
			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="WinHelp")]
			public static extern int WinHelp(int hWndMain, string lpszHelp, uint uCommand, uint dwData);

			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="IsWindow")]
			public static extern int IsWindow(int hWnd);

			[System.Runtime.InteropServices.DllImport("hhctrl.ocx", EntryPoint="HtmlHelp")]
			public static extern int HtmlHelp(int hWndMain, string lpszHelp, uint uCommand, uint dwData);

			/// <summary>
			/// A second binding to the same HtmlHelp entry point that takes the search structure by
			/// reference. ShowHtmlHelp uses it only for the search command.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("hhctrl.ocx", EntryPoint="HtmlHelp")]
			public static extern int HtmlHelp(int hWndMain, string lpszHelp, uint uCommand, ref HH_FTS_QUERY dwData);

			[System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint="ShellExecute")]
			public static extern int ShellExecute(int HWND, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

			[System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint="InternetGetConnectedState")]
			public static extern int InternetGetConnectedState(ref uint nFlags, uint nReserved);
		
			[System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint="InternetOpen")]
			public static extern int InternetOpen(string strAgent, int dwAccessType, string strProxyName, string strProxyBypass, int dwFlag);
		 
			[System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint="InternetOpenUrl")]
			public static extern int InternetOpenUrl(int hInternet, string strURL, string strHeader,
				int dwHeaderLength, int dwFlags, int dwContext);

			/// <summary>
			/// utURLExists sets lLength to 4 before calling, so the buffer length matches the int
			/// passed for lData.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint="HttpQueryInfo")]
			public static extern bool HttpQueryInfo(int hRequest, int dwInfoLevel, ref int lData, ref int lLength, ref int lIndex);

			[System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint="InternetCloseHandle")]
			public static extern bool InternetCloseHandle(int hHandle);

			public const int SW_SHOWNORMAL = 1;
			public const int INTERNET_CONNECTION_MODEM = 1;

			public const int TRUE = 1;
			public const int HELP_CONTEXT = 1;
			public const int HELP_CONTENTS = 3;
			public const int HELP_INDEX = 3;
			public const int HELP_FINDER = 11;
			public const int HH_DISPLAY_TOC = 1;
			public const int HH_DISPLAY_INDEX = 2;
			public const int HH_DISPLAY_SEARCH = 3;
			public const int HH_HELP_CONTEXT = 15;
		}
		
		/// <summary>
		/// Structure passed by reference to HtmlHelp for the search command. ShowHtmlHelp sets only
		/// cbStruct; every other field keeps its default of zero, false or null.
		/// </summary>
		struct HH_FTS_QUERY
		{	// Full-text search
			public int		cbStruct;				// Sizeof structure in bytes.
			public bool		fUniCodeStrings;		// TRUE if all strings (TITLEOFTOPIC, URL and index are in UNICODE
			public string	pszSearchQuery;			// String containing the Search Query
			public int		iProximity;				// Word automatic proximity
			public bool		fStemmedSearch;			// TRUE for StemmedSearch only
			public bool		fTitleOnly;				// TRUE for Title search only
			public bool		fExecute;				// TRUE to initiate the search.
			public string	pszWindow;				// Window to display in
		};
		
		/// <summary>
		/// Command codes that callers pass in nCommand. Each Show method maps them to its own
		/// viewer's commands. The WinHelp and HTML Help paths pass unknown codes through unchanged,
		/// while the web and server paths reject them.
		/// </summary>
		public const int CSH_DISPLAY_CONTEXT = 1;
		public const int CSH_DISPLAY_TOC = 2;
		public const int CSH_DISPLAY_INDEX = 3;
		public const int CSH_DISPLAY_SEARCH = 4;

		/// <summary>
		/// Parallel lists filled by RH_AssociateOfflineHelp: entry i of the backup list is the
		/// fallback for entry i of the primary list. They belong to the instance, unlike the static
		/// server caches further down.
		/// </summary>
		System.Collections.ArrayList m_cPrimaryURLs = new System.Collections.ArrayList();
		System.Collections.ArrayList m_cBackupURLs = new System.Collections.ArrayList();
		/// <summary>
		/// Page template whose &lt;%name%&gt; placeholders BindParam replaces in
		/// CreateEnterpriseHelpPage. The line that would declare fnOnload is commented out, so its
		/// body becomes a plain block that runs while the script loads. That block builds a feature
		/// string for window.open when bUseProp is 1 and converts percentage sizes with availWidth
		/// or availHeight; for example nWidth 50 with bWidthPercent 1 on a 1600-pixel-wide screen
		/// gives width=800.
		/// </summary>
		string m_strHtmlEnterprise = "<html><head><script>\r\n" +
			"\t\t\tfunction fnGetHorzSize(nSize, nPercent)\r\n" +
			"\t\t\t{\treturn parseInt((nPercent==1)?screen.availWidth*nSize/100:nSize);\t};\r\n" +
			"\t\t\tfunction fnGetVertSize(nSize, nPercent)\r\n" +
			"\t\t\t{\treturn parseInt((nPercent==1)?screen.availHeight*nSize/100:nSize);\t};\r\n" +
			"\t\t\t//function fnOnload()\r\n" +
			"\t\t\t{\r\n" +
			"\t\t\t\tvar nLeft=<%nLeft%>;\r\n" +
			"\t\t\t\tvar nTop=<%nTop%>;\r\n" +
			"\t\t\t\tvar nWidth=<%nWidth%>;\r\n" +
			"\t\t\t\tvar nHeight=<%nHeight%>;\r\n" +
			"\t\t\t\tvar bLeftPercent=<%bLeftPercent%>;\r\n" +
			"\t\t\t\tvar bTopPercent=<%bTopPercent%>;\r\n" +
			"\t\t\t\tvar bWidthPercent=<%bWidthPercent%>;\r\n" +
			"\t\t\t\tvar bHeightPercent=<%bHeightPercent%>;\r\n" +
			"\t\t\t\tvar bUseProp=<%bUseProp%>;\r\n" +
			"\t\t\t\tvar bToolbar=<%bToolbar%>;\r\n" +
			"\t\t\t\tvar bLocation=<%bLocation%>;\r\n" +
			"\t\t\t\tvar bDirectories=<%bDirectories%>;\r\n" +
			"\t\t\t\tvar bStatus=<%bStatus%>;\r\n" +
			"\t\t\t\tvar bScrollbars=<%bScrollbars%>;\r\n" +
			"\t\t\t\tvar bMenubar=<%bMenubar%>;\r\n" +
			"\t\t\t\tvar bResizable=<%bResizable%>;\r\n" +
			"\t\t\t\tvar strWindowName='<%strWindowName%>';\r\n" +
			"\t\t\t\tvar strURL='<%strURL%>';\r\n" +
			"\t\t\t\tvar strProps='';\r\n" +
			"\t\t\r\n" +
			"\t\t\t\tif(bUseProp==1)\r\n" +
			"\t\t\t\t{\r\n" +
			"\t\t\t\t\tstrProps+='left='+fnGetHorzSize(nLeft, bLeftPercent);\r\n" +
			"\t\t\t\t\tstrProps+=',top='+fnGetVertSize(nTop, bTopPercent);\r\n" +
			"\t\t\t\t\tstrProps+=',width='+fnGetHorzSize(nWidth, bWidthPercent);\r\n" +
			"\t\t\t\t\tstrProps+=',height='+fnGetVertSize(nHeight, bHeightPercent);\r\n" +
			"\t\t\t\t\tif(bToolbar==1)\tstrProps+=',toolbar=1';\r\n" +
			"\t\t\t\t\tif(bLocation)\t\tstrProps+=',location=1';\r\n" +
			"\t\t\t\t\tif(bDirectories)\tstrProps+=',directories=1';\r\n" +
			"\t\t\t\t\tif(bStatus)\t\tstrProps+=',status=1';\r\n" +
			"\t\t\t\t\tif(bMenubar)\t\tstrProps+=',menubar=1';\r\n" +
			"\t\t\t\t\tif(bScrollbars)\tstrProps+=',scrollbars=1';\r\n" +
			"\t\t\t\t\tif(bResizable)\tstrProps+=',resizable=1';\r\n" +
			"\t\t\t\t};\r\n" +
			"\t\t\t\twindow.open(strURL, strWindowName, strProps);\r\n" +
			"\t\t\t};\r\n" +
			"\t\t\t</script>\r\n" +
			"\t\t\t</head><body></body></html>";
		/// <summary>
		/// Holds one Internet Explorer automation object in static fields, so every help request
		/// reuses the same browser window. The static instance m_cBrowser declared below lets this
		/// finalizer run, and the finalizer quits that browser.
		/// </summary>
		private class CWinBrowser
        {
            public static SHDocVw.InternetExplorer m_cExplorer;

            public static SHDocVw.IWebBrowserApp m_cBrowser;

            ~CWinBrowser()
            {
                SHDocVw.IWebBrowserApp cBrowser = GetBrowser();
                try
                {
                    if (cBrowser != null)
                        m_cBrowser.Quit();
                }
                catch (Exception )
                {
                }
            }

            /// <summary>
            /// Returns the shared browser and creates it when missing. Reading HWND serves as the
            /// liveness probe: if any step throws, both references are cleared and the second pass
            /// builds a fresh instance. After two failed passes the result is null, and callers
            /// treat null as failure.
            /// </summary>
            public static SHDocVw.IWebBrowserApp GetBrowser()
            {
                int nTry;
                for (nTry = 0; nTry < 2; nTry++)
                {
                    try
                    {
                        if (m_cExplorer == null)
                            m_cExplorer = new SHDocVw.InternetExplorer();
                        if (m_cBrowser == null)
                            m_cBrowser = m_cExplorer as SHDocVw.IWebBrowserApp;
                        if (m_cBrowser != null)
                        {
                            int hWnd = m_cBrowser.HWND;
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        m_cBrowser = null;
                        m_cExplorer = null;
                    }
                }
                return m_cBrowser;
            }
        }

        /// <summary>
        /// Starts true. Init clears it when the machine is offline or on a modem, and
        /// ShowEnterpriseHelp sets it to its own result, so one failed server request turns server
        /// help off for the rest of the process.
        /// </summary>
        static bool m_bUseServer = true;
        static CWinBrowser m_cBrowser = new CWinBrowser();
        /// <summary>
        /// Servers already probed, kept so that IsServerOnline runs at most once per server name. A
        /// server found in m_cOfflines is skipped without probing it again.
        /// </summary>
        static System.Collections.ArrayList m_cOnlines = new System.Collections.ArrayList();
        static System.Collections.ArrayList m_cOfflines = new System.Collections.ArrayList();
		// Constructor
		public CRoboHelpAPI()
		{
			Init();
		}

		// Display context sensitive help
		public bool RH_ShowHelp(int hParent, string strHelpURL, int nCommand, int nData) 
		{
			bool bOK = false;
			string strBackupURL = "";
			if(!ShowHelp(hParent, strHelpURL, nCommand, nData))
			{
 				if(GetBackupURL(ref strBackupURL, ref nCommand, ref nData, strHelpURL))
					bOK = ShowHelp(hParent, strBackupURL, nCommand, nData);
			}
			else
				bOK = true;

			return bOK;
		}

		/// <summary>
		/// Registers a fallback pair and always returns true. Duplicates are accepted, but
		/// GetBackupURL stops at the first match, so the earliest registration wins.
		/// </summary>
		public bool RH_AssociateOfflineHelp(string strPrimaryURL, string strBackupURL)
		{
			m_cPrimaryURLs.Add(strPrimaryURL);
			m_cBackupURLs.Add(strBackupURL);
			return true;
		}
		/// <summary>
		/// Turns off server-side help when InternetGetConnectedState reports no connection (result
		/// 0) or a modem connection. It can only clear the static flag, so a later constructor
		/// cannot switch it back on.
		/// </summary>
		private bool Init()
		{
			uint nFlags = 0;
			int rc;
			rc = CWin32API.InternetGetConnectedState(ref nFlags, 0);
			if(rc == 0 || (nFlags & CWin32API.INTERNET_CONNECTION_MODEM) != 0)
				m_bUseServer = false;
			return true;
		}
		/// <summary>
		/// Tries the viewers in a fixed order, each gated by its extension test. Because the four
		/// extensions differ, at most one branch is attempted for any URL.
		/// </summary>
		private bool ShowHelp(int hParent, string strHelpURL, int nCommand, int nData)
		{
			if(IsWinHelp(strHelpURL) && ShowWinHelp(hParent, strHelpURL, nCommand, nData))
				return true;
			if(IsHtmlHelp(strHelpURL) && ShowHtmlHelp(hParent, strHelpURL, nCommand, nData))
				return true;
			if(IsEnterpiseHelp(strHelpURL) && ShowEnterpriseHelp(hParent, strHelpURL, nCommand, nData))
				return true;
			if(IsWebHelp(strHelpURL) && ShowWebHelp(hParent, strHelpURL, nCommand, nData))
				return true;
			
			return false;
		}
		/// <summary>
		/// Returns the extension including its dot. It searches only before the last '?' and cuts
		/// at the first '?', '&gt;' or '#' after the dot. For example "help/a.chm&gt;main" gives
		/// ".chm" and "web/index.htm?x=1" gives ".htm". With no dot the result is empty, so every
		/// Is*Help test fails.
		/// </summary>
		private string GetURLExt(string strURL)
		{
			string strExt = "";
			int nExtPos, nParamPos;
			nParamPos = strURL.LastIndexOf("?");
			if(nParamPos < 0)
				nParamPos = strURL.Length;
			nExtPos = strURL.LastIndexOf(".", nParamPos);
			if(nExtPos >= 0)
			{
				nParamPos = strURL.IndexOfAny("?>#".ToCharArray(), nExtPos);
				if(nParamPos < 0)
					nParamPos = strURL.Length;
				strExt = strURL.Substring(nExtPos, nParamPos - nExtPos);
			}
			return strExt;
		}
		private bool IsWinHelp(string strHelpURL)
		{
			string strExt = GetURLExt(strHelpURL);
			return (string.Compare(strExt, ".hlp", true) == 0);
		}
		private bool IsHtmlHelp(string strHelpURL)
		{
			string strExt = GetURLExt(strHelpURL);
			return (string.Compare(strExt, ".chm", true) == 0);
		}
		private bool IsEnterpiseHelp(string strHelpURL)
		{
			string strExt = GetURLExt(strHelpURL);
			return (string.Compare(strExt, ".asp", true) == 0
				||  string.Compare(strExt, ".dll", true) == 0);
		}
		private bool IsWebHelp(string strHelpURL)
		{
			string strExt = GetURLExt(strHelpURL);
			return (string.Compare(strExt, ".htm", true) == 0);
		}
		private bool IsLocalHelp(string strHelpURL)
		{
			return (string.Compare(strHelpURL, 0, "http://", 0, 7, true) != 0
				&&  string.Compare(strHelpURL, 0, "https://", 0, 8, true) != 0);
		}
		/// <summary>
		/// Returns everything after the first '&gt;' as the window name: "a.chm&gt;main" yields
		/// "main", and a URL with no '&gt;' yields an empty string.
		/// </summary>
		private string GetWindowFromHelpURL(string strHelpURL)
		{
			string strWindow = "";
			int nWindowPos;
			nWindowPos = strHelpURL.IndexOf(">");
			if(nWindowPos >= 0)
				strWindow = strHelpURL.Substring(nWindowPos + 1);
			return strWindow;
		}
		/// <summary>
		/// Appends tag=data as a query parameter. It adds '?' when the URL has none and '&amp;'
		/// unless the URL already ends with '?' or '&amp;'. For example "a.asp" with defagt and toc
		/// gives "a.asp?defagt=toc", and "a.asp?x=1" gives "a.asp?x=1&amp;defagt=toc".
		/// </summary>
		private string AddURLTag(string strURL, string strTag, string strData)
		{
			string strURL2 = strURL;
			int nPos = strURL2.IndexOf("?");
			if(nPos < 0)
				strURL2 += "?";
			if(!strURL2.EndsWith("&") && !strURL2.EndsWith("?"))
				strURL2 += "&";
			strURL2 += strTag + "=" + strData;
			return strURL2;
		}
		/// <summary>
		/// Finds "tag=" without regard to case but copies the value from the original string, so
		/// the value keeps its case. The value ends at the first '&amp;', '&lt;', '?' or '&gt;'.
		/// For "x.asp?Project=Docs&gt;main" with tag "project" the result is "Docs"; a missing tag
		/// gives an empty string.
		/// </summary>
		private string utURLGetTag(string strURL, string strTag)
		{
			string strTagData = "";
			string strURL2 = strURL;
			strTag += "=";
			strTag = strTag.ToLower();
			strURL2 = strURL2.ToLower();
			int nPos = strURL2.IndexOf(strTag);
			if(nPos >= 0)
			{
				int nDataStart = nPos + strTag.Length;
				int nDataEnd = strURL.Length;
				for(int i=nDataStart;i<strURL.Length;i++)
				{
					char c = strURL[i];
					if( c == '&' || c == '<' || c == '?' || c == '>' )
					{
						nDataEnd = i;
						break;
					}

				}
				strTagData = strURL.Substring(nDataStart, nDataEnd - nDataStart);
			}
			return strTagData;
		}
		/// <summary>
		/// Counterpart of GetWindowFromHelpURL: keeps the text before the first '&gt;', or the
		/// whole URL when there is none.
		/// </summary>
		private string RemoveWindowFromHelpURL(string strHelpURL)
		{
			string strHelpURLNoWindow = strHelpURL;
			int nWindowPos;
			nWindowPos = strHelpURLNoWindow.IndexOf(">");
			if(nWindowPos >= 0)
				strHelpURLNoWindow = strHelpURLNoWindow.Substring(0, nWindowPos);
			return strHelpURLNoWindow;
		}
		private string GetURLServer(string strURL)
		{
			string strServer = "";
			int i;
			i = strURL.IndexOf("//");
			int j = strURL.IndexOf("/", i + 2);
			if(i >= 0 && j >= i)
				strServer = strURL.Substring(i + 2, j - i - 2);
			return strServer;
		}
		private bool utFileExists(string strFile)
		{
			return (File.Exists(strFile));
		}
		/// <summary>
		/// Asks WinINet for the response to the URL and treats a numeric status below 400 as
		/// existing. If the session or the URL fails to open, the result stays false. Both close
		/// calls run even when a handle is still 0.
		/// </summary>
		private bool utURLExists(string strURL)
		{
			bool bExists = false;
			int hOpen = 0;
			int hURL = 0;
			try
			{
				int lLength = 0;
				int lStatus = 0;
				int lIndex = 0;

				hOpen = CWin32API.InternetOpen("", 0, "", "", 0);
				hURL = CWin32API.InternetOpenUrl(hOpen, strURL, "", 0, 0, 0);
				lLength = 4;
				if(hOpen != 0 && hURL != 0 && CWin32API.HttpQueryInfo(hURL, 0x20000013, ref lStatus, ref lLength, ref lIndex))
				{
					bExists = lStatus < 400;
				}
			}
			catch(WebException ex)
			{
				//error reading Web response
				bExists = false;
			}
			CWin32API.InternetCloseHandle(hURL);
			CWin32API.InternetCloseHandle(hOpen);
			return bExists;
		}
		/// <summary>
		/// First looks for a registered primary equal to the whole URL, window included, and
		/// returns its backup as stored. If none matches, it compares again with the windows
		/// stripped from both sides and moves the caller's window onto the backup. With
		/// "a.chm&gt;main" registered to "b.htm", a request for "a.chm&gt;side" fails the first
		/// pass, and the second pass returns "b.htm&gt;side".
		/// </summary>
		private bool GetBackupURL(ref string strBackupURL, ref int nCommand, ref int nData, string strHelpURL)
		{
			bool bFound = false;
			string strWindow;
			int i, max;

			// see if main windows match
			strWindow = GetWindowFromHelpURL(strHelpURL);
			max = m_cPrimaryURLs.Count;
			for(i=0; i<max; i++)
			{
				if(string.Compare(m_cPrimaryURLs[i].ToString(), strHelpURL, true) == 0)
				{
                    strBackupURL = m_cBackupURLs[i].ToString();
					bFound = true;
					break;
				}
			}

			// remove window if not found yet
			if(!bFound)
			{
				string strPrimaryURL;
				strHelpURL = RemoveWindowFromHelpURL(strHelpURL);
				max = m_cPrimaryURLs.Count;
				for(i=0; i<max; i++)
				{
					strPrimaryURL = RemoveWindowFromHelpURL(m_cPrimaryURLs[i].ToString());
					if(string.Compare(strPrimaryURL, strHelpURL, true) == 0)
					{
						strBackupURL = RemoveWindowFromHelpURL(m_cBackupURLs[i].ToString());
						if(strWindow.Length > 0)
							strBackupURL += ">" + strWindow;
						bFound = true;
						break;
					}
				}
			}
			
			return bFound;
		}
		/// <summary>
		/// Maps caller codes to WinHelp commands. It zeroes nData for the contents, index and
		/// finder views, which take no topic. Success means WinHelp returned exactly 1.
		/// </summary>
		private bool ShowWinHelp(int hParent, string strHelpURL, int nCommand, int nData)
		{
			if(nCommand == CSH_DISPLAY_CONTEXT)
				nCommand = CWin32API.HELP_CONTEXT;
			else if(nCommand == CSH_DISPLAY_TOC)
			{
				nCommand = CWin32API.HELP_CONTENTS;
				nData = 0;
			}
			else if(nCommand == CSH_DISPLAY_INDEX)
			{
				nCommand = CWin32API.HELP_INDEX;
				nData = 0;
			}
			else if(nCommand == CSH_DISPLAY_SEARCH)
			{
				nCommand = CWin32API.HELP_FINDER;
				nData = 0;
			}
			return (CWin32API.WinHelp(hParent, strHelpURL, (uint)nCommand, (uint)nData) == CWin32API.TRUE);
		}
		/// <summary>
		/// The search command needs the structure overload with cbStruct filled in, while every
		/// other command passes nData directly. A result above zero counts as success.
		/// </summary>
		private bool ShowHtmlHelp(int hParent, string strHelpURL, int nCommand, int nData)
		{
			HH_FTS_QUERY cQuery = new HH_FTS_QUERY();
			if(nCommand == CSH_DISPLAY_CONTEXT)
				nCommand = CWin32API.HH_HELP_CONTEXT;
			else if(nCommand == CSH_DISPLAY_TOC)
			{
				nCommand = CWin32API.HH_DISPLAY_TOC;
				nData = 0;
			}
			else if(nCommand == CSH_DISPLAY_INDEX)
			{
				nCommand = CWin32API.HH_DISPLAY_INDEX;
				nData = 0;
			}
			else if(nCommand == CSH_DISPLAY_SEARCH)
			{
				nCommand = CWin32API.HH_DISPLAY_SEARCH;
				nData = 0;
			}
			if(nCommand == CWin32API.HH_DISPLAY_SEARCH)
			{
				cQuery.cbStruct = 32;
				return (CWin32API.HtmlHelp(hParent, strHelpURL, (uint)nCommand, ref cQuery) > 0);
			}
			else
				return (CWin32API.HtmlHelp(hParent, strHelpURL, (uint)nCommand, (uint)nData) > 0);
		}
		/// <summary>
		/// The target must exist as a local file or answer over HTTP before anything opens. The
		/// command is then encoded after the page: context 42 on "c:\h\index.htm&gt;main" becomes
		/// "c:\h\index.htm#&lt;id=42&gt;&gt;wnd=main". Unknown command codes return false.
		/// </summary>
		private bool ShowWebHelp(int hParent, string strHelpURL, int nCommand, int nData)
		{
			string strWindow = GetWindowFromHelpURL(strHelpURL);

			strHelpURL = RemoveWindowFromHelpURL(strHelpURL);

			if(!utFileExists(strHelpURL) && !utURLExists(strHelpURL))
				return false;

			
			switch(nCommand)
			{
				case CSH_DISPLAY_CONTEXT:
					strHelpURL = strHelpURL + "#<id=" + nData;
					break;
				case CSH_DISPLAY_INDEX:
					strHelpURL += "#<cmd=idx";
					break;
				case CSH_DISPLAY_SEARCH:
					strHelpURL += "#<cmd=fts";
					break;
				case CSH_DISPLAY_TOC:
					strHelpURL += "#<cmd=toc";
					break;
				default:
					return false;
			}

			if(strWindow.Length > 0)
				strHelpURL = strHelpURL + ">>wnd=" + strWindow;
			return ShowHelpURL(strHelpURL);
		}
		/// <summary>
		/// Returns true as soon as navigation is requested, without waiting for the page to load.
		/// The four optional Navigate arguments are passed as null.
		/// </summary>
		private bool ShowHelpURL(string strURL)
		{
			SHDocVw.IWebBrowserApp cBrowser = CWinBrowser.GetBrowser();
			object cNull = null;
            if (cBrowser == null)
                return false;
            cBrowser.Navigate(strURL, ref cNull, ref cNull, ref cNull, ref cNull);
			return true;
		}
		/// <summary>
		/// Turns a size into a script expression: "50" with bPercent gives
		/// "parseInt(screen.availWidth*50/100)"; otherwise the text comes back unchanged.
		/// </summary>
		private string GetHorzSize(string strSize, bool bPercent)
		{
			string strResult;
			if(bPercent)
				strResult = string.Format("parseInt(screen.availWidth*{0}/100)", strSize);
			else
				strResult = strSize;
			return strResult;
		}
		/// <summary>
		/// Works like GetHorzSize but scales by screen.availHeight.
		/// </summary>
		private string GetVertSize(string strSize, bool bPercent)
		{
			string strResult;
			if(bPercent)
				strResult = string.Format("parseInt(screen.availHeight*{0}/100)", strSize);
			else
				strResult = strSize;
			return strResult;
		}
		/// <summary>
		/// Replaces every &lt;%tag%&gt; in strPage with strValue and always returns true. The
		/// search resumes just past the inserted text, so a value that itself contains the tag is
		/// not scanned again.
		/// </summary>
		private bool BindParam(ref string strPage, string strTag, string strValue)
		{
			int i = 0;
			int j = 0;
			strTag = "<%" + strTag + "%>";
			int nTagLen = strTag.Length;
			int nValueLen = strValue.Length;
			while((i = strPage.IndexOf(strTag, j)) >= 0)
			{
				strPage = strPage.Remove(i, nTagLen);
				strPage = strPage.Insert(i, strValue);
				j = i + nValueLen;
			}
			return true;
		}
		
		/// <summary>
		/// Fills the template with the window settings and the help URL, then writes it to
		/// showhelp.htm under the common application data folder, overwriting the previous page
		/// each time. The browser opens the returned path.
		/// </summary>
		private string CreateEnterpriseHelpPage(string strServer, 
			RoboEngine.CRoboEngineWindow cWindow, 
			string strHelpURL)
		{
			string strFileName;
			StreamWriter cWriter;
			string strPage = m_strHtmlEnterprise;

			BindParam(ref strPage, "nLeft", cWindow.m_nLeft.ToString());
			BindParam(ref strPage, "nTop", cWindow.m_nTop.ToString());
			BindParam(ref strPage, "nWidth", cWindow.m_nWidth.ToString());
			BindParam(ref strPage, "nHeight", cWindow.m_nHeight.ToString());
			BindParam(ref strPage, "bLeftPercent", cWindow.m_bLeftPercent ? "1" : "0");
			BindParam(ref strPage, "bTopPercent", cWindow.m_bTopPercent ? "1" : "0");
			BindParam(ref strPage, "bWidthPercent", cWindow.m_bWidthPercent ? "1" : "0");
			BindParam(ref strPage, "bHeightPercent", cWindow.m_bHeightPercent ? "1" : "0");
			BindParam(ref strPage, "bUseProp", cWindow.m_bUseProp ? "1" : "0");
			BindParam(ref strPage, "bToolbar", cWindow.m_bToolbar ? "1" : "0");
			BindParam(ref strPage, "bLocation", cWindow.m_bLocation ? "1" : "0");
			BindParam(ref strPage, "bDirectories", cWindow.m_bDirectories ? "1" : "0");
			BindParam(ref strPage, "bStatus", cWindow.m_bStatus ? "1" : "0");
			BindParam(ref strPage, "bMenubar", cWindow.m_bMenubar ? "1" : "0");
			BindParam(ref strPage, "bScrollbars", cWindow.m_bScrollbars ? "1" : "0");
			BindParam(ref strPage, "bResizable", cWindow.m_bResizable ? "1" : "0");
			BindParam(ref strPage, "strWindowName", cWindow.m_strWindowName);
			BindParam(ref strPage, "strURL", strHelpURL);

			strFileName = Application.CommonAppDataPath + "\\showhelp.htm";
			cWriter = new StreamWriter(strFileName);
			cWriter.Write(strPage);
			cWriter.Close();
			return strFileName;
		}

		/// <summary>
		/// Returns all text after the first '?', including any "&gt;window" tail. For example
		/// "x.asp?a=1&gt;main" gives "a=1&gt;main", and a URL with no '?' gives an empty string.
		/// </summary>
		private string GetURLParams(string strURL)
		{
			string strURLParams = "";
			int i = strURL.IndexOf("?");
			if(i >= 0)
				strURLParams = strURL.Substring(i+1, strURL.Length - i - 1);
			return strURLParams;
		}
		/// <summary>
		/// Rebuilds the URL from the window's own help URL plus the caller's parameters. It adds a
		/// defagt tag for the contents, index or search views and then a refer tag. An unknown
		/// command returns false before the refer tag is added, so the rebuilt URL lacks it.
		/// </summary>
		private bool ResetEnterpriseHelpURL(ref string strHelpURL, int nCommand, int nData, RoboEngine.CRoboEngineWindow cWindow)
		{
			string strURLParams = GetURLParams(strHelpURL);
			strHelpURL = cWindow.m_strHelpURL + "&" + strURLParams;
			switch(nCommand)
			{
				case CSH_DISPLAY_TOC:
					strHelpURL = AddURLTag(strHelpURL, "defagt", "toc");
					break;
				case CSH_DISPLAY_INDEX:
					strHelpURL = AddURLTag(strHelpURL, "defagt", "ndx");
					break;
				case CSH_DISPLAY_SEARCH:
					strHelpURL = AddURLTag(strHelpURL, "defagt", "nls");
					break;
				case CSH_DISPLAY_CONTEXT:
					break;
				default:
					return false;
			}
			strHelpURL = AddURLTag(strHelpURL, "refer", "CS Web Service");
			return true;
		}
		/// <summary>
		/// Builds "project|window" from the project tag and the window name, for example
		/// "Docs|main"; either side may be empty.
		/// </summary>
		private string GetHelpURLProjectAndWindow(string strHelpURL)
		{
			string strProjAndWindow;
			string strWindow = GetWindowFromHelpURL(strHelpURL);
			string strProject = utURLGetTag(strHelpURL, "project");
			strProjAndWindow = strProject + "|" + strWindow;
			return strProjAndWindow;
		}
		/// <summary>
		/// Runs only while server help is enabled. Each server's reachability is probed once and
		/// cached. For a server known to be online, the window settings are requested, written into
		/// a local page and opened in the shared browser. If the window comes back null, the server
		/// moves to the offline list.
		/// </summary>
		private bool ShowEnterpriseHelp(int hParent, string strHelpURL, int nCommand, int nData)
		{
			if(!m_bUseServer)
				return false;

			bool bOK = false;
			string strServer = GetURLServer(strHelpURL);
			string strFileName;
			RoboEngine.CRoboEngine cEngine = new RoboEngine.CRoboEngine();
			RoboEngine.CRoboEngineWindow cWindow;
			object cNull = null;

			// see if server already checked
			if(m_cOfflines.IndexOf(strServer) >= 0)
				return false;
			if(m_cOnlines.IndexOf(strServer) < 0)
			{
				if(cEngine.IsServerOnline(strServer))
					m_cOnlines.Add(strServer);
				else
					m_cOfflines.Add(strServer);
			}

			if(m_cOnlines.IndexOf(strServer) >= 0)
			{
				// Only context requests carry a topic id; the other views ask for the window with
				// 0.
				if(nCommand != CSH_DISPLAY_CONTEXT)
					nData = 0;
				string strProjAndWindow = GetHelpURLProjectAndWindow(strHelpURL);
				cWindow = cEngine.RoboWindow(strServer, "context", nData.ToString(), strProjAndWindow);
				if(cWindow != null)
				{
					ResetEnterpriseHelpURL(ref strHelpURL, nCommand, nData, cWindow);
					strFileName = CreateEnterpriseHelpPage(strServer, cWindow, strHelpURL);
					SHDocVw.IWebBrowserApp cBrowser = CWinBrowser.GetBrowser();
					if (cBrowser != null)
					{
						cBrowser.Navigate(strFileName, ref cNull, ref cNull, ref cNull, ref cNull);
						bOK = true;
					}
				}
				else
				{
					m_cOnlines.Remove(strServer);
					m_cOfflines.Add(strServer);
 				}
			}

			m_bUseServer = bOK;
			return bOK;
		}

	}
}
