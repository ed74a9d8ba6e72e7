/*
 * Builds AutoMapper member configurations for DTO-to-entity maps. Each extension turns a pair of
 * property lambdas into a ForMember call whose value comes from a DtoProfile lookup instead of
 * from mapping the nested DTO. The source lambda is compiled once, when the map is configured, and
 * the compiled delegate then runs on every mapping. GetProperty reduces each lambda to the member
 * that ForMember or DtoProfile needs. Every method returns the expression it was given, so the
 * calls chain with other configuration calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using AutoMapper;
using AutoMapper.EquivalencyExpression;
using Telrovik.BusinessObjects.Common;
using Telrovik.DataModels.Base;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Mapper
{
    /// <summary>
    /// Reverse-map helpers: a reference on the entity is loaded by the id of the DTO that stands
    /// for it, instead of being mapped from the DTO's content.
    /// </summary>
    public static class MappingExpressionExtensions
    {
        /// <summary>
        /// Maps one Dto-valued source property onto an EntityBase reference; not_null and
        /// deletedScope are passed unchanged to DtoProfile.GetReference, together with the
        /// PropertyInfo of the DTO member.
        /// </summary>
        public static IMappingExpression<TDto, TEntity> HasReference<TDto, TEntity, TRefDto, TRefEntity>(
            this IMappingExpression<TDto, TEntity> map,
            Expression<Func<TEntity, TRefEntity>> destinationMember,
            Expression<Func<TDto, TRefDto>> sourceMember,
            bool not_null = true,
            DeletedScope deletedScope = DeletedScope.Exclude)
            where TRefDto : Dto
            where TRefEntity : EntityBase
        {
            // Compiled here, outside the MapFrom lambda, so every mapping reuses one delegate
            // instead of compiling one per call.
            var getSource = sourceMember.Compile();
            var dtoMember = GetProperty(sourceMember);
            return map.ForMember(GetProperty(destinationMember).Name, o => o.MapFrom((src, dest) =>
                DtoProfile.GetReference<TRefEntity>(getSource(src), not_null, deletedScope, dtoMember)));
        }

        /// <summary>
        /// Same as HasReference for MinimalDto sources and Minimal entities, resolved through
        /// DtoProfile.GetMinimalReference.
        /// </summary>
        public static IMappingExpression<TDto, TEntity> HasMinimalReference<TDto, TEntity, TRefDto, TRefEntity>(
            this IMappingExpression<TDto, TEntity> map,
            Expression<Func<TEntity, TRefEntity>> destinationMember,
            Expression<Func<TDto, TRefDto>> sourceMember,
            bool not_null = true,
            DeletedScope deletedScope = DeletedScope.Exclude)
            where TRefDto : MinimalDto
            where TRefEntity : Minimal
        {
            var getSource = sourceMember.Compile();
            var dtoMember = GetProperty(sourceMember);
            return map.ForMember(GetProperty(destinationMember).Name, o => o.MapFrom((src, dest) =>
                DtoProfile.GetMinimalReference<TRefEntity>(getSource(src), not_null, deletedScope, dtoMember)));
        }

        /// <summary>
        /// Fills an entity collection from a DTO collection through DtoProfile.GetMany; a null
        /// result stays null instead of becoming an empty list, and any other result is copied into
        /// a new List.
        /// </summary>
        public static IMappingExpression<TDto, TEntity> HasManyReferences<TDto, TEntity, TRefDto, TRefEntity>(
            this IMappingExpression<TDto, TEntity> map,
            Expression<Func<TEntity, IEnumerable<TRefEntity>>> destinationMember,
            Expression<Func<TDto, IEnumerable<TRefDto>>> sourceMember)
            where TRefDto : Dto
            where TRefEntity : EntityBase
        {
            var getSource = sourceMember.Compile();
            return map.ForMember(GetProperty(destinationMember).Name, o => o.MapFrom((src, dest) =>
                DtoProfile.GetMany<TRefEntity>(getSource(src))?.ToList()));
        }

        public static IMappingExpression<TDto, TEntity> HasManyMinimalReferences<TDto, TEntity, TRefDto, TRefEntity>(
            this IMappingExpression<TDto, TEntity> map,
            Expression<Func<TEntity, IEnumerable<TRefEntity>>> destinationMember,
            Expression<Func<TDto, IEnumerable<TRefDto>>> sourceMember)
            where TRefDto : Dto
            where TRefEntity : Minimal
        {
            var getSource = sourceMember.Compile();
            return map.ForMember(GetProperty(destinationMember).Name, o => o.MapFrom((src, dest) =>
                DtoProfile.GetManyMinimal<TRefEntity>(getSource(src))?.ToList()));
        }

        /// <summary>
        /// Typed Ignore that names the destination member by lambda instead of by string.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> Ignore<TSource, TDestination, TMember>(
            this IMappingExpression<TSource, TDestination> map,
            Expression<Func<TDestination, TMember>> destinationMember)
        {
            return map.ForMember(destinationMember, o => o.Ignore());
        }

        /// <summary>
        /// Collection items are matched by id: a DTO with the id of a stored item updates it, one
        /// with a new id (0) is added.
        /// </summary>
        public static IMappingExpression<TDto, TEntity> DefaultEqualityComparison<TDto, TEntity>(this IMappingExpression<TDto, TEntity> map)
            where TDto : MinimalDto
            where TEntity : Minimal
        {
            // Under AutoMapper.Collection's equivalency mapping, stored items that no DTO matches
            // are removed from the destination collection.
            return map.EqualityComparison((dto, entity) => dto.Id == entity.Id);
        }

        /// <summary>
        /// Returns the property that a lambda such as x =&gt; x.Foo reads. A UnaryExpression body,
        /// which appears when a value-typed member is converted to the lambda's return type, is
        /// unwrapped first. A body that is not a property access gives null, and the callers' .Name
        /// then throws while the map is being configured.
        /// </summary>
        private static PropertyInfo GetProperty(LambdaExpression expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            return (body as MemberExpression)?.Member as PropertyInfo;
        }
    }
}
