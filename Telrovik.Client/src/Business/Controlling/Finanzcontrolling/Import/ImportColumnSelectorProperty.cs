/*
 * Describes one column an Excel import can map: a property name, the name shown for it and extra
 * names kept as Aliases. The constructors chain so that the display name falls back to the
 * property name and the aliases default to an empty array. A flag that only the constructors set
 * lets a default instance report IsEmpty.
 */
using System.Collections.Generic;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    internal struct ImportColumnSelectorProperty
    {
        private readonly bool hasValue;

        public ImportColumnSelectorProperty(string propertyName)
            : this(propertyName, propertyName)
        {
        }

        public ImportColumnSelectorProperty(string propertyName, string displayName)
            : this(propertyName, displayName, new string[] { })
        {
        }

        /// <summary>
        /// Chains to the one-name constructor, which sets the display name to the property name,
        /// then replaces its empty alias array with the given one.
        /// </summary>
        public ImportColumnSelectorProperty(string propertyName, string[] aliases)
            : this(propertyName)
        {
            Aliases = aliases;
        }

        public ImportColumnSelectorProperty(string propertyName, string displayName, params string[] aliases)
        {
            PropertyName = propertyName;
            DisplayName = displayName ?? propertyName;
            Aliases = aliases;

            // default(ImportColumnSelectorProperty) runs no constructor, so it leaves this false
            // and reads as IsEmpty.
            hasValue = true;
        }

        public string PropertyName { get; }

        public string DisplayName { get; }

        public IEnumerable<string> Aliases { get; }

        public bool IsEmpty => !hasValue;

        #region Generated equality members

        public override bool Equals(object obj)
        {
            if (!(obj is ImportColumnSelectorProperty))
                return false;

            var property = (ImportColumnSelectorProperty)obj;
            return PropertyName == property.PropertyName &&
                   DisplayName == property.DisplayName &&
                   EqualityComparer<IEnumerable<string>>.Default.Equals(Aliases, property.Aliases);
        }

        public override int GetHashCode()
        {
            var hashCode = 1557070976;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(PropertyName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(DisplayName);
            hashCode = hashCode * -1521134295 + EqualityComparer<IEnumerable<string>>.Default.GetHashCode(Aliases);
            return hashCode;
        }

        #endregion
    }
}
