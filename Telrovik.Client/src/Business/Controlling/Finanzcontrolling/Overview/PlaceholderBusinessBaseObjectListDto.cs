/*
 * List entry that stands in for a real business object. It shows a fixed display name and can
 * carry an optional empty object. Two placeholders are equal only when they have the same name and
 * the same empty object.
 */
using System.Collections.Generic;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    public class PlaceholderBusinessBaseObjectListDto : BusinessBaseObjectListDto
    {
        public PlaceholderBusinessBaseObjectListDto(string displayName, IEmptyObject emptyObject = null)
        {
            this.displayName = displayName;
            // May be null when the placeholder has no empty object attached.
            EmptyObject = emptyObject;
        }

        private readonly string displayName;

        public IEmptyObject EmptyObject { get; }

        public override string ToString()
        {
            return displayName;
        }

        public override bool Equals(object obj)
        {
            var dto = obj as PlaceholderBusinessBaseObjectListDto;
            // The empty objects are typed as an interface, so == compares references, not
            // contents.
            return dto != null &&
                   EmptyObject == dto.EmptyObject &&
                   displayName == dto.displayName;
        }

        public override int GetHashCode()
        {
            // Hashing uses the name only; equal placeholders share a name, so they also share a
            // hash.
            return 801239494 + EqualityComparer<string>.Default.GetHashCode(displayName);
        }

        /// <summary>
        /// Sorts placeholders by the inherited Name with a culture-aware compare, not by the
        /// display name. Against anything else, null included, it reports -1, meaning it sorts
        /// first.
        /// </summary>
        public override int CompareTo(object obj)
        {
            var dto = obj as PlaceholderBusinessBaseObjectListDto;

            if (dto != null)
            {
                return string.Compare(Name, dto.Name);
            }

            return -1;
        }
    }
}
