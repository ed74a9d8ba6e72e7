using System;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// Version and settings of the server the client or agent is connected to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServerInfo
    {
        [DataMember]
        public Version VFileVersion { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public Telrovik.Shared.LicenseModule LicensedModules { get; set; }
    }
}
