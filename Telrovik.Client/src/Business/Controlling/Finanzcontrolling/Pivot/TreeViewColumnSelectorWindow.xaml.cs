/*
 * Code-behind for the column tree dialog, which only loads its XAML.
 */
using Telrovik.Client.Presentation.Windows;
using System.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Pivot
{
    public partial class TreeViewColumnSelectorWindow : DialogWindow
    {
        public TreeViewColumnSelectorWindow()
        {
            InitializeComponent();
        }
    }
}
