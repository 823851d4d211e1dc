/*
 * Edits and stores the program's database connection. The constructor fills the fields from
 * global, and Test Connection tries the typed settings. ValidateUserInput checks the settings and
 * falls back to the master database to tell an unreachable server from a missing database, which
 * it offers to create from the schema script. CompleteScreen applies the settings to global,
 * writes them under the current user's registry key and reloads the options through the new
 * connection. ApplySettingsFromRegistry does the reverse for stored settings, keeping global.dsn
 * and its secure copy in step.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Data.SqlClient;
using System.Windows.Forms;
using Microsoft.Win32;

namespace QUALANIX
{
	/// <summary>
	/// Database Manager: the SQL Server, database and login the program works on. Tests the
	/// connection, creates the database from the schema script when it does not exist on the
	/// server, saves the settings under global.REGISTRY_KEY and applies them to global.
	/// </summary>
	public class DatabaseManager : QIScreen
	{
		private TextBox Server;
		private TextBox Database;
		private ComboBox Authentication;
		private TextBox Username;
		private TextBox Password;
		private Button TestBtn;
		private Label Status;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private char calledFrom;	// 'M' = opened from the main menu

		/// <summary> The schema script that creates the program's tables, beside the program. </summary>
		public static string SchemaScript = global.ProgramFiles + "sql" + Path.DirectorySeparatorChar + "CreateDatabase.sql";

		public DatabaseManager(char calledFrom)
		{
			this.calledFrom = calledFrom;
			InitializeComponent();
			Buttons.BackBtn.Visible = false;
			Buttons.NextBtn.Text = "Save";
			Buttons.CancelBtn.Text = "Close";

			Server.Text = global.dbServer;
			Database.Text = global.dbDatabase;
			// Index 0 is Windows Authentication; a null mode also selects it, and any other mode
			// selects SQL Server Authentication.
			Authentication.SelectedIndex = (global.dbAuthmode == null || global.dbAuthmode == global.WINDOWS_AUTH) ? 0 : 1;
			Username.Text = global.dbUsername;
			Password.Text = global.dbPassword;
		}

		#region Settings

		private static string ReadValue(RegistryKey key, string name)
		{
			// A missing subkey and a missing value both come back as null, which the callers read
			// as "not set".
			object o = key == null ? null : key.GetValue(name);
			return o == null ? null : o.ToString();
		}

		/// <summary>
		/// Reads the connection settings from the registry (current user, else local machine)
		/// and applies them; without settings the default connection string stays.
		/// </summary>
		public static void ApplySettingsFromRegistry()
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(global.REGISTRY_KEY);
			// The current user's key is used only when it exists and holds a server; otherwise
			// every value is read from the machine key, so the two keys are never mixed.
			if (key == null || ReadValue(key, global.SERVER_KEY) == null)
				key = Registry.LocalMachine.OpenSubKey(global.REGISTRY_KEY);

			string server = ReadValue(key, global.SERVER_KEY);
			if (server == null)
			{
				// With no stored server, the connection string kept in the secure string stays in
				// use, and the server and database fields are taken from it.
				global.dsn = global.ExtractStringFromSS(global.dbSecureConnString);
				SqlConnectionStringBuilder b = new SqlConnectionStringBuilder(global.dsn);
				global.dbServer = b.DataSource;
				global.dbDatabase = b.InitialCatalog;
				global.dbAuthmode = global.WINDOWS_AUTH;
				return;
			}
			ApplySettings(server, ReadValue(key, global.DATABASE_KEY), ReadValue(key, global.AUTHTYPE_KEY),
				ReadValue(key, global.USERNAME_KEY), ReadValue(key, global.PASSWORD_KEY));
		}

		/// <summary> Makes the settings the program's connection (global.dsn and the secure string). </summary>
		public static void ApplySettings(string server, string database, string authmode, string username, string password)
		{
			global.dbServer = server;
			global.dbDatabase = database;
			global.dbAuthmode = authmode;
			global.dbUsername = username;
			global.dbPassword = password;
			// The secure password is rebuilt one character at a time; a null password leaves it
			// empty.
			global.dbSecurePassword.Clear();
			foreach (char c in password ?? "")
				global.dbSecurePassword.AppendChar(c);

			global.dsn = MeasureLoader.MakeDSN(server, database, authmode, username, password);
			global.dbSecureConnString.Clear();
			foreach (char c in global.dsn)
				global.dbSecureConnString.AppendChar(c);
		}

		public static void SaveSettingsToRegistry()
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(global.REGISTRY_KEY);
			// Null settings are written as empty strings, so a later read finds "" rather than
			// null and treats the server as set.
			key.SetValue(global.SERVER_KEY, global.dbServer ?? "");
			key.SetValue(global.DATABASE_KEY, global.dbDatabase ?? "");
			key.SetValue(global.AUTHTYPE_KEY, global.dbAuthmode ?? global.WINDOWS_AUTH);
			key.SetValue(global.USERNAME_KEY, global.dbUsername ?? "");
			key.SetValue(global.PASSWORD_KEY, global.dbPassword ?? "");
			key.Close();
		}

		public static bool CanConnect(string dsn)
		{
			string error;
			return CanConnect(dsn, out error);
		}

		/// <summary>
		/// Any exception from Open becomes false with its message in error; the using closes a
		/// successful connection at once.
		/// </summary>
		public static bool CanConnect(string dsn, out string error)
		{
			error = null;
			try
			{
				using (SqlConnection conn = new SqlConnection(dsn))
				{
					conn.Open();
				}
				return true;
			}
			catch (Exception e)
			{
				error = e.Message;
				return false;
			}
		}

		#endregion

		#region Creating the database

		/// <summary>
		/// Creates the database on the server and its tables from the schema script.
		/// The script is sent batch by batch, split on lines that hold only GO.
		/// </summary>
		public static void CreateDatabase(string server, string database, string authmode, string username, string password)
		{
			// The name is pasted into the CREATE DATABASE text, so it may hold only letters,
			// digits and underscores: "qi_db2" passes, while "qi-db" throws before anything is
			// sent.
			foreach (char c in database)
			{
				if (!char.IsLetterOrDigit(c) && c != '_')
					throw new ArgumentException("The database name may hold only letters, digits and underscores: " + database);
			}

			global.Logger.Log("Creating database " + database + " on " + server);
			// The database is created from master, because the new name cannot be connected to
			// yet.
			using (SqlConnection conn = new SqlConnection(MeasureLoader.MakeDSN(server, "master", authmode, username, password)))
			{
				conn.Open();
				new SqlCommand("CREATE DATABASE [" + database + "]", conn).ExecuteNonQuery();
			}

			using (SqlConnection conn = new SqlConnection(MeasureLoader.MakeDSN(server, database, authmode, username, password)))
			{
				SqlConnection.ClearPool(conn);	// the pool replays a failed open of the missing database for a while
				conn.Open();
				int batches = 0;
				StringBuilder batch = new StringBuilder();
				// A line holding only GO, in any case and with any spaces around it, ends a batch.
				// For example, "CREATE TABLE a", "GO", "CREATE TABLE b" with no final GO sends two
				// batches, the second by the RunBatch call after the loop.
				foreach (string line in File.ReadAllLines(SchemaScript))
				{
					if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
					{
						batches += RunBatch(conn, batch);
						continue;
					}
					batch.AppendLine(line);
				}
				batches += RunBatch(conn, batch);
				global.Logger.Log("Ran " + batches + " batches of " + SchemaScript);
			}
		}

		/// <summary>
		/// Empties the builder before running, so the next batch starts fresh; returns 1 for a
		/// batch sent and 0 for a blank one.
		/// </summary>
		private static int RunBatch(SqlConnection conn, StringBuilder batch)
		{
			string sql = batch.ToString();
			batch.Length = 0;
			if (sql.Trim().Length == 0)
				return 0;
			SqlCommand cmd = new SqlCommand(sql, conn);
			cmd.CommandTimeout = global.options.QueryLongTimeout;
			cmd.ExecuteNonQuery();
			return 1;
		}

		#endregion

		private string AuthMode()
		{
			return Authentication.SelectedIndex == 0 ? global.WINDOWS_AUTH : "1";
		}

		private void TestBtn_Click(object sender, EventArgs e)
		{
			string error;
			if (CanConnect(MeasureLoader.MakeDSN(Server.Text, Database.Text, AuthMode(), Username.Text, Password.Text), out error))
				ShowStatus("Connected to " + Database.Text + " on " + Server.Text + ".", Color.DarkGreen);
			else
				ShowStatus("Could not connect: " + error, Color.Red);
		}

		private void ShowStatus(string text, Color color)
		{
			Status.ForeColor = color;
			Status.Text = text;
			// Every status message is also written to the log.
			global.Logger.Log(text);
		}

		public override bool ValidateUserInput()
		{
			// A blank server or database stops the check before any connection is tried.
			if (Server.Text.Trim().Length == 0 || Database.Text.Trim().Length == 0)
			{
				ShowStatus("Please enter the server and the database.", Color.Red);
				return false;
			}

			string error;
			string server = Server.Text.Trim(), database = Database.Text.Trim();
			// If the named database cannot be opened, master is tried with the same login: failing
			// there too means the server or login is at fault, while success is taken to mean the
			// database does not exist.
			if (!CanConnect(MeasureLoader.MakeDSN(server, database, AuthMode(), Username.Text, Password.Text), out error))
			{
				if (!CanConnect(MeasureLoader.MakeDSN(server, "master", AuthMode(), Username.Text, Password.Text), out error))
				{
					ShowStatus("Could not connect to the server: " + error, Color.Red);
					return false;
				}
				if (MessageBox.Show("The database " + database + " does not exist on " + server + ". Create it?",
					"Database Manager", MessageBoxButtons.YesNo) != DialogResult.Yes)
					return false;
				try
				{
					// The finally block restores the default cursor whether the creation succeeds
					// or throws.
					Cursor = Cursors.WaitCursor;
					CreateDatabase(server, database, AuthMode(), Username.Text, Password.Text);
				}
				catch (Exception e)
				{
					global.Logger.ShowError("Creating database " + database, e);
					ShowStatus("The database could not be created: " + e.Message, Color.Red);
					return false;
				}
				finally
				{
					Cursor = Cursors.Default;
				}
			}
			// Reached when the database opened directly or was just created.
			return true;
		}

		public override void CompleteScreen()
		{
			// The settings are applied before they are saved, because SaveSettingsToRegistry reads
			// them back from global; the options are then reloaded through the new dsn.
			ApplySettings(Server.Text.Trim(), Database.Text.Trim(), AuthMode(), Username.Text, Password.Text);
			SaveSettingsToRegistry();
			global.Logger.Log("Database settings saved: " + global.dbDatabase + " on " + global.dbServer);

			global.options = new Options();
			global.options.GetOptionsFromDatabase();
			// The main window is refreshed only when the screen was opened from the main menu.
			if (calledFrom == 'M' && global.MainWindow != null)
				global.MainWindow.ShowCurrentFile();
		}

		private void InitializeComponent()
		{
			Server = new TextBox();
			Database = new TextBox();
			Authentication = new ComboBox();
			Username = new TextBox();
			Password = new TextBox();
			TestBtn = new Button();
			Status = new Label();
			label1 = new Label();
			label2 = new Label();
			label3 = new Label();
			label4 = new Label();
			label5 = new Label();

			Label title = new Label();
			title.Text = "Database Manager";
			title.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			title.ForeColor = Color.White;
			title.BackColor = Banner.BackColor;
			title.Location = new Point(10, 12);
			title.AutoSize = true;
			this.Controls.Add(title);
			title.BringToFront();

			label1.Location = new Point(20, 24);
			label1.Text = "SQL Server";

			Server.Location = new Point(150, 22);
			Server.Name = "Server";
			Server.Size = new Size(300, 20);

			label2.Location = new Point(20, 58);
			label2.Text = "Database";

			Database.Location = new Point(150, 56);
			Database.Name = "Database";
			Database.Size = new Size(300, 20);

			label3.Location = new Point(20, 92);
			label3.Text = "Authentication";

			Authentication.DropDownStyle = ComboBoxStyle.DropDownList;
			Authentication.Items.AddRange(new object[] { "Windows Authentication", "SQL Server Authentication" });
			Authentication.Location = new Point(150, 90);
			Authentication.Name = "Authentication";
			Authentication.Size = new Size(300, 20);

			label4.Location = new Point(20, 126);
			label4.Text = "Login";

			Username.Location = new Point(150, 124);
			Username.Name = "Username";
			Username.Size = new Size(300, 20);

			label5.Location = new Point(20, 160);
			label5.Text = "Password";

			Password.Location = new Point(150, 158);
			Password.Name = "Password";
			Password.PasswordChar = '*';
			Password.Size = new Size(300, 20);

			WorkArea.Controls.AddRange(new Control[] { label1, Server, label2, Database, label3, Authentication, label4, Username, label5, Password });

			TestBtn.Text = "Test Connection";
			TestBtn.Name = "TestBtn";
			TestBtn.Location = new Point(150, 200);
			TestBtn.Size = new Size(140, 25);
			TestBtn.Click += new EventHandler(TestBtn_Click);
			WorkArea.Controls.Add(TestBtn);

			Status.Location = new Point(20, 240);
			Status.Size = new Size(530, 100);
			Status.Name = "Status";
			WorkArea.Controls.Add(Status);

			this.Text = "Database Manager";
			this.Name = "DatabaseManager";
		}
	}
}
