/*
 * Abstract base of every entity: it raises the INotifyPropertyChanging and INotifyPropertyChanged
 * events that the entity setters call. It also lists the derived types DataContractSerializer may
 * meet where ObjectBase is declared, such as in the item lists the data manager saves; a type
 * missing from that list cannot be deserialized there.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// Base of every entity: raises the change notifications that LINQ to SQL and the bindings
    /// listen to, and names the entity types that travel as ObjectBase over WCF.
    /// </summary>
    [DataContract()]
    [KnownType(typeof(CashBook))]
    [KnownType(typeof(Configuration))]
    [KnownType(typeof(Currency))]
    [KnownType(typeof(Document))]
    [KnownType(typeof(ECRReceipt))]
    [KnownType(typeof(Good))]
    [KnownType(typeof(GoodsGroup))]
    [KnownType(typeof(LastSalePriceInfo))]
    [KnownType(typeof(LocationItem))]
    [KnownType(typeof(Lot))]
    [KnownType(typeof(Object))]
    [KnownType(typeof(ObjectsGroup))]
    [KnownType(typeof(Operation))]
    [KnownType(typeof(OperationType))]
    [KnownType(typeof(Partner))]
    [KnownType(typeof(PartnersGroup))]
    [KnownType(typeof(Payment))]
    [KnownType(typeof(PaymentType))]
    [KnownType(typeof(PriceRule))]
    [KnownType(typeof(Registration))]
    [KnownType(typeof(Store))]
    [KnownType(typeof(TransformationOperation))]
    [KnownType(typeof(User))]
    [KnownType(typeof(UsersGroup))]
    [KnownType(typeof(UsersSecurity))]
    [KnownType(typeof(VATGroup))]
    public abstract class ObjectBase : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Events are not data members, so handlers are never serialized with an entity.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanging(string propertyName)
        {
            // The null-conditional call reads the handler once, so with no subscribers nothing
            // happens.
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
