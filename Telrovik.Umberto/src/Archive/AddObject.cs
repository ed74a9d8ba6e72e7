namespace Telrovik.Umberto.Archive
{
    /// <summary>
    /// What the add button of a category's field list adds.
    /// </summary>
    enum AddObject
    {
        Field,
        Filter
    }
}
