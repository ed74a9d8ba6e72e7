/*
 * Contract for objects that expose a read-only integer Id.
 */
namespace Telrovik.BusinessObjects.Common
{
    public interface IIdentifiable
    {
        int Id { get; }
    }
}
