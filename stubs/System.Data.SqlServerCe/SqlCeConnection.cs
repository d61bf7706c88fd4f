// Stand-in for System.Data.SqlServerCe (SQL Server Compact), a Windows database engine that cannot be had here.
// It hands the work to SQLite (Mono.Data.Sqlite): the database file named by "Data Source" is a SQLite file
// standing in for the .sdf. Only the members that 007 and LINQ to SQL call are here.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : DbConnection
    {
        private string connectionString;

        private string dataSource = string.Empty;

        internal SqliteConnection Inner { get; private set; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                // The other keys (Max Database Size and the like) have no meaning for SQLite and are left out.
                connectionString = value;
                dataSource = SqlCeEngine.DataSourceOf(value);
                Inner = new SqliteConnection("Data Source=" + dataSource);
            }
        }

        public override string Database { get { return string.Empty; } }

        public override string DataSource { get { return dataSource; } }

        public override string ServerVersion { get { return Inner.ServerVersion; } }

        public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : Inner.State; } }

        public override void Open() { Inner.Open(); }

        public override void Close() { if (Inner != null) Inner.Close(); }

        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException("A SQL Server Compact database is one file"); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return new SqlCeTransaction(this, Inner.BeginTransaction()); }

        protected override DbCommand CreateDbCommand() { return new SqlCeCommand(this, Inner.CreateCommand()); }
    }
}
