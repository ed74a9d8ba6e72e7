/*
 * Typed fault detail whose only data is one Message string.
 */
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Errors
{
    [DataContract]
    public class ObjectInUseFault
    {
        [DataMember]
        public string Message { get; set; }
    }
}
