using System;
using System.Windows;

namespace Telbebex.WarehouseProPhone.WPF.App.ViewModels.LicensingUserControlsViewModels
{
    public partial class LicenseProductUCViewModel
    {
        /// <summary>
        /// Registers the licence number that was typed for the shown serial through Licensing; a
        /// number it refuses keeps the wizard on this page.
        /// </summary>
        public Boolean MoveToNextPageValidate()
        {
            IsLoading = true;
            Boolean registered = Licensing.RegisterLicense(SerialNumber1 + SerialNumber2 + SerialNumber3 + SerialNumber4 + SerialNumber5,
                LicenseNumber1 + LicenseNumber2 + LicenseNumber3 + LicenseNumber4 + LicenseNumber5);
            IsLoading = false;
            if (!registered)
            {
                MessageBox.Show(Localization.LicenseProductUC_msgInvalidLicenseNumber_Text, Localization.App_msgWarning_Text, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            return registered;
        }
    }
}
