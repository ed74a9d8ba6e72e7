using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	/// <summary>
	/// One field of an editor or preview: reads and writes a property of the source object, keeps
	/// the original value to tell changes, and reports the property's validation errors.
	/// </summary>
	internal abstract class ControlItem : ViewModel, IDisposable
	{
		protected readonly DisplayAttribute displayAttribute;
		protected readonly DisplayFormatAttribute displayFormatAttribute;
		protected object originalValue;
		protected bool stringValueHasErrors;
		protected string shortStringFormat;
		private object sourceObject;
		private bool isReadOnly;
		private bool isEnabled = true;
		private bool isVisible = true;
		private bool isFirstInputControl;
		private string sharedSizeGroupName;
		private Action<object> linkAction;

		protected ControlItem(object sourceObject, string property, DisplayAttribute displayAttribute, DisplayFormatAttribute displayFormatAttribute = null)
		{
			this.displayAttribute = displayAttribute;
			this.displayFormatAttribute = displayFormatAttribute;
			PropertyInfo = property == null ? null : sourceObject?.GetType().GetProperty(property);
			shortStringFormat = displayFormatAttribute?.DataFormatString ?? (IsDate(PropertyInfo?.PropertyType) ? "{0:d}" : null);
			SourceObject = sourceObject;
			originalValue = Value;
		}

		public PropertyInfo PropertyInfo { get; }

		public object SourceObject
		{
			get => sourceObject;
			private set
			{
				if (sourceObject is INotifyPropertyChanged oldSource)
					oldSource.PropertyChanged -= OnSourceObjectPropertyChanged;
				sourceObject = value;
				if (sourceObject is INotifyPropertyChanged newSource)
					newSource.PropertyChanged += OnSourceObjectPropertyChanged;
				OnPropertyChanged(nameof(SourceObject));
			}
		}

		public DisplayAttribute DisplayAttribute => displayAttribute;

		public DisplayFormatAttribute DisplayFormatAttribute => displayFormatAttribute;

		public virtual string Caption => displayAttribute?.GetName() ?? PropertyInfo?.Name;

		public string Description => displayAttribute?.GetDescription();

		public string GroupName => displayAttribute?.GetGroupName();

		public int Order => displayAttribute?.GetOrder() ?? 0;

		/// <summary>
		/// The value of the property; setting it writes the property of the source object.
		/// </summary>
		public object Value
		{
			get => PropertyInfo?.GetValue(SourceObject);
			set
			{
				object oldValue = Value;
				if (Equals(oldValue, value))
					return;
				OnSetValue(oldValue, value, out bool cancel);
				if (cancel)
					return;
				PropertyInfo.SetValue(SourceObject, value);
				OnValueChanged();
			}
		}

		/// <summary>
		/// The value as text, formatted by the display format; text typed in is converted to the
		/// property's type.
		/// </summary>
		public virtual string StringValue
		{
			get => FormatValue(Value);
			set
			{
				try
				{
					Value = ConvertFromString(value);
					stringValueHasErrors = false;
				}
				catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
				{
					stringValueHasErrors = true;
				}
				OnErrorsChanged();
				OnPropertyChanged(nameof(StringValue));
				OnPropertyChanged(nameof(HasChanged));
			}
		}

		public virtual bool HasChanged => stringValueHasErrors || !Equals(originalValue, Value);

		public virtual bool IsValueEmpty => Value == null || Value is string s && string.IsNullOrEmpty(s);

		public virtual bool IsInputControl => false;

		public bool IsRequired { get; set; }

		public virtual bool IsReadOnly
		{
			get => isReadOnly || PropertyInfo?.CanWrite != true;
			set
			{
				if (isReadOnly == value)
					return;
				isReadOnly = value;
				OnPropertyChanged(nameof(IsReadOnly));
				OnPropertyChanged(nameof(IsEnabled));
			}
		}

		public bool IsEnabled
		{
			get => isEnabled && !IsReadOnly;
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				OnPropertyChanged(nameof(IsEnabled));
			}
		}

		public bool IsVisible
		{
			get => isVisible;
			set
			{
				if (isVisible == value)
					return;
				isVisible = value;
				OnPropertyChanged(nameof(IsVisible));
			}
		}

		public bool IsFirstInputControl
		{
			get => isFirstInputControl;
			set
			{
				if (isFirstInputControl == value)
					return;
				isFirstInputControl = value;
				OnPropertyChanged(nameof(IsFirstInputControl));
			}
		}

		public string SharedSizeGroupName
		{
			get => sharedSizeGroupName;
			set
			{
				if (sharedSizeGroupName == value)
					return;
				sharedSizeGroupName = value;
				OnPropertyChanged(nameof(SharedSizeGroupName));
			}
		}

		/// <summary>
		/// Action of the field's link, e.g. opening the object the value refers to.
		/// </summary>
		public Action<object> LinkAction
		{
			get => linkAction;
			set
			{
				linkAction = value;
				OnPropertyChanged(nameof(LinkAction));
				OnPropertyChanged(nameof(HasLink));
			}
		}

		public bool HasLink => LinkAction != null;

		/// <summary>
		/// Further checks of the value, set from the configuration.
		/// </summary>
		public Func<object, IEnumerable<string>> CustomValidation { get; set; }

		public IList<WarningCondition> WarningConditions { get; set; }

		public IEnumerable<WarningCondition> ActiveWarnings =>
			WarningConditions?.Where(w => w.Condition(SourceObject)).ToArray() ?? Enumerable.Empty<WarningCondition>();

		/// <summary>
		/// Called before a new value is written; setting <paramref name="cancel"/> keeps the old one.
		/// </summary>
		protected virtual void OnSetValue(object oldValue, object newValue, out bool cancel)
		{
			cancel = IsReadOnly;
		}

		protected virtual void OnValueChanged()
		{
			OnPropertyChanged(nameof(Value));
			OnPropertyChanged(nameof(StringValue));
			OnPropertyChanged(nameof(HasChanged));
			OnPropertyChanged(nameof(IsValueEmpty));
			OnErrorsChanged();
		}

		/// <summary>
		/// Reports a value the item wrote to the source object itself; with
		/// <paramref name="notify"/> the view is told.
		/// </summary>
		protected void OnValueChanged(object oldValue, object newValue, bool notify)
		{
			if (notify && !Equals(oldValue, newValue))
				OnValueChanged();
		}

		protected virtual void OnSourceObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == PropertyInfo?.Name)
			{
				OnPropertyChanged(nameof(Value));
				OnPropertyChanged(nameof(StringValue));
				OnPropertyChanged(nameof(HasChanged));
			}
			OnPropertyChanged(nameof(ActiveWarnings));
			OnErrorsChanged();
		}

		protected virtual void OnErrorsChanged()
		{
			OnErrorsChanged(nameof(Value));
		}

		public override bool HasErrors => GetErrors(nameof(Value)).Cast<object>().Any();

		/// <summary>
		/// The errors of the value: text that cannot be converted, a missing required value, the
		/// property's validation attributes and the configured checks.
		/// </summary>
		public override IEnumerable GetErrors(string propertyName)
		{
			if (propertyName != nameof(Value) && propertyName != nameof(StringValue))
				return Enumerable.Empty<ValidationError>();
			var errors = new List<ValidationError>();
			string name = PropertyInfo?.Name ?? nameof(Value);
			if (stringValueHasErrors)
				errors.Add(new ValidationError(name, $"Der Wert von {Caption} ist ungültig."));
			if (IsRequired && IsValueEmpty)
				errors.Add(new ValidationError(name, $"{Caption} muss angegeben werden."));
			if (PropertyInfo != null)
			{
				object value = Value;
				foreach (ValidationAttribute attribute in PropertyInfo.GetCustomAttributes<ValidationAttribute>())
				{
					if (attribute is RequiredAttribute && IsRequired)
						continue;
					ValidationResult result = attribute.GetValidationResult(value, new ValidationContext(SourceObject) { MemberName = name, DisplayName = Caption });
					if (result != ValidationResult.Success)
						errors.Add(new ValidationError(name, result.ErrorMessage));
				}
			}
			if (CustomValidation != null)
				errors.AddRange(CustomValidation(SourceObject).Select(e => new ValidationError(name, e)));
			return errors;
		}

		/// <summary>
		/// A text telling how the value was changed, or null when it was not.
		/// </summary>
		public virtual string GetChanges(object value)
		{
			if (Equals(originalValue, value))
				return null;
			// Lists are compared entry by entry; a changed list is named without its entries.
			if ((originalValue ?? value) is IEnumerable list && !(list is string))
				return (originalValue as IEnumerable ?? new object[0]).Cast<object>().SequenceEqual((value as IEnumerable ?? new object[0]).Cast<object>())
					? null : $"{Caption} wurde geändert.";
			return $"{Caption} wurde geändert auf {FormatValue(value)}.";
		}

		/// <summary>
		/// Takes the value of the same property of an object saved in the meantime as the original
		/// value; where the field was not changed here, it shows that value too.
		/// </summary>
		public void TakeSavedValue(object savedObject)
		{
			object saved = PropertyInfo.GetValue(savedObject);
			if (!HasChanged && PropertyInfo.CanWrite)
				PropertyInfo.SetValue(SourceObject, saved);
			originalValue = saved;
			OnValueChanged();
		}

		/// <summary>
		/// Sets the value back to the original value.
		/// </summary>
		public virtual void Revert()
		{
			if (!IsReadOnly && PropertyInfo?.CanWrite == true)
				PropertyInfo.SetValue(SourceObject, originalValue);
			stringValueHasErrors = false;
			OnValueChanged();
		}

		/// <summary>
		/// Takes the current value as the original value.
		/// </summary>
		public virtual void Reset()
		{
			originalValue = Value;
			stringValueHasErrors = false;
			OnValueChanged();
		}

		public virtual void ClearValue()
		{
			Value = null;
		}

		/// <summary>
		/// Shows the same property of another object, e.g. after the object was saved again.
		/// </summary>
		public virtual void ReplaceSourceObject(object newSourceObject)
		{
			SourceObject = newSourceObject;
			originalValue = Value;
			stringValueHasErrors = false;
			OnValueChanged();
		}

		protected string FormatValue(object value)
		{
			if (value == null)
				return displayFormatAttribute?.NullDisplayText;
			if (value is Enum enumValue)
				return enumValue.GetType().GetField(enumValue.ToString())?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? enumValue.ToString();
			// A display format is either composite ("{0:F2}h") or a bare format ("P2").
			if (shortStringFormat == null)
				return value.ToString();
			return string.Format(shortStringFormat.Contains("{") ? shortStringFormat : "{0:" + shortStringFormat + "}", value);
		}

		private object ConvertFromString(string text)
		{
			Type type = PropertyInfo.PropertyType;
			Type underlying = Nullable.GetUnderlyingType(type);
			if (string.IsNullOrWhiteSpace(text))
			{
				if (type == typeof(string))
					return text;
				if (underlying != null || !type.IsValueType)
					return null;
				throw new FormatException();
			}
			Type target = underlying ?? type;
			if (target == typeof(string))
				return text;
			if (target.IsEnum)
				return Enum.Parse(target, text);
			if (target == typeof(decimal) || target == typeof(double) || target == typeof(float))
			{
				// A percentage ("12,5 %") stands for the hundredth part of its number.
				bool percent = text.Trim().EndsWith("%");
				object number = Convert.ChangeType(text.Trim().TrimEnd('%', '€', 'h').Trim(), target, System.Globalization.CultureInfo.CurrentCulture);
				return percent ? Convert.ChangeType(Convert.ToDecimal(number) / 100, target) : number;
			}
			return Convert.ChangeType(text, target, System.Globalization.CultureInfo.CurrentCulture);
		}

		private static bool IsDate(Type type) => (Nullable.GetUnderlyingType(type ?? typeof(object)) ?? type) == typeof(DateTime);

		public virtual void Dispose()
		{
			SourceObject = null;
		}
	}
}
