/*
 * Wraps one import rule condition for editing. The chosen property's type decides which operators
 * are offered. The operator then decides whether a single value, a value list or neither is
 * edited. Changing the property keeps the operator only if the new type still supports it. In and
 * NotIn keep their values in a list that is edited in a separate dialog and shown joined in Value.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.ImportRules {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
	using Telrovik.Client.Business.Controlling.Finanzcontrolling.Import;
	using Telrovik.Client.Presentation;
	using Telrovik.Client.Presentation.WpfHelpers;
	using Telrovik.Shared;

	internal class ConditionViewModel : ItemViewModel<ImportRuleCondition> {
		public ConditionViewModel(ImportRuleCondition condition) : base(condition) {
			this.EditValueListCommand = new RelayCommand(_ => this.EditValueList());
		}

		public ICommand EditValueListCommand { get; }

		private void EditValueList() {
			// Requires a chosen property, because the type lookup throws for a null or unknown
			// name.
			var editor = new ConditionValueListEditor(this.item, propertyTypes[this.item.PropertyName]);
			if (editor.ShowDialog(this) != true) {
				return;
			}

			this.item.ValueList = editor.Values.Cast<object>().ToList();
			// Clearing the faulted value lets Value show the new list instead of an earlier
			// invalid entry.
			this.faultedValue = null;
			this.OnPropertyChanged(nameof(this.Value));
		}

		protected override void OnRemove(object parameter) {
			if (!(parameter is RuleManager ruleManager)) {
				return;
			}

			ruleManager.SelectedRule.Conditions = ruleManager.SelectedRule.Conditions.Except(new[] { this.item });
			ruleManager.Conditions.Remove(this);
		}

		protected override void OnPropertyNameChanged() {
			var operators = this.AvailableOperators.ToList();
			// Example: switching from a string to a bool property drops Contains and selects
			// IsFalse. The operator is fixed before base runs, so the value passed on reflects the
			// new operator.
			if (operators.Count > 0 && !operators.Contains(this.Operator)) {
				this.Operator = operators.First();
			}

			base.OnPropertyNameChanged();

			this.OnPropertyChanged(nameof(this.ValueVisibility));
			this.OnPropertyChanged(nameof(this.AvailableOperators));
			this.OnPropertyChanged(nameof(this.Operator));
		}

		public ConditionOperator Operator {
			get => this.item.Operator;
			set {
				if (this.Operator == value) {
					return;
				}

				this.item.Operator = value;

				// Operators that take no single value clear the stored value.
				if (!OperatorHasValue(value)) {
					this.Value = null;
				}

				this.OnPropertyChanged(nameof(this.ValueVisibility));
				this.OnPropertyChanged(nameof(this.ValueListVisibility));
				this.OnPropertyChanged(nameof(this.Operator));
			}
		}

		/// <summary>
		/// Hidden rather than Collapsed, so the value field keeps its place in the layout.
		/// </summary>
		public Visibility ValueVisibility => OperatorHasValue(this.Operator) ? Visibility.Visible : Visibility.Hidden;

		public Visibility ValueListVisibility =>
			this.Operator == ConditionOperator.In || this.Operator == ConditionOperator.NotIn
				? Visibility.Visible
				: Visibility.Collapsed;

		public IEnumerable<ConditionOperator> AvailableOperators {
			// No property yields no operators. Otherwise PropertyName must name a property of
			// IstImportbuchungDto, or the lookup throws.
			get { return this.PropertyName == null ? new ConditionOperator[0] : GetAvailableOperators(propertyTypes[this.PropertyName]); }
		}

		/// <summary>
		/// Example: string gets Empty, NotEmpty, the equality, list and comparison operators, and
		/// also Contains, StartsWith and EndsWith. A nullable int gets the same set without the
		/// three text operators. A bool gets only IsFalse and IsTrue.
		/// </summary>
		private static IEnumerable<ConditionOperator> GetAvailableOperators(Type type) {
			if (type == typeof(bool)) {
				yield return ConditionOperator.IsFalse;
				yield return ConditionOperator.IsTrue;
				yield break;
			}

			if (type == typeof(string) || Nullable.GetUnderlyingType(type) != null) {
				yield return ConditionOperator.Empty;
				yield return ConditionOperator.NotEmpty;
			}

			yield return ConditionOperator.Equal;
			yield return ConditionOperator.NotEqual;
			yield return ConditionOperator.In;
			yield return ConditionOperator.NotIn;
			yield return ConditionOperator.GreaterThan;
			yield return ConditionOperator.GreaterOrEqual;
			yield return ConditionOperator.LessThan;
			yield return ConditionOperator.LessOrEqual;
			if (type == typeof(string)) {
				yield return ConditionOperator.Contains;
				yield return ConditionOperator.StartsWith;
				yield return ConditionOperator.EndsWith;
			}
		}

		/// <summary>
		/// In and NotIn count as having no value because they use the value list rather than Value.
		/// </summary>
		private static bool OperatorHasValue(ConditionOperator conditionOperator) {
			switch (conditionOperator) {
				case ConditionOperator.Empty:
				case ConditionOperator.NotEmpty:
				case ConditionOperator.IsFalse:
				case ConditionOperator.IsTrue:
				case ConditionOperator.In:
				case ConditionOperator.NotIn:
					return false;
				default:
					return true;
			}
		}
	}
}
