/*
 * Declares an Excel export that runs as an awaitable Task.
 */
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using System.Windows;
using Telrovik.Client.Common;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Editor;
using System.Linq.Expressions;
using Microsoft.Office.Interop.Excel;
using System.Windows.Threading;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.Export
{
    internal interface IExcelExportable
    {
        /// <summary>
        /// The Task type is fully qualified here; callers should await it so that export failures
        /// reach them.
        /// </summary>
        System.Threading.Tasks.Task ExportToExcel();
    }
}
