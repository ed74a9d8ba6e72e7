/*
 * Carries no data; serves as a typed fault detail in contracts.
 */
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Errors
{
    [DataContract]
    public class EntityAlreadyExistsFault
    {
    }
}
