/*
 * Code-behind for the sum column selector window, which only initializes its XAML component.
 */
using System.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.SumColumn
{
    public partial class SumColumnSelectorWindow
    {
        public SumColumnSelectorWindow()
        {
            InitializeComponent();
        }
    }
}
