/*
 * Turns an enum type given in XAML into an array of value and display-name pairs for binding, such
 * as the items of a combo box. The constructor checks the type. ProvideValue builds one member per
 * enum value, and GetDisplayString reads the attributes on each value's field.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;

namespace Telrovik.Client.Presentation.WpfHelpers
{
    /// <summary>
    /// Markup extension listing the values of an enumeration with their display names (the Display
    /// or Description attribute of each value, else its name).
    /// </summary>
    public class EnumerationExtension : MarkupExtension
    {
        private Type enumType;

        public EnumerationExtension(Type enumType)
        {
            EnumType = enumType ?? throw new ArgumentNullException(nameof(enumType));
        }

        public Type EnumType
        {
            get => enumType;
            private set
            {
                // A nullable enum is unwrapped, so typeof(DayOfWeek?) stores DayOfWeek; any other
                // type that is not an enum throws.
                Type type = Nullable.GetUnderlyingType(value) ?? value;
                if (!type.IsEnum)
                    throw new ArgumentException("Der Typ muss eine Enumeration sein.", nameof(value));
                enumType = type;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider) =>
            Enum.GetValues(EnumType).Cast<object>()
                .Select(value => new EnumerationMember { Value = value, DisplayString = GetDisplayString(value) })
                .ToArray();

        private string GetDisplayString(object value)
        {
            // The field is looked up by the value's name; a value with no field of its own, such
            // as a combination of flags, falls back to ToString.
            FieldInfo field = EnumType.GetField(value.ToString());
            return field?.GetCustomAttribute<DisplayAttribute>()?.GetName()
                ?? field?.GetCustomAttribute<DescriptionAttribute>()?.Description
                ?? value.ToString();
        }

        public class EnumerationMember
        {
            public string DisplayString { get; set; }

            public object Value { get; set; }

            /// <summary>
            /// Without an item template, a list shows the display name.
            /// </summary>
            public override string ToString() => DisplayString;
        }
    }
}
