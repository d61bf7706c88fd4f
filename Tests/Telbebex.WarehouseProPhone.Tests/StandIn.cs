using System;
using System.Data.SqlClient;
using System.IO;
using SqlServerStandIn;

namespace Telbebex.WarehouseProPhone.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in once, on a free loopback port; each test takes a new catalog.
    /// Enlist=false: Mono's WCF client leaves a completed ambient transaction on the test thread.
    /// </summary>
    internal static class StandIn
    {
        private static readonly Lazy<TdsServer> Server = new Lazy<TdsServer>(() =>
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            TdsServer server = new TdsServer(0, Path.Combine(Path.GetTempPath(), "WarehouseProPhoneTests"), Path.Combine(baseDirectory, "WarehouseProPhone.sql"));
            server.Start();
            return server;
        });

        public static string NewDatabase()
        {
            return "Data Source=127.0.0.1," + Server.Value.Port + ";Initial Catalog=T" + Guid.NewGuid().ToString("N") + ";User Id=sa;Password=sa;Pooling=false;Enlist=false";
        }

        /// <summary>Runs a command with @p0, @p1... as its parameters and returns ExecuteScalar's result.</summary>
        public static object Execute(string connectionString, string sql, params object[] values)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                connection.Open();
                return command.ExecuteScalar();
            }
        }
    }
}
