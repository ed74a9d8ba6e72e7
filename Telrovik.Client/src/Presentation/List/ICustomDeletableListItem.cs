/*
 * Lets a list item report a custom deleted state and the text for its delete action.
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
    internal interface ICustomDeletableListItem
    {
        bool IsCustomDeleted { get; }
        /// <summary>
        /// Both members are get-only, so through this interface a list can read them but not set
        /// them.
        /// </summary>
        string DeleteActionText { get; }
    }
}
