/*
 * Signals that entities may not be written for lack of permission, and is raised as a
 * SecurityException so callers can catch it with other security failures. Constructors given only
 * entities build a message that lists each entity's type name and ToString; the others take a
 * caller-supplied message. The entities are copied into a private list, which is exposed read-only
 * and added to the serialization data.
 */
namespace Telrovik.Repository.Exceptions
{
    using DataModels.Base;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security;

    [Serializable]
    public class EntityNotWritableException : SecurityException
    {
        /// <summary>
        /// Starts empty, so the constructors that take only a message still expose a non-null
        /// Entities.
        /// </summary>
        private List<EntityBase> entities = new List<EntityBase>();
        public IList<EntityBase> Entities => entities.AsReadOnly();


        public EntityNotWritableException()
        {
        }

        public EntityNotWritableException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// entity must be non-null, because GetType is called on it while the base message is
        /// built.
        /// </summary>
        public EntityNotWritableException(EntityBase entity)
            : base($"Für das {entity.GetType().Name}-Objekt \"{entity}\" liegt keine ausreichende Berechtigung vor.")
        {
            entities = new List<EntityBase> { entity };
        }

        /// <summary>
        /// The header ends in a literal \n, but the entity lines are joined by Environment.NewLine.
        /// For example, three entities give the header followed by three "TypeName: value" lines.
        /// </summary>
        public EntityNotWritableException(params EntityBase[] entities)
            : base($"Für die folgenden Objekte liegt keine ausreichende Berechtigung vor:\n{string.Join(Environment.NewLine, entities.Select(e => $"{e.GetType().Name}: {e}"))}")
        {
            this.entities = new List<EntityBase>(entities);
        }

        public EntityNotWritableException(IEnumerable<EntityBase> entities)
            : base($"Für die folgenden Objekte liegt keine ausreichende Berechtigung vor:\n{string.Join(Environment.NewLine, entities.Select(e => $"{e.GetType().Name}: {e}"))}")
        {
            this.entities = new List<EntityBase>(entities);
        }

        public EntityNotWritableException(string message, EntityBase entity)
            : base(message)
        {
            entities = new List<EntityBase> { entity };
        }

        public EntityNotWritableException(string message, IEnumerable<EntityBase> entities)
            : base(message)
        {
            this.entities = new List<EntityBase>(entities);
        }

        /// <summary>
        /// A call with one entity picks the (string, EntityBase) overload instead; this one binds
        /// for two or more entities or an explicit array.
        /// </summary>
        public EntityNotWritableException(string message, params EntityBase[] enties)
            : base(message)
        {
            entities = new List<EntityBase>(enties);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(Entities), Entities);
        }
    }
}
