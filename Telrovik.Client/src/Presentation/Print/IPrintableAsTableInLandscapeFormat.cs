/*
 * Supplies a titled table for printing: columns plus rows of strings, one string per column in
 * each row.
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
using Telrovik.Client.Presentation.Print;
using System.Linq.Expressions;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.Print
{
    /// <summary>
    /// Same members as IPrintableAsTable; implementing this one asks for landscape pages.
    /// </summary>
    public interface IPrintableAsTableInLandscapeFormat
    {
        /// <summary>
        /// This interface does not inherit IPrintableAsTable, so a type implementing only this one
        /// is not an IPrintableAsTable, and a check for either misses the other.
        /// </summary>
        string TableTitle { get; }
        IList<TablePrintColumn> Columns { get; }
        IEnumerable<IEnumerable<string>> Rows { get; }
    }
}
