using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common.Conditions;
using Telrovik.Client.Services;
using Telrovik.Client.Presentation.Field;
using System.Windows;
using Telrovik.BusinessObjects.Client;
using Telrovik.Client.Common;
using Telrovik.BusinessObjects.Common.Searches;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Editor;
using System.Linq.Expressions;
using Telrovik.Client.Common.Menu;
using Telrovik.Client.Resources;
using Microsoft.Office.Interop.Excel;
using System.Windows.Threading;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.Export
{
    internal interface IExcelExportable
    {
        /// <summary>
        /// Asynchronous because the export may take long and should not block the UI thread.
        /// </summary>
        System.Threading.Tasks.Task ExportToExcel();
    }
}
