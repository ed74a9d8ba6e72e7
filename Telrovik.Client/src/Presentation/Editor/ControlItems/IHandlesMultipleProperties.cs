/*
 * Lists the reflected properties a control item handles, which may be several.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
    internal interface IHandlesMultipleProperties
    {
        IEnumerable<PropertyInfo> HandledProperties { get; }
    }
}
