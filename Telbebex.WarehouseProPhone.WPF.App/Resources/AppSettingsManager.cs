namespace Telbebex.WarehouseProPhone.WPF.App.Resources
{
    using System.Globalization;
    using Telbebex.WarehouseProPhone.Objects;

    /// <summary>
    /// Settings of the configuration program itself: the Windows service it manages, the port from
    /// the service's .config, and the language chosen for its texts.
    /// </summary>
    public static class AppSettingsManager
    {
        /// <summary>The service program that sits beside the configuration program.</summary>
        public const string ServiceFileName = "Telbebex.WarehouseProPhone.WCF.ServiceHost.exe";

        public static string ServiceName { get; set; } = "WarehouseProPhoneService";

        public static int ServicePort { get; set; } = 8732;

        public static Languages SelectedLanguage { get; set; }

        public static CultureInfo CurrentCulture
        {
            get
            {
                switch (SelectedLanguage)
                {
                    case Languages.Bulgarian: return new CultureInfo("bg-BG");
                    case Languages.Russian: return new CultureInfo("ru-RU");
                    case Languages.Romanian: return new CultureInfo("ro-RO");
                    case Languages.Ukrainian: return new CultureInfo("uk-UA");
                    case Languages.Armenian: return new CultureInfo("hy-AM");
                    case Languages.Greek: return new CultureInfo("el-GR");
                    default: return new CultureInfo("en-US");
                }
            }
        }
    }
}
