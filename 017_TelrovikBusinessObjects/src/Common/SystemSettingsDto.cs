using System;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// The installation-wide settings that the administration changes.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SystemSettingsDto
    {
        [DataMember]
        public int SystemYear { get; set; }
    }
}
