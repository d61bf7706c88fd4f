/*
 * Holds one group row of a LINQ to SQL table named after the class, with an integer key, a code
 * and a name, and serializes them as data-contract members. Each setter calls ObjectBase's
 * changing and changed notifications around the assignment, and only when the value differs. The
 * unserialized version field acts as the concurrency column.
 */
using System.Runtime.Serialization;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Telbebex.WarehouseProPhone.Objects
{
    // Дефиниране на таблицата, към която е свързан обекта.
    [Table]
    [DataContract]
    public class ObjectsGroup : ObjectBase
    {
        private int _ID;

        private string _Code;

        private string _Name;

        [Column(IsVersion = true)]
        private Binary _version;

        /// <summary>
        /// After insert, the data context refreshes this key from the stored row; before that, a
        /// new instance holds 0 unless the caller assigns it.
        /// </summary>
        [DataMember]
        [Column(CanBeNull = false, IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL")]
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
                if ((this._Code != value))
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
                if ((this._Name != value))
                {
                    this.NotifyPropertyChanging("Name");
                    this._Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }
    }
}
