namespace Telbebex.WarehouseProPhone.WPF.App.Views.LicensingUserControls
{
    /// <summary>
    /// Interaction logic for LicenseAgreementUC.xaml
    /// </summary>
    public partial class LicenseAgreementUC
    {
        public LicenseAgreementUC()
        {
            this.InitializeComponent();
        }
    }
}
