/*
 * Collects, through chained calls, per-member editor settings for objects of type T in the
 * Configurations dictionary of a ControlItemsGenerator, keyed by the member's MemberInfo. A
 * configuration object holds only the generator and the member, so every instance for the same
 * member reads and writes the same dictionary entry. ForProperty starts a chain. WithItemsSource,
 * AsCollection and AsDatePicker switch to nested subclasses whose constructors replace the entry
 * with a specialised configuration built from the current one. Predicates over T are stored as
 * object-typed delegates that cast back to T when they are evaluated.
 */
using Telrovik.Client.Presentation.WpfHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.Editor.ControlItems;
using JetBrains.Annotations;

namespace Telrovik.Client.Presentation.Editor
{
	internal class ControlItemPropertyConfiguration<T>
	{
		private readonly ControlItemsGenerator generator;
		private readonly MemberInfo member;

		/// <summary>
		/// Adds an empty entry only when none exists, so starting a second chain on the same member
		/// keeps the settings made earlier.
		/// </summary>
		private ControlItemPropertyConfiguration(ControlItemsGenerator generator, MemberInfo member)
		{
			this.member = member;
			if (generator == null) throw new ArgumentNullException(nameof(generator));
			this.generator = generator;
			if (!generator.Configurations.ContainsKey(member))
				generator.Configurations[member] = new ControlItemConfiguration();
		}

		/// <summary>
		/// Lets the subclasses share the generator and member of the chain they continue; the entry
		/// already exists, so the chained constructor leaves it untouched.
		/// </summary>
		private ControlItemPropertyConfiguration(ControlItemPropertyConfiguration<T> configuration)
			: this(configuration.generator, configuration.member)
		{
		}

		/// <summary>
		/// Looked up on every access rather than cached, so once a subclass constructor replaces
		/// the entry, all later calls act on the replacement.
		/// </summary>
		private ControlItemConfiguration Configuration => generator.Configurations[member];

		[PublicAPI]
		public static ControlItemPropertyConfiguration<T> ForProperty<TProperty>(ControlItemsGenerator generator, Expression<Func<T, TProperty>> propertyExpression)
		{
			// The cast requires a lambda body that is a plain member access such as x => x.Name; a
			// body wrapped in a conversion is a UnaryExpression and fails with
			// InvalidCastException.
			MemberInfo memberInfo = ((MemberExpression)propertyExpression.Body).Member;
			if (memberInfo == null) throw new ArgumentNullException(nameof(propertyExpression));
			return new ControlItemPropertyConfiguration<T>(generator, memberInfo);
		}

		[PublicAPI]
		public ListControlItemPropertyConfiguration WithItemsSource(Expression<Func<IEnumerable>> listMember)
		{
			if (listMember == null) throw new ArgumentNullException(nameof(listMember));

			// The returned object replaces this member's entry, and later list-specific calls act
			// on that new entry.
			return new ListControlItemPropertyConfiguration(this, listMember);
		}

		[PublicAPI]
		public CollectionItemPropertyConfiguration AsCollection(Expression<Func<IEnumerable>> sourceList = null)
		{
			// A null sourceList is passed on unchanged as the list member of the ItemsSource.
			return new CollectionItemPropertyConfiguration(this, sourceList);
		}

		public DatePickerControlItemPropertyConfiguration AsDatePicker()
		{
			return new DatePickerControlItemPropertyConfiguration(this);
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> As<TControlItem>(Func<object, string, DisplayAttribute, DisplayFormatAttribute, ControlItem> customTypeConstructorFunc = null)
			where TControlItem : ControlItem
		{
			// Assigning a null factory clears any factory set earlier for this member.
			Configuration.CustomType = typeof(TControlItem);
			Configuration.CustomTypeConstructorFunc = customTypeConstructorFunc;

			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> As<TControlItem>(Action<TControlItem> afterConstructAction)
			where TControlItem : ControlItem
		{
			Configuration.CustomType = typeof(TControlItem);
			// Unlike the other overload, a null action leaves an earlier AfterConstructAction in
			// place; the stored wrapper throws InvalidCastException if the created item is not a
			// TControlItem.
			if (afterConstructAction != null) Configuration.AfterConstructAction = e => afterConstructAction((TControlItem)e);

			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> ReadOnly()
		{
			// Stored as an always-true condition, so a later ReadOnlyWhen replaces it, and the
			// last call wins.
			return ReadOnlyWhen(_ => true);
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> ReadOnlyWhen(Predicate<T> condition)
		{
			// The object passed when the condition is evaluated must be a T, or the cast throws.
			Configuration.ReadOnlyCondition = o => condition((T)o);

			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> Required(bool isRequired = true)
		{
			Configuration.IsRequired = isRequired;

			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> Hidden()
		{
			return HiddenWhen(_ => true);
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> HiddenWhen(Predicate<T> condition)
		{
			Configuration.HideCondition = (o) => condition((T)o);

			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> DisplayAs(DisplayAttribute displayAttribute)
		{
			Configuration.DisplayAttribute = displayAttribute;

			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> FormatAsWhen(DisplayFormatAttribute displayFormatAttribute, Predicate<T> condition)
		{
			Configuration.DisplayFormatAttribute = displayFormatAttribute;
			Configuration.FormatCondition = o => condition((T)o);

			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> WarningWhen(WarningCondition warningCondition)
		{
			// Unlike the other settings, warnings accumulate, and each call appends one condition
			// to a lazily created list.
			if (Configuration.WarningConditions == null) Configuration.WarningConditions = new List<WarningCondition>();
			Configuration.WarningConditions.Add(warningCondition);

			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> WarningWhen(Predicate<T> condition, string title, string message = null)
		{
			return WarningWhen(new WarningCondition(o => condition((T)o), title, message));
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> OnValidate(Func<T, IEnumerable<string>> validation)
		{
			Configuration.CustomValidation = o => validation((T)o);

			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> OnValidate(Predicate<T> condition, string error)
		{
			// A true condition means invalid. For example, OnValidate(x => x.Count < 0, "msg") on
			// an object with Count -1 yields one message, and on Count 0 it yields none. This
			// replaces any earlier validation.
			OnValidate(o => condition(o) ? new[] { error } : new string[0]);
			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> OnChanged(Action<object> action)
		{
			Configuration.ChangedAction = action;

			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> OnClick(Action<T> linkAction)
		{
			Configuration.LinkAction = o => linkAction((T)o);

			return this;
		}

		[PublicAPI]
		public ControlItemPropertyConfiguration<T> OnChanged<TObj>(Action<TObj> action)
			where TObj : class
		{
			return OnChanged(o =>
				{
					// A value that is not a TObj, including null, is ignored without invoking the
					// action.
					if (o is TObj result)
						action(result);
				}
			);
		}

		[PublicAPI]
		public class ListControlItemPropertyConfiguration : ControlItemPropertyConfiguration<T>
		{
			public ListControlItemPropertyConfiguration(ControlItemPropertyConfiguration<T> configuration, Expression<Func<IEnumerable>> listMember)
				: base(configuration)
			{
				// Rebuilds the entry with an ItemsSource holding only the list member: other
				// values are not allowed, there is no edit action, add command or comparer,
				// reordering is off and there is no sort.
				generator.Configurations[member] = new ControlItemConfiguration(configuration.Configuration)
				{
					ItemsSource = new ItemsSource(listMember, false, null, null, null, false, null)
				};
			}

			/// <summary>
			/// ItemsSource has no setters, so each method below builds a new instance, copies six
			/// values and changes one.
			/// </summary>
			private ItemsSource ItemsSource => Configuration.ItemsSource;

			public ListControlItemPropertyConfiguration AllowOtherValues(bool allowOtherValues = true)
			{
				PropertyInfo propertyInfo = member as PropertyInfo;
				// Only a property of type string qualifies; a field or a property of any other
				// type throws.
				if (propertyInfo == null || propertyInfo.PropertyType != typeof(string)) throw new InvalidOperationException("'AllowOtherValues' kann nur für String-Eigenschaften verwendet werden");
				Configuration.ItemsSource = new ItemsSource(ItemsSource.ListMember, allowOtherValues, ItemsSource.EditAction, ItemsSource.AddCommands, ItemsSource.Comparer, ItemsSource.AllowItemReordering, ItemsSource.SortDescription);

				return this;
			}

			public ListControlItemPropertyConfiguration AllowItemReordering(bool allowItemReordering = true)
			{
				Configuration.ItemsSource = new ItemsSource(ItemsSource.ListMember, ItemsSource.AllowOtherValues, ItemsSource.EditAction, ItemsSource.AddCommands, ItemsSource.Comparer, allowItemReordering, ItemsSource.SortDescription);

				return this;
			}

			public ListControlItemPropertyConfiguration OnEdit(Action<IList, object> editAction)
			{
				if (editAction == null) throw new ArgumentNullException(nameof(editAction));
				Configuration.ItemsSource = new ItemsSource(ItemsSource.ListMember, ItemsSource.AllowOtherValues, editAction, ItemsSource.AddCommands, ItemsSource.Comparer, ItemsSource.AllowItemReordering, ItemsSource.SortDescription);

				return this;
			}

			public ListControlItemPropertyConfiguration OnDoubleClick(Action<IList, object> doubleClickAction)
			{
				// This uses the two-argument constructor, which keeps only the list member and
				// sets DetailAction, so the other list settings return to their defaults. A later
				// builder call uses the seven-argument constructor, which does not carry
				// DetailAction.
				Configuration.ItemsSource = new ItemsSource(ItemsSource.ListMember, doubleClickAction);

				return this;
			}

			public ListControlItemPropertyConfiguration WithAddCommand(UICommand command)
			{
				if (command == null) throw new ArgumentNullException(nameof(command));
				// Commands accumulate in the order they are added; a null AddCommands is treated
				// as an empty sequence.
				IEnumerable<UICommand> uiCommands = (ItemsSource.AddCommands ?? new UICommand[0]).Concat(new[] { command });
				Configuration.ItemsSource = new ItemsSource(ItemsSource.ListMember, ItemsSource.AllowOtherValues, ItemsSource.EditAction, uiCommands, ItemsSource.Comparer, ItemsSource.AllowItemReordering, ItemsSource.SortDescription);

				return this;
			}

			public ListControlItemPropertyConfiguration CompareUsing(IEqualityComparer comparer)
			{
				Configuration.ItemsSource = new ItemsSource(ItemsSource.ListMember, ItemsSource.AllowOtherValues, ItemsSource.EditAction, ItemsSource.AddCommands, comparer, ItemsSource.AllowItemReordering, ItemsSource.SortDescription);

				return this;
			}

			public ListControlItemPropertyConfiguration CompareUsing<TComparer>()
				where TComparer : IEqualityComparer, new()
			{
				return CompareUsing(new TComparer());
			}

			public ListControlItemPropertyConfiguration WithSortDescription(SortDescription sortDescription)
			{
				Configuration.ItemsSource = new ItemsSource(ItemsSource.ListMember, ItemsSource.AllowOtherValues, ItemsSource.EditAction, ItemsSource.AddCommands, ItemsSource.Comparer, ItemsSource.AllowItemReordering, sortDescription);

				return this;
			}

			public ListControlItemPropertyConfiguration DependsOn<TProperty>(Expression<Func<T, TProperty>> propertyExpression)
			{
				// The cast to PropertyInfo means only properties can be named; a field throws
				// InvalidCastException.
				string name = ((PropertyInfo)((MemberExpression)propertyExpression.Body).Member).Name;
				Configuration.DependsOn.Add(name);
				return this;
			}
		}

		[PublicAPI]
		public class CollectionItemPropertyConfiguration : ListControlItemPropertyConfiguration
		{
			public CollectionItemPropertyConfiguration(ControlItemPropertyConfiguration<T> configuration, Expression<Func<IEnumerable>> sourceList)
				: base(configuration, sourceList)
			{
				// configuration.Configuration resolves the entry the base constructor has just
				// installed, so the CollectionConfiguration is built from the entry that already
				// holds the ItemsSource.
				generator.Configurations[member] = new CollectionConfiguration(configuration.Configuration);
			}

			/// <summary>
			/// The cast holds because this class's constructor stored a CollectionConfiguration for
			/// the member.
			/// </summary>
			public CollectionItemPropertyConfiguration IgnoreDuplicates()
			{
				((CollectionConfiguration)Configuration).IgnoreDuplicates = true;

				return this;
			}
		}

		public class DatePickerControlItemPropertyConfiguration : ControlItemPropertyConfiguration<T>
		{
			public DatePickerControlItemPropertyConfiguration(ControlItemPropertyConfiguration<T> configuration)
				: base(configuration)
			{
				// Replaces the entry with a DatePickerConfiguration, which From and Until then
				// cast back to set the date bounds.
				generator.Configurations[member] = new DatePickerConfiguration(configuration.Configuration);
			}

			public DatePickerControlItemPropertyConfiguration From(DateTime date)
			{
				((DatePickerConfiguration)Configuration).MinDate = date;

				return this;
			}

			public DatePickerControlItemPropertyConfiguration Until(DateTime date)
			{
				((DatePickerConfiguration)Configuration).MaxDate = date;

				return this;
			}
		}
	}
}
