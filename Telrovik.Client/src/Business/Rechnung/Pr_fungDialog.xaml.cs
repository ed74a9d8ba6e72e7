/*
 * Code-behind for a dialog window; its content comes from the XAML markup.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// View for <see cref="PrüfungDialogViewModel"/>.
    /// </summary>
    public partial class PrüfungDialog : DialogWindow
    {
        public PrüfungDialog()
        {
            // Builds the markup's controls, which are not available before this call.
            InitializeComponent();
        }
    }
}
