/*
 * Code-behind for the request list control; its constructor only loads the XAML-defined content.
 */
namespace Telrovik.Client.ToolWindows.RequestList
{
    using System.Windows.Controls;

    public partial class RequestListControl : UserControl
    {
        public RequestListControl()
        {
            this.InitializeComponent();
        }
    }
}
