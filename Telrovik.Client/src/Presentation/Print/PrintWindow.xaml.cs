/*
 * Code-behind for the print dialog view: it fits the preview to page width once loaded, and shifts
 * the window sideways whenever the preview is shown or hidden.
 */
using Telrovik.Client.Presentation.Windows;
using System.Windows;

namespace Telrovik.Client.Presentation.Print
{
    /// <summary>
    /// Interaction logic for PrintWindow.xaml
    /// </summary>
    public partial class PrintWindow : DialogWindow
    {
        public PrintWindow()
        {
            InitializeComponent();
            this.Loaded += PrintWindow_Loaded;
        }

        private void PrintWindow_Loaded(object sender, RoutedEventArgs e)
        {
            PreviewDocument.FitToWidth();
        }

        private void PreviewDocument_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool value)
            {
                // Showing the preview moves the window left by the preview's width, and hiding it
                // moves the window back right by the same amount.
                int mul = value ? -1 : 1;
                this.Left += mul * PreviewDocument.Width;
            }
        }
    }
}
