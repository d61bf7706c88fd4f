/*
 * Maps a goods group row, with its integer key, name and code, to a table through LINQ to SQL's
 * Table and Column attributes, and marks the same three values for data-contract serialization.
 * Each setter follows one pattern: it acts only when the new value differs, calling
 * NotifyPropertyChanging before the store and NotifyPropertyChanged after it.
 */
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    [Table()]
    [DataContract()]
    public class GoodsGroup : ObjectBase
    {
        private int _ID;

        private string _Name;

        private string _Code;

        /// <summary>
        /// Row-version column that LINQ to SQL uses for optimistic concurrency checks on update; it
        /// has no DataMember, so data-contract serialization leaves it out.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion=true)]
        private System.Data.Linq.Binary _version;

        /// <summary>
        /// AutoSync.OnInsert makes LINQ to SQL read this key back from the database after an
        /// insert.
        /// </summary>
        [Column(AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        [DataMember()]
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
        [Column()]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                if ((this._Name != value))
                {
                    this.NotifyPropertyChanging("Name");
                    this._Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        [DataMember()]
        [Column()]
        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                if ((this._Code != value))
                {
                    this.NotifyPropertyChanging("Code");
                    this._Code = value;
                    this.NotifyPropertyChanged("Code");
                }
            }
        }
    }
}
