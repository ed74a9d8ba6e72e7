using System;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	/// <summary>
	/// Field choosing its value from a list: the configured items, or the values of an enumeration.
	/// A nullable property gets a placeholder entry for "none".
	/// </summary>
	internal abstract class SelectorItem : ControlItem
	{
		private readonly Func<IEnumerable> listMember;

		protected SelectorItem(object sourceObject, string property, DisplayAttribute displayAttribute, DisplayFormatAttribute displayFormatAttribute, ItemsSource itemsSource = null)
			: base(sourceObject, property, displayAttribute, displayFormatAttribute)
		{
			listMember = itemsSource?.ListMember?.Compile();
			AllowOtherValues = itemsSource?.AllowOtherValues ?? false;
		}

		public bool AllowOtherValues { get; }

		public override bool IsInputControl => true;

		public IEnumerable Items
		{
			get
			{
				Type type = Nullable.GetUnderlyingType(PropertyInfo.PropertyType) ?? PropertyInfo.PropertyType;
				IEnumerable items = listMember?.Invoke() ?? (type.IsEnum ? Enum.GetValues(type) : Enumerable.Empty<object>());
				bool canBeNull = !PropertyInfo.PropertyType.IsValueType || Nullable.GetUnderlyingType(PropertyInfo.PropertyType) != null;
				return canBeNull && !IsRequired ? new object[] { new PlaceholderItem() }.Concat(items.Cast<object>()).ToArray() : items.Cast<object>().ToArray();
			}
		}

		/// <summary>
		/// The chosen entry; the placeholder stands for no value.
		/// </summary>
		public object SelectedItem
		{
			get => Value ?? new PlaceholderItem();
			set => Value = value is IPlaceholderItem ? null : value;
		}

		protected override void OnValueChanged()
		{
			base.OnValueChanged();
			OnPropertyChanged(nameof(SelectedItem));
		}
	}

	/// <summary>
	/// Choice from a list.
	/// </summary>
	internal class ComboBoxItem : SelectorItem
	{
		public ComboBoxItem(object sourceObject, string property, DisplayAttribute displayAttribute, DisplayFormatAttribute displayFormatAttribute, ItemsSource itemsSource = null)
			: base(sourceObject, property, displayAttribute, displayFormatAttribute, itemsSource)
		{
		}
	}

	/// <summary>
	/// Choice from a long list that can be searched by typing.
	/// </summary>
	internal class SearchableComboBoxItem : SelectorItem
	{
		public SearchableComboBoxItem(object sourceObject, string property, DisplayAttribute displayAttribute, DisplayFormatAttribute displayFormatAttribute, ItemsSource itemsSource = null)
			: base(sourceObject, property, displayAttribute, displayFormatAttribute, itemsSource)
		{
		}
	}

	/// <summary>
	/// An entry of a list that stands for no selection.
	/// </summary>
	public interface IPlaceholderItem
	{
	}
}
