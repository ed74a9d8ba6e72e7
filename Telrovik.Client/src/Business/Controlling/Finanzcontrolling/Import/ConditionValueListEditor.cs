/*
 * Lets the user edit the list of values for one import rule condition in a dialog. The constructor
 * copies the condition's ValueList into Values, and the view edits that copy. DefaultAction
 * converts every non-empty entry to the target type and sorts the result. Only then does it close
 * the dialog with a positive result; a single failed conversion keeps the dialog open.
 */
using System;
using System.Collections;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Shared;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    [CorrespondingView(typeof(ConditionValueListEditorWindow))]
    internal class ConditionValueListEditor : DialogViewModel
    {
        private readonly ImportRuleCondition item;
        private readonly Type type;
        private readonly string propertyDisplayName;
        private ArrayList values;

        public ConditionValueListEditor(ImportRuleCondition item, Type type)
        {
            // Values holds a copy, so editing it does not alter the condition's ValueList; a null
            // list starts as an empty one.
            Values = item.ValueList == null ? new ArrayList() : new ArrayList(item.ValueList);
            this.item = item;
            this.type = type;

            propertyDisplayName = RuleManager.GetDisplayNameForProperty(item.PropertyName);
        }

        public ArrayList Values
        {
            get => values;
            set {
                // ArrayList does not override Equals, so this is a reference check: only assigning
                // a different list instance raises PropertyChanged.
                if (Equals(values, value)) {
                    return;
                }
                values = value;
                OnPropertyChanged();
            }
        }

        public string Instruction
        {
            get
            {
                // Any operator other than NotIn gets the "one of these values must occur" wording.
                if (item.Operator == ConditionOperator.NotIn) {
                    return "Bitte geben Sie die Werte ein, die nicht in " + propertyDisplayName + " vorkommen dürfen, damit die Bedingung zutrifft.";
                }
                return "Bitte geben Sie die Werte ein, von denen einer in " + propertyDisplayName + " enthalten sein muss, damit die Bedingung zutrifft.";
            }
        }

        public string GroupBoxHeader => "Werteliste für " + propertyDisplayName;

        protected override void DefaultAction(object parameter)
        {
            var castedValues = CastValues(out var hasErrors);

            if (!hasErrors) {
                // Sorting relies on each element's IComparable, which works because every kept
                // element now has the same type. Example with type int: entries "3", "" and "1"
                // become [1, 3].
                castedValues.Sort();
                Values = castedValues;

                DialogResult = true;
                CloseAction();
            }
        }

        private ArrayList CastValues(out bool hasErrors)
        {
            hasErrors = false;
            var castedValues = new ArrayList();
            // Each failing entry shows its own modal error and the loop goes on, so all bad
            // entries are reported in one pass.
            foreach (var value in Values) {
                if (value.ToString().IsEmpty()) {
                    continue;
                }
                try {
                    // Convert.ChangeType converts with the current culture, so a string such as
                    // "1,5" is read according to it.
                    castedValues.Add(Convert.ChangeType(value, type));
                }
                catch (Exception exc) {
                    var errorMessage = $"'{value}' kann nicht in den Typ {type.Name} konvertiert werden.";
                    new TaskDialog {
                        Caption         = "Fehler",
                        InstructionText = exc.Message,
                        Icon            = TaskDialogStandardIcon.Error,
                        Text            = errorMessage
                    }.ShowModal();
                    hasErrors = true;
                }
            }

            return castedValues;
        }
    }
}
