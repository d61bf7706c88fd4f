using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Device.Location;
using System.Globalization;
using System.Linq;
using Telbebex.WarehouseProPhone.Objects;

namespace Telbebex.WarehouseProPhone.SqlServerDataManagement
{
    /// <summary>
    /// What the phones write besides documents: goods, partners and lots (those marked IsNew are
    /// added with an ID of the server's, the others written over the row with their ID), ECR
    /// receipts, invoices, locations, the synchronization log and NFC tags.
    /// </summary>
    public partial class SqlServerWarehouseProPhoneDataManager
    {
        public void EditGood(Good good)
        {
            UpdateEntity("Goods", good);
        }

        public int WriteGoods(IEnumerable<Good> goods)
        {
            return WriteNewOrEdited("Goods", goods, TakeNew);
        }

        public void EditPartner(Partner partner)
        {
            UpdateEntity("Partners", partner);
        }

        public int WritePartners(IEnumerable<Partner> partners)
        {
            return WriteNewOrEdited("Partners", partners, TakeNew);
        }

        public int WriteLots(IEnumerable<Lot> lots)
        {
            return WriteNewOrEdited("Lots", lots, TakeNew);
        }

        /// <summary>Adds the items marked new (added is told each one's new ID) and writes the others over their rows; returns how many were saved.</summary>
        private int WriteNewOrEdited<T>(string table, IEnumerable<T> items, Func<T, bool> takeNew, SqlConnection connection = null, SqlTransaction trans = null, Action<T, int> added = null)
        {
            int saved = 0;
            foreach (T item in items)
            {
                if (takeNew(item))
                {
                    int id = InsertEntity(table, item, connection, trans);
                    if (added != null)
                        added(item, id);
                    saved++;
                }
                else if (UpdateEntity(table, item, connection, trans))
                    saved++;
            }
            return saved;
        }

        /// <summary>Whether the item was marked new; it is stored here as not new.</summary>
        private static bool TakeNew(Good good)
        {
            bool isNew = good.IsNew != 0;
            good.IsNew = 0;
            return isNew;
        }

        private static bool TakeNew(Partner partner)
        {
            bool isNew = partner.IsNew != 0;
            partner.IsNew = 0;
            return isNew;
        }

        private static bool TakeNew(Lot lot)
        {
            bool isNew = lot.IsNew;
            lot.IsNew = false;
            return isNew;
        }

        /// <summary>Maps the ID each lot has on the device to its ID here: that of a lot with the same values, or of the lot added for it.</summary>
        public IDictionary<int, int> WriteNewLots(IEnumerable<Lot> lotsToBeProcessed)
        {
            Dictionary<int, int> result = new Dictionary<int, int>();
            foreach (Lot lot in lotsToBeProcessed)
            {
                int deviceID = lot.ID;
                int? existing = ReadLotIDByValues(lot);
                if (!existing.HasValue)
                {
                    lot.IsNew = false;
                    existing = InsertEntity("Lots", lot);
                }
                result[deviceID] = existing.Value;
            }
            return result;
        }

        public void WriteECRReceipts(IEnumerable<ECRReceipt> ecrReceipts)
        {
            foreach (ECRReceipt receipt in ecrReceipts)
                InsertEntity("ECRReceipts", receipt);
        }

        /// <summary>
        /// Gives the document its invoice number, the next after the highest in use when none is
        /// given, and returns it. A document without a row in Documents gets one.
        /// </summary>
        public long PublishInvoice(long? number, int acct, OperationTypes operType, int partnerID, int userID, int objectID)
        {
            SqlParameter[] document = { Parameter("@objectID", objectID), Parameter("@operType", (int)operType), Parameter("@acct", acct) };
            if (!number.HasValue)
            {
                object highest = ReadScalar("SELECT MAX([InvoiceNumber]) FROM [Documents]");
                number = (highest == null || highest is DBNull ? 0 : Convert.ToInt64(highest, CultureInfo.InvariantCulture)) + 1;
            }

            if (ReadCount("SELECT COUNT(*) FROM [Documents] WHERE [ObjectID] = @objectID AND [OperType] = @operType AND [Acct] = @acct", document) == 0)
                InsertEntity("Documents", new Document { ObjectID = objectID, OperType = (int)operType, Acct = acct, PartnerID = partnerID, UserID = userID });

            Execute("UPDATE [Documents] SET [InvoiceNumber] = @number, [InvoiceDate] = @date, [PartnerID] = @partnerID, [UserID] = @userID WHERE [ObjectID] = @objectID AND [OperType] = @operType AND [Acct] = @acct",
                cmd => cmd.ExecuteNonQuery(), null, null, Parameter("@number", number), Parameter("@date", DateTime.Now), Parameter("@partnerID", partnerID), Parameter("@userID", userID),
                Parameter("@objectID", objectID), Parameter("@operType", (int)operType), Parameter("@acct", acct));
            return number.Value;
        }

        public void WriteLocationItems(IEnumerable<LocationItem> locationItems)
        {
            foreach (LocationItem item in locationItems)
                InsertEntity("LocationItems", item);
        }

        public int WriteStartSynchronizationLog(string deviceName, int selectedObjectID, int userID)
        {
            return Convert.ToInt32(ReadScalar("INSERT INTO [SynchronizationLog] ([DeviceName], [ObjectID], [UserID], [StartDate]) VALUES (@deviceName, @objectID, @userID, @startDate); SELECT SCOPE_IDENTITY()",
                Parameter("@deviceName", deviceName), Parameter("@objectID", selectedObjectID), Parameter("@userID", userID), Parameter("@startDate", DateTime.Now)), CultureInfo.InvariantCulture);
        }

        public int WriteNFCTag(int goodID, string serialNumber, int userID)
        {
            return Convert.ToInt32(ReadScalar("INSERT INTO [NFCTracker_Tags] ([GoodID], [SerialNumber], [UserID], [Date]) VALUES (@goodID, @serialNumber, @userID, @date); SELECT SCOPE_IDENTITY()",
                Parameter("@goodID", goodID), Parameter("@serialNumber", serialNumber), Parameter("@userID", userID), Parameter("@date", DateTime.Now)), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Assigns the tag to a user and partner in place of any earlier assignment (CheckNFCTag
        /// and ReadTagData read one assignment per tag), recording who assigned it and where.
        /// </summary>
        public void AssignNFCTag(int tagID, int currentUserID, int userID, int? partnerID, GeoCoordinate coordinates)
        {
            Execute(@"DELETE FROM [NFCTracker_TagsAssignments] WHERE [TagID] = @tagID;
                      INSERT INTO [NFCTracker_TagsAssignments] ([TagID], [UserID], [PartnerID], [AssignedByUserID], [Coordinates], [Accuracy], [Date])
                      VALUES (@tagID, @userID, @partnerID, @currentUserID, geography::Point(@latitude, @longitude, 4326), @accuracy, @date)",
                cmd => cmd.ExecuteNonQuery(), null, null, Parameter("@tagID", tagID), Parameter("@userID", userID), Parameter("@partnerID", partnerID), Parameter("@currentUserID", currentUserID),
                Parameter("@latitude", coordinates.Latitude), Parameter("@longitude", coordinates.Longitude), Parameter("@accuracy", coordinates.HorizontalAccuracy), Parameter("@date", DateTime.Now));
        }
    }
}
