/*
 * Serializable form of an import rule, kept in ImportbuchungSettings.Rules. It holds plain Lists
 * and a description. The public parameterless constructor is what XmlSerializer needs to create
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    /// <summary>
    /// Both attributes name the XML element ImportRule, matching the business type's name rather
    /// than the wrapper's.
    /// </summary>
    [XmlRoot("ImportRule")]
    [XmlType("ImportRule")]
    public class ImportRuleWrapper
    {
        [XmlElement]
        public List<ImportRuleCondition> Conditions { get; set; }

        [XmlElement]
        public List<ImportRuleAction> Actions { get; set; }

        [XmlElement]
        public string Description { get; set; }

        public ImportRuleWrapper() { }

        public ImportRuleWrapper(ImportRule importRule) {
            if (importRule == null) throw new ArgumentNullException(nameof(importRule));
            // The lists are shallow copies. Null collections stay null.
            Conditions = importRule.Conditions?.ToList();
            Actions = importRule.Actions?.ToList();
            Description = importRule.Name;
        }
    }
}
