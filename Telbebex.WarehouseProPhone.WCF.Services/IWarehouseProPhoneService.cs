/*
 * Declares the WCF contract a phone client uses to talk to the warehouse server: signing in,
 * exchanging bulk synchronization data, looking up goods, partners, stock, payments and VAT,
 * saving documents and handling NFC tags. Authenticate returns a UserIdentity. Every other
 * operation except AddException and GetServiceVersion takes a UserIdentity as its first argument,
 * so a client gets one from Authenticate before calling the rest. Bulk phone data comes back in
 * one of two ways: as a single ObjectBase sequence from SyncPhoneData, or through PreparePhoneData
 * followed by GetPhoneDataLength and repeated GetPhoneData calls. No operation sets IsOneWay, so
 * every call is request-reply. Even void calls block until the server answers or returns a fault.
 */
using Telbebex.WarehouseProPhone.Objects;
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.ServiceModel;

namespace Telbebex.WarehouseProPhone.WCF.Services
{
    /// <summary>
    /// ServiceContract with no arguments publishes the contract under the interface's own name, and
    /// only members marked OperationContract can be called over the wire.
    /// </summary>
    [ServiceContract]
    public interface IWarehouseProPhoneService
    {
        #region Main

        #region AppVersion

        /// <summary>
        /// Takes no UserIdentity, so it can be called before or without signing in. The group and
        /// settings values travel as plain strings, unlike the nullable group IDs that Authenticate
        /// takes.
        /// </summary>
        [OperationContract]
        bool AddException(string exception, string lockedPartnersGroup, string lockedGoodsGroup, string settings, string deviceName);

        #endregion

        #region Authentication

        /// <summary>
        /// The device identifier travels as a raw byte array. Both locked group IDs are nullable,
        /// so null is a valid value for either.
        /// </summary>
        [OperationContract]
        UserIdentity Authenticate(string version, string buildDate, byte[] deviceID, string manufacturer, string model, string deviceName, int selectedObjectID, int? lockedGoodsGroupID, int? lockedPartnersGroupID);

        #endregion

        #region ClientSettings

        #endregion

        #region FileProvider

        /// <summary>
        /// Needs no identity, so a client can read the service version before it authenticates.
        /// </summary>
        [OperationContract]
        string GetServiceVersion();
        
        #endregion

        #region SystemInfo

        /// <summary>
        /// Lets the client read the server's UTC time instead of relying on its own clock.
        /// </summary>
        [OperationContract]
        DateTime GetSystemCurrentUTCDateTime(UserIdentity identity);

        #endregion

        #region Synchronize

        /// <summary>
        /// Returns the whole data set as one reply, so a large set must fit within the binding's
        /// message size limit. Objects derived from ObjectBase can only be sent if the data
        /// contract serializer knows their types.
        /// </summary>
        [OperationContract]
        IEnumerable<ObjectBase> SyncPhoneData(UserIdentity identity, int priceDigits, bool disableTransferOfOldPayments, bool workWithLastSalePrice, bool disableTransferOfOrders);

        [OperationContract]
        bool SaveSyncedData(UserIdentity identity);

        /// <summary>
        /// Void but still request-reply: the client waits for the server to finish and receives any
        /// fault it raises. deleteOriginalTransferOperation is the same flag that SaveSale takes.
        /// </summary>
        [OperationContract]
        void SyncPCData(UserIdentity identity, IEnumerable<ObjectBase> items, int logEntryId, bool sendOnly, bool deleteOriginalTransferOperation);

        /// <summary>
        /// The result is an IDictionary and is serialized as a set of key/value pairs, so each key
        /// appears at most once.
        /// </summary>
        [OperationContract]
        IDictionary<int, int> SynchronizeNewLots(UserIdentity identity, IEnumerable<Lot> lotsToBeProcessed);

        /// <summary>
        /// Returns an int, which has the same type as the logEntryId parameter of SyncPCData.
        /// </summary>
        [OperationContract]
        int WriteStartSynchronizationLog(UserIdentity identity, int userID);

        [OperationContract]
        void PutLocationItems(UserIdentity identity, IEnumerable<LocationItem> locationItems);

        #region In 2 parts

        /// <summary>
        /// Takes the same four options as SyncPhoneData but returns a string instead of the data. A
        /// string is the type that GetPhoneDataLength and GetPhoneData take as fileName, so the
        /// data can be fetched in pieces rather than as one large message.
        /// </summary>
        [OperationContract]
        string PreparePhoneData(UserIdentity identity, int priceDigits, bool disableTransferOfOldPayments, bool workWithLastSalePrice, bool disableTransferOfOrders);

        /// <summary>
        /// Returns a long, so a length above the int range can still be reported.
        /// </summary>
        [OperationContract]
        long GetPhoneDataLength(UserIdentity identity, string fileName);

        /// <summary>
        /// The default chunkSize of 16384 bytes (16 KiB) applies only when a C# caller invokes this
        /// interface directly and leaves the argument out.
        /// </summary>
        [OperationContract]
        byte[] GetPhoneData(UserIdentity identity, string fileName, int part, int chunkSize = 16384);

        #endregion

        #endregion

        #endregion

        #region Orders

        /// <summary>
        /// The client sends the order IDs it already holds as currentOrders. The result is a
        /// sequence of Operation objects.
        /// </summary>
        [OperationContract]
        IEnumerable<Operation> GetNewPhoneOrders(UserIdentity identity, IEnumerable<int> currentOrders);

        #endregion

        #region ObjectManagement

        #region GoodsGroupStructure

        [OperationContract]
        IEnumerable<GoodsGroup> GetGoodsGroups(UserIdentity identity);

        #endregion

        #region ObjectsGroupStructure

        /// <summary>
        /// Written as Objects.Object because both System and the Objects namespace are imported, so
        /// a bare Object would be ambiguous with System.Object.
        /// </summary>
        [OperationContract]
        IEnumerable<Objects.Object> GetObjects(UserIdentity identity);

        #endregion

        #region PartnersGroupStructure

        [OperationContract]
        IEnumerable<PartnersGroup> GetPartnersGroups(UserIdentity identity);

        #endregion

        #region RegistrationStructure

        [OperationContract]
        IEnumerable<Registration> GetRegistrations(UserIdentity identity);

        #endregion

        #region SettingStructure

        #endregion

        #region OrderedSaleStructure

        #endregion

        #region OrderedPurchaseStructure

        #endregion

        #region OrderedTransferStructure

        #endregion

        #region SaleStructure

        #endregion

        #region PurchaseStructure

        #endregion

        #region InventoryStructure

        #endregion

        #region CreditNoteStructure

        #endregion

        #region DebitNoteStructure

        #endregion

        #region RefundStructure

        #endregion

        #region TransferStructure

        #endregion

        #region ConfigurationStructure

        /// <summary>
        /// The userID to look up is passed separately from the caller's identity, so it can name a
        /// different user.
        /// </summary>
        [OperationContract]
        IEnumerable<Configuration> GetConfigurationsByUserID(UserIdentity identity, int userID);
        
        #endregion

        #region CurrencyStructure

        [OperationContract]
        Currency GetFirstCurrency(UserIdentity identity);

        #endregion

        #region ECRReceiptStructure

        #endregion

        #region GoodStructure

        /// <summary>
        /// number is nullable, so an invoice can be issued without one. The result is a long, the
        /// same width as number.
        /// </summary>
        [OperationContract]
        long IssueInvoice(UserIdentity identity, long? number, int acct, OperationTypes operType, int partnerID, int userID, int objectID);

        [OperationContract]
        void PutECRReceipts(UserIdentity identity, IEnumerable<ECRReceipt> ecrReceipts);

        #region Good

        /// <summary>
        /// Paged through part and packageSize, in the same way as GetPartners.
        /// </summary>
        [OperationContract]
        IEnumerable<Good> GetGoods(UserIdentity identity, int part, int packageSize);

        [OperationContract]
        IEnumerable<Good> GetAvailableGoods(UserIdentity identity);

        [OperationContract]
        Good GetGoodByID(UserIdentity identity, int goodID);

        /// <summary>
        /// This counter and the others below it each take one string value and return an int count.
        /// A client can use them to test whether a code, name, barcode or catalog value already
        /// occurs before calling PutGoods or UpdateGood.
        /// </summary>
        [OperationContract]
        int GetGoodsCountByCode(UserIdentity identity, string code);

        [OperationContract]
        int GetGoodsCountByName(UserIdentity identity, string name);

        [OperationContract]
        int GetGoodsCountByBarcode1(UserIdentity identity, string barcode1);

        [OperationContract]
        int GetGoodsCountByBarcode2(UserIdentity identity, string barcode2);

        [OperationContract]
        int GetGoodsCountByBarcode3(UserIdentity identity, string barcode3);

        [OperationContract]
        int GetGoodsCountByCatalog1(UserIdentity identity, string catalog1);

        [OperationContract]
        int GetGoodsCountByCatalog2(UserIdentity identity, string catalog2);

        [OperationContract]
        int GetGoodsCountByCatalog3(UserIdentity identity, string catalog3);

        [OperationContract]
        int GetNewGoodNextCode(UserIdentity identity);

        [OperationContract]
        void UpdateGood(UserIdentity identity, Good good);

        /// <summary>
        /// Takes a whole sequence of goods in one call and returns a single int.
        /// </summary>
        [OperationContract]
        int PutGoods(UserIdentity identity, IEnumerable<Good> goods);

        #endregion

        #region GoodsGroup

        [OperationContract]
        GoodsGroup GetGoodsGroupByID(UserIdentity identity, int goodsGroupID);

        #endregion

        #region Lot

        [OperationContract]
        int PutLots(UserIdentity identity, IEnumerable<Lot> lots);

        [OperationContract]
        IEnumerable<Lot> GetLots(UserIdentity identity);

        [OperationContract]
        Lot GetLotByID(UserIdentity identity, int lotID);

        /// <summary>
        /// Returns int?, so the result may hold no lot ID at all. GetLotIDByOneOrMoreValues below
        /// returns a sequence that can hold several IDs.
        /// </summary>
        [OperationContract]
        int? GetLotIDByValues(UserIdentity identity, Lot lot);

        [OperationContract]
        IEnumerable<int> GetLotIDByOneOrMoreValues(UserIdentity identity, Lot lot);

        [OperationContract]
        IEnumerable<Lot> GetGoodAvailableLots(UserIdentity identity, int goodID);

        /// <summary>
        /// Objects.Tuple is qualified because System also declares Tuple. The result is a plain
        /// sequence of doubles with no keys.
        /// </summary>
        [OperationContract]
        IEnumerable<double> GetGoodsAvailableQuantitiesByLots(UserIdentity identity, IEnumerable<Objects.Tuple<int, string, int, int, double>> goodsAndLotsDetails);

        #endregion

        #region Object

        [OperationContract]
        int GetObjectPriceGroupByObjectID(UserIdentity identity);

        [OperationContract]
        Objects.Object GetObjectByID(UserIdentity identity, int objectID);

        #endregion

        #region ObjectsGroup

        [OperationContract]
        ObjectsGroup GetObjectsGroupByID(UserIdentity identity, int objectsGroupID);

        #endregion

        #region Operation

        /// <summary>
        /// This lookup and the next three return int?, so a caller must handle a result with no
        /// value.
        /// </summary>
        [OperationContract]
        int? GetSupposedMaxAcctByOperType(UserIdentity identity, int operType);

        [OperationContract]
        int? GetMaxAcctByOperType(UserIdentity identity, int operType);

        [OperationContract]
        int? GetSupposedMaxAcctByOperTypeAndObjectID(UserIdentity identity, int operType);

        [OperationContract]
        int? GetMaxAcctByOperTypeAndObjectID(UserIdentity identity, int operType);

        /// <summary>
        /// The price is nullable, so the result may carry no price.
        /// </summary>
        [OperationContract]
        double? GetLastSalePrice(UserIdentity identity, int partnerID, int goodID);

        /// <summary>
        /// The values are nullable doubles, so a good ID can appear in the dictionary with a null
        /// price.
        /// </summary>
        [OperationContract]
        IDictionary<int, double?> GetLastSalePricesForListOfGoods(UserIdentity identity, int partnerID, IEnumerable<int> goodIDs);

        #region TransformationOrder

        /// <summary>
        /// partnerID is nullable, while both dates are always required.
        /// </summary>
        [OperationContract]
        IEnumerable<TransformationOperation> GetNotTransformedOrdersByDateIntervalPartnerIDAndObjectID(UserIdentity identity, DateTime startDate, DateTime endDate, int? partnerID);

        #endregion

        #region FixedDiscountOrder

        #endregion

        #region CumulativeDiscountOrder

        #endregion

        #endregion

        #region Partner

        /// <summary>
        /// Paged through part and packageSize, like GetGoods.
        /// </summary>
        [OperationContract]
        IEnumerable<Partner> GetPartners(UserIdentity identity, int part, int packageSize);

        [OperationContract]
        Partner GetPartnerByID(UserIdentity identity, int partnerID);

        [OperationContract]
        int GetPartnersCountByCode(UserIdentity identity, string code);

        [OperationContract]
        int GetPartnersCountByCompanyName(UserIdentity identity, string companyName);

        [OperationContract]
        int GetPartnersCountByEuroStat(UserIdentity identity, string euroStat);

        [OperationContract]
        int GetPartnersCountByVATNumber(UserIdentity identity, string vatNumber);

        [OperationContract]
        int GetPartnerPaymentDaysByPartnerID(UserIdentity identity, int partnerID);

        [OperationContract]
        int PutPartners(UserIdentity identity, IEnumerable<Partner> partners);

        [OperationContract]
        void UpdatePartner(UserIdentity identity, Partner partner);

        #endregion

        #region PartnersGroup

        [OperationContract]
        PartnersGroup GetPartnersGroupByPartnerID(UserIdentity identity, int partnerID);

        #endregion

        #region Payment

        [OperationContract]
        double GetPartnerBalanceOfAdvance(UserIdentity identity, int partnerID);

        [OperationContract]
        double GetPartnerDuty(UserIdentity identity, int partnerID);

        [OperationContract]
        double GetPartnerOverdueDuty(UserIdentity identity, int partnerID);

        /// <summary>
        /// partnerID and paymentTypeID are nullable, while the date range is always required.
        /// priceDigits is the same parameter that SyncPhoneData and PreparePhoneData take.
        /// </summary>
        [OperationContract]
        IEnumerable<Payment> GetPartnersDues(UserIdentity identity, int userID, bool currentUserOnly, bool remainingOnly, int? partnerID, DateTime startDate, DateTime endDate, int? paymentTypeID, int priceDigits);

        /// <summary>
        /// Each result item is an Objects.Tuple of a string, an int and a double.
        /// </summary>
        [OperationContract]
        IEnumerable<Objects.Tuple<string, int, double>> GetPaymentMethodsByObjectIDOperationTypeAndAcct(UserIdentity identity, int objectID, OperationTypes operationType, int acct);

        [OperationContract]
        DateTime GetPaymentEndDateByObjectIDAcctANDOperationType(UserIdentity identity, int objectID, int acct, OperationTypes operType);

        [OperationContract]
        double GetRemainingOfDocumentByAcctOperTypeObjectIDANDPartnerID(UserIdentity identity, int objectID, int acct, OperationTypes operType, int partnerID);

        [OperationContract]
        IEnumerable<Payment> GetOperationPaymentsByObjectIDOperTypeAndAcct(UserIdentity identity, OperationTypes operType, int acct);

        #endregion

        #region PaymentType

        [OperationContract]
        IEnumerable<PaymentType> GetPaymentTypes(UserIdentity identity);

        #endregion

        #region PriceRuleStructure

        [OperationContract]
        IEnumerable<PriceRule> GetPriceRules(UserIdentity identity);

        #endregion

        #region Registration

        [OperationContract]
        Registration GetRegistrationByID(UserIdentity identity, int registrationID);

        #endregion

        #region Store

        [OperationContract]
        IEnumerable<Store> GetStoreByGoodID(UserIdentity identity, int goodID);

        [OperationContract]
        IEnumerable<Store> GetStoreByGoodIDOrderByLotEndDate(UserIdentity identity, int goodID);

        /// <summary>
        /// Takes the same goodID, lotName, lotID and nullable storePrice as
        /// GetGoodLotAvailableQuantity, so one key set can both find a store row and ask for its
        /// quantity.
        /// </summary>
        [OperationContract]
        Store GetStoreByGoodIDLotNameLotIDANDStorePrice(UserIdentity identity, int goodID, string lotName, int lotID, double? storePrice);

        [OperationContract]
        double GetGoodAvailableQuantity(UserIdentity identity, int goodID);

        /// <summary>
        /// lockedGoodsGroupID is nullable, as it is in Authenticate. The result is keyed by int.
        /// </summary>
        [OperationContract]
        IDictionary<int, double> GetGoodsAvailableQuantities(UserIdentity identity, int objectID, bool showOnlyAvailableGoods, int? lockedGoodsGroupID);

        [OperationContract]
        double GetGoodLotAvailableQuantity(UserIdentity identity, int goodID, string lotName, int lotID, double? storePrice);

        [OperationContract]
        IEnumerable<int> GetAvailableGoodsIDs(UserIdentity identity);

        /// <summary>
        /// Unlike GetGoodsAvailableQuantities, this returns a bare sequence of doubles instead of a
        /// dictionary keyed by good ID.
        /// </summary>
        [OperationContract]
        IEnumerable<double> GetGoodsAvailableQuantitiesByList(UserIdentity identity, IEnumerable<int> goodIDs);

        #endregion

        #region User

        [OperationContract]
        IEnumerable<User> GetUsers(UserIdentity identity);

        [OperationContract]
        IEnumerable<User> GetUsersByObjectID(UserIdentity identity);

        [OperationContract]
        User GetUserByID(UserIdentity identity, int userID);

        [OperationContract]
        User GetUserByUsername(UserIdentity identity, string username);

        [OperationContract]
        int GetUsersCount(UserIdentity identity);

        #endregion

        #region UsersGroup

        [OperationContract]
        IEnumerable<UsersGroup> GetUsersGroups(UserIdentity identity);

        [OperationContract]
        UsersGroup GetUsersGroupByUserID(UserIdentity identity, int userID);

        #endregion

        #region UserSecurity

        /// <summary>
        /// The permission is named by a controlName string and checked for the given userID.
        /// </summary>
        [OperationContract]
        bool IsUserSecurityAllowed(UserIdentity identity, string controlName, int userID);

        #endregion

        #region VATGroup

        [OperationContract]
        VATGroup GetVATGroupByID(UserIdentity identity, int vatID);

        [OperationContract]
        double GetVATValueByGoodID(UserIdentity identity, int goodID);

        [OperationContract]
        double GetVATValueByID(UserIdentity identity, int vatID);

        [OperationContract]
        int GetVATCodeByGoodID(UserIdentity identity, int goodID);

        [OperationContract]
        IEnumerable<VATGroup> GetVATGroups(UserIdentity identity);
        
        #endregion

        /// <summary>
        /// Void but request-reply, so each call waits for the server's reply.
        /// </summary>
        [OperationContract]
        void ImOnline(UserIdentity identity);

        #region SavingOperations

        #region Sale

        /// <summary>
        /// SaveSale, SaveDebitNote and SaveTransfer return a SaveOperationResultStatus. The other
        /// save operations are void and report problems only as faults.
        /// </summary>
        [OperationContract]
        SaveOperationResultStatus SaveSale(UserIdentity identity, IEnumerable<ObjectBase> saleData, bool deleteOriginalTransferOperation);

        [OperationContract]
        void SaveOrder(UserIdentity identity, IEnumerable<ObjectBase> orderData);

        #endregion

        #region Purchase

        [OperationContract]
        void SavePurchase(UserIdentity identity, IEnumerable<ObjectBase> purchaseData);
        
        #endregion

        #region Inventory

        /// <summary>
        /// Along with the data, this takes a price group number and two flags, updatePriceOut and
        /// isFullInventory.
        /// </summary>
        [OperationContract]
        void SaveInventory(UserIdentity identity, IEnumerable<ObjectBase> inventoryData, int objectPriceGroup, bool updatePriceOut, bool isFullInventory);
        
        #endregion

        #region CreditNote

        [OperationContract]
        void SaveCreditNote(UserIdentity identity, IEnumerable<ObjectBase> creditNoteData);
        
        #endregion

        #region DebitNote

        [OperationContract]
        SaveOperationResultStatus SaveDebitNote(UserIdentity identity, IEnumerable<ObjectBase> debitNoteData);
        
        #endregion

        #region Refund

        [OperationContract]
        void SaveRefund(UserIdentity identity, IEnumerable<ObjectBase> refundData);

        [OperationContract]
        void SaveDuties(UserIdentity identity, IEnumerable<ObjectBase> dutiesData);
        #endregion

        #region Transfer

        [OperationContract]
        SaveOperationResultStatus SaveTransfer(UserIdentity identity, IEnumerable<ObjectBase> transferData);
        
        #endregion

        #endregion

        #endregion

        #endregion

        #region NFCTags

        /// <summary>
        /// Returns an int tag ID, the same type as the tagID that the other three NFC operations
        /// take.
        /// </summary>
        [OperationContract]
        int AddNFCTag(UserIdentity identity, int goodID, string serialNumber, int userID);

        /// <summary>
        /// Coordinates travel as System.Device.Location.GeoCoordinate. partnerID is nullable, so a
        /// tag can be assigned without a partner.
        /// </summary>
        [OperationContract]
        void AssignNFCTag(UserIdentity identity, int tagID, int currentUserID, int userID, int? partnerID, GeoCoordinate coordinates);

        /// <summary>
        /// Returns the same four-string Objects.Tuple shape as GetTagData. It also takes a userID
        /// and coordinates, which GetTagData does not.
        /// </summary>
        [OperationContract]
        Objects.Tuple<string, string, string, string> CheckNFCTag(UserIdentity identity, int tagID, int userID, GeoCoordinate coordinates);

        [OperationContract]
        Objects.Tuple<string, string, string, string> GetTagData(UserIdentity identity, int tagID);

        #endregion
    }
}
