using System.Collections.Generic;
using Telrovik.Shared;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// A person or group that functions can be allocated to and that can appear in access lists.
    /// </summary>
    public interface IPrincipal
    {
        int Id { get; }

        string Name { get; }

        IEnumerable<Function> AllowedFunctions { get; }

        void AddAllowedFunction(Function function);

        void RemoveAllowedFunction(Function function);

        bool SatisfiesFunction(Function function);
    }
}
