using System;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace QUALANIX
{
	/// <summary>
	/// The program's main window: the task menu on the left, the current data file and the
	/// session log on the right. On start it opens the log, reads the database connection
	/// settings and the program options; started with arguments it runs the command line
	/// and closes.
	/// </summary>
	public class MainWindow : Form
	{
		private MainMenu TaskMenu;
		private LogWindow SessionLog;
		private Label CurrentFile;
		private string[] args;

		public MainWindow()
		{
			InitializeComponent();

			global.MainWindow = this;
			global.Logger = SessionLog;
			global.Logger.OpenLogFile();
			global.Logger.LogHeading(global.AppName + " " + global.ReleaseVersion + " (" + global.ReleaseDate + ")");
			global.Logger.TimeStamp("Session started");

			DatabaseManager.ApplySettingsFromRegistry();
			if (DatabaseManager.CanConnect(global.dsn))
			{
				global.Logger.Log("Database " + global.dbDatabase + " on " + global.dbServer);
				global.options.GetOptionsFromDatabase();
			}
			else
			{
				global.Logger.ShowWarning("The database could not be opened. Use the Database Manager to choose or create the database.");
			}
			ShowCurrentFile();
			this.Shown += new EventHandler(ShowSplash);
		}

		public MainWindow(string[] args)
			: this()
		{
			this.args = args;
			this.Shown += new EventHandler(RunCommandLine);
		}

		private void RunCommandLine(object sender, EventArgs e)
		{
			bool errorOccurred = new CommandLineProcessor(args).RunCommandLine();
			Environment.ExitCode = errorOccurred ? 1 : 0;
			global.Logger.TimeStamp("Command line finished");
			ExitProgram();
		}

		private void ShowSplash(object sender, EventArgs e)
		{
			if (args != null || global.options.SkipSplash)
				return;
			new SplashScreen().ShowDialog(this);
			if (global.options.SkipSplash && global.options.optionsHaveBeenRead)
				global.options.SaveBoolOptionToDatabase(Options.SkipSpashParm, true);
		}

		/// <summary> Brings the session log into view. </summary>
		public void ShowLog()
		{
			if (WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;
			Activate();
			SessionLog.Focus();
		}

		/// <summary> Shows the discharge data file that is loaded in the database. </summary>
		public void ShowCurrentFile()
		{
			if (global.options.LoadedRows > 0 && global.options.LoadedInputFilename != null)
				CurrentFile.Text = "Discharge data: " + global.options.LoadedInputFilename + " (" + global.options.LoadedRows + " rows)";
			else
				CurrentFile.Text = "Discharge data: none loaded";
		}

		public void ExitProgram()
		{
			global.Logger.StopSavingToFile();
			Close();
		}

		private void InitializeComponent()
		{
			this.TaskMenu = new MainMenu();
			this.SessionLog = new LogWindow();
			this.CurrentFile = new Label();
			this.SuspendLayout();

			this.TaskMenu.Dock = DockStyle.Left;
			this.TaskMenu.Name = "Menu";

			this.CurrentFile.Dock = DockStyle.Top;
			this.CurrentFile.Height = 30;
			this.CurrentFile.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
			this.CurrentFile.TextAlign = ContentAlignment.MiddleLeft;
			this.CurrentFile.BackColor = Color.AliceBlue;
			this.CurrentFile.Name = "CurrentFile";

			this.SessionLog.Dock = DockStyle.Fill;
			this.SessionLog.Name = "Log";

			this.ClientSize = new Size(900, 685);
			this.Controls.Add(this.SessionLog);
			this.Controls.Add(this.CurrentFile);
			this.Controls.Add(this.TaskMenu);
			this.Name = "MainWindow";
			this.Text = global.AppName + " " + global.ReleaseVersion;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
	}
}
