using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Attributes
{
    /// <summary>
    /// Names the term a property stands for, with its gender, where the property name is not the
    /// word to show.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TermAttribute : Attribute
    {
        public TermAttribute(string name, Gender gender) { Name = name; Gender = gender; }
        public string Name { get; }
        public Gender Gender { get; }
        public string GetAccusative(PropertyInfo property) => (Gender == Gender.Male ? "den " : Gender == Gender.Female ? "die " : "das ") + (Name ?? property.Name);
    }
}
