/*
 * Window code-behind that passes work to its view model: loading calls Load, and each change in a
 * password box copies its text into Token or ConnectionString.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Agents.D3RechnungAgent.Configurator
{
    public partial class MainWindow : Window
    {
        public MainWindow() => this.InitializeComponent();

        /// <summary>
        /// The cast fails unless DataContext holds a MainWindowViewModel.
        /// </summary>
        private MainWindowViewModel ViewModel => (MainWindowViewModel)this.DataContext;

        private void OnLoaded(object sender, RoutedEventArgs e) => this.ViewModel.Load();

        // An empty box leaves the stored value as it is.
        private void OnTokenChanged(object sender, RoutedEventArgs e) => this.ViewModel.Token = ((PasswordBox)sender).Password;

        private void OnConnectionStringChanged(object sender, RoutedEventArgs e) => this.ViewModel.ConnectionString = ((PasswordBox)sender).Password;
    }
}
