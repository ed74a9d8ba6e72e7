/*
 * The login window fills its fields from the saved authentication data and connects with what the
 * user entered. On success it stores the data and the current person and replaces itself with the
 * main window. A failed login leaves the window open with the error shown.
 */
using System;
using System.ServiceModel;
using System.Windows;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.Settings;

namespace Telrovik.Client.ToolWindows.SplashScreen
{
    /// <summary>
    /// First window of the client: logs in to the server of the settings (or another one), reads
    /// the person and the server's licence, then opens the main window.
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();
            AuthenticationData data = AuthenticationProvider.Instance.Data;
            UrlTextBox.Text = data.URL;
            // The combo box index is used as the AuthenticationMode value, here and in
            // LoginButton_Click, so the items must follow the enum's order.
            ModeComboBox.SelectedIndex = (int)data.Mode;
            UserTextBox.Text = data.User;
            SavePasswordCheckBox.IsChecked = AuthenticationProvider.Instance.PasswordIsSaved;
            if (data.Password != null)
                PasswordBox.Password = new System.Net.NetworkCredential(string.Empty, data.Password).Password;
        }

        private void ModeComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // User name and password apply only to UserAuthentication.
            CredentialsPanel.IsEnabled = ModeComboBox.SelectedIndex == (int)AuthenticationMode.UserAuthentication;
        }

        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            var data = new AuthenticationData
            {
                URL = UrlTextBox.Text,
                Mode = (AuthenticationMode)ModeComboBox.SelectedIndex,
                User = UserTextBox.Text,
                Password = PasswordBox.SecurePassword
            };
            try
            {
                using (new WaitCursor())
                {
                    // The data is stored only after Connect and GetCurrentPerson succeed, so a
                    // failed attempt does not overwrite the saved login.
                    Service.Instance.Connect(data);
                    var person = Service.Instance.Client.GetCurrentPerson();
                    GlobalEventManager.OnServerInfoChanged();
                    AuthenticationProvider.Instance.Data = data;
                    AuthenticationProvider.Instance.SaveData(SavePasswordCheckBox.IsChecked == true);
                    GlobalResources.CurrentPerson = person;
                }
            }
            catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException || ex is UriFormatException || ex is InvalidOperationException)
            {
                StatusText.Text = "Die Anmeldung ist fehlgeschlagen: " + ex.Message;
                return;
            }

            // The main window becomes Application.MainWindow and is shown before the splash screen
            // closes.
            var mainWindow = new telroVik.MainWindow();
            Application.Current.MainWindow = mainWindow;
            mainWindow.Show();
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e) => Close();
    }
}
