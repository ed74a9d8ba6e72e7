/*
 * Lets the print and export code treat this control as printable and Excel-exportable by passing
 * every call straight to its List element, cast to the matching interface. The control keeps no
 * print state of its own, so options, page layout and header drawing all come from List.
 */
using Telrovik.Client.Presentation.Export;
using Telrovik.Client.Presentation.Print;
using System;
using System.Collections.Generic;
using System.Printing;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    public partial class ImportList : Telrovik.Client.Presentation.Windows.UserControl, IPrintable, IExcelExportable
    {
        public ImportList()
        {
            // InitializeComponent assigns the List field from the XAML, so it must run before any
            // forwarding member is used.
            this.InitializeComponent();
        }

        public bool RepeatTableHeaders
        {
            get { return ((IPrintable)List).RepeatTableHeaders; }
        }

        public Task ExportToExcel()
        {
            return ((IExcelExportable)List).ExportToExcel();
        }

        public FlowDocument GetFlowDocument(IEnumerable<PrintOption> printOptions, Size pageSize, PageOrientation pageOrientation)
        {
            return ((IPrintable)List).GetFlowDocument(printOptions, pageSize, pageOrientation);
        }

        /// <summary>
        /// headerHeight is whatever List's implementation writes, handed back to the caller
        /// unchanged through the out parameter.
        /// </summary>
        public Action<DrawingContext, Rect, int, int> GetPrintHeader(FlowDocument document, double maxWidth, out double headerHeight)
        {
            return ((IPrintable)List).GetPrintHeader(document, maxWidth, out headerHeight);
        }

        public IEnumerable<PrintOption> GetPrintOptions()
        {
            return ((IPrintable)List).GetPrintOptions();
        }
    }
}
