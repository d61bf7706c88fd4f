/*
 * Lists six lot methods with fixed integer values from zero to five.
 */
namespace Telbebex.WarehouseProPhone.Objects
{
    public enum LotMethods
    {
        AveragePrice = 0,
        LastDeliveryPrice = 1,
        FIFO = 2,
        LIFO = 3,
        FreeChoice = 4,
        FEFO = 5
    }
}
