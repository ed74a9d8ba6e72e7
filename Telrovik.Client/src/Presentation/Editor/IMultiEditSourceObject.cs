/*
 * Holds a settable sequence of untyped source objects, letting one edit target stand for several
 * objects.
 */
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Print;
using System.Linq.Expressions;
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Presentation.Editor
{
    public interface IMultiEditSourceObject
    {
        /// <summary>
        /// Items are typed as object, so implementers must cast each one before use.
        /// </summary>
        IEnumerable<object> SourceObjects { get; set; }
    }
}
