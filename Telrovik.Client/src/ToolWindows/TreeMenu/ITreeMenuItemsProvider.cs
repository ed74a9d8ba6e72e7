/*
 * Supplies tree menu items and signals when that set changes.
 */
using System;
using System.Collections.Generic;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    internal interface ITreeMenuItemsProvider
    {
        IEnumerable<TreeMenuItem> Items { get; }

        event EventHandler ItemsChanged;
    }
}
