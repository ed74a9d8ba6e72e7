using System.Collections.Generic;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Persons and groups with access to one object. Intermediates holds the group entries expanded to their member persons.
    /// </summary>
    public class AccessControlList : Minimal
    {
        public virtual ICollection<AccessListPerson> Persons { get; set; }

        public virtual ICollection<AccessListGroup> Groups { get; set; }

        public virtual ICollection<AccessListIntermediate> Intermediates { get; set; }
    }
}
