/*
 * Holds one price for each partner and good, for LINQ to SQL and data-contract serialization.
 * PartnerID and GoodID together form the primary key, so a second record for the same pair
 * collides on that key. The setters use the same compare, notify-changing, store, notify-changed
 * sequence as the other entity classes.
 */
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;


namespace Telbebex.WarehouseProPhone.Objects
{
	[Table()]
    [DataContract()]
    public class LastSalePriceInfo : ObjectBase
    {
        private int _PartnerID;
        private int _GoodID;
        private double _Price;

        /// <summary>
        /// AutoSync.Never means the key is supplied by the caller and is never read back from the
        /// database.
        /// </summary>
        [DataMember()]
        [Column(AutoSync = AutoSync.Never, DbType = "Int NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public int PartnerID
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
        [Column(AutoSync = AutoSync.Never, DbType = "Int NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public int GoodID
        {
            get
            {
                return this._GoodID;
            }
            set
            {
                if ((this._GoodID != value))
                {
                    this.NotifyPropertyChanging("GoodID");
                    this._GoodID = value;
                    this.NotifyPropertyChanged("GoodID");
                }
            }
        }

        [DataMember()]
        [Column()]
        public double Price
        {
            get
            {
                return this._Price;
            }
            set
            {
                // Price is a double, so if NaN is assigned the inequality test is true even
                // against a stored NaN, and every such set raises both notifications again.
                if ((this._Price != value))
                {
                    this.NotifyPropertyChanging("Price");
                    this._Price = value;
                    this.NotifyPropertyChanged("Price");
                }
            }
        }
    }
}
