/*
 * Covers several booking-manager tasks: clearing the actual-booking cache, counting a year's
 * bookings per business object, building a finance overview, and loading plan comments grouped by
 * basis. GetCounts picks the forecast, plan or actual repository from the basis type and passes it
 * to a generic query. That query filters by year and an optional serialized predicate, groups by
 * the chosen object kind, and joins the counts to that kind's list DTOs. GetKommentare gathers
 * cost-type comments, optionally adds balance-position comments, and groups them by basis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper.Extensions.ExpressionMapping;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataAccessLayer.Helpers;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Telrovik.Utils.Linq;
using Telrovik.Shared;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.BusinessLogicLayer.Buchungen.Overview;
using Telrovik.BusinessLogicLayer.Controlling.Bilanz;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
  public partial class BuchungManager : ObjectManager<BuchungManager>, IDisposable
  {
    /// <summary>
    /// Clears the cached actual bookings held by the repository, so later reads through it are no
    /// longer served from the stale cache.
    /// </summary>
    internal void InvalidateIstbuchungCaches() {
      this.istbuchungRepository.InvalidateCache();
    }

    /// <summary>
    /// Returns the four ids in the order cost type, cost center, cost unit, project, each taken
    /// from its DTO through ToId.
    /// </summary>
    public static (int? kostenartId, int? kostenstelleId, int? kostenträgerId, int? projektId) GetBaseObjectIds(KostenartListBaseDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt) {
      return (ToId(kostenart), ToId(kostenstelle), ToId(kostenträger), ToId(projekt));
    }

    /// <summary>
    /// Any basis type other than Forecast or Plan falls through to the actual-booking repository.
    /// </summary>
    public Dictionary<BusinessBaseObjectListDto, int> GetCounts(BasisDto basis, BusinessBaseControllingGroupType groupType, Serialize.Linq.Nodes.ExpressionNode expression = null) {
      if (basis.Type == BasisDto.BasisType.Forecast) {
        return this.GetCountsBaseQuery<Forecastbuchung, ForecastbuchungDto>(this.permissiveForecastbuchungRepository, basis.Year, groupType, expression);
      } else if (basis.Type == BasisDto.BasisType.Plan) {
        return this.GetCountsBaseQuery<Planbuchung, PlanbuchungDto>(this.permissivePlanbuchungRepository, basis.Year, groupType, expression);
      } else {
        return this.GetCountsBaseQuery<Istbuchung, IstbuchungDto>(this.permissiveIstbuchungRepository, basis.Year, groupType, expression);
      }
    }

    private Dictionary<BusinessBaseObjectListDto, int> GetCountsBaseQuery<TRepo, TTarget>(PermissiveRepository<TRepo> permissiveBuchungRepository, int year, BusinessBaseControllingGroupType groupType, Serialize.Linq.Nodes.ExpressionNode expression) where TRepo : Buchung where TTarget:BuchungDto {
      var buchungen = permissiveBuchungRepository.All()
        .Where(b => b.Periode.Year == year);

      if (expression != null) {
        // The serialized predicate is written against BuchungDto. It is first retargeted to the
        // concrete DTO type, then mapped onto the entity type and converted for the database.
        // Leftover references to TTarget are then swapped for TRepo so it fits the entity
        // queryable. Mapping needs the TTarget-typed lambda, so this order matters.
        var ex = (Expression<Func<TTarget, bool>>) ExpressionTransformer.Transform((LambdaExpression) expression.ToExpression(), typeof(BuchungDto), typeof(TTarget));
        var dbEx = this.Mapper.MapExpression<Expression<Func<TRepo, bool>>>(ex).AsDbExpression();
        var repoEx = (Expression<Func<TRepo, bool>>) new ReplaceTypeVisitor(typeof(TTarget), typeof(TRepo)).Visit(dbEx);
        buchungen = buchungen.Where(repoEx);
      }

      IQueryable<ObjectCount> counts;
      IQueryable<BusinessBaseObjectListDto> objects;
      switch (groupType) {
        case BusinessBaseControllingGroupType.Kostenart:
          // Cost type and cost center are grouped directly by their id.
          counts = buchungen.GroupBy(e => e.KostenartId).Select(g => new ObjectCount {
            ObjectId = g.Key,
            Count = g.Count()
          });
          // The object list is loaded without permission checks, unlike the bookings, which come
          // from the permissive repository passed in.
          objects = kostenartRepository.AllWithoutPermissions().ToList<KostenartListDto>();
          break;
        case BusinessBaseControllingGroupType.Kostenstelle:
          counts = buchungen.GroupBy(e => e.KostenstelleId).Select(g => new ObjectCount {
            ObjectId = g.Key,
            Count = g.Count()
          });
          objects = kostenstelleRepository.AllWithoutPermissions().ToList<KostenstelleListDto>();
          break;
        case BusinessBaseControllingGroupType.Kostenträger:
          // Cost unit and project ids are nullable, so bookings without one are filtered out
          // before grouping.
          counts = buchungen.Where(e => e.KostenträgerId.HasValue).GroupBy(e => e.KostenträgerId.Value).Select(g => new ObjectCount {
            ObjectId = g.Key,
            Count = g.Count()
          });
          objects = kostenträgerRepository.AllWithoutPermissions().ToList<KostenträgerListDto>();
          break;
        case BusinessBaseControllingGroupType.Projekt:
          counts = buchungen.Where(e => e.ProjektId.HasValue).GroupBy(e => e.ProjektId.Value).Select(g => new ObjectCount {
            ObjectId = g.Key,
            Count = g.Count()
          });
          objects = projektRepository.AllWithoutPermissions().ToList<ProjektListDto>();
          break;
        // Only the four grouping kinds above are supported; any other value throws.
        default: throw new ArgumentOutOfRangeException(nameof(groupType), $"Eine Gruppierung nach dem Typ {groupType} ist nicht möglich.");
      }

      // An inner join, so objects without bookings get no entry and counts whose id matches no
      // listed object are dropped. Example: bookings with cost type ids 3, 3, 5 and only object 3
      // listed give one entry, object 3 with count 2.
      return counts.Join(objects, c => c.ObjectId, o => o.Id, (c, o) => new {Object = o, c.Count}).ToDictionary(e => e.Object, e => e.Count);
    }

    /// <summary>
    /// Both the year-result and the opening-balance system finance positions must exist, otherwise
    /// a NotSupportedException is thrown before the overview is built.
    /// </summary>
    private Overview.IControllingOverview GetFinanzOverview(int fromMonth, int untilMonth, IQueryable<Buchung> nonCacheBase) {
      var fixedPositions = bilanzManager.GetSystemFinanzpositionIds();

      if (!fixedPositions.TryGetValue(FinanzpositionBase.Type.Jahresergebnis, out var jahresergebnisPositionID)) {
        throw new NotSupportedException("Die System-Finanzposition für das Jahresergebnis existiert nicht, daher können keine Summen " +
          $"gruppiert nach Finanzposition angezeigt werden.");
      } else if (!fixedPositions.TryGetValue(FinanzpositionBase.Type.Finanzmittelbestandanfangperiode, out var anfangsbestandPositionID)) {
        throw new NotSupportedException($"Die System-Finanzposition für den Anfangsbestand existiert nicht, daher können keine Summen " +
          $"gruppiert nach Finanzposition angezeigt werden.");
      } else {
        return new Overview.FinanzOverview(fromMonth, untilMonth, jahresergebnisPositionID, anfangsbestandPositionID, nonCacheBase);
      }
    }

    [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Plankommentare })]
    public Dictionary<BasisDto, IEnumerable<PlankommentarDto>> GetKommentare(IEnumerable<BasisDto> basen, bool includeBilanzpositionskommentare) {
      // Duplicate bases are removed, so the same basis is not loaded twice by the two loaders
      // below.
      basen = basen.Distinct();

      // Kostenartkommentare laden
      IEnumerable<PlankommentarDto> kommentare = GetKostenartkommentare(basen);
      if (includeBilanzpositionskommentare) {
        kommentare = kommentare.Concat(GetBilanzpositionskommentare(basen));
      }

      // Only bases that have at least one comment become keys in the result.
      return kommentare.GroupBy(e => e.Basis).ToDictionary(e => e.Key, e => e.AsEnumerable());
    }
  }
}
