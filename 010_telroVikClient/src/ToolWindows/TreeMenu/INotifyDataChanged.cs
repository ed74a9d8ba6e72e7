using System;
using Telrovik.Client.Commands;
using System.Windows;
using System.Windows.Controls;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common.Conditions;
using Telrovik.Client.Services;
using Telrovik.Client.Presentation.Field;
using Telrovik.Client.Presentation.List;
using Telrovik.BusinessObjects.Client;
using Telrovik.BusinessObjects.Common.Searches;
using Microsoft.Win32;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Print;
using System.Linq.Expressions;
using Telrovik.Client.Common.Menu;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    internal interface INotifyDataChanged
    {
        /// <summary>
        /// Raised so tree menu entries can refresh when the data behind them changes.
        /// </summary>
        event EventHandler<DataChangedEventArgs> DataChanged;
    }
}
