/*
 * Holds a display name, plural and gender, and derives German article forms from the gender. Male
 * and Female choose their own forms, and every other value falls through to the neuter forms.
 * Inherited is true, so a subclass without its own attribute can show its base's text.
 */
using System;

namespace Telrovik.BusinessObjects.Attributes
{
    /// <summary>
    /// Names an entity for the user, with the articles that its gender asks for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public class EntityDisplayAttribute : Attribute
    {
        public EntityDisplayAttribute(string name, string pluralName, Gender gender)
        {
            Name = name;
            PluralName = pluralName;
            Gender = gender;
        }

        public string Name { get; }

        public string PluralName { get; }

        public Gender Gender { get; }

        public string IconColorHex { get; set; }

        public string IconResourceString { get; set; }

        public string Article => Gender == Gender.Male ? "der" : Gender == Gender.Female ? "die" : "das";

        public string AccusativeArticle => Gender == Gender.Male ? "den" : Gender == Gender.Female ? "die" : "das";

        /// <summary>
        /// Only Female gives einer; male and neuter share eines.
        /// </summary>
        public string GenitiveIndefiniteArticle => Gender == Gender.Female ? "einer" : "eines";

        public string NameWithArticle => $"{Article} {Name}";

        public string Accusative => $"{AccusativeArticle} {Name}";

        /// <summary>
        /// For Name Kontengruppe with Gender.Female, this yields neue Kontengruppe.
        /// </summary>
        public string NewEntityText => (Gender == Gender.Male ? "neuer " : Gender == Gender.Female ? "neue " : "neues ") + Name;
    }
}
