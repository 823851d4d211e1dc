using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using QUALANIX;

namespace Qualanix.Tests
{
    /// <summary>
    /// Points the program at the SQL Server stand-in (stubs/SqlServer) and creates a fresh
    /// database from the schema script with the Database Manager, once per test run. For a
    /// program start, WithProgramSettings puts the connection settings where the program reads
    /// them (the registry values of DatabaseManager.ApplySettingsFromRegistry) and puts back
    /// what was there afterwards.
    /// </summary>
    public static class Db
    {
        public static readonly string Server = "127.0.0.1," + (Environment.GetEnvironmentVariable("QX_SQLPORT") ?? "14330");
        public const string AuthMode = "1", User = "qi", Password = "qi";

        /// <summary> The database of this test run (null until Create has run). </summary>
        public static string Name { get; private set; }

        static readonly object gate = new object();

        /// <summary>
        /// Creates this run's database the first time it is called (starting the stand-in if its
        /// port is closed) and makes it the database of the program's classes (global.dsn and
        /// the secure connection string).
        /// </summary>
        public static void Create()
        {
            lock (gate)
            {
                if (Name == null)
                {
                    StartStandIn();
                    if (global.Logger == null)
                        global.Logger = new LogWindow();
                    DatabaseManager.SchemaScript = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", "CreateDatabase.sql");
                    string name = "qitest_" + DateTime.Now.ToString("MMdd_HHmmss") + "_" + Process.GetCurrentProcess().Id;
                    DatabaseManager.CreateDatabase(Server, name, AuthMode, User, Password);
                    Name = name;
                }
                DatabaseManager.ApplySettings(Server, Name, AuthMode, User, Password);
            }
        }

        /// <summary>
        /// Runs a program start (e.g. App.Main) on this run's database: the program's registry
        /// values (connection settings, and the log file that -CHANGELOGFILE moves) are saved,
        /// the connection settings written, and the saved values put back afterwards.
        /// </summary>
        public static void WithProgramSettings(Action run)
        {
            Create();
            Dictionary<string, object> saved = new Dictionary<string, object>();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(global.REGISTRY_KEY))
                foreach (string n in key.GetValueNames())
                    saved[n] = key.GetValue(n);
            try
            {
                DatabaseManager.SaveSettingsToRegistry();
                run();
            }
            finally
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(global.REGISTRY_KEY))
                {
                    foreach (string n in key.GetValueNames())
                        if (!saved.ContainsKey(n))
                            key.DeleteValue(n);
                    foreach (KeyValuePair<string, object> v in saved)
                        key.SetValue(v.Key, v.Value);
                }
            }
        }

        public static SqlConnection Open()
        {
            Create();
            SqlConnection conn = new SqlConnection(MeasureLoader.MakeDSN(Server, Name, AuthMode, User, Password));
            conn.Open();
            return conn;
        }

        /// <summary> Runs one statement; values are passed as @p0, @p1, ... </summary>
        public static int Execute(string sql, params object[] values)
        {
            using (SqlConnection conn = Open())
                return Command(conn, sql, values).ExecuteNonQuery();
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (SqlConnection conn = Open())
                return Command(conn, sql, values).ExecuteScalar();
        }

        /// <summary> The rows of a query, each as an array of column values. </summary>
        public static List<object[]> Rows(string sql, params object[] values)
        {
            List<object[]> rows = new List<object[]>();
            using (SqlConnection conn = Open())
            using (SqlDataReader r = Command(conn, sql, values).ExecuteReader())
            {
                while (r.Read())
                {
                    object[] row = new object[r.FieldCount];
                    r.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        static SqlCommand Command(SqlConnection conn, string sql, object[] values)
        {
            SqlCommand cmd = new SqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary> A file of tests/Qualanix.Tests/data. </summary>
        public static string DataFile(string name, [CallerFilePath] string here = "")
        {
            return Path.Combine(Path.GetDirectoryName(here), "data", name);
        }

        static void StartStandIn([CallerFilePath] string here = "")
        {
            if (PortOpen())
                return;
            string script = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "stubs", "SqlServer", "start.sh"));
            ProcessStartInfo psi = new ProcessStartInfo("bash", "\"" + script + "\"");
            psi.UseShellExecute = false;
            using (Process p = Process.Start(psi))
                p.WaitForExit(300000);
            if (!PortOpen())
                throw new InvalidOperationException("The SQL Server stand-in is not listening on " + Server + " (" + script + ")");
        }

        static bool PortOpen()
        {
            string[] hostPort = Server.Split(',');
            try
            {
                using (TcpClient c = new TcpClient())
                {
                    c.Connect(hostPort[0], int.Parse(hostPort[1]));
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
