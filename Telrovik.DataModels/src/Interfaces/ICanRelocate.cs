/*
 * Extends IParent with a read-only flag saying whether relocation is allowed.
 */
namespace Telrovik.DataModels.Interfaces
{
    public interface ICanRelocate : IParent
    {
        bool CanRelocate { get; }
    }
}
