/*
 * Tests login and device registration against the encrypted settings file the service reads, using
 * a connection string to loopback port 1. WriteSettings serialises a Settings object with
 * XmlSerializer, encrypts the text with Crypto.AesEncryptor and writes it next to the test
 * binaries. ReadSettings reverses those steps so a test can check what the service saved. Each
 * test writes the settings it needs, calls Authenticate or another service method, and then checks
 * the identity, the fault message, the saved devices or the files on disk. The assembly-wide
 * attribute runs tests one at a time, because they share this file, the trial's registry value and
 * the output folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Serialization;
using Microsoft.Win32;
using Telbebex.WarehouseProPhone.ObjectManagement;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.SqlServerDataManagement;
using Telbebex.WarehouseProPhone.WCF.Services;
using Telbebex.WarehouseProPhone.Windows.Security;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telbebex.WarehouseProPhone.Tests
{
    public class ServiceLoginTests
    {
        /// <summary>
        /// The file sits in the folder of the test binaries, where the service running in the same
        /// process finds it, so each WriteSettings replaces the previous test's settings.
        /// </summary>
        private static readonly string SettingsFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Telbebex.WarehouseProPhone.Security.dat");
        private const string Version = "3.07.012";
        private const string BuildDate = "02/20/2017";

        /// <summary>Writes the settings file as the configuration program does: XmlSerializer, then Crypto.</summary>
        internal static void WriteSettings(string connectionString, params Device[] devices)
        {
            Settings settings = new Settings { ConnectionString = connectionString, Language = Languages.English, AllowedDevices = new List<Device>(devices) };
            using (MemoryStream ms = new MemoryStream())
            {
                new XmlSerializer(typeof(Settings)).Serialize(ms, settings);
                // The stream is rewound after serialising; otherwise the reader would start at the
                // end and encrypt an empty string.
                ms.Position = 0;
                File.WriteAllText(SettingsFilePath, Crypto.AesEncryptor(new StreamReader(ms).ReadToEnd()));
            }
        }

        private static Settings ReadSettings()
        {
            // The decrypted XML text is turned back into UTF-8 bytes for the XmlSerializer,
            // reversing the steps of WriteSettings.
            using (MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Crypto.AesDecryptor(File.ReadAllText(SettingsFilePath)))))
            {
                return (Settings)new XmlSerializer(typeof(Settings)).Deserialize(ms);
            }
        }

        private static IWarehouseProPhoneObjectManager ObjectManager()
        {
            return new WarehouseProPhoneObjectManager(new SqlServerWarehouseProPhoneDataManager("Data Source=127.0.0.1,1", Languages.English));
        }

        [Fact]
        public void LoginInTrialGivesAnIdentityThatIsValidUntilASignedFieldChanges()
        {
            WriteSettings("Data Source=127.0.0.1,1");
            // Object 7 and locked goods group 3 go into the identity, and its signature covers
            // them, as the next steps show.
            UserIdentity identity = new WarehouseProPhoneService().Authenticate(Version, BuildDate, new byte[] { 1, 2, 3 }, "Maker", "Phone", "A", 7, 3, null);

            Assert.True(identity.IsAuthenticated);
            Assert.True(ObjectManager().IsValidIdentity(identity));

            // Changing one signed field after login breaks the signature. The manager's check then
            // fails, and a service call faults with the message checked below.
            identity.LockedGoodsGroupID = null;
            Assert.False(ObjectManager().IsValidIdentity(identity));
            FaultException fault = Assert.Throws<FaultException>(() => new WarehouseProPhoneService().GetSystemCurrentUTCDateTime(identity));
            Assert.Equal("Invalid signature", fault.Message);
        }

        [Fact]
        public void TheServiceReadsAndSavesTheSettingsFileThatCryptoAndXmlSerializerWrite()
        {
            WriteSettings("Data Source=127.0.0.1,1", new Device(new byte[] { 9 }, "Old name", "Maker", "Phone", WorkingMode.Unknown));

            // Device 9 is already registered as 'Old name'. Logging in again with the same ID
            // renames it instead of adding a second entry.
            new WarehouseProPhoneService().Authenticate(Version, BuildDate, new byte[] { 9 }, "Maker", "Phone", "New name", 1, null, null);
            // A device not yet in the file is added under the name B.
            UserIdentity identity = new WarehouseProPhoneService().Authenticate(Version, BuildDate, new byte[] { 4 }, "Maker", "Phone", "B", 1, null, null);
            // ImOnline changes the mode of this device only, so device 9 keeps Unknown.
            new WarehouseProPhoneService().ImOnline(identity);

            Settings saved = ReadSettings();
            Assert.Equal("Data Source=127.0.0.1,1", saved.ConnectionString);
            Assert.Equal(new[] { "New name", "B" }, saved.AllowedDevices.ConvertAll(d => d.DeviceName));
            Assert.Equal(new List<WorkingMode> { WorkingMode.Unknown, WorkingMode.Online }, saved.AllowedDevices.ConvertAll(d => d.Mode));
        }

        /// <summary>
        /// A lower version or an older build date asks for an update, while a higher version is
        /// refused with a different message.
        /// </summary>
        [Theory]
        [InlineData("3.07.011", BuildDate, "Update required")]
        [InlineData("3.07.013", BuildDate, "Version dismatch")]
        [InlineData(Version, "02/19/2017", "Update required")]
        public void AnotherClientVersionOrAnOlderBuildIsRefused(string version, string buildDate, string reason)
        {
            WriteSettings("Data Source=127.0.0.1,1");
            FaultException fault = Assert.Throws<FaultException>(() => new WarehouseProPhoneService().Authenticate(version, buildDate, new byte[] { 1 }, "Maker", "Phone", "A", 1, null, null));
            Assert.Equal(reason, fault.Message);
        }

        [Fact]
        public void ASecondDeviceUnderATakenNameIsRefused()
        {
            // Device 1 already holds the name A, so device 2 is refused even though its ID is new.
            WriteSettings("Data Source=127.0.0.1,1", new Device(new byte[] { 1 }, "A", "Maker", "Phone", WorkingMode.Unknown));
            FaultException fault = Assert.Throws<FaultException>(() => new WarehouseProPhoneService().Authenticate(Version, BuildDate, new byte[] { 2 }, "Maker", "Phone", "A", 1, null, null));
            Assert.Equal("Duplicate device name", fault.Message);
        }

        [Fact]
        public void DevicesBeyondTheNumberOfLicensesAreRefused()
        {
            // The file gets exactly as many devices as there are licenses, so one more device is
            // one too many.
            Device[] devices = new Device[Licensing.GetNumberOfLicenses()];
            for (int i = 0; i < devices.Length; i++)
                devices[i] = new Device(new byte[] { (byte)(100 + i) }, "D" + i, "Maker", "Phone", WorkingMode.Unknown);
            WriteSettings("Data Source=127.0.0.1,1", devices);

            FaultException fault = Assert.Throws<FaultException>(() => new WarehouseProPhoneService().Authenticate(Version, BuildDate, new byte[] { 1 }, "Maker", "Phone", "New", 1, null, null));
            Assert.Equal("Access not allowed", fault.Message);
            // The refused device is not written into the file.
            Assert.Equal(devices.Length, ReadSettings().AllowedDevices.Count);
        }

        [Fact]
        public void AnExpiredTrialRefusesEveryLogin()
        {
            WriteSettings("Data Source=127.0.0.1,1");
            // The license status is 0 before the change and -1 after WriteDefaults(true), which
            // also drops the license count to 0.
            Assert.Equal(0, Licensing.GetLicenseStatus());
            string key = "XSDIP\\" + Licensing.VGUIDS["3.07.012"] + "\\General";
            // The value is saved so the finally block can restore it. The registry key lives
            // outside this run and is seen by later tests and runs.
            object trialStart = Registry.ClassesRoot.OpenSubKey(key).GetValue("Meta1");
            try
            {
                Licensing.WriteDefaults(true);
                Assert.Equal(-1, Licensing.GetLicenseStatus());
                Assert.Equal(0, Licensing.GetNumberOfLicenses());
                FaultException fault = Assert.Throws<FaultException>(() => new WarehouseProPhoneService().Authenticate(Version, BuildDate, new byte[] { 1 }, "Maker", "Phone", "A", 1, null, null));
                Assert.Equal("Access not allowed", fault.Message);
            }
            finally
            {
                // puts back the trial of this run's registry for the tests that follow
                using (RegistryKey general = Registry.ClassesRoot.CreateSubKey(key))
                    general.SetValue("Meta1", trialStart);
            }
        }

        [Fact]
        public void ADeviceErrorReportIsWrittenInTheServiceFolderAndOnlyThere()
        {
            WriteSettings("Data Source=127.0.0.1,1");
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            WarehouseProPhoneService service = new WarehouseProPhoneService();

            // AddException returns true once it has written a report named after the device,
            // followed by a middle part and .txt.
            Assert.True(service.AddException("Boom", "3", "4", "<settings/>", "ReportingDevice"));
            string report = Directory.GetFiles(folder, "ReportingDevice.*.txt").Single();
            Assert.Contains("Exception: Boom", File.ReadAllText(report));
            // Deleting the report lets Single above find exactly one file on the next run.
            File.Delete(report);

            // A device name that climbs out of the folder is refused with false, and the next line
            // checks that nothing was written two levels up.
            Assert.False(service.AddException("Boom", "3", "4", "<settings/>", "../../Escaped"));
            Assert.Empty(Directory.GetFiles(Path.GetFullPath(Path.Combine(folder, "../..")), "Escaped.*"));
        }
    }
}
