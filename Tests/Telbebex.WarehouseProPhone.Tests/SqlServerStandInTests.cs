using System;
using System.Data;
using System.Data.SqlClient;
using System.Device.Location;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.SqlServerDataManagement;
using Xunit;

namespace Telbebex.WarehouseProPhone.Tests
{
    public class SqlServerStandInTests
    {
        private static int AddTag(string db, string good, string serial)
        {
            int goodID = Convert.ToInt32(StandIn.Execute(db, "INSERT INTO [Goods] ([Name], [IsNew]) VALUES (@p0, 0); SELECT SCOPE_IDENTITY()", good));
            return Convert.ToInt32(StandIn.Execute(db, "INSERT INTO [NFCTracker_Tags] ([GoodID], [SerialNumber]) VALUES (@p0, @p1); SELECT SCOPE_IDENTITY()", goodID, serial));
        }

        [Fact]
        public void CheckNFCTagOfAnAssignedTagGivesItsFourTextsAndRecordsTheCheck()
        {
            string db = StandIn.NewDatabase();
            int tagID = AddTag(db, "Pump", "SN-1");
            int userID = Convert.ToInt32(StandIn.Execute(db, "INSERT INTO [Users] ([Name]) VALUES (N'Ivan'); SELECT SCOPE_IDENTITY()"));
            int partnerID = Convert.ToInt32(StandIn.Execute(db, "INSERT INTO [Partners] ([Company], [IsNew]) VALUES (N'Acme', 0); SELECT SCOPE_IDENTITY()"));
            StandIn.Execute(db, "INSERT INTO [NFCTracker_TagsAssignments] ([TagID], [UserID], [PartnerID]) VALUES (@p0, @p1, @p2)", tagID, userID, partnerID);

            Objects.Tuple<string, string, string, string> result = new SqlServerWarehouseProPhoneDataManager(db, Languages.English)
                .CheckNFCTag(tagID, userID, new GeoCoordinate(42.6977, 23.3219) { HorizontalAccuracy = 12.5 });

            Assert.Equal(new[] { "Pump", "SN-1", "Ivan", "Acme" }, new[] { result.Item1, result.Item2, result.Item3, result.Item4 });
            Assert.Equal(1, StandIn.Execute(db, "SELECT COUNT(*) FROM [NFCTracker_TagsChecks] WHERE [TagID] = @p0 AND [UserID] = @p1 AND [Accuracy] = 12.5", tagID, userID));
            Assert.Equal("POINT(23.3219 42.6977)", StandIn.Execute(db, "SELECT [Coordinates] FROM [NFCTracker_TagsChecks]"));
        }

        [Fact]
        public void AnUnassignedTagGivesItsGoodAndSerialAndRecordsNothing()
        {
            string db = StandIn.NewDatabase();
            int tagID = AddTag(db, "Valve", "SN-2");
            SqlServerWarehouseProPhoneDataManager dataManager = new SqlServerWarehouseProPhoneDataManager(db, Languages.English);

            foreach (Objects.Tuple<string, string, string, string> result in new[] { dataManager.CheckNFCTag(tagID, 1, new GeoCoordinate(1, 2)), dataManager.ReadTagData(tagID) })
                Assert.Equal(new[] { "Valve", "SN-2", null, null }, new[] { result.Item1, result.Item2, result.Item3, result.Item4 });
            Assert.Equal(0, StandIn.Execute(db, "SELECT COUNT(*) FROM [NFCTracker_TagsChecks]"));
        }

        [Fact]
        public void EveryParameterTypeRoundTrips()
        {
            string db = StandIn.NewDatabase();
            StandIn.Execute(db, @"CREATE TABLE [RoundTrip] ([ID] INT IDENTITY(1,1) PRIMARY KEY, [I] INT, [B] BIGINT, [F] FLOAT, [D] DECIMAL(16,4), [X] BIT,
                                  [S] NVARCHAR(MAX), [DT] DATETIME, [DT2] DATETIME2, [V] VARBINARY(MAX))");
            object[] values = { 7, 1L << 40, 2.5, 1234.5678m, true, "Grüße 'x'", new DateTime(2017, 2, 20, 13, 14, 15, 120), new DateTime(2017, 2, 21, 1, 2, 3), new byte[] { 0, 1, 255 } };
            SqlDbType[] types = { SqlDbType.Int, SqlDbType.BigInt, SqlDbType.Float, SqlDbType.Decimal, SqlDbType.Bit, SqlDbType.NVarChar, SqlDbType.DateTime, SqlDbType.DateTime2, SqlDbType.VarBinary };

            using (SqlConnection connection = new SqlConnection(db))
            {
                connection.Open();
                foreach (bool asNull in new[] { false, true })
                {
                    SqlCommand insert = new SqlCommand("INSERT INTO [RoundTrip] ([I], [B], [F], [D], [X], [S], [DT], [DT2], [V]) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8); SELECT SCOPE_IDENTITY()", connection);
                    for (int i = 0; i < values.Length; i++)
                        insert.Parameters.Add("@p" + i, types[i]).Value = asNull ? DBNull.Value : values[i];
                    insert.Parameters["@p3"].Precision = 16;
                    insert.Parameters["@p3"].Scale = 4;
                    int id = Convert.ToInt32(insert.ExecuteScalar());

                    SqlCommand select = new SqlCommand("SELECT [I], [B], [F], [D], [X], [S], [DT], [DT2], [V] FROM [RoundTrip] WHERE [ID] = @id", connection);
                    select.Parameters.AddWithValue("@id", id);
                    using (SqlDataReader reader = select.ExecuteReader())
                    {
                        Assert.True(reader.Read());
                        for (int i = 0; i < values.Length; i++)
                            Assert.Equal(asNull ? DBNull.Value : values[i], reader.GetValue(i));
                        Assert.Equal(7, asNull ? 7 : reader.GetInt32(0));
                    }
                }
            }
        }

        [Fact]
        public void ARolledBackTransactionLeavesNoRowAndACommittedOneKeepsIt()
        {
            string db = StandIn.NewDatabase();
            using (SqlConnection connection = new SqlConnection(db))
            {
                connection.Open();
                foreach (bool commit in new[] { false, true })
                {
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        Assert.Equal(1, new SqlCommand("INSERT INTO [Currencies] ([Code]) VALUES (N'EUR')", connection, transaction).ExecuteNonQuery());
                        Assert.Equal(1, new SqlCommand("SELECT COUNT(*) FROM [Currencies]", connection, transaction).ExecuteScalar());
                        if (commit)
                            transaction.Commit();
                        else
                            transaction.Rollback();
                    }
                    Assert.Equal(commit ? 1 : 0, StandIn.Execute(db, "SELECT COUNT(*) FROM [Currencies]"));
                }
            }
        }

        [Fact]
        public void BadSqlReachesTheCallerAsASqlException()
        {
            string db = StandIn.NewDatabase();
            Assert.Throws<SqlException>(() => StandIn.Execute(db, "SELECT [Nothing] FROM [NoSuchTable] WHERE [ID] = @p0", 1));
            Assert.Throws<SqlException>(() => StandIn.Execute(db, "SELEKT 1"));
            Assert.Equal(1, StandIn.Execute(db, "SELECT TOP 1 [ProductID] FROM [System] WHERE [Version] = N'3.07'"));
        }
    }
}
