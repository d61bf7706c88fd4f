/*
 * Entity for a currency row with code, description and rate, mapped by LINQ to SQL and serialized
 * over WCF; setters notify through ObjectBase only when the value differs.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// A currency with its code and exchange rate.
    /// </summary>
    [DataContract()]
    [Table()]
    public class Currency : ObjectBase
    {
        [Column(IsVersion = true)]
        private Binary _version;

        private int _ID;

        /// <summary>
        /// Primary key set by the caller; with AutoSync.Never, LINQ to SQL never refreshes it from
        /// the database.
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

        private string _Code;

        [DataMember()]
        [Column()]
        public string Code
        {
            get { return this._Code; }
            set
            {
                // A null Code is accepted, and nothing checks its length or format.
                if (this._Code != value)
                {
                    this.NotifyPropertyChanging("Code");
                    this._Code = value;
                    this.NotifyPropertyChanged("Code");
                }
            }
        }

        private string _Description;

        [DataMember()]
        [Column()]
        public string Description
        {
            get { return this._Description; }
            set
            {
                if (this._Description != value)
                {
                    this.NotifyPropertyChanging("Description");
                    this._Description = value;
                    this.NotifyPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// ExchangeRate is a nullable double with no range check: zero, negative values and null
        /// are all accepted.
        /// </summary>
        private Nullable<double> _ExchangeRate;

        [DataMember()]
        [Column()]
        public Nullable<double> ExchangeRate
        {
            get { return this._ExchangeRate; }
            set
            {
                // The comparison is exact, so 1.0 to 1.0 raises nothing. NaN never equals itself,
                // though, so assigning NaN again raises both events each time.
                if (this._ExchangeRate != value)
                {
                    this.NotifyPropertyChanging("ExchangeRate");
                    this._ExchangeRate = value;
                    this.NotifyPropertyChanged("ExchangeRate");
                }
            }
        }
    }
}
