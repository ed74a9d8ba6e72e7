/*
 * Code-behind of the dialog window; its constructor only loads the layout defined in XAML.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// Interaction logic for UmlagenSelectorWindow.xaml
    /// </summary>
    public partial class UmlagenSelectorWindow : DialogWindow
    {
        public UmlagenSelectorWindow()
        {
            InitializeComponent();
        }
    }
}
