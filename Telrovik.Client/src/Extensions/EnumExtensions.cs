using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Telrovik.Client.Extensions
{
    internal static class EnumExtensions
    {
        /// <summary>
        /// The Display attribute of the enumeration value, or null.
        /// </summary>
        public static DisplayAttribute GetDisplay(this Enum value) =>
            value.GetType().GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>();

        /// <summary>
        /// The text of the Description attribute of the enumeration value, or null.
        /// </summary>
        public static string GetDescription(this Enum value) =>
            value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description;
    }
}
