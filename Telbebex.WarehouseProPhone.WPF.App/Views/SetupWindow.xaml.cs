/*
 * Setup dialog built from the current Settings, with a SetupWindowViewModel as its data context;
 * any close attempt is cancelled while AllowClose is false.
 */
namespace Telbebex.WarehouseProPhone.WPF.App.Views
{
    using System.ComponentModel;
    using Telbebex.WarehouseProPhone.Objects;
    using Telbebex.WarehouseProPhone.WPF.App.ViewModels;

    /// <summary>
    /// Interaction logic for SetupWindow.xaml
    /// </summary>
    public partial class SetupWindow
    {
        /// <summary>
        /// Static and separate from LicensingWindow.AllowClose, so it applies to all SetupWindow
        /// instances alone.
        /// </summary>
        public static bool AllowClose = false;

        public SetupWindow(Settings currentSettings)
        {
            this.InitializeComponent();
            this.DataContext = new SetupWindowViewModel(currentSettings);
        }

        private void window_Closing(object sender, CancelEventArgs e)
        {
            if (!AllowClose)
            {
                e.Cancel = true;
            }
        }
    }
}
