namespace Telbebex.WarehouseProPhone.WPF.App.Models
{
    /// <summary>
    /// State of the Windows service as the service control manager reports it (SERVICE_STATUS
    /// dwCurrentState), NotFound when it is not installed, Unknown when it cannot be read.
    /// </summary>
    public enum ServiceState
    {
        Unknown = -1,
        NotFound = 0,
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }
}
