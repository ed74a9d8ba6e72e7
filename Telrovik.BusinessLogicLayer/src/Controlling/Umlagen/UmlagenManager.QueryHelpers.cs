/*
 * Query and save helpers for the allocation manager. Each helper takes the repository for the
 * allocation type given as a type argument and narrows it to one basis, which is a type and year
 * pair. GetBasis lists the distinct pairs that are stored. The other query helpers take such a
 * pair back and load the allocations under it; they differ in tracking, deleted rows and included
 * references.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
	public partial class UmlagenManager : ObjectManager<UmlagenManager>
	{
		#region Universelle Umlagen

		#region Übersichtsliste

		/// <summary>
		/// Grouping by type and year yields one BasisDto per distinct pair. Because the scope is
		/// DeletedScope.All, a basis whose allocations are all deleted still appears. For example,
		/// rows (A,2023), (A,2023) and (B,2024) give two entries.
		/// </summary>
		private IQueryable<BasisDto> GetBasis<TUmlage>() where TUmlage : DataModels.Controlling.Umlage.Umlage, new()
		{

			return umlagenRepositoryProvider.GetDataRepository<TUmlage>()
				.AllNoTracking(DeletedScope.All)
				.GroupBy(u => new { u.BasisType, u.BasisYear })
				.Select(g => new BasisDto
				{
					Type = (BasisDto.BasisType)g.Key.BasisType,
					Year = (int)g.Key.BasisYear
				});
		}

		#endregion

		#endregion universelle Umlagen

        #region Helpers

        /// <summary>
        /// Filters the same way as defaultQuery but always drops deleted rows through
        /// DeletedScope.Exclude, and it does not call AllNoTracking. TUmlageDto is used only to
        /// choose the references to include.
        /// </summary>
        private IQueryable<TUmlage> GetMappedListById<TUmlage, TUmlageDto>(BasisDto basis)
			where TUmlage : DataModels.Controlling.Umlage.Umlage, new()
		{
			return umlagenRepositoryProvider.GetDataRepository<TUmlage>()
				.Where(u => u.BasisType == (DataModels.Controlling.BasisType)basis.Type && u.BasisYear == basis.Year, DeletedScope.Exclude)
				.IncludeReferences<TUmlage, TUmlageDto>();
		}

		/// <summary>
		/// The rows are read without tracking. showDeletedItems decides whether deleted allocations
		/// are returned as well.
		/// </summary>
		private IQueryable<TUmlage> defaultQuery<TUmlage, TUmlageDto>(BasisDto basis, bool showDeletedItems)
			where TUmlage : DataModels.Controlling.Umlage.Umlage, new()
		{
			var query = umlagenRepositoryProvider.GetDataRepository<TUmlage>()
				.AllNoTrackingOptionalWithDeleted(showDeletedItems)
				.Where(u => u.BasisType == (DataModels.Controlling.BasisType)basis.Type && u.BasisYear == basis.Year);

			return query
				.IncludeReferences<TUmlage, TUmlageDto>();
		}

		private IQueryable<TUmlage> GetUmlagenQueryBase<TUmlage>(BasisDto basis)
			where TUmlage : DataModels.Controlling.Umlage.Umlage
		{
			// Unlike the other helpers, this uses DeletedScope.All, so deleted allocations count
			// too, and compares after casting the stored type to BasisDto.BasisType; the scope
			// differs from GetMappedListById and defaultQuery.
			return umlagenRepositoryProvider.GetDataRepository<TUmlage>()
				.All(DeletedScope.All)
				.Where(u => (BasisDto.BasisType)u.BasisType == basis.Type && u.BasisYear == basis.Year);
		}

		private IEnumerable<int> _quellIdsVorUmlage<T>(AbstractKStKStUmlage umlage)
			where T : AbstractKStKStUmlage
		{
            // The query is deferred and yields the Quelle Ids of non-deleted allocations in the
            // same basis whose Order is strictly lower. For an allocation with Order 3, rows with
            // Order 1 and 2 count, but another row with Order 3 does not.
            return umlagenRepositoryProvider.GetDataRepository<T>().All(DeletedScope.Exclude)
				.Where(u => u.BasisType == umlage.BasisType && u.BasisYear == umlage.BasisYear && u.Order < umlage.Order)
				.Select(u => u.Quelle.Id);
        }

		#endregion

		#region Schlüsselwerte

		/// <summary>
		/// Both predicate builders compare Id only, so a DTO and an entity match whenever their Ids
		/// are equal, even if their other values differ.
		/// </summary>
		private static Func<SchlüsselwertDto, bool> istSchlüsselwertDto<TSchlüssel, TBaseObject>(TSchlüssel k)
			where TBaseObject : DataModels.Business.BusinessBaseObject, DataModels.Business.IBusinessBaseBebuchbar
			where TSchlüssel : Schlüsselwert<TBaseObject>
		{
			return kv => kv.Id == k.Id;
		}

		private static Func<TSchlüssel, bool> istSchlüsselwert<TSchlüssel, TBaseObject>(SchlüsselwertDto schlüsselwert)
			where TBaseObject : DataModels.Business.BusinessBaseObject, DataModels.Business.IBusinessBaseBebuchbar
			where TSchlüssel : Schlüsselwert<TBaseObject>
		{
			return e => e.Id == schlüsselwert.Id;
		}
        #endregion

        #region Verteilungsschlüssel

        private T saveVerteilungsschlüssel<T>(VerteilungsschlüsselDto verteilungsschlüssel, RepositoryTransaction transaction)
			where T : Verteilungsschlüssel
        {
            // The repository comes from the caller's transaction, so the save takes part in that
            // transaction.
            var repo = transaction.GetDataRepository<T>();

            return SaveEntity(verteilungsschlüssel, repo, (c, d) =>
            {
                // The callback copies the DTO's basis onto the entity, and the year is stored as a
                // short.
                c.BasisType = (DataModels.Controlling.BasisType)d.Basis.Type;
                c.BasisYear = (short)d.Basis.Year;
            });
        }
        #endregion
    }
}
