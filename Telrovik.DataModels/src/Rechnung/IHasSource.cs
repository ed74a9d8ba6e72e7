/*
 * Pairs a source Prüfung with a nullable key, so an object may have no source.
 */
namespace Telrovik.DataModels.Rechnung
{
    public interface IHasSource
    {
        Prüfung Source { get; set; }
        int? SourceId { get; set; }
    }
}
