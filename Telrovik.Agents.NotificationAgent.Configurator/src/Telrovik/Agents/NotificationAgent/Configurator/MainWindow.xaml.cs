/*
 * Forwards the window's load event and password-box edits to the MainWindowViewModel in
 * DataContext, which must already be set to that type before these handlers run.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Agents.NotificationAgent.Configurator
{
    public partial class MainWindow : Window
    {
        public MainWindow() => this.InitializeComponent();
        private void OnLoaded(object sender, RoutedEventArgs e) => ((MainWindowViewModel) this.DataContext).Load();

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (!(sender is PasswordBox passwordBox))
                return;
            // Tag becomes true when the box is empty and false otherwise; a null SecurePassword
            // counts as empty.
            passwordBox.Tag = (passwordBox.SecurePassword?.Length ?? 0) == 0;
            ((MainWindowViewModel) this.DataContext).SmtpPassword = passwordBox.Password;
        }

        /// <summary>
        /// An empty box leaves the stored token as it is.
        /// </summary>
        private void OnTokenChanged(object sender, RoutedEventArgs e) => ((MainWindowViewModel) this.DataContext).Token = ((PasswordBox)sender).Password;
    }
}
