/*
 * Wraps the advapi32 service control manager calls so the program can install, start, stop, delete
 * and query a Windows service by name. Each public method opens the manager, opens or creates the
 * service, does its work and closes both handles in finally blocks, the service handle first.
 * WithService carries that pattern for most methods and reports a missing service as false. Other
 * failures become a Win32Exception built from the last Win32 error. Start and stop calls block the
 * calling thread for up to 30 seconds each.
 */
namespace Telbebex.WarehouseProPhone.WPF.App
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Telbebex.WarehouseProPhone.WPF.App.Models;

    /// <summary>
    /// Installs, starts, stops, removes and reads the state of a Windows service through the
    /// service control manager (advapi32). A failed call throws a Win32Exception.
    /// </summary>
    public static class ServiceInstaller
    {
        /// <summary>
        /// Win32 access rights, service type, control code and error codes, with the values the
        /// service control manager API defines.
        /// </summary>
        private const int ScManagerAllAccess = 0x000F003F;
        private const int ServiceAllAccess = 0x000F01FF;
        private const int ServiceQueryStatus = 0x0004;
        private const int ServiceWin32OwnProcess = 0x00000010;
        private const int ServiceControlStop = 0x00000001;
        private const int ErrorServiceDoesNotExist = 1060;
        private const int ErrorServiceAlreadyRunning = 1056;

        /// <summary>
        /// Mirrors SERVICE_STATUS field by field, in order. CurrentState carries values 1 to 7 that
        /// match ServiceState one to one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct ServiceStatus
        {
            public int ServiceType;
            public int CurrentState;
            public int ControlsAccepted;
            public int Win32ExitCode;
            public int ServiceSpecificExitCode;
            public int CheckPoint;
            public int WaitHint;
        }

        [DllImport("advapi32.dll", EntryPoint = "OpenSCManagerW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr OpenSCManager(string machineName, string databaseName, int desiredAccess);

        [DllImport("advapi32.dll", EntryPoint = "OpenServiceW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr OpenService(IntPtr scManager, string serviceName, int desiredAccess);

        [DllImport("advapi32.dll", EntryPoint = "CreateServiceW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateService(IntPtr scManager, string serviceName, string displayName, int desiredAccess, int serviceType,
            ServiceBootFlag startType, ServiceError errorControl, string binaryPathName, string loadOrderGroup, IntPtr tagId, string dependencies,
            string serviceStartName, string password);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool CloseServiceHandle(IntPtr handle);

        [DllImport("advapi32.dll", EntryPoint = "StartServiceW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool StartService(IntPtr service, int numServiceArgs, string[] serviceArgs);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool ControlService(IntPtr service, int control, ref ServiceStatus status);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool QueryServiceStatus(IntPtr service, ref ServiceStatus status);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool DeleteService(IntPtr service);

        private static IntPtr OpenManager()
        {
            IntPtr manager = OpenSCManager(null, null, ScManagerAllAccess);
            if (manager == IntPtr.Zero)
                throw new Win32Exception(Marshal.GetLastWin32Error());
            return manager;
        }

        /// <summary>Runs the action on the opened service; false when it is not installed.</summary>
        private static bool WithService(string serviceName, int access, Action<IntPtr> action)
        {
            // OpenManager throws on failure, so the outer finally only ever runs with a valid
            // manager handle.
            IntPtr manager = OpenManager();
            try
            {
                IntPtr service = OpenService(manager, serviceName, access);
                if (service == IntPtr.Zero)
                {
                    // The error is read at once, before CloseServiceHandle in the finally can
                    // overwrite it.
                    int error = Marshal.GetLastWin32Error();
                    if (error == ErrorServiceDoesNotExist)
                        return false;
                    throw new Win32Exception(error);
                }
                try
                {
                    action(service);
                    return true;
                }
                finally
                {
                    CloseServiceHandle(service);
                }
            }
            finally
            {
                CloseServiceHandle(manager);
            }
        }

        public static bool ServiceIsInstalled(string serviceName)
        {
            return WithService(serviceName, ServiceQueryStatus, service => { });
        }

        public static ServiceState GetServiceStatus(string serviceName)
        {
            // Starts as NotFound, which stays when WithService returns false without running the
            // lambda. Any Win32Exception, such as one from opening the manager, turns into Unknown
            // instead of escaping.
            ServiceState state = ServiceState.NotFound;
            try
            {
                WithService(serviceName, ServiceQueryStatus, service =>
                {
                    ServiceStatus status = new ServiceStatus();
                    // The raw state is cast straight to ServiceState; for example, 4 becomes
                    // Running.
                    state = QueryServiceStatus(service, ref status) ? (ServiceState)status.CurrentState : ServiceState.Unknown;
                });
            }
            catch (Win32Exception)
            {
                state = ServiceState.Unknown;
            }
            return state;
        }

        /// <summary>Installs the program as a service that starts with Windows, then starts it.</summary>
        public static void InstallAndStart(string serviceName, string displayName, string fileName)
        {
            IntPtr manager = OpenManager();
            try
            {
                // An installed service is reused as it is, so calling this again only starts it.
                // CreateService runs only when the open fails, for any reason.
                IntPtr service = OpenService(manager, serviceName, ServiceAllAccess);
                // The path is quoted so that a folder with spaces is not split into program and
                // arguments. The null account makes the service run as LocalSystem.
                if (service == IntPtr.Zero)
                    service = CreateService(manager, serviceName, displayName, ServiceAllAccess, ServiceWin32OwnProcess, ServiceBootFlag.AutoStart,
                        ServiceError.Normal, "\"" + fileName + "\"", null, IntPtr.Zero, null, null, null);
                if (service == IntPtr.Zero)
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                try
                {
                    Start(service);
                }
                finally
                {
                    CloseServiceHandle(service);
                }
            }
            finally
            {
                CloseServiceHandle(manager);
            }
        }

        public static void StartService(string serviceName)
        {
            // A missing service becomes the same exception type the other failures throw, with
            // code 1060.
            if (!WithService(serviceName, ServiceAllAccess, Start))
                throw new Win32Exception(ErrorServiceDoesNotExist);
        }

        public static void StopService(string serviceName)
        {
            // The result of WithService is dropped, so stopping a service that is not installed
            // does nothing.
            WithService(serviceName, ServiceAllAccess, Stop);
        }

        /// <summary>Stops the service and removes it.</summary>
        public static void Uninstall(string serviceName)
        {
            WithService(serviceName, ServiceAllAccess, service =>
            {
                // When the service is already stopped, the stop request fails quietly and deletion
                // goes ahead.
                Stop(service);
                if (!DeleteService(service))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
            });
        }

        private static void Start(IntPtr service)
        {
            // An already running service counts as started. It still goes on to WaitFor, which
            // then returns at once.
            if (!StartService(service, 0, null) && Marshal.GetLastWin32Error() != ErrorServiceAlreadyRunning)
                throw new Win32Exception(Marshal.GetLastWin32Error());
            WaitFor(service, ServiceState.Running);
        }

        private static void Stop(IntPtr service)
        {
            ServiceStatus status = new ServiceStatus();
            // Waits only when the stop request was accepted; a refused request returns without an
            // error.
            if (ControlService(service, ServiceControlStop, ref status))
                WaitFor(service, ServiceState.Stopped);
        }

        /// <summary>Waits up to 30 seconds for the service to leave its pending state.</summary>
        private static void WaitFor(IntPtr service, ServiceState wanted)
        {
            ServiceStatus status = new ServiceStatus();
            // Ends on reaching the wanted state, on a failed query, or after 60 half-second
            // sleeps. For example, a service that reaches Running after 1.2 s is seen on the
            // fourth query, after three sleeps. A timeout returns without an error.
            for (int i = 0; i < 60 && QueryServiceStatus(service, ref status) && (ServiceState)status.CurrentState != wanted; i++)
                Thread.Sleep(500);
        }
    }
}
