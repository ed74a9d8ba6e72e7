/*
 * Acts as a thin shell around the child element List, forwarding every print and Excel-export call
 * to it by casting it to IPrintable or IExcelExportable, so this control holds no printing or
 * export logic of its own.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Telrovik.Client.Presentation.Export;
using Telrovik.Client.Presentation.Print;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    public partial class UmlageList : UserControl, IPrintable, IExcelExportable
    {
        public UmlageList()
        {
            // Builds the XAML content and assigns List, which every member below relies on.
            InitializeComponent();
        }

        #region IPrintable Members

        public bool RepeatTableHeaders
        {
            get
            {
                // The explicit casts throw InvalidCastException if List does not implement the
                // requested interface.
                return ((IPrintable)List).RepeatTableHeaders;
            }
        }

        public System.Threading.Tasks.Task ExportToExcel()
        {
            return ((IExcelExportable)List).ExportToExcel();
        }

        public System.Windows.Documents.FlowDocument GetFlowDocument(IEnumerable<PrintOption> printOptions, System.Windows.Size pageSize, System.Printing.PageOrientation pageOrientation)
        {
            return ((IPrintable)List).GetFlowDocument(printOptions, pageSize, pageOrientation);
        }

        public Action<System.Windows.Media.DrawingContext, Rect, int, int> GetPrintHeader(System.Windows.Documents.FlowDocument document, double maxWidth, out double headerHeight)
        {
            // headerHeight is passed through as an out argument, so its value comes entirely from
            // List.
            return ((IPrintable)List).GetPrintHeader(document, maxWidth, out headerHeight);
        }

        public IEnumerable<PrintOption> GetPrintOptions()
        {
            return ((IPrintable)List).GetPrintOptions();
        }

        #endregion Members IPrintable

    }
}
