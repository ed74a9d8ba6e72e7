/*
 * A settings object holding the import rules as wrapper objects. ImportRuleManager reads and
 * writes them through the Default instance. The constructor seeds one default rule using local
 * helpers, which build a condition, an action, and a wrapper with exactly one of each. That rule
 * sets an empty ImportKStNr to "8888".
 */
using System;
using System.Collections.Generic;

using Telrovik.Utils.Settings;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    [Serializable]
    public class ImportbuchungSettings : SettingsProvider<ImportbuchungSettings>
    {
        public ImportbuchungSettings()
        {
            // Value is optional and is left null for the Empty check used below.
            ImportRuleCondition Condition(string propertyName, ConditionOperator conditionOperator, object value = null)
            {
                return new ImportRuleCondition
                {
                    PropertyName = propertyName,
                    Operator = conditionOperator,
                    Value = value
                };
            }

            ImportRuleWrapper CreateRule(string description, ImportRuleCondition condition, ImportRuleAction action)
            {
                return new ImportRuleWrapper
                {
                    Description = description,
                    Actions = new List<ImportRuleAction> { action },
                    Conditions = new List<ImportRuleCondition> { condition }
                };
            }

            ImportRuleAction CreateAction(string propertyName, object value)
            {
                return new ImportRuleAction { PropertyName = propertyName, Value = value };
            }

            // Because Rules is assigned in the constructor, every new instance starts with this
            // single rule until Rules is replaced.
            Rules = new[] {
                CreateRule(
                    "Leere Kostenstelle auf Kostenstelle 8888 setzen",
                    Condition("ImportKStNr", ConditionOperator.Empty),
                    CreateAction("ImportKStNr", "8888")
                ),
            };
        }

        /// <summary>
        /// May be null after SaveRules is called with null.
        /// </summary>
        public ImportRuleWrapper[] Rules { get; set; }
    }
}
