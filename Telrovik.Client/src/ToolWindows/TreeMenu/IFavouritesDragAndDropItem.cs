/*
 * Describes an item for the favourites tree that can be dragged, identified and opened.
 */
using System;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Telrovik.Client.Common;
using Microsoft.Win32;
using System.Windows;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    internal interface IFavouritesDragAndDropItem
    {
        Type Type { get; }

        string Header { get; }

        string Identifier { get; }

        bool SupportsAutostart { get; }

        /// <summary>
        /// SupportsAutostart is read-only; OpenAsync takes an untyped parameter and returns a Task
        /// to await.
        /// </summary>
        Task OpenAsync(object parameter);
    }
}
