/*
 * Dialog window that, once loaded, refreshes AllRadioButton's checked state from its binding
 * source.
 */
using Telrovik.Client.Presentation.Windows;
using System.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
    public partial class TransferWindow : DialogWindow
    {
        public TransferWindow()
        {
            InitializeComponent();
            this.Loaded += (_, __) =>
            {
                // Pushes the current source value of the IsChecked binding into the button,
                // replacing whatever checked state it held at load time.
                AllRadioButton.GetBindingExpression(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty).UpdateTarget();
            };
        }
    }
}
