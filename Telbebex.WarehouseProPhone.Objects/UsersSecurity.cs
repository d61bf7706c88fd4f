/*
 * Maps a pairing of a user, a control name and a state value to a table through LINQ to SQL
 * attributes, and marks the same members for data-contract serialization. Each setter acts only on
 * a real change, sending a changing notice before writing its field and a changed notice after.
 */
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    [DataContract]
    [Table]
    public class UsersSecurity : ObjectBase
    {
        private int _ID;

        private System.Nullable<int> _UserID;

        private string _ControlName;

        private System.Nullable<int> _State;
        
        /// <summary>
        /// LINQ to SQL uses this version column to detect rows changed since they were read; it has
        /// no DataMember attribute, so it is not part of the serialized form.
        /// </summary>
        [Column(IsVersion = true)]
		private System.Data.Linq.Binary _version;


        [DataMember]
        [Column(AutoSync = AutoSync.OnInsert, IsPrimaryKey = true, CanBeNull = false, DbType = "Int NOT NULL")]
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
        public int? UserID
        {
            get
            {
                return this._UserID;
            }
            set
            {
                // This is a nullable comparison: null to null is no change, while null to 5 is a
                // change and notifies.
                if (this._UserID != value)
                {
                    this.NotifyPropertyChanging("UserID");
                    this._UserID = value;
                    this.NotifyPropertyChanged("UserID");
                }
            }
        }
        
        [DataMember]
        [Column]
        public string ControlName
        {
            get
            {
                return this._ControlName;
            }
            set
            {
                if (this._ControlName != value)
                {
                    this.NotifyPropertyChanging("ControlName");
                    this._ControlName = value;
                    this.NotifyPropertyChanged("ControlName");
                }
            }
        }
        
        [DataMember]
        [Column]
        public int? State
        {
            get
            {
                return this._State;
            }
            set
            {
                if (this._State != value)
                {
                    this.NotifyPropertyChanging("State");
                    this._State = value;
                    this.NotifyPropertyChanged("State");
                }
            }
        }
    }
}
