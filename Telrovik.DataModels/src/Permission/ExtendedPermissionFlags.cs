using System;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Extended rights of an access list entry. Vollzugriff applies to Kostenarten, ErweiterterZugriff to the other base objects.
    /// </summary>
    [Flags]
    public enum ExtendedPermission
    {
        None = 0,
        Vollzugriff = 1,
        ErweiterterZugriff = 2
    }
}
