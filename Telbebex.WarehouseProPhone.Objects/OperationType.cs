/*
 * Entity for one kind of document, a LINQ to SQL row serialized over WCF whose ID carries an
 * OperationTypes value; setters notify through ObjectBase only on real changes.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// A kind of document, identified by the values of OperationTypes.
    /// </summary>
    [DataContract()]
    [Table()]
    public class OperationType : ObjectBase
    {
        [Column(IsVersion = true)]
        private Binary _version;

        private int _ID;

        /// <summary>
        /// The ID is given, not generated: AutoSync.Never keeps LINQ to SQL from reading it back,
        /// so it must hold the intended value before saving.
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

        private string _Name;

        [DataMember()]
        [Column()]
        public string Name
        {
            get { return this._Name; }
            set
            {
                if (this._Name != value)
                {
                    this.NotifyPropertyChanging("Name");
                    this._Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }
    }
}
