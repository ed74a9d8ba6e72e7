/*
 * Serves article master data for controlling. GetList and GetArtikel read articles through the
 * article repository, GetList filtering by Kostenart, Kostenstelle and Kostenträger including
 * their parent hierarchies, and GetArtikel applying planning restrictions and an optional
 * serialized filter. Lookup lists for GetList come from the injected BusinessBaseObjectManager.
 * Save checks that Nummer is unique before handing off to the shared save routine with
 * ValidateArtikel as an extra check.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Artikel;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Serialize.Linq.Nodes;
using LinqKit;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper.Extensions.ExpressionMapping;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    [RequiredModuleAttribute(LicenseModule.Controlling)]
    public class ArtikelManager : ObjectManager<ArtikelManager>
    {
        private readonly DataRepository<Artikel> artikelRepository;
        private readonly BusinessBaseObjectManager businessBaseObjectManager;

        public ArtikelManager(DataRepository<Artikel> artikelRepository, BusinessBaseObjectManager businessBaseObjectManager)
        {
            this.artikelRepository = artikelRepository;
            this.businessBaseObjectManager = businessBaseObjectManager;
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.ZentralePlanung)]
        public ArtikelstammListDto GetList(int? kostenartId = null, int? kostenstelleId = null, int? kostenträgerId = null, bool showDeleted = false)
        {
            // showDeleted is passed to the repository to choose whether deleted articles are
            // queried. Each filter is skipped when its id is null. Otherwise an article matches if
            // its own reference has that id or any ancestor in AllParents does. For example,
            // filtering by a parent Kostenart with id 5 also returns articles booked on its child
            // Kostenarts.
            var items = artikelRepository.AllOptionalWithDeleted(showDeleted)
                .IncludeReferences<Artikel, ArtikelListDto>()
                .Where(x => !kostenartId.HasValue || x.KostenartId == kostenartId || x.Kostenart.AllParents.Any(p => p.Id == kostenartId))
                .Where(x => !kostenstelleId.HasValue || x.KostenstelleId == kostenstelleId || x.Kostenstelle.AllParents.Any(p => p.Id == kostenstelleId))
                .Where(x => !kostenträgerId.HasValue || x.KostenträgerId == kostenträgerId || x.Kostenträger.AllParents.Any(p => p.Id == kostenträgerId));

            // Only Kostenarts with Artikelplanung set are offered, matching the rule enforced in
            // ValidateArtikel.
            var list = new ArtikelstammListDto
            {
                AvailableKostenarts = businessBaseObjectManager.Kostenarts.Where(k => k.Artikelplanung).ToList<KostenartListDto>().ToArray(),
                BebuchbareKostenstellen = businessBaseObjectManager.GetKostenstelleList().ToArray(),
                BebuchbareKostenträger = businessBaseObjectManager.GetKostenträgerList().ToArray(),
            };

            return list.With<ArtikelstammListDto, ArtikelDto, Artikel>(items);
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.Finanzcontrolling)]
        public IEnumerable<ArtikelListDto> GetArtikel(ExpressionNode expression = null)
        {
            // Articles are kept only if their Kostenart and Kostenstelle have no DeletedAt, their
            // Kostenart allows Artikelplanung and their Kostenstelle has no Planungssperre.
            var items = artikelRepository.All()
                .Where(a => !a.Kostenart.DeletedAt.HasValue && !a.Kostenstelle.DeletedAt.HasValue && a.Kostenart.Artikelplanung && !a.Kostenstelle.Planungssperre);

            // Without a filter expression, that restricted set is returned as is.
            if (expression == null)
                return items.ToList<ArtikelListDto>().ToArray();

            // The serialized node is rebuilt as a predicate over ArtikelDto and then mapped onto
            // the Artikel entity, so it can run inside the repository query.
            var filter = this.Mapper.MapExpression<Expression<Func<Artikel, bool>>>(expression.ToBooleanExpression<ArtikelDto>());
            filter = BusinessBaseObjects.AllParentsVisitor.Visit(filter);
            return items.Where(filter).ToList<ArtikelListDto>().ToArray();
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.ZentralePlanung)]
        public int Save(ArtikelDto dto)
        {
            // Excluding dto.Id lets an article keep its own Nummer when saved again. A clash
            // raises a validation error on the Nummer field before anything is written.
            if (artikelRepository.All().Any(a => a.Nummer == dto.Nummer && a.Id != dto.Id))
                throw new DtoValidationException(nameof(dto.Nummer), $"Die Nummer \"{dto.Nummer}\" ist bereits vergeben.");

            // SaveEntity runs ValidateArtikel as an additional check, and only the saved entity's
            // Id is returned.
            return this.SaveEntity(dto, artikelRepository, additionalChecks: ValidateArtikel).Id;
        }

        /// <summary>
        /// Yields one error when the chosen Kostenart is not enabled for Artikelplanung.
        /// entity.Kostenart is dereferenced, so it must be set when this runs.
        /// </summary>
        private IEnumerable<ValidationError> ValidateArtikel(Artikel entity)
        {
            if (!entity.Kostenart.Artikelplanung)
                yield return new ValidationError(nameof(entity.Kostenart), $"Die ausgewählte Kostenart ist nicht für die Artikelplanung aktiviert.");
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.ZentralePlanung)]
        public void Delete(int id)
            => this.DeleteEntity(id, artikelRepository);
    }
}
