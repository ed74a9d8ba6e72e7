using System.Collections.Generic;

namespace Telrovik.DataModels.Interfaces
{
    /// <summary>
    /// Entity with any number of direct parents and children of its own type.
    /// </summary>
    public interface IParents<T>
    {
        ICollection<T> Parents { get; set; }

        ICollection<T> Children { get; set; }
    }
}
