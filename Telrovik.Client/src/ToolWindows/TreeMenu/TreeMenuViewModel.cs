/*
 * Builds the main tree menu by scanning this assembly for openable types marked with
 * TreeMenuItemAttribute. Each type is placed below nested groups named by its path, and each
 * node's expanded state is restored from the user settings. On each UserChanged, and once at
 * construction when someone is already logged in, it adds report entries, loads favourites from
 * the items and opens the autostart favourites one after another. The quick search filters the
 * top-level items, open errors are shown as dialogs and marked handled, and the expanded
 * identifiers are saved again when the application exits.
 */
namespace Telrovik.Client.ToolWindows.TreeMenu
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Reflection;
    using Telrovik.BusinessObjects.Staff;
    using Telrovik.Client.Common;
    using Telrovik.Client.Presentation;
    using Telrovik.Client.Properties;
    using Telrovik.Client.Presentation.WpfHelpers;
    using System.Windows.Input;
    using System.Windows;
    using Microsoft.WindowsAPICodePack.Dialogs;

    [CorrespondingView(typeof(TreeMenu))]
    [DefaultLayout(Layer = 10)]
    internal class TreeMenuViewModel : ToolViewModel
    {
        ///<inheritdoc />
        public override string Title { get; } = "Hauptmenü";

        public TreeMenuViewModel()
        {
            // The search box calls FilterItems and can be focused with Ctrl+G.
            this.QuickSearch = new QuickSearch(this.FilterItems, "Hauptmenü durchsuchen", new KeyGesture(Key.G, ModifierKeys.Control));
            this.Items = this.LoadItems();
            // Subscribing before the check below means a later login reloads reports and
            // favourites as well.
            GlobalEventManager.UserChanged += OnUserChanged;
            // The menu is built after the login has raised UserChanged, so the logged-in person's
            // entries are loaded here.
            if (GlobalResources.CurrentPerson != null)
            {
                OnUserChanged(this, GlobalResources.CurrentPerson);
            }

            if (Application.Current != null)
            {
                // Application.Current is null outside a running WPF application, and then no exit
                // hook is added.
                Application.Current.Exit += (_, _) => this.SaveExpanded();
            }
        }

        private async void OnUserChanged(object sender, LoginPersonDto e)
        {
            new ReportItemInjector(this).InjectReports();
            FavouritesManager.Instance.LoadFavourites(this.Items);
            // The person's autostart favourites open with the autostart parameter, as a double
            // click opens an entry.
            foreach (var favourite in FavouritesManager.Instance.AutostartFavourites)
            {
                await favourite.OpenAsync(true);
            }
        }

        /// <summary>
        /// Every top-level item is a group, since each type is placed below the group its path
        /// names.
        /// </summary>
        private List<TreeMenuItem> LoadItems()
        {
            var treeMenuItems = new List<TreeMenuItem>();
            var expandedIdentifiers = this.LoadExpandedIdentifiers();
            foreach (var type in this.GetType().Assembly.GetTypes()
                .Where(t => typeof(IOpenable).IsAssignableFrom(t))
                .Where(t => t.CustomAttributes.Any(e => e.AttributeType == typeof(TreeMenuItemAttribute))))
            {
                var path = type.GetCustomAttribute<TreeMenuItemAttribute>().Path;
                var parent = this.GetParentElementFromPath(treeMenuItems, path);
                var treeMenuObject = CreateTreeMenuObject(type, expandedIdentifiers);
                parent.Add(treeMenuObject);
            }

            // Only the top-level groups are sorted here.
            foreach (var treeMenuGroup in treeMenuItems.OfType<TreeMenuGroup>())
            {
                treeMenuGroup.Sort();
            }

            return treeMenuItems;
        }

        private TreeMenuObject CreateTreeMenuObject(Type type, HashSet<string> expandedIdentifiers)
        {
            var treeMenuObject = new TreeMenuObject(type);
            // Restores the expanded state that SaveExpanded stored under the same identifier.
            treeMenuObject.IsExpanded = expandedIdentifiers.Contains(treeMenuObject.Identifier);
            // This handler marks every error handled, so OpenAsync does not rethrow faults for
            // these entries.
            treeMenuObject.OpenError += this.Item_OpenError;

            var childTreeMenuItemsProviderType = type.GetCustomAttribute<TreeMenuItemsProviderAttribute>()?.GetType(type);
            if (childTreeMenuItemsProviderType != null)
            {
                var childTreeMenuItemsProvider = (ITreeMenuItemsProvider)Activator.CreateInstance(childTreeMenuItemsProviderType);
                // Each ItemsChanged replaces the children with a fresh snapshot of the provider's
                // items; the first set is applied directly below.
                childTreeMenuItemsProvider.ItemsChanged += (_, _) => SetChildTreeMenuItems(treeMenuObject, childTreeMenuItemsProvider.Items.ToArray());
                SetChildTreeMenuItems(treeMenuObject, childTreeMenuItemsProvider.Items.ToArray());
            }

            return treeMenuObject;
        }

        private static void SetChildTreeMenuItems(TreeMenuItem treeMenuItem, IEnumerable<TreeMenuItem> childItems)
        {
            foreach (var childItem in childItems)
            {
                // When a child enters edit mode the parent stops being draggable, and it becomes
                // draggable again when the child leaves edit mode.
                childItem.IsInEditModeChanged += (_, _) => treeMenuItem.CanDrag = !childItem.IsInEditMode;
            }

            treeMenuItem.SetChildTreeMenuItems(childItems);
        }

        private void Item_OpenError(TreeMenuItem sender, TreeMenuItemOpenErrorArgs e)
        {
            this.ShowDialog(new TaskDialog
            {
                Caption = "Öffnen fehlgeschlagen",
                InstructionText = sender.Header + " kann nicht geöffnet werden",
                Text = e.Error.Message,
                Icon = TaskDialogStandardIcon.Error,
            });
            // Handled tells TreeMenuObject.OpenAsync not to rethrow the fault.
            e.Handled = true;
        }

        internal TreeMenuGroup GetParentElementFromPath(ICollection<TreeMenuItem> items, IEnumerable<string> path)
        {
            // An empty path makes First throw, so every menu type needs at least one path segment.
            var parent = items.OfType<TreeMenuGroup>().FirstOrDefault(i => i.Header == path.First());
            if (parent == null)
            {
                parent = new TreeMenuGroup(path.First());
                // Reads the settings again for every group created.
                parent.IsExpanded = this.LoadExpandedIdentifiers().Contains(parent.Identifier);
                // A group of the menu is no favourite: only its entries can be dragged.
                parent.CanDrag = false;
                items.Add(parent);
            }

            if (path.Count() > 1)
            {
                // Recurses with the found group as the collection and the rest of the path.
                // Example: path X, Y finds or creates X among the items, then finds or creates Y
                // inside X, and returns Y.
                return this.GetParentElementFromPath(parent, path.Skip(1));
            }

            return parent;
        }

        /// <summary>
        /// Gets a <see cref="IList{T}" /> of <see cref="TreeMenuItem" /> that represent the different categories and corresponding views.
        /// </summary>
        public IList<TreeMenuItem> Items { get; }

        public QuickSearch QuickSearch { get; }

        private void FilterItems(QuickSearch search)
        {
            // Ending a search resets the visibility of the top-level items only; their children
            // are not touched here.
            if (!search.IsSearching)
            {
                foreach (var item in this.Items)
                {
                    item.IsVisible = true;
                }
            }
            else
            {
                // The text is lower-cased once and then tested against every top-level item, which
                // may pass it on to its children.
                var searchText = search.SearchText.ToLower();
                foreach (var treeItem in this.Items)
                {
                    treeItem.SetVisibleIfContainsString(searchText);
                }
            }
        }

        protected HashSet<string> LoadExpandedIdentifiers()
        {
            var expandedIdentifiers = Settings.Default.TreeMenu;
            // No saved setting yields an empty set, so nothing starts expanded.
            return new HashSet<string>(expandedIdentifiers != null ? expandedIdentifiers.Cast<string>() : Enumerable.Empty<string>());
        }

        protected void SaveExpanded()
        {
            if (Settings.Default.TreeMenu == null)
            {
                // Creates the collection when the setting holds none.
                Settings.Default.TreeMenu = new StringCollection();
            }

            // Clearing first replaces the saved list instead of extending it.
            Settings.Default.TreeMenu.Clear();
            Settings.Default.TreeMenu.AddRange(this.GetExpandedIdentifiers().ToArray());
            Settings.Default.Save();
        }

        protected IEnumerable<string> GetExpandedIdentifiers()
        {
            foreach (var treeMenuItem in this.Items)
            {
                foreach (var expandedItem in this.GetExpandedIdentifiers(treeMenuItem))
                {
                    yield return expandedItem;
                }
            }
        }

        /// <summary>
        /// Walks depth-first, parent before children, and includes expanded children even below a
        /// collapsed parent.
        /// </summary>
        protected IEnumerable<string> GetExpandedIdentifiers(TreeMenuItem treeMenuItem)
        {
            if (treeMenuItem.IsExpanded)
            {
                yield return treeMenuItem.Identifier;
            }

            foreach (var childItem in treeMenuItem.Children)
            {
                foreach (var expandedItem in this.GetExpandedIdentifiers(childItem))
                {
                    yield return expandedItem;
                }
            }
        }
    }
}
