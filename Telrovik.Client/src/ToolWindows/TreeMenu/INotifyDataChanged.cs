/*
 * Raises DataChanged with DataChangedEventArgs when an implementer's data changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Telrovik.Client.Presentation.List;
using Microsoft.Win32;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Print;
using System.Linq.Expressions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    internal interface INotifyDataChanged
    {
        /// <summary>
        /// Because it uses EventHandler&lt;T&gt;, handlers receive both the sender and the args.
        /// </summary>
        event EventHandler<DataChangedEventArgs> DataChanged;
    }
}
