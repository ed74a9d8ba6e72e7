/*
 * Contract for objects that expose a readable and writable IsDeleted flag.
 */
namespace Telrovik.BusinessObjects.Common
{
    public interface IHasDeletedState
    {
        bool IsDeleted { get; set; }
    }
}
