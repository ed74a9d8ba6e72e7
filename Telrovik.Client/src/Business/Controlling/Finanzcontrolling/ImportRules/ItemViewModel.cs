/*
 * Base for editing one import rule item; it converts the entered value to the type of the chosen
 * property, taken from a table of IstImportbuchungDto's properties. A non-null entry that cannot
 * be converted, or that is made before a property is chosen, is kept as the faulted value. Value
 * keeps showing that entry, and the error interface reports "Ungültiger Wert". Changing the
 * property reconverts the displayed value for the new type.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.ImportRules {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Input;
	using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
	using Telrovik.Client.Presentation;
	using Fasterflect;
	using Telrovik.Shared;

	internal abstract class ItemViewModel<T> : ViewModel
		where T : class, IImportRuleItem {
		protected readonly T item;
		protected object faultedValue;

		/// <summary>
		/// A static field of a generic class exists once per closed type, so ActionViewModel and
		/// ConditionViewModel each build their own table.
		/// </summary>
		protected static readonly IDictionary<string, Type> propertyTypes = typeof(IstImportbuchungDto)
			.Properties()
			.ToDictionary(p => p.Name, p => p.PropertyType);

		protected ItemViewModel(T item) {
			this.item = item ?? throw new ArgumentNullException(nameof(item));
			this.RemoveCommand = new RelayCommand(this.OnRemove);
		}

		public ICommand RemoveCommand { get; }

		public string PropertyName {
			get => this.item.PropertyName;
			set {
				if (string.Equals(this.PropertyName, value, StringComparison.Ordinal)) {
					return;
				}

				this.item.PropertyName = value;
				this.OnPropertyChanged(nameof(this.PropertyName));
				this.OnPropertyNameChanged();
			}
		}

		protected abstract void OnRemove(object parameter);

		protected virtual void OnPropertyNameChanged() {
			this.SetValue(this.Value);
		}

		public object Value {
			get {
				// A faulted entry wins, so the user sees what they typed rather than the last
				// valid value.
				if (this.faultedValue != null) {
					return this.faultedValue;
				}

				object value = this.item.Value;
				if (value is DateTime dateTime) {
					// Dates are shown as short date strings, which SetValue converts back when the
					// property changes.
					return dateTime.ToShortDateString();
				}

				if (this.item is ImportRuleCondition condition) {
					if (condition.Operator == ConditionOperator.In || condition.Operator == ConditionOperator.NotIn) {
						if ((condition.ValueList?.Count ?? 0) == 0) {
							return "(Leere Liste)";
						}

						return string.Join(", ", condition.ValueList.ToArray());
					}
				}

				return this.item.Value;
			}
			set {
				// Compares against the displayed value, so retyping the shown text of a date or
				// list changes nothing.
				if (Equals(this.Value, value)) {
					return;
				}

				this.SetValue(value);
				this.OnPropertyChanged(nameof(this.Value));
			}
		}

		protected void SetValue(object value) {
			try {
				if (this.PropertyName == null) {
					this.faultedValue = value;
				}
				else {
					Type propertyType = propertyTypes[this.PropertyName];
					if (this.item is ImportRuleAction action) {
						// For AddTag on a generic property type, the value is converted to the
						// first type argument.
						if (action.ActionType == ImportActionType.AddTag && propertyType.IsGenericType) {
							propertyType = propertyType.GetGenericArguments().First();
						}
					}

					Type underlyingType = Nullable.GetUnderlyingType(propertyType);
					// Example: "" for a nullable int property stores null, while "12" is converted
					// to the int 12.
					if (underlyingType != null && string.IsNullOrEmpty(value?.ToString())) {
						this.item.Value = null;
					}
					else if (underlyingType == null && value == null) {
						this.item.Value = null;
					}
					else {
						this.item.Value = Convert.ChangeType(value, underlyingType ?? propertyType);
					}

					this.OnPropertyChanged(nameof(this.SetValue));
					this.faultedValue = null;
				}
			}
			catch {
				// Any conversion failure, such as "abc" for a number, keeps the raw input as the
				// error.
				this.faultedValue = value;
			}
			finally {
				// Raised in every case, so the error display follows HasErrors.
				this.OnErrorsChanged(nameof(this.Value));
			}
		}

		public override bool HasErrors => this.faultedValue != null;

		public override IEnumerable GetErrors(string propertyName) {
			if (propertyName == nameof(this.Value) && this.faultedValue != null) {
				yield return "Ungültiger Wert";
			}
		}
	}
}
