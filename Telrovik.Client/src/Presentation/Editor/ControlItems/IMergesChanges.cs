/*
 * Merges changes from an untyped new object into the implementer.
 */
namespace Telrovik.Client.Presentation.Editor.ControlItems
{
    internal interface IMergesChanges
    {
        void MergeChanges(object newObject);
    }
}
