namespace Telbebex.WarehouseProPhone.WPF.App.Views.LicensingUserControls
{
    /// <summary>
    /// Interaction logic for LicenseActionChooseUC.xaml
    /// </summary>
    public partial class LicenseActionChooseUC
    {
        public LicenseActionChooseUC()
        {
            this.InitializeComponent();
        }
    }
}
