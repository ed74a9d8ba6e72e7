using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using AutoMapper;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.DataModels.Base;
using Telrovik.DataModels;
using Telrovik.Repository;
using JetBrains.Annotations;

namespace Telrovik.BusinessLogicLayer.Mapper
{
    /// <summary>
    /// This class provides some protected basic functionality for all DtoProfile instances. It also serves
    /// to find the inheriting classes to be used igniting the AutoMapper.
    /// </summary>
    [InheritedExport]
    public abstract class DtoProfile : Profile
    {
        /// <summary>
        /// Gets an Entity from the database by ID contained in the passed MinimalDto or 'null' if DTO is null.
        /// </summary>
        /// <typeparam name="TEntity">The type of entity to fetch. Must be inheritor of EntityBase.</typeparam>
        /// <param name="dto">The DTO instance with the desired ID or null.</param>
        /// <param name="required">True to throw exception on invalid DTO (null), false to return null for invalid DTO.</param>
        /// <param name="deletedScope">Specifies whether the repository should only return non-deleted entities or 'All'.</param>
        /// <param name="dtoMember">
        /// The name of the DTOs member that will be mapped into the 'TEntity' instance by using this method.
        /// </param>
        /// <returns>The Entity object fetched from the database for the passed ID or 'null'.</returns>
        [ContractAnnotation("dto:null => halt | canbenull")]
        internal static TEntity GetReference<TEntity>(Dto dto
                                                    , bool required
                                                    , DeletedScope deletedScope
                                                    , PropertyInfo dtoMember
                                                    )
            where TEntity : EntityBase
        {
            // The cast assumes every Dto passed here is a MinimalDto; any other type makes the
            // cast throw rather than yield null.
            return GetReference<TEntity>(new DataRepository<TEntity>(),
                                         ((MinimalDto)dto)?.Id,
                                         required,
                                         deletedScope,
                                         dtoMember);
        }

        /// <summary>
        /// Gets a Minimal from the database by Id or 'null' if Id is null.
        /// </summary>
        /// <typeparam name="TEntity">The type of entity to fetch. Must be deived from Minimal.</typeparam>
        /// <param name="dto">The dto</param>
        /// <param name="required">True to throw exception on invalid DTO (null), false to return null for invalid DTO.</param>
        /// <param name="deletedScope">Specifies whether the repository should only return non-deleted entities or 'All'.</param>
        /// <param name="dtoMember">
        /// The name of the DTOs member that will be mapped into the 'TEntity' instance by using this method.
        /// </param>
        /// <returns>The Entity object fetched from the database for the passed ID or 'null'.</returns>
        internal static TEntity GetMinimalReference<TEntity>(
            MinimalDto dto
          , bool required
          , DeletedScope deletedScope
          , PropertyInfo dtoMember
        )
            where TEntity : Minimal
        {
            // Unlike GetReference, this accepts a MinimalDto directly and reads through a
            // PermissiveRepository.
            return GetReference<TEntity>(new PermissiveRepository<TEntity>(), dto?.Id, required, deletedScope, dtoMember);
        }

        /// <remarks>Preliminary implementation</remarks>
        internal static IEnumerable<TEntity> GetMany<TEntity>([ItemNotNull] IEnumerable<Dto> list)
            where TEntity : EntityBase
        {
            // A null list yields null rather than an empty sequence, so callers must handle both.
            if (list == null)
            {
                return null;
            }

            var repository = new DataRepository<TEntity>();

            // Id selection is deferred, so the list is enumerated when the query runs, not here.
            var idList = list.Select(d => d.Id);
            // The result is an unexecuted query; the filter runs only when the caller enumerates
            // it, and ids with no matching row are silently dropped.
            return repository.All()
                             .Where(e => idList.Contains(e.Id));
        }

        /// <remarks>Preliminary implementation</remarks>
        internal static IEnumerable<TMinimal> GetManyMinimal<TMinimal>([ItemNotNull] IEnumerable<Dto> list)
            where TMinimal : Minimal
        {
            if (list == null)
            {
                return null;
            }

            var repository = new PermissiveRepository<TMinimal>();

            // Same as GetMany but through a PermissiveRepository for Minimal types.
            var idList = list.Select(d => d.Id);
            return repository.All()
                             .Where(e => idList.Contains(e.Id));
        }

        [ContractAnnotation("dto:null => halt | canbenull")]
        private static TEntity GetReference<TEntity>(
            PermissiveRepository<TEntity> repository
          , int? id
          , bool required
          , DeletedScope deletedScope
          , PropertyInfo dtoMember
        )
            where TEntity : Minimal
        {
            // A missing id is acceptable only when the reference is optional.
            if (!id.HasValue && !required)
            {
                return null;
            }

            // A required reference with no id is a caller error, reported as
            // ArgumentNullException, distinct from the not-found case below.
            if (!id.HasValue)
            {
                throw new ArgumentNullException(nameof(id));
            }

            // SingleOrDefault throws if the id matches more than one row, so ids are expected to
            // be unique within the chosen deleted scope.
            var entity = repository.All(deletedScope)
                                   .WithId(id.Value)
                                   .SingleOrDefault();

            if (entity == null)
            {
                // The display attribute is read from the member's type, so every member of that
                // type shares the same article and name.
                var displayAttribute = dtoMember?.PropertyType.GetCustomAttribute<EntityDisplayAttribute>();

                string errMsg;
                // The article's first letter is capitalised because it opens the sentence; an
                // empty Article makes Substring throw.
                if (displayAttribute != null)
                {
                    //Wenn ein Displayname definiert wurde wird dieser genutzt. 
                    //Darüber hinaus wird der Grammatische Artikel berücksichtigt, da jeweils nach einer
                    //Variablenzuweisung gesucht wird. Eigennamen müssen also an der Stelle auf null gesetzt oder manuell
                    //ausprogrammiert werden. Besonders Wörter die auf ...in enden sind kritisch: Ärztin. Für unseren Fall
                    //wird angenommen, dass sonst immer der bestimmte Artikel genutzt wird
                    errMsg = displayAttribute.Article.Substring(0, 1).ToUpper() +
                             displayAttribute.Article.Substring(1) +
                             (dtoMember.Name != displayAttribute.Name ? $" als {dtoMember.Name}" : null) + 
                             " angegebene " +
                             displayAttribute.Name;
                }
                else
                {
                    //Andernfalls wird der Name der Entität in einem allgemgeinen Satz genutzt.
                    errMsg = $"Das angegebene {typeof(TEntity).Name}-Objekt";
                }

                // The parameter name reported is the DTO member when known, otherwise the entity
                // type name, so the UI can attach the message to the right field.
                throw new ArgumentOutOfRangeException(dtoMember?.Name ?? typeof(TEntity).Name,
                                                      errMsg + " existiert nicht oder wurde gelöscht.");
            }

            return entity;
        }
    }
}
