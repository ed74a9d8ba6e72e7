/*
 * Fills an editor DTO from an entity: maps it through the shared mapper, sets its write flag from
 * the data repository, then attaches the reports and editor actions available for the entity's
 * type. One path takes an already loaded entity, the other loads it by id from a query with its
 * references; the two-type-argument overloads just fix the editor type to EditorDto.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using Telrovik.BusinessLogicLayer.Editor;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Reporting;
using Telrovik.BusinessObjects.Common;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Base
{
    static class EditorDtoExtensions
    {
        public static T With<T, TDto, TRepo>(this T editorDto, TRepo entity) where T : EditorDto<TDto>
            where TDto : Dto
            where TRepo : EntityBase
        {
            if (entity != null)
            {
                editorDto.Dto = MapperFactory.Instance.GetMapper().Map<TDto>(entity);
                editorDto.Dto.IsWritable = new DataRepository().IsWritable(entity);
            }
            
            // ObjectContext.GetObjectType turns a runtime proxy type into its entity type, so the
            // metadata lookup uses the model type; with no entity, the static TRepo is used and
            // Dto stays as it was.
            var entityType = entity != null ? ObjectContext.GetObjectType(entity.GetType()) : typeof(TRepo);
            editorDto.SetMetadata<T, TDto>(entityType);
            return editorDto;
        }
        public static T With<T, TDto, TRepo>(this T editorDto, IQueryable<TRepo> query, int id) where T : EditorDto<TDto>
            where TDto : Dto
            where TRepo : EntityBase
        {
            // SingleOrDefault yields null when no row has the id, which becomes
            // EntityNotFoundException, and throws if more than one row matches.
            var result = query.WithId(id).IncludeReferences<TRepo, TDto>().SingleOrDefault();
            if (result == null)
            {
                throw new EntityNotFoundException(typeof(TRepo), id);
            }

            var entityType = ObjectContext.GetObjectType(result.GetType());
            editorDto.Dto = MapperFactory.Instance.GetMapper().Map<TDto>(result);
            editorDto.Dto.IsWritable = new DataRepository().IsWritable(result);
            
            editorDto.SetMetadata<T, TDto>(entityType);
            return editorDto;
        }
        public static EditorDto<TDto> With<TDto, TRepo>(this EditorDto<TDto> editorDto, TRepo entity) where TDto : Dto
            where TRepo : EntityBase
        {
            return With<EditorDto<TDto>, TDto, TRepo>(editorDto, entity);
        }
        public static EditorDto<TDto> With<TDto, TRepo>(this EditorDto<TDto> editorDto, IQueryable<TRepo> query, int id) where TDto : Dto
            where TRepo : EntityBase
        {
            return With<EditorDto<TDto>, TDto, TRepo>(editorDto, query, id);
        }
        
        public static void SetMetadata<TEditorDto, TDto>(this TEditorDto editorDto,Type entityType=null) where TEditorDto: EditorDto<TDto> where TDto: Dto
        {
            // Without a type, the mapper is asked for the type the Dto was mapped from.
            if (entityType == null)
            {
                entityType = MapperFactory.Instance.GetOriginalType(editorDto.Dto);
            }

            editorDto.Reports = ReportManager.Instance.GetAvailableReports(entityType).ToList();
            editorDto.Actions = EditorActionManager.Instance.GetEditorActions(entityType).ToArray();
        }
    }
}
