/*
 * Maps a User row for LINQ to SQL and data-contract serialization, with a server-assigned ID, a
 * Code, Name and Name2, nullable ints IsVeryUsed, GroupID, UserLevel and Deleted, a Password
 * string and a CardNumber. Setters call NotifyPropertyChanging and NotifyPropertyChanged only when
 * the new value differs from the stored one. Users can be ordered through IComparable<User>, which
 * compares Name alone, and the row-version field is left out of serialization.
 */
using System;
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    [Table]
    [DataContract]
    public class User : ObjectBase, IComparable<User>
    {
        /// <summary>
        /// Because of AutoSync.OnInsert, LINQ to SQL refreshes ID from the database after the row
        /// is inserted.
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

        private string _Name2;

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

        /// <summary>
        /// An int?, not a bool; any int or null is stored without interpretation.
        /// </summary>
        private System.Nullable<int> _IsVeryUsed;

        [DataMember]
        [Column]
        public System.Nullable<int> IsVeryUsed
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

        /// <summary>
        /// A plain nullable int with no association attribute, so LINQ to SQL loads no group object
        /// through it.
        /// </summary>
        private System.Nullable<int> _GroupID;

        [DataMember]
        [Column]
        public System.Nullable<int> GroupID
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

        private string _Password;

        [DataMember]
        [Column]
        public string Password
        {
            get
            {
                return this._Password;
            }
            set
            {
                if ((this._Password != value))
                {
                    this.NotifyPropertyChanging("Password");
                    this._Password = value;
                    this.NotifyPropertyChanged("Password");
                }
            }
        }

        /// <summary>
        /// No range check: negative or large levels are stored as given.
        /// </summary>
        private System.Nullable<int> _UserLevel;

        [DataMember]
        [Column]
        public System.Nullable<int> UserLevel
        {
            get
            {
                return this._UserLevel;
            }
            set
            {
                if ((this._UserLevel != value))
                {
                    this.NotifyPropertyChanging("UserLevel");
                    this._UserLevel = value;
                    this.NotifyPropertyChanged("UserLevel");
                }
            }
        }

        private System.Nullable<int> _Deleted;

        [DataMember]
        [Column]
        public System.Nullable<int> Deleted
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

        /// <summary>
        /// Held as a string, so leading zeros are kept exactly as assigned.
        /// </summary>
        private string _CardNumber;

        [DataMember]
        [Column]
        public string CardNumber
        {
            get
            {
                return this._CardNumber;
            }
            set
            {
                if ((this._CardNumber != value))
                {
                    this.NotifyPropertyChanging("CardNumber");
                    this._CardNumber = value;
                    this.NotifyPropertyChanged("CardNumber");
                }
            }
        }

        /// <summary>
        /// Not a [DataMember]; LINQ to SQL uses it to detect whether the row changed since it was
        /// read.
        /// </summary>
        [Column(IsVersion = true)]
        private System.Data.Linq.Binary _version;

        /// <summary>
        /// Name is the only key: ID, Code and Name2 are ignored, so two users with the same name
        /// compare as 0, and List.Sort, being unstable, may order them either way. For example,
        /// "Bob" against a null Name compares "bob" with "", which is positive, so the unnamed user
        /// sorts first; ToLower uses the current culture.
        /// </summary>
        public int CompareTo(User other)
        {
            if (other == null)
            {
                // A non-null user compared against null returns -1, so it sorts before the null
                // entry.
                return -1;
            }

            // Compares lower-cased names, so "anna" and "Anna" are equal; a null Name sorts as an
            // empty name.
            return (this.Name ?? string.Empty).ToLower().CompareTo((other.Name ?? string.Empty).ToLower());
        }
    }
}
