using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects
{
    /// <summary>
    /// The data contracts of this assembly, so that operations taking a base DTO (Dto, BasisDto, ...)
    /// accept the derived ones.
    /// </summary>
    public static class ServiceKnownTypes
    {
        private static readonly Type[] knownTypes = typeof(ServiceKnownTypes).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && !t.ContainsGenericParameters && t.IsDefined(typeof(DataContractAttribute), false))
            .ToArray();

        public static IEnumerable<Type> GetKnownTypes(ICustomAttributeProvider provider) => knownTypes;
    }
}
