using System;
using System.Windows;
using System.Windows.Input;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.Windows
{
    /// <summary>
    /// Base window of the dialogs; its data context is the corresponding <see cref="DialogViewModel"/>.
    /// A dialog whose view model names a help page shows it with F1 and the help button.
    /// </summary>
    public class DialogWindow : Window
    {
        public DialogWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Help,
                async (s, e) => await HelpProvider.OpenHelp(HelpAttribute),
                (s, e) => e.CanExecute = HelpAttribute != null));
        }

        private HelpUrlAttribute HelpAttribute => HelpProvider.GetHelpAttribute(DataContext, this);

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            if (HelpAttribute != null)
                this.AddHelpButton(async () => await HelpProvider.OpenHelp(HelpAttribute));
        }
    }
}
