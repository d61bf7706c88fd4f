using System.Windows;
using System.Windows.Input;
using Telbebex.WarehouseProPhone.WPF.App.Views;

namespace Telbebex.WarehouseProPhone.WPF.App.ViewModels
{
    public partial class MainWindowViewModel
    {
        public ICommand MenuItemExitClickCommand
        {
            get
            {
                if (menuItemExitClickCommand == null)
                {
                    menuItemExitClickCommand = new DelegateCommand(MenuItemExitClick);
                }
                return menuItemExitClickCommand;
            }
        }

        /// <summary>
        /// Opens the setup wizard on the current settings; what it saves comes back through the
        /// settings file watcher.
        /// </summary>
        private void MenuItemSettingsClick(object o)
        {
            SetupWindow setupWindow = new SetupWindow(currentSettings);
            setupWindow.Owner = Application.Current.MainWindow;
            setupWindow.ShowDialog();
        }
    }
}
