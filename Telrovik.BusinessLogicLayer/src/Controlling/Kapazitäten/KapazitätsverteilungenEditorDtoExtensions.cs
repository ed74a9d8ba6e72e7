/*
 * Fills an editor DTO's capacity list from a capacity query. The entities are loaded with
 * references, keyed by Id and mapped to DTOs, and each DTO then gets a writability flag from its
 * source entity.
 */
using System.Linq;

using Telrovik.Repository;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.BusinessLogicLayer.Mapper;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
    static class KapazitätsverteilungenEditorDtoExtensions
    {
        internal static KapazitätsverteilungenEditorDto WithVerteilungen(this KapazitätsverteilungenEditorDto editorDto, IQueryable<Kostenstellenkapazität> kapazitäten)
        {
            DataRepository<Kostenstellenkapazität> kapazitätenMitReferenzen = new DataRepository<Kostenstellenkapazität>();

            // ToDictionary throws on duplicate Ids. The map lets each mapped DTO find its source
            // entity again.
            var kalkulationskatalogMap = kapazitäten
                .IncludeReferences<Kostenstellenkapazität, KostenstellenkapazitätDto>()
                .ToDictionary(k => k.Id);

            var isWritableFunc = kapazitätenMitReferenzen.GetIsWritableFunc();

            editorDto.Kapazitäten = kalkulationskatalogMap.Values.MapTo<KostenstellenkapazitätDto>();
            foreach (KostenstellenkapazitätDto kapazität in editorDto.Kapazitäten)
            {
                // The lookup by DTO Id relies on the mapped DTO keeping its entity's Id.
                kapazität.IsWritable = isWritableFunc(kalkulationskatalogMap[kapazität.Id]);
            }
            // The same instance is returned, changed in place, so the call can be chained.
            return editorDto;
        }
    }
}
