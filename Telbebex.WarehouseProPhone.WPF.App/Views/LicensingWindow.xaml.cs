/*
 * Licensing dialog that binds to a LicensingWindowViewModel and cancels every close attempt while
 * AllowClose is false. When it is opened with closeProgramIfCancel, a permitted close shuts down
 * the application unless the license status is exactly 1.
 */
namespace Telbebex.WarehouseProPhone.WPF.App.Views
{
    using System.ComponentModel;
    using System.Windows;
    using Telbebex.WarehouseProPhone.WPF.App.ViewModels;

    /// <summary>
    /// Interaction logic for LicensingWindow.xaml
    /// </summary>
    public partial class LicensingWindow
    {
        /// <summary>
        /// Static, so one flag governs every LicensingWindow instance at once.
        /// </summary>
        public static bool AllowClose = false;
        private bool closeProgramIfCancel;
        public LicensingWindow(bool closeProgramIfCancel = false)
        {
            this.InitializeComponent();
            this.closeProgramIfCancel = closeProgramIfCancel;
            this.DataContext = new LicensingWindowViewModel(closeProgramIfCancel);
        }

        private void window_Closing(object sender, CancelEventArgs e)
        {
            if (!AllowClose)
            {
                e.Cancel = true;
                return;
            }
            if (this.closeProgramIfCancel && Licensing.GetLicenseStatus() != 1)
            {
                Application.Current.Shutdown();
            }
        }
    }
}
