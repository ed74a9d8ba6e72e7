/*
 * Pairs a target Prüfung with a nullable key, so an object may have no target.
 */
namespace Telrovik.DataModels.Rechnung
{
    public interface IHasTarget
    {
        Prüfung Target { get; set; }
        int? TargetId { get; set; }
    }
}
