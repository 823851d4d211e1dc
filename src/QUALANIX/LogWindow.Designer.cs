using System;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Diagnostics;
using Microsoft.Win32;

 namespace QUALANIX
{
    public class LogWindow : UserControl
    {
        private RichTextBox tb;

        private StreamWriter logfile;
        private int[] savedTabs;

        private System.ComponentModel.Container components;

        private Font myfont = new Font("Microsoft Sans Serif", 8.25f);
        private Font boldFont;
        private Font timestampFont = new Font("Courier New", 8.25f);
        private Color timestampColor = Color.Teal;
        private Color iAmAtColor = Color.RosyBrown;

        DateTime lastTime = DateTime.MinValue;

        public LogWindow()
        {
            InitializeComponent();
            this.Resize += new System.EventHandler(this.LogWindow_Resize);
            this.tb.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tb.Font = myfont;
            this.boldFont = new Font(myfont, FontStyle.Bold);
            GetLogFilenameFromRegistry();
        }

        private void LogWindow_Resize(object sender, EventArgs e)
        {
            this.tb.SetBounds(0, 0, this.Width, this.Height);
        }
        #region Tab manipulation

        public void SaveTabs()
        {
            savedTabs = this.tb.SelectionTabs;
        }
        public void RestoreTabs()
        {
            if (savedTabs != null)
            {
                this.tb.SelectionTabs = savedTabs;
                savedTabs = null;
            }
        }
        public void SetTabs(int[] tabs)
        {
            this.tb.SelectionTabs = tabs;
        }
        #endregion
        public void ClearLog()
        {
            try
            {
                this.tb.Clear();
                this.tb.BackColor = System.Drawing.Color.WhiteSmoke;
                this.tb.Font = myfont;
                StopSavingToFile();
                RecycleLogFile(0);
                OpenLogFile();
            }
            catch { }
        }
        public void TimeStamp(String message)
        {
            DateTime now = DateTime.Now;
            SaveTabs();
            int[] tabs = { 225, 250 };
            SetTabs(tabs);
            String timeNow = now.TimeOfDay.ToString();
            if (lastTime != DateTime.MinValue)
                timeNow = timeNow + ":  (" + now.Subtract(lastTime) + ")";
            this.tb.SelectionColor = System.Drawing.Color.DarkOliveGreen;
            this.Write(timeNow + " \t " + message + "\n");
            RestoreTabs();
            lastTime = DateTime.Now;
        }
        private void GetLogFilenameFromRegistry()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(global.REGISTRY_KEY);
            if (key == null)
                key = Registry.LocalMachine.OpenSubKey(global.REGISTRY_KEY);
            if (key == null)
            {
                global.LogFilename = "Session.log";
                key = Registry.CurrentUser.CreateSubKey(global.REGISTRY_KEY);
                key.SetValue(global.LOGFILE_KEY, global.LogFilename);
                return;
            }
            Object obj = key.GetValue(global.LOGFILE_KEY);
            if (obj == null)
                return;
            global.LogFilename = obj.ToString();
            return;
        }
        public void SaveLogFilenameToRegistry()
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(global.REGISTRY_KEY, true);
                if (key == null)
                    key = Registry.LocalMachine.OpenSubKey(global.REGISTRY_KEY, true);
                if (key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey(global.REGISTRY_KEY);
                    Log("Created subkey: " + key.ToString());
                };
                key.SetValue(global.LOGFILE_KEY, global.LogFilename);
            }
            catch (Exception e)
            {
                ShowError(e);
            }
        }

        /// <summary>
        /// Opens the file specified by the log file name
        /// </summary>
        /// <returns>true if successful, otherwise false</returns>
        public bool OpenLogFile()
        {
            logfile = null;
            if (global.LogFilename == null)
                return false;
            if (global.LogFilename.Trim().Equals(""))
                return false;

            RecycleLogFile(global.MaxLogFileSizeBytes);

            try
            {
                logfile = File.AppendText(global.LogFilename);
                Log("Logging to file " + global.LogFilename);
                return true;
            }

            catch (Exception e)
            {
                logfile = null;
                Log("Could not open log file " + global.LogFilename);
                ShowError(e.Message);
                return false;
            }

        }


        private void RecycleLogFile(int MaxSize)
        {
            // If needed, rename (recycle) the existing file
            if (global.LogFilename == null)
                return;
            if (global.LogFilename.Trim().Equals(""))
                return;

            try
            {

                if ((File.Exists(global.LogFilename)))
                {
                    FileInfo fi = new FileInfo(global.LogFilename);

                    if (fi.Length > MaxSize)
                    {
                        if (MaxSize > 0)
                            Log("Resetting log file because it exceeds " + fi.Length + " bytes.");
                        String newname = Path.Combine(Path.GetDirectoryName(global.LogFilename), "Old_" + Path.GetFileName(global.LogFilename));
                        Log("Moving old file to " + newname);
                        if (File.Exists(newname))
                        {
                            Log("Deleting previous version of " + newname);
                            File.Delete(newname);
                        }
                        fi.MoveTo(newname);
                    }
                }
            }
            catch (Exception e)
            {
                Log("An error occurred while check to see if log file exists.");
                ShowError(e.Message);
                Log("Attempting to open a new file of the same name anyway.");
            }
        }
        public void StopSavingToFile()
        {
            try
            {
                if (logfile != null)
                {
                    logfile.Close();
                    logfile = null;
                }
            }
            catch { }
        }

        public void ChangeLogFile(string newFilename)
        {
            StopSavingToFile();
            global.LogFilename = newFilename;
            if (OpenLogFile())
                SaveLogFilenameToRegistry();
        }

        private void Write(string text)
        {
            try
            {
                tb.AppendText(text);
                if (logfile != null)
                {
                    logfile.Write(text);
                    logfile.Flush();
                }
            }

            catch { }
        }

        /// <summary>
        /// Write the contents of the log out to an RTF file.
        /// </summary>
        /// <param name="filename">The file to write to.</param>
        public void SaveRTF(string filename)
        {
            tb.SaveFile(filename);
        }

        public void iAmAt(String message)
        {
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            if (!debug.showIAmAts)
                return;

            Color restoreColor = tb.SelectionColor;
            tb.SelectionColor = this.iAmAtColor;
            Write(message + "\n");
            tb.SelectionColor = restoreColor;
        }
        public void Log(String message)
        {
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            if (tb.SelectionFont != myfont)
                tb.SelectionFont = myfont;
            Write(message + "\n");
        }
        public void LogVerbose(String message)
        {
            if (global.options.VerboseLog)
                Log(message);
        }

        public void LogWithTimeStamp(String message, DateTime started)
        {
            Font EditFont = tb.SelectionFont;
            Color EditColor = tb.SelectionColor;
            double seconds = System.Math.Round((DateTime.Now - started).TotalSeconds, 1);
            tb.SelectionColor = timestampColor;
            tb.SelectionFont = timestampFont;
            Write(DateTime.Now.ToLongTimeString() + " (" + seconds + " s)");
            tb.SelectionColor = EditColor;
            tb.SelectionFont = EditFont;
            Write("\t" + message + "\n");
        }

        public void LogWithTimeStamp(String message)
        {
            Font EditFont = tb.SelectionFont;
            Color EditColor = tb.SelectionColor;
            tb.SelectionColor = timestampColor;
            tb.SelectionFont = timestampFont;
            Write(DateTime.Now.ToLongTimeString());
            tb.SelectionColor = EditColor;
            tb.SelectionFont = EditFont;
            Write("\t" + message + "\n");
        }

        public void LogHeading(string message)
        {
            tb.SelectionFont = boldFont;
            Write("\n" + message + "\n");
            tb.SelectionFont = myfont;
        }

        private void ShowQueryGuts(String query)
        {
            tb.SelectionColor = Color.DarkSlateBlue;
            query = query.Replace("FROM", "\nFROM");
            query = query.Replace("WHERE", "\nWHERE");
            query = query.Replace("SELECT", "\nSELECT");
            query = query.Replace("JOIN", "\nJOIN");

            query = query.Replace("AND", "\n\tAND");

            Write(query + "\n");
            tb.SelectionColor = Color.Black;
        }
        public void ShowQuery(string purpose, String query)
        {
            if (debug.showEveryQuery)
            {
                tb.SelectionColor = Color.DarkOliveGreen;
                Write("-- Query for " + purpose + "\n");
                ShowQueryGuts(query);
            }
        }

        public void ShowSQLError(String query, System.Data.SqlClient.SqlException sqe)
        {
            try
            {
                ShowError("Error with query: " + sqe.Message);
                ShowQueryGuts(query);
                StackFrame oneBack = new StackFrame(1);
                ShowError("Error occurred at " + oneBack.GetMethod().ToString() + ", line " + oneBack.GetFileLineNumber());
            }
            catch { }
        }

        public void ShowError(string where, string doingwhat, Exception e)
        {
            tb.SelectionColor = Color.Red;
            Write("Error in " + where + ", while doing " + doingwhat + "\n");
            tb.SelectionColor = Color.Black;
            Write("\tThe following information may be useful in determining the cause of error:\n\t" + e.Message);
        }
        public void ShowError(string message)
        {
            tb.SelectionColor = Color.Red;
            Write(message + "\n");
            tb.SelectionColor = Color.Black;
        }
        public void ShowWarning(string message)
        {
            tb.SelectionColor = Color.Purple;
            Write(message + "\n");
            tb.SelectionColor = Color.Black;
        }



        public void ShowError(string message, Exception e)
        {
            tb.SelectionColor = Color.Red;
            Write("Error " + message + "\n");
            tb.SelectionColor = Color.Black;
            Write(e.ToString());
            Write("\n\n");
        }

        public void ShowError(Exception e)
        {
            if (this.Disposing || tb.Disposing)
                return;
            Write("\n\n");
            tb.SelectionColor = Color.Red;
            Write(e.ToString());
            Write("\n\n");
            tb.SelectionColor = Color.Black;
        }

        public void LogDbSize(SqlConnection conn, string when)
        {
            String query = null;
            SqlCommand cmd = null;
            SqlDataReader myreader = null;
            try
            {
                
                {
                    SaveTabs();
                    int[] tabs = { 10, 170, 240, 310, 380 };
                    SetTabs(tabs);
                    LogHeading("Database Sizing " + when);
                    query = "exec sp_helpfile";
                    cmd = new System.Data.SqlClient.SqlCommand(query, conn);
                    myreader = cmd.ExecuteReader();

                    while (myreader.Read())
                    {
                        Log("\t" + myreader["size"].ToString().Trim() + "\tFile: " + myreader["filename"].ToString().Trim());
                    }


                    myreader.Close();

                    Log("\nImportant Tables");
                    Log("\tTable\tRows\tData\tIndexes\tTotal");
                    string[] tables = { "discharge_main", "discharge_patient_id", "discharge_diagnoses", "discharge_procedures", "discharge_expected", 
                                        "sum_provider_keys", "sum_provider_numerator", "sum_provider_w_denominator", "sum_area_keys", "sum_area_numerator", "sum_area_w_denominator",
                                        "report_data", "discharge_matching_sets" };
                                    
                    foreach (string tab in tables)
                    {
                        cmd = new SqlCommand("sp_spaceused " + tab, conn);
                        myreader = cmd.ExecuteReader();
                        if (!myreader.Read())
                        {
                            ShowError("Error getting disk space usage for " + tab);
                        }
                        else
                        {
                            Log("\t" + tab + "\t" + myreader["rows"] + "\t" + myreader["data"] + "\t" + myreader["index_size"] + "\t" + myreader["reserved"]);
                        }
                        myreader.Close();
                    }
                    RestoreTabs();
                    Log("\n");
                }

            }
            catch (System.Data.SqlClient.SqlException sqe)
            {
                ShowQuery("Get DB Sizes", query);
                Log(sqe.Message);
            }
            catch (Exception e)
            {
                ShowError("Recording database info", e);
            }
            finally
            {
                if (myreader != null)
                    myreader.Close();
                RestoreTabs();
            }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
                StopSavingToFile();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tb = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // tb
            // 
            this.tb.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tb.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tb.Location = new System.Drawing.Point(0, 0);
            this.tb.Name = "tb";
            this.tb.ReadOnly = true;
            this.tb.Size = new System.Drawing.Size(520, 312);
            this.tb.TabIndex = 0;
            this.tb.Text = "";
            // 
            // LogWindow
            // 
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.tb);
            this.Name = "LogWindow";
            this.Size = new System.Drawing.Size(520, 312);
            this.ResumeLayout(false);

        }


        #endregion
    }
}
