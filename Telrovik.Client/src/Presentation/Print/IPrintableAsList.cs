/*
 * Exposes a sequence of items to be printed as a list.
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
using System.Linq.Expressions;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.Print
{
    /// <summary>
    /// Unlike IPrintableAsTable, this supplies no title, columns or rows of strings, only the items
    /// themselves.
    /// </summary>
    public interface IPrintableAsList
    {
        /// <summary>
        /// Untyped sequence of items printed as a plain list.
        /// </summary>
        System.Collections.IEnumerable List { get; }
    }
}
