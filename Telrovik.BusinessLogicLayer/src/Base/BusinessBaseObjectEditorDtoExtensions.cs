/*
 * Maps a collection of business objects to the editor's parent list type through the shared mapper
 * and stores the result as the editor DTO's Parents, replacing any earlier value.
 */
using System.Collections.Generic;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business;
using Telrovik.DataModels.Business;

namespace Telrovik.BusinessLogicLayer.Base
{
    static class BusinessBaseObjectEditorDtoExtensions
    {
        public static void SetParents<T, TParent>(this BusinessBaseObjectEditorDto<T, TParent> editorDto, IEnumerable<BusinessBaseObject> parents) where TParent : BusinessBaseObjectListDto where T: BusinessBaseObjectListDto, IBusinessBaseObjectDto
        {
            editorDto.Parents = MapperFactory.Instance.GetMapper().Map<IEnumerable<TParent>>(parents);
        }
    }
}
