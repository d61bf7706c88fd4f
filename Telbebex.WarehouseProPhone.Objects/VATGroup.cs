/*
 * Maps a VAT group, with its code, name and optional VAT value, to a table through LINQ to SQL,
 * and marks the same members for data-contract serialization. Each setter notifies before and
 * after a real change.
 */
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    [DataContract]
    [Table]
    public class VATGroup : ObjectBase
    {
        private int _ID;

        private string _Code;

        private string _Name;

        private System.Nullable<double> _VATValue;
        
        /// <summary>
        /// This is the version column for LINQ to SQL change detection; having no DataMember
        /// attribute keeps it out of serialization.
        /// </summary>
        [Column(IsVersion = true)]
		private System.Data.Linq.Binary _version;


        /// <summary>
        /// With AutoSync.Never the key is never refreshed from the database, so the value assigned
        /// in code is the one inserted and kept; unlike UsersSecurity, nothing is read back.
        /// </summary>
        [Column(AutoSync = AutoSync.Never, IsPrimaryKey = true, CanBeNull = false, DbType = "Int NOT NULL")]
        [DataMember]
        public int ID
        {
            get
            {
                return this._ID;
            }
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
        
        [DataMember]
        [Column]
        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                if (this._Code != value)
                {
                    this.NotifyPropertyChanging("Code");
                    this._Code = value;
                    this.NotifyPropertyChanged("Code");
                }
            }
        }
        
        [DataMember]
        [Column]
        public string Name
        {
            get
            {
                return this._Name;
            }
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
        
        [DataMember]
        [Column]
        public double? VATValue
        {
            get
            {
                return this._VATValue;
            }
            set
            {
                // Null and a number differ, so clearing the value from 20 to null notifies, while
                // writing 20 again does not.
                if (this._VATValue != value)
                {
                    this.NotifyPropertyChanging("VATValue");
                    this._VATValue = value;
                    this.NotifyPropertyChanged("VATValue");
                }
            }
        }
    }
}
