
/*
 * Handles plan snapshots, yearly increases per Kostenart and opening-balance transfers for the
 * booking manager. CreateAndSetPlanstand saves a new Planstand and then stamps every unassigned
 * booking of type T in the basis year with its id; SavePlanstand only renames an existing one.
 * SaveSteigerung creates or updates the single Steigerung for a Kostenart and Wirtschaftsjahr, and
 * GetSteigerung reads it or returns an unsaved placeholder. ApplyAnfangsbestände checks the target
 * year against the configured SystemYear, then prepares and runs a transfer whose source and
 * target booking types depend on the target basis.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using AutoMapper;
using AutoMapper.QueryableExtensions;

using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.Utils.Settings;


namespace Telrovik.BusinessLogicLayer.Buchungen
{
   public partial class BuchungManager
   : Base.ObjectManager<BuchungManager>
   {
      private void CreateAndSetPlanstand<T>(PlanstandDto planstandDto) where T : Planungsbuchung, new()
      {
         // True for Forecastbuchung and any type derived from it; the value is stored on the new
         // Planstand.
         bool isForecast = typeof(Forecastbuchung).IsAssignableFrom(typeof(T));
         var permissiveRepository = GetPermissiveRepository<T>();

         // Datumsgrenzen
         var minDate = new DateTime(planstandDto.Basis.Year, 1, 1);
         // Exclusive upper bound: for Basis.Year Y the range runs from January 1 of Y up to but
         // not including January 1 of Y+1, so times on December 31 still match.
         var maxDate = new DateTime(planstandDto.Basis.Year + 1, 1, 1);

         // Buchungsselektor
         Expression<Func<T, bool>> selector =
            b =>
            b.PlanstandId == null
            && b.Periode >= minDate
            && b.Periode < maxDate;

         // Prüfung, ob Buchungen vorhanden sind
         if (!permissiveRepository.All(DeletedScope.All).Any(selector))
         {
            // DeletedScope.All means deleted bookings also count when deciding whether any
            // bookings exist.
            throw new InvalidOperationException("Es liegen keine Buchungen vor, für die ein Planstand gesetzt werden könnte.");
         }

         // Prüfung, ob bereits ein zum Datum passender Planstand existiert
         if (this.permissivePlanstandRepository.All(DeletedScope.All)
            .Any(p => p.Datum == planstandDto.Datum.Date
               && p.IsForecast == (planstandDto.Basis.Type == BusinessObjects.Controlling.Finanzcontrolling.BasisDto.BasisType.Forecast)
            ))
         {
            // The match uses the date without its time part plus the forecast flag, and deleted
            // Planstände are included, so a deleted one still blocks the date.
            throw new ArgumentException("Für das angegebene Datum existiert bereits ein Planstand.", nameof(planstandDto.Datum));
         }

         // Planstand erstellen
         var planstand = new Planstand
         {
            Datum = planstandDto.Datum.Date,
            Name = planstandDto.Name,
            IsForecast = isForecast
         };
         // The Planstand is saved first because its Id is read right after Save and written into
         // the bookings.
         this.permissivePlanstandRepository.Save(planstand);

         // PlanstandId für die Buchungen setzen
         int planstandId = planstand.Id;
         // Bulk update with the same selector, setting only PlanstandId; bookings that already
         // carry a Planstand are left as they are.
         permissiveRepository.Update(
            selector,
            b => new T
            {
               PlanstandId = planstandId
            });
      }

      [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.PlanstandSetzen)]
      public int SavePlanstand(PlanstandDto dto)
      {
         // Only Name is copied from the DTO; Datum and IsForecast keep their stored values, and
         // deleted Planstände can also be renamed.
         var planstand = permissivePlanstandRepository.Get(dto.Id, DeletedScope.All);
         planstand.Name = dto.Name;
         permissivePlanstandRepository.Save(planstand);

         return planstand.Id;
      }

      [RequiredFunction(FunctionConstants.ControllingFunctions.Finanzcontrolling)]
      public void SaveSteigerung(SteigerungDto steigerungDto)
      {
         // Deleted Kostenarten are loaded too, so the check below can reject them with its own
         // message; Single throws if the id does not exist.
         var kostenart = kostenartRepository.All(DeletedScope.All)
           .Where(k => k.Id == steigerungDto.Kostenart.Id)
           .Single();

         if (kostenart.DeletedAt != null)
         {
            throw new InvalidOperationException("Die Steigerung kann nicht mehr geändert werden, da die Kostenart gelöscht wurde.");
         }

         // At most one Steigerung per Kostenart and Wirtschaftsjahr is expected; SingleOrDefault
         // throws on duplicates, and a new entity is built when none exists.
         var steigerung =
            steigerungRepository.All(DeletedScope.All)
               .Where(s => s.Kostenart.Id == steigerungDto.Kostenart.Id && s.Wirtschaftsjahr == steigerungDto.Wirtschaftsjahr)
               .IncludeReferences<Steigerung, SteigerungDto>()
               .SingleOrDefault()
               ?? new Steigerung
               {
                  Kostenart = kostenart,
                  Wirtschaftsjahr = steigerungDto.Wirtschaftsjahr
               };

         steigerung.Wert = steigerungDto.Wert;
         steigerung.Bezeichnung = steigerungDto.Bezeichnung;
         steigerungRepository.Save(steigerung);
      }

      public SteigerungDto GetSteigerung(int kostenartId, int wirtschaftsjahr)
      {
         var steigerung = steigerungRepository.All(DeletedScope.All)
            .Where(s => s.Kostenart.Id == kostenartId && s.Wirtschaftsjahr == wirtschaftsjahr)
            .IncludeReferences<Steigerung, SteigerungDto>()
            .SingleOrDefault();
         // No stored value yields a DTO with only Kostenart and year filled; that lookup uses
         // NotDeleted, so Single throws for a deleted Kostenart.
         if (steigerung == null)
            return new SteigerungDto { Kostenart = kostenartRepository.All(DeletedScope.NotDeleted).WithId(kostenartId).ToList<KostenartListDto>().Single(), Wirtschaftsjahr = wirtschaftsjahr };

         return Mapper.Map<SteigerungDto>(steigerung);
      }

      [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Anfangsbestände)]
      public void ApplyAnfangsbestände(BasisDto target)
      {
         // Prüfung des Wirtschaftsjahres
         switch (target.Type)
         {
            case BasisDto.BasisType.Plan:
               // Plan needs a year after SystemYear, while Forecast and Ist accept SystemYear
               // itself: with SystemYear 10, Plan accepts 11 and up, Forecast and Ist 10 and up.
               if (target.Year >= SettingsProvider<Settings>.Default.SystemYear + 1)
               {
                  break;
               }

               throw new ArgumentOutOfRangeException(
                  nameof(target),
                  string.Format("Die Anfangsbestände können nur in den aktuellen Plan ({0}) oder spätere Pläne vorgetragen werden.",
                  SettingsProvider<Settings>.Default.SystemYear + 1)
               );
            case BasisDto.BasisType.Forecast:
            case BasisDto.BasisType.Ist:
               if (target.Year >= SettingsProvider<Settings>.Default.SystemYear)
               {
                  break;
               }

               throw new ArgumentOutOfRangeException(
                  nameof(target),
                  string.Format("Die Anfangsbestände können nur in {0} ({1}) oder spätere vorgetragen werden.",
                     target.Type == BasisDto.BasisType.Forecast ? "den aktuellen Forecast" : "das aktuelle Ist",
                     SettingsProvider<Settings>.Default.SystemYear)
               );
         }

         var anfangsbestandKStId = this.GetAnfangsbestandKostenstelleId();

         // Preparation runs before the transfer and gets the same Kostenstelle id.
         this.PrepareAnfangsbestandTransfer(target, anfangsbestandKStId);

         switch (target.Type)
         {
            case BasisDto.BasisType.Plan:
               // Plan balances come from Forecastbuchungen, Forecast balances from Istbuchungen,
               // and Ist balances are carried within Istbuchungen.
               this.TransferAnfangsbestände<Forecastbuchung, Planbuchung>(target, anfangsbestandKStId);
               return;
            case BasisDto.BasisType.Forecast:
               this.TransferAnfangsbestände<Istbuchung, Forecastbuchung>(target, anfangsbestandKStId);
               return;
            case BasisDto.BasisType.Ist:
               this.TransferAnfangsbestände<Istbuchung, Istbuchung>(target, anfangsbestandKStId);
               return;
            default:
               throw new ArgumentException("Ungültiges Ziel", nameof(target));
         }
      }
   }
}
