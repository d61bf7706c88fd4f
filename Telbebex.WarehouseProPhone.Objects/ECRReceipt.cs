/*
 * Entity for a cash-register receipt of a document, mapped by LINQ to SQL and serialized over WCF.
 * Its OperType, Acct and ObjectID link it to the document's lines: WriteUpload groups it with
 * them, and Renumber gives it their number. Setters notify through ObjectBase only on real
 * changes.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// A fiscal receipt that an electronic cash register printed for a document.
    /// </summary>
    [DataContract()]
    [Table()]
    public class ECRReceipt : ObjectBase
    {
        /// <summary>
        /// Row version used by LINQ to SQL to detect concurrent updates; it is not part of the data
        /// contract.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;

        private int _ID;

        /// <summary>
        /// Primary key supplied by the caller; AutoSync.Never means it is never refreshed from the
        /// database after a save.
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

        /// <summary>
        /// In WriteUpload the receipt joins the document whose key matches operType/acct/object.
        /// For example, OperType 1, Acct 15 and a null ObjectID with selected object 3 give
        /// "1/15/3".
        /// </summary>
        private Nullable<int> _Acct;

        [DataMember()]
        [Column()]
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

        [DataMember()]
        [Column()]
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
        /// A null ObjectID matches any object in Renumber's filter, and the selected object in
        /// WriteUpload's key.
        /// </summary>
        private Nullable<int> _ObjectID;

        [DataMember()]
        [Column()]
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

        /// <summary>
        /// ReceiptNumber is a string independent of Acct, and Renumber leaves it unchanged.
        /// </summary>
        private string _ReceiptNumber;

        [DataMember()]
        [Column()]
        public string ReceiptNumber
        {
            get { return this._ReceiptNumber; }
            set
            {
                if (this._ReceiptNumber != value)
                {
                    this.NotifyPropertyChanging("ReceiptNumber");
                    this._ReceiptNumber = value;
                    this.NotifyPropertyChanged("ReceiptNumber");
                }
            }
        }

        /// <summary>
        /// ReceiptDate is not filled in on save; SaveDocument only defaults the Date of Operation
        /// lines.
        /// </summary>
        private Nullable<DateTime> _ReceiptDate;

        [DataMember()]
        [Column()]
        public Nullable<DateTime> ReceiptDate
        {
            get { return this._ReceiptDate; }
            set
            {
                if (this._ReceiptDate != value)
                {
                    this.NotifyPropertyChanging("ReceiptDate");
                    this._ReceiptDate = value;
                    this.NotifyPropertyChanged("ReceiptDate");
                }
            }
        }

        /// <summary>
        /// Total is a nullable double; nothing here compares it with the document's lines or
        /// payments.
        /// </summary>
        private Nullable<double> _Total;

        [DataMember()]
        [Column()]
        public Nullable<double> Total
        {
            get { return this._Total; }
            set
            {
                if (this._Total != value)
                {
                    this.NotifyPropertyChanging("Total");
                    this._Total = value;
                    this.NotifyPropertyChanged("Total");
                }
            }
        }
    }
}
