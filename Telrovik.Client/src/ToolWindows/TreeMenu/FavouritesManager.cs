/*
 * Keeps one list of favourites for the whole application, created on first use. LoadFavourites
 * first saves the previous person's list, then reads the new person's XML file and rebuilds its
 * groups and links against the current menu entries. SaveFavourites turns the tree back into
 * serializable items and writes them to the same file, which also happens on application exit. The
 * file name is set only by loading, so nothing is saved before the first load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Telrovik.Client.Common;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    /// <summary>
    /// The person's favourites: groups and links to menu entries, kept in a file per person and
    /// saved when the application exits.
    /// </summary>
    internal sealed class FavouritesManager
    {
        private static readonly Lazy<FavouritesManager> instance = new Lazy<FavouritesManager>(() => new FavouritesManager());
        private string fileName;

        private FavouritesManager()
        {
            // Without a running WPF application no exit handler is attached, so favourites are
            // then written only by explicit calls.
            if (System.Windows.Application.Current != null)
                System.Windows.Application.Current.Exit += (_, _) => SaveFavourites();
        }

        public static FavouritesManager Instance => instance.Value;

        public ObservableCollection<TreeMenuItem> Favourites { get; } = new ObservableCollection<TreeMenuItem>();

        /// <summary>
        /// The favourites, also those in groups, that are opened when the person logs in.
        /// </summary>
        public IEnumerable<FavouriteTreeMenuObject> AutostartFavourites =>
            Flatten(Favourites).OfType<FavouriteTreeMenuObject>().Where(f => f.Autostart && f.SupportsAutostart).ToArray();

        /// <summary>
        /// Loads the current person's favourites; links to entries no longer in the menu are left
        /// out.
        /// </summary>
        public void LoadFavourites(IEnumerable<TreeMenuItem> menuItems)
        {
            // Writes the previous person's favourites to their own file before the name is
            // switched; on the first call the name is still null and nothing is written.
            SaveFavourites();
            Favourites.Clear();
            // The name is kept even when the file does not exist yet, so the next save creates it.
            fileName = GlobalResources.GetConfigurationPath($"Favourites_{GlobalResources.CurrentPerson?.Id}.xml");
            if (!File.Exists(fileName))
                return;
            // Menu entries by identifier, including those nested in groups; when two entries share
            // an identifier, the first one found is used.
            var entries = Flatten(menuItems).OfType<IFavouritesDragAndDropItem>().GroupBy(i => i.Identifier).ToDictionary(g => g.Key, g => g.First());
            FavouriteList list;
            using (var stream = File.OpenRead(fileName))
                list = (FavouriteList)new XmlSerializer(typeof(FavouriteList)).Deserialize(stream);
            foreach (TreeMenuItem item in (list.Favourites ?? new List<FavouriteItem>()).Select(f => Create(f, entries)).Where(i => i != null))
                Favourites.Add(item);
        }

        public void SaveFavourites()
        {
            if (fileName == null)
                return;
            // Items that ToFavouriteItem cannot represent are left out, and File.Create replaces
            // the whole file.
            var list = new FavouriteList { Favourites = Favourites.Select(ToFavouriteItem).Where(f => f != null).ToList() };
            using (var stream = File.Create(fileName))
                new XmlSerializer(typeof(FavouriteList)).Serialize(stream, list);
        }

        /// <summary>
        /// Groups are rebuilt recursively and kept even when none of their children could be
        /// resolved. A link becomes a favourite over the menu entry with its identifier, or null
        /// when that entry is gone, and callers drop the nulls. A missing identifier is looked up
        /// as an empty string because a dictionary rejects null keys.
        /// </summary>
        private static TreeMenuItem Create(FavouriteItem favourite, IDictionary<string, IFavouritesDragAndDropItem> entries)
        {
            if (favourite.IsGroup)
            {
                var group = new TreeMenuGroup(favourite.Header) { IsExpanded = favourite.IsExpanded };
                foreach (TreeMenuItem child in (favourite.Children ?? new List<FavouriteItem>()).Select(c => Create(c, entries)).Where(c => c != null))
                    group.Add(child);
                return group;
            }
            return entries.TryGetValue(favourite.Identifier ?? string.Empty, out var entry)
                ? new FavouriteTreeMenuObject(entry) { Autostart = favourite.Autostart }
                : null;
        }

        /// <summary>
        /// Entries that are neither groups nor favourites are not saved.
        /// </summary>
        private static FavouriteItem ToFavouriteItem(TreeMenuItem item)
        {
            switch (item)
            {
                case TreeMenuGroup group:
                    return new FavouriteItem { IsGroup = true, Header = group.Header, IsExpanded = group.IsExpanded, Children = group.Select(ToFavouriteItem).Where(f => f != null).ToList() };
                case FavouriteTreeMenuObject favourite:
                    return new FavouriteItem { Header = favourite.Header, Identifier = favourite.Identifier, Autostart = favourite.Autostart };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each item followed by all its descendants, depth first, evaluated lazily.
        /// </summary>
        private static IEnumerable<TreeMenuItem> Flatten(IEnumerable<TreeMenuItem> items) =>
            items.SelectMany(i => new[] { i }.Concat(Flatten(i.Children)));
    }

    /// <summary>
    /// A saved favourite: a group with its children or a link to a menu entry.
    /// </summary>
    [Serializable]
    public class FavouriteItem
    {
        public string Header { get; set; }

        public string Identifier { get; set; }

        public bool IsGroup { get; set; }

        public bool IsExpanded { get; set; }

        public bool Autostart { get; set; }

        public List<FavouriteItem> Children { get; set; }
    }
}
