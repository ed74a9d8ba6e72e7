using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Telrovik.Client.Presentation.QuickFilter
{
	/// <summary>
	/// A column the quick search can look in: a displayed property of <typeparamref name="T"/>,
	/// searched when checked (or when no column is checked).
	/// </summary>
	internal class SearchMenuItem<T> : ViewModel
	{
		private readonly PropertyInfo property;
		private readonly Action checkedChanged;
		private bool isChecked;

		public SearchMenuItem(PropertyInfo property, Action checkedChanged)
		{
			this.property = property;
			this.checkedChanged = checkedChanged;
			Header = property.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? property.Name;
		}

		public string Header { get; }

		public bool IsChecked
		{
			get => isChecked;
			set
			{
				if (isChecked == value)
					return;
				isChecked = value;
				OnPropertyChanged(nameof(IsChecked));
				checkedChanged?.Invoke();
			}
		}

		public override bool HasErrors => false;

		/// <summary>
		/// True when the column is searched and the DTO's value contains the lower-case fragment.
		/// </summary>
		public bool Contains(T dto, string fragment, bool ignoreChecked)
		{
			if (!ignoreChecked && !IsChecked || dto == null || !property.DeclaringType.IsInstanceOfType(dto))
				return false;
			object value = property.GetValue(dto);
			string text = value is IFormattable formattable ? formattable.ToString(null, CultureInfo.CurrentCulture) : value?.ToString();
			return text?.ToLower().Contains(fragment) == true;
		}

		public override string ToString() => Header;
	}

	/// <summary>
	/// Creates the search columns of a type: its public properties with a Display attribute, or all
	/// of its simple public properties when none has one.
	/// </summary>
	internal static class SearchMenuItemGenerator
	{
		public static IEnumerable<SearchMenuItem<T>> GenerateSearchMenuItems<T>(Action checkedChanged = null)
		{
			var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Concat(typeof(T).IsInterface ? typeof(T).GetInterfaces().SelectMany(i => i.GetProperties()) : Enumerable.Empty<PropertyInfo>())
				.Where(p => p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<DisplayAttribute>()?.GetAutoGenerateFilter() != false)
				.ToArray();
			var displayed = properties.Where(p => p.GetCustomAttribute<DisplayAttribute>() != null).ToArray();
			var searched = displayed.Length > 0
				? displayed
				: properties.Where(p => p.PropertyType == typeof(string) || p.PropertyType.IsPrimitive || p.PropertyType == typeof(decimal) || p.PropertyType == typeof(DateTime)).ToArray();
			return searched.Select(p => new SearchMenuItem<T>(p, checkedChanged)).ToArray();
		}
	}
}
