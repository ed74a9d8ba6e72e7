using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    /// <summary>
    /// A favourite: a link to a menu entry, optionally opened when the person logs in.
    /// </summary>
    internal class FavouriteTreeMenuObject : TreeMenuItem, IFavouritesDragAndDropItem
    {
        private readonly IFavouritesDragAndDropItem item;
        private bool autostart;

        public FavouriteTreeMenuObject(IFavouritesDragAndDropItem item)
        {
            this.item = item ?? throw new ArgumentNullException(nameof(item));
            Header = item.Header;
            Command = new RelayCommand(async p => await OpenAsync(p));
        }

        public Type Type => item.Type;

        public override string Identifier => item.Identifier;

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

        public ICommand Command { get; }

        public Task OpenAsync(object parameter) => item.OpenAsync(parameter);

        public override bool Equals(object obj) => obj is FavouriteTreeMenuObject other && other.Identifier == Identifier && ReferenceEquals(other, this);

        public override int GetHashCode() => Identifier?.GetHashCode() ?? 0;
    }
}
