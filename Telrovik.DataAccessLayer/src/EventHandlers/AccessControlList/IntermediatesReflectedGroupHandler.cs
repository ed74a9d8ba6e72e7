/*
 * When a Group is deleted, removes every AccessListIntermediate whose ReflectedGroupId points at
 * it, as one set-based delete run in the database rather than through tracked entities; saving a
 * group does nothing.
 */
using Telrovik.DataAccessLayer.Helpers;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;

namespace Telrovik.DataAccessLayer.EventHandlers.AccessControlList
{
    /**
     * We need to track wheter reflected groups are still pointed to
     */
    [HandledEntity(typeof(Group))]
    internal class IntermediatesReflectedGroupHandler : IEventHandler
    {
        private readonly DbContext context;

        public IntermediatesReflectedGroupHandler(DbContext context)
        {
            this.context = context;
        }

        public void OnDelete(ObjectStateEntry entry)
        {
            if (entry.Entity is Group group)
            {
                // The filter matches the deleted group's Id, so entries that reflect other groups
                // are kept.
                context.Set<AccessListIntermediate>().Where(i => i.ReflectedGroupId == group.Id)
                       .DeleteFromQuery(o => o.BatchSize = 1000000 );
            }
        }


        public void OnSave(ObjectStateEntry entry)
        {
        }
    }
}
