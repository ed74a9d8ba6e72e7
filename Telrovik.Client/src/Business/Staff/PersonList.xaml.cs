/*
 * Wraps an inner List control and forwards Excel export and printing to it, so the whole control
 * can be exported or printed. Each interface member casts List to the matching interface and calls
 * through, so List must implement both IExcelExportable and IPrintable, or the cast throws when
 * called.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Telrovik.Client.Business.Staff;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Export;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Print;
using Telrovik.Client.Presentation.Windows;
using Telrovik.BusinessObjects.Common;
using System.Printing;

namespace Telrovik.Client.Business.Staff
{
    /// <summary>
    /// Interaction logic for PersonList.xaml
    /// </summary>
    public partial class PersonList : UserControl, IExcelExportable, IPrintable
    {
        public PersonList()
        {
            // Builds the child controls from the XAML, including List, which every forwarding
            // member below depends on.
            this.InitializeComponent();
        }

        /// <summary>
        /// Printing and export are all delegated to the inner List control.
        /// </summary>
        public bool RepeatTableHeaders => ((IPrintable)this.List).RepeatTableHeaders;

        public Task ExportToExcel() => ((IExcelExportable)this.List).ExportToExcel();


        public FlowDocument GetFlowDocument
            (IEnumerable<PrintOption> printOptions, Size pageSize, PageOrientation pageOrientation)
            => ((IPrintable)this.List).GetFlowDocument(printOptions, pageSize, pageOrientation);

        /// <summary>
        /// headerHeight is passed straight through as an out argument, so the caller receives the
        /// inner control's value.
        /// </summary>
        public Action<DrawingContext, Rect, int, int> GetPrintHeader
            (FlowDocument document, double maxWidth, out double headerHeight)
            => ((IPrintable)this.List).GetPrintHeader(document, maxWidth, out headerHeight);

        public IEnumerable<PrintOption> GetPrintOptions() => ((IPrintable)this.List).GetPrintOptions();
    }
}
