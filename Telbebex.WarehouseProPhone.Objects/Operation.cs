/*
 * Holds one row of a LINQ to SQL table named after the class: an integer key, twenty-two further
 * columns and a row version. Every column except the version is a data-contract member. Of the
 * twenty-two, Lot and Note are strings and the rest are nullable value types, so a new instance
 * reads null in each until it is assigned or loaded. Each setter compares the incoming value with
 * its backing field and, only on a difference, calls NotifyPropertyChanging, stores the value and
 * calls NotifyPropertyChanged, all inherited from ObjectBase. ID is neither marked
 * database-generated nor read back, so the value assigned before insert is the one written.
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
    public class Operation : ObjectBase
    {
        /// <summary>
        /// The key is inserted with whatever value the instance holds at insert time, which is 0 if
        /// it was never assigned.
        /// </summary>
        private int _ID;
        private System.Nullable<int> _OperType;
        private System.Nullable<int> _Acct;
        private System.Nullable<int> _GoodID;
        private System.Nullable<int> _PartnerID;
        private System.Nullable<int> _ObjectID;
        private System.Nullable<int> _OperatorID;
        /// <summary>
        /// Quantity is stored apart from _Sign, and nothing in this class combines the two.
        /// </summary>
        private System.Nullable<double> _Qtty;
        private System.Nullable<int> _Sign;
        /// <summary>
        /// Incoming and outgoing prices and VAT values are four independent double? columns, and
        /// this class derives no totals from them.
        /// </summary>
        private System.Nullable<double> _PriceIn;
        private System.Nullable<double> _PriceOut;
        private System.Nullable<double> _VATIn;
        private System.Nullable<double> _VATOut;
        private System.Nullable<double> _Discount;
        private System.Nullable<int> _CurrencyID;
        private System.Nullable<double> _CurrencyRate;
        private System.Nullable<System.DateTime> _Date;
        /// <summary>
        /// Lot text and _LotID are stored independently; setting one neither updates nor checks the
        /// other.
        /// </summary>
        private string _Lot;
        private System.Nullable<int> _LotID;
        private string _Note;
        private System.Nullable<int> _SrcDocID;
        private System.Nullable<int> _UserID;
        private System.Nullable<System.DateTime> _UserRealTime;
        /// <summary>
        /// Row version used by LINQ to SQL for concurrency checks on update and delete; it has no
        /// DataMember, so a deserialized copy has it unset.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;

        /// <summary>
        /// CanBeNull = false and the Int NOT NULL DbType describe the generated column;
        /// AutoSync.Never means the data context leaves this property untouched after insert and
        /// update.
        /// </summary>
        [DataMember]
        [Column(CanBeNull = false, IsPrimaryKey = true, AutoSync = AutoSync.Never, DbType = "Int NOT NULL")]
        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                // Assigning the current key, for example 12 over 12, returns without any
                // notification.
                if ((this._ID != value))
                {
                    // The changing notification sees the old key still in place, and the changed
                    // notification follows the assignment.
                    this.NotifyPropertyChanging("ID");
                    this._ID = value;
                    this.NotifyPropertyChanged("ID");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> OperType
        {
            get
            {
                return this._OperType;
            }
            set
            {
                // Lifted int? comparison treats null over null as equal and stays silent, while
                // null over 5, or 5 over null, is a change and notifies.
                if ((this._OperType != value))
                {
                    this.NotifyPropertyChanging("OperType");
                    this._OperType = value;
                    this.NotifyPropertyChanged("OperType");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> Acct
        {
            get
            {
                return this._Acct;
            }
            set
            {
                if ((this._Acct != value))
                {
                    this.NotifyPropertyChanging("Acct");
                    this._Acct = value;
                    this.NotifyPropertyChanged("Acct");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> GoodID
        {
            get
            {
                return this._GoodID;
            }
            set
            {
                if ((this._GoodID != value))
                {
                    this.NotifyPropertyChanging("GoodID");
                    this._GoodID = value;
                    this.NotifyPropertyChanged("GoodID");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> PartnerID
        {
            get
            {
                return this._PartnerID;
            }
            set
            {
                if ((this._PartnerID != value))
                {
                    this.NotifyPropertyChanging("PartnerID");
                    this._PartnerID = value;
                    this.NotifyPropertyChanged("PartnerID");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> ObjectID
        {
            get
            {
                return this._ObjectID;
            }
            set
            {
                // ObjectID is a plain int? with no association attribute, so the data context
                // neither loads nor checks a related row through it.
                if ((this._ObjectID != value))
                {
                    this.NotifyPropertyChanging("ObjectID");
                    this._ObjectID = value;
                    this.NotifyPropertyChanged("ObjectID");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> OperatorID
        {
            get
            {
                return this._OperatorID;
            }
            set
            {
                if ((this._OperatorID != value))
                {
                    this.NotifyPropertyChanging("OperatorID");
                    this._OperatorID = value;
                    this.NotifyPropertyChanged("OperatorID");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<double> Qtty
        {
            get
            {
                return this._Qtty;
            }
            set
            {
                // double? equality is exact, so 0.1 + 0.2 over a stored 0.3 counts as a change.
                // NaN is unequal even to itself, so assigning NaN over NaN notifies every time.
                if ((this._Qtty != value))
                {
                    this.NotifyPropertyChanging("Qtty");
                    this._Qtty = value;
                    this.NotifyPropertyChanged("Qtty");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> Sign
        {
            get
            {
                return this._Sign;
            }
            set
            {
                if ((this._Sign != value))
                {
                    this.NotifyPropertyChanging("Sign");
                    this._Sign = value;
                    this.NotifyPropertyChanged("Sign");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<double> PriceIn
        {
            get
            {
                return this._PriceIn;
            }
            set
            {
                // Same exact comparison as Qtty; -0.0 over 0.0 compares equal and raises nothing.
                if ((this._PriceIn != value))
                {
                    this.NotifyPropertyChanging("PriceIn");
                    this._PriceIn = value;
                    this.NotifyPropertyChanged("PriceIn");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<double> PriceOut
        {
            get
            {
                return this._PriceOut;
            }
            set
            {
                if ((this._PriceOut != value))
                {
                    this.NotifyPropertyChanging("PriceOut");
                    this._PriceOut = value;
                    this.NotifyPropertyChanged("PriceOut");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<double> VATIn
        {
            get
            {
                return this._VATIn;
            }
            set
            {
                if ((this._VATIn != value))
                {
                    this.NotifyPropertyChanging("VATIn");
                    this._VATIn = value;
                    this.NotifyPropertyChanged("VATIn");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<double> VATOut
        {
            get
            {
                return this._VATOut;
            }
            set
            {
                if ((this._VATOut != value))
                {
                    this.NotifyPropertyChanging("VATOut");
                    this._VATOut = value;
                    this.NotifyPropertyChanged("VATOut");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<double> Discount
        {
            get
            {
                return this._Discount;
            }
            set
            {
                // No range is enforced, so a discount of -5 or 150 is stored exactly as given.
                if ((this._Discount != value))
                {
                    this.NotifyPropertyChanging("Discount");
                    this._Discount = value;
                    this.NotifyPropertyChanged("Discount");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> CurrencyID
        {
            get
            {
                return this._CurrencyID;
            }
            set
            {
                if ((this._CurrencyID != value))
                {
                    this.NotifyPropertyChanging("CurrencyID");
                    this._CurrencyID = value;
                    this.NotifyPropertyChanged("CurrencyID");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<double> CurrencyRate
        {
            get
            {
                return this._CurrencyRate;
            }
            set
            {
                // The rate is stored as given, including 0 or null; nothing in this class divides
                // by it.
                if ((this._CurrencyRate != value))
                {
                    this.NotifyPropertyChanging("CurrencyRate");
                    this._CurrencyRate = value;
                    this.NotifyPropertyChanged("CurrencyRate");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<System.DateTime> Date
        {
            get
            {
                return this._Date;
            }
            set
            {
                // DateTime? equality compares ticks only. A value of the same instant with a
                // different Kind, Local against Utc, raises nothing, and the old Kind stays in the
                // field.
                if ((this._Date != value))
                {
                    this.NotifyPropertyChanging("Date");
                    this._Date = value;
                    this.NotifyPropertyChanged("Date");
                }
            }
        }

        [DataMember]
        [Column]
        public string Lot
        {
            get
            {
                return this._Lot;
            }
            set
            {
                // String != compares contents ordinally and case-sensitively: "A1" over "a1"
                // notifies, an equal string in a new instance does not, and null over an empty
                // string counts as a change.
                if ((this._Lot != value))
                {
                    this.NotifyPropertyChanging("Lot");
                    this._Lot = value;
                    this.NotifyPropertyChanged("Lot");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> LotID
        {
            get
            {
                return this._LotID;
            }
            set
            {
                if ((this._LotID != value))
                {
                    this.NotifyPropertyChanging("LotID");
                    this._LotID = value;
                    this.NotifyPropertyChanged("LotID");
                }
            }
        }

        [DataMember]
        [Column]
        public string Note
        {
            get
            {
                return this._Note;
            }
            set
            {
                if ((this._Note != value))
                {
                    this.NotifyPropertyChanging("Note");
                    this._Note = value;
                    this.NotifyPropertyChanged("Note");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> SrcDocID
        {
            get
            {
                return this._SrcDocID;
            }
            set
            {
                if ((this._SrcDocID != value))
                {
                    this.NotifyPropertyChanging("SrcDocID");
                    this._SrcDocID = value;
                    this.NotifyPropertyChanged("SrcDocID");
                }
            }
        }

        [DataMember]
        [Column]
        public Nullable<int> UserID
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

        [DataMember]
        [Column]
        public Nullable<System.DateTime> UserRealTime
        {
            get
            {
                return this._UserRealTime;
            }
            set
            {
                // The same tick-only comparison as Date applies to this second timestamp.
                if ((this._UserRealTime != value))
                {
                    this.NotifyPropertyChanging("UserRealTime");
                    this._UserRealTime = value;
                    this.NotifyPropertyChanged("UserRealTime");
                }
            }
        }
    }
}
