/*
 * Describes data that can be printed as a titled table of string cells.
 */
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Telrovik.Client.Presentation.List;
using System.Windows;
using Telrovik.Client.Common;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Editor;
using System.Linq.Expressions;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.Print
{
    public interface IPrintableAsTable
    {
        string TableTitle { get; }
        IList<TablePrintColumn> Columns { get; }
        /// <summary>
        /// Rows is a sequence of rows, each a sequence of cell strings; Columns is an IList, so it
        /// has a count and index access.
        /// </summary>
        IEnumerable<IEnumerable<string>> Rows { get; }
    }
}
