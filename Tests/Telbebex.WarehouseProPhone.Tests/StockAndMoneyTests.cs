/*
 * Checks the service's reads of stock, document numbers, prices, payments and orders, and the
 * prepared download file, against rows inserted directly into a fresh catalog. Each test signs in
 * through ReferenceDataTests.LogIn, so the identity's object is 1 and a new
 * WarehouseProPhoneService reads that catalog. LogInWithStock adds two goods, two lots and five
 * Store rows that several tests share. The last test prepares the phone download in the
 * background, polls for its length, fetches it in parts and opens it with SQLite. It then points
 * the settings at an unreachable database to see how the failure is reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.WCF.Services;
using Xunit;

namespace Telbebex.WarehouseProPhone.Tests
{
    public class StockAndMoneyTests
    {
        private static UserIdentity LogInWithStock(out string db)
        {
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            // For Nails, object 1 holds rows of 5, 3 and 0. For Screws, object 1 holds -1 and
            // object 2 holds 4. Lot L2 ends earlier than L1, and IDs follow the insert order.
            StandIn.Execute(db, @"INSERT INTO [GoodsGroups] ([Code], [Name]) VALUES (N'1', N'Tools');
                INSERT INTO [Goods] ([Code], [Name], [GroupID], [IsNew]) VALUES (N'1', N'Nails', 1, 0);
                INSERT INTO [Goods] ([Code], [Name], [GroupID], [IsNew]) VALUES (N'2', N'Screws', 1, 0);
                INSERT INTO [Lots] ([SerialNo], [EndDate], [IsNew]) VALUES (N'L1', '2019-01-31 00:00:00.000', 0);
                INSERT INTO [Lots] ([SerialNo], [EndDate], [IsNew]) VALUES (N'L2', '2018-06-30 00:00:00.000', 0);
                INSERT INTO [Store] ([ObjectID], [GoodID], [Qtty], [Price], [Lot], [LotID]) VALUES (1, 1, 5, 1.5, N'L1', 1);
                INSERT INTO [Store] ([ObjectID], [GoodID], [Qtty], [Price], [Lot], [LotID]) VALUES (1, 1, 3, 1.7, N'L2', 2);
                INSERT INTO [Store] ([ObjectID], [GoodID], [Qtty], [Price], [Lot], [LotID]) VALUES (1, 1, 0, 1.9, N'L2', 2);
                INSERT INTO [Store] ([ObjectID], [GoodID], [Qtty], [Price], [Lot], [LotID]) VALUES (2, 2, 4, 2, N'L1', 1);
                INSERT INTO [Store] ([ObjectID], [GoodID], [Qtty], [Price], [Lot], [LotID]) VALUES (1, 2, -1, 2, N'L1', 1)");
            return identity;
        }

        [Fact]
        public void StockIsReadPerObjectGoodLotAndPrice()
        {
            string db;
            UserIdentity identity = LogInWithStock(out db);
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // Only rows with a quantity above zero come back, so the row holding 0 at price 1.9 is
            // left out.
            Assert.Equal(new double?[] { 5, 3 }, service.GetStoreByGoodID(identity, 1).Select(s => s.Qtty));
            // Rows are ordered by lot end date, earliest first, so L2 comes before L1.
            Assert.Equal(new[] { "L2", "L1" }, service.GetStoreByGoodIDOrderByLotEndDate(identity, 1).Select(s => s.Lot));
            // The row is found by good, lot name, lot ID and price together. The same lot at a
            // price that has no row gives null.
            Assert.Equal(3, service.GetStoreByGoodIDLotNameLotIDANDStorePrice(identity, 1, "L2", 2, 1.7).Qtty);
            Assert.Null(service.GetStoreByGoodIDLotNameLotIDANDStorePrice(identity, 1, "L2", 2, 2.5));
            // For Nails in object 1: 5 + 3 + 0 = 8.
            Assert.Equal(8, service.GetGoodAvailableQuantity(identity, 1));
            // Object 1's only Screws row holds -1, yet the answer is 0, not -1. The 4 in object 2
            // does not count.
            Assert.Equal(0, service.GetGoodAvailableQuantity(identity, 2));
            Assert.Equal(5, service.GetGoodLotAvailableQuantity(identity, 1, "L1", 1, 1.5));
            // A row that exists but holds 0 gives 0.
            Assert.Equal(0, service.GetGoodLotAvailableQuantity(identity, 1, "L2", 2, 1.9));
            // One quantity comes back for each requested ID, in the order asked.
            Assert.Equal(new double[] { 8, 0 }, service.GetGoodsAvailableQuantitiesByList(identity, new[] { 1, 2 }));
        }

        [Fact]
        public void AvailableGoodsAndLotsAreThoseWithQuantityAboveZero()
        {
            string db;
            UserIdentity identity = LogInWithStock(out db);
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // Screws is at -1 in object 1, so it is not available there, and its 4 in object 2
            // does not change that.
            Assert.Equal(new[] { "Nails" }, service.GetAvailableGoods(identity).Select(g => g.Name));
            Assert.Equal(new[] { 1 }, service.GetAvailableGoodsIDs(identity));
            // Both Nails lots hold stock in object 1. They come back in ID order, not ordered by
            // end date as in the store read above.
            Assert.Equal(new[] { "L1", "L2" }, service.GetGoodAvailableLots(identity, 1).Select(l => l.SerialNo));
            // Here the object is an argument. With the flag true, only goods above zero remain.
            // With it false, Screws appears with 0 in place of -1.
            Assert.Equal(new Dictionary<int, double> { { 1, 8 } }, service.GetGoodsAvailableQuantities(identity, 1, true, null));
            Assert.Equal(new Dictionary<int, double> { { 1, 8 }, { 2, 0 } }, service.GetGoodsAvailableQuantities(identity, 1, false, null));
            // In object 2, Screws shows its 4, and Nails, which has no rows there, does not
            // appear.
            Assert.Equal(new Dictionary<int, double> { { 2, 4 } }, service.GetGoodsAvailableQuantities(identity, 2, true, null));
        }

        [Fact]
        public void DocumentNumbersAreTheHighestInUseAndTheNextOne()
        {
            string db;
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            // Numbers 7 and 12 are type-2 documents in objects 1 and 2. The type-19 row must not
            // affect type 2's numbers.
            StandIn.Execute(db, @"INSERT INTO [Operations] ([OperType], [Acct], [ObjectID]) VALUES (2, 7, 1);
                INSERT INTO [Operations] ([OperType], [Acct], [ObjectID]) VALUES (2, 12, 2);
                INSERT INTO [Operations] ([OperType], [Acct], [ObjectID]) VALUES (19, 3, 1)");
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // Across all objects the highest type-2 number is 12, and the supposed next number is
            // 13.
            Assert.Equal(12, service.GetMaxAcctByOperType(identity, 2));
            Assert.Equal(13, service.GetSupposedMaxAcctByOperType(identity, 2));
            // The per-object reads use the identity's object 1, where the highest number is 7 and
            // the next is 8.
            Assert.Equal(7, service.GetMaxAcctByOperTypeAndObjectID(identity, 2));
            Assert.Equal(8, service.GetSupposedMaxAcctByOperTypeAndObjectID(identity, 2));
            // When no document of the type exists, both reads return null, not 0 or 1.
            Assert.Null(service.GetMaxAcctByOperType(identity, 4));
            Assert.Null(service.GetSupposedMaxAcctByOperTypeAndObjectID(identity, 4));
        }

        [Fact]
        public void LastSalePricesAreKeptPerPartnerAndGood()
        {
            string db;
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            // Prices are keyed by partner and good: partner 1 has 2.5 for good 1, and partner 2
            // has 3 for good 1.
            StandIn.Execute(db, "INSERT INTO [LastSalePrices] ([PartnerID], [GoodID], [Price]) VALUES (1, 1, 2.5); INSERT INTO [LastSalePrices] ([PartnerID], [GoodID], [Price]) VALUES (2, 1, 3)");
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            Assert.Equal(2.5, service.GetLastSalePrice(identity, 1, 1));
            // Partner 1 has no price for good 2, so the result is null.
            Assert.Null(service.GetLastSalePrice(identity, 1, 2));
            // A good with no stored price stays in the dictionary with null instead of being
            // dropped.
            Assert.Equal(new Dictionary<int, double?> { { 1, 3 }, { 2, null } }, service.GetLastSalePricesForListOfGoods(identity, 2, new[] { 1, 2 }));
        }

        [Fact]
        public void PartnerDutyIsWhatRemainsOfItsDocumentsAndOverdueWhatIsPastItsDueDate()
        {
            string db;
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            DateTime past = DateTime.Today.AddDays(-10), future = DateTime.Today.AddDays(10);
            // The columns are OperType, Acct, Qtty, Mode, Sign and one date used as both Date and
            // EndDate. Every row belongs to object 1 and partner 1.
            foreach (object[] row in new[]
            {
                new object[] { 2, 1, 100.0, -1, 1, past }, new object[] { 2, 1, 30.0, 1, 1, past },
                new object[] { 2, 2, 50.0, -1, 1, future },
                new object[] { 1, 1, 20.0, -1, -1, past },
                new object[] { 36, 1, 15.0, 1, 1, past }, new object[] { 36, 2, 5.0, -1, 1, past },
            })
                StandIn.Execute(db, "INSERT INTO [Payments] ([OperType], [Acct], [ObjectID], [PartnerID], [Qtty], [Mode], [Sign], [Date], [EndDate], [IsNew]) VALUES (@p0, @p1, 1, 1, @p2, @p3, @p4, @p5, @p5, 0)", row);
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // Taking each amount times Mode times Sign, the type-2 and type-1 rows give -100 + 30
            // - 50 + 20 = -100, so the duty is 100. The type-36 rows do not enter this sum.
            Assert.Equal(100, service.GetPartnerDuty(identity, 1));
            // Only rows past their end date count: -100 + 30 + 20 = -50, giving 50. Document 2
            // falls due in the future.
            Assert.Equal(50, service.GetPartnerOverdueDuty(identity, 1));
            // The type-36 rows alone give 15 minus 5, an advance of 10.
            Assert.Equal(10, service.GetPartnerBalanceOfAdvance(identity, 1));
            // Document 1 of the sale shows 100 owed less 30 paid, which leaves 70.
            Assert.Equal(70, service.GetRemainingOfDocumentByAcctOperTypeObjectIDANDPartnerID(identity, 1, 1, OperationTypes.Sale, 1));
            // This is the end date stored on document 2's row, ten days ahead.
            Assert.Equal(future, service.GetPaymentEndDateByObjectIDAcctANDOperationType(identity, 1, 2, OperationTypes.Sale));
            // Document 1 has two payment rows, the 100 and the 30.
            Assert.Equal(2, service.GetOperationPaymentsByObjectIDOperTypeAndAcct(identity, OperationTypes.Sale, 1).Count());
        }

        [Fact]
        public void DuesLeaveOutTheTypesTheUserMayNotSeeAndFollowTheFilters()
        {
            string db;
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            // User 9 is denied mnuOperDeliveries, and user 8 has no row for it. The type-1 payment
            // is the row whose visibility differs between them below.
            StandIn.Execute(db, @"INSERT INTO [PaymentTypes] ([Name]) VALUES (N'Cash');
                INSERT INTO [UsersSecurity] ([UserID], [ControlName], [State]) VALUES (9, N'mnuOperDeliveries', 0)");
            DateTime today = DateTime.Today;
            // The columns are OperType, Acct, Qtty, Mode, UserID and Date. Every row has Sign 1,
            // Type 1, object 1 and partner 1.
            foreach (object[] row in new[]
            {
                new object[] { 2, 1, 10.006, -1, 9, today }, new object[] { 2, 1, 10.006, 1, 9, today },
                new object[] { 2, 2, 20.004, -1, 8, today },
                new object[] { 1, 1, 30.0, -1, 9, today },
                new object[] { 2, 3, 40.0, -1, 9, today.AddDays(-40) },
            })
                StandIn.Execute(db, "INSERT INTO [Payments] ([OperType], [Acct], [ObjectID], [PartnerID], [Qtty], [Mode], [Sign], [UserID], [Date], [Type], [IsNew]) VALUES (@p0, @p1, 1, 1, @p2, @p3, 1, @p4, @p5, 1, 0)", row);
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // For user 9, document 1 nets 10.006 - 10.006 = 0, and document 2 shows 20.004 as 20.
            // The denied right hides the type-1 row, and document 3 falls before the date range.
            Assert.Equal(new double?[] { 0, 20 }, service.GetPartnersDues(identity, 9, false, false, null, today.AddDays(-1), today, null, 2).Select(p => p.Qtty));
            // Setting the second flag, with 1 in both filter slots, leaves only document 2's 20
            // and drops the document that nets 0.
            Assert.Equal(new double?[] { 20 }, service.GetPartnersDues(identity, 9, false, true, 1, today, today, 1, 2).Select(p => p.Qtty));
            // Setting the first flag instead leaves only document 1, the one that nets 0.
            Assert.Equal(new int?[] { 1 }, service.GetPartnersDues(identity, 9, true, false, null, today, today, null, 2).Select(p => p.Acct));
            // User 8 is not denied deliveries, so the type-1 row joins documents 1 and 2.
            Assert.Equal(3, service.GetPartnersDues(identity, 8, false, false, null, today, today, null, 2).Count());
            // A 2 in the second-last slot matches no row, since every row holds Type 1 and partner
            // 1.
            Assert.Empty(service.GetPartnersDues(identity, 9, false, false, null, today, today, 2, 2));

            // Document 1 of the sale in object 1 yields a single tuple, for the Cash type whose ID
            // 1 every row's Type refers to.
            Objects.Tuple<string, int, double> method = service.GetPaymentMethodsByObjectIDOperationTypeAndAcct(identity, 1, OperationTypes.Sale, 1).Single();
            Assert.Equal("Cash", method.Item1);
            // The amount keeps its third decimal here. It equals one row's amount, not the 20.012
            // that both rows would sum to.
            Assert.Equal(10.006, method.Item3);
        }

        [Fact]
        public void NewOrdersAreTheObjectsOrdersNotYetTakenOverNorOnThePhone()
        {
            string db;
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            DateTime today = DateTime.Today;
            StandIn.Execute(db, "INSERT INTO [Partners] ([Company], [IsNew]) VALUES (N'Acme', 0)");
            // The columns are OperType, Acct, ObjectID and SrcDocID, with today's date appended.
            // Acct 2 has two rows, and the type-2 row with SrcDocID 3 takes over order 3.
            foreach (object[] row in new[]
            {
                new object[] { 19, 1, 1, null }, new object[] { 19, 2, 1, null }, new object[] { 19, 2, 1, null },
                new object[] { 19, 3, 1, null }, new object[] { 2, 9, 1, 3 },
                new object[] { 19, 4, 2, null },
            })
                StandIn.Execute(db, "INSERT INTO [Operations] ([OperType], [Acct], [ObjectID], [SrcDocID], [GoodID], [PartnerID], [Qtty], [Date]) VALUES (@p0, @p1, @p2, @p3, 1, 1, 2, @p4)", row.Concat(new object[] { today }).ToArray());
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // The IDs passed in are documents already on the phone. Excluding 1 leaves both rows
            // of acct 2, while acct 3 is taken over and acct 4 belongs to object 2.
            Assert.Equal(new int?[] { 2, 2 }, service.GetNewPhoneOrders(identity, new[] { 1 }).Select(o => o.Acct));
            // With nothing on the phone, acct 1 comes back too.
            Assert.Equal(new int?[] { 1, 2, 2 }, service.GetNewPhoneOrders(identity, new int[0]).Select(o => o.Acct));
            List<TransformationOperation> orders = service.GetNotTransformedOrdersByDateIntervalPartnerIDAndObjectID(identity, today, today, 1).ToList();
            // This read gives one entry per document, so acct 2 appears only once.
            Assert.Equal(new[] { 1, 2 }, orders.Select(o => o.AccNo));
            // The company name is read from the partner row.
            Assert.Equal("Acme", orders[0].PartnerName);
            // A range after today finds nothing, because every row is dated today.
            Assert.Empty(service.GetNotTransformedOrdersByDateIntervalPartnerIDAndObjectID(identity, today.AddDays(1), today.AddDays(2), null));
        }

        [Fact]
        public void ThePreparedDownloadFileIsReadInPartsAndHoldsTheObjectsData()
        {
            string db;
            UserIdentity identity = LogInWithStock(out db);
            StandIn.Execute(db, @"INSERT INTO [Objects] ([Code], [Name]) VALUES (N'1', N'Shop');
                INSERT INTO [Partners] ([Code], [Company], [IsNew]) VALUES (N'1', N'Acme', 0)");
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // A file name comes back at once, and GetPhoneDataLength stays below 0 until the file
            // is ready.
            string fileName = service.PreparePhoneData(identity, 2, false, false, false);
            long length = -1;
            // The loop polls up to 300 times at 100 ms, about 30 seconds, and stops as soon as a
            // length arrives.
            for (int i = 0; i < 300 && length < 0; i++)
            {
                System.Threading.Thread.Sleep(100);
                length = service.GetPhoneDataLength(identity, fileName);
            }
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            // It asks for length / 8192 + 1 parts of 8192 bytes. For a length of 20000 that is
            // parts 0 to 2, and the last part holds 3616 bytes.
            byte[] joined = Enumerable.Range(0, (int)(length / 8192) + 1).SelectMany(part => service.GetPhoneData(identity, fileName, part, 8192)).ToArray();
            Assert.Equal(File.ReadAllBytes(path), joined);
            // A name that climbs out of the folder is answered with -1, the same answer as a file
            // that is not ready.
            Assert.Equal(-1, service.GetPhoneDataLength(identity, "../" + fileName));

            // Suppress: SQLite reads the ambient transaction, and Mono's WCF client can leave a completed one on this thread.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Mono.Data.Sqlite.SqliteConnection file = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + path))
            {
                // A batch of operations alone is written too.
                var operationsOnly = new Windows.SQLCompactDataManagement.SqlCompactWarehouseProPhoneDataManager("Data Source=" + path + ".operations");
                operationsOnly.CreateDatabase();
                operationsOnly.Insert(new ObjectBase[] { new Operation { ID = 1, OperType = 2 } });
                operationsOnly.DisposeDataContext();

                file.Open();
                // Runs one statement and returns its single value as text. The ATTACH below uses
                // it only for its effect.
                Func<string, string> read = sql => { using (var command = file.CreateCommand()) { command.CommandText = sql; return Convert.ToString(command.ExecuteScalar()); } };
                // group_concat over an ordered subquery gives the goods' names in ID order.
                Assert.Equal("Nails,Screws", read("SELECT group_concat(Name) FROM (SELECT Name FROM Good ORDER BY ID)"));
                Assert.Equal("Acme", read("SELECT Company FROM Partner"));
                Assert.Equal("Shop", read("SELECT Name FROM Object"));
                // The 4 rows are object 1's share of the five Store rows, including the rows
                // holding 0 and -1.
                Assert.Equal("4", read("SELECT count(*) FROM Store"));
                read("ATTACH DATABASE '" + path + ".operations' AS operationsOnly");
                Assert.Equal("1", read("SELECT count(*) FROM operationsOnly.Operation"));
            }
            File.Delete(path);
            File.Delete(path + ".operations");

            // A database that cannot be reached: the phone is told so, not left polling for a file that never comes.
            ServiceLoginTests.WriteSettings("Data Source=127.0.0.1,1;Connect Timeout=1", new Device(identity.DeviceID, "A", "Maker", "Phone", WorkingMode.Sync));
            service = new WarehouseProPhoneService();
            // A file name still comes back at once, and the failure shows only when the length is
            // polled.
            string failed = service.PreparePhoneData(identity, 2, false, false, false);
            // The loop polls for up to 30 seconds, and the test passes only if one of the polls
            // throws.
            FaultException fault = Assert.Throws<FaultException>(() => { for (int i = 0; i < 300; i++) { System.Threading.Thread.Sleep(100); service.GetPhoneDataLength(identity, failed); } });
            Assert.StartsWith("Error preparing phone data: ", fault.Message);
        }
    }
}
