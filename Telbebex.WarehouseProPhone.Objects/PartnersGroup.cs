/*
 * PartnersGroup rows map to a LINQ to SQL table and to a data contract with three serialized
 * columns: ID, Code and Name. Each setter calls ObjectBase's changing hook, stores the value, then
 * calls the changed hook, and does so only when the value differs. A private version column, which
 * is not serialized, lets LINQ to SQL check for conflicting updates.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    [DataContract()]
    [Table()]
    public class PartnersGroup : ObjectBase
    {
        private int _ID;

        [Column(IsVersion = true)]
        private Binary _version;

        /// <summary>
        /// The order of the attributes has no effect. AutoSync.OnInsert copies the stored key back
        /// into ID after an insert.
        /// </summary>
        [Column(CanBeNull = false, AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL", IsPrimaryKey = true)]
        [DataMember()]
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
                if (this._Code != value)
                {
                    this.NotifyPropertyChanging("Code");
                    this._Code = value;
                    this.NotifyPropertyChanged("Code");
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
    }
}
