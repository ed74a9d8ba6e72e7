/*
 * View model for the dialog that edits import rules for booking imports, which the user can open
 * from the tree menu through the nested opener class. Load fetches the rules from the service and
 * selects the first one. Each change of SelectedRule rebuilds the Conditions and Actions
 * view-model collections from that rule. The add commands append a new entry both to the rule's
 * model sequence and to the matching view-model collection, so the two stay in step without a
 * rebuild. Apply sends the whole Rules collection back to the service. The search box filters only
 * the default collection view over Rules.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Business.Base;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.ImportRules;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Converter;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
	[Telrovik.Client.Presentation.CorrespondingView(typeof (Telrovik.Client.Business.Controlling.Finanzcontrolling.Import.RuleManagerWindow))]
	[Telrovik.Client.Presentation.Windows.HelpPage("Importregeln")]
	[Telrovik.Shared.RequiredModuleAttribute(Telrovik.Shared.LicenseModule.Controlling)]
	internal class RuleManager : Telrovik.Client.Presentation.Editor.MinimalListEditorViewModel
	{
		/// <summary>
		/// Holds every loaded rule. A search filter hides rules only in the collection view, so
		/// this collection still holds all of them.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule> rules;
		private Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule selectedRule;
		/// <summary>
		/// Rebuilt from scratch on each selection change and null while no rule is selected.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<ConditionViewModel> conditions;
		private System.Collections.ObjectModel.ObservableCollection<ActionViewModel> actions;
		private string searchText;
		private bool isSearchFocused;

		/// <summary>
		/// Instance view of the static property table. The table's first entry becomes the property
		/// of every new condition.
		/// </summary>
		public System.Collections.Generic.IEnumerable<ImportProperty> Properties { get; } = properties;

		/// <summary>
		/// The remove and add-condition commands need a selected rule. The add-action command also
		/// refuses once the rule has an ignore action. The available actions are built last and
		/// copied into a List, so First and Single later see the same ImportAction instances each
		/// time.
		/// </summary>
		public RuleManager()
		{
			CreateCommand = new Telrovik.Client.Presentation.WpfHelpers.UICommand("Regeln hinzufügen", "AddIcon", new System.Windows.Input.KeyGesture(System.Windows.Input.Key.N, System.Windows.Input.ModifierKeys.Control), new System.Action<object>((object _) =>
			{
				Create();
			}));
			RemoveSelectedRuleCommand = new Telrovik.Client.Presentation.WpfHelpers.UICommand("Regel entfernen", "DeleteIcon", null, new System.Action<object>((object _) =>
			{
				RemoveSelectedRule();
			}), new System.Func<object, bool>((object _) =>
			{
				return SelectedRule != null;
			}));
			AddActionCommand = new Telrovik.Client.Presentation.RelayCommand(new System.Action<object>((object _) =>
			{
				AddAction();
			}), new System.Predicate<object>((object _) =>
			{
				return CanAddAction();
			}));
			AddConditionCommand = new Telrovik.Client.Presentation.RelayCommand(new System.Action<object>((object _) =>
			{
				AddCondition();
			}), new System.Predicate<object>((object _) =>
			{
				return SelectedRule != null;
			}));
			ApplyCommand = new Telrovik.Client.Presentation.RelayCommand(new System.Action<object>((object _) =>
			{
				Apply();
			}), null);
			InsertPlaceholderCommand = new Telrovik.Client.Presentation.RelayCommand(new System.Action<object>(OnInsertPlaceholder), null);
			SearchCommand = new Telrovik.Client.Presentation.WpfHelpers.UICommand("Schnell_suche", "SearchIcon", new System.Windows.Input.KeyGesture(System.Windows.Input.Key.F, System.Windows.Input.ModifierKeys.Control), new System.Action<object>(FocusSearch));
			AvailableImportActions = new System.Collections.Generic.List<ImportAction>(CreateAvailableImportActions());
		}

		public System.Collections.ObjectModel.ObservableCollection<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule> Rules
		{
			get { return rules; }
			protected set
			{
				if (object.Equals(rules, value))
					return;
				rules = value;
				OnPropertyChanged(nameof(Rules));
			}
		}

		public Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule SelectedRule
		{
			get { return selectedRule; }
			set
			{
				if (object.Equals(selectedRule, value))
					return;
				selectedRule = value;
				OnSelectedRuleChanged();
				OnPropertyChanged(nameof(SelectedRule));
			}
		}

		/// <summary>
		/// Wraps each condition and action of the selected rule in a view model. A rule with null
		/// Conditions or Actions gets an empty collection, not null. Actions go through
		/// CreateActionViewModel, so every action view model is hooked to the ignore check.
		/// </summary>
		private void OnSelectedRuleChanged()
		{
			System.Collections.ObjectModel.ObservableCollection<ConditionViewModel> conditionViewModels;
			if (SelectedRule == null)
			{
				conditionViewModels = null;
			}
			else
			{
				System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleCondition> ruleConditions = SelectedRule.Conditions;
				System.Collections.Generic.IEnumerable<ConditionViewModel> mappedConditions;
				if (ruleConditions == null)
				{
					mappedConditions = null;
				}
				else
				{
					mappedConditions = ruleConditions.Select<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleCondition, Telrovik.Client.Business.Controlling.Finanzcontrolling.ImportRules.ConditionViewModel>((Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleCondition condition) => new Telrovik.Client.Business.Controlling.Finanzcontrolling.ImportRules.ConditionViewModel(condition));
				}
				conditionViewModels = new System.Collections.ObjectModel.ObservableCollection<ConditionViewModel>(mappedConditions ?? new ConditionViewModel[0]);
			}
			Conditions = conditionViewModels;
			System.Collections.ObjectModel.ObservableCollection<ActionViewModel> actionViewModels;
			if (SelectedRule == null)
			{
				actionViewModels = null;
			}
			else
			{
				System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleAction> ruleActions = SelectedRule.Actions;
				System.Collections.Generic.IEnumerable<ActionViewModel> mappedActions;
				if (ruleActions == null)
				{
					mappedActions = null;
				}
				else
				{
					mappedActions = ruleActions.Select<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleAction, Telrovik.Client.Business.Controlling.Finanzcontrolling.ImportRules.ActionViewModel>(new System.Func<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleAction, Telrovik.Client.Business.Controlling.Finanzcontrolling.ImportRules.ActionViewModel>(this.CreateActionViewModel));
				}
				actionViewModels = new System.Collections.ObjectModel.ObservableCollection<ActionViewModel>(mappedActions ?? new ActionViewModel[0]);
			}
			Actions = actionViewModels;
		}

		public System.Collections.ObjectModel.ObservableCollection<ConditionViewModel> Conditions
		{
			get { return conditions; }
			set
			{
				if (object.Equals(conditions, value))
					return;
				conditions = value;
				OnPropertyChanged(nameof(Conditions));
			}
		}

		public System.Collections.ObjectModel.ObservableCollection<ActionViewModel> Actions
		{
			get { return actions; }
			set
			{
				if (object.Equals(actions, value))
					return;
				actions = value;
				OnPropertyChanged(nameof(Actions));
			}
		}

		/// <summary>
		/// Looks a property up in the static table and falls back to the given name. For example,
		/// "ImportKStNr" yields "Kostenstelle", and an unknown name comes back unchanged.
		/// </summary>
		public static string GetDisplayNameForProperty(string propertyName)
		{
			return properties.FirstOrDefault<ImportProperty>(p => p.PropertyName == propertyName)?.DisplayName ?? propertyName;
		}

		public System.Collections.Generic.IEnumerable<ImportAction> AvailableImportActions { get; }

		/// <summary>
		/// The dialog closes with a true result only if the save succeeded; a failed save leaves it
		/// open.
		/// </summary>
		protected override void DefaultAction(object parameter)
		{
			if (!Apply())
				return;
			DialogResult = new bool?(true);
			CloseAction();
		}

		public ICommand ApplyCommand { get; }

		private bool Apply()
		{
			// TryExecute reports whether the save ran through, and faults are handed to the
			// executor with the given message and caption. The saved array includes rules hidden
			// by the current search filter.
			return new SafeExecutor(null).OnOtherFaults("Die Importregeln können nicht gespeichert werden", "Fehler beim Speichern", null).TryExecute(() =>
			{
				using (new WaitCursor())
					Service.Instance.Client.SaveImportRules(Rules.ToArray());
			});
		}

		public ICommand CreateCommand { get; }

		/// <summary>
		/// The new rule has no conditions or actions yet. Selecting it builds empty view-model
		/// collections for it.
		/// </summary>
		private void Create()
		{
			Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule rule = new Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule()
			{
				Name = "Neue Regel"
			};
			Rules.Add(rule);
			SelectedRule = rule;
		}

		public ICommand RemoveSelectedRuleCommand { get; }

		private void RemoveSelectedRule()
		{
			// The index is read before removal so a neighbour can be picked afterwards.
			CollectionView view = (CollectionView) CollectionViewSource.GetDefaultView(Rules);
			int index = view.IndexOf(SelectedRule);
			Rules.Remove(SelectedRule);
			// A new rule is picked only when the selection is now null, the removed rule was in
			// the view and rules remain. It takes the rule at the old index, or the last one if
			// the removed rule was last. For example, removing index 4 of 5 leaves a count of 4,
			// and Math.Min(4, 3) selects index 3.
			if (SelectedRule != null || index < 0 || view.Count <= 0)
				return;
			view.MoveCurrentToPosition(Math.Min(index, view.Count - 1));
			SelectedRule = (Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule) view.CurrentItem;
		}

		public ICommand AddConditionCommand { get; }

		private void AddCondition()
		{
			Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleCondition condition = new Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleCondition()
			{
				PropertyName = this.Properties.First<ImportProperty>().PropertyName
			};
			ConditionViewModel conditionViewModel = new ConditionViewModel(condition);
			// The rule's sequence is replaced by itself plus the new condition, with null treated
			// as empty. The view-model collection is then extended by hand to match.
			SelectedRule.Conditions = (SelectedRule.Conditions ?? new Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleCondition[0]).Concat<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleCondition>(new Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleCondition[1]
			{
				condition
			});
			Conditions.Add(conditionViewModel);
		}

		public ICommand AddActionCommand { get; }

		private void AddAction()
		{
			// The first available action sets the first settable property, which is "Belegdatum".
			ImportAction importAction = AvailableImportActions.First<ImportAction>();
			Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleAction ruleAction = new Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleAction()
			{
				ActionType = importAction.ActionType,
				PropertyName = importAction.PropertyName
			};
			ActionViewModel actionViewModel = new ActionViewModel(ruleAction)
			{
				SelectedImportAction = importAction
			};
			// The subscription lets a later switch of this action to the ignore type trigger the
			// conflict check.
			actionViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ActionViewModel_PropertyChanged);
			SelectedRule.Actions = (SelectedRule.Actions ?? new Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleAction[0]).Concat<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleAction>(new Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleAction[1]
			{
				ruleAction
			});
			Actions.Add(actionViewModel);
		}

		/// <summary>
		/// Returns false when no rule is selected or the rule already has an ignore action. Null
		/// Actions makes the Any test yield null, which is not true, so adding is allowed.
		/// </summary>
		private bool CanAddAction()
		{
			if (SelectedRule == null)
				return false;
			return SelectedRule.Actions?.Any<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleAction>(a => a.ActionType == ImportActionType.IgnoreBuchung) != true;
		}

		public ICommand InsertPlaceholderCommand { get; }

		/// <summary>
		/// The menu item's Header is the text to insert and its Tag is the target TextBox; anything
		/// else is ignored. A space is added on each side where the neighbouring character is not
		/// already a space. For example, text "abc" with the caret at 3 and header "X" becomes "abc
		/// X".
		/// </summary>
		private void OnInsertPlaceholder(object parameter)
		{
			if (!(parameter is MenuItem menuItem))
				return;
			string str = menuItem.Header as string;
			if (!(str != null) || !(menuItem.Tag is TextBox tag))
				return;
			if (tag.CaretIndex > 0 && tag.Text[tag.CaretIndex - 1] != ' ')
				str = " " + str;
			if (tag.CaretIndex < tag.Text.Length && tag.Text[tag.CaretIndex] != ' ')
				str += " ";
			tag.Text = tag.Text.Insert(tag.CaretIndex, str);
		}

		private ActionViewModel CreateActionViewModel(Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleAction importRuleAction)
		{
			// Single throws if a stored action's type and property pair matches none or several of
			// the available actions.
			ImportAction importAction = AvailableImportActions.Single<ImportAction>(a => a.ActionType == importRuleAction.ActionType && a.PropertyName == importRuleAction.PropertyName);
			ActionViewModel actionViewModel = new ActionViewModel(importRuleAction)
			{
				SelectedImportAction = importAction
			};
			actionViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ActionViewModel_PropertyChanged);
			return actionViewModel;
		}

		/// <summary>
		/// Yields one set-value action for each property whose CannotSetValue is false, so "Exists"
		/// is left out. It then yields a tag action on "Tags" and an ignore action without a
		/// property.
		/// </summary>
		private System.Collections.Generic.IEnumerable<ImportAction> CreateAvailableImportActions()
		{
			foreach (ImportProperty importProperty in this.Properties.Where<ImportProperty>(p => !p.CannotSetValue))
				yield return new ImportAction(importProperty.DisplayName, ImportActionType.SetPropertyValue, importProperty.PropertyName);
			yield return new ImportAction("Tag hinzufügen", ImportActionType.AddTag, "Tags");
			yield return new ImportAction("Buchung ignorieren", ImportActionType.IgnoreBuchung, null);
		}

		private void ActionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!(e.PropertyName == "SelectedImportAction"))
				return;
			// The check is queued on the UI dispatcher rather than run inside the change
			// notification itself.
			Application.Current.Dispatcher.BeginInvoke(new System.Action(this.OnSelectedImportActionChanged));
		}

		private void OnSelectedImportActionChanged()
		{
			// The check does nothing unless an ignore action exists alongside at least one other
			// action.
			ActionViewModel ignoreBuchungAction = this.Actions.FirstOrDefault<ActionViewModel>(a => a.SelectedImportAction.ActionType == ImportActionType.IgnoreBuchung);
			if (ignoreBuchungAction == null)
				return;
			ActionViewModel[] actionViewModelArray = this.Actions.Where<ActionViewModel>(a => a != ignoreBuchungAction).ToArray<ActionViewModel>();
			if (!actionViewModelArray.Any<ActionViewModel>())
				return;
			TaskDialog taskDialog = new TaskDialog()
			{
				Caption = "Aktion \"Buchung ignorieren\"",
				InstructionText = "Möchten Sie die Aktion \"Buchung ignorieren\" wirklich verwenden?",
				Text = "Die Aktion \"Buchung ignorieren\" erlaubt keine weiteren Aktionen. Bei der Verwendung dieser Aktion werden alle anderen Aktionen gelöscht.",
				Icon = TaskDialogStandardIcon.Warning,
				StandardButtons = TaskDialogStandardButtons.Cancel
			};
			TaskDialogCommandLink taskDialogCommandLink = new TaskDialogCommandLink("yes", "Aktion \"Buchung ignorieren\" verwenden");
			taskDialog.WithButton(taskDialogCommandLink, TaskDialogResult.Yes);
			TaskDialogResult taskDialogResult = ShowDialog(taskDialog);
			// Yes removes every other action. Cancel removes the ignore action itself, and any
			// other result leaves both in place.
			if (taskDialogResult == TaskDialogResult.Yes)
			{
				foreach (ActionViewModel actionViewModel in actionViewModelArray)
					actionViewModel.RemoveCommand.Execute(this);
			}
			else
			{
				if (taskDialogResult != TaskDialogResult.Cancel)
					return;
				ignoreBuchungAction.RemoveCommand.Execute(this);
			}
		}

		/// <summary>
		/// The rules are sorted by name. Selecting the first one, or null if none exist, builds the
		/// Conditions and Actions collections through the SelectedRule setter.
		/// </summary>
		public override async Task Load()
		{
			System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule> importRules = await Service.Instance.Client.GetImportRulesAsync(new System.Threading.CancellationToken?());
			Rules = new System.Collections.ObjectModel.ObservableCollection<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule>(importRules.OrderBy<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule, string>(r => r.Name) ?? throw new System.ArgumentNullException("rules"));
			SelectedRule = Rules.FirstOrDefault<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule>();
		}

		public Telrovik.Client.Presentation.WpfHelpers.UICommand SearchCommand { get; }

		public string SearchText
		{
			get { return searchText; }
			set
			{
				if (!(searchText != value))
					return;
				searchText = value;
				OnPropertyChanged(nameof(SearchText));
				// Setting Filter applies FilterRule to the default view of Rules. The index of the
				// selection is read first, so a neighbour can be chosen if the filter clears the
				// selection.
				CollectionView view = (CollectionView) CollectionViewSource.GetDefaultView(Rules);
				int index = view.IndexOf(SelectedRule);
				view.Filter = new Predicate<object>(FilterRule);
				// Uses the same reselection rule as RemoveSelectedRule: the rule now at the old
				// index is taken, or the last visible rule.
				if (SelectedRule != null || index < 0 || view.Count <= 0)
					return;
				view.MoveCurrentToPosition(Math.Min(index, view.Count - 1));
				SelectedRule = (Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule) view.CurrentItem;
			}
		}

		/// <summary>
		/// Matches a case-insensitive substring in the rule name, in any condition's Value or
		/// ValueList entry, or in any action's Value. An empty search text lets every rule through.
		/// </summary>
		private bool FilterRule(object obj)
		{
			Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule importRule = (Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRule) obj;
			if (string.IsNullOrEmpty(searchText))
				return true;
			if (!string.IsNullOrEmpty(importRule.Name) && importRule.Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
				return true;
			if (importRule.Conditions != null)
			{
				foreach (Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleCondition condition in importRule.Conditions)
				{
					if (condition.Value != null && condition.Value.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
						return true;
					foreach (object value in condition.ValueList)
					{
						if (value != null && value.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
							return true;
					}
				}
			}
			if (importRule.Actions != null)
				return importRule.Actions.Any<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportRuleAction>(a => a.Value != null && a.Value.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0);
			return false;
		}

		public string SearchPlaceholderText
		{
			get
			{
				// Appends the search command's gesture to the hint text, so it follows the Ctrl+F
				// gesture set in the constructor.
				return "Importregeln durchsuchen (" + Telrovik.Client.Presentation.Converter.KeyGestureConverter.GetModifierString(SearchCommand.Gesture.Modifiers) + Telrovik.Client.Presentation.Converter.KeyGestureConverter.GetKeyString(SearchCommand.Gesture.Key) + ")";
			}
		}

		public bool IsSearchFocused
		{
			get { return isSearchFocused; }
			set
			{
				if (isSearchFocused == value)
					return;
				isSearchFocused = value;
				OnPropertyChanged(nameof (IsSearchFocused));
			}
		}

		/// <summary>
		/// The setter ignores an unchanged value. Going through false first means a notification is
		/// raised even when the flag is already true.
		/// </summary>
		private void FocusSearch(object parameter)
		{
			IsSearchFocused = false;
			IsSearchFocused = true;
		}

		/// <summary>
		/// Each entry is a property name, its display name and a flag. Only "Exists" has the flag
		/// set, and it is the one entry left out of the set-value actions.
		/// </summary>
		private static readonly System.Collections.Generic.IEnumerable<ImportProperty> properties = new ImportProperty[]
		{
			new ImportProperty("Belegdatum", "Belegdatum", false),
			new ImportProperty("Belegnummer", "Belegnummer", false),
			new ImportProperty("Betrag", "Betrag", false),
			new ImportProperty("Buchungsdatum", "Buchungsdatum", false),
			new ImportProperty("ImportKArtNr", "Kostenart", false),
			new ImportProperty("ImportKStNr", "Kostenstelle", false),
			new ImportProperty("ImportKTrNr", "Kostenträger", false),
			new ImportProperty("ImportProjektNr", "Projekt", false),
			new ImportProperty("Text", "Text", false),
			new ImportProperty("Exists", "Buchung existiert", true)
		};

		/// <summary>
		/// Adds the dialog to the tree menu under Finanzcontrolling and Buchungsimport, and opens
		/// RuleManager through the generic base opener.
		/// </summary>
		[Telrovik.Client.ToolWindows.TreeMenu.TreeMenuItemAttribute("Importregeln", new string[] {"Finanzcontrolling", "Buchungsimport"}, Order = 3, RequiredFunction = 131589)]
		[Telrovik.Shared.RequiredModuleAttribute(Telrovik.Shared.LicenseModule.Controlling)]
		public class DialogOpener : Telrovik.Client.Business.Base.DialogOpener<Telrovik.Client.Business.Controlling.Finanzcontrolling.Import.RuleManager>
		{
			public DialogOpener()
			{
			}
		}
	}
}
