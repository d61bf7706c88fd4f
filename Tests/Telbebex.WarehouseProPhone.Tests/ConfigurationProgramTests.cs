/*
 * Tests of configuration program logic that runs without a window: the hourly temporary service
 * password and the texts read from the localization resources.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Telbebex.WarehouseProPhone.Windows.Localization;
using Telbebex.WarehouseProPhone.WPF.App.ViewModels;
using Xunit;

namespace Telbebex.WarehouseProPhone.Tests
{
    /// <summary>The parts of the configuration program that run without WPF.</summary>
    public class ConfigurationProgramTests
    {
        [Fact]
        public void TheTemporaryServicePasswordIsTheHoursDigestInEightDigits()
        {
            string hour, password;
            // Repeats until the hour string is the same before and after the call, so the password
            // and the expected value belong to one hour even at the turn of an hour.
            do
            {
                hour = DateTime.Now.ToString("dd.MM.yyyy HH");
                password = MainWindowViewModel.GetTemporaryServicePassword();
            }
            while (hour != DateTime.Now.ToString("dd.MM.yyyy HH"));

            // The expected value is the MD5 of the hour string's UTF-16 bytes as lowercase hex,
            // keeping only the digits and at most the first eight of them.
            string digits = new string(string.Concat(MD5.Create().ComputeHash(Encoding.Unicode.GetBytes(hour)).Select(b => b.ToString("x2"))).Where(char.IsDigit).ToArray());
            Assert.Equal(digits.Length > 8 ? digits.Substring(0, 8) : digits, password);
        }

        [Fact]
        public void TheTextsComeFromTheEmbeddedLocalizationResources()
        {
            Assert.Equal("Warehouse Pro Phone", LocalizationManager.ResourceManager.GetString("App_ProductName"));
            Assert.Equal("Start service", WPF.App.Localization.MainWindow_btnStartStopService_Start_Text);
        }
    }
}
