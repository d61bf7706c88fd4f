using System.Collections.Generic;
using System.Data.SqlClient;
using Telbebex.WarehouseProPhone.Objects;

namespace Telbebex.WarehouseProPhone.DataManagement
{
    /// <summary>
    /// Data access contract for the SQL database that the phones sync with. The lockedGoodsGroup
    /// and lockedPartnersGroup parameters take null to mean no group restriction.
    /// </summary>
    public interface IWarehouseProPhoneDataManager
    {
        /// <summary>
        /// Retrieves an enumerable collection of Cofigurations from the SQL database.
        /// </summary>
        /// <returns>Enumerable collection of Cofigurations</returns>
        IEnumerable<Configuration> ReadConfigurationsByUserID(int userID);

        Currency ReadFirstCurrency();

        void WriteECRReceipts(IEnumerable<ECRReceipt> ecrReceipts);

        /// <summary>
        /// The part and packageSize parameters select a slice of the goods, so callers read the
        /// full set by stepping part.
        /// </summary>
        IEnumerable<Good> ReadGoods(int part, int packageSize, int? lockedGoodsGroup);

        IEnumerable<Good> ReadAvailableGoods(int selectedObjectID, int? lockedGoodsGroup);

        /// <summary>
        /// Returns lot ID from given values
        /// </summary>
        /// <param name="lot">Lot passed as parameter</param>
        int? ReadLotIDByValues(Lot lot);

        /// <summary>
        /// Returns list of Lot IDs from columns wich are not Empty or 0
        /// </summary>
        /// <param name="lot">Lot passed as parameter</param>
        IEnumerable<int> ReadLotIDByOneOrMoreValues(Lot lot);

        /// <summary>
        /// Returns all availible lots for selected good on selected object
        /// </summary>
        /// <param name="selectedObjectID">selected object in application</param>
        /// <param name="goodID">selected good in application</param>
        IEnumerable<Lot> ReadGoodAvailableLots(int selectedObjectID, int goodID);

        Good ReadGoodByID(int goodID);

        int ReadGoodsCountByCode(string code);

        int ReadGoodsCountByName(string name);

        int ReadGoodsCountByBarcode1(string barcode1);

        int ReadGoodsCountByBarcode2(string barcode2);

        int ReadGoodsCountByBarcode3(string barcode3);

        int ReadGoodsCountByCatalog1(string catalog1);

        int ReadGoodsCountByCatalog2(string catalog2);

        int ReadGoodsCountByCatalog3(string catalog3);

        int ReadNewGoodNextCode();

        void EditGood(Good good);

        int WriteGoods(IEnumerable<Good> goods);

        GoodsGroup ReadGoodsGroupByID(int id);

        int WriteLots(IEnumerable<Lot> lots);

        IEnumerable<Lot> ReadLots();

        Lot ReadLotByID(int id);

        ObjectsGroup ReadObjectsGroupByID(int id);

        /// <summary>
        /// The optional connection and transaction let this read run inside a caller's open
        /// transaction. When they are null, the implementation handles the connection itself.
        /// </summary>
        int? ReadSupposedMaxAcctByOperType(int operType, SqlConnection connection = null, SqlTransaction trans = null);

        int? ReadMaxAcctByOperType(int operType, SqlConnection connection = null, SqlTransaction trans = null);

        int? ReadSupposedMaxAcctByOperTypeAndObjectID(int operType, int selectedObjectID, SqlConnection connection = null, SqlTransaction trans = null);

        int? ReadMaxAcctByOperTypeAndObjectID(int operType, int selectedObjectID, SqlConnection connection = null, SqlTransaction trans = null);

        /// <summary>
        /// Nullable result, so a partner and good pair may have no recorded price.
        /// </summary>
        double? ReadLastSalePrice(int partnerID, int goodID);

        /// <summary>
        /// Reads the last sale price for each of the goods in the list.
        /// </summary>
        /// <returns>IDictionary -> key = int goodID; value = double? LastSalePrice</returns>
        IDictionary<int, double?> ReadLastSalePricesForListOfGoods(int partnerID, IEnumerable<int> goodIDs);

        /// <summary>
        /// Retrieves an enumerable collection of Partners from the SQL database.
        /// </summary>
        /// <returns>Enumerable collection of Partners</returns>
        IEnumerable<Partner> ReadPartners(int? lockedPartnersGroup, int objectID, int part, int packageSize);

        /// <summary>
        /// Retrieves a partner by ID from the SQL database.
        /// </summary>
        /// <param name="partnerID">Partner ID.</param>
        /// <returns>Partner object</returns>
        Partner ReadPartnerByID(int partnerID, int objectID);

        int ReadPartnersCountByCode(string code);

        int ReadPartnersCountByCompanyName(string companyName);

        int ReadPartnersCountByEuroStat(string euroStat);

        int ReadPartnersCountByVATNumber(string vatNumber);


        int WritePartners(IEnumerable<Partner> partners);

        void EditPartner(Partner partner);

        PartnersGroup ReadPartnersGroupByPartnerID(int partnerID);

        double ReadPartnerBalanceOfAdvance(int partnerID);

        double ReadPartnerDuty(int partnerID);

        double ReadPartnerOverdueDuty(int partnerID);

        /// <summary>
        /// Filters with nullable types accept null. The priceDigits parameter sets the precision
        /// used for amounts.
        /// </summary>
        IEnumerable<Payment> ReadPartnersDues(IEnumerable<int> restrictedOperations, int? userID, bool remainingOnly, int? partnerID, System.DateTime startDate, System.DateTime endDate, int? paymentTypeID, int? lockedPartnersGroup, int priceDigits);

        /// <summary>
        /// Each tuple holds a string, an int and a double, in that order. The shown contract does
        /// not name these fields.
        /// </summary>
        IEnumerable<Objects.Tuple<string, int, double>> ReadPaymentMethodsByObjectIDOperationTypeAndAcct(int objectID, OperationTypes operationType, int acct);


        int ReadPartnerPaymentDaysByPartnerID(int partnerID);

        IEnumerable<PaymentType> ReadPaymentTypes();

        IEnumerable<PriceRule> ReadPriceRules();

        Registration ReadRegistrationByID(int registrationID);

        IEnumerable<Store> ReadStoreByGoodID(int goodID, int selectedObjectID);

        IEnumerable<Store> ReadStoreByGoodIDOrderByLotEndDate(int goodID, int selectedObjectID);

        /// <summary>
        /// The storePrice parameter is nullable and is part of the match. Pass the same value used
        /// for stock reads so the lookup hits the same row.
        /// </summary>
        Store ReadStoreByGoodIDLotNameLotIDANDStorePrice(int goodID, string lotName, int lotID, int selectedObjectID, double? storePrice);

        double ReadGoodAvailableQuantity(int goodID, int selectedObjectID);

        double ReadGoodLotAvailableQuantity(int goodID, string lotName, int lotID, int selectedObjectID, double? storePrice);

        /// <summary>
        /// Reads available quantities of all goods in SQL Database.
        /// </summary>
        /// <param name="lockedGoodsGroupID">Filter for GoodGroup criteria
        /// <example>
        /// LockedGoodsGroupID not null:
        /// only goods in parent group and subgroups which have as parent the value of the locked good group; 
        /// LockedGoodsGroupID is null
        /// all available goods
        /// </example>
        /// </param>
        IDictionary<int, double> ReadGoodsAvailableQuantities(int objectID, bool showOnlyAvailableGoods, int? lockedGoodsGroupID);

        IEnumerable<User> ReadUsers();

        IEnumerable<User> ReadUsersByObjectID(int objectID);

        User ReadUserByID(int userID);

        User ReadUserByUsername(string username);

        int ReadUsersCount();

        UsersGroup ReadUsersGroupByUserID(int userID);

        VATGroup ReadVATGroupByID(int vatID);

        /// <summary>
        /// Takes an optional connection and transaction so the VAT lookup can share a save in
        /// progress.
        /// </summary>
        double ReadVATValueByGoodID(int goodID, SqlConnection connection = null, SqlTransaction trans = null);

        double ReadVATValueByID(int vatID);

        int ReadVATCodeByGoodID(int goodID);

        /// <summary>
        /// Returns a status rather than throwing for every outcome. The
        /// deleteOriginalTransferOperation flag is passed through from sync.
        /// </summary>
        SaveOperationResultStatus StoreSaleData(IEnumerable<ObjectBase> saleData, bool deleteOriginalTransferOperation);

        void StoreOrderData(IEnumerable<ObjectBase> orderData);

        void StorePurchaseData(IEnumerable<ObjectBase> purchaseData);

        void StoreInventoryData(IEnumerable<ObjectBase> inventoryData, int objectPriceGroup, bool updatePriceOut, bool isFullInventory);

        void StoreCreditNoteData(IEnumerable<ObjectBase> creditNoteData);

        SaveOperationResultStatus StoreDebitNoteData(IEnumerable<ObjectBase> debitNoteData);

        void StoreRefundData(IEnumerable<ObjectBase> refundData);

        void StoreDutiesData(IEnumerable<ObjectBase> dutiesData);

        SaveOperationResultStatus StoreTransferData(IEnumerable<ObjectBase> transferData);

        bool IsUserSecurityAllowed(string controlName, int userID);

        int ReadObjectPriceGroupByObjectID(int objectID);

        Object ReadObjectByID(int objectID);

        IEnumerable<int> ReadAvailableGoodsIDs(int selectedObjectID, int? lockedGoodsGroup);

        /// <summary>
        /// Returns a long. Passing null for number leaves the choice of number to the
        /// implementation.
        /// </summary>
        long PublishInvoice(long? number, int acct, OperationTypes operType, int partnerID, int userID, int objectID);


        System.DateTime ReadPaymentEndDateByObjectIDAcctANDOperationType(int objectID, int acct, OperationTypes operType);

        double ReadRemainingOfDocumentByAcctOperTypeObjectIDANDPartnerID(int objectID, int acct, OperationTypes operType, int partnerID);

        IEnumerable<Payment> ReadOperationPaymentsByObjectIDOperTypeAndAcct(int objectID, OperationTypes operType, int acct);

        IEnumerable<TransformationOperation> ReadNotTransformedOrdersByDateIntervalPartnerIDAndObjectID(System.DateTime startDate, System.DateTime endDate, int? partnerID, int objectID);

        IEnumerable<Operation> ReadObjectsOrders(int objectID, IEnumerable<int> currentOrders = null);

        /// <summary>
        /// Returns an int-to-int map for the processed lots, which callers use to remap lot IDs
        /// after insert.
        /// </summary>
        IDictionary<int, int> WriteNewLots(IEnumerable<Lot> lotsToBeProcessed);

        /// <summary>
        /// Returns the log entry ID that is later passed as logEntryId to WritePhoneData.
        /// </summary>
        int WriteStartSynchronizationLog(string deviceName, int selectedObjectID, int userID);

        /// <summary>
        /// Writes phone data items to the SQL database.
        /// </summary>
        /// <param name="items">Items to be written in Sql Database</param>
        /// <param name="selectedObjectID">Selected object ID</param>
        /// <param name="logEntryId">Log Entry ID</param>
        /// <param name="sendOnly">If true the current opeation is to send data, else - to recieve data from mobile database</param>
        bool WritePhoneData(IEnumerable<ObjectBase> items, int selectedObjectID, int logEntryId, bool sendOnly, bool deleteOriginalTransferOperation, byte[] deviceID);

        bool StorePhoneData(byte[] deviceID);

        IEnumerable<Configuration> ReadConfigurations();

        IEnumerable<Currency> ReadCurrencies();

        IEnumerable<GoodsGroup> ReadGoodsGroups();

        IEnumerable<Object> ReadObjects();

        IEnumerable<ObjectsGroup> ReadObjectsGroups();

        IEnumerable<OperationType> ReadOperationTypes();

        IEnumerable<PartnersGroup> ReadPartnersGroups();

        IEnumerable<Payment> ReadPhonePayments(int? lockedPartnersGroup, int priceDigits, bool disableTransferOfOldPayments);

        IEnumerable<Registration> ReadRegistrations();

        IEnumerable<Store> ReadPhoneStore(int selectedObjectID, int? lockedGoodsGroup);

        IEnumerable<Lot> ReadPhoneLots(int selectedObjectID, int? lockedGoodsGroupID);

        IEnumerable<Document> ReadPhoneDocuments(int selectedObjectID);

        IEnumerable<Operation> ReadPhoneOperations(int selectedObjectID);

        IEnumerable<UsersGroup> ReadUsersGroups();

        IEnumerable<UsersSecurity> ReadUsersSecurities();

        IEnumerable<VATGroup> ReadVATGroups();

        IEnumerable<LastSalePriceInfo> ReadLastSalePrices(int? lockedPartnersGroupID);

        void WriteLocationItems(IEnumerable<LocationItem> locationItems);

        int WriteNFCTag(int goodID, string serialNumber, int userID);

        /// <summary>
        /// Coordinates use System.Device.Location.GeoCoordinate. A null partnerID is allowed.
        /// </summary>
        void AssignNFCTag(int tagID, int currentUserID, int userID, int? partnerID, System.Device.Location.GeoCoordinate coordinates);

        /// <summary>
        /// Returns four strings. The contract does not name them, so read their meaning from the
        /// implementation.
        /// </summary>
        Objects.Tuple<string, string, string, string> CheckNFCTag(int tagID, int userID, System.Device.Location.GeoCoordinate coordinates);

        Objects.Tuple<string, string, string, string> ReadTagData(int tagID);
    }
}
