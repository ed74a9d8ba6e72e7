/*
 * Attribute that picks the tree menu provider type for a view model type. It closes the generic
 * settings provider over any type implementing IHasSettings, and gives no provider otherwise.
 */
using System;
using Telrovik.Client.Settings.ViewModelSettings;
using Telrovik.Client.ToolWindows.TreeMenu;

namespace Telrovik.Client.Presentation
{
    /// <summary>
    /// Implementation of <see cref="TreeMenuItemsProviderAttribute"/>
    /// for <see cref="ViewModelSettingsTreeMenuItemsProvider{T}"/>.
    /// </summary>
    /// <seealso cref="TreeMenuItemsProviderAttribute" />
    internal sealed class SettingsTreeMenuItemsProviderAttribute : TreeMenuItemsProviderAttribute
    {
        /// <inheritdoc/>
        public override Type GetType(Type type)
        {
            // For example, a type Foo implementing IHasSettings yields
            // ViewModelSettingsTreeMenuItemsProvider<Foo>.
            if (typeof(IHasSettings).IsAssignableFrom(type))
                return typeof(ViewModelSettingsTreeMenuItemsProvider<>).MakeGenericType(type);

            return null;
        }
    }
}
