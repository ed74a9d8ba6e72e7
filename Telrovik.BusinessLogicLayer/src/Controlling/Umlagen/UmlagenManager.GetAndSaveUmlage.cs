/*
 * Loads one allocation rule into an editor DTO and saves edited rules back, validating each rule
 * kind before storage. GetUmlage switches on the preview's Art, gets the stored entity and its DTO
 * through GetTargets, computes distribution targets through UmlageCalculator when an entity came
 * back, and then fills the display lookups. All the local helpers pass the same
 * GetTargetsVariables by ref, so whatever one helper writes into it is seen by the next.
 * SaveUmlage dispatches on the DTO's runtime type to the matching repository and validator.
 * Gehaltsumlage uses CheckGehaltsumlage, which adds two checks of its own after CheckUmlage's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper.QueryableExtensions;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.Repository;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
  public partial class UmlagenManager : ObjectManager<UmlagenManager>
  {
    [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen })]
    public UmlageEditorDto GetUmlage(UmlagePreviewDto umlage)
    {
      // The cost center and cost unit lists are fetched once and reused by several cases; only the
      // cost center list also travels inside variables.
      var allKostenstelles = businessBaseObjectManager.GetKostenstelles().ToList<KostenstelleListDto>();

      var allKostenträgers = businessBaseObjectManager.GetKostenträgers().ToList<KostenträgerListDto>();

      var editorDto = new UmlageEditorDto();

      // The local functions below capture this variable and hand it on by ref, so every Set…
      // helper reads and writes this same value rather than a copy.
      var variables = new GetTargetsVariables { umlage = umlage, editorDto = editorDto, allKostenstelles = allKostenstelles };
      // The entity comes back through the out parameter and may be null; each case checks it
      // before computing targets, but the returned DTO is assigned regardless.
      TDto GetUmlageDto<TUmlage, TDto>(out TUmlage dbUmlage) where TUmlage : Umlage, new() where TDto : UmlageDto, new() => GetTargets<TUmlage, TDto>(out dbUmlage, ref variables);
      void FillTargets<TDto>(IDictionary<int, decimal> targets, IQueryable<TDto> objects) where TDto : BusinessBaseObjectListDto => SetEditorTargets(targets, objects, ref variables);
      // The type argument picks the booking kind (Forecast, Ist or Plan) the variable targets are
      // computed from; each call builds a fresh GetTargetsUmlagenVariables around the given rule.
      void FillVariableTargets<T>(UmlageEditorDto dto, VariableKStKStUmlage variableUmlage) where T : Buchung, new()
      {
        var umlagenVariables = new GetTargetsUmlagenVariables { variableKStKStUmlage = variableUmlage };
        SetVariableKStKStTargets<T>(ref variables, ref umlagenVariables);
      }
      void FillDisplayBaseDto() => SetKostenstellen(ref variables);
      void FillDisplayKostenart() => SetKostenarten(ref variables);
      void FillDisplayBasisSpalte() => SetKostenartenBases(ref variables);
      void FillPercentageAndPersonalkapazität(bool kostenträger) => SetVerteilungsschlüssel(kostenträger, ref variables);
      void FillDisplayQuelleKostenträger() => SetKostenträger(ref variables);
      void FillDisplayZielKostenträger() => SetKostenträgerBases(ref variables);
      void FillDisplayAnzuwenden() => SetKostenstellenBases(ref variables);
      void FillDisplayQuelleProjekt() => SetProjekte(ref variables);
      void FillDisplayZielProjekt() => SetProjektBases(ref variables);
      void FillDisplayGehaltsumlage() => SetKostenartenVorStufe3(ref variables);

      // Every case assigns editorDto.Dto first and then fills targets and display data; an Art
      // value not listed here throws ArgumentOutOfRangeException.
      switch (umlage.Art)
      {
        case UmlagePreviewDto.UmlageArt.KostenstelleKostenstelle:
          KStKStUmlage kStKStUmlage;
          editorDto.Dto = GetUmlageDto<KStKStUmlage, KStKStUmlageDto>(out kStKStUmlage);
          // Targets are computed only when an entity was loaded; otherwise the editor gets no
          // targets, but the display data below is still filled.
          if (kStKStUmlage != null)
            FillTargets<KostenstelleListDto>(UmlageCalculator.GetTargets(kStKStUmlage, GetPreviousTargetIds(kStKStUmlage)), allKostenstelles);
          FillDisplayBaseDto();
          FillDisplayKostenart();
          FillPercentageAndPersonalkapazität(false);
          break;
        case UmlagePreviewDto.UmlageArt.KoppelumlageResUmlageMat:
          VariableKStKStUmlage variableKStKStUmlage;
          editorDto.Dto = GetUmlageDto<VariableKStKStUmlage, VariableKStKStUmlageDto>(out variableKStKStUmlage);
          FillDisplayBaseDto();
          FillDisplayBasisSpalte();
          FillDisplayKostenart();
          // A BasisType other than Forecast, Ist or Plan fills no variable targets, leaving only
          // the display data set above.
          if (variableKStKStUmlage != null)
          {
            switch (variableKStKStUmlage.BasisType)
            {
              case BasisType.Forecast:
                FillVariableTargets<Forecastbuchung>(editorDto, variableKStKStUmlage);
                break;
              case BasisType.Ist:
                FillVariableTargets<Istbuchung>(editorDto, variableKStKStUmlage);
                break;
              case BasisType.Plan:
                FillVariableTargets<Planbuchung>(editorDto, variableKStKStUmlage);
                break;
            }
          }
          break;
        case UmlagePreviewDto.UmlageArt.KostenstelleKostentraeger:
          KStKTrUmlage kStKTrUmlage;
          editorDto.Dto = GetUmlageDto<KStKTrUmlage, KStKTrUmlageDto>(out kStKTrUmlage);
          if (kStKTrUmlage != null)
          {
            // With a distribution key, the targets come from the key alone; without one, they are
            // derived from the cost center capacities held by personalkapazitätManager.
            if (kStKTrUmlage.Verteilungsschlüssel != null)
              FillTargets<KostenträgerListDto>(UmlageCalculator.GetTargets(kStKTrUmlage), allKostenträgers);
            else
              FillTargets<KostenträgerListDto>(UmlageCalculator.GetTargets(kStKTrUmlage, personalkapazitätManager.KostenstellenKapazitäten), allKostenträgers);
          }
          FillDisplayBaseDto();
          FillDisplayBasisSpalte();
          FillDisplayKostenart();
          FillPercentageAndPersonalkapazität(true);
          break;
        case UmlagePreviewDto.UmlageArt.KostentraegerKostentreger:
          KTrKTrUmlage kTrKTrUmlage;
          editorDto.Dto = GetUmlageDto<KTrKTrUmlage, KTrKTrUmlageDto>(out kTrKTrUmlage);
          if (kTrKTrUmlage != null)
          {
            // Without a key, the calculator also receives every stored KTrKTrUmlage, read without
            // permission filtering, alongside the cost center capacities.
            if (kTrKTrUmlage.Verteilungsschlüssel != null)
              FillTargets<KostenträgerListDto>(UmlageCalculator.GetTargets(kTrKTrUmlage), allKostenträgers);
            else
              FillTargets<KostenträgerListDto>(UmlageCalculator.GetTargets(kTrKTrUmlage, umlagenRepositoryProvider.GetDataRepository<KTrKTrUmlage>().AllWithoutPermissions(), personalkapazitätManager.KostenstellenKapazitäten), allKostenträgers);
          }
          FillDisplayQuelleKostenträger();
          FillDisplayZielKostenträger();
          FillPercentageAndPersonalkapazität(true);
          break;
        case UmlagePreviewDto.UmlageArt.ProjektKostenstelle:
          // No calculator runs for this kind: the editor gets a single target, the DTO's Ziel,
          // with Percentage 1. Unlike the other cases, this DTO is used without a null check on
          // the entity.
          var projektKStUmlageDto = GetUmlageDto<ProjektKStUmlage, ProjektKStUmlageDto>(out var projektKStUmlage);
          editorDto.Dto = projektKStUmlageDto;
          editorDto.Dto.Targets = new[]
          {
            new UmlageTarget()
            {
              Percentage = 1,
              Target = projektKStUmlageDto.Ziel
            }
          };
          FillDisplayBaseDto();
          FillDisplayKostenart();
          FillDisplayAnzuwenden();
          break;
        case UmlagePreviewDto.UmlageArt.ProjektProjekt:
          ProjektProjektUmlage projektProjektUmlage;
          editorDto.Dto = GetUmlageDto<ProjektProjektUmlage, ProjektProjektUmlageDto>(out projektProjektUmlage);
          if (projektProjektUmlage != null)
          {
            // The targets use every stored ProjektProjektUmlage, the capacities, and the rule's
            // own basis type and year; the project list is fetched only in this case.
            FillTargets<ProjektListDto>(UmlageCalculator.GetTargets(projektProjektUmlage, umlagenRepositoryProvider.GetDataRepository<ProjektProjektUmlage>().AllWithoutPermissions(), personalkapazitätManager.KostenstellenKapazitäten, projektProjektUmlage.BasisType, projektProjektUmlage.BasisYear), businessBaseObjectManager.GetProjekts().ToList<ProjektListDto>());
          }
          FillDisplayAnzuwenden();
          FillDisplayQuelleProjekt();
          break;
        // No targets are computed for a Gehaltsumlage; the editor only gets the rule DTO and its
        // display lookups.
        case UmlagePreviewDto.UmlageArt.Gehalt:
          Gehaltsumlage gehaltsumlage;
          editorDto.Dto = GetUmlageDto<Gehaltsumlage, GehaltsumlageDto>(out gehaltsumlage);
          FillDisplayGehaltsumlage();
          FillDisplayKostenart();
          FillDisplayZielProjekt();
          FillDisplayZielKostenträger();
          FillDisplayQuelleProjekt();
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      // Runs after the switch, so metadata is set on whichever DTO the chosen case assigned.
      editorDto.SetMetadata<UmlageEditorDto, UmlageDto>();

      return editorDto;

    }

    /// <summary>
    /// Merges the ids that _quellIdsVorUmlage gives for fixed and for variable cost-center rules,
    /// so that each id appears once; GetUmlage passes the result to the KStKSt target calculation.
    /// </summary>
    private IEnumerable<int> GetPreviousTargetIds(AbstractKStKStUmlage umlage)
    {
      return _quellIdsVorUmlage<KStKStUmlage>(umlage).Union(_quellIdsVorUmlage<VariableKStKStUmlage>(umlage)).Distinct();
    }

    [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen })]
    public int SaveUmlage(UmlageDto umlage)
    {
      Umlage result;

      switch (umlage)
      {
        case KStKStUmlageDto dto:
          result = SaveEntity(dto, umlagenRepositoryProvider.GetDataRepository<KStKStUmlage>(), CheckUmlage);
          break;
        case KStKTrUmlageDto dto:
          result = SaveEntity(dto, umlagenRepositoryProvider.GetDataRepository<KStKTrUmlage>(), CheckUmlage);
          break;
        case KTrKTrUmlageDto dto:
          result = SaveEntity(dto, umlagenRepositoryProvider.GetDataRepository<KTrKTrUmlage>(), CheckUmlage);
          break;
        case VariableKStKStUmlageDto dto:
          result = SaveEntity(dto, umlagenRepositoryProvider.GetDataRepository<VariableKStKStUmlage>(), CheckUmlage);
          break;
        case ProjektKStUmlageDto dto:
          result = SaveEntity(dto, umlagenRepositoryProvider.GetDataRepository<ProjektKStUmlage>(), CheckUmlage);
          break;
        case ProjektProjektUmlageDto dto:
          result = SaveEntity(dto, umlagenRepositoryProvider.GetDataRepository<ProjektProjektUmlage>(), CheckUmlage);
          break;
        case GehaltsumlageDto dto:
          // Gehaltsumlage is the only kind with a validator of its own.
          result = SaveEntity(dto, umlagenRepositoryProvider.GetDataRepository<Gehaltsumlage>(), CheckGehaltsumlage);
          break;
        default:
          // Any DTO type not matched above cannot be saved and throws.
          throw new NotImplementedException("Dieser Umlagentyp kann nicht gespeichert werden.");
      }

      return result.Id;
    }

    /// <summary>
    /// The iterator runs lazily, so no check executes until the errors are enumerated. It yields at
    /// most one error per check, in this order: kostenart relevance, lock, project basis period,
    /// and key basis.
    /// </summary>
    private static IEnumerable<ValidationError> CheckUmlage(Umlage umlage)
    {
      // Only rules that carry an allocation cost type are checked here.
      if (umlage is IHasUmlagekostenart kostenartUmlage && CheckKostenträgerrelevanz(kostenartUmlage, out var error))
        yield return error;

      // The alternatives short-circuit, so at most one lock error is yielded: cost center or cost
      // unit rules check their Quelle, and ProjektKStUmlage checks its Ziel, reported under the
      // property name "Ziel".
      if (umlage is Umlage<Kostenstelle> kStUmlage && CheckSperre(kStUmlage.Quelle, umlage.BasisType, out error) ||
          umlage is Umlage<Kostenträger> kTrUmlage && CheckSperre(kTrUmlage.Quelle, umlage.BasisType, out error) ||
          umlage  is ProjektKStUmlage pkUmlage && CheckSperre(pkUmlage.Ziel, umlage.BasisType, out error, "Ziel"))
        yield return error;

      // Checken, ob Projekte im Basiszeitraum liegen
      if (umlage is Umlage<Projekt> pUmlage && CheckIfProjektInBasis(pUmlage, out error))
        yield return error;

      // Checken, dass Basen der Umlage und des gegebenenfalls zugewiesenen Schlüssels miteinander übereinstimmen.
      if (umlage is IHasVerteilungsschlüssel<Kostenstellenschlüssel> ksVerteilungsschlüssel && CheckIfBasisAreEqual(umlage, ksVerteilungsschlüssel.Verteilungsschlüssel, out error))
        yield return error;
      else if (umlage is IHasVerteilungsschlüssel<Kostenträgerschlüssel> kTrVerteilungsschlüssel && CheckIfBasisAreEqual(umlage, kTrVerteilungsschlüssel.Verteilungsschlüssel, out error))
        yield return error;
    }

    /// <summary>
    /// Yields everything CheckUmlage finds first, then rejects each of the two cost types whose
    /// Kostenträgerrelevanz is Erforderlich; both errors can appear together.
    /// </summary>
    private static IEnumerable<ValidationError> CheckGehaltsumlage(Gehaltsumlage umlage)
    {
      foreach (var error in CheckUmlage(umlage))
        yield return error;
      if (umlage.AdministrativeKostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.Erforderlich)
        yield return new ValidationError(nameof(umlage.AdministrativeKostenart), "Die angegebene administrative Kostenart darf keine erforderliche Kostenträgerrelevanz besitzen.");
      if (umlage.ProduktiveKostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.Erforderlich)
        yield return new ValidationError(nameof(umlage.ProduktiveKostenart), "Die angegebene produktive Kostenart darf keine erforderliche Kostenträgerrelevanz besitzen.");
    }

    /// <summary>
    /// An Ist basis is checked against Buchungssperre; every other basis, such as Plan or Forecast,
    /// is checked against Planungssperre. For example, a Forecast rule whose source has
    /// Planungssperre set fails with the planning message, under the name in targetType.
    /// </summary>
    private static bool CheckSperre(IHasSperre obj, BasisType basisType, out ValidationError error, string targetType = "Quelle")
    {
      if (basisType == BasisType.Ist && obj.Buchungssperre)
      {
        error = new ValidationError(targetType, $"Die Quelle {obj} ist für die Buchung gesperrt.");
        return true;
      }
      if (basisType != BasisType.Ist && obj.Planungssperre)
      {
        error = new ValidationError(targetType, $"Die Quelle {obj} ist für die Planung gesperrt.");
        return true;
      }
      error = null;
      return false;
    }

    /// <summary>
    /// The ProjektKStUmlage test runs first only to give Erforderlich a more specific message. Any
    /// other value that isn't Optional still fails through the general rule, for that kind as for
    /// all others.
    /// </summary>
    private static bool CheckKostenträgerrelevanz(IHasUmlagekostenart umlage, out ValidationError error)
    {
      if (umlage is ProjektKStUmlage pkUmlage && pkUmlage.Umlagenkostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.Erforderlich)
      {
        error = new ValidationError(nameof(umlage.Umlagenkostenart), $"Die Umlagenkostenart {umlage.Umlagenkostenart} darf keine erforderliche Kostenträgerrelevanz besitzen, um in einer Projekt-zu-Kostenstelle-Umlage verwendet werden zu können.");
        return true;
      }

      if (umlage.Umlagenkostenart.Kostenträgerrelevanz != Kostenträgerrelevanz.Optional)
      {
        error = new ValidationError(nameof(umlage.Umlagenkostenart), $"Die Umlagenkostenart {umlage.Umlagenkostenart} muss eine optionale Kostenträgerrelevanz besitzen, um in dieser Umlage verwendet werden zu können.");
        return true;
      }
      error = null;
      return false;
    }

    /// <summary>
    /// The source project is checked first, then, for ProjektProjektUmlage only, each listed
    /// project in order; checking stops at the first project outside the period.
    /// </summary>
    private static bool CheckIfProjektInBasis(Umlage<Projekt> umlage, out ValidationError error)
    {
      // Check source
      error = CheckIfSingleProjektIsInBasis(umlage.Quelle, umlage.BasisYear);
      if (error != null)
        return true;

      // Check array
      if (umlage is ProjektProjektUmlage projektProjektUlage)
      {
        foreach (var projekt in projektProjektUlage.Projekte)
        {
          error = CheckIfSingleProjektIsInBasis(projekt, umlage.BasisYear);
          if (error != null)
            return true;
        }
      }

      error = null;
      return false;
    }

    /// <summary>
    /// A null project or a long-term project always passes. Otherwise both dates must have values,
    /// or .Value throws, and the basis year must lie between the start year and end year, both
    /// inclusive. A project running from year Y to Y+2 passes for Y+2 and fails for Y+3.
    /// </summary>
    private static ValidationError CheckIfSingleProjektIsInBasis(Projekt projekt, short basisYear)
    {
      if (projekt != null && !projekt.Langzeitprojekt)
      {
        if (projekt.Projektbeginn.Value.Year > basisYear || projekt.Projektende.Value.Year < basisYear)
          return new ValidationError(projekt.Name, $"Das Projekt {projekt} liegt außerhalb des Basiszeitraums.");
      }

      return null;
    }

    /// <summary>
    /// Passes when no key is assigned. Otherwise both basis type and basis year must match; a Plan
    /// rule for year Y paired with a Plan key for year Y+1 fails.
    /// </summary>
    private static bool CheckIfBasisAreEqual<TUmlage, TVerteilungsschlüssel>(TUmlage umlage, TVerteilungsschlüssel verteilungsschlüssel, out ValidationError error) 
      where TUmlage : Umlage
      where TVerteilungsschlüssel : Verteilungsschlüssel
    {
      if (verteilungsschlüssel != null)
      {
        if (umlage.BasisType != verteilungsschlüssel.BasisType || umlage.BasisYear != verteilungsschlüssel.BasisYear)
        {
          error = new ValidationError(nameof(Verteilungsschlüssel), "Der Verteilungsschlüssel hat eine andere Basis als die Umlage.");
          return true;
        }
      }

      error = null;
      return false;
    }

  }
}
