using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Settings.ViewModelSettings
{
    /// <summary>
    /// A saved view of a list: the criteria it was loaded with and the layout of its grid.
    /// </summary>
    [Serializable]
    public class ViewModelSettings
    {
        public string Name { get; set; }

        /// <summary>
        /// Full name of the view model type the settings belong to.
        /// </summary>
        public string ViewModelType { get; set; }

        public List<ViewModelSettingsPropertyValue> CriteriaPropertyValues { get; set; } = new List<ViewModelSettingsPropertyValue>();

        public DataGridLayoutInfo DataGridLayoutInfo { get; set; }

        public bool TryGetCriteriaPropertyValue<T>(string propertyName, out T value)
        {
            if (TryGetCriteriaPropertyValue(propertyName, typeof(T), out object result))
            {
                value = (T)result;
                return true;
            }
            value = default;
            return false;
        }

        /// <summary>
        /// The saved value of a criterion converted to the given type; false when there is none.
        /// </summary>
        public bool TryGetCriteriaPropertyValue(string propertyName, Type type, out object value)
        {
            ViewModelSettingsPropertyValue entry = CriteriaPropertyValues.LastOrDefault(v => v.PropertyName == propertyName);
            value = null;
            if (entry == null)
                return false;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (entry.Value == null)
                return !type.IsValueType || target != type;
            value = target.IsInstanceOfType(entry.Value) ? entry.Value
                : target.IsEnum ? Enum.ToObject(target, entry.Value)
                : Convert.ChangeType(entry.Value, target);
            return true;
        }

        public override bool Equals(object obj) =>
            obj is ViewModelSettings other
            && other.GetType() == GetType()
            && ViewModelType == other.ViewModelType
            && CriteriaPropertyValues.SequenceEqual(other.CriteriaPropertyValues);

        public override int GetHashCode() => (ViewModelType ?? string.Empty).GetHashCode() * 31 + CriteriaPropertyValues.Count;
    }

    /// <summary>
    /// The value of one criterion of a saved view.
    /// </summary>
    [Serializable]
    public class ViewModelSettingsPropertyValue
    {
        public string PropertyName { get; set; }

        public object Value { get; set; }

        public override bool Equals(object obj) => obj is ViewModelSettingsPropertyValue other && other.PropertyName == PropertyName && Equals(other.Value, Value);

        public override int GetHashCode() => (PropertyName ?? string.Empty).GetHashCode();
    }

    /// <summary>
    /// A view model whose view can be saved under a name and restored. A document of the main menu
    /// (with a public parameterless constructor) that implements it gets its saved views as child
    /// entries of its menu entry, and Ansicht speichern and Ansichten verwalten of the main window.
    /// </summary>
    internal interface IHasSettings
    {
        /// <summary>
        /// The current view, as a public type that XmlSerializer writes; criterion values are
        /// numbers, texts, truth values or dates (enumerations as int). The caller sets Name and
        /// ViewModelType.
        /// </summary>
        ViewModelSettings GetSettings();

        /// <summary>
        /// Restores a saved view; a view opened from the menu is applied to a new instance before
        /// it is opened (and loaded).
        /// </summary>
        void ApplySettings(ViewModelSettings settings);
    }
}
