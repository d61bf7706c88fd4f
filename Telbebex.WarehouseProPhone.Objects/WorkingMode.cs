/*
 * Lists four working modes, with Unknown as zero, the enum's default value.
 */
namespace Telbebex.WarehouseProPhone.Objects
{
    public enum WorkingMode
    {
        Unknown = 0,
        Online = 1,
        Offline = 2,
        Sync = 3
    }
}
