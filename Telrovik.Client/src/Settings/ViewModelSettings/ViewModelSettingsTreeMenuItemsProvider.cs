/*
 * Supplies the tree menu with one child entry per stored view of screen type T, read from
 * ViewModelSettingsStore each time Items is read. The store's Changed event is filtered by T's
 * full type name and passed on as ItemsChanged, so the menu reloads only for its own type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.Client.Presentation;
using Telrovik.Client.ToolWindows.TreeMenu;

namespace Telrovik.Client.Settings.ViewModelSettings
{
    /// <summary>
    /// The saved views of the view model <typeparamref name="T"/> as child entries of its menu
    /// entry; opening one opens the view model with the saved settings.
    /// </summary>
    internal class ViewModelSettingsTreeMenuItemsProvider<T> : ITreeMenuItemsProvider
        where T : IHasSettings, IOpenable, new()
    {
        public ViewModelSettingsTreeMenuItemsProvider()
        {
            ViewModelSettingsStore.Changed += (_, viewModelType) =>
            {
                if (viewModelType == typeof(T).FullName)
                    ItemsChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        public event EventHandler ItemsChanged;

        public IEnumerable<TreeMenuItem> Items =>
            ViewModelSettingsStore.Load(typeof(T).FullName).Select(s => new SettingsItem(s)).ToArray();

        private sealed class SettingsItem : TreeMenuObject
        {
            private readonly ViewModelSettings settings;

            public SettingsItem(ViewModelSettings settings)
                : base(typeof(T), settings.Name, typeof(T).FullName + "." + settings.Name)
            {
                this.settings = settings;
            }

            protected override IOpenable GetOpenable()
            {
                // Each open creates a fresh T and applies the stored settings before returning it.
                var viewModel = new T();
                viewModel.ApplySettings(settings);
                return viewModel;
            }
        }
    }
}
