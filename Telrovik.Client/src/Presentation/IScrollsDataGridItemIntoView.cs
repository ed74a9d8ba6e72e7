/*
 * Raises an event asking a view to scroll a grid item into view.
 */
using System;
using System.Windows.Controls;

namespace Telrovik.Client.Presentation
{
    internal interface IScrollsDataGridItemIntoView
    {
        event EventHandler<ScrollDataGridItemIntoViewEventArgs> ScrollDataGridIntoView;
    }
}
