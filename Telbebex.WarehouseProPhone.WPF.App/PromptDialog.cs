/*
 * Builds a password-entry window in code and shows it modally. Prompt is the only way in, and it
 * reads the PasswordBox only after ShowDialog returns true.
 */
namespace Telbebex.WarehouseProPhone.WPF.App
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A small modal window that asks for a password; null when it is cancelled.
    /// </summary>
    public class PromptDialog : Window
    {
        private readonly PasswordBox passwordBox = new PasswordBox { Margin = new Thickness(0, 8, 0, 8) };

        private PromptDialog(string text, string title)
        {
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Needs Application.Current to be set; with no main window, Owner stays null and there
            // is no window to center on.
            Owner = Application.Current.MainWindow;

            Button ok = new Button { Content = Localization.PromptDialog_btnOK_Text, IsDefault = true, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            // Setting DialogResult closes the window and makes ShowDialog return true. IsCancel on
            // the other button does the same with false, so that button needs no handler.
            ok.Click += (s, e) => DialogResult = true;
            Button cancel = new Button { Content = Localization.PromptDialog_btnCancel_Text, IsCancel = true, MinWidth = 75 };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            StackPanel panel = new StackPanel { Margin = new Thickness(12), MinWidth = 260 };
            panel.Children.Add(new TextBlock { Text = text });
            panel.Children.Add(passwordBox);
            panel.Children.Add(buttons);
            Content = panel;
            Loaded += (s, e) => passwordBox.Focus();
        }

        public static string Prompt(string text, string title)
        {
            PromptDialog dialog = new PromptDialog(text, title);
            // Closing by the title bar or Escape also gives false, so null means cancelled. An OK
            // with nothing typed returns an empty string, not null.
            return dialog.ShowDialog() == true ? dialog.passwordBox.Password : null;
        }
    }
}
