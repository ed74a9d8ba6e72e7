/*
 * Two-way AutoMapper map between EditorAction and EditorActionDto; ReverseMap lets saved DTOs be
 * mapped back onto entities.
 */
using AutoMapper;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Editor;
using Telrovik.DataModels.Editor;

namespace Telrovik.BusinessLogicLayer.Editor
{
	class EditorActionProfile : DtoProfile
	{
		public EditorActionProfile()
		{
			CreateMap<EditorAction, EditorActionDto>()
				.ReverseMap();
		}
	}
}
