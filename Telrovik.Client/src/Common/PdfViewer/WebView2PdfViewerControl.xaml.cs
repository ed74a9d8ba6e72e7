/*
 * Hosts a PDF in a WebView2 control. After the browser core initializes, the control hides the
 * save, rotate and full-screen toolbar items. Printing runs the page's print script.
 */
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Common.PdfViewer
{
    /// <summary>
    /// Interaction logic for WebView2PdfViewerControl.xaml
    /// </summary>
    public partial class WebView2PdfViewerControl : UserControl, ICanPrint
    {
        public WebView2PdfViewerControl()
        {
            InitializeComponent();
            // CoreWebView2 settings exist only after initialization, so the toolbar change waits
            // for this event.
            WebView.CoreWebView2InitializationCompleted += OnCoreInitilizationCompleted;
        }

        private void OnCoreInitilizationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            WebView.CoreWebView2.Settings.HiddenPdfToolbarItems =
                CoreWebView2PdfToolbarItems.Save | CoreWebView2PdfToolbarItems.Rotate | CoreWebView2PdfToolbarItems.FullScreen;
        }

        public void Print()
        {
            // The script runs asynchronously and is not awaited, so Print returns before the
            // dialog appears.
            WebView?.ExecuteScriptAsync("window.print()");
        }
    }
}
