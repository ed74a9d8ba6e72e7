/*
 * Exposes the DTO behind a list item view model.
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

namespace Telrovik.Client.Presentation.List
{
    /// <summary>
    /// TDto is covariant and must derive from MinimalDto, so an IListItemViewModel of a derived DTO
    /// can be used as an IListItemViewModel&lt;MinimalDto&gt;.
    /// </summary>
    public interface IListItemViewModel<out TDto>
        where TDto : MinimalDto
    {
        TDto Dto { get; }
    }
}
