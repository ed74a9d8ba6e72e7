/*
 * Code-behind for a WPF list control that mirrors whether Ctrl is held into a dependency property,
 * keeps popup mouse-downs from bubbling on, and focuses a comment text box once it loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Rechnung
{
    public partial class RechnungListControl
    {
        /// <summary>
        /// Default is false; the wrapper below only reads it, so this class writes it only through
        /// SetIsCtrlKeyDown.
        /// </summary>
        public static readonly DependencyProperty IsCtrlKeyDownProperty =
            DependencyProperty.Register(nameof(IsCtrlKeyDown), typeof(bool), typeof(RechnungListControl),
                new PropertyMetadata(false));

        public RechnungListControl() => InitializeComponent();

        public bool IsCtrlKeyDown => (bool)GetValue(IsCtrlKeyDownProperty);

        /// <summary>
        /// Reads the live keyboard modifiers rather than the event's key, and calls SetValue only
        /// on change.
        /// </summary>
        private void SetIsCtrlKeyDown(object sender, RoutedEventArgs e)
        {
            var nResult = System.Windows.Input.Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control);

            if (nResult != IsCtrlKeyDown)
                SetValue(IsCtrlKeyDownProperty, nResult);
        }

        private void SetIsCtrlKeyDown(object sender, System.Windows.Input.KeyEventArgs e) =>
            SetIsCtrlKeyDown(sender, (RoutedEventArgs)e);

        /// <summary>
        /// Marking the event handled stops it from bubbling past the popup.
        /// </summary>
        private void Popup_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => e.Handled = true;

        private void KommentarText_Loaded(object sender, RoutedEventArgs e) => ((TextBox)sender).Focus();
    }
}
