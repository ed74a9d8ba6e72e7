using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Presentation.Editor
{
	/// <summary>
	/// How one member is shown and checked by the <see cref="ControlItemsGenerator"/>; filled by
	/// <see cref="ControlItemPropertyConfiguration{T}"/>.
	/// </summary>
	internal class ControlItemConfiguration
	{
		public ControlItemConfiguration()
		{
		}

		/// <summary>
		/// Copies the settings of another configuration.
		/// </summary>
		public ControlItemConfiguration(ControlItemConfiguration configuration)
		{
			CustomType = configuration.CustomType;
			CustomTypeConstructorFunc = configuration.CustomTypeConstructorFunc;
			AfterConstructAction = configuration.AfterConstructAction;
			ReadOnlyCondition = configuration.ReadOnlyCondition;
			IsRequired = configuration.IsRequired;
			HideCondition = configuration.HideCondition;
			DisplayAttribute = configuration.DisplayAttribute;
			DisplayFormatAttribute = configuration.DisplayFormatAttribute;
			FormatCondition = configuration.FormatCondition;
			WarningConditions = configuration.WarningConditions;
			CustomValidation = configuration.CustomValidation;
			ChangedAction = configuration.ChangedAction;
			LinkAction = configuration.LinkAction;
			ItemsSource = configuration.ItemsSource;
			DependsOn = new List<string>(configuration.DependsOn);
		}

		public Type CustomType { get; set; }

		public Func<object, string, DisplayAttribute, DisplayFormatAttribute, ControlItem> CustomTypeConstructorFunc { get; set; }

		public Action<ControlItem> AfterConstructAction { get; set; }

		public Func<object, bool> ReadOnlyCondition { get; set; }

		public bool? IsRequired { get; set; }

		public Func<object, bool> HideCondition { get; set; }

		public DisplayAttribute DisplayAttribute { get; set; }

		public DisplayFormatAttribute DisplayFormatAttribute { get; set; }

		public Func<object, bool> FormatCondition { get; set; }

		public List<WarningCondition> WarningConditions { get; set; }

		public Func<object, IEnumerable<string>> CustomValidation { get; set; }

		public Action<object> ChangedAction { get; set; }

		public Action<object> LinkAction { get; set; }

		public ItemsSource ItemsSource { get; set; }

		/// <summary>
		/// Names of the properties whose changes make the field check itself again.
		/// </summary>
		public List<string> DependsOn { get; private set; } = new List<string>();
	}

	/// <summary>
	/// Configuration of a member shown as a collection.
	/// </summary>
	internal class CollectionConfiguration : ControlItemConfiguration
	{
		public CollectionConfiguration(ControlItemConfiguration configuration) : base(configuration)
		{
		}

		public bool IgnoreDuplicates { get; set; }
	}

	/// <summary>
	/// Configuration of a date member with the range that may be chosen.
	/// </summary>
	internal class DatePickerConfiguration : ControlItemConfiguration
	{
		public DatePickerConfiguration(ControlItemConfiguration configuration) : base(configuration)
		{
		}

		public DateTime? MinDate { get; set; }

		public DateTime? MaxDate { get; set; }
	}
}
