using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Telbebex.WarehouseProPhone.Objects;

namespace Telbebex.WarehouseProPhone.SqlServerDataManagement
{
    public partial class SqlServerWarehouseProPhoneDataManager
    {
        private const string NotDeleted = "([Deleted] IS NULL OR [Deleted] = 0)";

        private readonly string connectionString;
        private readonly Languages language;

        public SqlServerWarehouseProPhoneDataManager(string connectionString, Languages language)
        {
            this.connectionString = connectionString;
            this.language = language;
        }

        /// <summary>Writes a number the way T-SQL reads it, whatever the current culture.</summary>
        private static string DoubleToInvariant(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static SqlParameter Parameter(string name, object value)
        {
            return new SqlParameter(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// Runs a command on the caller's connection and transaction, or on a connection of its
        /// own when the caller gives none.
        /// </summary>
        private TResult Execute<TResult>(string sql, Func<SqlCommand, TResult> work, SqlConnection connection, SqlTransaction trans, params SqlParameter[] parameters)
        {
            SqlConnection conn = connection ?? new SqlConnection(connectionString);
            try
            {
                using (SqlCommand cmd = new SqlCommand(sql, conn, trans))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddRange(parameters);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    return work(cmd);
                }
            }
            finally
            {
                if (connection == null)
                    conn.Dispose();
            }
        }

        private object ReadScalar(string sql, params SqlParameter[] parameters)
        {
            return Execute(sql, cmd => cmd.ExecuteScalar(), null, null, parameters);
        }

        private int ReadCount(string sql, params SqlParameter[] parameters)
        {
            return Convert.ToInt32(ReadScalar(sql, parameters), CultureInfo.InvariantCulture);
        }

        /// <summary>Reads rows into entities, matching columns to the entity's mapped properties by name.</summary>
        private List<T> ReadEntities<T>(string sql, params SqlParameter[] parameters) where T : new()
        {
            return ReadEntities<T>(sql, null, null, parameters);
        }

        private List<T> ReadEntities<T>(string sql, SqlConnection connection, SqlTransaction trans, params SqlParameter[] parameters) where T : new()
        {
            return Execute(sql, cmd =>
            {
                List<T> result = new List<T>();
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    Dictionary<string, PropertyInfo> properties = typeof(T).GetProperties()
                        .Where(p => p.CanWrite && p.IsDefined(typeof(ColumnAttribute), false))
                        .ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
                    while (reader.Read())
                    {
                        T item = new T();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            PropertyInfo property;
                            if (reader.IsDBNull(i) || !properties.TryGetValue(reader.GetName(i), out property))
                                continue;
                            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                            property.SetValue(item, Convert.ChangeType(reader.GetValue(i), type, CultureInfo.InvariantCulture));
                        }
                        result.Add(item);
                    }
                }
                return result;
            }, connection, trans, parameters);
        }

        private T ReadEntity<T>(string sql, params SqlParameter[] parameters) where T : class, new()
        {
            return ReadEntities<T>(sql, parameters).FirstOrDefault();
        }

        private static List<PropertyInfo> MappedProperties(Type type)
        {
            return type.GetProperties().Where(p => p.CanRead && p.IsDefined(typeof(ColumnAttribute), false)).ToList();
        }

        /// <summary>Inserts the entity's mapped columns but ID, which the table gives, and returns the new ID.</summary>
        private int InsertEntity(string table, object entity, SqlConnection connection = null, SqlTransaction trans = null)
        {
            List<PropertyInfo> columns = MappedProperties(entity.GetType()).Where(p => p.Name != "ID").ToList();
            string sql = "INSERT INTO [" + table + "] (" + string.Join(", ", columns.Select(c => "[" + c.Name + "]")) + ") VALUES ("
                + string.Join(", ", columns.Select(c => "@" + c.Name)) + "); SELECT SCOPE_IDENTITY()";
            return Convert.ToInt32(Execute(sql, cmd => cmd.ExecuteScalar(), connection, trans, columns.Select(c => Parameter("@" + c.Name, c.GetValue(entity))).ToArray()),
                CultureInfo.InvariantCulture);
        }

        /// <summary>Writes the entity's mapped columns over the row with its ID; returns whether there was one.</summary>
        private bool UpdateEntity(string table, object entity, SqlConnection connection = null, SqlTransaction trans = null)
        {
            List<PropertyInfo> columns = MappedProperties(entity.GetType());
            string sql = "UPDATE [" + table + "] SET " + string.Join(", ", columns.Where(c => c.Name != "ID").Select(c => "[" + c.Name + "] = @" + c.Name)) + " WHERE [ID] = @ID";
            return Execute(sql, cmd => cmd.ExecuteNonQuery(), connection, trans, columns.Select(c => Parameter("@" + c.Name, c.GetValue(entity))).ToArray()) > 0;
        }

        /// <summary>The page "part" (from 0, as the chunks of the phone data) of packageSize items; part -1 or packageSize -1 means all.</summary>
        private static IEnumerable<T> Page<T>(IEnumerable<T> items, int part, int packageSize)
        {
            if (part == -1 || packageSize == -1)
                return items;
            return items.Skip(part * packageSize).Take(packageSize);
        }

        /// <summary>
        /// The condition that keeps rows of a locked group and of the groups under it (their codes
        /// begin with the locked group's code); none when lockedGroup is null.
        /// </summary>
        private string GroupCondition(string groupsTable, int? lockedGroup, List<SqlParameter> parameters)
        {
            if (lockedGroup == null)
                return "1 = 1";

            string code = Convert.ToString(ReadScalar("SELECT [Code] FROM [" + groupsTable + "] WHERE [ID] = @lockedGroup", Parameter("@lockedGroup", lockedGroup)), CultureInfo.InvariantCulture);
            parameters.Add(Parameter("@lockedGroup", lockedGroup));
            if (string.IsNullOrEmpty(code))
                return "[GroupID] = @lockedGroup";

            parameters.Add(Parameter("@lockedGroupCode", code.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace("[", "\\[") + "%"));
            return "[GroupID] IN (SELECT [ID] FROM [" + groupsTable + "] WHERE [ID] = @lockedGroup OR [Code] LIKE @lockedGroupCode ESCAPE '\\')";
        }

        /// <summary>The condition that keeps rows whose column names a good or partner of the locked group; none when lockedGroup is null.</summary>
        private string GroupMemberCondition(string column, string table, string groupsTable, int? lockedGroup, List<SqlParameter> parameters)
        {
            return lockedGroup == null ? "1 = 1" : "[" + column + "] IN (SELECT [ID] FROM [" + table + "] WHERE " + GroupCondition(groupsTable, lockedGroup, parameters) + ")";
        }
    }
}
