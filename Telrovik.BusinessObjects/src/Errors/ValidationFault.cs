using System.Collections.Generic;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.BusinessObjects.Errors
{
    /// <summary>
    /// Sent when a saved object fails validation; carries every error found.
    /// </summary>
    [DataContract]
    public class ValidationFault
    {
        [DataMember]
        public IEnumerable<ValidationError> Errors { get; set; }
    }
}
