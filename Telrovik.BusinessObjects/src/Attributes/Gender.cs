namespace Telrovik.BusinessObjects.Attributes
{
    /// <summary>
    /// Grammatical gender of an entity name; it picks the German articles.
    /// </summary>
    public enum Gender
    {
        Male,
        Female,
        Neuter
    }
}
