/*
 * Code-behind for a user control whose only logic is loading its XAML-defined content through
 * InitializeComponent in the constructor.
 */
using Telrovik.Client.Presentation.Editor;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Staff
{
    /// <summary>
    /// Interaction logic for GroupEditor.xaml
    /// </summary>
    public partial class GroupEditor : UserControl
    {
        public GroupEditor()
        {
            this.InitializeComponent();
        }
    }
}
