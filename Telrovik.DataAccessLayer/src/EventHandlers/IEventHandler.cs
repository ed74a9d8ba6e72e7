/*
 * Declares handler contracts for entity state entries: save and delete callbacks, an after-save
 * hook returning an int, and relationship callbacks given both ends.
 */
using System.Data.Entity.Core.Objects;

namespace Telrovik.DataAccessLayer.EventHandlers
{
    public interface IEventHandler
    {
        void OnSave(ObjectStateEntry entry);
        void OnDelete(ObjectStateEntry entry);
    }

    interface IHandlesAfterSaveChanges
    {
        int OnAfterSaveChanges();
    }

    interface IRelationshipEventHandler
    {
        /// <summary>
        /// The ids are nullable and the objects arrive as Lazy, so a handler loads an end only when
        /// it reads Value.
        /// </summary>
        void OnDelete(ObjectStateEntry entry, int? sourceId, System.Lazy<object> sourceObj, int? targetId, System.Lazy<object> getTargetObj);
        void OnSave(ObjectStateEntry entry, int? sourceId, System.Lazy<object> sourceObj, int? targetId, System.Lazy<object> getTargetObj);
    }
}
