/*
 * Copies the password boxes' contents into the view model, since PasswordBox.Password cannot be
 * data-bound.
 */
using System.Windows;
using System.Windows.Controls;


namespace Telrovik.Agents.AutoImport {
	/// <summary>
	/// Interaktionslogik für MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window {
		public MainWindow() {
			InitializeComponent();
		}

		void OnPasswordChanged(object sender, RoutedEventArgs e) {
			if (sender is PasswordBox box)
				box.Tag = (box.SecurePassword?.Length ?? 0) == 0;
			ViewModel.MailPassword = MailPasswordBox.Password;
		}

		void OnTokenChanged(object sender, RoutedEventArgs e) => ViewModel.Token = ((PasswordBox)sender).Password;
	}
}
