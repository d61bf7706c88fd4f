#define WAREHOUSEPRO
#define AIR

namespace Telbebex.WarehouseProPhone.SqlCompactDataManagement
{
    using System;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using Telbebex.WarehouseProPhone.Objects;
    

    public class SqlCompactWarehouseProPhoneDataContext : DataContext
    {
        public Table<CashBook> CashBook;

        public Table<Configuration> Configurations;

        public Table<Currency> Currencies;

        public Table<Good> Goods;

        public Table<GoodsGroup> GoodsGroups;

        public Table<Lot> Lots;

        public Table<Objects.Object> Objects;

        public Table<ObjectsGroup> ObjectsGroups;

        public Table<Operation> Operations;

        public Table<OperationType> OperationTypes;

        public Table<Partner> Partners;

        public Table<PartnersGroup> PartnersGroups;

        public Table<Payment> Payments;

        public Table<PaymentType> PaymentTypes;

        public Table<Registration> Registration;

        public Table<Store> Store; 
			
        public Table<User> Users;

        public Table<UsersGroup> UsersGroups;

        public Table<UsersSecurity> UsersSecurities;

        public Table<VATGroup> VATGroups;

        public Table<PriceRule> PriceRules;

#if AIR
        public Table<ECRReceipt> ECRReceipts;

        public Table<Document> Documents;

        public Table<LastSalePriceInfo> LastSalePriceInfos;
#endif

#if WAREHOUSEPRO
        public Table<OperationItem> OperationItems;

        public Table<LocationItem> LocationItems;
#endif
        
        public SqlCompactWarehouseProPhoneDataContext(IDbConnection connection) : 
                base(connection)
        {
        }
    }
}
