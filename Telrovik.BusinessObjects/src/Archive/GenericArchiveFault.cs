/*
 * Empty data contract whose type alone marks a general archive fault.
 */
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Archive
{
    [DataContract]
    public class GenericArchiveFault
    {
    }
}
