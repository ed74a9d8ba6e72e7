/*
 * Registers a single AutoMapper map from history record value list items to their DTO, matching
 * members by AutoMapper's default conventions.
 */
using AutoMapper;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Historization;
using Telrovik.DataModels.Historization;

namespace Telrovik.BusinessLogicLayer.Historization
{
    internal class HistorizationProfile : DtoProfile
    {
        public HistorizationProfile()
        {
            CreateMap<HistoryRecordValue.ListItem, HistoryRecordValueListItemDto>();
        }
    }
}
