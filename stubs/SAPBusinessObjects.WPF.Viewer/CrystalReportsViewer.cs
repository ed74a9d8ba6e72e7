// Stand-in for the Crystal Reports WPF viewer (SAPBusinessObjects.WPF.Viewer): a tool bar
// ("mainToolbar" with "btnCopy") over a ViewerCore that shows the report's text export, zoomed by
// ZoomFactor, and prints it.
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace SAPBusinessObjects.WPF.Viewer
{
    public static class Commands
    {
        public static readonly RoutedUICommand FitToWidthCommand = new RoutedUICommand("Fit to width", nameof(FitToWidthCommand), typeof(Commands));

        public static readonly RoutedUICommand FullPageCommand = new RoutedUICommand("Full page", nameof(FullPageCommand), typeof(Commands));
    }

    public class ZoomEventArgs : EventArgs
    {
        public ZoomEventArgs(int newZoomFactor, int requestedZoomFactor)
        {
            NewZoomFactor = newZoomFactor;
            RequestedZoomFactor = requestedZoomFactor;
        }

        public int NewZoomFactor { get; }

        public int RequestedZoomFactor { get; }
    }

    public delegate void ZoomEventHandler(object sender, ZoomEventArgs e);

    public class ViewerCore : ContentControl
    {
        public static readonly DependencyProperty ZoomFactorProperty = DependencyProperty.Register(
            nameof(ZoomFactor), typeof(int), typeof(ViewerCore),
            new FrameworkPropertyMetadata(100, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ViewerCore)d).ApplyZoom()));

        private readonly FlowDocumentScrollViewer page = new FlowDocumentScrollViewer();
        private object reportSource;

        public ViewerCore()
        {
            Content = page;
            CommandBindings.Add(new CommandBinding(Commands.FitToWidthCommand, (s, e) => Zoom(FitFactor(false))));
            CommandBindings.Add(new CommandBinding(Commands.FullPageCommand, (s, e) => Zoom(FitFactor(true))));
        }

        public object ReportSource
        {
            get => reportSource;
            set
            {
                reportSource = value;
                page.Document = CreateDocument();
                ApplyZoom();
            }
        }

        public int ZoomFactor
        {
            get => (int)GetValue(ZoomFactorProperty);
            set => SetValue(ZoomFactorProperty, value);
        }

        public void Zoom(int zoomFactor) => ZoomFactor = Math.Max(25, Math.Min(400, zoomFactor));

        public void PrintReport()
        {
            var document = CreateDocument();
            if (document == null)
                return;
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
                dialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, (reportSource as ReportDocument)?.Name ?? "Report");
        }

        /// <summary>
        /// Shows the report as its plain-text export, in Consolas inside a flow document, and
        /// prints that text; the real viewer renders the formatted report pages instead.
        /// </summary>
        private FlowDocument CreateDocument()
        {
            if (!(reportSource is ReportDocument report))
                return null;
            string text;
            using (var reader = new StreamReader(report.ExportToStream(ExportFormatType.Text)))
                text = reader.ReadToEnd();
            return new FlowDocument(new Paragraph(new Run(text))) { FontFamily = new FontFamily("Consolas") };
        }

        private int FitFactor(bool fullPage)
        {
            if (page.Document == null || ActualWidth <= 0)
                return ZoomFactor;
            double width = ActualWidth / page.Document.PageWidth;
            double height = ActualHeight / page.Document.PageHeight;
            return (int)(100 * (fullPage ? Math.Min(width, height) : width));
        }

        private void ApplyZoom() => page.LayoutTransform = new ScaleTransform(ZoomFactor / 100.0, ZoomFactor / 100.0);
    }

    public class CrystalReportsViewer : ContentControl
    {
        public static readonly DependencyProperty ZoomFactorProperty = DependencyProperty.Register(
            nameof(ZoomFactor), typeof(int), typeof(CrystalReportsViewer), new FrameworkPropertyMetadata(100, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly NameScope nameScope = new NameScope();

        public CrystalReportsViewer()
        {
            NameScope.SetNameScope(this, nameScope);
            ViewerCore = new ViewerCore();
            ViewerCore.SetBinding(ViewerCore.ZoomFactorProperty, new Binding(nameof(ZoomFactor)) { Source = this, Mode = BindingMode.TwoWay });
            Resources.Add("zoomValueConverter", new ZoomValueConverter());

            var iconTemplate = new DataTemplate { VisualTree = new FrameworkElementFactory(typeof(TextBlock)) };
            iconTemplate.VisualTree.SetBinding(TextBlock.TextProperty, new Binding { Converter = new ZoomValueConverter.FileNameConverter() });
            // The tool bar holds only this copy button, whose template shows its icon path as a
            // bare file name. The real viewer's tool bar also carries print, export, navigation
            // and zoom controls.
            var copyButton = new Button { Content = "Images/copy.gif", ContentTemplate = iconTemplate, Command = ApplicationCommands.Copy, CommandTarget = ViewerCore };
            var toolbar = new ToolBar();
            toolbar.Items.Add(copyButton);
            nameScope.RegisterName("mainToolbar", toolbar);
            nameScope.RegisterName("btnCopy", copyButton);

            var panel = new DockPanel();
            DockPanel.SetDock(toolbar, Dock.Top);
            panel.Children.Add(toolbar);
            panel.Children.Add(ViewerCore);
            Content = panel;
        }

        private event ZoomEventHandler ViewZoom;

        public Window Owner { get; set; }

        public ViewerCore ViewerCore { get; }

        public int ZoomFactor
        {
            get => (int)GetValue(ZoomFactorProperty);
            set => SetValue(ZoomFactorProperty, value);
        }

        private bool IsTextAllowed(string text) => text.All(c => char.IsDigit(c) || c == '%');

        private sealed class ZoomValueConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
                => System.Convert.ToInt32(value, culture) + "%";

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
                => int.TryParse(value?.ToString().TrimEnd('%'), out int zoom) ? zoom : DependencyProperty.UnsetValue;

            internal sealed class FileNameConverter : IValueConverter
            {
                public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
                    => Path.GetFileNameWithoutExtension(value?.ToString());

                public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
                    => throw new NotSupportedException();
            }
        }
    }
}
