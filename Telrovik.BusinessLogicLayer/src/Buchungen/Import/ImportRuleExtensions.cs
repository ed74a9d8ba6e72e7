/*
 * Converts import rules between the ImportRule business objects and their wrapper form, in both
 * directions. Both methods use a lazy LINQ Select, so each enumeration of the result builds new
 * objects.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    public static class ImportRuleExtensions {
        public static IEnumerable<ImportRuleWrapper> ToWrapperObjects(this IEnumerable<ImportRule> rules) {
            return rules.Select(r => new ImportRuleWrapper(r));
        }

        public static IEnumerable<ImportRule> ToImportRules(this IEnumerable<ImportRuleWrapper> wrapperObjects) {
            // Description maps back to Name. Actions and Conditions that are null stay null.
            // Otherwise they are copied into new ObservableCollections, so the wrapper's lists are
            // not shared with the rule.
            return wrapperObjects.Select(r => new ImportRule {
                Name = r.Description,
                Actions = r.Actions == null ? null : new ObservableCollection<ImportRuleAction>(r.Actions), 
                Conditions = r.Conditions == null ? null : new ObservableCollection<ImportRuleCondition>(r.Conditions)
            });
        }
    }
}
