// Stand-in for SQL Server, for this project's tests and runs: entry point; accepts TDS clients on 127.0.0.1 and opens
// one PostgreSQL connection per client.
using System.Net;
using System.Net.Sockets;
using Npgsql;

namespace QxSqlServer;

public sealed class Server
{
    public string User = Env("QX_SQLUSER", "qi"), Password = Env("QX_SQLPASSWORD", "qi");
    readonly string _pgConn;
    readonly bool _trace = Environment.GetEnvironmentVariable("QX_SQLTRACE") == "1";
    readonly object _logLock = new();
    int _spid = 50;

    static string Env(string k, string d) => Environment.GetEnvironmentVariable(k) is { Length: > 0 } v ? v : d;

    public Server(string pgConn) { _pgConn = pgConn; }

    public NpgsqlConnection OpenPg() { var c = new NpgsqlConnection(_pgConn); c.Open(); return c; }

    public void Log(string msg) { lock (_logLock) Console.Error.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {msg}"); }
    public void Trace(int spid, string msg) { if (_trace) Log($"[{spid}] {msg}"); }

    static async Task<int> Main(string[] args)
    {
        // The listener uses port 14330 unless QX_SQLPORT is set, unlike SQL Server, which listens
        // on 1433 by default.
        int port = int.Parse(Env("QX_SQLPORT", "14330"));
        string pgPort = Env("QX_PGPORT", "55432"), pgDb = Env("QX_PGDATABASE", "qualanix");
        string admin = $"Host=127.0.0.1;Port={pgPort};Username=postgres;Database=postgres;Pooling=false";
        // create the PostgreSQL database and the helper objects
        using (var c = new NpgsqlConnection(admin))
        {
            c.Open();
            using var q = new NpgsqlCommand("SELECT count(*) FROM pg_database WHERE datname = $1", c);
            q.Parameters.Add(new NpgsqlParameter { Value = pgDb });
            if (Convert.ToInt64(q.ExecuteScalar()) == 0)
                using (var cr = new NpgsqlCommand($"CREATE DATABASE \"{pgDb}\" TEMPLATE template0 ENCODING 'UTF8' LC_COLLATE 'C.UTF-8' LC_CTYPE 'C.UTF-8'", c)) cr.ExecuteNonQuery();
        }
        string conn = $"Host=127.0.0.1;Port={pgPort};Username=postgres;Database={pgDb};Pooling=true;Maximum Pool Size=500;Timeout=30;Command Timeout=0;Include Error Detail=true;No Reset On Close=false";
        // (a connection string of its own: the sessions' type cache must be loaded after citext exists)
        using (var c = new NpgsqlConnection(conn + ";Application Name=qx-bootstrap;Pooling=false"))
        {
            c.Open();
            Catalog.Bootstrap(c);
            using var cmd = new NpgsqlCommand(Catalog.SchemaViews("master"), c); cmd.ExecuteNonQuery();
        }
        using (var c = new NpgsqlConnection(conn)) { c.Open(); c.ReloadTypes(); }
        var srv = new Server(conn);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start(512);
        srv.Log($"SQL Server stand-in listening on 127.0.0.1:{port} (PostgreSQL 127.0.0.1:{pgPort}/{pgDb})");
        while (true)
        {
            var client = await listener.AcceptTcpClientAsync();
            client.NoDelay = true;
            var s = new Session(srv, client, Interlocked.Increment(ref srv._spid));
            _ = Task.Run(s.Run);
        }
    }
}
