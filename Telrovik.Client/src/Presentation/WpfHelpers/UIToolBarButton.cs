using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.WpfHelpers
{
    /// <summary>
    /// A custom Button class exclusivly for UIToolBar
    /// </summary>
    public class UIToolBarButton : UIButton
    {
        public UIToolBarButton()
        {
            // Uses the toolbar's button look even outside a ToolBar; FindResource throws if the
            // key cannot be resolved.
            Style = (Style)FindResource(ToolBar.ButtonStyleKey);
            Click += UIToolBarButton_Click;
        }

        /// <summary>
        /// Workaround to always clear the FocusedElement at the end of the ToolBarButtonClick to avoid possible Exceptions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIToolBarButton_Click(object sender, RoutedEventArgs e)
        {
            // Clears the logical focus of this button's focus scope after every click, so the
            // toolbar keeps no focused element afterwards.
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), null);
        }

        
    }
}
