/*
 * Code-behind for a license-entry control whose KeyUp handler moves keyboard focus to the next
 * control once a text box holds five characters.
 */
namespace Telbebex.WarehouseProPhone.WPF.App.Views.LicensingUserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for LicenseProductUC.xaml
    /// </summary>
    public partial class LicenseProductUC
    {
        public LicenseProductUC()
        {
            this.InitializeComponent();
        }

        private void txtLicense_KeyUp(object sender, KeyEventArgs e)
        {
            var tb = sender as TextBox;
            // The check runs on every key release and tests equality, so Backspace from six
            // characters, or an arrow key in a full box, also moves focus.
            if (tb.Text.Length == 5)
            {
                tb?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }
}
