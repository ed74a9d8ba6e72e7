using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common.Conditions;
using Telrovik.Client.Services;
using Telrovik.Client.Presentation.Field;
using Telrovik.Client.Presentation.List;
using System.Windows;
using Telrovik.BusinessObjects.Client;
using Telrovik.Client.Common;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Common.Searches;
using Microsoft.Win32;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Print;
using System.Linq.Expressions;
using Telrovik.Client.Common.Menu;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.List
{
    internal interface ICustomDeletableListItem
    {
        /// <summary>
        /// Items reporting true are handled by their own delete logic, with DeleteActionText as the
        /// label shown for it.
        /// </summary>
        bool IsCustomDeleted { get; }
        string DeleteActionText { get; }
    }
}
