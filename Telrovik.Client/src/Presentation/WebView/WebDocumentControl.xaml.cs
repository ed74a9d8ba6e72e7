using System.Windows.Controls;

namespace Telrovik.Client.Presentation.WebView
{
    /// <summary>
    /// View of the <see cref="WebDocument"/>.
    /// </summary>
    public partial class WebDocumentControl : UserControl
    {
        public WebDocumentControl()
        {
            InitializeComponent();
        }
    }
}
