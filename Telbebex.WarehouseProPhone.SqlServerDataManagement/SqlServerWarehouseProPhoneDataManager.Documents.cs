using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading;
using Telbebex.WarehouseProPhone.Objects;

namespace Telbebex.WarehouseProPhone.SqlServerDataManagement
{
    /// <summary>
    /// Saving documents. A document arrives as its Operation lines with the Payment, Document,
    /// Lot and other items that belong to it, and is saved in one transaction: the lines get the
    /// next number of their type in their object unless theirs is free, stock rows go down for
    /// lines that take goods out and up for those that bring them in, payments are stored with it
    /// and a sale keeps the last sale price per partner and good. Goods leave by their lot method
    /// (Good.Type, a LotMethods value; average price when none).
    /// </summary>
    public partial class SqlServerWarehouseProPhoneDataManager
    {
        private static readonly TimeSpan UploadTimeout = TimeSpan.FromMinutes(10);

        /// <summary>-1 for lines that take goods out of the object, 1 for those that bring them in, 0 for none.</summary>
        private static int StockDirection(int? operType)
        {
            switch ((OperationTypes)operType.GetValueOrDefault())
            {
                case OperationTypes.Sale:
                case OperationTypes.DebitNote:
                case OperationTypes.TransferOut:
                    return -1;
                case OperationTypes.Delivery:
                case OperationTypes.CreditNote:
                case OperationTypes.Refund:
                case OperationTypes.TransferIn:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>Runs the work in a transaction of its own: committed on Success, rolled back otherwise or on an error.</summary>
        private SaveOperationResultStatus InTransaction(Func<SqlConnection, SqlTransaction, SaveOperationResultStatus> work)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                using (SqlTransaction trans = connection.BeginTransaction())
                {
                    SaveOperationResultStatus result = work(connection, trans);
                    if (result == SaveOperationResultStatus.Success)
                        trans.Commit();
                    else
                        trans.Rollback();
                    return result;
                }
            }
        }

        private SaveOperationResultStatus SaveDocument(IEnumerable<ObjectBase> items, bool checkStock, bool renumber, SqlConnection connection, SqlTransaction trans)
        {
            List<ObjectBase> all = items.ToList();
            List<Operation> lines = all.OfType<Operation>().ToList();
            if (renumber)
                Renumber(all, lines, connection, trans);

            foreach (Operation line in lines)
            {
                if (!line.Date.HasValue)
                    line.Date = DateTime.Now;
                int direction = StockDirection(line.OperType);
                if (direction < 0 && !TakeFromStock(line, checkStock, connection, trans))
                    return SaveOperationResultStatus.NoAvailableQtty;
                if (direction > 0)
                    PutIntoStock(line, connection, trans);
                InsertEntity("Operations", line, connection, trans);

                if (line.OperType == (int)OperationTypes.Sale && line.PartnerID.HasValue && line.GoodID.HasValue && line.PriceOut.HasValue)
                    Execute("DELETE FROM [LastSalePrices] WHERE [PartnerID] = @partnerID AND [GoodID] = @goodID; INSERT INTO [LastSalePrices] ([PartnerID], [GoodID], [Price]) VALUES (@partnerID, @goodID, @price)",
                        cmd => cmd.ExecuteNonQuery(), connection, trans, Parameter("@partnerID", line.PartnerID), Parameter("@goodID", line.GoodID), Parameter("@price", line.PriceOut));
            }

            foreach (Payment payment in all.OfType<Payment>())
                InsertEntity("Payments", payment, connection, trans);
            foreach (Document document in all.OfType<Document>())
                InsertEntity("Documents", document, connection, trans);
            foreach (ECRReceipt receipt in all.OfType<ECRReceipt>())
                InsertEntity("ECRReceipts", receipt, connection, trans);
            foreach (Lot lot in all.OfType<Lot>())
                if (TakeNew(lot))
                    InsertEntity("Lots", lot, connection, trans);
            return SaveOperationResultStatus.Success;
        }

        /// <summary>
        /// Each type's lines in each object keep their number when it is not in use yet, or take
        /// the next one; the payments and document of that type follow.
        /// </summary>
        private void Renumber(List<ObjectBase> items, List<Operation> lines, SqlConnection connection, SqlTransaction trans)
        {
            foreach (IGrouping<string, Operation> group in lines.GroupBy(l => l.OperType + "/" + l.ObjectID).ToList())
            {
                Operation first = group.First();
                int operType = first.OperType.GetValueOrDefault(), objectID = first.ObjectID.GetValueOrDefault();
                int? acct = first.Acct;
                if (acct.GetValueOrDefault() <= 0 || Convert.ToInt32(Execute("SELECT COUNT(*) FROM [Operations] WHERE [OperType] = @operType AND [ObjectID] = @objectID AND [Acct] = @acct",
                        cmd => cmd.ExecuteScalar(), connection, trans, Parameter("@operType", operType), Parameter("@objectID", objectID), Parameter("@acct", acct)), CultureInfo.InvariantCulture) > 0)
                    acct = ReadSupposedMaxAcctByOperTypeAndObjectID(operType, objectID, connection, trans) ?? 1;

                foreach (Operation line in group)
                    line.Acct = acct;
                foreach (Payment payment in items.OfType<Payment>().Where(p => p.OperType == operType && (p.ObjectID ?? objectID) == objectID))
                    payment.Acct = acct;
                foreach (Document document in items.OfType<Document>().Where(d => d.OperType == operType && (d.ObjectID ?? objectID) == objectID))
                    document.Acct = acct;
                foreach (ECRReceipt receipt in items.OfType<ECRReceipt>().Where(r => r.OperType == operType && (r.ObjectID ?? objectID) == objectID))
                    receipt.Acct = acct;
            }
        }

        private LotMethods LotMethodOf(int goodID, SqlConnection connection, SqlTransaction trans)
        {
            Good good = ReadEntities<Good>("SELECT [ID], [Type] FROM [Goods] WHERE [ID] = @goodID", connection, trans, Parameter("@goodID", goodID)).FirstOrDefault();
            return good == null || !good.Type.HasValue ? LotMethods.AveragePrice : (LotMethods)good.Type.Value;
        }

        /// <summary>
        /// Takes the line's quantity from the object's stock rows of the good, in the order of its
        /// lot method, or from the line's own lot when it names one. With checkStock nothing is
        /// taken when there is not enough; without, the first row goes below zero.
        /// </summary>
        private bool TakeFromStock(Operation line, bool checkStock, SqlConnection connection, SqlTransaction trans)
        {
            int goodID = line.GoodID.GetValueOrDefault();
            string order;
            switch (LotMethodOf(goodID, connection, trans))
            {
                case LotMethods.LastDeliveryPrice: order = "[Store].[ID] DESC"; break;
                case LotMethods.FIFO: order = "[Store].[LotOrder], [Store].[ID]"; break;
                case LotMethods.LIFO: order = "[Store].[LotOrder] DESC, [Store].[ID] DESC"; break;
                case LotMethods.FEFO: order = "CASE WHEN [Lots].[EndDate] IS NULL THEN 1 ELSE 0 END, [Lots].[EndDate], [Store].[ID]"; break;
                default: order = "[Store].[ID]"; break;
            }
            List<Store> rows = ReadEntities<Store>(@"SELECT [Store].* FROM [Store] LEFT JOIN [Lots] ON [Lots].[ID] = [Store].[LotID]
                                                     WHERE [Store].[ObjectID] = @objectID AND [Store].[GoodID] = @goodID AND [Store].[Qtty] > 0
                                                       AND (@lotID IS NULL OR [Store].[LotID] = @lotID) ORDER BY " + order,
                connection, trans, Parameter("@objectID", line.ObjectID), Parameter("@goodID", goodID), Parameter("@lotID", line.LotID > 0 ? line.LotID : null));

            double needed = line.Qtty.GetValueOrDefault();
            if (checkStock && rows.Sum(r => r.Qtty.GetValueOrDefault()) < needed - 1e-9)
                return false;

            foreach (Store row in rows)
            {
                if (needed <= 0)
                    break;
                double taken = Math.Min(needed, row.Qtty.GetValueOrDefault());
                SetStock(row.ID, row.Qtty.GetValueOrDefault() - taken, row.Price, connection, trans);
                needed -= taken;
            }

            if (needed > 0)
            {
                Store first = ReadEntities<Store>("SELECT TOP 1 * FROM [Store] WHERE [ObjectID] = @objectID AND [GoodID] = @goodID ORDER BY [ID]", connection, trans,
                    Parameter("@objectID", line.ObjectID), Parameter("@goodID", goodID)).FirstOrDefault();
                if (first != null)
                    SetStock(first.ID, first.Qtty.GetValueOrDefault() - needed, first.Price, connection, trans);
                else
                    InsertEntity("Store", new Store { ObjectID = line.ObjectID, GoodID = goodID, Qtty = -needed, Price = line.PriceIn, Lot = line.Lot, LotID = line.LotID, LotOrder = 1 }, connection, trans);
            }
            return true;
        }

        /// <summary>
        /// Adds the line's quantity to the object's row of the good with the same lot and price,
        /// or to a new row after the others; by average price to the good's one row, at the
        /// average of the two prices.
        /// </summary>
        private void PutIntoStock(Operation line, SqlConnection connection, SqlTransaction trans)
        {
            int goodID = line.GoodID.GetValueOrDefault();
            double quantity = line.Qtty.GetValueOrDefault();
            List<Store> rows = ReadEntities<Store>("SELECT * FROM [Store] WHERE [ObjectID] = @objectID AND [GoodID] = @goodID ORDER BY [ID]", connection, trans,
                Parameter("@objectID", line.ObjectID), Parameter("@goodID", goodID));

            if (LotMethodOf(goodID, connection, trans) == LotMethods.AveragePrice && rows.Count > 0)
            {
                Store row = rows[0];
                double before = Math.Max(row.Qtty.GetValueOrDefault(), 0), total = row.Qtty.GetValueOrDefault() + quantity;
                double? price = before + quantity > 0 && line.PriceIn.HasValue ? (before * row.Price.GetValueOrDefault() + quantity * line.PriceIn.Value) / (before + quantity) : row.Price;
                SetStock(row.ID, total, price, connection, trans);
                return;
            }

            Store same = rows.FirstOrDefault(r => r.LotID == line.LotID && r.Lot == line.Lot && r.Price == line.PriceIn);
            if (same != null)
                SetStock(same.ID, same.Qtty.GetValueOrDefault() + quantity, same.Price, connection, trans);
            else
                InsertEntity("Store", new Store { ObjectID = line.ObjectID, GoodID = goodID, Qtty = quantity, Price = line.PriceIn, Lot = line.Lot, LotID = line.LotID,
                    LotOrder = rows.Max(r => r.LotOrder).GetValueOrDefault() + 1 }, connection, trans);
        }

        private void SetStock(int storeID, double quantity, double? price, SqlConnection connection, SqlTransaction trans)
        {
            Execute("UPDATE [Store] SET [Qtty] = @qtty, [Price] = @price WHERE [ID] = @id", cmd => cmd.ExecuteNonQuery(), connection, trans,
                Parameter("@qtty", quantity), Parameter("@price", price), Parameter("@id", storeID));
        }

        public SaveOperationResultStatus StoreSaleData(IEnumerable<ObjectBase> saleData, bool deleteOriginalTransferOperation)
        {
            return InTransaction((connection, trans) =>
            {
                SaveOperationResultStatus result = SaveDocument(saleData, true, true, connection, trans);
                if (result == SaveOperationResultStatus.Success && deleteOriginalTransferOperation)
                    DeleteOriginalOrders(saleData.OfType<Operation>(), connection, trans);
                return result;
            });
        }

        /// <summary>Removes the orders that the sale took over (its lines' SrcDocID) from the object.</summary>
        private void DeleteOriginalOrders(IEnumerable<Operation> lines, SqlConnection connection, SqlTransaction trans)
        {
            foreach (Operation line in lines.Where(l => l.SrcDocID.HasValue).GroupBy(l => l.SrcDocID + "/" + l.ObjectID).Select(g => g.First()))
                Execute("DELETE FROM [Operations] WHERE [OperType] = @order AND [Acct] = @acct AND [ObjectID] = @objectID", cmd => cmd.ExecuteNonQuery(), connection, trans,
                    Parameter("@order", (int)OperationTypes.Order), Parameter("@acct", line.SrcDocID), Parameter("@objectID", line.ObjectID));
        }

        public void StoreOrderData(IEnumerable<ObjectBase> orderData)
        {
            InTransaction((connection, trans) => SaveDocument(orderData, false, true, connection, trans));
        }

        public void StorePurchaseData(IEnumerable<ObjectBase> purchaseData)
        {
            InTransaction((connection, trans) => SaveDocument(purchaseData, false, true, connection, trans));
        }

        public void StoreCreditNoteData(IEnumerable<ObjectBase> creditNoteData)
        {
            InTransaction((connection, trans) => SaveDocument(creditNoteData, false, true, connection, trans));
        }

        public SaveOperationResultStatus StoreDebitNoteData(IEnumerable<ObjectBase> debitNoteData)
        {
            return InTransaction((connection, trans) => SaveDocument(debitNoteData, true, true, connection, trans));
        }

        public void StoreRefundData(IEnumerable<ObjectBase> refundData)
        {
            InTransaction((connection, trans) => SaveDocument(refundData, false, true, connection, trans));
        }

        /// <summary>Payments of partners' dues: stored against the documents they name, whose numbers they keep.</summary>
        public void StoreDutiesData(IEnumerable<ObjectBase> dutiesData)
        {
            InTransaction((connection, trans) => SaveDocument(dutiesData, false, false, connection, trans));
        }

        /// <summary>Takes the goods out of one object (TransferOut lines) and gives them to another (TransferIn lines).</summary>
        public SaveOperationResultStatus StoreTransferData(IEnumerable<ObjectBase> transferData)
        {
            return InTransaction((connection, trans) => SaveDocument(transferData, true, true, connection, trans));
        }

        /// <summary>
        /// Sets the object's stock of each counted good (and lot, when the line names one) to the
        /// counted quantity, writes the counted sale price into the object's price group when
        /// updatePriceOut, and in a full inventory zeroes the goods that were not counted.
        /// </summary>
        public void StoreInventoryData(IEnumerable<ObjectBase> inventoryData, int objectPriceGroup, bool updatePriceOut, bool isFullInventory)
        {
            InTransaction((connection, trans) => SaveInventory(inventoryData, objectPriceGroup, updatePriceOut, isFullInventory, connection, trans));
        }

        private SaveOperationResultStatus SaveInventory(IEnumerable<ObjectBase> inventoryData, int objectPriceGroup, bool updatePriceOut, bool isFullInventory, SqlConnection connection, SqlTransaction trans)
        {
            List<ObjectBase> items = inventoryData.ToList();
            List<Operation> lines = items.OfType<Operation>().ToList();
            Renumber(items, lines, connection, trans);
            foreach (Operation line in lines)
            {
                List<Store> rows = ReadEntities<Store>("SELECT * FROM [Store] WHERE [ObjectID] = @objectID AND [GoodID] = @goodID AND (@lotID IS NULL OR [LotID] = @lotID) ORDER BY [ID]", connection, trans,
                    Parameter("@objectID", line.ObjectID), Parameter("@goodID", line.GoodID), Parameter("@lotID", line.LotID > 0 ? line.LotID : null));
                if (rows.Count == 0)
                    InsertEntity("Store", new Store { ObjectID = line.ObjectID, GoodID = line.GoodID, Qtty = line.Qtty, Price = line.PriceIn, Lot = line.Lot, LotID = line.LotID, LotOrder = 1 }, connection, trans);
                for (int i = 0; i < rows.Count; i++)
                    SetStock(rows[i].ID, i == 0 ? line.Qtty.GetValueOrDefault() : 0, rows[i].Price, connection, trans);

                if (updatePriceOut && line.PriceOut.HasValue && objectPriceGroup >= 1 && objectPriceGroup <= 10)
                    Execute("UPDATE [Goods] SET [PriceOut" + objectPriceGroup + "] = @price WHERE [ID] = @goodID", cmd => cmd.ExecuteNonQuery(), connection, trans,
                        Parameter("@price", line.PriceOut), Parameter("@goodID", line.GoodID));
                if (!line.Date.HasValue)
                    line.Date = DateTime.Now;
                InsertEntity("Operations", line, connection, trans);
            }

            if (isFullInventory && lines.Count > 0)
            {
                HashSet<int> counted = new HashSet<int>(lines.Select(l => l.GoodID.GetValueOrDefault()));
                foreach (Store row in ReadEntities<Store>("SELECT * FROM [Store] WHERE [ObjectID] = @objectID", connection, trans, Parameter("@objectID", lines[0].ObjectID)))
                    if (!counted.Contains(row.GoodID.GetValueOrDefault()))
                        SetStock(row.ID, 0, row.Price, connection, trans);
            }

            foreach (Payment payment in items.OfType<Payment>())
                InsertEntity("Payments", payment, connection, trans);
            return SaveOperationResultStatus.Success;
        }

        /// <summary>
        /// Writes a device's upload in a transaction that stays open, on a thread of its own, until
        /// StorePhoneData commits it; with sendOnly it is committed before this returns.
        /// uploadDoneEvents tells the callers that the writing, then the commit, is over;
        /// uploadCommitEvents asks for the commit. Returns false, with nothing written, when the
        /// upload cannot be saved (an error, too little stock).
        /// </summary>
        public bool WritePhoneData(IEnumerable<ObjectBase> items, int selectedObjectID, int logEntryId, bool sendOnly, bool deleteOriginalTransferOperation, byte[] deviceID)
        {
            string device = Convert.ToBase64String(deviceID);
            AutoResetEvent done = new AutoResetEvent(false), commit = new AutoResetEvent(false);
            bool saved = false;
            lock (uploadDoneEvents)
            {
                uploadDoneEvents[device] = done;
                uploadCommitEvents[device] = commit;
                transactionCommitResults.Remove(device);
            }

            List<ObjectBase> upload = items.ToList();
            new Thread(() =>
            {
                bool committed = false;
                try
                {
                    using (SqlConnection connection = new SqlConnection(connectionString))
                    {
                        connection.Open();
                        using (SqlTransaction trans = connection.BeginTransaction())
                        {
                            bool written = WriteUpload(upload, selectedObjectID, deleteOriginalTransferOperation, connection, trans);
                            if (written && !sendOnly)
                            {
                                saved = true;
                                done.Set();
                            }
                            if (written && (sendOnly || commit.WaitOne(UploadTimeout)))
                            {
                                Execute("UPDATE [SynchronizationLog] SET [EndDate] = @endDate WHERE [ID] = @id", cmd => cmd.ExecuteNonQuery(), connection, trans,
                                    Parameter("@endDate", DateTime.Now), Parameter("@id", logEntryId));
                                trans.Commit();
                                committed = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // the upload is rolled back and reported as not saved
                }
                finally
                {
                    lock (uploadDoneEvents)
                        transactionCommitResults[device] = committed;
                    if (sendOnly)
                        saved = committed;
                    done.Set();
                }
            }) { IsBackground = true }.Start();

            done.WaitOne();
            if (!saved)
            {
                lock (uploadDoneEvents)
                {
                    uploadDoneEvents.Remove(device);
                    uploadCommitEvents.Remove(device);
                }
            }
            return saved;
        }

        /// <summary>Commits the device's pending upload; false when there is none or it could not be committed.</summary>
        public bool StorePhoneData(byte[] deviceID)
        {
            string device = Convert.ToBase64String(deviceID);
            AutoResetEvent done, commit;
            bool ended;
            lock (uploadDoneEvents)
            {
                if (!uploadDoneEvents.TryGetValue(device, out done) || !uploadCommitEvents.TryGetValue(device, out commit))
                    return false;
                // a result is there once the upload's thread has ended (sendOnly commits at once)
                ended = transactionCommitResults.ContainsKey(device);
            }

            if (!ended)
            {
                commit.Set();
                done.WaitOne(UploadTimeout);
            }
            lock (uploadDoneEvents)
            {
                bool result;
                transactionCommitResults.TryGetValue(device, out result);
                uploadDoneEvents.Remove(device);
                uploadCommitEvents.Remove(device);
                transactionCommitResults.Remove(device);
                return result;
            }
        }

        /// <summary>
        /// Saves the upload's documents (the lines, payments, documents and receipts of one type,
        /// number and object), the payments of earlier documents, and the new or edited goods,
        /// partners, lots and locations. False when a document takes more than is in stock.
        /// </summary>
        private bool WriteUpload(List<ObjectBase> items, int selectedObjectID, bool deleteOriginalTransferOperation, SqlConnection connection, SqlTransaction trans)
        {
            // the upload's items name new goods and partners by their IDs on the phone: they get the IDs they were saved under
            Dictionary<int, int> goodIDs = new Dictionary<int, int>(), partnerIDs = new Dictionary<int, int>();
            WriteNewOrEdited("Goods", items.OfType<Good>(), TakeNew, connection, trans, (good, id) => goodIDs[good.ID] = id);
            WriteNewOrEdited("Partners", items.OfType<Partner>(), TakeNew, connection, trans, (partner, id) => partnerIDs[partner.ID] = id);
            Func<Dictionary<int, int>, int?, int?> saved = (ids, phoneID) => phoneID.HasValue && ids.ContainsKey(phoneID.Value) ? ids[phoneID.Value] : phoneID;
            foreach (Operation line in items.OfType<Operation>())
            {
                line.GoodID = saved(goodIDs, line.GoodID);
                line.PartnerID = saved(partnerIDs, line.PartnerID);
            }
            foreach (Payment payment in items.OfType<Payment>())
                payment.PartnerID = saved(partnerIDs, payment.PartnerID);
            foreach (Document document in items.OfType<Document>())
                document.PartnerID = saved(partnerIDs, document.PartnerID);
            foreach (LocationItem location in items.OfType<LocationItem>())
            {
                location.PartnerID = saved(partnerIDs, location.PartnerID);
                InsertEntity("LocationItems", location, connection, trans);
            }

            Func<int?, int?, int?, string> key = (operType, acct, objectID) => operType + "/" + acct + "/" + (objectID ?? selectedObjectID);
            foreach (IGrouping<string, Operation> lines in items.OfType<Operation>().GroupBy(o => key(o.OperType, o.Acct, o.ObjectID)).ToList())
            {
                List<ObjectBase> document = new List<ObjectBase>(lines);
                document.AddRange(items.OfType<Payment>().Where(p => key(p.OperType, p.Acct, p.ObjectID) == lines.Key));
                document.AddRange(items.OfType<Document>().Where(d => key(d.OperType, d.Acct, d.ObjectID) == lines.Key));
                document.AddRange(items.OfType<ECRReceipt>().Where(r => key(r.OperType, r.Acct, r.ObjectID) == lines.Key));
                items.RemoveAll(document.Contains);

                OperationTypes operType = (OperationTypes)lines.First().OperType.GetValueOrDefault();
                SaveOperationResultStatus result = operType == OperationTypes.Inventory
                    ? SaveInventory(document, ReadObjectPriceGroupByObjectID(selectedObjectID), false, false, connection, trans)
                    : SaveDocument(document, StockDirection((int)operType) < 0, true, connection, trans);
                if (result != SaveOperationResultStatus.Success)
                    return false;
                if (operType == OperationTypes.Sale && deleteOriginalTransferOperation)
                    DeleteOriginalOrders(lines, connection, trans);
            }

            SaveDocument(items.Where(i => i is Payment || i is Document || i is ECRReceipt || i is Lot), false, false, connection, trans);
            return true;
        }
    }
}
