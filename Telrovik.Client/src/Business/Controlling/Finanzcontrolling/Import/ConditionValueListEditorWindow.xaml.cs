/*
 * Code-behind of the condition value list dialog; it only loads the window's XAML layout.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    public partial class ConditionValueListEditorWindow : DialogWindow
    {
        public ConditionValueListEditorWindow()
        {
            InitializeComponent();
        }
    }
}
