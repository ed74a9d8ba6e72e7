/*
 * Code-behind for a dialog window derived from DialogWindow; its constructor only loads the
 * content defined in the matching XAML.
 */
using System.Windows;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Presentation.AttachedProperties
{
    /// <summary>
    /// Interaction logic for ColumnSelectorWindow.xaml
    /// </summary>
    public partial class ColumnSelectorWindow : DialogWindow
    {
        public ColumnSelectorWindow()
        {
            InitializeComponent();
        }
    }
}
