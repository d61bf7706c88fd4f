using System;
using System.ServiceModel;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.WCF.Services;

namespace Telbebex.WarehouseProPhone.ExampleClient
{
    /// <summary>
    /// Plays a phone's part against a running service: asks its version, logs in device A, then
    /// tries a second device under A's name and a client of another version.
    /// Usage: Telbebex.WarehouseProPhone.ExampleClient.exe [service address]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://localhost:8732/WarehouseProPhoneService/";
            BasicHttpBinding binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            ChannelFactory<IWarehouseProPhoneService> factory = new ChannelFactory<IWarehouseProPhoneService>(binding, new EndpointAddress(address));
            IWarehouseProPhoneService service = factory.CreateChannel();

            string version = service.GetServiceVersion();
            Console.WriteLine("Version: " + version);
            string[] parts = version.Split(' ');

            Call("Login of device A", () => service.Authenticate(parts[0], parts[1], new byte[] { 1, 2, 3 }, "Maker", "Phone", "A", 1, null, null));
            Call("Login of another device named A", () => service.Authenticate(parts[0], parts[1], new byte[] { 4, 5, 6 }, "Maker", "Phone", "A", 1, null, null));
            Call("Login with client version 3.07.011", () => service.Authenticate("3.07.011", parts[1], new byte[] { 1, 2, 3 }, "Maker", "Phone", "A", 1, null, null));
            Call("Login with client version 3.07.013", () => service.Authenticate("3.07.013", parts[1], new byte[] { 1, 2, 3 }, "Maker", "Phone", "A", 1, null, null));

            factory.Close();
            return 0;
        }

        private static void Call(string what, Func<UserIdentity> login)
        {
            try
            {
                UserIdentity identity = login();
                Console.WriteLine(what + ": logged in, object " + identity.SelectedObjectID + ", signed " + !string.IsNullOrEmpty(identity.Signature));
            }
            catch (FaultException ex)
            {
                Console.WriteLine(what + ": " + ex.Message);
            }
        }
    }
}
