namespace Telbebex.WarehouseProPhone.WPF.App.Views
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for AboutWindow.xaml: the product and its version, shown over its owner.
    /// </summary>
    public partial class AboutWindow
    {
        public AboutWindow(Window owner)
        {
            this.InitializeComponent();
            this.Owner = owner;
        }
    }
}
