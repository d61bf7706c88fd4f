/*
 * Wraps a LINQ to SQL data context around a SQL Server Compact connection that the constructor
 * builds with size limits added to the caller's connection string. CreateDatabase builds the
 * schema and three Operation indexes only when the database file is missing. Insert sorts a mixed
 * list of objects by runtime type and writes each type's batch to its table in a fixed order.
 * DisposeDataContext releases the context and closes the connection. After that, the context field
 * is null, so CreateDatabase and Insert return without doing anything, and the constructor is the
 * only place that creates a new context.
 */
namespace Telbebex.WarehouseProPhone.Windows.SQLCompactDataManagement
{
    using System.Data.SqlServerCe;
    using SqlCompactDataManagement;
    using Telbebex.WarehouseProPhone.Objects;
    using System.Collections.Generic;
    using Telbebex.WarehouseProPhone.DataManagement;
    using System.Linq;

    /// <summary>
    /// Manages the command that executes in SQL server
    /// </summary>
    public class SqlCompactWarehouseProPhoneDataManager : IWarehouseProPhoneCEDataManager
    {
        /// <summary>
        /// Store the instance of the database context
        /// </summary>
        private SqlCompactWarehouseProPhoneDataContext dataContext;

        /// <summary>
        /// Stores the attached data base connection
        /// </summary>
        private SqlCeConnection connection;

        #region IDataManager Members


        #region IWarehouseProPhoneCEDataManager Members

        /// <summary>
        /// Creates the database of the project
        /// </summary>
        public void CreateDatabase()
        {
            // Creation runs only when a context exists and the database does not. An existing
            // database is left as it is, so later mapping changes are not applied to it.
            if ((this.dataContext != null) && !this.dataContext.DatabaseExists())
            {
                this.dataContext.CreateDatabase();
                // These commands must come after CreateDatabase because the Operation table exists
                // only once the mapped schema has been created. ExecuteCommand sends each
                // statement straight to the database.
                this.dataContext.ExecuteCommand("CREATE INDEX operation_GoodID ON Operation (GoodID)");
                this.dataContext.ExecuteCommand("CREATE INDEX operation_PartnerID ON Operation (PartnerID)");
                this.dataContext.ExecuteCommand("CREATE INDEX operation_Date ON Operation (Date)");

                this.dataContext.SubmitChanges();
            }
        }

        /// <summary>
        /// Disposed all object used by the current data management class
        /// </summary>
        public void DisposeDataContext()
        {
            // The null check lets a repeated call skip disposing the context again.
            if (this.dataContext != null)
            {
                this.dataContext.Dispose();
                // Clearing the field is what makes later CreateDatabase and Insert calls do
                // nothing.
                this.dataContext = null;
            }

            // The connection field is set in the constructor and never cleared, so it is not null
            // here. Any exception from Close is swallowed, so disposal always finishes without
            // throwing.
            if (this.connection.State != System.Data.ConnectionState.Closed)
            {
                try
                {
                    this.connection.Close();
                }
                catch { }
            }
        }

        /// <summary>
        /// Insert the specified objcts into the data base
        /// </summary>
        /// <param name="objects">The list of objects that must be inserted</param>
        public void Insert(IEnumerable<ObjectBase> objects)
        {
            // With no context, for example after DisposeDataContext, the objects are silently not
            // inserted.
            if (this.dataContext == null)
            {
                return;
            }

            // OfType keeps the items whose runtime type is Configuration or derives from it. The
            // query is lazy, so Count walks the whole input once and InsertAllOnSubmit walks it
            // again. Each type block below therefore costs two passes over objects.
            var configurationsToInsert = objects.OfType<Configuration>();
            if (configurationsToInsert.Count() > 0)
            {
                this.dataContext.Configurations.InsertAllOnSubmit(configurationsToInsert);
                // Table.Context is this same dataContext, so each block commits its own batch
                // before the next type is queued. If a later block throws, the types already
                // submitted stay written.
                this.dataContext.Configurations.Context.SubmitChanges();
            }

            var currenciesToInsert = objects.OfType<Currency>();
            if (currenciesToInsert.Count() > 0)
            {
                this.dataContext.Currencies.InsertAllOnSubmit(currenciesToInsert);
                this.dataContext.Currencies.Context.SubmitChanges();
            }

            // The blocks run in this fixed order: Configuration, Currency, Good, GoodsGroup, Lot,
            // Object, ObjectsGroup, Operation, OperationType, Partner, PartnersGroup, Payment,
            // PaymentType, PriceRule, Registration, Store, User, UsersGroup, UsersSecurity,
            // VATGroup, Document, LastSalePriceInfo. Moving a block changes which rows already
            // exist when the next batch is written.
            var goodsToInsert = objects.OfType<Good>();
            if (goodsToInsert.Count() > 0)
            {
                this.dataContext.Goods.InsertAllOnSubmit(goodsToInsert);
                this.dataContext.Goods.Context.SubmitChanges();
            }

            var goodsGroupToInsert = objects.OfType<GoodsGroup>();
            if (goodsGroupToInsert.Count() > 0)
            {
                this.dataContext.GoodsGroups.InsertAllOnSubmit(goodsGroupToInsert);
                this.dataContext.GoodsGroups.Context.SubmitChanges();
            }

            var lotsToInsert = objects.OfType<Lot>();
            if (lotsToInsert.Count() > 0)
            {
                this.dataContext.Lots.InsertAllOnSubmit(lotsToInsert);
                this.dataContext.Lots.Context.SubmitChanges();
            }

            // Objects.Object is qualified because a bare Object would name System.Object; this
            // block matches only the warehouse Object type.
            var objectsToInsert = objects.OfType<Objects.Object>();
            if (objectsToInsert.Count() > 0)
            {
                this.dataContext.Objects.InsertAllOnSubmit(objectsToInsert);
                this.dataContext.Objects.Context.SubmitChanges();
            }

            var objectsGroupsToInsert = objects.OfType<ObjectsGroup>();
            if (objectsGroupsToInsert.Count() > 0)
            {
                this.dataContext.ObjectsGroups.InsertAllOnSubmit(objectsGroupsToInsert);
                this.dataContext.ObjectsGroups.Context.SubmitChanges();
            }

            var operationsToInsert = objects.OfType<Operation>();
            if (operationsToInsert.Count() > 0)
            {
                this.dataContext.Operations.InsertAllOnSubmit(operationsToInsert);
                this.dataContext.Operations.Context.SubmitChanges();
            }

            var operationTypesToInsert = objects.OfType<OperationType>();
            if (operationTypesToInsert.Count() > 0)
            {
                this.dataContext.OperationTypes.InsertAllOnSubmit(operationTypesToInsert);
                this.dataContext.OperationTypes.Context.SubmitChanges();
            }

            var partnersToInsert = objects.OfType<Partner>();
            if (partnersToInsert.Count() > 0)
            {
                this.dataContext.Partners.InsertAllOnSubmit(partnersToInsert);
                this.dataContext.Partners.Context.SubmitChanges();
            }

            var partnersGroupsToInsert = objects.OfType<PartnersGroup>();
            if (partnersGroupsToInsert.Count() > 0)
            {
                this.dataContext.PartnersGroups.InsertAllOnSubmit(partnersGroupsToInsert);
                this.dataContext.PartnersGroups.Context.SubmitChanges();
            }

            var paymentsToInsert = objects.OfType<Payment>();
            if (paymentsToInsert.Count() > 0)
            {
                this.dataContext.Payments.InsertAllOnSubmit(paymentsToInsert);
                this.dataContext.Payments.Context.SubmitChanges();
            }

            var paymentTypesToInsert = objects.OfType<PaymentType>();
            if (paymentTypesToInsert.Count() > 0)
            {
                this.dataContext.PaymentTypes.InsertAllOnSubmit(paymentTypesToInsert);
                this.dataContext.PaymentTypes.Context.SubmitChanges();
            }

            var priceRulesToInsert = objects.OfType<PriceRule>();
            if (priceRulesToInsert.Count() > 0)
            {
                this.dataContext.PriceRules.InsertAllOnSubmit(priceRulesToInsert);
                this.dataContext.PriceRules.Context.SubmitChanges();
            }

            var registrationsToInsert = objects.OfType<Registration>();
            if (registrationsToInsert.Count() > 0)
            {
                this.dataContext.Registration.InsertAllOnSubmit(registrationsToInsert);
                this.dataContext.Registration.Context.SubmitChanges();
            }

            var storesToInsert = objects.OfType<Store>();
            if (storesToInsert.Count() > 0)
            {
                this.dataContext.Store.InsertAllOnSubmit(storesToInsert);
                this.dataContext.Store.Context.SubmitChanges();
            }

            var usersToInsert = objects.OfType<User>();
            if (usersToInsert.Count() > 0)
            {
                this.dataContext.Users.InsertAllOnSubmit(usersToInsert);
                this.dataContext.Users.Context.SubmitChanges();
            }

            var usersGroupsToInsert = objects.OfType<UsersGroup>();
            if (usersGroupsToInsert.Count() > 0)
            {
                this.dataContext.UsersGroups.InsertAllOnSubmit(usersGroupsToInsert);
                this.dataContext.UsersGroups.Context.SubmitChanges();
            }

            var usersSecuritiesToInsert = objects.OfType<UsersSecurity>();
            if (usersSecuritiesToInsert.Count() > 0)
            {
                this.dataContext.UsersSecurities.InsertAllOnSubmit(usersSecuritiesToInsert);
                this.dataContext.UsersSecurities.Context.SubmitChanges();
            }

            var vatGroupsToInsert = objects.OfType<VATGroup>();
            if (vatGroupsToInsert.Count() > 0)
            {
                this.dataContext.VATGroups.InsertAllOnSubmit(vatGroupsToInsert);
                this.dataContext.VATGroups.Context.SubmitChanges();
            }

            // The Documents and LastSalePriceInfos tables exist on the context only because AIR is
            // defined there. Objects of types with no block here, such as CashBook, ECRReceipt,
            // OperationItem or LocationItem, are passed over without being inserted.
            var documentsToInsert = objects.OfType<Document>();
            if (documentsToInsert.Count() > 0)
            {
                this.dataContext.Documents.InsertAllOnSubmit(documentsToInsert);
                this.dataContext.Documents.Context.SubmitChanges();
            }

            var lastSalePriceInfosToInsert = objects.OfType<LastSalePriceInfo>();
            if (lastSalePriceInfosToInsert.Count() > 0)
            {
                this.dataContext.LastSalePriceInfos.InsertAllOnSubmit(lastSalePriceInfosToInsert);
                this.dataContext.LastSalePriceInfos.Context.SubmitChanges();
            }
        }

        #endregion

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlCompactWarehouseProPhoneDataManager"/> class
        /// </summary>
        /// <param name="connectionString">The connection string to the database</param>
        public SqlCompactWarehouseProPhoneDataManager(string connectionString)
        {
            this.connection = new SqlCeConnection();
            // Size settings are appended to the caller's string. For example, "Data Source=a.sdf"
            // becomes "Data Source=a.sdf; Max Database Size = 256; Max Buffer Size = 1024; Temp
            // File Max Size = 256". SQL Server Compact reads the database and temp file limits in
            // megabytes and the buffer size in kilobytes.
            this.connection.ConnectionString = string.Format("{0}; Max Database Size = {1}; Max Buffer Size = {2}; Temp File Max Size = {3}", connectionString, 256, 1024, 256);
            // The connection is handed over unopened. LINQ to SQL opens a closed connection when a
            // query or submit needs it and closes it again afterwards.
            this.dataContext = new SqlCompactWarehouseProPhoneDataContext(this.connection);
        }

        #endregion
    }
}
