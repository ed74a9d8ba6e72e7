/*
 * The add-tag entry among the tag items, carrying the collection of tags that can be picked.
 */
using System.Collections.ObjectModel;

namespace Telrovik.Client.Presentation.Controls
{
    internal class AddTagItemViewModel : TagBaseItemViewModel
    {

        public AddTagItemViewModel(ObservableCollection<AvailableTagItemViewModel> availableTags)
        {
            // Keeps the caller's collection reference, so later changes to it show through here.
            AvailableTags = availableTags;
        }


        public ObservableCollection<AvailableTagItemViewModel> AvailableTags { get; }
    }
}
