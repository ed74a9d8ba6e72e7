// Stand-in for the Windows Community Toolkit's WebViewCompatible (Microsoft.Toolkit.Wpf.UI.Controls):
// hosts the WPF WebBrowser and navigates it to Source.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Toolkit.Wpf.UI.Controls
{
    public class WebViewCompatible : ContentControl
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source), typeof(Uri), typeof(WebViewCompatible),
            new PropertyMetadata(null, (d, e) => ((WebViewCompatible)d).browser.Source = (Uri)e.NewValue));

        /// <summary>
        /// Always the WPF WebBrowser here; the toolkit picks the Edge WebView where the system
        /// supports it.
        /// </summary>
        private readonly WebBrowser browser = new WebBrowser();

        public WebViewCompatible()
        {
            Content = browser;
        }

        public Uri Source
        {
            get => (Uri)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public void Navigate(Uri source) => Source = source;
    }
}
