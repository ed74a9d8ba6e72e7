using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
	internal static class EnumDisplayExtensions
	{
		/// <summary>
		/// The Display name of the value's field in the enumeration type, else the value's name.
		/// </summary>
		public static string GetDisplayName(this Enum value, Type enumType)
		{
			var name = Enum.GetName(enumType, value);
			return enumType.GetField(name ?? string.Empty)?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? name ?? value.ToString();
		}
	}
}
