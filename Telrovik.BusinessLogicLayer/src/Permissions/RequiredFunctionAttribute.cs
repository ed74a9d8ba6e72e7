/*
 * Marks classes or methods with the function codes a caller must hold. OnMethodEntry hands the
 * current person from PersonProvider and these codes to FunctionRequirement.Requires, so the check
 * runs before the marked body.
 */
using Telrovik.DataModels.Permission;
using Telrovik.Repository;
using Telrovik.Shared;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Permissions
{
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method)]
    internal sealed class RequiredFunctionAttribute : System.Attribute
    {
        public RequiredFunctionAttribute(params uint[] functions)
        {
            // Each uint is cast directly to a Function value, so the numbers must match that
            // enum's underlying values.
            Functions = functions.Select(v => (Function)v).ToArray();
        }

        public Function[] Functions { get; }

        public void OnMethodEntry()
        {
            FunctionRequirement.Requires(PersonProvider.CurrentPerson, Functions);
        }
    }

}
