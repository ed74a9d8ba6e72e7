/*
 * Tests whether any entry in a person's Functions list, cast to Function, satisfies a required
 * function; the uint overload casts its argument and defers to the first.
 */
using Telrovik.BusinessObjects.Staff;
using System.Linq;

namespace Telrovik.Client.Business.Extensions
{
    static class PersonExtensions
    {
        public static bool SatisfiesFunction(this LoginPersonDto person, Telrovik.Shared.Function function)
        {
            return person.Functions.Any(f => function.SatisfiedBy((Telrovik.Shared.Function)f));
        }

        public static bool SatisfiesFunction(this LoginPersonDto person, uint function)
        {
            return person.SatisfiesFunction((Telrovik.Shared.Function)function);
        }
    }
}
