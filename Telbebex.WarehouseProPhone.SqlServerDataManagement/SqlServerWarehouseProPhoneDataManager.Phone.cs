using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Telbebex.WarehouseProPhone.Objects;

namespace Telbebex.WarehouseProPhone.SqlServerDataManagement
{
    /// <summary>
    /// What the phone downloads of its object: stock, lots and partner dues.
    /// Payments: each document (OperType, Acct, ObjectID) has a row with Mode -1 for the amount
    /// due (EndDate the due date) and a row with Mode 1 for each amount paid (Type the payment
    /// type). Sign 1 means the partner owes the money, -1 that it is owed to the partner. The
    /// remaining of a document is its due less its payments.
    /// </summary>
    public partial class SqlServerWarehouseProPhoneDataManager
    {
        private const int DueMode = -1;
        private const int PaidMode = 1;

        /// <summary>The object's stock rows of the goods of the locked group and the groups under it.</summary>
        public IEnumerable<Store> ReadPhoneStore(int selectedObjectID, int? lockedGoodsGroup)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { Parameter("@objectID", selectedObjectID) };
            string groupCondition = GroupMemberCondition("GoodID", "Goods", "GoodsGroups", lockedGoodsGroup, parameters);
            return ReadEntities<Store>("SELECT * FROM [Store] WHERE [ObjectID] = @objectID AND " + groupCondition + " ORDER BY [GoodID], [LotOrder], [ID]",
                parameters.ToArray());
        }

        /// <summary>The lots in stock in the object, of the goods of the locked group and the groups under it.</summary>
        public IEnumerable<Lot> ReadPhoneLots(int selectedObjectID, int? lockedGoodsGroupID)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { Parameter("@objectID", selectedObjectID) };
            string groupCondition = GroupMemberCondition("GoodID", "Goods", "GoodsGroups", lockedGoodsGroupID, parameters);
            return ReadEntities<Lot>("SELECT * FROM [Lots] WHERE [ID] IN (SELECT [LotID] FROM [Store] WHERE [ObjectID] = @objectID AND [Qtty] > 0 AND " + groupCondition + ") ORDER BY [ID]",
                parameters.ToArray());
        }

        /// <summary>
        /// The documents of the partners of the locked group that are not paid in full: their due
        /// row with the remaining amount, rounded to priceDigits. With disableTransferOfOldPayments
        /// only the documents of today.
        /// </summary>
        public IEnumerable<Payment> ReadPhonePayments(int? lockedPartnersGroup, int priceDigits, bool disableTransferOfOldPayments)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            List<Payment> payments = ReadPayments(GroupMemberCondition("PartnerID", "Partners", "PartnersGroups", lockedPartnersGroup, parameters), parameters.ToArray());
            return Remaining(payments, priceDigits)
                .Where(p => !disableTransferOfOldPayments || (p.Date.HasValue && p.Date.Value.Date == DateTime.Today))
                .ToList();
        }

        /// <summary>The due row of each document not paid in full, with Qtty set to what remains.</summary>
        private static IEnumerable<Payment> Remaining(IEnumerable<Payment> payments, int priceDigits)
        {
            foreach (IGrouping<string, Payment> document in payments.GroupBy(p => p.OperType + "/" + p.Acct + "/" + p.ObjectID))
            {
                Payment due = document.FirstOrDefault(p => p.Mode == DueMode);
                if (due == null)
                    continue;
                double remaining = RemainingOf(document, priceDigits);
                if (remaining == 0)
                    continue;
                due.Qtty = remaining;
                yield return due;
            }
        }

        /// <summary>A document's due less its payments, rounded to priceDigits.</summary>
        private static double RemainingOf(IEnumerable<Payment> document, int priceDigits)
        {
            return Math.Round(document.Where(p => p.Mode == DueMode).Sum(p => p.Qtty.GetValueOrDefault())
                - document.Where(p => p.Mode == PaidMode).Sum(p => p.Qtty.GetValueOrDefault()), priceDigits);
        }

        /// <summary>The object's documents that are not paid in full.</summary>
        public IEnumerable<Document> ReadPhoneDocuments(int selectedObjectID)
        {
            HashSet<string> open = OpenDocuments(selectedObjectID);
            return ReadEntities<Document>("SELECT * FROM [Documents] WHERE [ObjectID] = @objectID ORDER BY [ID]", Parameter("@objectID", selectedObjectID))
                .Where(d => open.Contains(d.OperType + "/" + d.Acct + "/" + d.ObjectID)).ToList();
        }

        /// <summary>The lines of the object's documents that are not paid in full.</summary>
        public IEnumerable<Operation> ReadPhoneOperations(int selectedObjectID)
        {
            HashSet<string> open = OpenDocuments(selectedObjectID);
            return ReadEntities<Operation>("SELECT * FROM [Operations] WHERE [ObjectID] = @objectID ORDER BY [ID]", Parameter("@objectID", selectedObjectID))
                .Where(o => open.Contains(o.OperType + "/" + o.Acct + "/" + o.ObjectID)).ToList();
        }

        private HashSet<string> OpenDocuments(int objectID)
        {
            return new HashSet<string>(Remaining(ReadPayments("[ObjectID] = @objectID", Parameter("@objectID", objectID)), 15).Select(p => p.OperType + "/" + p.Acct + "/" + p.ObjectID));
        }
    }
}
