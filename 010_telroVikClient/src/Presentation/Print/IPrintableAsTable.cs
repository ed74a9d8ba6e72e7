using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common.Conditions;
using Telrovik.Client.Services;
using Telrovik.Client.Presentation.Field;
using Telrovik.Client.Presentation.List;
using System.Windows;
using Telrovik.BusinessObjects.Client;
using Telrovik.Client.Common;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Common.Searches;
using Microsoft.Win32;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Editor;
using System.Linq.Expressions;
using Telrovik.Client.Common.Menu;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.Print
{
    public interface IPrintableAsTable
    {
        string TableTitle { get; }
        /// <summary>
        /// Columns and every row should line up: each inner row sequence gives one string per
        /// column.
        /// </summary>
        IList<TablePrintColumn> Columns { get; }
        IEnumerable<IEnumerable<string>> Rows { get; }
    }
}
