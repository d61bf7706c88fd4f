namespace Telbebex.WarehouseProPhone.WPF.App.Views.SetupUserControls
{
    using System.Windows;
    using Telbebex.WarehouseProPhone.WPF.App.ViewModels.SetupUserControlsViewModels;

    /// <summary>
    /// Interaction logic for SQLServerSettingsUC.xaml. A PasswordBox cannot be bound, so the
    /// password goes to the view model when the box loses focus.
    /// </summary>
    public partial class SQLServerSettingsUC
    {
        public SQLServerSettingsUC()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SQLServerSettingsUCViewModel viewModel = DataContext as SQLServerSettingsUCViewModel;
            if (viewModel != null && viewModel.Password != null)
                passwordBox.Password = viewModel.Password;
        }

        private void passwordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            SQLServerSettingsUCViewModel viewModel = DataContext as SQLServerSettingsUCViewModel;
            if (viewModel != null)
                viewModel.Password = passwordBox.Password;
        }
    }
}
