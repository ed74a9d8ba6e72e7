using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.Converter
{
    /// <summary>
    /// Shows a key gesture as text in the current culture, e.g. "Strg+N".
    /// </summary>
    public class KeyGestureConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            (value as KeyGesture)?.GetDisplayStringForCulture(culture) ?? string.Empty;

        /// <summary>
        /// The key as shown in menus, e.g. "F" or "F5".
        /// </summary>
        public static string GetKeyString(Key key) => new System.Windows.Input.KeyConverter().ConvertToString(null, CultureInfo.CurrentCulture, key);

        /// <summary>
        /// The modifier keys as shown in menus followed by "+", e.g. "Strg+"; empty for none.
        /// </summary>
        public static string GetModifierString(ModifierKeys modifiers)
        {
            string text = new ModifierKeysConverter().ConvertToString(null, CultureInfo.CurrentCulture, modifiers);
            return string.IsNullOrEmpty(text) ? string.Empty : text + "+";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
