/*
 * Defines an attachable ReportSource property so a Crystal report document can be set or bound in
 * XAML on a CrystalReportsViewer, which forwards each change to the viewer core's ReportSource.
 */
using System.Windows;
using CrystalReportDocument = CrystalDecisions.CrystalReports.Engine.ReportDocument;
using SAPBusinessObjects.WPF.Viewer;

namespace Telrovik.Client.Reporting
{
    internal static class ReportHostHelper
    {
        public static readonly DependencyProperty ReportSourceProperty =
            DependencyProperty.RegisterAttached(
            "ReportSource",
            typeof(CrystalReportDocument),
            typeof(ReportHostHelper),
            new PropertyMetadata(new PropertyChangedCallback(OnReportSourceChanged)));

        public static CrystalReportDocument GetReportSource(DependencyObject d)
        {
            return d.GetValue(ReportSourceProperty) as CrystalReportDocument;
        }

        public static void SetReportSource(DependencyObject d, CrystalReportDocument value)
        {
            d.SetValue(ReportSourceProperty, value);
        }

        private static void OnReportSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // On any other element the value is only stored and has no effect; a null value is
            // passed on like any other.
            if (d is CrystalReportsViewer viewer)
                viewer.ViewerCore.ReportSource = e.NewValue;
        }
    }
}
