// Stand-in (see SqlCeConnection): makes the empty database file, as LINQ to SQL's CreateDatabase asks of it.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeEngine : IDisposable
    {
        private readonly string dataSource;

        public SqlCeEngine(string connectionString)
        {
            dataSource = DataSourceOf(connectionString);
        }

        /// <summary>
        /// Makes a SQLite file, not an .sdf, and takes no password, size or locale from the
        /// connection string.
        /// </summary>
        public void CreateDatabase()
        {
            SqliteConnection.CreateFile(dataSource);
        }

        public void Dispose()
        {
        }

        internal static string DataSourceOf(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object dataSource;
            return builder.TryGetValue("Data Source", out dataSource) ? (string)dataSource : string.Empty;
        }
    }
}
