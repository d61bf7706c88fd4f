namespace Telbebex.WarehouseProPhone.WPF.App.Views.LicensingUserControls
{
    /// <summary>
    /// Interaction logic for LicenseDeleteUC.xaml
    /// </summary>
    public partial class LicenseDeleteUC
    {
        public LicenseDeleteUC()
        {
            this.InitializeComponent();
        }
    }
}
