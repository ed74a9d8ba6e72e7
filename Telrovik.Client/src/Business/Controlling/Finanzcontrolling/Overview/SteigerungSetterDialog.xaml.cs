/*
 * Code-behind for the increase-column dialog; it only loads the XAML layout defined for this
 * window.
 */
using System.Windows.Controls;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Interaction logic for SteigerungSetterDialog.xaml
    /// </summary>
    public partial class SteigerungSetterDialog : DialogWindow
    {
        public SteigerungSetterDialog()
        {
            InitializeComponent();
        }
    }
}
