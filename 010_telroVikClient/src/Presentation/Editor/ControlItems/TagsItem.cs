using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
    internal class TagsItem : CollectionItem
    {
        public IEnumerable<string> TagNames { get; }

        private IEnumerable<string> required;

        public IEnumerable<string> Required
        {
            get { return required; }
            set
            {
                // Equals compares references here, so a new sequence with the same tags still
                // raises a change.
                if (Equals(required, value))
                    return;

                required = value;
                OnPropertyChanged(nameof(Required));
            }
        }

        public TagsItem(object sourceObject, string property, ControlItemConfiguration configuration, ItemsSource itemsSource) : base(sourceObject, property, configuration, itemsSource)
        {
            // TagNames is captured once here, so entries added to ItemsSource later are treated as
            // unknown.
            TagNames = ItemsSource.OfType<TagDto>().Select(t => t.Name).ToArray();
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            var errors = base.GetErrors(propertyName);

            // Only errors for Value get the unknown-tag check. Any entry not in TagNames adds one
            // error, however many entries are unknown, and the comparison is case-sensitive.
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
