/*
 * Equality comparer by Id: two DTOs match only when their Ids agree and neither is 0, so Id-0
 * items never match, even themselves; two nulls do match.
 */
using System.Collections.Generic;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.BusinessLogicLayer.Helpers
{
    internal class DtoIdComparer<T> : IEqualityComparer<T> where T : MinimalDto
    {
        public bool Equals(T x, T y)
        {
            if (((MinimalDto)x)?.Id != 0 && ((MinimalDto)y)?.Id != 0)
                return ((MinimalDto)x)?.Id == ((MinimalDto)y)?.Id;
            else
                return false;
        }

        public int GetHashCode(T obj)
        {
            unchecked
            {
                return 2108858624 + obj.Id.GetHashCode();
            }
        }
    }
}
