using System.Windows.Controls;
using System.Windows.Data;

namespace Telrovik.Client.Presentation.WpfHelpers
{
    /// <summary>
    /// Button showing the text of its <see cref="UICommand"/> as tool tip.
    /// </summary>
    public class UIButton : Button
    {
        public UIButton()
        {
            SetBinding(ToolTipProperty, new Binding("Command.Text") { Source = this });
        }
    }
}
