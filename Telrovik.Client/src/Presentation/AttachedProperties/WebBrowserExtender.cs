/*
 * Bindable Uri attached property that pushes each new value into the Source of a WebViewCompatible
 * or a WPF WebBrowser. Any other element ignores it. The flow is one-way: navigation inside the
 * control does not update the property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Toolkit.Wpf.UI.Controls;

namespace Telrovik.Client.Presentation.AttachedProperties
{
    static class WebBrowserExtender
    {
        public static readonly DependencyProperty BindableSourceProperty = DependencyProperty.RegisterAttached("BindableSource", 
            typeof(Uri), 
            typeof(WebBrowserExtender),
            new PropertyMetadata(null, OnBindableSourcePropertyChanged));

        public static Uri GetBindableSource(DependencyObject obj)
        {
            return (Uri)obj.GetValue(BindableSourceProperty);
        }

        public static void SetBindableSource(DependencyObject obj, Uri value)
        {
            obj.SetValue(BindableSourceProperty, value);
        }

        public static void OnBindableSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null value casts to a null Uri and is passed to Source unchanged.
            Uri uri = (Uri)e.NewValue;

            // WebViewCompatible is checked first. An element of neither type is left untouched.
            if (d is WebViewCompatible view)
            {
                view.Source = uri;
            }
            else if (d is WebBrowser browser)
            {
                browser.Source = uri;
            }
        }

    }
}
