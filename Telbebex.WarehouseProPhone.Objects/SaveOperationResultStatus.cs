namespace Telbebex.WarehouseProPhone.Objects
{
    public enum SaveOperationResultStatus
    {
        /// <summary>
        /// Zero is the default, so an unset status reads as Success.
        /// </summary>
        Success = 0,
        /// <summary>
        /// Not enough quantity for the operation;
        /// </summary>
        NoAvailableQtty = 1
    }
}
