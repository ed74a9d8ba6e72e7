using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.List;

namespace Telrovik.Client.Presentation.Editor
{
	/// <summary>
	/// Builds the fields of an object from its properties: those with a Display attribute or a
	/// configuration, grouped by the Display group name ("^" is the header), each field of the kind
	/// the property's type, data type or configuration asks for.
	/// </summary>
	internal class ControlItemsGenerator
	{
		public const string HeaderGroupName = "^";

		/// <summary>
		/// Group of the fields whose Display attribute names no group.
		/// </summary>
		public string DefaultGroupName { get; set; } = "Allgemein";

		public Dictionary<MemberInfo, ControlItemConfiguration> Configurations { get; } = new Dictionary<MemberInfo, ControlItemConfiguration>();

		public Dictionary<string, DisplayGroupAttributeConfiguration> DisplayGroupConfigurations { get; } = new Dictionary<string, DisplayGroupAttributeConfiguration>();

		/// <summary>
		/// The fields of the header group.
		/// </summary>
		public IEnumerable<ControlItem> GetHeaderControls(object sourceObject, bool editable = true, bool hideEmptyValues = false)
		{
			return CreateControls(sourceObject, editable, hideEmptyValues, false)
				.Where(c => GetGroupName(c) == HeaderGroupName)
				.ToArray();
		}

		/// <summary>
		/// The fields of all other groups, group by group in the order of the DisplayGroup
		/// attributes of the object's type.
		/// </summary>
		public IEnumerable<IGrouping<string, ControlItem>> GetControls(object sourceObject, bool editable = true, bool isDialog = false,
			bool hideEmptyValues = false, bool hideReadOnlyGroups = false, bool isNew = false)
		{
			var groups = InGroupOrder(sourceObject.GetType(), CreateControls(sourceObject, editable, hideEmptyValues, isNew)
				.Where(c => GetGroupName(c) != HeaderGroupName), GetGroupName)
				.ToArray();
			foreach (var group in groups)
			{
				if (DisplayGroupConfigurations.TryGetValue(group.Key, out var groupConfiguration) && groupConfiguration.ReadOnlyCondition(sourceObject))
				{
					if (hideReadOnlyGroups && !editable)
						continue;
					foreach (ControlItem item in group)
						item.IsReadOnly = true;
				}
			}
			return groups;
		}

		/// <summary>
		/// Marks the first input field of each group, which gets the focus.
		/// </summary>
		public void SetFirstInputControlItemOfGroups(IEnumerable<GroupItem> groups)
		{
			foreach (GroupItem group in groups)
				SetFirstInputControlItem(group.Items);
		}

		public void SetFirstInputControlItem(IEnumerable<ControlItem> controlItems)
		{
			bool found = false;
			foreach (ControlItem item in controlItems)
			{
				item.IsFirstInputControl = !found && item.IsInputControl && item.IsEnabled;
				found |= item.IsFirstInputControl;
			}
		}

		/// <summary>
		/// The columns of a list whose rows show objects of <paramref name="dtoType"/>: the object's
		/// fields, group by group as the editor orders them, then the further fields of the row
		/// type. A column shows the row's own property where the row has one, else that of the
		/// row's Dto.
		/// </summary>
		public IEnumerable<ListColumn> GetColumns(Type dtoType, Type rowType)
		{
			var rowProperties = new HashSet<string>(rowType.GetProperties().Select(p => p.Name));
			var dtoProperties = new HashSet<string>(dtoType.GetProperties().Select(p => p.Name));
			var fields = GetFields(dtoType).Concat(GetFields(rowType).Where(f => !dtoProperties.Contains(f.Property.Name)));
			return InGroupOrder(dtoType, fields, f => f.Display?.GetGroupName())
				.SelectMany(g => g)
				.Select(f => new ListColumn(
					f.Display?.GetName() ?? f.Property.Name,
					rowProperties.Contains(f.Property.Name) ? f.Property.Name : "Dto." + f.Property.Name,
					(f.Configuration?.DisplayFormatAttribute ?? f.Property.GetAttribute<DisplayFormatAttribute>())?.DataFormatString
						?? ((Nullable.GetUnderlyingType(f.Property.PropertyType) ?? f.Property.PropertyType) == typeof(DateTime) ? "{0:d}" : null),
					f.Property.PropertyType))
				.ToArray();
		}

		/// <summary>
		/// The items grouped by their group name, the groups in the order of the DisplayGroup
		/// attributes of the type, the others after them as they first appear.
		/// </summary>
		private IEnumerable<IGrouping<string, T>> InGroupOrder<T>(Type type, IEnumerable<T> items, Func<T, string> groupName)
		{
			var groupOrder = type.GetCustomAttributes<DisplayGroupAttribute>(true).ToDictionary(g => g.Name, g => g.Order);
			return items.GroupBy(i => groupName(i) ?? DefaultGroupName)
				.OrderBy(g => groupOrder.TryGetValue(g.Key, out int order) ? order : int.MaxValue);
		}

		/// <summary>
		/// The properties of the type shown as fields, in the order of their Display attributes;
		/// of equal order, those of a base class first.
		/// </summary>
		private (PropertyInfo Property, ControlItemConfiguration Configuration, DisplayAttribute Display)[] GetFields(Type type) =>
			type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.GetIndexParameters().Length == 0)
				.Select(p => (Property: p, Configuration: GetConfiguration(p)))
				.Where(p => p.Configuration != null || p.Property.GetAttribute<DisplayAttribute>() != null)
				.Where(p => p.Property.GetAttribute<BrowsableAttribute>()?.Browsable != false)
				.Select(p => (p.Property, p.Configuration, p.Configuration?.DisplayAttribute ?? p.Property.GetAttribute<DisplayAttribute>()))
				.OrderBy(p => p.Item3?.GetOrder() ?? int.MaxValue)
				.ThenBy(p => GetBaseTypes(p.Property.DeclaringType).Count())
				.ToArray();

		private static IEnumerable<Type> GetBaseTypes(Type type)
		{
			for (type = type.BaseType; type != null; type = type.BaseType)
				yield return type;
		}

		private IEnumerable<ControlItem> CreateControls(object sourceObject, bool editable, bool hideEmptyValues, bool isNew)
		{
			if (sourceObject == null)
				yield break;
			foreach (var p in GetFields(sourceObject.GetType()))
			{
				if (p.Configuration?.HideCondition?.Invoke(sourceObject) == true)
					continue;
				ControlItem item = CreateControl(sourceObject, p.Property, p.Configuration, p.Display);
				if (hideEmptyValues && item.IsValueEmpty)
				{
					item.Dispose();
					continue;
				}
				if (!editable || p.Configuration?.ReadOnlyCondition?.Invoke(sourceObject) == true
					|| p.Property.GetAttribute<EditableAttribute>()?.AllowEdit == false && !isNew)
					item.IsReadOnly = true;
				yield return item;
			}
		}

		private ControlItemConfiguration GetConfiguration(PropertyInfo property)
		{
			foreach (var entry in Configurations)
			{
				if (entry.Key.Name == property.Name && entry.Key.DeclaringType.IsAssignableFrom(property.DeclaringType ?? property.ReflectedType))
					return entry.Value;
			}
			return null;
		}

		private static string GetGroupName(ControlItem item) => item.DisplayAttribute?.GetGroupName();

		private ControlItem CreateControl(object sourceObject, PropertyInfo property, ControlItemConfiguration configuration, DisplayAttribute display)
		{
			DisplayFormatAttribute format = configuration?.DisplayFormatAttribute != null && (configuration.FormatCondition?.Invoke(sourceObject) ?? true)
				? configuration.DisplayFormatAttribute
				: property.GetAttribute<DisplayFormatAttribute>();
			ItemsSource itemsSource = configuration?.ItemsSource;
			string name = property.Name;
			ControlItem item;
			if (configuration?.CustomType != null)
			{
				if (configuration.CustomTypeConstructorFunc != null)
					item = configuration.CustomTypeConstructorFunc(sourceObject, name, display, format);
				else if (configuration.CustomType.GetConstructor(new[] { typeof(object), typeof(string), typeof(ControlItemConfiguration), typeof(ItemsSource) }) != null)
					item = (ControlItem)Activator.CreateInstance(configuration.CustomType, sourceObject, name, configuration, itemsSource);
				else if (configuration.CustomType.GetConstructor(new[] { typeof(object), typeof(string), typeof(DisplayAttribute), typeof(DisplayFormatAttribute) }) != null)
					item = (ControlItem)Activator.CreateInstance(configuration.CustomType, sourceObject, name, display, format);
				else
					item = (ControlItem)Activator.CreateInstance(configuration.CustomType, sourceObject, name, display);
			}
			else
			{
				item = CreateDefaultControl(sourceObject, property, configuration, display, format, itemsSource);
			}

			if (configuration != null)
			{
				item.IsRequired = configuration.IsRequired ?? property.GetAttribute<RequiredAttribute>() != null;
				item.CustomValidation = configuration.CustomValidation;
				item.WarningConditions = configuration.WarningConditions;
				if (configuration.LinkAction != null)
					item.LinkAction = configuration.LinkAction;
				if (configuration.ChangedAction != null)
					item.PropertyChanged += (s, e) =>
					{
						if (e.PropertyName == nameof(ControlItem.Value))
							configuration.ChangedAction(item.Value);
					};
				if (item is DatePickerItem datePicker && configuration is DatePickerConfiguration dates)
				{
					datePicker.MinDate = dates.MinDate;
					datePicker.MaxDate = dates.MaxDate;
				}
				configuration.AfterConstructAction?.Invoke(item);
			}
			else
			{
				item.IsRequired = property.GetAttribute<RequiredAttribute>() != null;
			}
			return item;
		}

		private static ControlItem CreateDefaultControl(object sourceObject, PropertyInfo property, ControlItemConfiguration configuration,
			DisplayAttribute display, DisplayFormatAttribute format, ItemsSource itemsSource)
		{
			string name = property.Name;
			Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
			DataType? dataType = property.GetAttribute<DataTypeAttribute>()?.DataType;
			if (type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type))
				return configuration is CollectionConfiguration || itemsSource != null
					? new CollectionItem(sourceObject, name, configuration ?? new ControlItemConfiguration { DisplayAttribute = display }, itemsSource)
					: new TextBoxItem(sourceObject, name, display, format);
			if (itemsSource != null || type.IsEnum)
				return new ComboBoxItem(sourceObject, name, display, format, itemsSource);
			if (type == typeof(bool))
				return new CheckBoxItem(sourceObject, name, display, format);
			if (type == typeof(DateTime))
				return new DatePickerItem(sourceObject, name, display, format);
			if (dataType == DataType.Html)
				return new RichTextItem(sourceObject, name, display);
			if (dataType == DataType.MultilineText)
				return new MultilineTextItem(sourceObject, name, display);
			return new TextBoxItem(sourceObject, name, display, format);
		}
	}
}
