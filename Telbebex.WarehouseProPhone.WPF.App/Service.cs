namespace Telbebex.WarehouseProPhone.WPF.App
{
    /// <summary>
    /// Indicates the severity of an error if a service fails to start. This value is
    /// provided by the application that runs the service, and it determines the action taken
    /// by the service control manager at startup.
    /// </summary>
    public enum ServiceError
    {
        /// <summary>
        /// Specifies that the startup program ignores the error and proceeds with the operation.
        /// </summary>
        Ignore = 0x00000000,

        /// <summary>
        /// Specifies that the startup program logs the error in the event log but continues the operation.
        /// </summary>
        Normal = 0x00000001,

        /// <summary>
        /// Specifies that the startup program logs the error in the event log. If the last-known good
        /// configuration is being started, the startup operation continues. Otherwise, the system is restarted
        /// with the last-known good configuration.
        /// </summary>
        Severe = 0x00000002,

        /// <summary>
        /// Specifies that the startup program logs the error in the event log, if possible. If the last-known good
        /// configuration is being started, the startup operation fails. Otherwise, the system is restarted
        /// with the last-known good configuration.
        /// </summary>
        Critical = 0x00000003
    }

    /// <summary>
    /// Indicates when to start a service.
    /// </summary>
    public enum ServiceBootFlag
    {
        /// <summary>
        /// Specifies a device driver started by the operating system loader. This value is valid only for driver services.
        /// </summary>
        Start = 0x00000000,

        /// <summary>
        /// Specifies a device driver started by the IoInitSystem function. This value is valid only for driver services.
        /// </summary>
        SystemStart = 0x00000001,

        /// <summary>
        /// Specifies a service to be started automatically by the service control manager during system startup.
        /// </summary>
        AutoStart = 0x00000002,

        /// <summary>
        /// Specifies a service to be started by the service control manager when a process calls the StartService function.
        /// </summary>
        DemandStart = 0x00000003,

        /// <summary>
        /// Specifies a service that can no longer be started.
        /// </summary>
        Disabled = 0x00000004
    }
}
