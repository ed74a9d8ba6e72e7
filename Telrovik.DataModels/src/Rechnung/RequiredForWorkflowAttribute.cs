using System;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>
    /// Property that has to be set before an invoice can go through the workflow. Properties
    /// sharing a Name (an id and its navigation) are one requirement.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RequiredForWorkflowAttribute : Attribute
    {
        public RequiredForWorkflowAttribute()
        {
        }

        public RequiredForWorkflowAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Whether the default value of a value type (0 for a Betrag) counts as set.
        /// </summary>
        public bool AllowDefaultValue { get; set; } = true;

        public bool IsValidWhenInWorkflow(object value, Rechnung rechnung)
        {
            if (value == null)
                return false;
            if (value is string text)
                return !string.IsNullOrWhiteSpace(text);
            var type = value.GetType();
            return AllowDefaultValue || !type.IsValueType || !value.Equals(Activator.CreateInstance(type));
        }
    }
}
