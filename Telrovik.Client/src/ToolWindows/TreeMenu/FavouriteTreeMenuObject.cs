/*
 * Wraps a menu entry as a favourite. It copies the entry's type, header and identifier, and hands
 * opening and autostart support on to that entry. It adds its own autostart flag, which raises a
 * change notification only when the value really changes.
 */
using System;
using System.Threading.Tasks;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    /// <summary>
    /// A favourite: a link to a menu entry, optionally opened when the person logs in.
    /// </summary>
    internal class FavouriteTreeMenuObject : TreeMenuObject, IFavouritesDragAndDropItem
    {
        private readonly IFavouritesDragAndDropItem item;
        private bool autostart;

        public FavouriteTreeMenuObject(IFavouritesDragAndDropItem item)
            : base(item.Type, item.Header, item.Identifier)
        {
            this.item = item ?? throw new ArgumentNullException(nameof(item));
        }

        public override bool SupportsAutostart => item.SupportsAutostart;

        public bool Autostart
        {
            get => autostart;
            set
            {
                if (autostart == value)
                    return;
                autostart = value;
                OnPropertyChanged(nameof(Autostart));
            }
        }

        public override Task OpenAsync(object parameter) => item.OpenAsync(parameter);

        /// <summary>
        /// A favourite equals only the very same instance, so two favourites that link the same
        /// entry stay distinct; the hash uses the identifier, which equal objects always share.
        /// </summary>
        public override bool Equals(object obj) => obj is FavouriteTreeMenuObject other && other.Identifier == Identifier && ReferenceEquals(other, this);

        public override int GetHashCode() => Identifier?.GetHashCode() ?? 0;
    }
}
