/*
 * Code-behind for the plan state dialog; it loads its XAML layout and uses the same help page as
 * its view model.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Interaction logic for PlanstandSetterDialog.xaml
    /// </summary>
    [HelpPage("Planstand")] 
    public partial class PlanstandSetterDialog : DialogWindow
    {
        public PlanstandSetterDialog()
        {
            InitializeComponent();
        }
        
    }
}
