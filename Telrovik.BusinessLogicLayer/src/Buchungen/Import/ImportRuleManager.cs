/*
 * Keeps the import rules in memory and applies them to imported bookings. By default the rules are
 * read from ImportbuchungSettings. SaveRules validates the rules, writes them as wrappers into the
 * settings, saves and resets the settings, and then rereads the rules from them.
 * GetMatchingImportRuleActions collects the actions of each rule that RuleMatcher accepts.
 */
using System.Collections.Generic;
using System.Linq;

using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Shared;
using Telrovik.Utils.Settings;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    [RequiredModule(LicenseModule.Controlling)]
    public class ImportRuleManager : Manager<ImportRuleManager> {
        /// <summary>
        /// When loaded from settings this is a lazy sequence, so every enumeration, including
        /// through GetRules, creates new ImportRule objects.
        /// </summary>
        IEnumerable<ImportRule> importRules;

        /// <summary>
        /// Used by Instance: the rules are read from the stored import settings.
        /// </summary>
        [SingletonConstructor]
        public ImportRuleManager() : this(ImportbuchungSettings.Default.Rules?.ToImportRules() ?? Enumerable.Empty<ImportRule>()) {
        }

        /// <summary>
        /// The sequence is stored as given, not copied.
        /// </summary>
        public ImportRuleManager(IEnumerable<ImportRule> importRules) {
            this.importRules = importRules;
        }

        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.ImportregelnVerwalten })]
        public IEnumerable<ImportRule> GetRules() {
            return this.importRules;
        }

        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.ImportregelnVerwalten })]
        public void SaveRules(IEnumerable<ImportRule> rules)
        {
            // A null argument skips validation and stores null as the settings' Rules.
            if (rules != null)
            {
                foreach (var rule in rules)
                    rule.DoValidation();                
            }

            // ToArray forces the lazy conversion, so the settings hold concrete wrapper objects.
            ImportbuchungSettings.Default.Rules = rules?.ToWrapperObjects().ToArray();
            ImportbuchungSettings.Save();
            ImportbuchungSettings.Reset();
            // Reads back from the settings instead of keeping the argument, so the in-memory rules
            // follow the stored form.
            importRules = ImportbuchungSettings.Default.Rules.ToImportRules();
        }

        public IEnumerable<ImportRuleAction> GetMatchingImportRuleActions(ImportbuchungDto importbuchung) {
            // Actions are concatenated in rule order. ToArray fixes the result at the time of the
            // call.
            return this.importRules.Where(r => RuleMatcher.Matches(r, importbuchung))
                .SelectMany(r => r.Actions).ToArray();
        }
    }
}
