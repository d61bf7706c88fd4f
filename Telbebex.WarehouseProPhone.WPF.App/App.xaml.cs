namespace Telbebex.WarehouseProPhone.WPF.App
{
    using System.Windows;

    /// <summary>
    /// The configuration program; it opens the main window.
    /// </summary>
    public partial class App : Application
    {
    }
}
