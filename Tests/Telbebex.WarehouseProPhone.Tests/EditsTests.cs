/*
 * Service tests of edits and small stores: goods, partners and lots written and read back, invoice
 * numbers, receipts, locations, the synchronization log and NFC tags. Each test logs in for its
 * database, seeds the rows it needs with SQL, and checks results both through the service and in
 * the tables.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.WCF.Services;
using Xunit;

namespace Telbebex.WarehouseProPhone.Tests
{
    public class EditsTests
    {
        [Fact]
        public void AnEditedGoodIsReadBackAndNewGoodsGetIdsOfTheServer()
        {
            string db;
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            StandIn.Execute(db, "INSERT INTO [Goods] ([Code], [Name], [PriceOut1], [IsNew]) VALUES (N'1', N'Saw', 10, 0)");
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            Good good = service.GetGoodByID(identity, 1);
            good.Name = "Big saw";
            good.PriceOut1 = 12.5;
            // The fetched good goes back with both changes, and each is read back on its own.
            service.UpdateGood(identity, good);
            Assert.Equal("Big saw", service.GetGoodByID(identity, 1).Name);
            Assert.Equal(12.5, service.GetGoodByID(identity, 1).PriceOut1);

            // Of three goods two count as saved: the new one, though it carries the taken ID 1, is
            // added, and the third writes the old name back over good 1; ID 77, neither new nor in
            // the table, saves nothing.
            Assert.Equal(2, service.PutGoods(identity, new[] { new Good { ID = 1, Code = "2", Name = "Drill", IsNew = 1 }, new Good { ID = 77, Code = "3", Name = "Lost", IsNew = 0 }, new Good { ID = 1, Code = "1", Name = "Saw", IsNew = 0 } }));
            // The list shows the rename undone and the added good after it, stored as no longer
            // new.
            Assert.Equal(new[] { "Saw", "Drill" }, service.GetGoods(identity, -1, -1).Select(g => g.Name));
            Assert.Equal(0, service.GetGoods(identity, -1, -1).Last().IsNew);
        }

        [Fact]
        public void PutPartnersCountsWhatItSavedEditPartnerWritesOverTheRowAndPartnersSortByCompany()
        {
            string db;
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // Each partner given is counted, the one without a company too.
            Assert.Equal(3, service.PutPartners(identity, new[] { new Partner { Code = "10", Company = "Acme", TaxNo = "BG1", IsNew = 1 }, new Partner { Code = "11", Company = "Beta", IsNew = 1 }, new Partner { Code = "12", IsNew = 1 } }));
            Assert.Equal(1, service.GetPartnersCountByVATNumber(identity, "BG1"));
            Partner partner = service.GetPartnerByID(identity, 2);
            partner.PaymentDays = 30;
            service.UpdatePartner(identity, partner);
            Assert.Equal(30, service.GetPartnerPaymentDaysByPartnerID(identity, 2));
            List<Partner> partners = service.GetPartners(identity, -1, -1).ToList();
            // Partners sort by company, and the one with no company comes first.
            partners.Sort();
            Assert.Equal(new[] { null, "Acme", "Beta" }, partners.Select(p => p.Company));
        }

        [Fact]
        public void NewLotsMapToTheLotWithTheSameValuesOrToTheLotAddedForThem()
        {
            string db;
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            StandIn.Execute(db, "INSERT INTO [Lots] ([SerialNo], [Location], [IsNew]) VALUES (N'A1', N'Shelf', 0)");
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // -5 has the serial and location of lot 1 and maps to it; -6 matches no lot and maps
            // to the one added for it, 2.
            IDictionary<int, int> map = service.SynchronizeNewLots(identity, new[] { new Lot { ID = -5, SerialNo = "A1", Location = "Shelf", IsNew = true }, new Lot { ID = -6, SerialNo = "B2", IsNew = true } });
            Assert.Equal(new Dictionary<int, int> { { -5, 1 }, { -6, 2 } }, map);
            // PutLots writes over lot 2 by its ID, so two lots remain with the serial changed.
            Assert.Equal(1, service.PutLots(identity, new[] { new Lot { ID = 2, SerialNo = "B3" } }));
            Assert.Equal(new[] { "A1", "B3" }, service.GetLots(identity).Select(l => l.SerialNo));
        }

        [Fact]
        public void AnInvoiceGetsTheNextNumberOrTheOneGiven()
        {
            string db;
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            StandIn.Execute(db, "INSERT INTO [Documents] ([Acct], [OperType], [ObjectID], [InvoiceNumber]) VALUES (3, 2, 1, 1000000041)");
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // With no number given the invoice gets one more than the highest stored, 1000000041 +
            // 1 = 1000000042.
            Assert.Equal(1000000042, service.IssueInvoice(identity, null, 4, OperationTypes.Sale, 7, 1, 1));
            // A given number comes back as it is, and document 3, which already has a row, gets no
            // second one, as the count of two rows shows.
            Assert.Equal(500, service.IssueInvoice(identity, 500, 3, OperationTypes.Sale, 7, 1, 1));
            Assert.Equal(1000000042L, StandIn.Execute(db, "SELECT [InvoiceNumber] FROM [Documents] WHERE [Acct] = 4 AND [PartnerID] = 7"));
            Assert.Equal(2, StandIn.Execute(db, "SELECT COUNT(*) FROM [Documents]"));
        }

        [Fact]
        public void ReceiptsLocationsAndTheSyncLogAreStored()
        {
            string db;
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            service.PutECRReceipts(identity, new[] { new ECRReceipt { Acct = 1, OperType = 2, ObjectID = 1, ReceiptNumber = "0001", Total = 9.5 } });
            service.PutLocationItems(identity, new[] { new LocationItem { UserID = 1, DeviceName = "A", Latitude = 42.6977m, Longitude = 23.3219m, Accuracy = 5, Description = "Visit", UserRealTime = DateTime.Now } });
            int first = service.WriteStartSynchronizationLog(identity, 3);
            int second = service.WriteStartSynchronizationLog(identity, 3);

            Assert.Equal("0001", StandIn.Execute(db, "SELECT [ReceiptNumber] FROM [ECRReceipts] WHERE [Total] = 9.5"));
            // The decimal latitude comes back from the table unchanged.
            Assert.Equal(42.6977m, StandIn.Execute(db, "SELECT [Latitude] FROM [LocationItems] WHERE [DeviceName] = N'A'"));
            // Log IDs run one after another, and the row keeps the user passed in.
            Assert.Equal(first + 1, second);
            Assert.Equal("A", StandIn.Execute(db, "SELECT [DeviceName] FROM [SynchronizationLog] WHERE [ID] = @p0 AND [UserID] = 3", first));
        }

        [Fact]
        public void ATagAddedAndAssignedIsCheckedWithItsFourTextsAndAnUnassignedOneRecordsNoCheck()
        {
            string db;
            UserIdentity identity = ReferenceDataTests.LogIn(out db);
            StandIn.Execute(db, @"INSERT INTO [Goods] ([Name], [IsNew]) VALUES (N'Pump', 0);
                INSERT INTO [Users] ([Name]) VALUES (N'Ivan'); INSERT INTO [Users] ([Name]) VALUES (N'Maria');
                INSERT INTO [Partners] ([Company], [IsNew]) VALUES (N'Acme', 0)");
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            int tagID = service.AddNFCTag(identity, 1, "SN-7", 1);
            // Before any assignment, both reading and checking the tag give its good name and
            // serial with no user or partner, and the check is not recorded.
            foreach (Objects.Tuple<string, string, string, string> unassigned in new[] { service.GetTagData(identity, tagID), service.CheckNFCTag(identity, tagID, 2, new GeoCoordinate(1, 2)) })
                Assert.Equal(new[] { "Pump", "SN-7", null, null }, new[] { unassigned.Item1, unassigned.Item2, unassigned.Item3, unassigned.Item4 });
            Assert.Equal(0, StandIn.Execute(db, "SELECT COUNT(*) FROM [NFCTracker_TagsChecks]"));

            // The stored point names longitude before latitude, as POINT(23.2 42.1).
            service.AssignNFCTag(identity, tagID, 1, 1, 1, new GeoCoordinate(42.1, 23.2) { HorizontalAccuracy = 3 });
            service.AssignNFCTag(identity, tagID, 1, 2, 1, new GeoCoordinate(42.1, 23.2) { HorizontalAccuracy = 3 });
            // Once assigned, a check fills in a user's name and the partner's company, and exactly
            // one check row is recorded.
            Objects.Tuple<string, string, string, string> result = service.CheckNFCTag(identity, tagID, 2, new GeoCoordinate(42.2, 23.3));
            Assert.Equal(new[] { "Pump", "SN-7", "Maria", "Acme" }, new[] { result.Item1, result.Item2, result.Item3, result.Item4 });
            Assert.Equal("POINT(23.2 42.1)", StandIn.Execute(db, "SELECT [Coordinates] FROM [NFCTracker_TagsAssignments] WHERE [AssignedByUserID] = 1"));
            Assert.Equal(1, StandIn.Execute(db, "SELECT COUNT(*) FROM [NFCTracker_TagsChecks]"));
        }
    }
}
