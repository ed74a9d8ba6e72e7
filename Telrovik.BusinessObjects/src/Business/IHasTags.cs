using System.Collections.Generic;

namespace Telrovik.BusinessObjects.Business
{
    /// <summary>
    /// Transfer object that carries tags by name.
    /// </summary>
    public interface IHasTags
    {
        IEnumerable<string> Tags { get; set; }
    }
}
