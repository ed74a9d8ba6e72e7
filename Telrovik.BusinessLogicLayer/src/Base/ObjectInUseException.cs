/*
 * Signals that an operation is refused because the object is in use, optionally naming that
 * object.
 */
using System;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.BusinessLogicLayer.Base
{
    [Serializable]
    public class ObjectInUseException : Exception
    {
        public ObjectInUseException() : base("Der Vorgang kann nicht ausgeführt werden, da sich das Objekt in Verwendung befindet.")
        {
        }

        public ObjectInUseException(string message) : base(message)
        {
            
        }

        /// <summary>
        /// The default message embeds the object's string form; a null object still reaches the
        /// next constructor, which rejects it.
        /// </summary>
        public ObjectInUseException(MinimalDto obj): this(obj, $"Der Vorgang kann nicht ausgeführt werden, da sich {obj} in Verwendung befindet.")
        {
        }

        public ObjectInUseException(MinimalDto obj, string message): base(message)
        {
            this.Object = obj ?? throw new ArgumentNullException(nameof(obj));
        }

        public MinimalDto Object { get; }
    }
}
