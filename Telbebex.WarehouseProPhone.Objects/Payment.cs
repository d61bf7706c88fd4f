/*
 * Payment rows are mapped for LINQ to SQL and DataContract serialization in the same way as the
 * other entity classes here: each column has one property backed by a private field. Setters call
 * the changing hook, store the value and call the changed hook, and do so only when the value
 * differs. Apart from ID and IsNew, every column is nullable. PartnerID and UserID are plain
 * numbers with no mapped association. Unlike Partner, the key is never read back from the database
 * after an insert.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    [Table()]
    [DataContract()]
    public class Payment : ObjectBase
    {
        private int _ID;

        [Column(IsVersion = true)]
        private Binary _version;

        /// <summary>
        /// AutoSync.Never leaves ID as the caller set it after SubmitChanges, and the column is not
        /// marked as database-generated. The caller must assign a key that no other row uses before
        /// inserting; two new payments both left at 0 would carry the same key.
        /// </summary>
        [DataMember()]
        [Column(CanBeNull = false, AutoSync = AutoSync.Never, DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int ID
        {
            get { return this._ID; }
            set
            {
                if (this._ID != value)
                {
                    this.NotifyPropertyChanging("ID");
                    this._ID = value;
                    this.NotifyPropertyChanged("ID");
                }
            }
        }

        private Nullable<int> _Acct;

        [Column()]
        [DataMember()]
        public Nullable<int> Acct
        {
            get { return this._Acct; }
            set
            {
                if (this._Acct != value)
                {
                    this.NotifyPropertyChanging("Acct");
                    this._Acct = value;
                    this.NotifyPropertyChanged("Acct");
                }
            }
        }

        private Nullable<int> _OperType;

        [Column()]
        [DataMember()]
        public Nullable<int> OperType
        {
            get { return this._OperType; }
            set
            {
                if (this._OperType != value)
                {
                    this.NotifyPropertyChanging("OperType");
                    this._OperType = value;
                    this.NotifyPropertyChanged("OperType");
                }
            }
        }

        /// <summary>
        /// Holds a partner key by value only. No association is mapped, so loading a payment does
        /// not load a Partner, and a later change to that partner's ID does not update this number.
        /// </summary>
        private Nullable<int> _PartnerID;

        [DataMember()]
        [Column()]
        public Nullable<int> PartnerID
        {
            get { return this._PartnerID; }
            set
            {
                if (this._PartnerID != value)
                {
                    this.NotifyPropertyChanging("PartnerID");
                    this._PartnerID = value;
                    this.NotifyPropertyChanged("PartnerID");
                }
            }
        }

        private Nullable<double> _Qtty;

        [Column()]
        [DataMember()]
        public Nullable<double> Qtty
        {
            get { return this._Qtty; }
            set
            {
                // Doubles are compared exactly in this setter. A computed 0.1 + 0.2 stored over
                // 0.3 counts as a change and runs both hooks, while 0.0 stored over -0.0 counts as
                // equal and runs none.
                if (this._Qtty != value)
                {
                    this.NotifyPropertyChanging("Qtty");
                    this._Qtty = value;
                    this.NotifyPropertyChanged("Qtty");
                }
            }
        }

        private Nullable<int> _Mode;

        [DataMember()]
        [Column()]
        public Nullable<int> Mode
        {
            get { return this._Mode; }
            set
            {
                if (this._Mode != value)
                {
                    this.NotifyPropertyChanging("Mode");
                    this._Mode = value;
                    this.NotifyPropertyChanged("Mode");
                }
            }
        }

        private Nullable<int> _Sign;

        [DataMember()]
        [Column()]
        public Nullable<int> Sign
        {
            get { return this._Sign; }
            set
            {
                if (this._Sign != value)
                {
                    this.NotifyPropertyChanging("Sign");
                    this._Sign = value;
                    this.NotifyPropertyChanged("Sign");
                }
            }
        }

        /// <summary>
        /// DateTime comparison here ignores Kind, so the same ticks with a different Kind are
        /// treated as unchanged. The class does not check EndDate against Date; any pair is
        /// accepted, including either one null.
        /// </summary>
        private Nullable<System.DateTime> _Date;

        [DataMember()]
        [Column()]
        public Nullable<System.DateTime> Date
        {
            get { return this._Date; }
            set
            {
                if (this._Date != value)
                {
                    this.NotifyPropertyChanging("Date");
                    this._Date = value;
                    this.NotifyPropertyChanged("Date");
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
                if (this._UserID != value)
                {
                    this.NotifyPropertyChanging("UserID");
                    this._UserID = value;
                    this.NotifyPropertyChanged("UserID");
                }
            }
        }

        private Nullable<int> _ObjectID;

        [Column()]
        [DataMember()]
        public Nullable<int> ObjectID
        {
            get { return this._ObjectID; }
            set
            {
                if (this._ObjectID != value)
                {
                    this.NotifyPropertyChanging("ObjectID");
                    this._ObjectID = value;
                    this.NotifyPropertyChanged("ObjectID");
                }
            }
        }

        private Nullable<System.DateTime> _UserRealTime;

        [Column()]
        [DataMember()]
        public Nullable<System.DateTime> UserRealTime
        {
            get { return this._UserRealTime; }
            set
            {
                if (this._UserRealTime != value)
                {
                    this.NotifyPropertyChanging("UserRealTime");
                    this._UserRealTime = value;
                    this.NotifyPropertyChanged("UserRealTime");
                }
            }
        }

        private Nullable<int> _Type;

        [DataMember()]
        [Column()]
        public Nullable<int> Type
        {
            get { return this._Type; }
            set
            {
                if (this._Type != value)
                {
                    this.NotifyPropertyChanging("Type");
                    this._Type = value;
                    this.NotifyPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Stored as text and compared ordinally, so "007" and "7", or a value with a trailing
        /// space, are different transaction numbers to the setter.
        /// </summary>
        private string _TransactionNumber;

        [DataMember()]
        [Column()]
        public string TransactionNumber
        {
            get { return this._TransactionNumber; }
            set
            {
                if ((this._TransactionNumber != value))
                {
                    this.NotifyPropertyChanging("TransactionNumber");
                    this._TransactionNumber = value;
                    this.NotifyPropertyChanged("TransactionNumber");
                }
            }
        }

        private Nullable<System.DateTime> _EndDate;

        [DataMember()]
        [Column()]
        public Nullable<System.DateTime> EndDate
        {
            get { return this._EndDate; }
            set
            {
                if ((this._EndDate != value))
                {
                    this.NotifyPropertyChanging("EndDate");
                    this._EndDate = value;
                    this.NotifyPropertyChanged("EndDate");
                }
            }
        }

        /// <summary>
        /// IsNew is a non-nullable int. A new Payment starts at 0, and a row holding null in this
        /// column cannot be loaded into it.
        /// </summary>
        private int _IsNew;

        [Column()]
        [DataMember()]
        public int IsNew
        {
            get { return this._IsNew; }
            set
            {
                if (this._IsNew != value)
                {
                    this.NotifyPropertyChanging("IsNew");
                    this._IsNew = value;
                    this.NotifyPropertyChanged("IsNew");
                }
            }
        }
    }
}
