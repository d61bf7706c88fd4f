/*
 * Records one position report for a user and device, mapped to a table by LINQ to SQL and exposed
 * to data-contract serialization. Each report carries coordinates, accuracy, two source codes,
 * optional PartnerID, OperType and Acct values, a description and UserRealTime. The database
 * assigns ID on insert, and the caller sets every other value. As in the other entity classes,
 * each setter skips equal values and brackets the store with NotifyPropertyChanging and
 * NotifyPropertyChanged, so change tracking sees only real changes.
 */
using System;

using System.Data.Linq.Mapping;
using System.Runtime.Serialization;


namespace Telbebex.WarehouseProPhone.Objects
{
	[Table()]
    [DataContract()]
    public class LocationItem:ObjectBase
    {
        private int _ID;
        private int _UserID;
        private string _DeviceName;
        private decimal _Latitude;
        private decimal _Longitude;
        private decimal _Accuracy;
        private int _Source;
        private int _LogicSource;
        private System.Nullable<int> _PartnerID;
        private System.Nullable<int> _OperType;
        private System.Nullable<int> _Acct;
        private string _Description;
        private System.DateTime _UserRealTime;


        /// <summary>
        /// IDENTITY with IsDbGenerated means the database picks this value. AutoSync.OnInsert
        /// copies it back into the property once the row is inserted, so a new item holds its
        /// default 0 until then.
        /// </summary>
        [DataMember()]
        [Column(AutoSync = AutoSync.OnInsert, CanBeNull = false, IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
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

        [DataMember()]
        [Column(AutoSync = AutoSync.Never, DbType = "Int NOT NULL", CanBeNull = false)]
        public int UserID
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
        /// CanBeNull = false declares the column non-nullable, so every row is expected to carry a
        /// DeviceName value.
        /// </summary>
        [DataMember()]
        [Column(CanBeNull = false)]
        public string DeviceName
        {
            get
            {
                return this._DeviceName;
            }
            set
            {
                if ((this._DeviceName != value))
                {
                    this.NotifyPropertyChanging("DeviceName");
                    this._DeviceName = value;
                    this.NotifyPropertyChanged("DeviceName");
                }
            }
        }

        /// <summary>
        /// Decimal(16,13) keeps 13 digits after the point and 3 before, so values from
        /// -999.9999999999999 to 999.9999999999999 fit, and both -90..90 latitudes and -180..180
        /// longitudes lie inside that range.
        /// </summary>
        [DataMember()]
        [Column(DbType = "Decimal(16,13)")]
        public decimal Latitude
        {
            get
            {
                return this._Latitude;
            }
            set
            {
                if ((this._Latitude != value))
                {
                    this.NotifyPropertyChanging("Latitude");
                    this._Latitude = value;
                    this.NotifyPropertyChanged("Latitude");
                }
            }
        }

        /// <summary>
        /// Uses the same precision as Latitude; a longitude of 179.1234567890123 uses all 16
        /// digits.
        /// </summary>
        [DataMember()]
        [Column(DbType = "Decimal(16,13)")]
        public decimal Longitude
        {
            get
            {
                return this._Longitude;
            }
            set
            {
                if ((this._Longitude != value))
                {
                    this.NotifyPropertyChanging("Longitude");
                    this._Longitude = value;
                    this.NotifyPropertyChanged("Longitude");
                }
            }
        }

        /// <summary>
        /// Decimal(15,10) allows 5 digits before the point and 10 after, so the largest storable
        /// Accuracy is 99999.9999999999.
        /// </summary>
        [DataMember()]
        [Column(DbType = "Decimal(15,10)")]
        public decimal Accuracy
        {
            get
            {
                return this._Accuracy;
            }
            set
            {
                if ((this._Accuracy != value))
                {
                    this.NotifyPropertyChanging("Accuracy");
                    this._Accuracy = value;
                    this.NotifyPropertyChanged("Accuracy");
                }
            }
        }

        /// <summary>
        /// Source and LogicSource are plain integer codes that the caller must set; AutoSync.Never
        /// keeps LINQ to SQL from refreshing them from the database.
        /// </summary>
        [DataMember()]
        [Column(AutoSync = AutoSync.Never, DbType = "Int NOT NULL", CanBeNull = false)]
        public int Source
        {
            get
            {
                return this._Source;
            }
            set
            {
                if ((this._Source != value))
                {
                    this.NotifyPropertyChanging("Source");
                    this._Source = value;
                    this.NotifyPropertyChanged("Source");
                }
            }
        }

        [DataMember()]
        [Column(AutoSync = AutoSync.Never, DbType = "Int NOT NULL", CanBeNull = false)]
        public int LogicSource
        {
            get
            {
                return this._LogicSource;
            }
            set
            {
                if ((this._LogicSource != value))
                {
                    this.NotifyPropertyChanging("LogicSource");
                    this._LogicSource = value;
                    this.NotifyPropertyChanged("LogicSource");
                }
            }
        }

        /// <summary>
        /// Column() on a Nullable&lt;int&gt; maps to a nullable column. The lifted != treats two
        /// nulls as equal and null against any number as different, so changing from null to 0
        /// raises both notifications.
        /// </summary>
        [DataMember()]
        [Column()]
        public System.Nullable<int> PartnerID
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

        [DataMember()]
        [Column()]
        public System.Nullable<int> OperType
        {
            get
            {
                return this._OperType;
            }
            set
            {
                if ((this._OperType != value))
                {
                    this.NotifyPropertyChanging("OperType");
                    this._OperType = value;
                    this.NotifyPropertyChanged("OperType");
                }
            }
        }

        [DataMember()]
        [Column()]
        public System.Nullable<int> Acct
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

        /// <summary>
        /// Required like DeviceName. String != compares contents, so assigning an equal but
        /// distinct string instance raises no notification.
        /// </summary>
        [DataMember()]
        [Column(CanBeNull = false)]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                if ((this._Description != value))
                {
                    this.NotifyPropertyChanging("Description");
                    this._Description = value;
                    this.NotifyPropertyChanged("Description");
                }
            }
        }

        [DataMember()]
        [Column(CanBeNull = false)]
        public System.DateTime UserRealTime
        {
            get
            {
                return this._UserRealTime;
            }
            set
            {
                // DateTime != compares only ticks and ignores Kind, so replacing a local time with
                // a UTC time of the same ticks counts as no change, and the stored Kind stays as
                // it was.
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
