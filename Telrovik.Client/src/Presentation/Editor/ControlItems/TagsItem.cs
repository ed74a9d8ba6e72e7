/*
 * Presents a tag collection for editing. The offered tag names are fixed when the item is built,
 * and the chosen tags come from the bound value. Each value change rebuilds the list of tags still
 * on offer and then announces the displayed tag list again. Tags are removed through a command and
 * added through a selection property. Validation flags any chosen tag that is not among the
 * offered names.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
    internal class TagsItem : CollectionItem
    {
        /// <summary>
        /// Copied once, in the constructor, from the names of the TagDto entries in the items
        /// source, so later changes to that source are not seen.
        /// </summary>
        public IEnumerable<string> TagNames { get; }

        private IEnumerable<string> required;

        public IEnumerable<string> Required
        {
            get { return required; }
            set
            {
                if (Equals(required, value))
                    return;

                required = value;
                OnPropertyChanged(nameof(Required));
            }
        }

        public TagsItem(object sourceObject, string property, ControlItemConfiguration configuration, ItemsSource itemsSource) : base(sourceObject, property, configuration, itemsSource)
        {
            TagNames = ItemsSource.OfType<TagDto>().Select(t => t.Name).ToArray();
            // The field initializer has already created availableTags, so the add entry holds that
            // same collection and sees each refill.
            addTagItem = new AddTagItemViewModel(availableTags);
            // The parameter must be a TagItemViewModel, and removal is only possible while the
            // item is enabled.
            RemoveTagCommand = new RelayCommand(tag => Collection.Remove(((TagItemViewModel)tag).Tag), _ => IsEnabled);
            UpdateAvailableTags();
        }

        private readonly ObservableCollection<AvailableTagItemViewModel> availableTags = new ObservableCollection<AvailableTagItemViewModel>();
        private readonly AddTagItemViewModel addTagItem;

        /// <summary>
        /// The chosen tags, each removable, and after them, while the field can be edited, the
        /// entry that offers the tags not chosen yet.
        /// </summary>
        public IEnumerable<TagBaseItemViewModel> TagItems =>
            ((IEnumerable<string>)Value ?? Enumerable.Empty<string>()).OrderBy(t => t).Select(t => (TagBaseItemViewModel)new TagItemViewModel(t))
                .Concat(IsEnabled ? new TagBaseItemViewModel[] { addTagItem } : new TagBaseItemViewModel[0])
                .ToArray();

        /// <summary>
        /// Adds the tag picked from the offered ones; nothing stays picked.
        /// </summary>
        public AvailableTagItemViewModel TagToAdd
        {
            get => null;
            set
            {
                // A null pick is ignored, and so is any pick made while the field is disabled.
                if (value != null && IsEnabled)
                    Collection.Add(value.Tag);
            }
        }

        public ICommand RemoveTagCommand { get; }

        protected override void OnValueChanged()
        {
            // The offered tags are refreshed before TagItems is announced, so a view that rebuilds
            // from TagItems finds the add entry already up to date.
            base.OnValueChanged();
            UpdateAvailableTags();
            OnPropertyChanged(nameof(TagItems));
        }

        private void UpdateAvailableTags()
        {
            var chosen = (IEnumerable<string>)Value ?? Enumerable.Empty<string>();
            // The collection is cleared and refilled in place because the add entry keeps a
            // reference to it. For example, names {c, a, b} with value {b} leave a then c.
            availableTags.Clear();
            foreach (string tag in TagNames.Except(chosen).OrderBy(t => t))
                availableTags.Add(new AvailableTagItemViewModel(tag));
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            var errors = base.GetErrors(propertyName);

            // This check applies only to Value, and it adds a single error however many chosen
            // tags are missing from TagNames.
            if (propertyName == nameof(Value) && Collection.Cast<string>().Any(e => !TagNames.Contains(e)))
            {
                errors = errors.Cast<ValidationError>().Concat(new[]
                {
                    new ValidationError(nameof(Value), "Es ist mindestens ein ungültiger Tag vorhanden.")
                });
            }

            return errors;
        }
    }
}
