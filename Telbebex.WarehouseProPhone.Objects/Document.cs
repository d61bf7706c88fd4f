/*
 * Entity for a document header, mapped by LINQ to SQL and serialized over WCF. A document is
 * identified by its Acct, OperType and ObjectID, which the data manager's Renumber and WriteUpload
 * use to tie it to the Operation lines, payments and receipts of the same document. Setters notify
 * through ObjectBase only on real changes.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// The header of a document (one Acct of one OperType in one object): its partner, user, invoice and payment end date.
    /// </summary>
    [DataContract()]
    [Table()]
    public class Document : ObjectBase
    {
        /// <summary>
        /// Row version for LINQ to SQL concurrency; it is not a DataMember, so it is not sent over
        /// WCF.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;

        private int _ID;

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
        /// Renumber may overwrite Acct with the number it gives the document's lines: the lines'
        /// own number when it is free in the object, else the next one from
        /// ReadSupposedMaxAcctByOperTypeAndObjectID, or 1 when that returns null.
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

        /// <summary>
        /// Holds an OperationTypes value as an int; Renumber matches documents to lines by
        /// comparing it with the lines' type.
        /// </summary>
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
        /// A null ObjectID matches any object in Renumber, since (d.ObjectID ?? objectID) ==
        /// objectID is then always true; in WriteUpload it stands for the selected object.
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

        /// <summary>
        /// When this ID names a partner saved in the same upload, WriteUpload replaces it with the
        /// ID that partner got in the database.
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
        /// InvoiceNumber is separate from Acct, and Renumber does not touch it.
        /// </summary>
        private Nullable<long> _InvoiceNumber;

        [DataMember()]
        [Column()]
        public Nullable<long> InvoiceNumber
        {
            get { return this._InvoiceNumber; }
            set
            {
                if (this._InvoiceNumber != value)
                {
                    this.NotifyPropertyChanging("InvoiceNumber");
                    this._InvoiceNumber = value;
                    this.NotifyPropertyChanged("InvoiceNumber");
                }
            }
        }

        /// <summary>
        /// Invoice and payment dates are nullable and unchecked; nothing here orders PaymentEndDate
        /// after InvoiceDate.
        /// </summary>
        private Nullable<DateTime> _InvoiceDate;

        [DataMember()]
        [Column()]
        public Nullable<DateTime> InvoiceDate
        {
            get { return this._InvoiceDate; }
            set
            {
                if (this._InvoiceDate != value)
                {
                    this.NotifyPropertyChanging("InvoiceDate");
                    this._InvoiceDate = value;
                    this.NotifyPropertyChanged("InvoiceDate");
                }
            }
        }

        private Nullable<DateTime> _PaymentEndDate;

        [DataMember()]
        [Column()]
        public Nullable<DateTime> PaymentEndDate
        {
            get { return this._PaymentEndDate; }
            set
            {
                if (this._PaymentEndDate != value)
                {
                    this.NotifyPropertyChanging("PaymentEndDate");
                    this._PaymentEndDate = value;
                    this.NotifyPropertyChanged("PaymentEndDate");
                }
            }
        }
    }
}
