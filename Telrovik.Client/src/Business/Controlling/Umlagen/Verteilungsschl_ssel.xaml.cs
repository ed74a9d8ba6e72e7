/*
 * A user control that makes its content printable and exportable to Excel by forwarding the print
 * and export members to its element named List. Each member casts List to the needed interface.
 * The element must therefore implement both IPrintable and IExcelExportable, or the calls throw an
 * InvalidCastException when used.
 */
using Telrovik.Client.Presentation.Print;
using Telrovik.Client.Presentation.Export;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// Interaction logic for Verteilungsschlüssel.xaml
    /// </summary>
    public partial class Verteilungsschlüssel : UserControl, IPrintable, IExcelExportable
    {
        public Verteilungsschlüssel()
        {
            InitializeComponent();
        }
        public bool RepeatTableHeaders => ((IPrintable)List).RepeatTableHeaders;

        public System.Threading.Tasks.Task ExportToExcel()
        {
            return ((IExcelExportable)List).ExportToExcel();
        }
        public System.Windows.Documents.FlowDocument GetFlowDocument(System.Collections.Generic.IEnumerable<PrintOption> printOptions, System.Windows.Size pageSize, System.Printing.PageOrientation pageOrientation)
        {
            return ((IPrintable)List).GetFlowDocument(printOptions, pageSize, pageOrientation);
        }

        public System.Action<System.Windows.Media.DrawingContext, System.Windows.Rect, int, int> GetPrintHeader(System.Windows.Documents.FlowDocument document, double maxWidth, out double headerHeight)
        {
            // The header height computed by the inner element is passed straight back through the
            // out parameter.
            return ((IPrintable)List).GetPrintHeader(document, maxWidth, out headerHeight);
        }

        public System.Collections.Generic.IEnumerable<PrintOption> GetPrintOptions()
        {
            return ((IPrintable)List).GetPrintOptions();
        }
    }
}
