using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Telrovik.Shared;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
    /// <summary>
    /// A rule applied to imported bookings: when all conditions hold, the actions are carried out.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ImportRule : IValidatableObject
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public IEnumerable<ImportRuleCondition> Conditions { get; set; }
        [DataMember]
        public IEnumerable<ImportRuleAction> Actions { get; set; }
        public override string ToString() => Name;

        /// <summary>
        /// A rule needs a name, and every condition and every action that sets a value names the
        /// property of the imported booking it works on.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (string.IsNullOrWhiteSpace(Name))
                yield return new ValidationResult("Die Importregel hat keinen Namen.", new[] { nameof(Name) });
            if (Conditions != null && Conditions.Any(c => string.IsNullOrEmpty(c?.PropertyName)))
                yield return new ValidationResult($"Die Importregel \"{Name}\" enthält eine Bedingung ohne Eigenschaft.", new[] { nameof(Conditions) });
            if (Actions != null && Actions.Any(a => a == null || a.ActionType != ImportActionType.IgnoreBuchung && string.IsNullOrEmpty(a.PropertyName)))
                yield return new ValidationResult($"Die Importregel \"{Name}\" enthält eine Aktion ohne Eigenschaft.", new[] { nameof(Actions) });
        }
    }

    /// <summary>
    /// A condition or action of an import rule: the property of the imported booking and a value.
    /// </summary>
    public interface IImportRuleItem
    {
        string PropertyName { get; set; }
        object Value { get; set; }
    }

    /// <summary>
    /// Compares a property of the imported booking with a value or a list of values.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ImportRuleCondition : IImportRuleItem
    {
        [DataMember]
        public string PropertyName { get; set; }
        [DataMember]
        public ConditionOperator Operator { get; set; }
        [DataMember]
        public object Value { get; set; }
        [DataMember]
        public List<object> ValueList { get; set; }
    }

    /// <summary>
    /// Sets a property of the imported booking to Value, or ignores the booking.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ImportRuleAction : IImportRuleItem
    {
        [DataMember]
        public ImportActionType ActionType { get; set; }
        [DataMember]
        public string PropertyName { get; set; }
        [DataMember]
        public object Value { get; set; }
    }

    [DataContract]
    public enum ImportActionType
    {
        [EnumMember]
        SetPropertyValue,
        [EnumMember]
        IgnoreBuchung,
        [EnumMember]
        AddTag,
    }
}
