// Part of the SQL Server stand-in: accepts SqlClient's connections on 127.0.0.1 and opens the
// SQLite file of each catalog, made from the schema script the first time it is asked for.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public class TdsServer
    {
        private readonly TcpListener listener;
        private readonly string dataFolder;
        private readonly string schemaScript;
        private readonly object createLock = new object();

        /// <param name="port">Port on 127.0.0.1; 0 takes a free one (see Port).</param>
        /// <param name="dataFolder">Folder of the SQLite files, one per catalog.</param>
        /// <param name="schemaScript">T-SQL script that makes a new catalog.</param>
        public TdsServer(int port, string dataFolder, string schemaScript)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.dataFolder = dataFolder;
            this.schemaScript = schemaScript;
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            Directory.CreateDirectory(dataFolder);
            listener.Start();
            new Thread(AcceptConnections) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void AcceptConnections()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                new Thread(() => new TdsSession(client, this).Run()) { IsBackground = true }.Start();
            }
        }

        internal SqliteConnection OpenCatalog(string catalog)
        {
            // Characters not allowed in file names become '_', so catalogs such as "a/b" and "a_b"
            // share one file, while SQL Server keeps them apart.
            foreach (char c in Path.GetInvalidFileNameChars())
                catalog = catalog.Replace(c, '_');

            string path = Path.Combine(dataFolder, catalog + ".db");
            lock (createLock)
            {
                bool isNew = !File.Exists(path);
                SqliteConnection connection = new SqliteConnection("Data Source=" + path + ";Default Timeout=30");
                connection.Open();
                // A catalog that does not exist yet is made from the schema script, while SQL
                // Server refuses a login to an unknown database.
                if (isNew)
                {
                    foreach (string batch in TSqlTranslator.SplitBatches(File.ReadAllText(schemaScript)))
                        foreach (string statement in TSqlTranslator.Translate(batch))
                            Execute(connection, statement);
                }
                return connection;
            }
        }

        private static void Execute(SqliteConnection connection, string sql)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }
    }
}
