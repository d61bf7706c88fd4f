/*
 * Reads the reference tables for the phone: configurations, currencies, goods and their groups,
 * lots, objects, operation types, partners, payment types, price rules, registrations, users,
 * rights and VAT groups. Most methods run one parameterized query through the shared helpers
 * ReadEntities, ReadEntity, ReadCount, ReadScalar and Execute, and return rows ordered by ID, or
 * by Code then ID for group tables, so callers get a stable order. Lists of goods, objects,
 * partners, registrations and users add the NotDeleted condition, while lookups by ID do not. A
 * few methods derive a value in code: the next good code, lot matching, and single values that
 * fall back to 0 when the row or the field is missing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using Telbebex.WarehouseProPhone.Objects;
using Object = Telbebex.WarehouseProPhone.Objects.Object;

namespace Telbebex.WarehouseProPhone.SqlServerDataManagement
{
    /// <summary>
    /// Reference data: configurations, currencies, goods, groups, lots, objects, operation types,
    /// partners, payment types, price rules, registrations, users, rights and VAT groups.
    /// </summary>
    public partial class SqlServerWarehouseProPhoneDataManager
    {
        public IEnumerable<Configuration> ReadConfigurations()
        {
            return ReadEntities<Configuration>("SELECT * FROM [Configurations] ORDER BY [ID]");
        }

        /// <summary>
        /// Filters on UserID only, in ID order.
        /// </summary>
        public IEnumerable<Configuration> ReadConfigurationsByUserID(int userID)
        {
            return ReadEntities<Configuration>("SELECT * FROM [Configurations] WHERE [UserID] = @userID ORDER BY [ID]", Parameter("@userID", userID));
        }

        public IEnumerable<Currency> ReadCurrencies()
        {
            return ReadEntities<Currency>("SELECT * FROM [Currencies] ORDER BY [ID]");
        }

        /// <summary>
        /// TOP 1 with ORDER BY ID picks the currency with the lowest ID.
        /// </summary>
        public Currency ReadFirstCurrency()
        {
            return ReadEntity<Currency>("SELECT TOP 1 * FROM [Currencies] ORDER BY [ID]");
        }

        #region Goods

        /// <summary>
        /// Every matching good is read first, and Page then picks the requested part of packageSize
        /// rows. GroupCondition receives the parameter list so it can add its own parameters, which
        /// is why the list is built before the SQL and turned into an array afterwards.
        /// </summary>
        public IEnumerable<Good> ReadGoods(int part, int packageSize, int? lockedGoodsGroup)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string groupCondition = GroupCondition("GoodsGroups", lockedGoodsGroup, parameters);
            return Page(ReadEntities<Good>("SELECT * FROM [Goods] WHERE " + NotDeleted + " AND " + groupCondition + " ORDER BY [ID]", parameters.ToArray()), part, packageSize).ToList();
        }

        public Good ReadGoodByID(int goodID)
        {
            return ReadEntity<Good>("SELECT * FROM [Goods] WHERE [ID] = @goodID", Parameter("@goodID", goodID));
        }

        /// <summary>
        /// The column name is put into the SQL text, so it must be a real column; the wrappers
        /// below pass only fixed names, and the value always goes in as a parameter. Deleted goods
        /// are excluded, so a deleted good that shares the value is not counted.
        /// </summary>
        private int ReadGoodsCountBy(string column, string value)
        {
            return ReadCount("SELECT COUNT(*) FROM [Goods] WHERE [" + column + "] = @value AND " + NotDeleted, Parameter("@value", value));
        }

        public int ReadGoodsCountByCode(string code) { return ReadGoodsCountBy("Code", code); }

        public int ReadGoodsCountByName(string name) { return ReadGoodsCountBy("Name", name); }

        public int ReadGoodsCountByBarcode1(string barcode1) { return ReadGoodsCountBy("BarCode1", barcode1); }

        public int ReadGoodsCountByBarcode2(string barcode2) { return ReadGoodsCountBy("BarCode2", barcode2); }

        public int ReadGoodsCountByBarcode3(string barcode3) { return ReadGoodsCountBy("BarCode3", barcode3); }

        public int ReadGoodsCountByCatalog1(string catalog1) { return ReadGoodsCountBy("Catalog1", catalog1); }

        public int ReadGoodsCountByCatalog2(string catalog2) { return ReadGoodsCountBy("Catalog2", catalog2); }

        public int ReadGoodsCountByCatalog3(string catalog3) { return ReadGoodsCountBy("Catalog3", catalog3); }

        /// <summary>One more than the highest numeric good code, 1 when there is none.</summary>
        public int ReadNewGoodNextCode()
        {
            // Reads the codes of all goods, deleted ones included, because this query has no
            // NotDeleted filter; nulls and codes that are not plain integers are skipped. Example:
            // codes "7", "12", "A3" and null give a highest of 12, so the result is 13. Null is
            // passed for both the connection and the transaction.
            return Execute("SELECT [Code] FROM [Goods]", cmd =>
            {
                int highest = 0, code;
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                        if (!reader.IsDBNull(0) && int.TryParse(reader.GetString(0), NumberStyles.Integer, CultureInfo.InvariantCulture, out code) && code > highest)
                            highest = code;
                }
                return highest + 1;
            }, null, null);
        }

        /// <summary>
        /// Groups are ordered by Code and then by ID, so groups that share a code keep a fixed
        /// order.
        /// </summary>
        public IEnumerable<GoodsGroup> ReadGoodsGroups()
        {
            return ReadEntities<GoodsGroup>("SELECT * FROM [GoodsGroups] ORDER BY [Code], [ID]");
        }

        public GoodsGroup ReadGoodsGroupByID(int id)
        {
            return ReadEntity<GoodsGroup>("SELECT * FROM [GoodsGroups] WHERE [ID] = @id", Parameter("@id", id));
        }

        #endregion

        #region Lots

        public IEnumerable<Lot> ReadLots()
        {
            return ReadEntities<Lot>("SELECT * FROM [Lots] ORDER BY [ID]");
        }

        public Lot ReadLotByID(int id)
        {
            return ReadEntity<Lot>("SELECT * FROM [Lots] WHERE [ID] = @id", Parameter("@id", id));
        }

        /// <summary>The lot whose serial number, dates and location all equal the given lot's.</summary>
        public int? ReadLotIDByValues(Lot lot)
        {
            // Each column must either equal the given value or be null on both sides, because in
            // SQL "= NULL" is never true. This makes a lot without a serial number match only lots
            // without one. TOP 1 with ORDER BY ID returns the lowest matching ID.
            object id = ReadScalar(@"SELECT TOP 1 [ID] FROM [Lots]
                                     WHERE ([SerialNo] = @serialNo OR ([SerialNo] IS NULL AND @serialNo IS NULL))
                                       AND ([EndDate] = @endDate OR ([EndDate] IS NULL AND @endDate IS NULL))
                                       AND ([ProductionDate] = @productionDate OR ([ProductionDate] IS NULL AND @productionDate IS NULL))
                                       AND ([Location] = @location OR ([Location] IS NULL AND @location IS NULL))
                                     ORDER BY [ID]",
                Parameter("@serialNo", lot.SerialNo), Parameter("@endDate", lot.EndDate), Parameter("@productionDate", lot.ProductionDate), Parameter("@location", lot.Location));
            // A null or DBNull result both mean no lot matched, and both give null.
            return id == null || id is DBNull ? (int?)null : Convert.ToInt32(id, CultureInfo.InvariantCulture);
        }

        /// <summary>The lots that match the given lot in each of its values that is filled in; none when no value is.</summary>
        public IEnumerable<int> ReadLotIDByOneOrMoreValues(Lot lot)
        {
            // The conditions and the parameters are added together, so every condition has its
            // parameter. An empty string counts as not filled in, just like null.
            List<string> conditions = new List<string>();
            List<SqlParameter> parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(lot.SerialNo)) { conditions.Add("[SerialNo] = @serialNo"); parameters.Add(Parameter("@serialNo", lot.SerialNo)); }
            if (lot.EndDate.HasValue) { conditions.Add("[EndDate] = @endDate"); parameters.Add(Parameter("@endDate", lot.EndDate)); }
            if (lot.ProductionDate.HasValue) { conditions.Add("[ProductionDate] = @productionDate"); parameters.Add(Parameter("@productionDate", lot.ProductionDate)); }
            if (!string.IsNullOrEmpty(lot.Location)) { conditions.Add("[Location] = @location"); parameters.Add(Parameter("@location", lot.Location)); }
            // Without this check the SQL would read "WHERE  ORDER BY" and would not parse, so an
            // empty lot gives an empty list and no query runs.
            if (conditions.Count == 0)
                return new List<int>();

            // Filled values are joined with AND. Example: a SerialNo of "S1" and an EndDate give
            // "[SerialNo] = @serialNo AND [EndDate] = @endDate". Only ID is selected, and only ID
            // is taken from each row.
            return ReadEntities<Lot>("SELECT [ID] FROM [Lots] WHERE " + string.Join(" AND ", conditions) + " ORDER BY [ID]", parameters.ToArray()).Select(l => l.ID).ToList();
        }

        #endregion

        #region Objects and operation types

        public IEnumerable<Object> ReadObjects()
        {
            return ReadEntities<Object>("SELECT * FROM [Objects] WHERE " + NotDeleted + " ORDER BY [ID]");
        }

        public Object ReadObjectByID(int objectID)
        {
            return ReadEntity<Object>("SELECT * FROM [Objects] WHERE [ID] = @objectID", Parameter("@objectID", objectID));
        }

        /// <summary>The object's sale price group, 0 when it has none.</summary>
        public int ReadObjectPriceGroupByObjectID(int objectID)
        {
            // A missing object or a null PriceGroup both give 0.
            Object item = ReadObjectByID(objectID);
            return item == null ? 0 : item.PriceGroup.GetValueOrDefault();
        }

        public IEnumerable<ObjectsGroup> ReadObjectsGroups()
        {
            return ReadEntities<ObjectsGroup>("SELECT * FROM [ObjectsGroups] ORDER BY [Code], [ID]");
        }

        public ObjectsGroup ReadObjectsGroupByID(int id)
        {
            return ReadEntity<ObjectsGroup>("SELECT * FROM [ObjectsGroups] WHERE [ID] = @id", Parameter("@id", id));
        }

        /// <summary>The operation types with their names in the data manager's language.</summary>
        public IEnumerable<OperationType> ReadOperationTypes()
        {
            // The language field is stored as the int column Language, so only names in that
            // language are returned.
            return ReadEntities<OperationType>("SELECT [ID], [Name] FROM [OperationTypes] WHERE [Language] = @language ORDER BY [ID]", Parameter("@language", (int)language));
        }

        #endregion

        #region Partners

        /// <summary>The partners of the locked group and the groups under it, paged; objectID does not narrow them.</summary>
        public IEnumerable<Partner> ReadPartners(int? lockedPartnersGroup, int objectID, int part, int packageSize)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string groupCondition = GroupCondition("PartnersGroups", lockedPartnersGroup, parameters);
            // objectID is not used in the query; only the group condition and NotDeleted narrow
            // the rows before paging.
            return Page(ReadEntities<Partner>("SELECT * FROM [Partners] WHERE " + NotDeleted + " AND " + groupCondition + " ORDER BY [ID]", parameters.ToArray()), part, packageSize).ToList();
        }

        public Partner ReadPartnerByID(int partnerID, int objectID)
        {
            // objectID is not used in the query, and deleted partners are still found by ID.
            return ReadEntity<Partner>("SELECT * FROM [Partners] WHERE [ID] = @partnerID", Parameter("@partnerID", partnerID));
        }

        private int ReadPartnersCountBy(string column, string value)
        {
            return ReadCount("SELECT COUNT(*) FROM [Partners] WHERE [" + column + "] = @value AND " + NotDeleted, Parameter("@value", value));
        }

        public int ReadPartnersCountByCode(string code) { return ReadPartnersCountBy("Code", code); }

        /// <summary>
        /// The company name is kept in the Company column.
        /// </summary>
        public int ReadPartnersCountByCompanyName(string companyName) { return ReadPartnersCountBy("Company", companyName); }

        /// <summary>Partners with this company registration number (Bulstat).</summary>
        public int ReadPartnersCountByEuroStat(string euroStat) { return ReadPartnersCountBy("Bulstat", euroStat); }

        public int ReadPartnersCountByVATNumber(string vatNumber) { return ReadPartnersCountBy("TaxNo", vatNumber); }

        public IEnumerable<PartnersGroup> ReadPartnersGroups()
        {
            return ReadEntities<PartnersGroup>("SELECT * FROM [PartnersGroups] ORDER BY [Code], [ID]");
        }

        public PartnersGroup ReadPartnersGroupByPartnerID(int partnerID)
        {
            // The subquery yields the partner's GroupID. If the partner does not exist or has a
            // null GroupID, the outer comparison matches no group.
            return ReadEntity<PartnersGroup>("SELECT * FROM [PartnersGroups] WHERE [ID] = (SELECT [GroupID] FROM [Partners] WHERE [ID] = @partnerID)", Parameter("@partnerID", partnerID));
        }

        public int ReadPartnerPaymentDaysByPartnerID(int partnerID)
        {
            Partner partner = ReadPartnerByID(partnerID, 0);
            // A missing partner or a null PaymentDays both give 0 days.
            return partner == null ? 0 : partner.PaymentDays.GetValueOrDefault();
        }

        #endregion

        public IEnumerable<PaymentType> ReadPaymentTypes()
        {
            return ReadEntities<PaymentType>("SELECT * FROM [PaymentTypes] ORDER BY [ID]");
        }

        public IEnumerable<PriceRule> ReadPriceRules()
        {
            // Rules come by Priority, then by ID when priorities are equal.
            return ReadEntities<PriceRule>("SELECT * FROM [PriceRules] ORDER BY [Priority], [ID]");
        }

        public IEnumerable<Registration> ReadRegistrations()
        {
            return ReadEntities<Registration>("SELECT * FROM [Registration] WHERE " + NotDeleted + " ORDER BY [ID]");
        }

        public Registration ReadRegistrationByID(int registrationID)
        {
            return ReadEntity<Registration>("SELECT * FROM [Registration] WHERE [ID] = @registrationID", Parameter("@registrationID", registrationID));
        }

        #region Users

        public IEnumerable<User> ReadUsers()
        {
            return ReadEntities<User>("SELECT * FROM [Users] WHERE " + NotDeleted + " ORDER BY [ID]");
        }

        /// <summary>The users that may work in the object (ObjectsUsers).</summary>
        public IEnumerable<User> ReadUsersByObjectID(int objectID)
        {
            return ReadEntities<User>("SELECT * FROM [Users] WHERE " + NotDeleted + " AND [ID] IN (SELECT [UserID] FROM [ObjectsUsers] WHERE [ObjectID] = @objectID) ORDER BY [ID]", Parameter("@objectID", objectID));
        }

        public User ReadUserByID(int userID)
        {
            return ReadEntity<User>("SELECT * FROM [Users] WHERE [ID] = @userID", Parameter("@userID", userID));
        }

        public User ReadUserByUsername(string username)
        {
            // Among the non-deleted users with this name, the one with the lowest ID is returned.
            return ReadEntity<User>("SELECT TOP 1 * FROM [Users] WHERE [Name] = @username AND " + NotDeleted + " ORDER BY [ID]", Parameter("@username", username));
        }

        public int ReadUsersCount()
        {
            return ReadCount("SELECT COUNT(*) FROM [Users] WHERE " + NotDeleted);
        }

        public IEnumerable<UsersGroup> ReadUsersGroups()
        {
            return ReadEntities<UsersGroup>("SELECT * FROM [UsersGroups] ORDER BY [Code], [ID]");
        }

        public UsersGroup ReadUsersGroupByUserID(int userID)
        {
            return ReadEntity<UsersGroup>("SELECT * FROM [UsersGroups] WHERE [ID] = (SELECT [GroupID] FROM [Users] WHERE [ID] = @userID)", Parameter("@userID", userID));
        }

        public IEnumerable<UsersSecurity> ReadUsersSecurities()
        {
            return ReadEntities<UsersSecurity>("SELECT * FROM [UsersSecurity] ORDER BY [ID]");
        }

        /// <summary>A control is allowed unless the user's right for it is stored with State 0.</summary>
        public bool IsUserSecurityAllowed(string controlName, int userID)
        {
            // Only a stored row with State 0 denies the control. If there is no row, or the row
            // has another State, the count is 0 and the result is true.
            return ReadCount("SELECT COUNT(*) FROM [UsersSecurity] WHERE [UserID] = @userID AND [ControlName] = @controlName AND [State] = 0",
                Parameter("@userID", userID), Parameter("@controlName", controlName)) == 0;
        }

        #endregion

        #region VAT

        public IEnumerable<VATGroup> ReadVATGroups()
        {
            return ReadEntities<VATGroup>("SELECT * FROM [VATGroups] ORDER BY [ID]");
        }

        public VATGroup ReadVATGroupByID(int vatID)
        {
            return ReadEntity<VATGroup>("SELECT * FROM [VATGroups] WHERE [ID] = @vatID", Parameter("@vatID", vatID));
        }

        /// <summary>The VAT rate of the good's tax group, 0 when it has none.</summary>
        public double ReadVATValueByGoodID(int goodID, SqlConnection connection = null, SqlTransaction trans = null)
        {
            // The subquery finds the good's TaxGroup. When the good is missing or its TaxGroup is
            // null, no VAT group matches and ExecuteScalar returns null. A VAT group whose
            // VATValue is null returns DBNull. The caller's connection and transaction are handed
            // to Execute.
            object value = Execute("SELECT [VATValue] FROM [VATGroups] WHERE [ID] = (SELECT [TaxGroup] FROM [Goods] WHERE [ID] = @goodID)",
                cmd => cmd.ExecuteScalar(), connection, trans, Parameter("@goodID", goodID));
            // Null and DBNull both give 0, so a good without a VAT group reads as a rate of 0.
            return value == null || value is DBNull ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public double ReadVATValueByID(int vatID)
        {
            VATGroup group = ReadVATGroupByID(vatID);
            // An unknown ID and a null VATValue both give 0.
            return group == null ? 0 : group.VATValue.GetValueOrDefault();
        }

        /// <summary>The good's tax group, 0 when it has none.</summary>
        public int ReadVATCodeByGoodID(int goodID)
        {
            Good good = ReadGoodByID(goodID);
            // A missing good and a null TaxGroup both give 0.
            return good == null ? 0 : good.TaxGroup.GetValueOrDefault();
        }

        #endregion
    }
}
