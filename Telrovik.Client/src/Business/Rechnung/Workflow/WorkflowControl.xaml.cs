/*
 * Code-behind for a user control whose constructor only loads the XAML-defined content through
 * InitializeComponent and adds no logic of its own.
 */
namespace Telrovik.Client.Business.Rechnung.Workflow
{
    using System.Windows;
    using System.Windows.Controls;
    using Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner;

    /// <summary>
    /// Interaction logic for WorkflowControl.xaml
    /// </summary>
    public partial class WorkflowControl : Telrovik.Client.Presentation.Windows.UserControl
    {
        public WorkflowControl() : base()
        {
            this.InitializeComponent();
        }
    }
}
