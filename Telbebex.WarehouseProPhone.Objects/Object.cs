/*
 * Holds one row of a LINQ to SQL table named after the class, since [Table] gives no name, and
 * makes it serializable through its data-contract members. Each public property wraps a private
 * field, and its setter acts only when the new value differs from the stored one: it calls
 * NotifyPropertyChanging, assigns the value, then calls NotifyPropertyChanged, all inherited from
 * ObjectBase. The private version field is the concurrency column, but it has no DataMember, so
 * serialized copies leave it out.
 */
using System;
using System.Runtime.Serialization;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Telbebex.WarehouseProPhone.Objects
{
    // Дефиниране на таблицата, към която е свързан обекта.
    [Table]
    [DataContract]
    public class Object : ObjectBase
    {

        /// <summary>
        /// Key backing field; it is 0 on a new instance until it is assigned or refreshed from the
        /// inserted row.
        /// </summary>
        private int _ID;

        private string _Code;

        private string _Name;

        private string _Name2;

        private System.Nullable<int> _PriceGroup;

        private System.Nullable<int> _IsVeryUsed;

        private System.Nullable<int> _GroupID;

        private System.Nullable<int> _Deleted;

        /// <summary>
        /// Row version that LINQ to SQL compares on update and delete to detect a row changed since
        /// it was read; nothing in this class writes it.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;

        /// <summary>
        /// DbType gives the column definition used when the schema is generated; AutoSync.OnInsert
        /// makes the data context copy the stored key back into this property after insert.
        /// </summary>
        [DataMember]
        [Column(CanBeNull = false, IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL")]
        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                // Assigning the value already held, for example 7 over 7, returns without raising
                // either notification.
                if ((this._ID != value))
                {
                    // The changing notification runs while the field still holds the old value,
                    // and the changed notification runs only after the new one is stored.
                    this.NotifyPropertyChanging("ID");
                    this._ID = value;
                    this.NotifyPropertyChanged("ID");
                }
            }
        }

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
                // String != compares contents and is case-sensitive, so "abc" over "ABC" is a
                // change, while an equal string in a different instance raises nothing.
                if ((this._Code != value))
                {
                    this.NotifyPropertyChanging("Code");
                    this._Code = value;
                    this.NotifyPropertyChanged("Code");
                }
            }
        }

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

        [DataMember]
        [Column]
        public string Name2
        {
            get
            {
                return this._Name2;
            }
            set
            {
                if ((this._Name2 != value))
                {
                    this.NotifyPropertyChanging("Name2");
                    this._Name2 = value;
                    this.NotifyPropertyChanged("Name2");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> PriceGroup
        {
            get
            {
                return this._PriceGroup;
            }
            set
            {
                // Lifted int? comparison treats null over null as equal and stays silent, while
                // null over 3, or 3 over null, counts as a change.
                if ((this._PriceGroup != value))
                {
                    this.NotifyPropertyChanging("PriceGroup");
                    this._PriceGroup = value;
                    this.NotifyPropertyChanged("PriceGroup");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> IsVeryUsed
        {
            get
            {
                return this._IsVeryUsed;
            }
            set
            {
                if ((this._IsVeryUsed != value))
                {
                    this.NotifyPropertyChanging("IsVeryUsed");
                    this._IsVeryUsed = value;
                    this.NotifyPropertyChanged("IsVeryUsed");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> GroupID
        {
            get
            {
                return this._GroupID;
            }
            set
            {
                if ((this._GroupID != value))
                {
                    this.NotifyPropertyChanging("GroupID");
                    this._GroupID = value;
                    this.NotifyPropertyChanged("GroupID");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> Deleted
        {
            get
            {
                return this._Deleted;
            }
            set
            {
                if ((this._Deleted != value))
                {
                    this.NotifyPropertyChanging("Deleted");
                    this._Deleted = value;
                    this.NotifyPropertyChanged("Deleted");
                }
            }
        }
    }
}
