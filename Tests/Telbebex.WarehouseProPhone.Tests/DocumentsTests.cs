/*
 * Service tests of stock documents: sales, debit notes, transfers, orders, purchases, credit
 * notes, refunds, inventories, paid duties and phone uploads. xUnit runs the constructor before
 * each test, so every test starts from the same login and seed, and the numbers in its asserts
 * trace from that seed. Line and Due build operations and payments for partner 1 and object 1
 * unless told otherwise, and Stock reads the quantity of each store row so a test can see which
 * lot a document touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.WCF.Services;
using Xunit;

namespace Telbebex.WarehouseProPhone.Tests
{
    public class DocumentsTests
    {
        private readonly string db;
        private readonly UserIdentity identity;
        private readonly WarehouseProPhoneService service;

        /// <summary>Good 1 (FIFO) in two rows of object 1, good 2 by average price, partner 1.</summary>
        public DocumentsTests()
        {
            identity = ReferenceDataTests.LogIn(out db);
            service = new WarehouseProPhoneService();
            StandIn.Execute(db, @"INSERT INTO [Goods] ([Code], [Name], [Type], [IsNew]) VALUES (N'1', N'Nails', 2, 0);
                INSERT INTO [Goods] ([Code], [Name], [IsNew]) VALUES (N'2', N'Glue', 0);
                INSERT INTO [Partners] ([Company], [IsNew]) VALUES (N'Acme', 0);
                INSERT INTO [Store] ([ObjectID], [GoodID], [Qtty], [Price], [LotID], [LotOrder]) VALUES (1, 1, 5, 1, 1, 1);
                INSERT INTO [Store] ([ObjectID], [GoodID], [Qtty], [Price], [LotID], [LotOrder]) VALUES (1, 1, 5, 2, 2, 2);
                INSERT INTO [Store] ([ObjectID], [GoodID], [Qtty], [Price], [LotOrder]) VALUES (1, 2, 10, 4, 1)");
        }

        /// <summary>
        /// Both prices take the same value, so a line is worth qtty times price whichever price its
        /// document type reads.
        /// </summary>
        private static Operation Line(OperationTypes type, int goodID, double qtty, double price, int objectID = 1, int? acct = null)
        {
            return new Operation { OperType = (int)type, Acct = acct, GoodID = goodID, PartnerID = 1, ObjectID = objectID, Qtty = qtty, PriceIn = price, PriceOut = price, Sign = 1, UserID = 1 };
        }

        /// <summary>
        /// The amount goes in Qtty; these tests give the amount due mode -1 and a paid part mode 1.
        /// </summary>
        private static Payment Due(OperationTypes type, double amount, int mode, int? acct = null)
        {
            return new Payment { OperType = (int)type, Acct = acct, PartnerID = 1, ObjectID = 1, Qtty = amount, Mode = mode, Sign = 1, Date = DateTime.Now, EndDate = DateTime.Today.AddDays(7) };
        }

        /// <summary>
        /// Reads at most ten store rows, one query per offset in ID order, and stops at the first
        /// null, so a row emptied to 0 still shows as 0.
        /// </summary>
        private double[] Stock(int goodID, int objectID = 1)
        {
            return Enumerable.Range(0, 10).Select(i => StandIn.Execute(db, "SELECT [Qtty] FROM [Store] WHERE [ObjectID] = @p0 AND [GoodID] = @p1 ORDER BY [ID] LIMIT 1 OFFSET @p2", objectID, goodID, i))
                .TakeWhile(q => q != null).Select(Convert.ToDouble).ToArray();
        }

        [Fact]
        public void ASaleTakesStockByTheGoodsLotMethodAndKeepsItsPaymentsNumberAndPrice()
        {
            // Seven of good 1: the first lot of 5 empties and the second gives 2, leaving {0, 3};
            // 21 due less 6 paid leaves 15 on the partner and on document 1.
            Assert.Equal(SaveOperationResultStatus.Success, service.SaveSale(identity, new ObjectBase[] { Line(OperationTypes.Sale, 1, 7, 3), Due(OperationTypes.Sale, 21, -1), Due(OperationTypes.Sale, 6, 1) }, false));

            Assert.Equal(new double[] { 0, 3 }, Stock(1));
            Assert.Equal(15, service.GetPartnerDuty(identity, 1));
            Assert.Equal(3, service.GetLastSalePrice(identity, 1, 1));
            Assert.Equal(1, service.GetMaxAcctByOperTypeAndObjectID(identity, (int)OperationTypes.Sale));
            Assert.Equal(15, service.GetRemainingOfDocumentByAcctOperTypeObjectIDANDPartnerID(identity, 1, 1, OperationTypes.Sale, 1));
        }

        [Fact]
        public void AShortSaleDebitNoteOrTransferSavesNothing()
        {
            // Good 1 has 10 in stock, so this sale fails on its second line and its first line, 1
            // of good 2, is not kept either; the debit note wants 10.5 of 10.
            Assert.Equal(SaveOperationResultStatus.NoAvailableQtty, service.SaveSale(identity, new ObjectBase[] { Line(OperationTypes.Sale, 2, 1, 5), Line(OperationTypes.Sale, 1, 11, 3), Due(OperationTypes.Sale, 38, -1) }, false));
            Assert.Equal(SaveOperationResultStatus.NoAvailableQtty, service.SaveDebitNote(identity, new ObjectBase[] { Line(OperationTypes.DebitNote, 2, 10.5, 5) }));
            Assert.Equal(SaveOperationResultStatus.NoAvailableQtty, service.SaveTransfer(identity, new ObjectBase[] { Line(OperationTypes.TransferOut, 1, 11, 1), Line(OperationTypes.TransferIn, 1, 11, 1, 2) }));

            Assert.Equal(new double[] { 5, 5 }, Stock(1));
            Assert.Equal(new double[] { 10 }, Stock(2));
            // A refused document writes no operation, no payment and no stock change.
            Assert.Equal(0, StandIn.Execute(db, "SELECT COUNT(*) FROM [Operations]"));
            Assert.Equal(0, StandIn.Execute(db, "SELECT COUNT(*) FROM [Payments]"));
        }

        [Fact]
        public void DocumentsKeepAFreeNumberAndTakeTheNextOneWhenTheirsIsTaken()
        {
            // The first order takes number 5; the second asks for 5 too, gets 6, and its payment
            // follows it to 6.
            service.SaveOrder(identity, new ObjectBase[] { Line(OperationTypes.Order, 1, 1, 3, 1, 5) });
            service.SaveOrder(identity, new ObjectBase[] { Line(OperationTypes.Order, 1, 2, 3, 1, 5), Due(OperationTypes.Order, 6, -1, 5) });
            service.SaveOrder(identity, new ObjectBase[] { Line(OperationTypes.Order, 1, 3, 3, 2) });

            Assert.Equal(new int?[] { 5, 6 }, service.GetNewPhoneOrders(identity, new int[0]).Select(o => o.Acct));
            Assert.Equal(6L, Convert.ToInt64(StandIn.Execute(db, "SELECT [Acct] FROM [Payments]")));
            Assert.Equal(1, service.GetMaxAcctByOperType(identity, (int)OperationTypes.Order) - 5);
            // Orders leave the stock of good 1 as seeded.
            Assert.Equal(new double[] { 5, 5 }, Stock(1));
        }

        [Fact]
        public void PurchasesCreditNotesAndRefundsBringGoodsIn()
        {
            // Good 2 merges into its one row: 10 at 4 and 10 at 6 become 20 at (40 + 60) / 20 = 5.
            service.SavePurchase(identity, new ObjectBase[] { Line(OperationTypes.Delivery, 2, 10, 6), Line(OperationTypes.Delivery, 1, 4, 2.5) });
            service.SaveCreditNote(identity, new ObjectBase[] { Line(OperationTypes.CreditNote, 1, 1, 2.5) });
            service.SaveRefund(identity, new ObjectBase[] { Line(OperationTypes.Refund, 1, 2, 1) });

            Assert.Equal(new double[] { 20 }, Stock(2));
            Assert.Equal(5.0, Convert.ToDouble(StandIn.Execute(db, "SELECT [Price] FROM [Store] WHERE [GoodID] = 2")));
            // Good 1 gains two rows after its two lots: 5, the 4 delivered plus the 1 credited at
            // 2.5, and the 2 refunded; the row priced 2.5 takes lot order 3.
            Assert.Equal(new double[] { 5, 5, 5, 2 }, Stock(1));
            Assert.Equal(3, Convert.ToInt32(StandIn.Execute(db, "SELECT [LotOrder] FROM [Store] WHERE [GoodID] = 1 AND [Price] = 2.5")));
        }

        [Fact]
        public void ATransferTakesFromOneObjectAndGivesToTheOther()
        {
            // Six of good 1 leave object 1 lot by lot, 5 then 1, and arrive at object 2 as one row
            // of 6.
            Assert.Equal(SaveOperationResultStatus.Success, service.SaveTransfer(identity, new ObjectBase[] { Line(OperationTypes.TransferOut, 1, 6, 1), Line(OperationTypes.TransferIn, 1, 6, 1, 2) }));
            Assert.Equal(new double[] { 0, 4 }, Stock(1));
            Assert.Equal(new double[] { 6 }, Stock(1, 2));
        }

        [Fact]
        public void AnInventorySetsTheCountedStockAndAFullOneZeroesTheRest()
        {
            // The 3 and true make the counted price 4 the good's PriceOut3; good 1, not counted,
            // stays as it was.
            service.SaveInventory(identity, new ObjectBase[] { Line(OperationTypes.Inventory, 2, 7, 4) }, 3, true, false);
            Assert.Equal(new double[] { 7 }, Stock(2));
            Assert.Equal(new double[] { 5, 5 }, Stock(1));
            Assert.Equal(4, service.GetGoodByID(identity, 2).PriceOut3);

            // With the last argument true the inventory is full: good 2 becomes the 8 counted and
            // each row of good 1 drops to 0 but stays.
            service.SaveInventory(identity, new ObjectBase[] { Line(OperationTypes.Inventory, 2, 8, 4) }, 3, false, true);
            Assert.Equal(new double[] { 8 }, Stock(2));
            Assert.Equal(new double[] { 0, 0 }, Stock(1));
        }

        [Fact]
        public void PaidDutiesKeepTheNumberOfTheirDocument()
        {
            service.SaveSale(identity, new ObjectBase[] { Line(OperationTypes.Sale, 2, 2, 5), Due(OperationTypes.Sale, 10, -1) }, false);
            // The number 1 ties this payment to the sale saved first, so 4 paid against its 10
            // leaves 6.
            service.SaveDuties(identity, new ObjectBase[] { Due(OperationTypes.Sale, 4, 1, 1) });
            Assert.Equal(6, service.GetPartnerDuty(identity, 1));
        }

        [Fact]
        public void ASaleFromAnOrderRemovesTheOrderWhenAsked()
        {
            service.SaveOrder(identity, new ObjectBase[] { Line(OperationTypes.Order, 2, 1, 5) });
            Operation fromOrder = Line(OperationTypes.Sale, 2, 1, 5);
            // Points the sale at the order just saved, which true as the last argument removes.
            fromOrder.SrcDocID = 1;
            service.SaveSale(identity, new ObjectBase[] { fromOrder }, true);
            Assert.Equal(0, StandIn.Execute(db, "SELECT COUNT(*) FROM [Operations] WHERE [OperType] = 19"));
        }

        [Fact]
        public void AnUploadIsSeenOnlyAfterSaveSyncedDataNamesItsNewGoodsAndPartnersByTheirSavedIDsAndAFailedOneLeavesNothing()
        {
            // a good and a partner made on the phone (its IDs 9200 and 9100), bought and sold in the same upload
            int log = service.WriteStartSynchronizationLog(identity, 1);
            List<ObjectBase> upload = new List<ObjectBase> { new Good { ID = 9200, Code = "9", Name = "Tape", IsNew = 1 }, new Partner { ID = 9100, Company = "Bolt", IsNew = 1 }, Line(OperationTypes.Delivery, 9200, 3, 2),
                Line(OperationTypes.Sale, 2, 4, 5), Line(OperationTypes.Sale, 9200, 1, 5), Due(OperationTypes.Sale, 25, -1), new LocationItem { UserID = 1, DeviceName = "A", Description = "x", UserRealTime = DateTime.Now } };
            // Only the sales and the payment go to the new partner; the delivery stays with
            // partner 1.
            upload.OfType<Operation>().Where(o => o.OperType == (int)OperationTypes.Sale).ToList().ForEach(o => o.PartnerID = 9100);
            upload.OfType<Payment>().Single().PartnerID = 9100;
            service.SyncPCData(identity, upload, log, false, false);
            // SyncPCData only holds the upload: no operation and no stock change is seen before
            // SaveSyncedData.
            Assert.Equal(0, StandIn.Execute(db, "SELECT COUNT(*) FROM [Operations]"));
            Assert.Equal(new double[] { 10 }, Stock(2));

            Assert.True(service.SaveSyncedData(identity));
            // The new good and partner are found by name under IDs of the server, and the uploaded
            // lines follow them: good 2 is 10 - 4 = 6, the new good 3 - 1 = 2, and the 4 × 5 + 1 ×
            // 5 = 25 of sales is owed.
            int tape = Convert.ToInt32(StandIn.Execute(db, "SELECT [ID] FROM [Goods] WHERE [Name] = N'Tape'")), bolt = Convert.ToInt32(StandIn.Execute(db, "SELECT [ID] FROM [Partners] WHERE [Company] = N'Bolt'"));
            Assert.Equal(new double[] { 6 }, Stock(2));
            Assert.Equal(new double[] { 2 }, Stock(tape));
            Assert.Equal(2, StandIn.Execute(db, "SELECT COUNT(*) FROM [Operations] WHERE [OperType] = 2 AND [PartnerID] = @p0", bolt));
            Assert.Equal(25, service.GetPartnerDuty(identity, bolt));
            Assert.Equal(5, service.GetLastSalePrice(identity, bolt, tape));
            // Saving also sets the end date of the synchronization log.
            Assert.NotNull(StandIn.Execute(db, "SELECT [EndDate] FROM [SynchronizationLog] WHERE [ID] = @p0", log));

            // An upload whose sale wants 7 of good 2, of which 6 are left, fails whole;
            // SaveSyncedData then throws too, and the three operations and the stock of the first
            // upload stay.
            FaultException fault = Assert.Throws<FaultException>(() => service.SyncPCData(identity, new ObjectBase[] { Line(OperationTypes.Order, 2, 1, 5), Line(OperationTypes.Sale, 2, 7, 5) }, log, false, false));
            Assert.Equal("Error synching PC data", fault.Message);
            Assert.Throws<FaultException>(() => service.SaveSyncedData(identity));
            Assert.Equal(3, StandIn.Execute(db, "SELECT COUNT(*) FROM [Operations]"));
            Assert.Equal(new double[] { 6 }, Stock(2));

            // With the fourth argument true the order reaches Operations at once, before
            // SaveSyncedData is called.
            service.SyncPCData(identity, new ObjectBase[] { Line(OperationTypes.Order, 2, 1, 5) }, log, true, false);
            Assert.Equal(4, StandIn.Execute(db, "SELECT COUNT(*) FROM [Operations]"));
            Assert.True(service.SaveSyncedData(identity));
        }
    }
}
