/*
 * PaymentType rows, with ID, Name and PaymentMethod, are mapped for LINQ to SQL and serialized as
 * a data contract. Each setter calls the ObjectBase changing and changed hooks around the store,
 * and only when the new value differs from the field. The private version column is not
 * serialized.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    [DataContract()]
    [Table()]
    public class PaymentType : ObjectBase
    {
        private int _ID;

        [Column(IsVersion = true)]
        private Binary _version;

        /// <summary>
        /// With AutoSync.Never, the ID the caller assigns is the one kept; it is not refreshed
        /// after insert, so it must already be unique when the row is added.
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

        [Column()]
        [DataMember()]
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

        private Nullable<int> _PaymentMethod;

        [DataMember()]
        [Column()]
        public Nullable<int> PaymentMethod
        {
            get { return this._PaymentMethod; }
            set
            {
                if (this._PaymentMethod != value)
                {
                    this.NotifyPropertyChanging("PaymentMethod");
                    this._PaymentMethod = value;
                    this.NotifyPropertyChanged("PaymentMethod");
                }
            }
        }
    }
}
