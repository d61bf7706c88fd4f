/*
 * Checks the service's reference-data reads against small databases filled by hand. Each test
 * calls LogIn, which makes a fresh catalog, rewrites the shared settings file so that a new
 * WarehouseProPhoneService connects to it, and signs in device A for object 1. The test then
 * inserts rows with raw SQL through StandIn.Execute or Insert and asks the service or the object
 * manager for them. Most calls run in process. The full download instead goes through a real WCF
 * host and channel, so the serialised types are checked as well. The assembly turns off test
 * parallelization, so no other test rewrites the settings file during a test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using Telbebex.WarehouseProPhone.ObjectManagement;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.SqlServerDataManagement;
using Telbebex.WarehouseProPhone.WCF.Services;
using Xunit;

namespace Telbebex.WarehouseProPhone.Tests
{
    public class ReferenceDataTests
    {
        /// <summary>A new database, the service's settings pointing at it, and an identity for object 1.</summary>
        internal static UserIdentity LogIn(out string db, int? lockedGoodsGroup = null, int? lockedPartnersGroup = null)
        {
            // Every call creates a new catalog name, so rows left by earlier tests never appear
            // here.
            db = StandIn.NewDatabase();
            // This must run before Authenticate and before any new service is created, because the
            // settings written here carry the connection string the service uses.
            ServiceLoginTests.WriteSettings(db);
            // The version and build date are ones the login tests accept. The two optional group
            // IDs pass straight through, so a test can get an identity confined to one goods or
            // partners group.
            return new WarehouseProPhoneService().Authenticate("3.07.012", "02/20/2017", new byte[] { 1, 2, 3 }, "Maker", "Phone", "A", 1, lockedGoodsGroup, lockedPartnersGroup);
        }

        /// <summary>
        /// Runs one INSERT and returns the identity value it produced, such as the ID of a new
        /// group that an identity is then locked to.
        /// </summary>
        internal static int Insert(string db, string sql, params object[] values)
        {
            // SCOPE_IDENTITY reaches ExecuteScalar as a decimal, hence Convert.ToInt32. For a
            // table without an identity column the result is NULL, and the conversion throws.
            return Convert.ToInt32(StandIn.Execute(db, sql + "; SELECT SCOPE_IDENTITY()", values));
        }

        [Fact]
        public void TheFullDownloadCrossesWcfWithItemsOfEveryType()
        {
            string db;
            UserIdentity identity = LogIn(out db);
            // IDs start at 1 in the new catalog, so the literal 1s in GroupID, ObjectID,
            // PartnerID, GoodID and LotID point at the single rows inserted before them. The two
            // operations have types 2 and 19.
            StandIn.Execute(db, @"INSERT INTO [Configurations] ([UserID], [Name], [Value]) VALUES (1, N'PriceDigits', N'2');
                INSERT INTO [Currencies] ([Code], [ExchangeRate]) VALUES (N'EUR', 1.95583);
                INSERT INTO [GoodsGroups] ([Code], [Name]) VALUES (N'1', N'Tools');
                INSERT INTO [Goods] ([Code], [Name], [GroupID], [IsNew]) VALUES (N'1', N'Hammer', 1, 0);
                INSERT INTO [Lots] ([SerialNo], [IsNew]) VALUES (N'L1', 0);
                INSERT INTO [Objects] ([Code], [Name]) VALUES (N'1', N'Shop');
                INSERT INTO [ObjectsGroups] ([Code], [Name]) VALUES (N'1', N'Shops');
                INSERT INTO [OperationTypes] ([ID], [Language], [Name]) VALUES (2, 0, N'Sale');
                INSERT INTO [PartnersGroups] ([Code], [Name]) VALUES (N'1', N'Clients');
                INSERT INTO [Partners] ([Code], [Company], [GroupID], [IsNew]) VALUES (N'1', N'Acme', 1, 0);
                INSERT INTO [Payments] ([Acct], [OperType], [PartnerID], [ObjectID], [Qtty], [Mode], [Sign], [IsNew]) VALUES (1, 2, 1, 1, 10, -1, 1, 0);
                INSERT INTO [PaymentTypes] ([Name], [PaymentMethod]) VALUES (N'Cash', 1);
                INSERT INTO [PriceRules] ([Name], [Formula], [Enabled], [Priority]) VALUES (N'Rule', N'', 1, 1);
                INSERT INTO [Registration] ([Code], [Company]) VALUES (N'1', N'Us');
                INSERT INTO [Store] ([ObjectID], [GoodID], [Qtty], [Price], [LotID]) VALUES (1, 1, 5, 2.5, 1);
                INSERT INTO [Users] ([Code], [Name]) VALUES (N'1', N'Ivan');
                INSERT INTO [UsersGroups] ([Code], [Name]) VALUES (N'1', N'Sellers');
                INSERT INTO [UsersSecurity] ([UserID], [ControlName], [State]) VALUES (1, N'mnuOperSales', 1);
                INSERT INTO [VATGroups] ([Code], [Name], [VATValue]) VALUES (N'B', N'Standard', 20);
                INSERT INTO [Documents] ([Acct], [OperType], [ObjectID], [PartnerID]) VALUES (1, 2, 1, 1);
                INSERT INTO [Operations] ([OperType], [Acct], [GoodID], [PartnerID], [ObjectID], [Qtty]) VALUES (2, 1, 1, 1, 1, 4);
                INSERT INTO [Operations] ([OperType], [Acct], [GoodID], [PartnerID], [ObjectID], [Qtty]) VALUES (19, 7, 1, 1, 1, 3);
                INSERT INTO [LastSalePrices] ([PartnerID], [GoodID], [Price]) VALUES (1, 1, 2.5)");

            // The host listens at the root path of a port found free just before, so the channel
            // can reach it through the host's first base address.
            ServiceHost host = new ServiceHost(typeof(WarehouseProPhoneService), new Uri("http://localhost:" + FreePort() + "/"));
            // MaxReceivedMessageSize is raised on both sides because the whole download comes back
            // in one reply, which the binding's default limit of 65536 bytes could reject.
            host.AddServiceEndpoint(typeof(IWarehouseProPhoneService), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, "");
            // ServiceHost adds the debug behavior by default, so Find returns it. With exception
            // details switched on, a server error shows its own text in the client's fault instead
            // of a generic message.
            host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            host.Open();
            try
            {
                ChannelFactory<IWarehouseProPhoneService> factory = new ChannelFactory<IWarehouseProPhoneService>(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, host.BaseAddresses[0].ToString());
                // With all three flags false, the reply holds both operations and no
                // LastSalePriceInfo.
                List<ObjectBase> items = factory.CreateChannel().SyncPhoneData(identity, 2, false, false, false).ToList();
                // With the last two flags set, the reply loses the type-19 operation and gains a
                // LastSalePriceInfo, as the last two assertions check.
                List<ObjectBase> withPricesWithoutOrders = factory.CreateChannel().SyncPhoneData(identity, 2, false, true, true).ToList();
                factory.Close();

                // Operation appears twice because one entry stands for each returned item, not for
                // each type.
                Type[] expected = { typeof(Configuration), typeof(Currency), typeof(Document), typeof(Good), typeof(GoodsGroup), typeof(Lot), typeof(Objects.Object), typeof(ObjectsGroup), typeof(Operation), typeof(Operation),
                    typeof(OperationType), typeof(Partner), typeof(PartnersGroup), typeof(Payment), typeof(PaymentType), typeof(PriceRule), typeof(Registration), typeof(Store), typeof(User), typeof(UsersGroup), typeof(UsersSecurity), typeof(VATGroup) };
                // Both sides are compared as sorted type names. The order of the reply does not
                // matter, but a missing, extra or duplicated item does: a second Good, for
                // example, would fail here.
                Assert.Equal(expected.Select(t => t.Name).OrderBy(n => n), items.Select(i => i.GetType().Name).OrderBy(n => n));
                Assert.Equal("Hammer", items.OfType<Good>().Single().Name);
                Assert.Equal(1.95583, items.OfType<Currency>().Single().ExchangeRate);
                // GetValueOrDefault turns a missing type into 0, which would then fail the
                // comparison with 2 and 19.
                Assert.Equal(new[] { 2, 19 }, items.OfType<Operation>().Select(o => o.OperType.GetValueOrDefault()).OrderBy(t => t));
                Assert.Equal(new[] { 2 }, withPricesWithoutOrders.OfType<Operation>().Select(o => o.OperType.GetValueOrDefault()));
                Assert.Equal(2.5, withPricesWithoutOrders.OfType<LastSalePriceInfo>().Single().Price);
            }
            finally
            {
                // Closing the host in finally frees its port even when an assertion fails.
                host.Close();
            }
        }

        /// <summary>
        /// Binding to port 0 makes the OS pick a free loopback port. The method reads the number it
        /// was given and releases the port so the service host can take it.
        /// </summary>
        private static int FreePort()
        {
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void GoodsArePagedAndALockedGroupGivesOnlyItsOwnAndItsSubgroupsGoods()
        {
            string db;
            LogIn(out db);
            // Locking to Tools below also returns the Hammers good, so code 0101 counts as its
            // subgroup. Food, with code 02, stays outside.
            int tools = Insert(db, "INSERT INTO [GoodsGroups] ([Code], [Name]) VALUES (N'01', N'Tools')");
            int hammers = Insert(db, "INSERT INTO [GoodsGroups] ([Code], [Name]) VALUES (N'0101', N'Hammers')");
            int food = Insert(db, "INSERT INTO [GoodsGroups] ([Code], [Name]) VALUES (N'02', N'Food')");
            // G4 is deleted and must never come back. The other goods are spread over all three
            // groups and have IDs in the order G1 to G5.
            foreach (object[] good in new[] { new object[] { "G1", tools, 0 }, new object[] { "G2", food, 0 }, new object[] { "G3", hammers, 0 }, new object[] { "G4", tools, 1 }, new object[] { "G5", food, 0 } })
                StandIn.Execute(db, "INSERT INTO [Goods] ([Name], [GroupID], [Deleted], [IsNew]) VALUES (@p0, @p1, @p2, 0)", good);

            WarehouseProPhoneService service = new WarehouseProPhoneService();
            UserIdentity all = service.Authenticate("3.07.012", "02/20/2017", new byte[] { 1, 2, 3 }, "Maker", "Phone", "A", 1, null, null);
            // Passing -1, -1 turns paging off: every good that is not deleted comes back, in ID
            // order.
            Assert.Equal(new[] { "G1", "G2", "G3", "G5" }, service.GetGoods(all, -1, -1).Select(g => g.Name));
            // The arguments act as page index and page size. Page 1 of size 2 skips G1 and G2 and
            // yields G3 and G5; with the arguments swapped it would yield one good, not two.
            Assert.Equal(new[] { "G3", "G5" }, service.GetGoods(all, 1, 2).Select(g => g.Name));
            // Page 2 of size 2 would start at the fifth good that is not deleted, and there are
            // only four.
            Assert.Empty(service.GetGoods(all, 2, 2));

            // The lock travels inside the identity, so the same service instance answers
            // differently for each identity.
            UserIdentity locked = service.Authenticate("3.07.012", "02/20/2017", new byte[] { 1, 2, 3 }, "Maker", "Phone", "A", 1, tools, null);
            // The result is G1 from Tools itself plus G3 from its Hammers subgroup. G4 also sits
            // in Tools but is deleted.
            Assert.Equal(new[] { "G1", "G3" }, service.GetGoods(locked, -1, -1).Select(g => g.Name));
            // Paging applies after the lock: page 1 of size 1 is the second of G1 and G3.
            Assert.Equal(new[] { "G3" }, service.GetGoods(locked, 1, 1).Select(g => g.Name));
            UserIdentity sub = service.Authenticate("3.07.012", "02/20/2017", new byte[] { 1, 2, 3 }, "Maker", "Phone", "A", 1, hammers, null);
            // A lock on the subgroup does not reach upward, so G1 in Tools is left out.
            Assert.Equal(new[] { "G3" }, service.GetGoods(sub, -1, -1).Select(g => g.Name));
        }

        [Fact]
        public void DuplicateCodesBarcodesAndVatNumbersAreCountedLeavingDeletedOnesOut()
        {
            string db;
            UserIdentity identity = LogIn(out db);
            // The second good shares the first one's BarCode2 but is deleted, so every count below
            // must leave it out.
            StandIn.Execute(db, @"INSERT INTO [Goods] ([Code], [Name], [BarCode2], [Catalog3], [IsNew]) VALUES (N'7', N'Saw', N'380123', N'C-9', 0);
                INSERT INTO [Goods] ([Code], [Name], [BarCode2], [Deleted], [IsNew]) VALUES (N'8', N'Old saw', N'380123', 1, 0);
                INSERT INTO [Partners] ([Code], [Company], [TaxNo], [Bulstat], [IsNew]) VALUES (N'5', N'Acme', N'BG123', N'123', 0)");
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            Assert.Equal(1, service.GetGoodsCountByCode(identity, "7"));
            // Lower-case 'saw' finds 'Saw', so the name match ignores case here. The deleted 'Old
            // saw' adds nothing.
            Assert.Equal(1, service.GetGoodsCountByName(identity, "saw"));
            Assert.Equal(1, service.GetGoodsCountByBarcode2(identity, "380123"));
            // The same barcode searched under BarCode1 finds nothing, because each count looks
            // only at its own column.
            Assert.Equal(0, service.GetGoodsCountByBarcode1(identity, "380123"));
            Assert.Equal(1, service.GetGoodsCountByCatalog3(identity, "C-9"));
            // The VAT number is matched against TaxNo, and the EuroStat value against Bulstat.
            Assert.Equal(1, service.GetPartnersCountByVATNumber(identity, "BG123"));
            Assert.Equal(1, service.GetPartnersCountByEuroStat(identity, "123"));
            Assert.Equal(0, service.GetPartnersCountByCode(identity, "6"));
            // The next code is one past the highest code, 8. Code 8 belongs to the deleted good,
            // so unlike the counts above this read includes deleted goods.
            Assert.Equal(9, service.GetNewGoodNextCode(identity));
        }

        [Fact]
        public void UserRightsFollowTheStoredStates()
        {
            string db;
            UserIdentity identity = LogIn(out db);
            // Only user 4 has rows; user 5 has none.
            StandIn.Execute(db, "INSERT INTO [UsersSecurity] ([UserID], [ControlName], [State]) VALUES (4, N'mnuOperSales', 0); INSERT INTO [UsersSecurity] ([UserID], [ControlName], [State]) VALUES (4, N'mnuOperRefund', 1)");
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // The user is passed explicitly, so these answers do not depend on the identity that
            // signed in.
            Assert.False(service.IsUserSecurityAllowed(identity, "mnuOperSales", 4));
            Assert.True(service.IsUserSecurityAllowed(identity, "mnuOperRefund", 4));
            // With no stored row the right is granted, so an absent entry does not block the
            // action.
            Assert.True(service.IsUserSecurityAllowed(identity, "mnuOperSales", 5));
        }

        [Fact]
        public void LotsAreFoundByAllTheirValuesOrByThoseFilledIn()
        {
            string db;
            UserIdentity identity = LogIn(out db);
            DateTime end = new DateTime(2018, 5, 31);
            // Both lots share the serial number and the end date. Only the first has a location,
            // which is what tells them apart below.
            int first = Insert(db, "INSERT INTO [Lots] ([SerialNo], [EndDate], [Location], [IsNew]) VALUES (N'A1', @p0, N'Shelf 1', 0)", end);
            int second = Insert(db, "INSERT INTO [Lots] ([SerialNo], [EndDate], [IsNew]) VALUES (N'A1', @p0, 0)", end);
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // An exact match needs every column to agree, the unset Location included, so the lot
            // with no location is returned and the first lot is not.
            Assert.Equal(second, service.GetLotIDByValues(identity, new Lot { SerialNo = "A1", EndDate = end }));
            Assert.Equal(first, service.GetLotIDByValues(identity, new Lot { SerialNo = "A1", EndDate = end, Location = "Shelf 1" }));
            Assert.Null(service.GetLotIDByValues(identity, new Lot { SerialNo = "A2" }));
            // One filled value is enough. Both lots share the end date and come back in ID order.
            Assert.Equal(new[] { first, second }, service.GetLotIDByOneOrMoreValues(identity, new Lot { EndDate = end }));
            // A lot with nothing filled in matches no lot rather than every lot.
            Assert.Empty(service.GetLotIDByOneOrMoreValues(identity, new Lot()));
        }

        [Fact]
        public void ReadsByIdGroupsAndObjectsFollowTheirLinks()
        {
            string db;
            UserIdentity identity = LogIn(out db);
            // User 2 is deleted but still linked to object 1 through ObjectsUsers, so the user
            // reads below must skip it.
            StandIn.Execute(db, @"INSERT INTO [UsersGroups] ([Code], [Name]) VALUES (N'1', N'Sellers');
                INSERT INTO [Users] ([Code], [Name], [GroupID]) VALUES (N'1', N'Ivan', 1);
                INSERT INTO [Users] ([Code], [Name], [Deleted]) VALUES (N'2', N'Gone', 1);
                INSERT INTO [ObjectsUsers] ([ObjectID], [UserID]) VALUES (1, 1);
                INSERT INTO [ObjectsUsers] ([ObjectID], [UserID]) VALUES (1, 2);
                INSERT INTO [Objects] ([Code], [Name], [PriceGroup]) VALUES (N'1', N'Shop', 3);
                INSERT INTO [VATGroups] ([Code], [Name], [VATValue]) VALUES (N'B', N'Standard', 20);
                INSERT INTO [Goods] ([Code], [Name], [TaxGroup], [IsNew]) VALUES (N'1', N'Saw', 1, 0);
                INSERT INTO [OperationTypes] ([ID], [Language], [Name]) VALUES (2, 0, N'Sale');
                INSERT INTO [OperationTypes] ([ID], [Language], [Name]) VALUES (2, 1, N'Продажба')");
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // The read uses the identity's object 1 and returns only the linked user that is not
            // deleted.
            Assert.Equal(new[] { "Ivan" }, service.GetUsersByObjectID(identity).Select(u => u.Name));
            // The count leaves the deleted user out as well.
            Assert.Equal(1, service.GetUsersCount(identity));
            Assert.Equal("Sellers", service.GetUsersGroupByUserID(identity, 1).Name);
            Assert.Equal("Ivan", service.GetUserByUsername(identity, "Ivan").Name);
            // Object 1 is the identity's object, and its PriceGroup is 3.
            Assert.Equal(3, service.GetObjectPriceGroupByObjectID(identity));
            Assert.Equal(20, service.GetVATValueByGoodID(identity, 1));
            // The result is 1, the VAT group's ID held in the good's TaxGroup, not the group's
            // Code 'B'.
            Assert.Equal(1, service.GetVATCodeByGoodID(identity, 1));
            // An unknown ID gives null instead of throwing.
            Assert.Null(service.GetGoodByID(identity, 99));
            // The data manager's language selects the OperationTypes rows for type ID 2: English
            // reads the Language 0 row and Bulgarian reads the Language 1 row.
            Assert.Equal(new[] { "Sale" }, new WarehouseProPhoneObjectManager(new SqlServerWarehouseProPhoneDataManager(db, Languages.English)).GetOperationTypes().Select(o => o.Name));
            Assert.Equal(new[] { "Продажба" }, new WarehouseProPhoneObjectManager(new SqlServerWarehouseProPhoneDataManager(db, Languages.Bulgarian)).GetOperationTypes().Select(o => o.Name));
        }
    }
}
