// Stand-in for System.Data.SqlServerCe (SQL Server Compact), a Windows database engine that cannot be had here.
// It keeps the connection string and state that its callers use; it opens no database file.
using System.Data;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : DbConnection
    {
        private ConnectionState state = ConnectionState.Closed;

        public override string ConnectionString { get; set; }

        public override string Database { get { return string.Empty; } }

        public override string DataSource { get { return string.Empty; } }

        public override string ServerVersion { get { return string.Empty; } }

        public override ConnectionState State { get { return state; } }

        public override void Open() { state = ConnectionState.Open; }

        public override void Close() { state = ConnectionState.Closed; }

        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException("SQL Server Compact is not available here"); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException("SQL Server Compact is not available here"); }

        protected override DbCommand CreateDbCommand() { throw new NotSupportedException("SQL Server Compact is not available here"); }
    }
}
