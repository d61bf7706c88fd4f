/*
 * Entity mapped by LINQ to SQL to a table named after the class and sent over WCF as a data
 * contract. Each column sits in a private field behind a property whose setter, through
 * ObjectBase, raises PropertyChanging before and PropertyChanged after a real change.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// A cash book entry of an object: money in (Sign 1) or out (Sign -1) for a document.
    /// </summary>
    [DataContract()]
    [Table()]
    public class CashBook : ObjectBase
    {
        /// <summary>
        /// Row version column that LINQ to SQL checks on update and delete to detect concurrent
        /// edits. It has no DataMember, so it is not part of the serialized contract.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;

        private int _ID;

        /// <summary>
        /// Primary key with AutoSync.Never: LINQ to SQL does not read the value back after an
        /// insert, so the ID set here is the one that counts.
        /// </summary>
        [DataMember()]
        [Column(CanBeNull = false, AutoSync = AutoSync.Never, DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int ID
        {
            get { return this._ID; }
            set
            {
                // Assigning the current value raises no events; setting ID to 5 when it is already
                // 5 changes nothing.
                if (this._ID != value)
                {
                    // Changing comes before the write so that listeners, LINQ to SQL change
                    // tracking among them, still see the old value.
                    this.NotifyPropertyChanging("ID");
                    this._ID = value;
                    this.NotifyPropertyChanged("ID");
                }
            }
        }

        private Nullable<DateTime> _Date;

        [DataMember()]
        [Column()]
        public Nullable<DateTime> Date
        {
            get { return this._Date; }
            set
            {
                // Nullable comparison treats null and null as equal, so null to null raises
                // nothing while null to a date counts as a change.
                if (this._Date != value)
                {
                    this.NotifyPropertyChanging("Date");
                    this._Date = value;
                    this.NotifyPropertyChanged("Date");
                }
            }
        }

        private string _Desc;

        [DataMember()]
        [Column()]
        public string Desc
        {
            get { return this._Desc; }
            set
            {
                if (this._Desc != value)
                {
                    this.NotifyPropertyChanging("Desc");
                    this._Desc = value;
                    this.NotifyPropertyChanged("Desc");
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
        /// Nothing here limits Sign to 1 or -1; any int or null is accepted.
        /// </summary>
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

        private Nullable<double> _Profit;

        [DataMember()]
        [Column()]
        public Nullable<double> Profit
        {
            get { return this._Profit; }
            set
            {
                if (this._Profit != value)
                {
                    this.NotifyPropertyChanging("Profit");
                    this._Profit = value;
                    this.NotifyPropertyChanged("Profit");
                }
            }
        }

        /// <summary>
        /// UserID and ObjectID are plain values with no mapped association, so no related row is
        /// loaded or checked here.
        /// </summary>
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
    }
}
