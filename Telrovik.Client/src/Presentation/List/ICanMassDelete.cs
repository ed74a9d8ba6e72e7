/*
 * Deletes several items by integer id in one call.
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
using Telrovik.Client.Presentation.Print;
using System.Linq.Expressions;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.List
{
    internal interface ICanMassDelete
    {
        /// <summary>
        /// Ids arrive as an IEnumerable, so implementers may enumerate them lazily; this signature
        /// does not rule out an empty sequence or repeated ids.
        /// </summary>
        void DeleteItems(IEnumerable<int> ids);
    }
}
