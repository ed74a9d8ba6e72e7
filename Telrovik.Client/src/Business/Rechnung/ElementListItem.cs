using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// Base of the rows of a flat invoice list, in which each invoice row is followed by the rows of
    /// its Aufteilungen.
    /// </summary>
    internal abstract class ElementListItem : ViewModel
    {
        private bool isSelected;

        public abstract int Id { get; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                    return;
                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
