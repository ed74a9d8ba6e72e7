namespace Telrovik.DataModels.Historization
{
    /// <summary>
    /// Entity whose changes are recorded in an <see cref="Historization.EntityHistory"/>.
    /// </summary>
    public interface IKeepsHistory
    {
        int? EntityHistoryId { get; set; }

        EntityHistory EntityHistory { get; set; }
    }
}
