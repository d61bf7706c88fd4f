/*
 * Maps a price rule row for LINQ to SQL and for data-contract serialization, with a
 * server-assigned ID, a Name, a Formula string, an Enabled flag and an int Priority. Every
 * property setter compares the incoming value with its backing field, and only when they differ
 * calls NotifyPropertyChanging, stores the value, then calls NotifyPropertyChanged, so assigning
 * an equal value raises neither call. The _version field is the row-version column that LINQ to
 * SQL checks for concurrency when it updates or deletes the row.
 */
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// [Table] has no Name, so LINQ to SQL uses the class name as the table name; [DataContract]
    /// limits serialization to members marked [DataMember].
    /// </summary>
    [Table]
    [DataContract]
    public class PriceRule : ObjectBase
    {
        /// <summary>
        /// With AutoSync.OnInsert, LINQ to SQL reads the key back from the database after an
        /// insert, so after a submit the property holds the stored value.
        /// </summary>
        private int _ID;

        /// <summary>
        /// The server's key. It is inserted as it is, also into the phone's download file, where
        /// other rows refer to it; it is not generated there.
        /// </summary>
        [DataMember]
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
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

        private string _Formula;

        [DataMember]
        [Column]
        public string Formula
        {
            get
            {
                return this._Formula;
            }
            set
            {
                if ((this._Formula != value))
                {
                    this.NotifyPropertyChanging("Formula");
                    this._Formula = value;
                    this.NotifyPropertyChanged("Formula");
                }
            }
        }

        private bool _Enabled;

        [DataMember]
        [Column]
        public bool Enabled
        {
            get
            {
                return this._Enabled;
            }
            set
            {
                if ((this._Enabled != value))
                {
                    this.NotifyPropertyChanging("Enabled");
                    this._Enabled = value;
                    this.NotifyPropertyChanged("Enabled");
                }
            }
        }

        private int _Priority;

        [DataMember]
        [Column]
        public int Priority
        {
            get
            {
                return this._Priority;
            }
            set
            {
                if ((this._Priority != value))
                {
                    this.NotifyPropertyChanging("Priority");
                    this._Priority = value;
                    this.NotifyPropertyChanged("Priority");
                }
            }
        }

        /// <summary>
        /// Carries no [DataMember], so the row version is left out when the object is serialized
        /// and is filled only on the LINQ to SQL side.
        /// </summary>
        [Column(IsVersion = true)]
        private System.Data.Linq.Binary _version;
    }
}
