using System.Windows.Controls;

namespace Telrovik.Client.Common.PdfViewer
{
    /// <summary>
    /// Interaction logic for PdfViewerControl.xaml
    /// </summary>
    public partial class PdfViewerControl : UserControl
    {
        /// <summary>
        /// Used by the plain PdfViewer, which is chosen when Acrobat is the active viewer.
        /// </summary>
        public PdfViewerControl()
        {
            InitializeComponent();
        }
    }
}
