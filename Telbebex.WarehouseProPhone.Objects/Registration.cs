/*
 * Maps a Registration row for LINQ to SQL and data-contract serialization: a server-assigned ID, a
 * Code, company and contact strings, four bank fields, TaxNo and Bulstat, a nullable UserID with a
 * UserRealTime timestamp, IsDefault and Deleted held as nullable ints, and two free notes. All
 * properties share one setter pattern: compare with the backing field, and only on a difference
 * call NotifyPropertyChanging, store the value, and call NotifyPropertyChanged. No member computes
 * or validates anything, so any value, including null and empty strings, is stored as given. The
 * _version field, which is not a [DataMember], is the row version LINQ to SQL uses for its
 * concurrency check.
 */
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// [Table] has no Name, so LINQ to SQL uses the class name, Registration, as the table name.
    /// </summary>
    [Table]
    [DataContract]
    public class Registration : ObjectBase
    {
        /// <summary>
        /// AutoSync.OnInsert makes LINQ to SQL refresh this key from the database right after the
        /// row is inserted.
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
                    // NotifyPropertyChanging runs while _ID still holds the old value and
                    // NotifyPropertyChanged runs after the new one is stored, so a handler that
                    // reads ID sees the old key in the first call and the new key in the second.
                    this.NotifyPropertyChanging("ID");
                    this._ID = value;
                    this.NotifyPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// Code is independent of ID: the two change separately, and the setter does not check Code
        /// for uniqueness.
        /// </summary>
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
                // String != compares characters ordinally and case-sensitively, so replacing "A1"
                // with a separate "A1" instance raises nothing, while assigning "a1" raises both
                // calls.
                if ((this._Code != value))
                {
                    this.NotifyPropertyChanging("Code");
                    this._Code = value;
                    this.NotifyPropertyChanged("Code");
                }
            }
        }

        private string _Company;

        [DataMember]
        [Column]
        public string Company
        {
            get
            {
                return this._Company;
            }
            set
            {
                // null and "" are different under !=, so switching Company between null and an
                // empty string stores the new value and notifies each time.
                if ((this._Company != value))
                {
                    this.NotifyPropertyChanging("Company");
                    this._Company = value;
                    this.NotifyPropertyChanged("Company");
                }
            }
        }

        private string _MOL;

        [DataMember]
        [Column]
        public string MOL
        {
            get
            {
                return this._MOL;
            }
            set
            {
                if ((this._MOL != value))
                {
                    this.NotifyPropertyChanging("MOL");
                    this._MOL = value;
                    this.NotifyPropertyChanged("MOL");
                }
            }
        }

        private string _City;

        [DataMember]
        [Column]
        public string City
        {
            get
            {
                return this._City;
            }
            set
            {
                if ((this._City != value))
                {
                    this.NotifyPropertyChanging("City");
                    this._City = value;
                    this.NotifyPropertyChanged("City");
                }
            }
        }

        private string _Address;

        [DataMember]
        [Column]
        public string Address
        {
            get
            {
                return this._Address;
            }
            set
            {
                if ((this._Address != value))
                {
                    this.NotifyPropertyChanging("Address");
                    this._Address = value;
                    this.NotifyPropertyChanged("Address");
                }
            }
        }

        private string _Phone;

        [DataMember]
        [Column]
        public string Phone
        {
            get
            {
                return this._Phone;
            }
            set
            {
                if ((this._Phone != value))
                {
                    this.NotifyPropertyChanging("Phone");
                    this._Phone = value;
                    this.NotifyPropertyChanged("Phone");
                }
            }
        }

        private string _Fax;

        [DataMember]
        [Column]
        public string Fax
        {
            get
            {
                return this._Fax;
            }
            set
            {
                if ((this._Fax != value))
                {
                    this.NotifyPropertyChanging("Fax");
                    this._Fax = value;
                    this.NotifyPropertyChanged("Fax");
                }
            }
        }

        private string _eMail;

        [DataMember]
        [Column]
        public string eMail
        {
            get
            {
                return this._eMail;
            }
            set
            {
                if ((this._eMail != value))
                {
                    this.NotifyPropertyChanging("eMail");
                    this._eMail = value;
                    this.NotifyPropertyChanged("eMail");
                }
            }
        }

        private string _TaxNo;

        [DataMember]
        [Column]
        public string TaxNo
        {
            get
            {
                return this._TaxNo;
            }
            set
            {
                if ((this._TaxNo != value))
                {
                    this.NotifyPropertyChanging("TaxNo");
                    this._TaxNo = value;
                    this.NotifyPropertyChanged("TaxNo");
                }
            }
        }

        private string _Bulstat;

        [DataMember]
        [Column]
        public string Bulstat
        {
            get
            {
                return this._Bulstat;
            }
            set
            {
                if ((this._Bulstat != value))
                {
                    this.NotifyPropertyChanging("Bulstat");
                    this._Bulstat = value;
                    this.NotifyPropertyChanged("Bulstat");
                }
            }
        }

        private string _BankName;

        [DataMember]
        [Column]
        public string BankName
        {
            get
            {
                return this._BankName;
            }
            set
            {
                if ((this._BankName != value))
                {
                    this.NotifyPropertyChanging("BankName");
                    this._BankName = value;
                    this.NotifyPropertyChanged("BankName");
                }
            }
        }

        private string _BankCode;

        [DataMember]
        [Column]
        public string BankCode
        {
            get
            {
                return this._BankCode;
            }
            set
            {
                if ((this._BankCode != value))
                {
                    this.NotifyPropertyChanging("BankCode");
                    this._BankCode = value;
                    this.NotifyPropertyChanged("BankCode");
                }
            }
        }

        /// <summary>
        /// Account fields are strings, so leading zeros and spaces survive unchanged.
        /// </summary>
        private string _BankAcct;

        [DataMember]
        [Column]
        public string BankAcct
        {
            get
            {
                return this._BankAcct;
            }
            set
            {
                if ((this._BankAcct != value))
                {
                    this.NotifyPropertyChanging("BankAcct");
                    this._BankAcct = value;
                    this.NotifyPropertyChanged("BankAcct");
                }
            }
        }

        private string _BankVATAcct;

        [DataMember]
        [Column]
        public string BankVATAcct
        {
            get
            {
                return this._BankVATAcct;
            }
            set
            {
                if ((this._BankVATAcct != value))
                {
                    this.NotifyPropertyChanging("BankVATAcct");
                    this._BankVATAcct = value;
                    this.NotifyPropertyChanged("BankVATAcct");
                }
            }
        }

        /// <summary>
        /// The lifted != treats null and 0 as different and two nulls as equal, so setting UserID
        /// from null to 0 notifies, while setting null over null does not.
        /// </summary>
        private System.Nullable<int> _UserID;

        [DataMember]
        [Column]
        public System.Nullable<int> UserID
        {
            get
            {
                return this._UserID;
            }
            set
            {
                if ((this._UserID != value))
                {
                    this.NotifyPropertyChanging("UserID");
                    this._UserID = value;
                    this.NotifyPropertyChanged("UserID");
                }
            }
        }

        /// <summary>
        /// Set independently of UserID; nothing here keeps the two in step.
        /// </summary>
        private System.Nullable<System.DateTime> _UserRealTime;

        [DataMember]
        [Column]
        public System.Nullable<System.DateTime> UserRealTime
        {
            get
            {
                return this._UserRealTime;
            }
            set
            {
                // Nullable DateTime equality compares only ticks, so a value with the same ticks
                // but a different DateTimeKind counts as equal and is not stored; the old Kind
                // stays.
                if ((this._UserRealTime != value))
                {
                    this.NotifyPropertyChanging("UserRealTime");
                    this._UserRealTime = value;
                    this.NotifyPropertyChanged("UserRealTime");
                }
            }
        }

        /// <summary>
        /// An int?, not a bool; this class gives no meaning to its values, so 0, 1, any other int
        /// and null are all kept as assigned.
        /// </summary>
        private System.Nullable<int> _IsDefault;

        [DataMember]
        [Column]
        public System.Nullable<int> IsDefault
        {
            get
            {
                return this._IsDefault;
            }
            set
            {
                if ((this._IsDefault != value))
                {
                    this.NotifyPropertyChanging("IsDefault");
                    this._IsDefault = value;
                    this.NotifyPropertyChanged("IsDefault");
                }
            }
        }

        private string _Note1;

        [DataMember]
        [Column]
        public string Note1
        {
            get
            {
                return this._Note1;
            }
            set
            {
                if ((this._Note1 != value))
                {
                    this.NotifyPropertyChanging("Note1");
                    this._Note1 = value;
                    this.NotifyPropertyChanged("Note1");
                }
            }
        }

        private string _Note2;

        [DataMember]
        [Column]
        public string Note2
        {
            get
            {
                return this._Note2;
            }
            set
            {
                if ((this._Note2 != value))
                {
                    this.NotifyPropertyChanging("Note2");
                    this._Note2 = value;
                    this.NotifyPropertyChanged("Note2");
                }
            }
        }

        /// <summary>
        /// Stored as a plain value; nothing in this class hides or skips a row because Deleted is
        /// set.
        /// </summary>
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
        /// Without [DataMember] the row version stays out of serialized copies, so an object
        /// rebuilt by the serializer arrives with _version unset.
        /// </summary>
        [Column(IsVersion = true)]
        private System.Data.Linq.Binary _version;
    }
}
