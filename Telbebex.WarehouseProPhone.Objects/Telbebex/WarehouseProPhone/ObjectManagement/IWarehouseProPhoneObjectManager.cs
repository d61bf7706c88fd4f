/*
 * Declares the data contract the phone side works through: lookups for identity, configuration,
 * goods, lots, partners, payments, stock, users and VAT, methods that save each kind of operation,
 * and synchronization and NFC tag calls. Most methods pass plain IDs and nullable filters and
 * return entities, counts, dictionaries or position-ordered sequences. Operations are saved as
 * lists of ObjectBase items, and only the sale, debit note and transfer saves report a
 * SaveOperationResultStatus that callers must check. The same raw byte[] device identifier appears
 * in identity lookup and in both phone-data calls.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using Telbebex.WarehouseProPhone.Objects;

namespace Telbebex.WarehouseProPhone.ObjectManagement
{
    public interface IWarehouseProPhoneObjectManager
    {
        /// <summary>
        /// The device identifier arrives as raw bytes next to manufacturer and model strings; both
        /// locked group IDs are nullable, so callers can pass null when no group applies.
        /// </summary>
        UserIdentity GetUserIdentity(byte[] deviceID, string manufacturer, string model, int selectedObjectID, Nullable<int> lockedGoodsGroupID, Nullable<int> lockedPartnersGroupID);
        bool IsValidIdentity(UserIdentity identity);
        IEnumerable<Configuration> GetConfigurationsByUserID(int userID);
        Currency GetFirstCurrency();
        /// <summary>
        /// The number is optional, and the result is a long of the same type, so a caller can pass
        /// null and still get a value back.
        /// </summary>
        long IssueInvoice(Nullable<long> number, int acct, OperationTypes operType, int partnerID, int userID, int objectID);
        void PutECRReceipts(IEnumerable<ECRReceipt> ecrReceipts);
        /// <summary>
        /// Default values on interface parameters come from the static type at the call site, so
        /// calls made through this interface get null here whatever default an implementing class
        /// declares.
        /// </summary>
        IEnumerable<Good> GetGoods(int part, int packageSize, Nullable<int> lockedGoodsGroup = null);
        IEnumerable<Good> GetAvailableGoods(int selectedObjectID, Nullable<int> lockedGoodsGroup = null);
        Good GetGoodByID(int goodID);
        /// <summary>
        /// Each count method takes a single field value and returns only how many goods match, not
        /// which ones.
        /// </summary>
        int GetGoodsCountByCode(string code);
        int GetGoodsCountByName(string name);
        int GetGoodsCountByBarcode1(string barcode1);
        int GetGoodsCountByBarcode2(string barcode2);
        int GetGoodsCountByBarcode3(string barcode3);
        int GetGoodsCountByCatalog1(string catalog1);
        int GetGoodsCountByCatalog2(string catalog2);
        int GetGoodsCountByCatalog3(string catalog3);
        int GetNewGoodNextCode();
        void UpdateGood(Good good);
        int PutGoods(IEnumerable<Good> goods);

        GoodsGroup GetGoodsGroupByID(int id);

        int PutLots(IEnumerable<Lot> lots);
        IEnumerable<Lot> GetLots();
        Lot GetLotByID(int id);
        IEnumerable<Lot> GetPhoneLots(int selectedObjectID, Nullable<int> lockedGoodsGroupID);
        /// <summary>
        /// Returns at most one ID, or null, while the next method returns a sequence of every
        /// matching ID.
        /// </summary>
        Nullable<int> GetLotIDByValues(Lot lot);
        IEnumerable<int> GetLotIDByOneOrMoreValues(Lot lot);
        IEnumerable<Lot> GetGoodAvailableLots(int selectedObjectID, int goodID);

        int GetObjectPriceGroupByObjectID(int objectID);
        /// <summary>
        /// The type is written as Objects.Object because the file also imports System, and an
        /// unqualified Object would be ambiguous with System.Object.
        /// </summary>
        Objects.Object GetObjectByID(int objectID);
        ObjectsGroup GetObjectsGroupByID(int id);
        /// <summary>
        /// All four acct lookups may return null, so callers must handle that before using the
        /// value; the ObjectID variants add an object filter to the plain ones.
        /// </summary>
        Nullable<int> GetSupposedMaxAcctByOperType(int operType);
        Nullable<int> GetMaxAcctByOperType(int operType);
        Nullable<int> GetSupposedMaxAcctByOperTypeAndObjectID(int operType, int objectID);
        Nullable<int> GetMaxAcctByOperTypeAndObjectID(int operType, int objectID);
        Nullable<double> GetLastSalePrice(int partnerID, int goodID);

        /// <summary>
        /// A key can map to a null price, which differs from the key being missing from the
        /// dictionary.
        /// </summary>
        IDictionary<int, Nullable<double>> GetLastSalePricesForListOfGoods(int partnerID, IEnumerable<int> goodIDs);

        IEnumerable<TransformationOperation> GetNotTransformedOrdersByDateIntervalPartnerIDAndObjectID(DateTime startDate, DateTime endDate, Nullable<int> partnerID, int objectID);

        IEnumerable<Partner> GetPartners(int objectID, int part, int packageSize, Nullable<int> lockedPartnersGroup = null);
        Partner GetPartnerByID(int partnerID, int objectID);
        int GetPartnersCountByCode(string code);
        int GetPartnersCountByCompanyName(string companyName);
        int GetPartnersCountByEuroStat(string euroStat);
        int GetPartnersCountByVATNumber(string vatNumber);
        int GetPartnerPaymentDaysByPartnerID(int partnerID);
        int PutPartners(IEnumerable<Partner> partners);
        void UpdatePartner(Partner partner);
        PartnersGroup GetPartnersGroupByPartnerID(int partnerID);
        double GetPartnerBalanceOfAdvance(int partnerID);
        double GetPartnerDuty(int partnerID);
        double GetPartnerOverdueDuty(int partnerID);
        /// <summary>
        /// Every nullable argument can be null, and priceDigits is passed to the implementation as
        /// a plain int.
        /// </summary>
        IEnumerable<Payment> GetPartnersDues(int userID, bool currentUserOnly, bool remainingOnly, Nullable<int> partnerID, DateTime startDate, DateTime endDate, Nullable<int> paymentTypeID, Nullable<int> lockedPartnersGroup, int priceDigits);

        /// <summary>
        /// The Objects prefix selects the project's Tuple type instead of System.Tuple, since both
        /// namespaces are in scope.
        /// </summary>
        IEnumerable<Objects.Tuple<string, int, double>> GetPaymentMethodsByObjectIDOperationTypeAndAcct(int objectID, OperationTypes operationType, int acct);
        DateTime GetPaymentEndDateByObjectIDAcctANDOperationType(int objectID, int acct, OperationTypes operType);
        double GetRemainingOfDocumentByAcctOperTypeObjectIDANDPartnerID(int objectID, int acct, OperationTypes operType, int partnerID);
        IEnumerable<Payment> GetOperationPaymentsByObjectIDOperTypeAndAcct(int objectID, OperationTypes operType, int acct);

        IEnumerable<PaymentType> GetPaymentTypes();
        IEnumerable<PriceRule> GetPriceRules();
        Registration GetRegistrationByID(int registrationID);

        IEnumerable<Store> GetStoreByGoodID(int goodID, int selectedObjectID);
        IEnumerable<Store> GetStoreByGoodIDOrderByLotEndDate(int goodID, int selectedObjectID);
        /// <summary>
        /// The store and lot quantity lookups share one key: good, lot name, lot ID, object and a
        /// nullable store price.
        /// </summary>
        Store GetStoreByGoodIDLotNameLotIDANDStorePrice(int goodID, string lotName, int lotID, int selectedObjectID, Nullable<double> storePrice);
        double GetGoodAvailableQuantity(int goodID, int selectedObjectID);
        double GetGoodLotAvailableQuantity(int goodID, string lotName, int lotID, int selectedObjectID, Nullable<double> storePrice);

        IDictionary<int, double> GetGoodsAvailableQuantities(int objectID, bool showOnlyAvailableGoods, Nullable<int> lockedGoodsGroupID);

        /// <summary>
        /// The five tuple component types line up with GetGoodLotAvailableQuantity's parameters,
        /// except that the price is a plain double. The result carries no keys, so each quantity is
        /// matched to its request by position.
        /// </summary>
        IEnumerable<double> GetGoodsAvailableQuantitiesByLots(IEnumerable<Objects.Tuple<int, string, int, int, double>> goodsAndLotsDetails);
        /// <summary>
        /// The returned quantities likewise carry no IDs and are matched to goodIDs by position.
        /// </summary>
        IEnumerable<double> GetGoodsAvailableQuantitiesByList(int selectedObjectID, IEnumerable<int> goodIDs);
        IEnumerable<int> GetAvailableGoodsIDs(int selectedObjectID, Nullable<int> lockedGoodsGroup);

        IEnumerable<User> GetUsers();
        IEnumerable<User> GetUsersByObjectID(int objectID);
        User GetUserByID(int userID);
        User GetUserByUsername(string username);
        int GetUsersCount();

        UsersGroup GetUsersGroupByUserID(int userID);

        bool IsUserSecurityAllowed(string controlName, int userID);

        VATGroup GetVATGroupByID(int vatID);
        double GetVATValueByGoodID(int goodID);
        double GetVATValueByID(int vatID);
        int GetVATCodeByGoodID(int goodID);

        /// <summary>
        /// SaveSale, SaveDebitNote and SaveTransfer return a status that can be NoAvailableQtty,
        /// while the other save methods return nothing. Each one takes a mixed list of ObjectBase
        /// items for the whole operation.
        /// </summary>
        SaveOperationResultStatus SaveSale(IEnumerable<ObjectBase> saleData, bool deleteOriginalTransferOperation);
        void SaveOrder(IEnumerable<ObjectBase> orderData);
        void SavePurchase(IEnumerable<ObjectBase> purchaseData);
        /// <summary>
        /// Besides the items, inventory saving takes the object price group and two flags that
        /// select price-out updating and full inventory.
        /// </summary>
        void SaveInventory(IEnumerable<ObjectBase> inventoryData, int objectPriceGroup, bool updatePriceOut, bool isFullInventory);
        void SaveCreditNote(IEnumerable<ObjectBase> creditNoteData);
        SaveOperationResultStatus SaveDebitNote(IEnumerable<ObjectBase> debitNoteData);
        void SaveDuties(IEnumerable<ObjectBase> dutiesData);
        void SaveRefund(IEnumerable<ObjectBase> refundData);
        SaveOperationResultStatus SaveTransfer(IEnumerable<ObjectBase> transferData);

        /// <summary>
        /// This call and SavePhoneData both take the byte[] device identifier in the same form that
        /// GetUserIdentity receives, and both report only a bool.
        /// </summary>
        bool PutPhoneData(IEnumerable<ObjectBase> items, int objectID, int logEntryId, bool sendOnly, bool deleteOriginalTransferOperation, byte[] deviceID);
        bool SavePhoneData(byte[] deviceID);

        /// <summary>
        /// The IDs of orders the caller already has are passed in as currentOrders.
        /// </summary>
        IEnumerable<Operation> GetNewPhoneOrders(int objectID, IEnumerable<int> currentOrders);
        IEnumerable<Configuration> GetConfigurations();
        IEnumerable<Currency> GetCurrencies();
        IEnumerable<GoodsGroup> GetGoodsGroups();
        IEnumerable<Objects.Object> GetObjects();
        IEnumerable<ObjectsGroup> GetObjectsGroups();
        IEnumerable<OperationType> GetOperationTypes();
        IEnumerable<PartnersGroup> GetPartnersGroups();
        IEnumerable<Payment> GetPhonePayments(Nullable<int> lockedPartnersGroup, int priceDigits, bool disableTransferOfOldPayments);
        IEnumerable<Document> GetPhoneDocuments(int selectedObjectID);
        IEnumerable<Operation> GetPhoneOperations(int selectedObjectID);
        IEnumerable<Registration> GetRegistrations();
        IEnumerable<Store> GetPhoneStore(int objectID, Nullable<int> lockedGoodsGroup);
        IEnumerable<UsersGroup> GetUsersGroups();
        IEnumerable<UsersSecurity> GetUsersSecurities();
        IEnumerable<VATGroup> GetVATGroups();
        IEnumerable<LastSalePriceInfo> GetLastSalePrices(Nullable<int> lockedPartnersGroupID);
        IEnumerable<Operation> GetObjectsOrders(int objectID);

        /// <summary>
        /// Returns an int-to-int dictionary built from the lots passed in.
        /// </summary>
        IDictionary<int, int> SynchronizeNewLots(IEnumerable<Lot> lotsToBeProcessed);
        /// <summary>
        /// Returns an int, the same type that PutPhoneData takes as logEntryId.
        /// </summary>
        int PutStartSynchronizationLog(string deviceName, int selectedObjectID, int userID);
        void PutLocationItems(IEnumerable<LocationItem> locationItems);
        int AddNFCTag(int goodID, string serialNumber, int userID);
        /// <summary>
        /// Coordinates use GeoCoordinate from System.Device.Location; partnerID may be null.
        /// </summary>
        void AssignNFCTag(int tagID, int currentUserID, int userID, Nullable<int> partnerID, GeoCoordinate coordinates);

        /// <summary>
        /// CheckNFCTag and GetTagData return the same four-string tuple shape, but only CheckNFCTag
        /// also takes a user and coordinates.
        /// </summary>
        Objects.Tuple<string, string, string, string> CheckNFCTag(int tagID, int userID, GeoCoordinate coordinates);
        Objects.Tuple<string, string, string, string> GetTagData(int tagID);
    }
}
