/*
 * Signals that entities may not be read for lack of permission, and keeps the affected entities
 * for callers. Constructors given only entities build a message that lists each entity's type name
 * and ToString; the others take a caller-supplied message. The entities are copied into a private
 * list, which is exposed read-only and added to the serialization data by GetObjectData.
 */
namespace Telrovik.Repository.Exceptions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using DataModels.Base;

    [Serializable]
    public class EntityNotReadableException : Exception
    {
        /// <summary>
        /// Starts empty, so the constructors that take only a message still expose a non-null,
        /// empty Entities.
        /// </summary>
        private List<EntityBase> entities = new List<EntityBase>();
        /// <summary>
        /// AsReadOnly wraps the private list, so callers cannot add or remove entries.
        /// </summary>
        public IList<EntityBase> Entities => entities.AsReadOnly();


        public EntityNotReadableException()
        {
        }

        public EntityNotReadableException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// entity must be non-null, because GetType is called on it while the base message is
        /// built.
        /// </summary>
        public EntityNotReadableException(EntityBase entity)
            : base($"Für das {entity.GetType().Name}-Objekt \"{entity}\" liegt keine ausreichende Berechtigung vor.")
        {
            entities = new List<EntityBase> { entity };
        }

        /// <summary>
        /// A single entity binds to the EntityBase overload; this one takes two or more entities or
        /// an array. For example, entities of types A and B give the header line followed by "A: …"
        /// and "B: …", joined by Environment.NewLine.
        /// </summary>
        public EntityNotReadableException(params EntityBase[] entities)
            : base($"Für die folgenden Objekte liegt keine ausreichende Berechtigung vor:\n{string.Join(Environment.NewLine, entities.Select(e => $"{e.GetType().Name}: {e}"))}")
        {
            this.entities = new List<EntityBase>(entities);
        }

        public EntityNotReadableException(IEnumerable<EntityBase> entities)
            : base($"Für die folgenden Objekte liegt keine ausreichende Berechtigung vor:\n{string.Join(Environment.NewLine, entities.Select(e => $"{e.GetType().Name}: {e}"))}")
        {
            this.entities = new List<EntityBase>(entities);
        }

        public EntityNotReadableException(string message, EntityBase entity)
            : base(message)
        {
            entities = new List<EntityBase> { entity };
        }

        public EntityNotReadableException(string message, IEnumerable<EntityBase> entities)
            : base(message)
        {
            this.entities = new List<EntityBase>(entities);
        }

        public EntityNotReadableException(string message, params EntityBase[] enties)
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
