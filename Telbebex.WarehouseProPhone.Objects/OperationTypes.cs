/*
 * Maps operation kinds to fixed, non-sequential integer codes listed out of numeric order, so each
 * value must stay as written.
 */
namespace Telbebex.WarehouseProPhone.Objects
{
    public enum OperationTypes
    {
        Sale = 2,
        Inventory = 4,
        Order = 19,
        Delivery = 1,
        CreditNote = 27,
        DebitNote = 26,
        Refund = 34,
        WarrantyCard = 28,
        Invoice = 101,
        AdvancePayment = 36,
        TransferOut = 8,
        TransferIn = 7
    }
}
