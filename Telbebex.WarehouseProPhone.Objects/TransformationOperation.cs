/*
 * Groups a list of Operation rows with one Partner and a per-good-ID quantity map, and reads its
 * type, account number and date from the first operation. Amount and IsThereEnoughQtty are
 * computed lazily and cached in nullable fields; the Operations and GoodsQttys setters clear both
 * caches and raise changes for them, because both results are derived from those collections. The
 * class has no [Table], so it is serialized but not mapped to a database table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    [DataContract]
    public class TransformationOperation : ObjectBase
    {
        private List<Operation> operations;
        private Partner partner;
        private Dictionary<int, double> goodsQttys;
        /// <summary>
        /// Null means not yet computed; the caches are cleared only when a new reference is
        /// assigned, so editing items in the same list or dictionary keeps the old results.
        /// </summary>
        private bool? isThereEnoughQtty = null;
        private double? amount = null;

        public TransformationOperation()
        {
        }

        public TransformationOperation(List<Operation> operations, Partner partner, Dictionary<int, double> goodsQttys)
        {
            this.operations = operations;
            this.partner = partner;
            this.goodsQttys = goodsQttys;
        }

        [DataMember]
        public List<Operation> Operations
        {
            get { return operations; }
            set
            {
                if (value != operations)
                {
                    NotifyPropertyChanging("Operations");
                    operations = value;
                    NotifyPropertyChanged("Operations");
                    isThereEnoughQtty = null;
                    NotifyPropertyChanged("IsThereEnoughQtty");
                    amount = null;
                    NotifyPropertyChanged("Amount");
                }
            }
        }

        [DataMember]
        public Partner Partner
        {
            get { return partner; }
            set
            {
                // Neither cache depends on the partner, so this setter leaves them as they are.
                if (value != partner)
                {
                    NotifyPropertyChanging("Partner");
                    partner = value;
                    NotifyPropertyChanged("Partner");
                }
            }
        }

        [DataMember]
        public Dictionary<int, double> GoodsQttys
        {
            get { return goodsQttys; }
            set
            {
                if (value != goodsQttys)
                {
                    NotifyPropertyChanging("GoodsQttys");
                    goodsQttys = value;
                    NotifyPropertyChanged("GoodsQttys");
                    isThereEnoughQtty = null;
                    NotifyPropertyChanged("IsThereEnoughQtty");
                    amount = null;
                    NotifyPropertyChanged("Amount");
                }
            }
        }

        public OperationTypes OperationType
        {
            // First() throws on an empty list; a null OperType is read as OperationTypes.Order.
            get { return operations.First().OperType == null ? OperationTypes.Order : (OperationTypes)operations.First().OperType; }
        }

        public int AccNo
        {
            get { return operations.First().Acct ?? 0; }
        }

        public int PartnerID
        {
            // Reads through Partner, so a null Partner throws here and in PartnerName.
            get { return Partner.ID; }
        }

        public string PartnerName
        {
            get { return Partner.Company; }
        }

        public double Amount
        {
            get
            {
                if (amount.HasValue)
                {
                    return amount.Value;
                }
                // A null Qtty or PriceOut counts as 0; for example 2 × 1.5 plus 3 × null gives
                // 3.0, and an empty list gives 0.
                amount = operations.Sum(
                    o => (o.Qtty ?? 0) * (o.PriceOut ?? 0));
                return amount.Value;
            }
        }

        public DateTime Date
        {
            // A missing date falls back to the current time, which changes on each read.
            get { return operations.First().Date ?? DateTime.Now; }
        }

        public bool IsThereEnoughQtty
        {
            get
            {
                // Without a quantity map every check passes, and this result is not cached.
                if (goodsQttys == null)
                {
                    return true;
                }

                if (isThereEnoughQtty.HasValue)
                {
                    return isThereEnoughQtty.Value;
                }
                
                var sumOfQttys = (from o in operations
                                  group o by o.GoodID
                                      into grouped
                                      select new
                                      {
                                          // Operations with no GoodID are summed under key 0.
                                          GoodID = grouped.Key ?? 0,
                                          Qtty = grouped.Sum(g => g.Qtty ?? 0.0)
                                      }).ToDictionary(kvp => kvp.GoodID, kvp => kvp.Qtty);

                foreach (var kvp in sumOfQttys)
                {
                    // Both sides are rounded to six decimals before comparing: a good whose
                    // operations sum to 1.5 + 2.0 = 3.5 passes against 3.4999999 in the map, which
                    // rounds to 3.5, while any good absent from the map fails at once.
                    if (!goodsQttys.ContainsKey(kvp.Key) || Math.Round(goodsQttys[kvp.Key], 6) < Math.Round(kvp.Value, 6))
                    {
                        isThereEnoughQtty = false;
                        return isThereEnoughQtty.Value;
                    }
                }

                isThereEnoughQtty = true;
                return isThereEnoughQtty.Value;
            }
        }
    }
}
