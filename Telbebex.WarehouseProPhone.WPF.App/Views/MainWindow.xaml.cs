/*
 * Main window code-behind whose About handler passes this window to a new AboutWindow and shows it
 * with ShowDialog, which blocks until that window closes.
 */
namespace Telbebex.WarehouseProPhone.WPF.App.Views
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow()
        {
            this.InitializeComponent();
        }

        private void miAbout_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow window = new AboutWindow(this);
            window.ShowDialog();
        }
    }
}
