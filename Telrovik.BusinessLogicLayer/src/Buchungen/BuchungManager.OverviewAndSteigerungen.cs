/*
 * Gathers the data behind the controlling overviews of the partial BuchungManager: plan comments
 * on Kostenarten for a set of bases, an overview object picked from two grouping types, the list
 * objects of one grouping dimension, and the Steigerung values of each year. The two query methods
 * build one filtered query per basis or year and join them with Concat into a single IQueryable,
 * which is read only when the result is enumerated or turned into a dictionary. An empty input
 * leaves that query null, and each of these methods then returns an empty result instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.Repository;
using AutoMapper;
using AutoMapper.Extensions.ExpressionMapping;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Controlling.Bilanz;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Buchungen.Overview;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Bilanz;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Shared;
using BasisType = Telrovik.DataModels.Controlling.BasisType;
using Buchung = Telrovik.DataModels.Controlling.Finanzcontrolling.Buchung;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    public partial class BuchungManager : ObjectManager<BuchungManager>, IDisposable
    {
        /// <summary>
        /// Returns the plan comments that have a Kostenart and match the type and year of any given
        /// basis, as DTOs with the Kostenart and the last editor.
        /// </summary>
        private IEnumerable<PlankommentarDto> GetKostenartkommentare(IEnumerable<BasisDto> basen)
        {
            // Null means that no basis has been seen yet; with an empty basen it stays null and
            // the method returns an empty sequence.
            IQueryable<Plankommentar> plankommentarKostenart = null;

            foreach (var basis in basen)
            {
                // The cast compares the two enums by numeric value, so BasisDto's and the data
                // model's BasisType values must line up.
                var basisKommentare = plankommentarRepository.All(DeletedScope.NotDeleted)
                    .Where(b => b.Kostenart != null && (BasisType) basis.Type == b.BasisType && basis.Year == b.BasisYear);

                if (plankommentarKostenart == null)
                {
                    plankommentarKostenart = basisKommentare;
                }
                else
                {
                    // Concat keeps duplicates, so a basis passed twice yields its comments twice.
                    plankommentarKostenart = plankommentarKostenart.Concat(basisKommentare);
                }
            }
            if (plankommentarKostenart == null)
            {
                return Enumerable.Empty<PlankommentarDto>();
            }
            // The anonymous projection keeps the query to the listed columns of the comment,
            // Kostenart and ModifiedBy. After AsEnumerable the DTOs are built in memory from those
            // values.
            return plankommentarKostenart.MapperSelect(k => new
            {
                Basis = new BasisDto { Type = (BasisDto.BasisType)k.BasisType, Year = k.BasisYear },
                k.Bemerkung,
                k.Beschreibung,
                Kostenart = new { k.Kostenart.Name, k.Kostenart.Nummer, k.Kostenart.Id },
                k.Id,
                k.ModifiedAt,
                ModifiedBy = new { k.ModifiedBy.Id, k.ModifiedBy.Titel, k.ModifiedBy.Vorname, k.ModifiedBy.Nachname }
            }).AsEnumerable().Select(k => new PlankommentarDto
            {
                Basis = k.Basis,
                Bemerkung = k.Bemerkung,
                Beschreibung = k.Beschreibung,
                Kostenart = new KostenartListDto { Name = k.Kostenart.Name, Nummer = k.Kostenart.Nummer, Id = k.Kostenart.Id },
                Id = k.Id,
                ModifiedAt = k.ModifiedAt,
                ModifiedBy = new PersonListDto { Id = k.ModifiedBy.Id, Titel = k.ModifiedBy.Titel, Vorname = k.ModifiedBy.Vorname, Nachname = k.ModifiedBy.Nachname }
            });
        }

        /// <summary>
        /// Picks the overview class from the two grouping types. Example: a = Kostenstelle and b =
        /// Gesamtsumme gives a DefaultOverview keyed by KostenstelleId with no second key. If
        /// either grouping is Bilanzposition, the result is a BilanzOverview instead.
        /// </summary>
        private static IControllingOverview CreateControllingOverview(
            BusinessBaseControllingGroupType aGroupType, BusinessBaseControllingGroupType bGroupType,
            int monthFrom, int monthUntil)
        {
            // Turns a grouping type into the Buchung key it groups by. None and Gesamtsumme give
            // null, meaning no grouping on that axis. Any other type, Bilanzposition included,
            // throws.
            Expression<Func<Buchung, int?>> GetExpression(BusinessBaseControllingGroupType groupType)
            {
                switch (groupType)
                {
                    case BusinessBaseControllingGroupType.None:
                    case BusinessBaseControllingGroupType.Gesamtsumme:
                        return null;
                    case BusinessBaseControllingGroupType.Kostenart:
                        return b => b.KostenartId;
                    case BusinessBaseControllingGroupType.Kostenstelle:
                        return b => b.KostenstelleId;
                    case BusinessBaseControllingGroupType.Kostenträger:
                        return b => b.KostenträgerId;
                    case BusinessBaseControllingGroupType.Projekt:
                        return b => b.ProjektId;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(groupType));
                }
            }
            // Checked before GetExpression(aGroupType), which would throw for Bilanzposition. In
            // this case the rows are keyed by KostenartId and bGroupType is ignored.
            if (aGroupType == BusinessBaseControllingGroupType.Bilanzposition)
            {
                return new BilanzOverview(monthFrom, monthUntil, b => b.KostenartId);
            }
            var aExpression = GetExpression(aGroupType);
            // With no second grouping, the overview is grouped by the first key alone.
            if (bGroupType == BusinessBaseControllingGroupType.None || bGroupType == BusinessBaseControllingGroupType.Gesamtsumme)
            {
                return new DefaultOverview(monthFrom, monthUntil, aExpression, null);
            }
            // Checked before GetExpression(bGroupType) for the same reason. The Bilanz overview is
            // then keyed by the first grouping's expression, which is null if aGroupType is None
            // or Gesamtsumme.
            if (bGroupType == BusinessBaseControllingGroupType.Bilanzposition)
            {
                return new BilanzOverview(monthFrom, monthUntil, aExpression);
            }
            var bExpression = GetExpression(bGroupType);
            return new DefaultOverview(monthFrom, monthUntil, aExpression, bExpression);
        }

        /// <summary>
        /// Loads the list objects of one grouping dimension, passing requiredIds on to the manager
        /// that serves that dimension. Most dimensions come with their parents. Unknown types
        /// throw.
        /// </summary>
        private IEnumerable<BusinessBaseObjectListDto> GetBaseObjects(BusinessBaseControllingGroupType type, int[] requiredIds)
        {
            switch (type)
            {
                case BusinessBaseControllingGroupType.Kostenart:
                    return businessBaseObjectManager.GetKostenartsWithParentsIncluding(requiredIds);
                case BusinessBaseControllingGroupType.Kostenstelle:
                    return businessBaseObjectManager.GetKostenstellesWithParentsIncluding(requiredIds);
                case BusinessBaseControllingGroupType.Kostenträger:
                    return businessBaseObjectManager.GetKostenträgersWithParentsIncluding(requiredIds);
                case BusinessBaseControllingGroupType.Projekt:
                    return businessBaseObjectManager.GetProjektsWithParentsIncluding(requiredIds);
                case BusinessBaseControllingGroupType.Bilanzposition:
                    return bilanzManager.GetBilanzpositionsIncluding(requiredIds);
                case BusinessBaseControllingGroupType.Finanzposition:
                    return bilanzManager.GetFinanzpositionsWithParents(requiredIds);
                case BusinessBaseControllingGroupType.None:
                case BusinessBaseControllingGroupType.Gesamtsumme:
                    // These groupings have no objects of their own, so there is nothing to load.
                    return Enumerable.Empty<BusinessBaseObjectListDto>();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns the Steigerung values per year, keyed by a Plan basis of that year, whatever
        /// type the given bases have. Example: bases Ist 2023, Plan 2023 and Plan 2024 give the
        /// years 2023 and 2024, and the keys Plan 2023 and Plan 2024.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.Finanzcontrolling })]
        public Dictionary<BasisDto, IEnumerable<ControllingColumnValue>> GetSteigerungColumnValues(IEnumerable<BasisDto> basen)
        {
            // The controlling module licence and function Finanzcontrolling are checked at entry. This mirrors
            // the attribute on the method.
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Controlling));
            new RequiredFunctionAttribute(new uint[] { FunctionConstants.ControllingFunctions.Finanzcontrolling }).OnMethodEntry();

            // Null means that no year has been added yet; with an empty basen this leads to the
            // empty dictionary below.
            IQueryable<Steigerung> steigerungen = null;
            // Distinct drops repeated years before the year filters are concatenated, so bases
            // that share a year do not load the same year's rows twice.
            foreach (var year in basen.Select(b => b.Year).Distinct())
            {
                var yearSteigerungen = steigerungRepository.All(DeletedScope.NotDeleted).Where(s => s.Wirtschaftsjahr == year);
                if (steigerungen == null)
                {
                    steigerungen = yearSteigerungen;
                }
                else
                {
                    steigerungen = steigerungen.Concat(yearSteigerungen);
                }
            }
            if (steigerungen == null)
            {
                return new Dictionary<BasisDto, IEnumerable<ControllingColumnValue>>();
            }
            // Each Steigerung becomes one column value: its KostenartId as the first group, no
            // second group, and its Wert as the value. The rows are loaded when ToDictionary runs.
            return steigerungen.GroupBy(e => new BasisDto
                { Type = BasisDto.BasisType.Plan, Year = e.Wirtschaftsjahr },
                e => new ControllingColumnValue
                {
                    AGroupId = e.KostenartId,
                    BGroupId = null,
                    Value = e.Wert
                }).ToDictionary(e => e.Key, e => e.AsEnumerable());
        }
    }
}
