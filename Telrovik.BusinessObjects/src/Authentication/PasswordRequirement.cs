using System;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Authentication
{
    /// <summary>
    /// What a new password must satisfy.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PasswordRequirement
    {
        [DataMember]
        public int MinRequiredPasswordLength { get; set; }
        [DataMember]
        public int MinRequiredNonAlphanumericCharacters { get; set; }
    }
}
