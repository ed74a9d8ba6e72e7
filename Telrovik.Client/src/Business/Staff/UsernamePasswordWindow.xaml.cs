/*
 * Code-behind for the credentials dialog: once loaded, it fills the password box with a
 * placeholder for existing non-domain logins. It then reports every later edit to the view model
 * as a changed password.
 */
using Telrovik.Client.Presentation.Windows;
using System.Windows;

namespace Telrovik.Client.Business.Staff
{
    /// <summary>
    /// Interaction logic for UsernamePasswordWindow.xaml
    /// </summary>
    public partial class UsernamePasswordWindow : DialogWindow
    {
        public UsernamePasswordWindow()
        {
            this.InitializeComponent();
            this.Loaded += ApplyPassword;
        }

        private void ApplyPassword(object sender, RoutedEventArgs e)
        {
            // The placeholder is made of '\0' characters matching the stored length, or 8 when
            // none is known; it is never saved unless the password box is edited.
            if (DataContext is UsernamePassword usernamePassword && !usernamePassword.IsNew && !usernamePassword.LoginInformation.IsDomainUser)
                PasswordBox.Password = new string('\0', usernamePassword.LoginInformation.SecurePassword?.Length ?? 8);

            // Subscribing after the placeholder is set keeps it from counting as a change.
            PasswordBox.PasswordChanged += PasswordBox_PasswordChanged;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is UsernamePassword usernamePassword)
            {
                usernamePassword.PasswordHasChanged = true;
            }
        }
    }
}
