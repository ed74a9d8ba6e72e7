/*
 * Code-behind of the Auftragsart editor view, which only loads the content declared in XAML.
 */
using System.Windows.Controls;

namespace Telrovik.Client.Business.Controlling.IBL
{
    /// <summary>
    /// View of <see cref="AuftragsartEditorViewModel"/>.
    /// </summary>
    public partial class AuftragsartEditor : UserControl
    {
        public AuftragsartEditor()
        {
            InitializeComponent();
        }
    }
}
