using System;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Permissions
{
    /// <summary>
    /// A period in which a person held a right; Until is null while it still holds. PersonFrom and
    /// PersonUntil made the changes that began and ended it.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(HistorizedPermission))]
    [KnownType(typeof(HistorizedResponsibility))]
    public abstract class HistorizedPermissionBase
    {
        [DataMember]
        public DateTime From { get; set; }
        [DataMember]
        public DateTime? Until { get; set; }
        [DataMember]
        public PersonListDto PersonFrom { get; set; }
        [DataMember]
        public PersonListDto PersonUntil { get; set; }
    }

    [Serializable]
    [DataContract]
    public class HistorizedPermission : HistorizedPermissionBase
    {
        [DataMember]
        public bool CanWrite { get; set; }
        [DataMember]
        public ExtendedPermission ExtendedPermissions { get; set; }
    }

    /// <summary>
    /// A period as Verantwortlicher, or as Stellvertreter when IsVerantwortlicher is false.
    /// </summary>
    [Serializable]
    [DataContract]
    public class HistorizedResponsibility : HistorizedPermissionBase
    {
        [DataMember]
        public bool IsVerantwortlicher { get; set; }
    }
}
