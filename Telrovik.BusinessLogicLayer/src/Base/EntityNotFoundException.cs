/*
 * Signals that no entity of a given type and id exists, keeping both values for the message and
 * for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Telrovik.BusinessLogicLayer.Base
{
    [Serializable]
    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(Type type, int id)
        {
            this.Type = type;
            this.Id = id;
        }

        public Type Type { get; }

        public int Id { get; }

        public override string Message => $"Das {Type.Name}-Objekt mit der Id {Id} konnte nicht gefunden werden. Möglicherweise wurde es bereits gelöscht.";

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stores the type's full name rather than the Type object.
            info.AddValue("Type", Type.FullName);
            info.AddValue("Id", Id);
        }
    }
}
