namespace Telbebex.WarehouseProPhone
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Security.Cryptography;
    using System.Text;
    using Microsoft.Win32;
    using Telbebex.WarehouseProPhone.Windows.Security;

    /// <summary>
    /// Licence and trial check of the service and the configuration program. A machine is in
    /// trial (0) from its first check until the trial period ends (-1 after). A licence (1) is
    /// granted only by a licence number from the vendor, and this build accepts none.
    /// </summary>
    public static class Licensing
    {
        private const int TrialDays = 30;
        private const int TrialLicenses = 5;
        private const string SerialAlphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        /// <summary>Registry sub key of each version's licence data.</summary>
        public static readonly Dictionary<string, string> VGUIDS = new Dictionary<string, string>
        {
            { "3.07.012", "{5D0C7A8E-3F61-4B8C-9E27-1A4F6B2D9C30}" }
        };

        /// <summary>Hourly check of a hardware key. This build has none, so it never runs.</summary>
        public static readonly System.Timers.Timer hkTimer = new System.Timers.Timer(3600000) { AutoReset = false };

        private static RegistryKey OpenGeneralKey()
        {
            return Registry.ClassesRoot.CreateSubKey("XSDIP" + (VGUIDS.ContainsKey("3.07.012") ? "\\" + VGUIDS["3.07.012"] : string.Empty) + "\\General");
        }

        /// <summary>Returns the licence status: 1 licensed, 0 trial, -1 trial expired.</summary>
        public static int GetLicenseStatus()
        {
            string registration = string.Empty;
            return GetLicenseStatus(ref registration);
        }

        /// <summary>Returns the licence status and gives the machine's registration code.</summary>
        public static int GetLicenseStatus(ref string registration)
        {
            registration = GetRegistrationCode();
            string stored;
            using (RegistryKey key = OpenGeneralKey())
            {
                stored = (string)key.GetValue("Meta1");
            }

            if (stored == null)
            {
                WriteDefaults(false);
                return 0;
            }

            DateTime trialStart = DateTime.ParseExact(Crypto.AesDecryptor(stored), "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return DateTime.UtcNow < trialStart.AddDays(TrialDays) ? 0 : -1;
        }

        /// <summary>Returns how many devices may connect: the trial's number, none once it has expired.</summary>
        public static int GetNumberOfLicenses()
        {
            return GetLicenseStatus() == 0 ? TrialLicenses : 0;
        }

        /// <summary>
        /// Writes the licence data of a machine without a licence. The trial starts now, or has
        /// already ended when trialUsed is true (after a licence was removed).
        /// </summary>
        public static void WriteDefaults(bool trialUsed)
        {
            DateTime trialStart = trialUsed ? DateTime.UtcNow.AddDays(-TrialDays) : DateTime.UtcNow;
            using (RegistryKey key = OpenGeneralKey())
            {
                key.SetValue("Meta1", Crypto.AesEncryptor(trialStart.ToString("o", CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Makes the 25 character number that the user sends to the vendor: the product serial
        /// from a registration code, or the removal code of a licence.
        /// </summary>
        public static string GenTN(string registration, bool newRegistration)
        {
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(registration + "|" + newRegistration + "|" + Environment.MachineName));
            }

            StringBuilder result = new StringBuilder();
            for (int i = 0; i < 25; i++)
                result.Append(SerialAlphabet[hash[i] % SerialAlphabet.Length]);

            return result.ToString();
        }

        /// <summary>
        /// Registers the licence number that the vendor gave for the product serial. This build
        /// holds no key to check one with, so it accepts none and the licence status stays as it is.
        /// </summary>
        public static bool RegisterLicense(string serialNumber, string licenseNumber)
        {
            return false;
        }

        private static string GetRegistrationCode()
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                return BitConverter.ToString(hash, 0, 4).Replace("-", string.Empty);
            }
        }
    }
}
