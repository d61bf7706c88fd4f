/*
 * Entity for one per-user name and value setting, mapped to a LINQ to SQL table and serialized
 * over WCF; its setters notify through ObjectBase only on real changes.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// A personal setting of a user (UserID) sent to the phone, as a name and value pair.
    /// </summary>
    [DataContract()]
    [Table()]
    public class Configuration : ObjectBase
    {
        /// <summary>
        /// Version column for LINQ to SQL concurrency checks, left out of the data contract.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;

        private int _ID;

        /// <summary>
        /// The ID is not read back after insert (AutoSync.Never), so it must be set before saving.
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
        /// A null UserID is accepted; nothing here requires a user.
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

        private string _Name;

        [DataMember()]
        [Column()]
        public string Name
        {
            get { return this._Name; }
            set
            {
                // String inequality is by value and case-sensitive, so changing "a" to "A" raises
                // both events.
                if (this._Name != value)
                {
                    this.NotifyPropertyChanging("Name");
                    this._Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        private string _Value;

        [DataMember()]
        [Column()]
        public string Value
        {
            get { return this._Value; }
            set
            {
                // A null Value is allowed: null to null raises nothing, while null to an empty
                // string raises both events.
                if (this._Value != value)
                {
                    this.NotifyPropertyChanging("Value");
                    this._Value = value;
                    this.NotifyPropertyChanged("Value");
                }
            }
        }
    }
}
