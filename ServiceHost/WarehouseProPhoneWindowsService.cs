/*
 * Windows service that opens a WCF host for WarehouseProPhoneService when started and closes it
 * when stopped; the endpoints come from the configuration file.
 */
using System.ServiceModel;
using System.ServiceProcess;

namespace Telbebex.WarehouseProPhone.WCF.Services
{
    /// <summary>
    /// The Windows service that hosts WarehouseProPhoneService with the endpoints of its .config.
    /// </summary>
    public class WarehouseProPhoneWindowsService : ServiceBase
    {
        private ServiceHost serviceHost;

        public WarehouseProPhoneWindowsService()
        {
            ServiceName = "WarehouseProPhoneService";
        }

        public static void Main()
        {
            Run(new WarehouseProPhoneWindowsService());
        }

        protected override void OnStart(string[] args)
        {
            serviceHost = new ServiceHost(typeof(WarehouseProPhoneService));
            serviceHost.Open();
        }

        protected override void OnStop()
        {
            // The null check makes a stop without a successful start harmless, and clearing the
            // field lets a later start open a fresh host.
            if (serviceHost != null)
            {
                serviceHost.Close();
                serviceHost = null;
            }
        }
    }
}
