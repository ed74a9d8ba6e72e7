/*
 * Describes a printable object: it offers print options, builds a FlowDocument for a page size and
 * orientation, and supplies a header drawing callback.
 */
using System;
using Telrovik.BusinessObjects;
using System.Printing;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Telrovik.Client.Presentation.List;
using System.Windows;
using System.Windows.Media;
using Telrovik.Client.Common;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows.Documents;
using Telrovik.Client.Presentation.Editor;
using System.Linq.Expressions;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.Print
{
    internal interface IPrintable
    {
        /// <summary>
        /// GetFlowDocument takes a sequence of PrintOption values, the same type that
        /// GetPrintOptions returns.
        /// </summary>
        FlowDocument GetFlowDocument(IEnumerable<PrintOption> printOptions, Size pageSize, PageOrientation pageOrientation);

        IEnumerable<PrintOption> GetPrintOptions();

        /// <summary>
        /// Returns a drawing callback that takes a context, a rectangle and two ints, and reports
        /// headerHeight through the out parameter along with it.
        /// </summary>
        Action<DrawingContext, Rect, int, int> GetPrintHeader(FlowDocument document, double maxWidth,
            out double headerHeight);

        bool RepeatTableHeaders { get; }
    }
}
