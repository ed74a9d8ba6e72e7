/*
 * Prints control items: the non-generic base exposes a caption and a label flag, and the generic
 * form turns one item into a flow document Block.
 */
using Telrovik.Client.Presentation.Editor.ControlItems;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Printing;
using System.Windows;
using System.Windows.Documents;

namespace Telrovik.Client.Presentation.Print
{
    /// <summary>
    /// Because this base is non-generic, printers for different T can be held together and asked
    /// for Caption and HasLabel.
    /// </summary>
    internal interface IControlItemPrinter
    {
        string Caption { get; }

        bool HasLabel { get; }
    }

    internal interface IControlItemPrinter<T> : IControlItemPrinter
        where T : ControlItem
    {
        /// <summary>
        /// Print options and page orientation are passed in on each call rather than stored on the
        /// printer.
        /// </summary>
        Block GetContent(T controlItem, IEnumerable<PrintOption> printOptions, PageOrientation orientation);
    }
}
