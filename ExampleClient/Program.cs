/*
 * Console client that talks to the phone service over basic HTTP. Main builds a channel, prints
 * the service version, then sends four logins through Call, which prints each outcome and turns a
 * service fault into null. Only the first login's identity is kept; when it succeeded,
 * ReadWarehouse uses it for a series of reads and finally changes its object to see whether the
 * service still accepts it. Faults are printed step by step, so one refused call does not stop the
 * run.
 */
using System;
using System.Linq;
using System.ServiceModel;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.WCF.Services;

namespace Telbebex.WarehouseProPhone.ExampleClient
{
    /// <summary>
    /// Plays a phone's part against a running service: asks its version, logs in device A, then
    /// reads the warehouse data as a phone does, then tries the same identity for another object,
    /// a second device under A's name and a client of another version.
    /// Usage: Telbebex.WarehouseProPhone.ExampleClient.exe [service address]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The first argument, when given, replaces the local default address.
            string address = args.Length > 0 ? args[0] : "http://localhost:8732/WarehouseProPhoneService/";
            // Raising MaxReceivedMessageSize lets large replies, such as the full download and its
            // data parts, pass the binding's default size limit.
            BasicHttpBinding binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            ChannelFactory<IWarehouseProPhoneService> factory = new ChannelFactory<IWarehouseProPhoneService>(binding, new EndpointAddress(address));
            IWarehouseProPhoneService service = factory.CreateChannel();

            string version = service.GetServiceVersion();
            Console.WriteLine("Version: " + version);
            // The first two space-separated parts of the version are sent back as the client's own
            // values. A version without a space leaves one part, and parts[1] then throws
            // IndexOutOfRangeException, which Call does not catch.
            string[] parts = version.Split(' ');

            // Only this identity is kept. The next logins reuse name A with another device ID,
            // then replace the first argument with fixed version strings, and their results are
            // only printed.
            UserIdentity identity = Call("Login of device A", () => service.Authenticate(parts[0], parts[1], new byte[] { 1, 2, 3 }, "Maker", "Phone", "A", 1, null, null));
            Call("Login of another device named A", () => service.Authenticate(parts[0], parts[1], new byte[] { 4, 5, 6 }, "Maker", "Phone", "A", 1, null, null));
            Call("Login with client version 3.07.011", () => service.Authenticate("3.07.011", parts[1], new byte[] { 1, 2, 3 }, "Maker", "Phone", "A", 1, null, null));
            Call("Login with client version 3.07.013", () => service.Authenticate("3.07.013", parts[1], new byte[] { 1, 2, 3 }, "Maker", "Phone", "A", 1, null, null));

            if (identity != null)
                ReadWarehouse(service, identity);

            factory.Close();
            return 0;
        }

        /// <summary>
        /// Returns null on a FaultException so Main can go on, while other exceptions still end the
        /// program. Signed is true when the identity carries a non-empty Signature.
        /// </summary>
        private static UserIdentity Call(string what, Func<UserIdentity> login)
        {
            try
            {
                UserIdentity identity = login();
                Console.WriteLine(what + ": logged in, object " + identity.SelectedObjectID + ", signed " + !string.IsNullOrEmpty(identity.Signature));
                return identity;
            }
            catch (FaultException ex)
            {
                Console.WriteLine(what + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>What a phone reads of the warehouse once logged in.</summary>
        private static void ReadWarehouse(IWarehouseProPhoneService service, UserIdentity identity)
        {
            try
            {
                Console.WriteLine("Full download: " + string.Join(", ", service.SyncPhoneData(identity, 2, false, false, false)
                    .GroupBy(item => item.GetType().Name).OrderBy(g => g.Key).Select(g => g.Count() + " " + g.Key)));
                string fileName = service.PreparePhoneData(identity, 2, false, false, false);
                long length = -1;
                // Polls every 100 ms, at most 300 times (about 30 seconds), until the prepared
                // file reports a length of zero or more.
                for (int i = 0; i < 300 && length < 0; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    length = service.GetPhoneDataLength(identity, fileName);
                }
                // Rounds up to whole 8192-byte parts: 20000 bytes give (20000 + 8191) / 8192 = 3
                // parts, and a length still at -1 gives 8190 / 8192 = 0 parts and an empty file.
                int partCount = (int)((length + 8191) / 8192);
                // Parts are requested in order 0, 1, 2 and so on, and joined before the file is
                // written to the working directory.
                System.IO.File.WriteAllBytes("PhoneData.sdf", Enumerable.Range(0, partCount).SelectMany(part => service.GetPhoneData(identity, fileName, part, 8192)).ToArray());
                Console.WriteLine("Download file: " + length + " bytes in " + partCount + " parts of 8192, saved as PhoneData.sdf");
                Console.WriteLine("Goods, first page of 2: " + string.Join(", ", service.GetGoods(identity, 0, 2).Select(g => g.Code + " " + g.Name)));
                Good good = service.GetGoodByID(identity, 1);
                Console.WriteLine("Good 1: " + (good == null ? "none" : good.Name));
                Console.WriteLine("Goods with code 1: " + service.GetGoodsCountByCode(identity, "1"));
                Console.WriteLine("Stock of good 1: " + service.GetGoodAvailableQuantity(identity, 1));
                Console.WriteLine("Next sale number: " + service.GetSupposedMaxAcctByOperTypeAndObjectID(identity, (int)OperationTypes.Sale));
                Console.WriteLine("Last sale price of good 1 to partner 1: " + service.GetLastSalePrice(identity, 1, 1));
                Console.WriteLine("Duty of partner 1: " + service.GetPartnerDuty(identity, 1));
            }
            catch (FaultException ex)
            {
                // The first fault skips every read after it in this block.
                Console.WriteLine("Warehouse data: " + ex.Message);
            }

            try
            {
                // Changes the kept identity itself, then makes a plain call to learn whether the
                // service accepts the changed object.
                identity.SelectedObjectID++;
                service.GetSystemCurrentUTCDateTime(identity);
                Console.WriteLine("Call with another object: accepted");
            }
            catch (FaultException ex)
            {
                Console.WriteLine("Call with another object: " + ex.Message);
            }
        }
    }
}
