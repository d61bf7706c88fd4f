/*
 * Attached property that runs a bound ICommand when its view raises Loaded. Setting a command on
 * an element hooks one Loaded handler, and that handler reads the property again at load time, so
 * it runs whatever command is set then and does nothing if none is.
 */
namespace Telbebex.WarehouseProPhone.WPF.App.Views
{
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Runs a view model's command when its view has loaded: local:LoadedCommand.Command="{Binding WindowLoadedCommand}".
    /// </summary>
    public static class LoadedCommand
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(LoadedCommand), new PropertyMetadata(null, OnCommandChanged));

        public static ICommand GetCommand(DependencyObject element)
        {
            return (ICommand)element.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject element, ICommand value)
        {
            element.SetValue(CommandProperty, value);
        }

        private static void OnCommandChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement view = element as FrameworkElement;
            // Only a change from no command subscribes, so swapping one command for another adds
            // no second handler; an element that is not a FrameworkElement has no Loaded event and
            // gets nothing.
            if (view != null && e.OldValue == null)
            {
                view.Loaded += (sender, args) =>
                {
                    ICommand command = GetCommand(view);
                    // The command gets a null parameter, and if CanExecute says no it is skipped
                    // without notice.
                    if (command != null && command.CanExecute(null))
                        command.Execute(null);
                };
            }
        }
    }
}
