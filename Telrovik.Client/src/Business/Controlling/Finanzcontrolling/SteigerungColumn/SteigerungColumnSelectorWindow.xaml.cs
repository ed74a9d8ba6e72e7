/*
 * Code-behind for the selector window, whose constructor only loads the XAML-defined component.
 */
using System.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.SteigerungColumn
{
    public partial class SteigerungColumnSelectorWindow
    {
        public SteigerungColumnSelectorWindow()
        {
            InitializeComponent();
        }
    }
}
