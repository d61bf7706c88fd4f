/*
 * Shares one ResourceManager for looking up localized resources embedded in this assembly.
 */
using System.Resources;

namespace Telbebex.WarehouseProPhone.Windows.Localization
{
    public static class LocalizationManager
    {
        /// <summary>
        /// The base name must match the embedded resource name, or lookups throw
        /// MissingManifestResourceException.
        /// </summary>
        public static ResourceManager ResourceManager = new ResourceManager("Telbebex.WarehouseProPhone.Windows.Localization.Localization", typeof(LocalizationManager).Assembly);
    }
}
