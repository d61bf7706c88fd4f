using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using Telbebex.WarehouseProPhone.Objects;
using Object = Telbebex.WarehouseProPhone.Objects.Object;

namespace Telbebex.WarehouseProPhone.SqlServerDataManagement
{
    public partial class SqlServerWarehouseProPhoneDataManager
    {
        private readonly string connectionString;
        private readonly Languages language;

        public SqlServerWarehouseProPhoneDataManager(string connectionString, Languages language)
        {
            this.connectionString = connectionString;
            this.language = language;
        }

        /// <summary>Writes a number the way T-SQL reads it, whatever the current culture.</summary>
        private static string DoubleToInvariant(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        public IEnumerable<Configuration> ReadConfigurationsByUserID(int userID)
        {
            throw new NotImplementedException();
        }

        public Currency ReadFirstCurrency()
        {
            throw new NotImplementedException();
        }

        public void WriteECRReceipts(IEnumerable<ECRReceipt> ecrReceipts)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Good> ReadGoods(int part, int packageSize, int? lockedGoodsGroup)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Good> ReadAvailableGoods(int selectedObjectID, int? lockedGoodsGroup)
        {
            throw new NotImplementedException();
        }

        public int? ReadLotIDByValues(Lot lot)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<int> ReadLotIDByOneOrMoreValues(Lot lot)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Lot> ReadGoodAvailableLots(int selectedObjectID, int goodID)
        {
            throw new NotImplementedException();
        }

        public Good ReadGoodByID(int goodID)
        {
            throw new NotImplementedException();
        }

        public int ReadGoodsCountByCode(string code)
        {
            throw new NotImplementedException();
        }

        public int ReadGoodsCountByName(string name)
        {
            throw new NotImplementedException();
        }

        public int ReadGoodsCountByBarcode1(string barcode1)
        {
            throw new NotImplementedException();
        }

        public int ReadGoodsCountByBarcode2(string barcode2)
        {
            throw new NotImplementedException();
        }

        public int ReadGoodsCountByBarcode3(string barcode3)
        {
            throw new NotImplementedException();
        }

        public int ReadGoodsCountByCatalog1(string catalog1)
        {
            throw new NotImplementedException();
        }

        public int ReadGoodsCountByCatalog2(string catalog2)
        {
            throw new NotImplementedException();
        }

        public int ReadGoodsCountByCatalog3(string catalog3)
        {
            throw new NotImplementedException();
        }

        public int ReadNewGoodNextCode()
        {
            throw new NotImplementedException();
        }

        public void EditGood(Good good)
        {
            throw new NotImplementedException();
        }

        public int WriteGoods(IEnumerable<Good> goods)
        {
            throw new NotImplementedException();
        }

        public GoodsGroup ReadGoodsGroupByID(int id)
        {
            throw new NotImplementedException();
        }

        public int WriteLots(IEnumerable<Lot> lots)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Lot> ReadLots()
        {
            throw new NotImplementedException();
        }

        public Lot ReadLotByID(int id)
        {
            throw new NotImplementedException();
        }

        public ObjectsGroup ReadObjectsGroupByID(int id)
        {
            throw new NotImplementedException();
        }

        public int? ReadSupposedMaxAcctByOperType(int operType, SqlConnection connection = null, SqlTransaction trans = null)
        {
            throw new NotImplementedException();
        }

        public int? ReadMaxAcctByOperType(int operType, SqlConnection connection = null, SqlTransaction trans = null)
        {
            throw new NotImplementedException();
        }

        public int? ReadSupposedMaxAcctByOperTypeAndObjectID(int operType, int selectedObjectID, SqlConnection connection = null, SqlTransaction trans = null)
        {
            throw new NotImplementedException();
        }

        public int? ReadMaxAcctByOperTypeAndObjectID(int operType, int selectedObjectID, SqlConnection connection = null, SqlTransaction trans = null)
        {
            throw new NotImplementedException();
        }

        public double? ReadLastSalePrice(int partnerID, int goodID)
        {
            throw new NotImplementedException();
        }

        public IDictionary<int, double?> ReadLastSalePricesForListOfGoods(int partnerID, IEnumerable<int> goodIDs)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Partner> ReadPartners(int? lockedPartnersGroup, int objectID, int part, int packageSize)
        {
            throw new NotImplementedException();
        }

        public Partner ReadPartnerByID(int partnerID, int objectID)
        {
            throw new NotImplementedException();
        }

        public int ReadPartnersCountByCode(string code)
        {
            throw new NotImplementedException();
        }

        public int ReadPartnersCountByCompanyName(string companyName)
        {
            throw new NotImplementedException();
        }

        public int ReadPartnersCountByEuroStat(string euroStat)
        {
            throw new NotImplementedException();
        }

        public int ReadPartnersCountByVATNumber(string vatNumber)
        {
            throw new NotImplementedException();
        }

        public int WritePartners(IEnumerable<Partner> partners)
        {
            throw new NotImplementedException();
        }

        public void EditPartner(Partner partner)
        {
            throw new NotImplementedException();
        }

        public PartnersGroup ReadPartnersGroupByPartnerID(int partnerID)
        {
            throw new NotImplementedException();
        }

        public double ReadPartnerBalanceOfAdvance(int partnerID)
        {
            throw new NotImplementedException();
        }

        public double ReadPartnerDuty(int partnerID)
        {
            throw new NotImplementedException();
        }

        public double ReadPartnerOverdueDuty(int partnerID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Payment> ReadPartnersDues(IEnumerable<int> restrictedOperations, int? userID, bool remainingOnly, int? partnerID, DateTime startDate, DateTime endDate, int? paymentTypeID, int? lockedPartnersGroup, int priceDigits)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Objects.Tuple<string, int, double>> ReadPaymentMethodsByObjectIDOperationTypeAndAcct(int objectID, OperationTypes operationType, int acct)
        {
            throw new NotImplementedException();
        }

        public int ReadPartnerPaymentDaysByPartnerID(int partnerID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<PaymentType> ReadPaymentTypes()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<PriceRule> ReadPriceRules()
        {
            throw new NotImplementedException();
        }

        public Registration ReadRegistrationByID(int registrationID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Store> ReadStoreByGoodID(int goodID, int selectedObjectID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Store> ReadStoreByGoodIDOrderByLotEndDate(int goodID, int selectedObjectID)
        {
            throw new NotImplementedException();
        }

        public Store ReadStoreByGoodIDLotNameLotIDANDStorePrice(int goodID, string lotName, int lotID, int selectedObjectID, double? storePrice)
        {
            throw new NotImplementedException();
        }

        public double ReadGoodAvailableQuantity(int goodID, int selectedObjectID)
        {
            throw new NotImplementedException();
        }

        public double ReadGoodLotAvailableQuantity(int goodID, string lotName, int lotID, int selectedObjectID, double? storePrice)
        {
            throw new NotImplementedException();
        }

        public IDictionary<int, double> ReadGoodsAvailableQuantities(int objectID, bool showOnlyAvailableGoods, int? lockedGoodsGroupID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<User> ReadUsers()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<User> ReadUsersByObjectID(int objectID)
        {
            throw new NotImplementedException();
        }

        public User ReadUserByID(int userID)
        {
            throw new NotImplementedException();
        }

        public User ReadUserByUsername(string username)
        {
            throw new NotImplementedException();
        }

        public int ReadUsersCount()
        {
            throw new NotImplementedException();
        }

        public UsersGroup ReadUsersGroupByUserID(int userID)
        {
            throw new NotImplementedException();
        }

        public VATGroup ReadVATGroupByID(int vatID)
        {
            throw new NotImplementedException();
        }

        public double ReadVATValueByGoodID(int goodID, SqlConnection connection = null, SqlTransaction trans = null)
        {
            throw new NotImplementedException();
        }

        public double ReadVATValueByID(int vatID)
        {
            throw new NotImplementedException();
        }

        public int ReadVATCodeByGoodID(int goodID)
        {
            throw new NotImplementedException();
        }

        public SaveOperationResultStatus StoreSaleData(IEnumerable<ObjectBase> saleData, bool deleteOriginalTransferOperation)
        {
            throw new NotImplementedException();
        }

        public void StoreOrderData(IEnumerable<ObjectBase> orderData)
        {
            throw new NotImplementedException();
        }

        public void StorePurchaseData(IEnumerable<ObjectBase> purchaseData)
        {
            throw new NotImplementedException();
        }

        public void StoreInventoryData(IEnumerable<ObjectBase> inventoryData, int objectPriceGroup, bool updatePriceOut, bool isFullInventory)
        {
            throw new NotImplementedException();
        }

        public void StoreCreditNoteData(IEnumerable<ObjectBase> creditNoteData)
        {
            throw new NotImplementedException();
        }

        public SaveOperationResultStatus StoreDebitNoteData(IEnumerable<ObjectBase> debitNoteData)
        {
            throw new NotImplementedException();
        }

        public void StoreRefundData(IEnumerable<ObjectBase> refundData)
        {
            throw new NotImplementedException();
        }

        public void StoreDutiesData(IEnumerable<ObjectBase> dutiesData)
        {
            throw new NotImplementedException();
        }

        public SaveOperationResultStatus StoreTransferData(IEnumerable<ObjectBase> transferData)
        {
            throw new NotImplementedException();
        }

        public bool IsUserSecurityAllowed(string controlName, int userID)
        {
            throw new NotImplementedException();
        }

        public int ReadObjectPriceGroupByObjectID(int objectID)
        {
            throw new NotImplementedException();
        }

        public Object ReadObjectByID(int objectID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<int> ReadAvailableGoodsIDs(int selectedObjectID, int? lockedGoodsGroup)
        {
            throw new NotImplementedException();
        }

        public long PublishInvoice(long? number, int acct, OperationTypes operType, int partnerID, int userID, int objectID)
        {
            throw new NotImplementedException();
        }

        public DateTime ReadPaymentEndDateByObjectIDAcctANDOperationType(int objectID, int acct, OperationTypes operType)
        {
            throw new NotImplementedException();
        }

        public double ReadRemainingOfDocumentByAcctOperTypeObjectIDANDPartnerID(int objectID, int acct, OperationTypes operType, int partnerID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Payment> ReadOperationPaymentsByObjectIDOperTypeAndAcct(int objectID, OperationTypes operType, int acct)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<TransformationOperation> ReadNotTransformedOrdersByDateIntervalPartnerIDAndObjectID(DateTime startDate, DateTime endDate, int? partnerID, int objectID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Operation> ReadObjectsOrders(int objectID, IEnumerable<int> currentOrders = null)
        {
            throw new NotImplementedException();
        }

        public IDictionary<int, int> WriteNewLots(IEnumerable<Lot> lotsToBeProcessed)
        {
            throw new NotImplementedException();
        }

        public int WriteStartSynchronizationLog(string deviceName, int selectedObjectID, int userID)
        {
            throw new NotImplementedException();
        }

        public bool WritePhoneData(IEnumerable<ObjectBase> items, int selectedObjectID, int logEntryId, bool sendOnly, bool deleteOriginalTransferOperation, byte[] deviceID)
        {
            throw new NotImplementedException();
        }

        public bool StorePhoneData(byte[] deviceID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Configuration> ReadConfigurations()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Currency> ReadCurrencies()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<GoodsGroup> ReadGoodsGroups()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Object> ReadObjects()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<ObjectsGroup> ReadObjectsGroups()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<OperationType> ReadOperationTypes()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<PartnersGroup> ReadPartnersGroups()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Payment> ReadPhonePayments(int? lockedPartnersGroup, int priceDigits, bool disableTransferOfOldPayments)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Registration> ReadRegistrations()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Store> ReadPhoneStore(int selectedObjectID, int? lockedGoodsGroup)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Lot> ReadPhoneLots(int selectedObjectID, int? lockedGoodsGroupID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Document> ReadPhoneDocuments(int selectedObjectID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Operation> ReadPhoneOperations(int selectedObjectID)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<UsersGroup> ReadUsersGroups()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<UsersSecurity> ReadUsersSecurities()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<VATGroup> ReadVATGroups()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<LastSalePriceInfo> ReadLastSalePrices(int? lockedPartnersGroupID)
        {
            throw new NotImplementedException();
        }

        public void WriteLocationItems(IEnumerable<LocationItem> locationItems)
        {
            throw new NotImplementedException();
        }

        public int WriteNFCTag(int goodID, string serialNumber, int userID)
        {
            throw new NotImplementedException();
        }

        public void AssignNFCTag(int tagID, int currentUserID, int userID, int? partnerID, System.Device.Location.GeoCoordinate coordinates)
        {
            throw new NotImplementedException();
        }
    }
}
