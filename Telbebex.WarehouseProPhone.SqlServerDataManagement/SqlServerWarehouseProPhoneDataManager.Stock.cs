/*
 * Answers stock, numbering, price, order and partner-money questions from the Store, Lots, Goods,
 * Operations, LastSalePrices and Payments tables. Stock reads count only rows with a quantity
 * above zero, through the Available condition. Document numbers come from MAX(Acct) in Operations.
 * Money results come from the Payments rows of each document, grouped by the key
 * OperType/Acct/ObjectID. They use DueMode, PaidMode, Remaining and RemainingOf from the phone
 * part of this class, and Remaining overwrites the Qtty of each due row it returns with the amount
 * left. Apart from constants, no state is shared, so the calls can be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using Telbebex.WarehouseProPhone.Objects;

namespace Telbebex.WarehouseProPhone.SqlServerDataManagement
{
    /// <summary>
    /// Stock (Store rows per object, good, lot and price; available means a quantity above zero),
    /// document numbers, last sale prices, orders not yet transformed and partner money.
    /// </summary>
    public partial class SqlServerWarehouseProPhoneDataManager
    {
        /// <summary>
        /// Unqualified, so it only fits queries where Qtty means Store.Qtty. A null Qtty never
        /// passes "&gt; 0".
        /// </summary>
        private const string Available = "[Qtty] > 0";

        #region Stock

        /// <summary>
        /// Rows come in LotOrder order, then by ID.
        /// </summary>
        public IEnumerable<Store> ReadStoreByGoodID(int goodID, int selectedObjectID)
        {
            return ReadEntities<Store>("SELECT * FROM [Store] WHERE [GoodID] = @goodID AND [ObjectID] = @objectID AND " + Available + " ORDER BY [LotOrder], [ID]",
                Parameter("@goodID", goodID), Parameter("@objectID", selectedObjectID));
        }

        /// <summary>The available rows, those whose lot ends first first, rows without an end date last.</summary>
        public IEnumerable<Store> ReadStoreByGoodIDOrderByLotEndDate(int goodID, int selectedObjectID)
        {
            // The LEFT JOIN keeps Store rows whose lot row is missing; their EndDate is null. SQL
            // Server sorts nulls first in ascending order, so the CASE puts rows without an end
            // date after all dated ones. Example: lots ending on day 5, on day 2 and with no end
            // date come out as day 2, day 5, then the undated one, with ID breaking ties.
            return ReadEntities<Store>(@"SELECT [Store].* FROM [Store] LEFT JOIN [Lots] ON [Lots].[ID] = [Store].[LotID]
                                         WHERE [Store].[GoodID] = @goodID AND [Store].[ObjectID] = @objectID AND [Store].[Qtty] > 0
                                         ORDER BY CASE WHEN [Lots].[EndDate] IS NULL THEN 1 ELSE 0 END, [Lots].[EndDate], [Store].[ID]",
                Parameter("@goodID", goodID), Parameter("@objectID", selectedObjectID));
        }

        /// <summary>
        /// Identifies a Store row by good, object, lot ID, lot name and price. Lot and Price use
        /// the equal-or-both-null form so that a null price matches a row with a null price. LotID
        /// is compared plainly, so it must be stored.
        /// </summary>
        private const string RowOfLotAndPrice = @"[GoodID] = @goodID AND [ObjectID] = @objectID AND [LotID] = @lotID
                                                  AND ([Lot] = @lot OR ([Lot] IS NULL AND @lot IS NULL))
                                                  AND ([Price] = @price OR ([Price] IS NULL AND @price IS NULL))";

        /// <summary>
        /// The parameter names must match those used in RowOfLotAndPrice; the two are only used
        /// together.
        /// </summary>
        private static SqlParameter[] RowOfLotAndPriceParameters(int goodID, string lotName, int lotID, int selectedObjectID, double? storePrice)
        {
            return new[] { Parameter("@goodID", goodID), Parameter("@objectID", selectedObjectID), Parameter("@lotID", lotID), Parameter("@lot", lotName), Parameter("@price", storePrice) };
        }

        /// <summary>
        /// If several rows match, the one with the lowest ID is returned.
        /// </summary>
        public Store ReadStoreByGoodIDLotNameLotIDANDStorePrice(int goodID, string lotName, int lotID, int selectedObjectID, double? storePrice)
        {
            return ReadEntity<Store>("SELECT TOP 1 * FROM [Store] WHERE " + RowOfLotAndPrice + " ORDER BY [ID]", RowOfLotAndPriceParameters(goodID, lotName, lotID, selectedObjectID, storePrice));
        }

        public double ReadGoodAvailableQuantity(int goodID, int selectedObjectID)
        {
            // The sum covers only the available rows, so a good with no stock in the object gives
            // 0.
            return ReadStoreByGoodID(goodID, selectedObjectID).Sum(s => s.Qtty.GetValueOrDefault());
        }

        public double ReadGoodLotAvailableQuantity(int goodID, string lotName, int lotID, int selectedObjectID, double? storePrice)
        {
            // Same row definition as ReadStoreByGoodIDLotNameLotIDANDStorePrice, limited to rows
            // above zero. With no such rows the sum is 0.
            return ReadEntities<Store>("SELECT * FROM [Store] WHERE " + RowOfLotAndPrice + " AND " + Available, RowOfLotAndPriceParameters(goodID, lotName, lotID, selectedObjectID, storePrice))
                .Sum(s => s.Qtty.GetValueOrDefault());
        }

        /// <summary>Available quantity per good of the locked group and the groups under it; goods without stock too unless showOnlyAvailableGoods.</summary>
        public IDictionary<int, double> ReadGoodsAvailableQuantities(int objectID, bool showOnlyAvailableGoods, int? lockedGoodsGroupID)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { Parameter("@objectID", objectID) };
            string groupCondition = GroupCondition("GoodsGroups", lockedGoodsGroupID, parameters);
            // The goods that pass NotDeleted and the group condition decide which keys the result
            // can have; a good that has stock but fails these filters is left out.
            List<int> goods = ReadEntities<Good>("SELECT [ID] FROM [Goods] WHERE " + NotDeleted + " AND " + groupCondition + " ORDER BY [ID]", parameters.ToArray()).Select(g => g.ID).ToList();
            // Available stock is summed per good in one query instead of one query per good. A row
            // with a null GoodID counts under key 0.
            Dictionary<int, double> stock = ReadEntities<Store>("SELECT [GoodID], [Qtty] FROM [Store] WHERE [ObjectID] = @objectID AND " + Available, Parameter("@objectID", objectID))
                .GroupBy(s => s.GoodID.GetValueOrDefault()).ToDictionary(g => g.Key, g => g.Sum(s => s.Qtty.GetValueOrDefault()));

            Dictionary<int, double> result = new Dictionary<int, double>();
            foreach (int goodID in goods)
            {
                double quantity;
                // When the good has no available rows, TryGetValue leaves quantity at 0.
                stock.TryGetValue(goodID, out quantity);
                // Example: for goods 1 and 2 and stock {1: 5}, showOnlyAvailableGoods gives {1:
                // 5}; otherwise the result is {1: 5, 2: 0}.
                if (quantity > 0 || !showOnlyAvailableGoods)
                    result[goodID] = quantity;
            }
            return result;
        }

        public IEnumerable<Good> ReadAvailableGoods(int selectedObjectID, int? lockedGoodsGroup)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { Parameter("@objectID", selectedObjectID) };
            string groupCondition = GroupCondition("GoodsGroups", lockedGoodsGroup, parameters);
            // A good qualifies when at least one of its Store rows in the object is above zero.
            return ReadEntities<Good>("SELECT * FROM [Goods] WHERE " + NotDeleted + " AND " + groupCondition
                + " AND [ID] IN (SELECT [GoodID] FROM [Store] WHERE [ObjectID] = @objectID AND " + Available + ") ORDER BY [ID]", parameters.ToArray());
        }

        public IEnumerable<int> ReadAvailableGoodsIDs(int selectedObjectID, int? lockedGoodsGroup)
        {
            return ReadAvailableGoods(selectedObjectID, lockedGoodsGroup).Select(g => g.ID).ToList();
        }

        public IEnumerable<Lot> ReadGoodAvailableLots(int selectedObjectID, int goodID)
        {
            // Lots are returned in ID order; a lot appears once even if several rows of it are in
            // stock.
            return ReadEntities<Lot>("SELECT * FROM [Lots] WHERE [ID] IN (SELECT [LotID] FROM [Store] WHERE [ObjectID] = @objectID AND [GoodID] = @goodID AND " + Available + ") ORDER BY [ID]",
                Parameter("@objectID", selectedObjectID), Parameter("@goodID", goodID));
        }

        #endregion

        #region Document numbers

        private int? ReadMaxAcct(int operType, int? objectID, SqlConnection connection, SqlTransaction trans)
        {
            object max = Execute("SELECT MAX([Acct]) FROM [Operations] WHERE [OperType] = @operType" + (objectID.HasValue ? " AND [ObjectID] = @objectID" : string.Empty),
                cmd => cmd.ExecuteScalar(), connection, trans, Parameter("@operType", operType), Parameter("@objectID", objectID));
            return max == null || max is DBNull ? (int?)null : Convert.ToInt32(max, CultureInfo.InvariantCulture);
        }

        /// <summary>The highest number in use for the type, null when there is none.</summary>
        public int? ReadMaxAcctByOperType(int operType, SqlConnection connection = null, SqlTransaction trans = null)
        {
            return ReadMaxAcct(operType, null, connection, trans);
        }

        /// <summary>The next number to use for the type, null when none is in use yet.</summary>
        public int? ReadSupposedMaxAcctByOperType(int operType, SqlConnection connection = null, SqlTransaction trans = null)
        {
            // Lifted int? addition: a highest number of 41 gives 42, and null stays null, so the
            // caller must pick the first number itself.
            return ReadMaxAcct(operType, null, connection, trans) + 1;
        }

        public int? ReadMaxAcctByOperTypeAndObjectID(int operType, int selectedObjectID, SqlConnection connection = null, SqlTransaction trans = null)
        {
            return ReadMaxAcct(operType, selectedObjectID, connection, trans);
        }

        public int? ReadSupposedMaxAcctByOperTypeAndObjectID(int operType, int selectedObjectID, SqlConnection connection = null, SqlTransaction trans = null)
        {
            return ReadMaxAcct(operType, selectedObjectID, connection, trans) + 1;
        }

        #endregion

        #region Prices and orders

        public double? ReadLastSalePrice(int partnerID, int goodID)
        {
            LastSalePriceInfo info = ReadEntity<LastSalePriceInfo>("SELECT * FROM [LastSalePrices] WHERE [PartnerID] = @partnerID AND [GoodID] = @goodID",
                Parameter("@partnerID", partnerID), Parameter("@goodID", goodID));
            // No row for the partner and the good gives null rather than 0.
            return info == null ? (double?)null : info.Price;
        }

        public IDictionary<int, double?> ReadLastSalePricesForListOfGoods(int partnerID, IEnumerable<int> goodIDs)
        {
            // All prices of the partner are read in one query. ToDictionary throws if two rows
            // share a GoodID.
            Dictionary<int, double> prices = ReadEntities<LastSalePriceInfo>("SELECT * FROM [LastSalePrices] WHERE [PartnerID] = @partnerID", Parameter("@partnerID", partnerID))
                .ToDictionary(p => p.GoodID, p => p.Price);
            Dictionary<int, double?> result = new Dictionary<int, double?>();
            foreach (int goodID in goodIDs)
            {
                double price;
                // Every requested good gets an entry; goods without a last price map to null.
                result[goodID] = prices.TryGetValue(goodID, out price) ? price : (double?)null;
            }
            return result;
        }

        public IEnumerable<LastSalePriceInfo> ReadLastSalePrices(int? lockedPartnersGroupID)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string groupCondition = GroupMemberCondition("PartnerID", "Partners", "PartnersGroups", lockedPartnersGroupID, parameters);
            return ReadEntities<LastSalePriceInfo>("SELECT * FROM [LastSalePrices] WHERE " + groupCondition + " ORDER BY [PartnerID], [GoodID]", parameters.ToArray());
        }

        /// <summary>Order lines of the object that no other document took over (no operation names the order as its SrcDocID).</summary>
        private const string NotTransformedOrders = @"SELECT * FROM [Operations] WHERE [OperType] = @order AND [ObjectID] = @objectID
              AND NOT EXISTS (SELECT 1 FROM [Operations] AS [Later] WHERE [Later].[SrcDocID] = [Operations].[Acct]
                              AND [Later].[OperType] <> @order AND [Later].[ObjectID] = [Operations].[ObjectID])";

        public IEnumerable<TransformationOperation> ReadNotTransformedOrdersByDateIntervalPartnerIDAndObjectID(DateTime startDate, DateTime endDate, int? partnerID, int objectID)
        {
            // The window runs from the start of startDate's day up to, but not including, the day
            // after endDate, so the whole end day is included whatever time endDate carries.
            // Example: start on day 3 at 10:00 and end on day 5 give [day 3 00:00, day 6 00:00). A
            // null partnerID turns the partner filter off.
            List<Operation> lines = ReadEntities<Operation>(NotTransformedOrders + " AND [Date] >= @startDate AND [Date] < @endDate AND (@partnerID IS NULL OR [PartnerID] = @partnerID) ORDER BY [Acct], [ID]",
                Parameter("@order", (int)OperationTypes.Order), Parameter("@objectID", objectID), Parameter("@startDate", startDate.Date), Parameter("@endDate", endDate.Date.AddDays(1)),
                Parameter("@partnerID", partnerID));
            // Quantities are read once for all goods and then shared by every order. Goods with no
            // stock are absent and get 0 below.
            IDictionary<int, double> quantities = ReadGoodsAvailableQuantities(objectID, true, null);

            // Lines are grouped by order number. The partner is read from the first line of each
            // order, one query per order. Each order carries the available quantity of each
            // distinct good it names.
            return lines.GroupBy(o => o.Acct).Select(order => new TransformationOperation(order.ToList(), ReadPartnerByID(order.First().PartnerID.GetValueOrDefault(), objectID),
                order.Select(o => o.GoodID.GetValueOrDefault()).Distinct().ToDictionary(g => g, g => quantities.ContainsKey(g) ? quantities[g] : 0))).ToList();
        }

        /// <summary>The order lines of the object not yet transformed, but those of the orders in currentOrders.</summary>
        public IEnumerable<Operation> ReadObjectsOrders(int objectID, IEnumerable<int> currentOrders = null)
        {
            // A null currentOrders counts as empty. Lines with a null Acct compare as 0.
            HashSet<int> known = new HashSet<int>(currentOrders ?? Enumerable.Empty<int>());
            return ReadEntities<Operation>(NotTransformedOrders + " ORDER BY [Acct], [ID]", Parameter("@order", (int)OperationTypes.Order), Parameter("@objectID", objectID))
                .Where(o => !known.Contains(o.Acct.GetValueOrDefault())).ToList();
        }

        #endregion

        #region Partner money

        private List<Payment> ReadPayments(string condition, params SqlParameter[] parameters)
        {
            // The condition is put into the SQL text, so callers pass fixed text and give every
            // value as a parameter.
            return ReadEntities<Payment>("SELECT * FROM [Payments] WHERE " + condition + " ORDER BY [ID]", parameters);
        }

        /// <summary>The partner's documents not paid in full, but advance payments: their due rows with what remains.</summary>
        private IEnumerable<Payment> PartnerDues(int partnerID)
        {
            // Advance-payment documents are left out, and a precision of 15 digits keeps the
            // remaining amounts close to unrounded.
            return Remaining(ReadPayments("[PartnerID] = @partnerID AND [OperType] <> @advance", Parameter("@partnerID", partnerID), Parameter("@advance", (int)OperationTypes.AdvancePayment)), 15);
        }

        /// <summary>What the partner owes (negative: what is owed to it) on the documents not paid in full; advances left out.</summary>
        public double ReadPartnerDuty(int partnerID)
        {
            // A null Sign counts as 1. Example: a due of 100 with 30 paid and Sign -1 leaves 70,
            // which adds -70.
            return PartnerDues(partnerID).Sum(p => p.Qtty.GetValueOrDefault() * p.Sign.GetValueOrDefault(1));
        }

        /// <summary>The part of the duty whose due date has passed.</summary>
        public double ReadPartnerOverdueDuty(int partnerID)
        {
            // Only dues whose EndDate falls before today count; dues without an EndDate never
            // count as overdue.
            return PartnerDues(partnerID).Where(p => p.EndDate.HasValue && p.EndDate.Value.Date < DateTime.Today)
                .Sum(p => p.Qtty.GetValueOrDefault() * p.Sign.GetValueOrDefault(1));
        }

        /// <summary>Advance the partner paid (Mode 1 rows of advance payments) less what was used of it (Mode -1 rows).</summary>
        public double ReadPartnerBalanceOfAdvance(int partnerID)
        {
            // Mode 1 rows add and all other rows subtract. Example: 200 paid and 50 used, both
            // with Sign 1, give 150.
            return ReadPayments("[PartnerID] = @partnerID AND [OperType] = @advance", Parameter("@partnerID", partnerID), Parameter("@advance", (int)OperationTypes.AdvancePayment))
                .Sum(p => (p.Mode == PaidMode ? 1 : -1) * p.Qtty.GetValueOrDefault() * p.Sign.GetValueOrDefault(1));
        }

        /// <summary>
        /// The due rows dated from startDate to endDate, with Qtty set to what remains, rounded to
        /// priceDigits; without the restricted operation types; only the user's, the partner's,
        /// the payment type's and the locked group's when these are given; only those not paid in
        /// full when remainingOnly.
        /// </summary>
        public IEnumerable<Payment> ReadPartnersDues(IEnumerable<int> restrictedOperations, int? userID, bool remainingOnly, int? partnerID, DateTime startDate, DateTime endDate,
                                                     int? paymentTypeID, int? lockedPartnersGroup, int priceDigits)
        {
            // @partnerID is added even when it is null; the "@partnerID IS NULL OR" test then
            // turns the partner filter off. GroupMemberCondition may add further parameters to the
            // same list.
            List<SqlParameter> parameters = new List<SqlParameter> { Parameter("@partnerID", partnerID) };
            string groupCondition = GroupMemberCondition("PartnerID", "Partners", "PartnersGroups", lockedPartnersGroup, parameters);
            HashSet<int> restricted = new HashSet<int>(restrictedOperations ?? Enumerable.Empty<int>());
            List<Payment> payments = ReadPayments("(@partnerID IS NULL OR [PartnerID] = @partnerID) AND " + groupCondition, parameters.ToArray());

            List<Payment> result = new List<Payment>();
            // Restricted operation types are dropped before grouping, so their documents vanish
            // entirely.
            foreach (IGrouping<string, Payment> document in payments.Where(p => !restricted.Contains(p.OperType.GetValueOrDefault())).GroupBy(p => p.OperType + "/" + p.Acct + "/" + p.ObjectID))
            {
                Payment due = document.FirstOrDefault(p => p.Mode == DueMode);
                // A document is skipped when it has no due row or its due row has no Date. It is
                // also skipped when the Date falls outside the day range, which includes both end
                // days, or when the due row does not match a given user or payment type. These
                // filters look at the due row only.
                if (due == null || !due.Date.HasValue || due.Date.Value.Date < startDate.Date || due.Date.Value.Date > endDate.Date
                    || (userID.HasValue && due.UserID != userID) || (paymentTypeID.HasValue && due.Type != paymentTypeID))
                    continue;
                // Unlike Remaining, a document paid in full is kept here when remainingOnly is
                // false, and an overpaid one is kept with a negative amount.
                due.Qtty = RemainingOf(document, priceDigits);
                if (!remainingOnly || due.Qtty != 0)
                    result.Add(due);
            }
            return result;
        }

        /// <summary>
        /// The key of one document: object, operation type and number.
        /// </summary>
        private const string DocumentCondition = "[ObjectID] = @objectID AND [OperType] = @operType AND [Acct] = @acct";

        private static SqlParameter[] DocumentParameters(int objectID, OperationTypes operType, int acct)
        {
            return new[] { Parameter("@objectID", objectID), Parameter("@operType", (int)operType), Parameter("@acct", acct) };
        }

        /// <summary>The document's payments per payment type: the type's name, its ID and the amount paid.</summary>
        public IEnumerable<Objects.Tuple<string, int, double>> ReadPaymentMethodsByObjectIDOperationTypeAndAcct(int objectID, OperationTypes operationType, int acct)
        {
            // Payment-type names are read once; a type ID with no name row gets null as Item1.
            Dictionary<int, string> names = ReadPaymentTypes().ToDictionary(t => t.ID, t => t.Name);
            // Only Mode 1 rows, the amounts paid, are summed per type. Rows with a null Type are
            // grouped under 0.
            return ReadPayments(DocumentCondition + " AND [Mode] = 1", DocumentParameters(objectID, operationType, acct))
                .GroupBy(p => p.Type.GetValueOrDefault())
                .Select(g => new Objects.Tuple<string, int, double> { Item1 = names.ContainsKey(g.Key) ? names[g.Key] : null, Item2 = g.Key, Item3 = g.Sum(p => p.Qtty.GetValueOrDefault()) })
                .ToList();
        }

        /// <summary>The due date of the document, its date when it has none, today when it has no due.</summary>
        public DateTime ReadPaymentEndDateByObjectIDAcctANDOperationType(int objectID, int acct, OperationTypes operType)
        {
            // Takes the due row with the lowest ID.
            Payment due = ReadPayments(DocumentCondition + " AND [Mode] = -1", DocumentParameters(objectID, operType, acct)).FirstOrDefault();
            // Falls back from EndDate to Date, and to today when both are null or the document has
            // no due row.
            return due == null ? DateTime.Today : due.EndDate ?? due.Date ?? DateTime.Today;
        }

        public double ReadRemainingOfDocumentByAcctOperTypeObjectIDANDPartnerID(int objectID, int acct, OperationTypes operType, int partnerID)
        {
            List<SqlParameter> parameters = DocumentParameters(objectID, operType, acct).ToList();
            parameters.Add(Parameter("@partnerID", partnerID));
            // Remaining returns at most one due row here, because the document key is fixed. The
            // result is 0 when the document is paid in full or has no due row for this partner.
            return Remaining(ReadPayments(DocumentCondition + " AND [PartnerID] = @partnerID", parameters.ToArray()), 15).Sum(p => p.Qtty.GetValueOrDefault());
        }

        public IEnumerable<Payment> ReadOperationPaymentsByObjectIDOperTypeAndAcct(int objectID, OperationTypes operType, int acct)
        {
            // Returns all rows of the document, the due row and each payment, in ID order.
            return ReadPayments(DocumentCondition, DocumentParameters(objectID, operType, acct));
        }

        #endregion
    }
}
