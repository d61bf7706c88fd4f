/*
 * Maps a Store row for LINQ to SQL and data-contract serialization: an ID, nullable ObjectID and
 * GoodID, nullable double Qtty and Price, and lot data as a Lot string plus nullable LotID and
 * LotOrder. Each setter calls NotifyPropertyChanging and NotifyPropertyChanged only when the value
 * differs from the stored one. Unlike the keys of PriceRule, Registration, User and UsersGroup,
 * this ID uses AutoSync.Never and carries no doc comment.
 */
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    [Table]
    [DataContract]
    public class Store : ObjectBase
    {
        private int _ID;

        /// <summary>
        /// AutoSync.Never means LINQ to SQL does not read ID back after an insert or update;
        /// whatever value is set here before submitting is the key that stays on the object.
        /// </summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL", CanBeNull = false, AutoSync = AutoSync.Never)]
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

        /// <summary>
        /// Plain nullable ints with no association attribute, so LINQ to SQL loads no related
        /// objects through ObjectID or GoodID.
        /// </summary>
        private System.Nullable<int> _ObjectID;

        [DataMember]
        [Column]
        public System.Nullable<int> ObjectID
        {
            get
            {
                return this._ObjectID;
            }
            set
            {
                if ((this._ObjectID != value))
                {
                    this.NotifyPropertyChanging("ObjectID");
                    this._ObjectID = value;
                    this.NotifyPropertyChanged("ObjectID");
                }
            }
        }

        private System.Nullable<int> _GoodID;

        [DataMember]
        [Column]
        public System.Nullable<int> GoodID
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

        private System.Nullable<double> _Qtty;

        [DataMember]
        [Column]
        public System.Nullable<double> Qtty
        {
            get
            {
                return this._Qtty;
            }
            set
            {
                // For double?, != is true when either side is NaN, so assigning NaN stores it and
                // notifies even when the field already holds NaN.
                if ((this._Qtty != value))
                {
                    this.NotifyPropertyChanging("Qtty");
                    this._Qtty = value;
                    this.NotifyPropertyChanged("Qtty");
                }
            }
        }

        private System.Nullable<double> _Price;

        [DataMember]
        [Column]
        public System.Nullable<double> Price
        {
            get
            {
                return this._Price;
            }
            set
            {
                // Price is compared the same way; since it is a double, 0.1 + 0.2 and 0.3 differ
                // here, and assigning one over the other notifies.
                if ((this._Price != value))
                {
                    this.NotifyPropertyChanging("Price");
                    this._Price = value;
                    this.NotifyPropertyChanged("Price");
                }
            }
        }

        private string _Lot;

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
                // Lot text and LotID are set separately; no code here keeps them consistent.
                if ((this._Lot != value))
                {
                    this.NotifyPropertyChanging("Lot");
                    this._Lot = value;
                    this.NotifyPropertyChanged("Lot");
                }
            }
        }

        private System.Nullable<int> _LotID;

        [DataMember]
        [Column]
        public System.Nullable<int> LotID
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

        private System.Nullable<int> _LotOrder;

        [DataMember]
        [Column]
        public System.Nullable<int> LotOrder
        {
            get
            {
                return this._LotOrder;
            }
            set
            {
                if ((this._LotOrder != value))
                {
                    this.NotifyPropertyChanging("LotOrder");
                    this._LotOrder = value;
                    this.NotifyPropertyChanged("LotOrder");
                }
            }
        }

        /// <summary>
        /// Row-version column checked by LINQ to SQL on update and delete; it is not a
        /// [DataMember], so serialization skips it.
        /// </summary>
        [Column(IsVersion = true)]
        private System.Data.Linq.Binary _version;
    }
}
