using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    internal static class ListMappingExtensions
    {
        /// <summary>
        /// Maps the items of a list to the transfer type configured for their element type;
        /// false when there is no such map.
        /// </summary>
        public static bool TryMapList(this IEnumerable list, out object dtos)
        {
            var elementType = list.GetType().GetCollectionType();
            var typeMap = MapperFactory.Instance.Config.GetAllTypeMaps().FirstOrDefault(m => m.SourceType == elementType);
            if (typeMap == null)
            {
                dtos = null;
                return false;
            }

            dtos = MapperFactory.Instance.GetMapper().Map(list, list.GetType(), typeof(List<>).MakeGenericType(typeMap.DestinationType));
            return true;
        }
    }
}
