using System.Collections.Generic;

namespace Telrovik.DataModels.Interfaces
{
    /// <summary>
    /// Entity that keeps the transitive closure of its hierarchy: all ancestors and all descendants.
    /// </summary>
    public interface IHasParentsChilds<T>
    {
        ICollection<T> AllParents { get; set; }

        ICollection<T> AllChildren { get; set; }
    }
}
