/*
 * Wraps one import rule action for editing. Choosing an import action copies its action type and
 * property name into the wrapped action, and the base class then reconverts the entered value for
 * the new property. Removing requires the rule manager as the command parameter and drops the
 * action from both the selected rule and the displayed list.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.ImportRules {
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
	using Telrovik.Client.Business.Controlling.Finanzcontrolling.Import;

	internal class ActionViewModel : ItemViewModel<ImportRuleAction> {
		private ImportAction selectedImportAction;
		private bool hasPropertyName;

		public ActionViewModel(ImportRuleAction action) : base(action) {
		}

		protected override void OnRemove(object parameter) {
			if (!(parameter is RuleManager ruleManager)) {
				return;
			}

			// Except builds a new sequence without this action, which is assigned back to the
			// rule.
			ruleManager.SelectedRule.Actions = ruleManager.SelectedRule.Actions.Except(new[] { this.item });
			ruleManager.Actions.Remove(this);
		}

		public ImportAction SelectedImportAction {
			get => this.selectedImportAction;
			set {
				if (Equals(this.selectedImportAction, value)) {
					return;
				}

				this.selectedImportAction = value;
				this.OnPropertyChanged(nameof(this.SelectedImportAction));
				// The action type is written before the property name, because the base class
				// reconverts the value when the name changes and treats AddTag specially.
				this.item.ActionType = value.ActionType;
				this.PropertyName = value.PropertyName;
				this.HasPropertyName = value.PropertyName != null;
				// Raised by hand because PlaceholderVisibility is computed from the action type
				// and has no setter of its own.
				this.OnPropertyChanged(nameof(this.PlaceholderVisibility));
			}
		}

		public bool HasPropertyName {
			get => this.hasPropertyName;
			private set {
				if (this.hasPropertyName == value) {
					return;
				}

				this.hasPropertyName = value;
				this.OnPropertyChanged(nameof(this.HasPropertyName));
			}
		}

		public IEnumerable<string> Placeholders => ImportRuleActionPlaceholder.GetValidPlaceholders();

		public Visibility PlaceholderVisibility =>
			this.item.ActionType == ImportActionType.SetPropertyValue
				? Visibility.Visible
				: Visibility.Collapsed;
	}
}
