using System;
using System.Collections.Generic;
using System.Device.Location;
using Telbebex.WarehouseProPhone.DataManagement;
using Telbebex.WarehouseProPhone.Objects;
using DataObject = Telbebex.WarehouseProPhone.Objects.Object;
using Telbebex.WarehouseProPhone.Windows.Security.Cryptography.ObjectSigning;
using Telbebex.WarehouseProPhone.Windows.Security.Cryptography.Xml;

namespace Telbebex.WarehouseProPhone.ObjectManagement
{
	/// <summary> Implements the basic methods of the Object Manager </summary>
	public class WarehouseProPhoneObjectManager : IWarehouseProPhoneObjectManager
	{
		// DataManagement object
		private IWarehouseProPhoneDataManager dataManager;

		/// <summary> Initializes a new instance of the WarehouseProPhoneObjectManager class </summary>
		/// <param name="dataManager">Data Manager</param> 
		public WarehouseProPhoneObjectManager(IWarehouseProPhoneDataManager dataManager)
		{
			// Every method except GetUserIdentity and IsValidIdentity delegates to this instance.
			// It must therefore be set before any other member is called.
			this.dataManager = dataManager;
		}

		/// <summary> Returns identity of the authenticated user </summary>
		/// <param name="deviceID">the ID of the device from which the request is coming for new identity</param>
		/// <param name="manufacturer">Phone manufacturer</param>
		/// <param name="model">Phone model</param>
		/// <param name="selectedObjectID">the object of the authenticated user</param>
		/// <param name="lockedGoodsGroupID">Base goods group</param>
		/// <param name="lockedPartnersGroupID">Base partners group</param>
		/// <returns>UserIdentity object</returns>
		public UserIdentity GetUserIdentity(byte[] deviceID, string manufacturer, string model, int selectedObjectID, int? lockedGoodsGroupID, int? lockedPartnersGroupID)
		{
			// creating instance of the user identity
			UserIdentity result = new UserIdentity();
			// Every field is assigned before SignObject is called. The signer serializes the
			// object with a data contract serializer, so a field changed after signing is not
			// covered by the signature.
			result.DeviceID = deviceID;
			result.Manufacturer = manufacturer;
			result.Model = model;
			// This is set to true with no check of its own. Callers must authenticate the device
			// before asking for an identity, because the signature then vouches for this flag.
			result.IsAuthenticated = true;

			// Set the info of current account
			result.SelectedObjectID = selectedObjectID;
			// A null locked goods group and a null locked partners group are both signed as they
			// stand. Later reads that take these values treat null as "no group filter".
			result.LockedGoodsGroupID = lockedGoodsGroupID;
			result.LockedPartnersGroupID = lockedPartnersGroupID;

			// Sign the newly created user identity object by using RSA key
			DataContractSerializerSignedObjectManager signedObjectManager =
				new DataContractSerializerSignedObjectManager(new RSASignedXmlManager("TelbebexWarehouseProPhone"));
			// SignObject stores the signature on the same instance that is returned, so the caller
			// receives an already signed identity. It must be the last step before the return.
			signedObjectManager.SignObject(result);

			return result;
		}

		/// <summary>Validates the user identity object</summary>
		/// <param name="identity">User identity object</param>
		/// <returns>True if the user identity is signed correctly</returns>
		public bool IsValidIdentity(UserIdentity identity)
		{
			// This is built with the same key container name as in GetUserIdentity, so only
			// identities signed by that key pass.
			DataContractSerializerSignedObjectManager signedObjectManager =
				new DataContractSerializerSignedObjectManager(new RSASignedXmlManager("TelbebexWarehouseProPhone"));

			// A false result means the serialized contents no longer match the stored signature.
			// Changing any signed field after issue, including IsAuthenticated or the locked group
			// IDs, produces false.
			return signedObjectManager.ValidateObjectSignature(identity);
		}

		/// <summary> Returns a list of personal configurations </summary>
		/// <param name="userID">The identifier of the authenticated user</param>
		/// <returns>List of Configuration items</returns>
		public IEnumerable<Configuration> GetConfigurationsByUserID(int userID)
		{
			return dataManager.ReadConfigurationsByUserID(userID);
		}

		public Currency GetFirstCurrency()
		{
			return dataManager.ReadFirstCurrency();
		}

		/// <summary>Issues invoice with specific parameters and current active list of PrintAtoms from SQLServer</summary>
		/// <param name="number">Manual number of printed invoice</param>
		/// <param name="acct">Local Account Number of the invoice</param>
		/// <param name="operType">Invoice operation type</param>
		/// <param name="partnerID">Buyer identifier</param>
		/// <param name="userID">Current authorized user ID</param>
		/// <param name="objectID">Issuer identifier</param>
		/// <returns>Identification number of the operation increased with the generated invoice</returns>
		public long IssueInvoice(long? number, int acct, OperationTypes operType, int partnerID, int userID, int objectID)
		{
			// The returned number is the operation identifier after the invoice has been
			// generated. A null number is passed through to the data layer as it is.
			return dataManager.PublishInvoice(number, acct, operType, partnerID, userID, objectID);
		}

		/// <summary> Stores the ECR receipts sent from the phone </summary>
		/// <param name="ecrReceipts">Phone ECR Receipts </param>
		public void PutECRReceipts(IEnumerable<ECRReceipt> ecrReceipts)
		{
			// The receipts are handed to the data layer in a single call.
			dataManager.WriteECRReceipts(ecrReceipts);
		}
        #region Goods

        /// <summary>Returns the goods in given interval</summary>
        /// <param name="part">Interval start</param>
        /// <param name="packageSize">Interval end</param>
        /// <param name="lockedGoodsGroup">Optional goods group identifier</param>
        /// <returns>List of selected goods</returns>
        public IEnumerable<Good> GetGoods(int part, int packageSize, int? lockedGoodsGroup = null)
        {
            // Paging is done entirely by the data layer. With no locked goods group, the reader is
            // given null and returns goods from every group.
            return dataManager.ReadGoods(part, packageSize, lockedGoodsGroup);
        }

        public IEnumerable<Good> GetAvailableGoods(int selectedObjectID, int? lockedGoodsGroup = null)
        {
            // A null group is passed through unchanged and means no goods group restriction.
            return dataManager.ReadAvailableGoods(selectedObjectID, lockedGoodsGroup);
        }

        /// <summary>Reads a good by its identifier</summary>
        /// <param name="goodID">Intenal good ID</param>
        public Good GetGoodByID(int goodID)
        {
            return dataManager.ReadGoodByID(goodID);
        }

        /// <summary>Gets the count of rows in goods having specified code</summary>
        /// <param name="code">Goods code</param>
        public int GetGoodsCountByCode(string code)
        {
            return dataManager.ReadGoodsCountByCode(code);
        }

        /// <summary>Returns the count of rows in goods having specified name</summary>
        /// <param name="name">Goods name</param>
        public int GetGoodsCountByName(string name)
        {
            return dataManager.ReadGoodsCountByName(name);
        }

        /// <summary>
        /// Gets the count of rows in goods having specified barcode1
        /// </summary>
        /// <param name="barcode1">barcode1</param>
        public int GetGoodsCountByBarcode1(string barcode1)
        {
            return dataManager.ReadGoodsCountByBarcode1(barcode1);
        }

        /// <summary>
        /// Gets the count of rows in goods having specified barcode2
        /// </summary>
        /// <param name="barcode2">barcode2</param>
        public int GetGoodsCountByBarcode2(string barcode2)
        {
            return dataManager.ReadGoodsCountByBarcode2(barcode2);
        }

        /// <summary>
        /// Gets the count of rows in goods having specified barcode3
        /// </summary>
        /// <param name="barcode3">barcode3</param>
        public int GetGoodsCountByBarcode3(string barcode3)
        {
            return dataManager.ReadGoodsCountByBarcode3(barcode3);
        }

        /// <summary>
        /// Gets the count of rows in goods having specified catalog1
        /// </summary>
        /// <param name="catalog1">catalog1</param>
        public int GetGoodsCountByCatalog1(string catalog1)
        {
            return dataManager.ReadGoodsCountByCatalog1(catalog1);
        }

        /// <summary>
        /// Gets the count of rows in goods having specified catalog2
        /// </summary>
        /// <param name="catalog2">catalog2</param>
        public int GetGoodsCountByCatalog2(string catalog2)
        {
            return dataManager.ReadGoodsCountByCatalog2(catalog2);
        }

        /// <summary>
        /// Gets the count of rows in goods having specified catalog3
        /// </summary>
        /// <param name="catalog3">catalog3</param>
        public int GetGoodsCountByCatalog3(string catalog3)
        {
            return dataManager.ReadGoodsCountByCatalog3(catalog3);
        }

        /// <summary>
        /// Retrieves the next possible value of the code of the new good
        /// </summary>
        public int GetNewGoodNextCode()
        {
            return dataManager.ReadNewGoodNextCode();
        }

        /// <summary>Updates a single good item</summary>
        /// <param name="good">Good</param>
        public void UpdateGood(Good good)
        {
            dataManager.EditGood(good);
        }

        /// <summary>Persistently stores collection of goods</summary>
        /// <param name="goods">Collection of goods items returned by phone</param>
        /// <returns>Number of goods successfully saved in server's database</returns>
        public int PutGoods(IEnumerable<Good> goods)
        {
            // The returned count may be smaller than the input when some goods are not saved.
            return dataManager.WriteGoods(goods);
        }

        /// <summary> Reads a goods Group using it by its identifier </summary>
        /// <param name="id">Identifier of a group</param>
        public GoodsGroup GetGoodsGroupByID(int id)
        {
            return dataManager.ReadGoodsGroupByID(id);
        }
        #endregion Goods

        #region Lots
        /// <summary> Persistently add the collection of lots</summary>
        /// <param name="lots">Collection of lots items returned by phone</param>
        /// <returns>Number of lots successfully saved in server's database</returns>
        public int PutLots(IEnumerable<Lot> lots)
        {
            // The returned count may be smaller than the input when some lots are not saved.
            return dataManager.WriteLots(lots);
        }
        /// <summary> Reads collection of lots </summary>
        /// <returns>List of Lot items</returns>
        public IEnumerable<Lot> GetLots()
        {
            return dataManager.ReadLots();
        }
        /// <summary> Read a lot by id </summary>
        /// <param name="id">identifierof lot</param>
        /// <returns>Selected lot</returns>
        public Lot GetLotByID(int id)
        {
            return dataManager.ReadLotByID(id);
        }

        /// <summary> Reads collection of lots belonging to given object </summary>
        /// <param name="selectedObjectID">account object id</param>
        /// <param name="lockedGoodsGroupID">locked goods group id</param>
        /// <returns>List of Lot items</returns>
        public IEnumerable<Lot> GetPhoneLots(int selectedObjectID, int? lockedGoodsGroupID)
        {
            // The locked goods group may be null, which is passed through unchanged.
            return dataManager.ReadPhoneLots(selectedObjectID, lockedGoodsGroupID);
        }

        /// <summary>
        /// Get lot ID by given complete lot specification.
        /// </summary>
        /// <param name="lot">
        /// A lot object.
        /// </param>
        /// <returns>
        /// An <see cref="int"/> value.
        /// </returns>
        public int? GetLotIDByValues(Lot lot)
        {
            // Null means no lot matches the full specification. The nullable return must not be
            // converted to int without checking.
            return dataManager.ReadLotIDByValues(lot);
        }

        /// <summary>
        /// Get lot ID by given peartial lot specification.
        /// </summary>
        /// <param name="lot">
        /// A lot object.
        /// </param>
        /// <returns>
        /// An <see cref="int"/> value.
        /// </returns>
        public IEnumerable<int> GetLotIDByOneOrMoreValues(Lot lot)
        {
            // This may return several IDs, because only the filled-in values of the lot are
            // matched.
            return dataManager.ReadLotIDByOneOrMoreValues(lot);
        }

        /// <summary>Reads available goods data by object identifier and goodID</summary>
        /// <param name="selectedObjectID">Identifier of the account object</param>
        /// <param name="goodID">Identifier of selected element to be updated from server</param>
        public IEnumerable<Lot> GetGoodAvailableLots(int selectedObjectID, int goodID)
        {
            return dataManager.ReadGoodAvailableLots(selectedObjectID, goodID);
        }

        /// <summary>
        /// Reads the available quantities of goods by list of tuples
        /// </summary>
        /// <param name="goodsAndLotsDetails">list of mergable goodIDs and lot detailes</param>
        /// <returns>A list of available quantities</returns>
        public IEnumerable<double> GetGoodsAvailableQuantitiesByLots(IEnumerable<Objects.Tuple<int, string, int, int, double>> goodsAndLotsDetails)
        {
            // The result has exactly one quantity per input tuple, in input order, so callers can
            // match results to requests by position. An empty input gives an empty list.
            List<double> result = new List<double>();

            // Each tuple costs one data-layer query, so the cost grows linearly with the number of
            // tuples.
            foreach (Objects.Tuple<int, string, int, int, double> goodLotDetails in goodsAndLotsDetails)
            {
                // The tuple items map to the reader's arguments in this order: Item1 good ID,
                // Item2 lot name, Item3 lot ID, Item4 selected object ID, Item5 store price. Item5
                // is a plain double and becomes a non-null nullable price here.
                result.Add(dataManager.ReadGoodLotAvailableQuantity(
                    goodLotDetails.Item1, goodLotDetails.Item2, goodLotDetails.Item3, goodLotDetails.Item4, goodLotDetails.Item5));
            }

            return result;
        }

        /// <summary>
        /// Reads the available quantities of goods by given list of identifiers
        /// </summary>
        /// <param name="selectedObjectID">the id of the selected object</param>
        /// <param name="goodIDs">list of goodIDs</param>
        /// <returns>A list of available quantities</returns>
        public IEnumerable<double> GetGoodsAvailableQuantitiesByList(int selectedObjectID, IEnumerable<int> goodIDs)
        {
            // The result has one quantity per good ID, in the order given, and duplicate IDs are
            // queried again each time. An empty input gives an empty list.
            List<double> result = new List<double>();

            foreach (int goodID in goodIDs)
            {
                // The reader takes the good ID first and the object ID second, which is the
                // reverse of this method's parameter order.
                result.Add(dataManager.ReadGoodAvailableQuantity(goodID, selectedObjectID));
            }

            return result;
        }
        #endregion Lots

        #region Objects
        /// <summary>Reads object's sale price group using its internal entry id</summary>
        /// <param name="objectID">Identifier of the active account object</param>
        public int GetObjectPriceGroupByObjectID(int objectID)
        {
            return dataManager.ReadObjectPriceGroupByObjectID(objectID);
        }

        /// <summary>Reads the active object by its identifier</summary>
        /// <param name="objectID">Identifier of the active account object</param>
        public DataObject GetObjectByID(int objectID)
        {
            return dataManager.ReadObjectByID(objectID);
        }

        /// <summary>Reads the active object group by its identifier</summary>
        /// <param name="id">Identifier of the active account object group</param>
        public ObjectsGroup GetObjectsGroupByID(int id)
        {
            return dataManager.ReadObjectsGroupByID(id);
        }

        /// <summary>Reads supposed Max acct number of operation defined by its type</summary>
        /// <param name="operType">Operation type</param>
        public int? GetSupposedMaxAcctByOperType(int operType)
        {
            // The supposed value and the existing value come from two separate reads. Either may
            // be null, for example when no operation of the type exists yet.
            return dataManager.ReadSupposedMaxAcctByOperType(operType);
        }

        /// <summary>Reads existing Max acct number of operation defined by its type</summary>
        /// <param name="operType">Operation type</param>
        public int? GetMaxAcctByOperType(int operType)
        {
            return dataManager.ReadMaxAcctByOperType(operType);
        }

        /// <summary>Reads supposed Max acct number of operation defined by its type and object ID</summary>
        /// <param name="operType">Operation type</param>
        public int? GetSupposedMaxAcctByOperTypeAndObjectID(int operType, int objectID)
        {
            // This is the same as GetSupposedMaxAcctByOperType, but scoped to one object, so
            // numbering is counted per object.
            return dataManager.ReadSupposedMaxAcctByOperTypeAndObjectID(operType, objectID);
        }

        /// <summary>Reads existing Max acct number of operation defined by its type and object ID</summary>
        /// <param name="operType">Operation type</param>
        public int? GetMaxAcctByOperTypeAndObjectID(int operType, int objectID)
        {
            return dataManager.ReadMaxAcctByOperTypeAndObjectID(operType, objectID);
        }
        #endregion Objects

        #region Operations
        /// <summary> Returns last sale price for given partner and good </summary>
        /// <param name="partnerID">Internal partner ID</param>
        /// <param name="goodID">Internal good ID</param>
        /// <returns>Last sale price for given partner and good or null if there is no such price</returns>
        public double? GetLastSalePrice(int partnerID, int goodID)
        {
            // Null means the partner has never been sold this good. Zero is a real price.
            return dataManager.ReadLastSalePrice(partnerID, goodID);
        }

        /// <summary> Returns last sale price for given partner and collection of goods </summary>
        /// <param name="partnerID">Internal partner ID</param>
        /// <param name="goodIDs">Collection of internal good ID</param>
        /// <returns>Dictionary of goodID and last sale price. If there is no sale price for some good - null is returned as price.</returns>
        public IDictionary<int, double?> GetLastSalePricesForListOfGoods(int partnerID, IEnumerable<int> goodIDs)
        {
            // The dictionary may hold null prices for goods with no earlier sale.
            return dataManager.ReadLastSalePricesForListOfGoods(partnerID, goodIDs);
        }

        /// <summary>Reads orders defined by interval of their date, operations' partner and object identifiers which have not been transformed (no barter issued from them)</summary>
        /// <param name="startDate">Start date of interval of dates</param>
        /// <param name="endDate">End date of interval of dates</param>
        /// <param name="partnerID">Identifier of the partner for the operation</param>
        /// <param name="objectID">Identifier of the object which has authorized the operation</param>
        public IEnumerable<TransformationOperation> GetNotTransformedOrdersByDateIntervalPartnerIDAndObjectID(DateTime startDate, DateTime endDate, int? partnerID, int objectID)
        {
            // A null partner ID is passed through and widens the search to every partner of the
            // object.
            return dataManager.ReadNotTransformedOrdersByDateIntervalPartnerIDAndObjectID(startDate, endDate, partnerID, objectID);
        }
        #endregion Operations

        #region Partners
        /// <summary> Reads collection of partners </summary>
        /// <returns>List of Partner items</returns>
        public IEnumerable<Partner> GetPartners(int objectID, int part, int packageSize, int? lockedPartnersGroup = null)
        {
            // The data layer takes the locked partners group first, unlike this method's
            // signature. The arguments are reordered here, so keep them aligned if either
            // signature changes.
            return dataManager.ReadPartners(lockedPartnersGroup, objectID, part, packageSize);
        }

        /// <summary>Reads a partner using it by its identifier</summary>
        /// <param name="partnerID">Identifier of a partner</param>
        /// <param name="objectID">Identifier of the object</param>
        public Partner GetPartnerByID(int partnerID, int objectID)
        {
            return dataManager.ReadPartnerByID(partnerID, objectID);
        }

        /// <summary>Returns the count of rows in partners having specified code</summary>
        /// <param name="code">Partners code</param>
        public int GetPartnersCountByCode(string code)
        {
            return dataManager.ReadPartnersCountByCode(code);
        }

        /// <summary>Returns the count of rows in partners having specified company name</summary>
        /// <param name="companyName">Partners company name</param>
        public int GetPartnersCountByCompanyName(string companyName)
        {
            return dataManager.ReadPartnersCountByCompanyName(companyName);
        }

        /// <summary>Returns the count of rows in partners having specified euro stat</summary>
        /// <param name="euroStat">Partners euro stat</param>
        public int GetPartnersCountByEuroStat(string euroStat)
        {
            return dataManager.ReadPartnersCountByEuroStat(euroStat);
        }

        /// <summary>Returns the count of rows in partners having specified Vat Number</summary>
        /// <param name="vatNumber">Partners VAT Number</param>
        public int GetPartnersCountByVATNumber(string vatNumber)
        {
            return dataManager.ReadPartnersCountByVATNumber(vatNumber);
        }

        /// <summary>Returns partner payment days by partner identifier</summary>
        /// <param name="partnerID">Identifier of a partner</param>
        public int GetPartnerPaymentDaysByPartnerID(int partnerID)
        {
            return dataManager.ReadPartnerPaymentDaysByPartnerID(partnerID);
        }

        /// <summary>Persistently stores collection of partners</summary>
        /// <param name="partners">Collection of partners returned by phone</param>
        /// <returns>Number of partners successfully saved in server's database</returns>
        public int PutPartners(IEnumerable<Partner> partners)
        {
            // The returned count may be smaller than the input when some partners are not saved.
            return dataManager.WritePartners(partners);
        }

        /// <summary>Updates a single partner item</summary>
        /// <param name="partner">Partner</param>
        public void UpdatePartner(Partner partner)
        {
            dataManager.EditPartner(partner);
        }

        /// <summary> Get a partners Group using partner id </summary>
        /// <param name="partnerID">partner id</param>
        /// <returns>PartnersGroup</returns>
        public PartnersGroup GetPartnersGroupByPartnerID(int partnerID)
        {
            return dataManager.ReadPartnersGroupByPartnerID(partnerID);
        }

        /// <summary>Returns balance of advance of a partner</summary>
        /// <param name="partnerID">Identifier of a partner</param>
        public double GetPartnerBalanceOfAdvance(int partnerID)
        {
            return dataManager.ReadPartnerBalanceOfAdvance(partnerID);
        }

        /// <summary>Reads partner's duty</summary>
        /// <param name="partnerID">Identifier of a partner</param>
        public double GetPartnerDuty(int partnerID)
        {
            return dataManager.ReadPartnerDuty(partnerID);
        }

        /// <summary>Reads partner's overdue duty</summary>
        /// <param name="partnerID">Identifier of a partner</param>
        public double GetPartnerOverdueDuty(int partnerID)
        {
            return dataManager.ReadPartnerOverdueDuty(partnerID);
        }

        /// <summary>Reads partners dues</summary>
        /// <param name="userID">Identification number of the user who is currently logged in. Its value matters for user related user-secured operation types filtering</param>
        /// <param name="currentUserOnly">Filter partner dues by the userID parameter or not</param>
        /// <param name="remainingOnly">True if only remaining dues are to be selected</param>
        /// <param name="partnerID">Identifier of a partner</param>
        /// <param name="startDate">Start date of the selected interval</param>
        /// <param name="endDate">End date of the selected interval</param>
        /// <param name="paymentTypeID">Identifier of payment type of a partner</param>
        /// <param name="lockedPartnersGroup">Identifier of the partner's group that data should be filtered by</param>
        /// <param name="priceDigits">Number of digits after decimal point for prices</param>
        public IEnumerable<Payment> GetPartnersDues(int userID, bool currentUserOnly, bool remainingOnly, int? partnerID, DateTime startDate, DateTime endDate,
                                                    int? paymentTypeID, int? lockedPartnersGroup, int priceDigits)
        {
            // Operation types the user may not see are gathered here and passed to the data layer,
            // which leaves dues of these types out. The list can hold zero to six entries, and
            // when it is empty nothing is excluded.
            List<int> operTypesToBeIgnored = new List<int>();

            // Each check below costs one call to the data layer, so six permission lookups run per
            // request whatever the other arguments are.
            if (!IsUserSecurityAllowed("mnuOperDeliveries", userID))
            {
                // For example, a user denied "mnuOperSales" and "mnuOperRefund" gets a list
                // holding only Sale and Refund, in that order.
                operTypesToBeIgnored.Add((int)OperationTypes.Delivery);
            }

            if (!IsUserSecurityAllowed("mnuOperSales", userID))
            {
                operTypesToBeIgnored.Add((int)OperationTypes.Sale);
            }

            // Inventory dues are governed by the "mnuEditAdminInspection" control and not by an
            // operation-named control.
            if (!IsUserSecurityAllowed("mnuEditAdminInspection", userID))
            {
                operTypesToBeIgnored.Add((int)OperationTypes.Inventory);
            }

            if (!IsUserSecurityAllowed("mnuOperRefund", userID))
            {
                operTypesToBeIgnored.Add((int)OperationTypes.Refund);
            }

            if (!IsUserSecurityAllowed("mnuOperDebitNote", userID))
            {
                operTypesToBeIgnored.Add((int)OperationTypes.DebitNote);
            }

            if (!IsUserSecurityAllowed("mnuOperCreditNote", userID))
            {
                operTypesToBeIgnored.Add((int)OperationTypes.CreditNote);
            }

            // userID is always used for the permission checks above. This flag decides only
            // whether it is also passed on as a filter on the dues themselves.
            if (currentUserOnly)
            {
                // The same exclusion list is used in both branches. Only the user filter differs.
                return dataManager.ReadPartnersDues(operTypesToBeIgnored, userID, remainingOnly, partnerID, startDate, endDate, paymentTypeID, lockedPartnersGroup, priceDigits);
            }

            // Passing null as the user asks the data layer not to filter dues by user. The
            // permission-based exclusions still apply.
            return dataManager.ReadPartnersDues(operTypesToBeIgnored, null, remainingOnly, partnerID, startDate, endDate, paymentTypeID, lockedPartnersGroup, priceDigits);
        }
        #endregion Partners

        #region Payments
        /// <summary>Reads payment methods defined by object identifier, operation type and Acct for local number</summary>
        /// <param name="objectID">Identifier of the object</param>
        /// <param name="operationType">Operation type</param>
        /// <param name="acct">Local document number</param>
        public IEnumerable<Objects.Tuple<string, int, double>> GetPaymentMethodsByObjectIDOperationTypeAndAcct(int objectID, OperationTypes operationType, int acct)
        {
            return dataManager.ReadPaymentMethodsByObjectIDOperationTypeAndAcct(objectID, operationType, acct);
        }
        #endregion Payments

        #region PaymentTypes
        /// <summary>Reads payment end date by object ID,Acct value and documnet's type </summary>
        /// <param name="objectID">Identifier of the object</param>
        /// <param name="acct">Local document number</param>
        /// <param name="operType">document operation type</param>
        public DateTime GetPaymentEndDateByObjectIDAcctANDOperationType(int objectID, int acct, OperationTypes operType)
        {
            return dataManager.ReadPaymentEndDateByObjectIDAcctANDOperationType(objectID, acct, operType);
        }

        /// <summary>
        /// Returns Remaining value of a document using acct value,operationjtype value,objectID value, and partner ID value
        /// </summary>
        /// <param name="objectID">Identifier of the object</param>
        /// <param name="acct">The unique identifier of an entry in a subledger</param>
        /// <param name="operType">The type of the document</param>
        /// <param name="partnerID">Identifier of a partner</param>
        /// <returns>The requested remaining value</returns>
        public double GetRemainingOfDocumentByAcctOperTypeObjectIDANDPartnerID(int objectID, int acct, OperationTypes operType, int partnerID)
        {
            return dataManager.ReadRemainingOfDocumentByAcctOperTypeObjectIDANDPartnerID(objectID, acct, operType, partnerID);
        }

        /// <summary>
        /// Returns Payments of a document using objectID value,operationjtype value,and acct
        /// </summary>
        /// <param name="objectID">Identifier of the object</param>
        /// <param name="operType">The type of the document</param>
        /// <param name="acct">The unique identifier of an entry in a subledger</param>
        public IEnumerable<Payment> GetOperationPaymentsByObjectIDOperTypeAndAcct(int objectID, OperationTypes operType, int acct)
        {
            return dataManager.ReadOperationPaymentsByObjectIDOperTypeAndAcct(objectID, operType, acct);
        }

        /// <summary> Returns payments types from SQLServer </summary>
        /// <returns>List of payment type items</returns>
        public IEnumerable<PaymentType> GetPaymentTypes()
        {
            return dataManager.ReadPaymentTypes();
        }

        /// <summary>Returns price rules from SQLServer</summary>
        /// <returns>List of price rules</returns>
        public IEnumerable<PriceRule> GetPriceRules()
        {
            return dataManager.ReadPriceRules();
        }
        #endregion PaymentTypes

        #region Registration
        /// <summary>Reads the registration information by its identifier</summary>
        /// <param name="registrationID">Identifier of the registration information</param>
        /// <returns>Registration object</returns>
        public Registration GetRegistrationByID(int registrationID)
        {
            return dataManager.ReadRegistrationByID(registrationID);
        }

        #endregion Registration

        #region Store
        /// <summary>Reads store rows available for the active department designated by its identifier and specified good</summary>
        /// <param name="goodID">Identifier of the good</param>
        /// <param name="selectedObjectID">Identifier of the account object for the work session. It matters in order to determine the partition for stores which is different for each department</param>
        /// <returns>The requested rows</returns>
        public IEnumerable<Store> GetStoreByGoodID(int goodID, int selectedObjectID)
        {
            return dataManager.ReadStoreByGoodID(goodID, selectedObjectID);
        }
        /// <summary>Reads store rows available for the active department designated by its identifier and specified good</summary>
        /// <param name="goodID">Identifier of the good</param>
        /// <param name="selectedObjectID">Identifier of the account object for the work session. It matters in order to determine the partition for stores which is different for each department</param>
        /// <returns>The requested rows</returns>
        public IEnumerable<Store> GetStoreByGoodIDOrderByLotEndDate(int goodID, int selectedObjectID)
        {
            return dataManager.ReadStoreByGoodIDOrderByLotEndDate(goodID, selectedObjectID);
        }
        /// <summary>Reads store row available for the active department designated by its identifier, specified good, lot and price</summary>
        /// <param name="goodID">Identifier of the good</param>
        /// <param name="lotName">Identifier of the lot</param>
        /// <param name="lotID">Identifier of the lot</param>
        /// <param name="selectedObjectID">Identifier of the account object for the work session. It matters in order to determine the partition for stores which is different for each department</param>
        /// <param name="storePrice">Suppposed sale price of the store</param>
        /// <returns>The requested row</returns>
        public Store GetStoreByGoodIDLotNameLotIDANDStorePrice(int goodID, string lotName, int lotID, int selectedObjectID, double? storePrice)
        {
            // A null store price is passed through unchanged to the reader.
            return dataManager.ReadStoreByGoodIDLotNameLotIDANDStorePrice(goodID, lotName, lotID, selectedObjectID, storePrice);
        }

        /// <summary>Reads available quantity for 'good' by objects identifier</summary>
        /// <param name="goodID">Identifier of the good</param>
        /// <param name="selectedObjectID">Identifier of the selected object</param>
        public double GetGoodAvailableQuantity(int goodID, int selectedObjectID)
        {
            return dataManager.ReadGoodAvailableQuantity(goodID, selectedObjectID);
        }
        /// <summary>Reads available quantity for 'good' by objects identifier and optional lot information</summary>
        /// <param name="goodID">Identifier of the good</param>
        /// <param name="lotName">Identifier of the lot</param>
        /// <param name="lotID">Identifier of the lot</param>
        /// <param name="selectedObjectID">Identifier of the selected object</param>
        /// <param name="storePrice">Suppposed sale price of the store</param>
        public double GetGoodLotAvailableQuantity(int goodID, string lotName, int lotID, int selectedObjectID, double? storePrice)
        {
            // The same lot and price arguments as in GetStoreByGoodIDLotNameLotIDANDStorePrice are
            // used here, so both should agree on what they match.
            return dataManager.ReadGoodLotAvailableQuantity(goodID, lotName, lotID, selectedObjectID, storePrice);
        }

        /// <summary>Loads available quantities of goods into dictionary in order to provide available goods quantities check for clients</summary>
        /// <param name="showOnlyAvailableGoods">Determines whether all goods (false) or only available ones (true) should be loaded</param>
        /// <param name="objectID">Identifier of the object that has authorized the sale</param>
        /// <param name="lockedGoodsGroupID">Identifier of the goods group that data should be filtered by</param>
        public IDictionary<int, double> GetGoodsAvailableQuantities(int objectID, bool showOnlyAvailableGoods, int? lockedGoodsGroupID)
        {
            // When showOnlyAvailableGoods is false, goods without stock are included too. The
            // dictionary key is the good ID.
            return dataManager.ReadGoodsAvailableQuantities(objectID, showOnlyAvailableGoods, lockedGoodsGroupID);
        }

        /// <summary>Reads available goods data by object identifier and lockedGoodsGroup</summary>
        /// <param name="selectedObjectID">Identifier of the account object</param>
        /// <param name="lockedGoodsGroup">Identifier of the goods group that data should be filtered by</param>
        public IEnumerable<int> GetAvailableGoodsIDs(int selectedObjectID, int? lockedGoodsGroup)
        {
            return dataManager.ReadAvailableGoodsIDs(selectedObjectID, lockedGoodsGroup);
        }
            #endregion Store

        #region Users
        /// <summary> Gets collection of users </summary>
        /// <returns>List of User items</returns>
        public IEnumerable<User> GetUsers()
        {
            return dataManager.ReadUsers();
        }

		/// <summary> Gets collection of users by object ID</summary>
		/// <param name="objectID">identifier of account object</param>
		/// <returns>List of users items</returns>
		public IEnumerable<User> GetUsersByObjectID(int objectID)
		{
			return dataManager.ReadUsersByObjectID(objectID);
		}

		/// <summary>Reads a User using it by its internal ID</summary>
		/// <param name="userID">Internal id of a user</param>
		public User GetUserByID(int userID)
        {
            return dataManager.ReadUserByID(userID);
        }

        /// <summary>Reads a User using it by its user name</summary>
        /// <param name="username">User name of user</param>
        public User GetUserByUsername(string username)
        {
            return dataManager.ReadUserByUsername(username);
        }

        /// <summary>
        /// Gets number of users
        /// </summary>
        public int GetUsersCount()
        {
            return dataManager.ReadUsersCount();
        }

        /// <summary> Read the user's group by user ID</summary>
        /// <param name="userID">id of user</param>
        public UsersGroup GetUsersGroupByUserID(int userID)
        {
            return dataManager.ReadUsersGroupByUserID(userID);
        }

        /// <summary>Evaluates whether certain user is allowed to perform certain operation defined by a control name</summary>
        /// <param name="controlName">Identifier of the user security value</param>
        /// <param name="userID">Identifier of user</param>
        public bool IsUserSecurityAllowed(string controlName, int userID)
        {
            // The result depends only on the data layer's security table. GetPartnersDues relies
            // on it to hide operation types.
            return dataManager.IsUserSecurityAllowed(controlName, userID);
        }
        #endregion Users

        #region VATGroups

        /// <summary>Reads the vat group by its identifier</summary>
        /// <param name="vatID">Identifier of the vat group</param>
        public VATGroup GetVATGroupByID(int vatID)
        {
            return dataManager.ReadVATGroupByID(vatID);
        }

        /// <summary>Reads the vat values by good Id</summary>
        /// <param name="goodID">Identifier of the good</param>
        /// <returns>VAT value</returns>
        public double GetVATValueByGoodID(int goodID)
        {
            return dataManager.ReadVATValueByGoodID(goodID);
        }

        /// <summary>Reads the vat values by Id</summary>
        /// <param name="vatID">Identifier of the vat group</param>
        /// <returns>VAT value</returns>
        public double GetVATValueByID(int vatID)
        {
            return dataManager.ReadVATValueByID(vatID);
        }

        /// <summary>Reads the vat group internal number by good identifier</summary>
        /// <param name="goodID">Identifier of the good</param>
        public int GetVATCodeByGoodID(int goodID)
        {
            return dataManager.ReadVATCodeByGoodID(goodID);
        }
        #endregion VATGroups

        #region Save
        /// <summary>Stores a sale</summary>
        /// <param name="saleData">Collection of phone items</param>
        /// <param name="deleteOriginalTransferOperation">Indicates whether original transfer operation should be removed from database when only one order remains uninvoiced within)</param>
        public SaveOperationResultStatus SaveSale(IEnumerable<ObjectBase> saleData, bool deleteOriginalTransferOperation)
        {
            // The flag is forwarded unchanged. Removing the original transfer is decided in the
            // data layer when only one order remains uninvoiced within it.
            return dataManager.StoreSaleData(saleData, deleteOriginalTransferOperation);
        }

        /// <summary> Store new orders in database </summary>
        /// <param name="orderData">Collection of phone items</param>
        public void SaveOrder(IEnumerable<ObjectBase> orderData)
        {
            dataManager.StoreOrderData(orderData);
        }

        /// <summary>Stores a purchase</summary>
        /// <param name="purchaseData">Collection of phone items</param>
        public void SavePurchase(IEnumerable<ObjectBase> purchaseData)
        {
            dataManager.StorePurchaseData(purchaseData);
        }

        /// <summary>Stores a inventory</summary>
        /// <param name="inventoryData">Collection of phone items</param>
        /// <param name="objectPriceGroup">Object's price group</param>
        /// <param name="updatePriceOut">Indicates whether output price values for goods should be updated</param>
        /// <param name="isFullInventory">Inventory is full or standard</param>
        public void SaveInventory(IEnumerable<ObjectBase> inventoryData, int objectPriceGroup, bool updatePriceOut, bool isFullInventory)
        {
            // The price group is taken as a parameter and not read here. Callers usually get it
            // through GetObjectPriceGroupByObjectID for the same object.
            dataManager.StoreInventoryData(inventoryData, objectPriceGroup, updatePriceOut, isFullInventory);
        }

        /// <summary>Stores a credit note</summary>
        /// <param name="creditNoteData">Collection of credit note items</param>
        public void SaveCreditNote(IEnumerable<ObjectBase> creditNoteData)
        {
            dataManager.StoreCreditNoteData(creditNoteData);
        }

        /// <summary>Stores a debit note</summary>
        /// <param name="debitNoteData">Collection of debit note items</param>
        public SaveOperationResultStatus SaveDebitNote(IEnumerable<ObjectBase> debitNoteData)
        {
            return dataManager.StoreDebitNoteData(debitNoteData);
        }

        /// <summary>Store writeoffs</summary>
        /// <param name="dutiesData">Collection of phone items</param>
        public void SaveDuties(IEnumerable<ObjectBase> dutiesData)
        {
            dataManager.StoreDutiesData(dutiesData);
        }

        /// <summary>Stores a refund</summary>
        /// <param name="refundData">Collection of phone items</param>
        public void SaveRefund(IEnumerable<ObjectBase> refundData)
        {
            dataManager.StoreRefundData(refundData);
        }

        /// <summary>Stores a transfer</summary>
        /// <param name="transferData">Collection of phone items</param>
        public SaveOperationResultStatus SaveTransfer(IEnumerable<ObjectBase> transferData)
        {
            return dataManager.StoreTransferData(transferData);
        }
        #endregion Save

        #region Put
        /// <summary> Put the list of phone objects into the database </summary>
        /// <param name="items">Put list</param>
        /// <param name="objectID">Phone object</param>
        /// <param name="logEntryId">transaction identifire</param>
        /// <param name="sendOnly">Send Is Only or not</param>
        /// <param name="deleteOriginalTransferOperation">original document for delete</param>
        /// <param name="deviceID">the DeviceID that belongs to the device from which the request is coming</param>
        /// <returns>True on success</returns>
        public bool PutPhoneData(IEnumerable<ObjectBase> items, int objectID, int logEntryId, bool sendOnly, bool deleteOriginalTransferOperation, byte[] deviceID)
        {
            // The device ID, log entry ID and send-only flag are forwarded unchanged. This method
            // adds no checks of its own, so callers must validate the identity first.
            return dataManager.WritePhoneData(items, objectID, logEntryId, sendOnly, deleteOriginalTransferOperation, deviceID);
        }

        /// <summary>Marks exported data for the device ID specifed as received </summary>
        /// <param name="deviceID">the DeviceID that belongs to the device from which the request is coming</param>
        /// <returns>True on success</returns>
        public bool SavePhoneData(byte[] deviceID)
        {
            // This marks exported data as received only for the given device, so a wrong device ID
            // confirms another device's data.
            return dataManager.StorePhoneData(deviceID);
        }
        #endregion Put

        #region Stores
        /// <summary>Reads the orders of the object which are not among the current ones</summary>
        /// <param name="objectID">loading object id</param>
        /// <param name="currentOrders">Identifiers of the orders already present</param>
        /// <returns>List of orders</returns>
        public IEnumerable<Operation> GetNewPhoneOrders(int objectID, IEnumerable<int> currentOrders) 
        {
            // currentOrders lists the orders the phone already has. They are left out so that only
            // new ones are returned.
            return dataManager.ReadObjectsOrders(objectID, currentOrders);
        }
        #endregion

        #region GetAll
        /// <summary>Gets all available configurations</summary>
        public IEnumerable<Configuration> GetConfigurations()
        {
            return dataManager.ReadConfigurations();
        }

        /// <summary>Gets all available currencies</summary>
        public IEnumerable<Currency> GetCurrencies()
        {
            return dataManager.ReadCurrencies();
        }

        /// <summary>Gets all available grouops of goods</summary>
        public IEnumerable<GoodsGroup> GetGoodsGroups()
        {
            return dataManager.ReadGoodsGroups();
        }

        /// <summary>Gets all available objects</summary>
        public IEnumerable<DataObject> GetObjects()
        {
            return dataManager.ReadObjects();
        }

        /// <summary>Gets all available groups of objects</summary>
        public IEnumerable<ObjectsGroup> GetObjectsGroups()
        {
            return dataManager.ReadObjectsGroups();
        }

        /// <summary>Gets all available operation types</summary>
        public IEnumerable<OperationType> GetOperationTypes()
        {
            return dataManager.ReadOperationTypes();
        }

        /// <summary>Gets all available groups of partner</summary>
        public IEnumerable<PartnersGroup> GetPartnersGroups()
        {
            return dataManager.ReadPartnersGroups();
        }

        /// <summary>Gets all available payments</summary>
        public IEnumerable<Payment> GetPhonePayments(int? lockedPartnersGroup, int priceDigits, bool disableTransferOfOldPayments)
        {
            // The locked partners group may be null. The digit count and the old-payments flag are
            // forwarded for the data layer to apply.
            return dataManager.ReadPhonePayments(lockedPartnersGroup, priceDigits, disableTransferOfOldPayments);
        }

        /// <summary>Gets all available documents</summary>
        public IEnumerable<Document> GetPhoneDocuments(int selectedObjectID)
        {
            return dataManager.ReadPhoneDocuments(selectedObjectID);
        }

        /// <summary>Gets all operatiosn</summary>
        public IEnumerable<Operation> GetPhoneOperations(int selectedObjectID)
        {
            return dataManager.ReadPhoneOperations(selectedObjectID);
        }

        /// <summary>Gets all available registrations</summary>
        public IEnumerable<Registration> GetRegistrations()
        {
            return dataManager.ReadRegistrations();
        }

        /// <summary>Gets all available stores</summary>
        /// <param name="objectID">Identifier of the selected object</param>
        /// <param name="lockedGoodsGroup">Internal ID of selected goods group</param>
        public IEnumerable<Store> GetPhoneStore(int objectID, int? lockedGoodsGroup)
        {
            // The locked goods group may be null, which means no goods group restriction.
            return dataManager.ReadPhoneStore(objectID, lockedGoodsGroup);
        }

        /// <summary>Gets all available groups of users</summary>
        public IEnumerable<UsersGroup> GetUsersGroups()
        {
            return dataManager.ReadUsersGroups();
        }

        /// <summary>Gets all available user security</summary>
        public IEnumerable<UsersSecurity> GetUsersSecurities()
        {
            return dataManager.ReadUsersSecurities();
        }

        /// <summary>Gets all available groups of VAT</summary>
        public IEnumerable<VATGroup> GetVATGroups()
        {
            return dataManager.ReadVATGroups();
        }

        /// <summary>Reads the latest sale prices for all partners and goods</summary>
        /// <param name="lockedPartnersGroupID">Identifier of the partners' group that should be taken into account</param>
        public IEnumerable<LastSalePriceInfo> GetLastSalePrices(int? lockedPartnersGroupID)
        {
            return dataManager.ReadLastSalePrices(lockedPartnersGroupID);
        }
        #endregion GetAll

        #region Read Details
		/// <summary>Reads all the orders of the specified object</summary>
		/// <param name="objectID">identifier of account object</param>
		public IEnumerable<Operation> GetObjectsOrders(int objectID)
		{
			// Null for the current orders asks for every order of the object, with none left out.
			return dataManager.ReadObjectsOrders(objectID, null);
		}
		#endregion Read Details

		#region SyncLog
		/// <summary>
		/// The dictionary returned by the data layer is passed back unchanged.
		/// </summary>
		public IDictionary<int, int> SynchronizeNewLots(IEnumerable<Lot> lotsToBeProcessed)
		{
			return dataManager.WriteNewLots(lotsToBeProcessed);
		}
		/// <summary>
		/// This returns the identifier of the new synchronization log entry as given by the data
		/// layer.
		/// </summary>
		public int PutStartSynchronizationLog(string deviceName, int selectedObjectID, int userID)
		{
			return dataManager.WriteStartSynchronizationLog(deviceName, selectedObjectID, userID);
		}
		#endregion SyncLog

		#region LocationItems
		 /// <summary>
		 /// Saves collection of location items
		 /// </summary>
		 /// <param name="locationItems">phone detected locations</param>
		public void PutLocationItems(IEnumerable<LocationItem> locationItems)
		{
			dataManager.WriteLocationItems(locationItems);
		}
		#endregion LocationItems

        #region NFC

        /// <summary>
        /// Stores a new NFC tag in the DB
        /// </summary>
        /// <param name="goodID">The identifier of the good that will be assigned to this tag</param>
        /// <param name="serialNumber">this is a part of the key automatically written on the tag</param>
        /// <param name="userID">The identifier of the user who assigns the tag</param>
        /// <returns>
        /// The tagID from DB
        /// </returns>
        public int AddNFCTag(int goodID, string serialNumber, int userID)
        {
            // The returned tag ID is the one the DB assigns. Later calls such as AssignNFCTag,
            // CheckNFCTag and GetTagData use it.
            return dataManager.WriteNFCTag(goodID, serialNumber, userID);
        }

        /// <summary>
        /// Assigns a tag to the given user and partner
        /// </summary>
        /// <param name="tagID">the identifier of the tag to be assigned</param>
        /// <param name="currentUserID">the identifier of the current user</param>
        /// <param name="userID">use ID</param>
        /// <param name="partnerID">partner ID</param>
        /// <param name="coordinates">coordinates of the location where the assignment is made</param>
        public void AssignNFCTag(int tagID, int currentUserID, int userID, int? partnerID, GeoCoordinate coordinates)
        {
            // A null partner ID is forwarded unchanged, so the tag is assigned to the user without
            // a partner.
            dataManager.AssignNFCTag(tagID, currentUserID, userID, partnerID, coordinates);
        }

        /// <summary>
        /// Checks the tag and returns the assigned data
        /// </summary>
        /// <param name="tagID">The identifier of the tag</param>
        /// <param name="userID">the identifier of the current user</param>
        /// <param name="coordinates">of the location where the tag is read</param>
        /// <returns>the 4 values assigned to the tag</returns>
        public Objects.Tuple<string, string, string, string> CheckNFCTag(int tagID, int userID, GeoCoordinate coordinates)
        {
            // Checking a tag also passes the reading user and location on to the data layer,
            // unlike GetTagData, which takes only the tag ID.
            return dataManager.CheckNFCTag(tagID, userID, coordinates);
        }

        /// <summary>
        /// gets the tag assigned values
        /// </summary>
        /// <param name="tagID">tag identifier</param>
        public Objects.Tuple<string, string, string, string> GetTagData(int tagID)
        {
            // This reads the same four values as CheckNFCTag but passes no user or coordinates.
            return dataManager.ReadTagData(tagID);
        }

        #endregion NFC
    }
}
