// Stand-in (see SqlCeConnection): a SQLite command. The bare IDENTITY that LINQ to SQL writes in a CREATE TABLE,
// which SQLite refuses, is dropped.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : DbCommand
    {
        private SqlCeConnection connection;

        private SqlCeTransaction transaction;

        private readonly SqliteCommand inner;

        internal SqlCeCommand(SqlCeConnection connection, SqliteCommand inner)
        {
            this.connection = connection;
            this.inner = inner;
        }

        public override string CommandText
        {
            get { return inner.CommandText; }
            set
            {
                string text = value ?? string.Empty;
                if (text.TrimStart().StartsWith("CREATE TABLE", StringComparison.OrdinalIgnoreCase))
                    text = Regex.Replace(text, @"\s+IDENTITY\b", string.Empty, RegexOptions.IgnoreCase);
                inner.CommandText = text;
            }
        }

        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }

        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (SqlCeConnection)value;
                inner.Connection = connection == null ? null : connection.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set
            {
                transaction = (SqlCeTransaction)value;
                inner.Transaction = transaction == null ? null : transaction.Inner;
            }
        }

        public override bool DesignTimeVisible { get { return false; } set { } }

        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }

        public override void Cancel() { inner.Cancel(); }

        /// <summary>
        /// Parameters here are SQLite's own, both the ones made and the collection, not
        /// SqlCeParameter objects as in SQL Server Compact.
        /// </summary>
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return new SqlCeDataReader(inner.ExecuteReader(behavior)); }

        public override int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }

        public override object ExecuteScalar() { return inner.ExecuteScalar(); }

        public override void Prepare() { inner.Prepare(); }
    }
}
