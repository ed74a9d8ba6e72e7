using System;
using Microsoft.Web.WebView2.Core;

namespace Telrovik.Client.Presentation.WebView
{
    /// <summary>
    /// The WebView2 browser control used to show documents.
    /// </summary>
    public class WebView2Control : Microsoft.Web.WebView2.Wpf.WebView2
    {
        private static readonly Lazy<bool> isWebView2Supported = new Lazy<bool>(() =>
        {
            try
            {
                return !string.IsNullOrEmpty(CoreWebView2Environment.GetAvailableBrowserVersionString());
            }
            catch (Exception ex) when (ex is WebView2RuntimeNotFoundException || ex is DllNotFoundException || ex is BadImageFormatException || ex is EntryPointNotFoundException)
            {
                return false;
            }
        });

        /// <summary>
        /// True when the WebView2 runtime is installed on this machine.
        /// </summary>
        public static bool IsWebView2Supported => isWebView2Supported.Value;
    }
}
