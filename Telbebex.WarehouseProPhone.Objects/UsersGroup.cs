/*
 * Maps a UsersGroup row for LINQ to SQL and data-contract serialization: a server-assigned ID, a
 * Code and a Name, with setters that call NotifyPropertyChanging and NotifyPropertyChanged only
 * when the value actually changes. The _version field is the row-version column that LINQ to SQL
 * checks on update and delete.
 */
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    [Table]
    [DataContract]
    public class UsersGroup : ObjectBase
    {
        /// <summary>
        /// With AutoSync.OnInsert, LINQ to SQL refreshes this key from the database after an
        /// insert.
        /// </summary>
        private int _ID;

        /// <summary>
        /// The server's key. It is inserted as it is, also into the phone's download file, where
        /// other rows refer to it; it is not generated there.
        /// </summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        [DataMember]
        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                if ((this._ID != value))
                {
                    this.NotifyPropertyChanging("ID");
                    this._ID = value;
                    this.NotifyPropertyChanged("ID");
                }
            }
        }

        private string _Code;

        [DataMember]
        [Column]
        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                // Code and Name are compared as strings, so a change of case alone counts as a
                // change and is stored.
                if ((this._Code != value))
                {
                    this.NotifyPropertyChanging("Code");
                    this._Code = value;
                    this.NotifyPropertyChanged("Code");
                }
            }
        }

        private string _Name;

        [DataMember]
        [Column]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                if ((this._Name != value))
                {
                    this.NotifyPropertyChanging("Name");
                    this._Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Not serialized, since it lacks [DataMember].
        /// </summary>
        [Column(IsVersion = true)]
        private System.Data.Linq.Binary _version;
    }
}
