/*
 * Holds the application settings: a connection string, a language and a list of allowed devices,
 * with a change notice from each setter. The server, user, password and database values are not
 * stored separately. They are parsed out of the connection string on every read, so they always
 * follow the current ConnectionString.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Telbebex.WarehouseProPhone.Objects
{
    public class Settings: ObjectBase
    {
        private string connectionString;
        private Languages language;
        private List<Device> allowedDevices;

        public string ConnectionString
        {
            get
            {
                return connectionString;
            }
            set
            {
                if (value != this.connectionString)
                {
                    this.connectionString = value;
                    this.NotifyPropertyChanged("ConnectionString");
                }
            }
        }

        public Languages Language
        {
            get
            {
                return language;
            }
            set
            {
                if (value != this.language)
                {
                    this.language = value;
                    this.NotifyPropertyChanged("Language");
                }
            }
        }

        /// <summary>The parts of ConnectionString that the configuration program shows; not serialized.</summary>
        public string SqlServerName { get { return ConnectionStringBuilder().DataSource; } }

        public string SqlUserName { get { return ConnectionStringBuilder().UserID; } }

        public string SqlPassword { get { return ConnectionStringBuilder().Password; } }

        public string SelectedSQLDataBase { get { return ConnectionStringBuilder().InitialCatalog; } }

        /// <summary>
        /// A null connection string is parsed as empty, which gives empty parts instead of an
        /// exception; a malformed string still makes the builder throw.
        /// </summary>
        private SqlConnectionStringBuilder ConnectionStringBuilder()
        {
            return new SqlConnectionStringBuilder(connectionString ?? string.Empty);
        }

        public List<Device> AllowedDevices
        {
            get
            {
                return allowedDevices;
            }
            set
            {
                // Only replacing the list raises a notice; adding or removing devices in the same
                // list goes unnoticed here.
                if (value != this.allowedDevices)
                {
                    this.allowedDevices = value;
                    this.NotifyPropertyChanged("AllowedDevices");
                }
            }
        }
    }
}
