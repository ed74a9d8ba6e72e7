/*
 * Guard that throws RequiredFunctionNotSatisfiedException when a person lacks any of the given
 * functions; the exception carries a fixed German message.
 */
using System;
using System.Linq;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;

namespace Telrovik.DataModels.Permission
{
    public static class FunctionRequirement
    {
        /// <summary>
        /// Throws <see cref="RequiredFunctionNotSatisfiedException"/> unless the person satisfies every function.
        /// </summary>
        public static void Requires(Person person, params Function[] functions)
        {
            // A null person always fails. With no functions given, All is true and any non-null
            // person passes.
            if (person == null || !functions.All(person.SatisfiesFunction))
                throw new RequiredFunctionNotSatisfiedException();
        }
    }

    [Serializable]
    public class RequiredFunctionNotSatisfiedException : Exception
    {
        public RequiredFunctionNotSatisfiedException()
            : base("Die erforderliche Berechtigung fehlt.")
        {
        }
    }
}
