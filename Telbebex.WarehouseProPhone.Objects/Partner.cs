/*
 * Partner rows are mapped for LINQ to SQL and for DataContract serialization: each public property
 * is both a database column and a serialized member, backed by its own private field. Every setter
 * compares the new value with the field and, only when they differ, calls the ObjectBase changing
 * hook, stores the value, then calls the changed hook with the property's name. A private version
 * column is used by LINQ to SQL to detect conflicting updates. CompareTo orders partners by
 * Company, ignoring case, so lists of partners can be sorted.
 */
using System;
using System.Runtime.Serialization;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;

namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// Table with no Name maps the class to a table named after the class. The bare DataContract
    /// means only members marked DataMember are serialized, so the private fields and the version
    /// column stay out of the serialized form.
    /// </summary>
    [DataContract()]
    [Table()]
    public class Partner : ObjectBase, IComparable<Partner>
    {
        /// <summary>
        /// The ID column names no Storage field, so LINQ to SQL reads and writes ID through the
        /// property. Loading a row therefore runs this setter and its hooks like any other
        /// assignment.
        /// </summary>
        private int _ID;

        /// <summary>
        /// Because this member is marked IsVersion, LINQ to SQL puts this value, with the key, in
        /// the WHERE clause of updates and deletes and refreshes it after each insert and update.
        /// If another change has altered the row, SubmitChanges reports a conflict. The field is
        /// private and has no DataMember, so it is not serialized, and a deserialized copy holds
        /// null here.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;

        /// <summary>
        /// As primary key, ID lets LINQ to SQL keep one tracked object per row. AutoSync.OnInsert
        /// copies the stored value back into ID after an insert, so code reading ID after
        /// SubmitChanges sees what the database kept.
        /// </summary>
        [DataMember()]
        [Column(CanBeNull = false, AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int ID
        {
            get { return this._ID; }
            // DataContractSerializer fills DataMember properties through their setters without
            // running a constructor. Deserializing a Partner therefore calls these hooks for each
            // member whose incoming value differs from the field's default.
            set
            {
                // Equal values are skipped, so assigning the ID it already holds raises neither
                // notification.
                if (this._ID != value)
                {
                    // The changing hook runs while _ID still holds the old value, and the changed
                    // hook runs after the new one is stored. Swapping these steps would let
                    // listeners of the first hook already see the new value.
                    this.NotifyPropertyChanging("ID");
                    this._ID = value;
                    this.NotifyPropertyChanged("ID");
                }
            }
        }

        private string _Code;

        /// <summary>
        /// Column with no arguments maps to a column named after the property, here Code. Nulls are
        /// allowed, and the database type is inferred from string.
        /// </summary>
        [DataMember()]
        [Column()]
        public string Code
        {
            get { return this._Code; }
            set
            {
                // String != compares text ordinally. Setting "ACME" over "ACME" does nothing,
                // while "acme" over "ACME", or "" over null, raises both notifications.
                if ((this._Code != value))
                {
                    this.NotifyPropertyChanging("Code");
                    this._Code = value;
                    this.NotifyPropertyChanged("Code");
                }
            }
        }

        private string _Company;

        [DataMember()]
        [Column()]
        public string Company
        {
            get { return this._Company; }
            set
            {
                if ((this._Company != value))
                {
                    this.NotifyPropertyChanging("Company");
                    this._Company = value;
                    this.NotifyPropertyChanged("Company");
                }
            }
        }

        private string _Company2;

        [DataMember()]
        [Column()]
        public string Company2
        {
            get { return this._Company2; }
            set
            {
                if ((this._Company2 != value))
                {
                    this.NotifyPropertyChanging("Company2");
                    this._Company2 = value;
                    this.NotifyPropertyChanged("Company2");
                }
            }
        }

        /// <summary>
        /// MOL and MOL2, like the other numbered pairs such as Company2 and City2, are separate
        /// columns; nothing in this class copies one into the other or checks them against each
        /// other.
        /// </summary>
        private string _MOL;

        [DataMember()]
        [Column()]
        public string MOL
        {
            get { return this._MOL; }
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

        private string _MOL2;

        [DataMember()]
        [Column()]
        public string MOL2
        {
            get { return this._MOL2; }
            set
            {
                if ((this._MOL2 != value))
                {
                    this.NotifyPropertyChanging("MOL2");
                    this._MOL2 = value;
                    this.NotifyPropertyChanged("MOL2");
                }
            }
        }

        private string _City;

        [DataMember()]
        [Column()]
        public string City
        {
            get { return this._City; }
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

        private string _City2;

        [DataMember()]
        [Column()]
        public string City2
        {
            get { return this._City2; }
            set
            {
                if ((this._City2 != value))
                {
                    this.NotifyPropertyChanging("City2");
                    this._City2 = value;
                    this.NotifyPropertyChanged("City2");
                }
            }
        }

        private string _Address;

        [DataMember()]
        [Column()]
        public string Address
        {
            get { return this._Address; }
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

        private string _Address2;

        [DataMember()]
        [Column()]
        public string Address2
        {
            get { return this._Address2; }
            set
            {
                if ((this._Address2 != value))
                {
                    this.NotifyPropertyChanging("Address2");
                    this._Address2 = value;
                    this.NotifyPropertyChanged("Address2");
                }
            }
        }

        private string _Phone;

        [DataMember()]
        [Column()]
        public string Phone
        {
            get { return this._Phone; }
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

        private string _Phone2;

        [DataMember()]
        [Column()]
        public string Phone2
        {
            get { return this._Phone2; }
            set
            {
                if ((this._Phone2 != value))
                {
                    this.NotifyPropertyChanging("Phone2");
                    this._Phone2 = value;
                    this.NotifyPropertyChanged("Phone2");
                }
            }
        }

        private string _Fax;

        [DataMember()]
        [Column()]
        public string Fax
        {
            get { return this._Fax; }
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

        /// <summary>
        /// The property is EMail while its field is _eMail. The column takes the property's name,
        /// EMail, and the hooks receive "EMail", so code that looks this member up by name must use
        /// that spelling.
        /// </summary>
        [DataMember()]
        [Column()]
        public string EMail
        {
            get { return this._eMail; }
            set
            {
                if ((this._eMail != value))
                {
                    this.NotifyPropertyChanging("EMail");
                    this._eMail = value;
                    this.NotifyPropertyChanged("EMail");
                }
            }
        }

        private string _TaxNo;

        [DataMember()]
        [Column()]
        public string TaxNo
        {
            get { return this._TaxNo; }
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

        [DataMember()]
        [Column()]
        public string Bulstat
        {
            get { return this._Bulstat; }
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

        [DataMember()]
        [Column()]
        public string BankName
        {
            get { return this._BankName; }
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

        [DataMember()]
        [Column()]
        public string BankCode
        {
            get { return this._BankCode; }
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

        private string _BankAcct;

        [DataMember()]
        [Column()]
        public string BankAcct
        {
            get { return this._BankAcct; }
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

        private string _BankVATName;

        [DataMember()]
        [Column()]
        public string BankVATName
        {
            get { return this._BankVATName; }
            set
            {
                if ((this._BankVATName != value))
                {
                    this.NotifyPropertyChanging("BankVATName");
                    this._BankVATName = value;
                    this.NotifyPropertyChanged("BankVATName");
                }
            }
        }

        private string _BankVATCode;

        [DataMember()]
        [Column()]
        public string BankVATCode
        {
            get { return this._BankVATCode; }
            set
            {
                if ((this._BankVATCode != value))
                {
                    this.NotifyPropertyChanging("BankVATCode");
                    this._BankVATCode = value;
                    this.NotifyPropertyChanged("BankVATCode");
                }
            }
        }

        private string _BankVATAcct;

        [DataMember()]
        [Column()]
        public string BankVATAcct
        {
            get { return this._BankVATAcct; }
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

        private Nullable<int> _PriceGroup;

        [DataMember()]
        [Column()]
        public Nullable<int> PriceGroup
        {
            get { return this._PriceGroup; }
            set
            {
                // != on Nullable<int> is lifted: null against null counts as equal and skips the
                // hooks, while null against 0 differs. So clearing a PriceGroup of 0 to null
                // raises both notifications.
                if ((this._PriceGroup != value))
                {
                    this.NotifyPropertyChanging("PriceGroup");
                    this._PriceGroup = value;
                    this.NotifyPropertyChanged("PriceGroup");
                }
            }
        }

        private Nullable<double> _Discount;

        [DataMember()]
        [Column()]
        public Nullable<double> Discount
        {
            get { return this._Discount; }
            set
            {
                // Doubles are compared exactly. NaN never equals itself, so assigning NaN when the
                // field already holds NaN runs both hooks every time. A computed 0.1 + 0.2 stored
                // over 0.3 also counts as a change.
                if ((this._Discount != value))
                {
                    this.NotifyPropertyChanging("Discount");
                    this._Discount = value;
                    this.NotifyPropertyChanged("Discount");
                }
            }
        }

        private Nullable<short> _Type;

        [DataMember()]
        [Column()]
        public Nullable<short> Type
        {
            get { return this._Type; }
            set
            {
                if ((this._Type != value))
                {
                    this.NotifyPropertyChanging("Type");
                    this._Type = value;
                    this.NotifyPropertyChanged("Type");
                }
            }
        }

        private Nullable<short> _IsVeryUsed;

        [DataMember()]
        [Column()]
        public Nullable<short> IsVeryUsed
        {
            get { return this._IsVeryUsed; }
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

        private Nullable<int> _UserID;

        [DataMember()]
        [Column()]
        public Nullable<int> UserID
        {
            get { return this._UserID; }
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

        private Nullable<int> _GroupID;

        [DataMember()]
        [Column()]
        public Nullable<int> GroupID
        {
            get { return this._GroupID; }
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

        private Nullable<System.DateTime> _UserRealTime;

        [DataMember()]
        [Column()]
        public Nullable<System.DateTime> UserRealTime
        {
            get { return this._UserRealTime; }
            set
            {
                // DateTime equality compares ticks only and ignores Kind. Assigning the same clock
                // time marked Utc over one marked Local counts as unchanged, and the stored Kind
                // stays as it was.
                if ((this._UserRealTime != value))
                {
                    this.NotifyPropertyChanging("UserRealTime");
                    this._UserRealTime = value;
                    this.NotifyPropertyChanged("UserRealTime");
                }
            }
        }

        private Nullable<int> _Deleted;

        [DataMember()]
        [Column()]
        public Nullable<int> Deleted
        {
            get { return this._Deleted; }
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

        private string _CardNumber;

        [DataMember()]
        [Column()]
        public string CardNumber
        {
            get { return this._CardNumber; }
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

        private string _Note1;

        [DataMember()]
        [Column()]
        public string Note1
        {
            get { return this._Note1; }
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

        [DataMember()]
        [Column()]
        public string Note2
        {
            get { return this._Note2; }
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

        private Nullable<int> _PaymentDays;

        [DataMember()]
        [Column()]
        public Nullable<int> PaymentDays
        {
            get { return this._PaymentDays; }
            set
            {
                if ((this._PaymentDays != value))
                {
                    this.NotifyPropertyChanging("PaymentDays");
                    this._PaymentDays = value;
                    this.NotifyPropertyChanged("PaymentDays");
                }
            }
        }

        /// <summary>
        /// Unlike the other columns here, IsNew is a plain int. A new Partner holds 0 until it is
        /// set, and a row with null in this column cannot be loaded into it.
        /// </summary>
        private int _IsNew;

        [DataMember()]
        [Column()]
        public int IsNew
        {
            get { return this._IsNew; }
            set
            {
                if ((this._IsNew != value))
                {
                    this.NotifyPropertyChanging("IsNew");
                    this._IsNew = value;
                    this.NotifyPropertyChanged("IsNew");
                }
            }
        }

        /// <summary>
        /// Orders partners for List.Sort and other IComparable callers by Company. ToLower and
        /// string.CompareTo both follow the current culture, so the order of names with letters
        /// beyond plain ASCII can vary with the thread's culture. Example: this.Company "beta"
        /// against other.Company "Acme" compares "beta" with "acme" and returns a positive number,
        /// so Acme sorts first.
        /// </summary>
        public int CompareTo(Partner other)
        {
            // Returning -1 for a null other places this partner before it; a null Company on
            // either side is handled in the return below, not here.
            if (other == null)
            {
                return -1;
            }
            // A partner with no Company sorts as an empty name. Names that differ only in case
            // return zero, and List.Sort keeps no fixed order between equal items.
            return (this.Company ?? string.Empty).ToLower().CompareTo((other.Company ?? string.Empty).ToLower());
        }
    }
}
