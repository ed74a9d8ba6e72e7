/*
 * Sets up the shell and routes its commands to the active document. The constructor binds the
 * window to the shared docking view model, adds the main menu as a tool and applies the default
 * layout to the dock's root panel. Each command handler reads the active document afresh and
 * reaches its view through the docking manager. Printing prefers a view that prints itself over
 * the generic print dialog. The menu items open modal dialogs owned by this window.
 */
using System.Windows;
using System.Windows.Input;

using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Print;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Settings.SystemSettings;
using Telrovik.Client.Settings.ViewModelSettings;
using Telrovik.Client.ToolWindows.About;
using Telrovik.Client.ToolWindows.NotificationConfiguration;
using Telrovik.Client.ToolWindows.TreeMenu;

namespace telroVik {

	/// <summary>
	/// The shell of the client: the main menu as tool window beside the open documents of the
	/// <see cref="DockingManagerViewModel"/>.
	/// </summary>
	public partial class MainWindow : Window {

		public MainWindow () {
			// InitializeComponent creates DockingManager, so the layout call below depends on it
			// running first.
			InitializeComponent ();
			DataContext = Docking;
			Docking.Tools.Add (new TreeMenuViewModel ());
			DefaultLayoutAttribute.ApplyLayout (DockingManager.Layout.RootPanel);
		}

		/// <summary>
		/// Saves the view of the active document under a name (documents with settings only).
		/// </summary>
		public static readonly RoutedUICommand SaveViewCommand = new RoutedUICommand ("Ansicht _speichern …", "SaveView", typeof (MainWindow));

		public static readonly RoutedUICommand ManageViewsCommand = new RoutedUICommand ("Ansichten _verwalten …", "ManageViews", typeof (MainWindow));

		/// <summary>
		/// A shared singleton, so every handler sees the same active document at the moment it
		/// runs.
		/// </summary>
		private static DockingManagerViewModel Docking => DockingManagerViewModel.Instance;

		/// <summary>
		/// The view showing the active document.
		/// </summary>
		private object ActiveView => 
			Docking.ActiveDocument == null ? null : DockingManager.GetContentFromModel (Docking.ActiveDocument);

		private void CloseDocument_CanExecute (object sender, CanExecuteRoutedEventArgs e) => 
			e.CanExecute = Docking.ActiveDocument != null;

		private void CloseDocument_Executed (object sender, ExecutedRoutedEventArgs e) => 
			Docking.Close (Docking.ActiveDocument);

		private void Print_CanExecute (object sender, CanExecuteRoutedEventArgs e) => 
			e.CanExecute = ActiveView is ICanPrint || ActiveView is IPrintable;

		private void Print_Executed (object sender, ExecutedRoutedEventArgs e) {
			// ICanPrint is tested first, so a view implementing both interfaces prints itself and
			// skips the Printer dialog.
			if (ActiveView is ICanPrint canPrint) {
				canPrint.Print ();
			}
			else if (ActiveView is IPrintable printable) {
				new Printer (printable).ShowDialog (this);
			}
		}

		/// <summary>
		/// F1: the help page of the active document or, without one, of its view.
		/// </summary>
		private void Help_CanExecute (object sender, CanExecuteRoutedEventArgs e) => 
			e.CanExecute = HelpProvider.GetHelpAttribute (Docking.ActiveDocument, ActiveView) != null;

		/// <summary>
		/// Looks up the help attribute again at execution time rather than reusing the result of
		/// Help_CanExecute.
		/// </summary>
		private async void Help_Executed (object sender, ExecutedRoutedEventArgs e) => 
			await HelpProvider.OpenHelp (HelpProvider.GetHelpAttribute (Docking.ActiveDocument, ActiveView));

		private void View_CanExecute (object sender, CanExecuteRoutedEventArgs e) => 
			e.CanExecute = Docking.ActiveDocument is IHasSettings;

		/// <summary>
		/// The cast assumes the active document passed the IHasSettings test in View_CanExecute.
		/// </summary>
		private void SaveView_Executed (object sender, ExecutedRoutedEventArgs e) => 
			ViewModelSettingsManager.SaveSettings ((IHasSettings) Docking.ActiveDocument, Docking.ActiveDocument);

		/// <summary>
		/// The saved views are keyed by the document's full type name, and the document's Title is
		/// passed along with it.
		/// </summary>
		private void ManageViews_Executed (object sender, ExecutedRoutedEventArgs e) => 
			new ViewModelSettingsManager (Docking.ActiveDocument.GetType ().FullName, Docking.ActiveDocument.Title).ShowDialog (this);

		private void SystemSettings_Click (object sender, RoutedEventArgs e) => 
			new SystemSettings ().ShowDialog (this);

		private void Notifications_Click (object sender, RoutedEventArgs e) => 
			new NotificationConfigurator ().ShowDialog (this);

		private void About_Click (object sender, RoutedEventArgs e) => 
			new About ().ShowDialog (this);

		private void ExitMenuItem_Click (object sender, RoutedEventArgs e) => 
			Close ();
	}
}
