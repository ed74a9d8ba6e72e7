/*
 * Manages Verteilungsschlüssel and starts or runs the Umlagen calculation. A key can be deleted
 * only when no Umlage refers to it, and saving stores the key and its Schlüsselwerte in one
 * transaction that commits only at the end. Error reporting lists targets of keys used by Umlagen
 * that are deleted or locked for the basis type. StartUmlageCalculation checks its preconditions,
 * then runs CalculateUmlagen in the background and records the task, basis and progress in fields
 * shared across the class. CalculateUmlagen freezes the booking caches for the basis type, calls
 * PersistBookings for each month (Ist) or for the whole year (Forecast, Plan), and always
 * invalidates those caches afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.Repository;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    public partial class UmlagenManager : ObjectManager<UmlagenManager>
    {
        /// <summary>
        /// Refuses the deletion while any Umlage of a matching kind still references the key. Any
        /// type other than the two handled leaves the switch without deleting anything.
        /// </summary>
        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen)]
        public void DeleteVerteilungsschlüssel(int schlüsselId, VerteilungsschlüsselType type)
        {
            // Throws InvalidOperationException only when the condition is true, so each case can
            // check before it deletes.
            void ThrowIf(bool condition) { if (condition) throw new InvalidOperationException("Der Verteilungsschlüssel wird noch in mindestens einer Umlage verwendet."); }

            switch (type)
            {
                case VerteilungsschlüsselType.Kostenstellenschlüssel:
                    // DeletedScope.All includes deleted Umlagen, so even a deleted KStKStUmlage
                    // still blocks the deletion.
                    ThrowIf(umlagenRepositoryProvider.GetPermissiveRepository<KStKStUmlage>().All(DeletedScope.All).Any(e => e.VerteilungsschlüsselId == schlüsselId));
                    DeleteEntity(schlüsselId, kostenstellenschlüsselRepository, q => q.IncludeReferences<Kostenstellenschlüssel, VerteilungsschlüsselDto>());
                    break;
                case VerteilungsschlüsselType.Kostenträgerschlüssel:
                    // A Kostenträgerschlüssel can be used by two kinds of Umlage, so both are
                    // checked, and a match in either one throws.
                    ThrowIf(umlagenRepositoryProvider.GetPermissiveRepository<KStKTrUmlage>().All(DeletedScope.All).Any(e => e.VerteilungsschlüsselId == schlüsselId) ||
                            umlagenRepositoryProvider.GetPermissiveRepository<KTrKTrUmlage>().All(DeletedScope.All).Any(e => e.VerteilungsschlüsselId == schlüsselId));
                    DeleteEntity(schlüsselId, kostenträgerschlüsselRepository, q => q.IncludeReferences<Kostenträgerschlüssel, VerteilungsschlüsselDto>());
                    break;
            }
        }

        /// <summary>
        /// Brings the entity's Schlüsselwerte in line with the DTO. Values missing from the DTO are
        /// deleted through the repository, DTO values with Id 0 are mapped as new, and the rest are
        /// mapped onto their existing entities. Example: the entity holds 1, 2 and 3 and the DTO
        /// holds 2, 3 and one with Id 0, so 1 is deleted, 2 and 3 are updated and one value is
        /// added.
        /// </summary>
        private void ChangeSchlüsselwerte<TSchlüssel, TBaseObject>(VerteilungsschlüsselDto verteilungsschlüssel, Verteilungsschlüssel<TSchlüssel, TBaseObject> schlüssel, RepositoryTransaction transaction)
            where TSchlüssel : Schlüsselwert<TBaseObject>
            where TBaseObject : BusinessBaseObject, IBusinessBaseBebuchbar
        {
            // Runs before anything is changed, so a duplicate target throws while the entity is
            // still untouched.
            CheckForDuplicateZiel<TBaseObject>(verteilungsschlüssel);

            var schlüsselwertRepository = transaction.GetPermissiveRepository<TSchlüssel>();
            if (schlüssel.Schlüsselwerte == null)
                schlüssel.Schlüsselwerte = new List<TSchlüssel>();

            var currentSchlüsselwerte = schlüssel.Schlüsselwerte;
            // Entities are matched against DTO Ids through DataKey here, while the update loop
            // below matches on Id.
            var deletedSchlüsselwerte = currentSchlüsselwerte.Where(k => !verteilungsschlüssel.Schlüsselwerte.Any(u => u.Id == k.DataKey)).ToList();
            schlüsselwertRepository.Delete(deletedSchlüsselwerte);

            foreach (var schlüsselwert in verteilungsschlüssel.Schlüsselwerte)
            {
                if (schlüsselwert.Id == 0)
                    currentSchlüsselwerte.Add(Mapper.Map<TSchlüssel>(schlüsselwert));
                else
                {
                    // Single throws if the DTO carries an Id that is not in the collection, or one
                    // that appears more than once.
                    var existing = currentSchlüsselwerte.Single(e => e.Id == schlüsselwert.Id);
                    // Maps into the existing instance. Removing and re-adding it moves the updated
                    // value to the end of the list.
                    var mapped = Mapper.Map(schlüsselwert, existing);
                    currentSchlüsselwerte.Remove(existing);
                    currentSchlüsselwerte.Add(mapped);
                }
            }
        }

        /// <summary>
        /// Each target may appear in at most one Schlüsselwert. Values are grouped by target Id,
        /// and any group larger than one throws. Example: targets 5, 7 and 5 give a group 5 of size
        /// two. A missing Ziel groups under null, so two values without a target also throw.
        /// </summary>
        private static void CheckForDuplicateZiel<TBaseObject>(VerteilungsschlüsselDto verteilungsschlüssel)
            where TBaseObject : BusinessBaseObject, IBusinessBaseBebuchbar
        {
            var ex = new ArgumentException("Eine " + typeof(TBaseObject).Name + " wird für mehr als einen Schlüsselwert als Ziel verwendet.");

            if (verteilungsschlüssel.Type == VerteilungsschlüsselType.Kostenstellenschlüssel)
            {
                // Casts each value to the DTO type for the key type. A value of another type
                // throws InvalidCastException.
                if (verteilungsschlüssel.Schlüsselwerte.GroupBy(e => ((KostenstellenschlüsselwertDto)e).Ziel?.Id).Where(g => g.Count() > 1).Any())
                    throw ex;
            }
            else
            {
                // Every type other than Kostenstellenschlüssel is treated as Kostenträgerschlüssel
                // here.
                if (verteilungsschlüssel.Schlüsselwerte.GroupBy(e => ((KostenträgerschlüsselwertDto)e).Ziel?.Id).Where(g => g.Count() > 1).Any())
                    throw ex;
            }
        }

        /// <summary>
        /// Saves the key first, then its Schlüsselwerte, both inside one transaction. Commit is
        /// reached only when both steps succeed. An unsupported type throws before either step
        /// runs.
        /// </summary>
        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen)]
        public int SaveVerteilungsschlüssel(VerteilungsschlüsselDto verteilungsschlüssel)
        {
            using var transaction = new RepositoryTransaction(true);
            Verteilungsschlüssel schlüssel;
            T PersistVerteilungsschlüssel<T>() where T : Verteilungsschlüssel
            {
                // The values are saved against the key entity returned here, which is why the key
                // must be saved first.
                var result = saveVerteilungsschlüssel<T>(verteilungsschlüssel, transaction);
                SaveSchlüsselwerte(result, verteilungsschlüssel, transaction);
                return result;
            }
            switch (verteilungsschlüssel.Type)
            {
                case VerteilungsschlüsselType.Kostenstellenschlüssel:
                    schlüssel = PersistVerteilungsschlüssel<Kostenstellenschlüssel>();
                    break;
                case VerteilungsschlüsselType.Kostenträgerschlüssel:
                    schlüssel = PersistVerteilungsschlüssel<Kostenträgerschlüssel>();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(verteilungsschlüssel), "Für diesen Schlüsseltyp können keine Werte gespeichert werden.");
            }

            transaction.Commit();

            // Returns the Id of the saved entity after the commit.
            return schlüssel.Id;
        }
        /// <summary>
        /// A lazy iterator, so the repositories are queried only when the result is enumerated.
        /// Keys are checked in two groups, and a target that appears in both groups is reported
        /// once for each group.
        /// </summary>
        public IEnumerable<VerteilungsschlüsselError> GetVerteilungsschlüsselErrors(BasisDto basis)
        {
            foreach (var error in GetVerteilungsschlüsselErrors(umlagenRepositoryProvider.GetPermissiveRepository<KStKStUmlage>().All().Select(e => e.Verteilungsschlüssel).ToArray(), basis.Type))
                yield return error;

            // Union merges the keys of both Kostenträger Umlage kinds, so a key used by both is
            // checked once.
            foreach (var error in GetVerteilungsschlüsselErrors(umlagenRepositoryProvider.GetPermissiveRepository<KStKTrUmlage>().All().Select(e => e.Verteilungsschlüssel)
                .Union(umlagenRepositoryProvider.GetPermissiveRepository<KTrKTrUmlage>().All().Select(e => e.Verteilungsschlüssel)).ToArray(), basis.Type))
                yield return error;
        }

        /// <summary>
        /// Collects the errors of every target, one entry per target Id. The first failing value
        /// for a target sets the entry's messages, and later failing keys for that target only add
        /// the key. Example: target 12 locked in keys A and B gives one entry listing A and B.
        /// </summary>
        private IEnumerable<VerteilungsschlüsselError> GetVerteilungsschlüsselErrors<TSchlüssel, TBaseObject>(Verteilungsschlüssel<TSchlüssel, TBaseObject>[] verteilungsschlüssel, BasisDto.BasisType basisType)
            where TSchlüssel : Schlüsselwert<TBaseObject>
            where TBaseObject : BusinessBaseObject, IBusinessBaseBebuchbar
        {
            var list = new List<VerteilungsschlüsselError>();
            foreach (var schlüssel in verteilungsschlüssel)
            {
                foreach (var schlüsselwert in schlüssel.Schlüsselwerte)
                {
                    var ziel = schlüsselwert.Ziel;
                    var sperre = ziel as IHasSperre;
                    var errors = new List<string>();

                    // A deleted target is reported regardless of the basis type.
                    if (ziel.DeletedAt.HasValue)
                        errors.Add("Das Zielobjekt wurde gelöscht.");

                    // Ist bases check the booking lock. Every other basis type checks the planning
                    // lock.
                    if (basisType == BasisDto.BasisType.Ist)
                    {
                        if (sperre.Buchungssperre)
                            errors.Add("Das Zielobjekt ist zur Buchung gesperrt.");
                    }
                    else
                    {
                        if (sperre.Planungssperre)
                            errors.Add("Das Zielobjekt ist zur Planung gesperrt.");
                    }

                    if (errors.Count > 0)
                    {
                        // SingleOrDefault cannot find two entries, because an entry is added only
                        // when none exists for that target Id.
                        var item = list.SingleOrDefault(e => e.BaseObject.Id == ziel.Id);
                        if (item != null)
                            item.Verteilungsschlüssel.Add(Mapper.Map<VerteilungsschlüsselListDto>(schlüssel));
                        else
                            list.Add(new VerteilungsschlüsselError
                            {
                                Verteilungsschlüssel = new List<VerteilungsschlüsselListDto> { Mapper.Map<VerteilungsschlüsselListDto>(schlüssel) },
                                BaseObject = Mapper.Map<BusinessBaseObjectListDto>(ziel),
                                Errors = errors
                            });
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Only one calculation may run at a time. A null or completed calculationTask allows a new
        /// start.
        /// </summary>
        public void StartUmlageCalculation(BasisDto basis, Hochrechnung hochrechnung, BasisDto kapazitätenBasis = null)
        {
            if (calculationTask?.IsCompleted == false)
                throw new InvalidOperationException("Es läuft bereits eine Umlagenberechnung.");

            // GetKapazitätenStatus returns a nullable bool, so only true blocks. In that case a
            // kapazitätenBasis that differs from basis throws, while null or an equal basis
            // passes.
            if (personalkapazitätManager.GetKapazitätenStatus(basis) == true && kapazitätenBasis != null && !kapazitätenBasis.Equals(basis))
                throw new InvalidOperationException("Die Umlagenberechnung kann nur mit einer anderen Kapazitätenbasis ausgeführt werden, wenn noch nicht alle Kapazitäten erfasst sind.");

            if (!HasUmlagen(basis))
                throw new InvalidOperationException("Es sind keine Umlagen vorhanden, daher kann keine Umlagenberechnung ausgeführt werden.");

            var progress = new Progress<double>();
            // Every progress report is written to calculationStatus.
            progress.ProgressChanged += (_, v) => calculationStatus = v;
            calculationBasis = basis;
            // Clears the stored calculation date for this basis before the new run starts.
            lastCalcDates.Remove(basis);
            // The task is stored and not awaited. A null kapazitätenBasis is passed on unchanged
            // here, unlike in the public CalculateUmlagen. The token source is not kept here.
            calculationTask = CalculateUmlagenAsync(basis, kapazitätenBasis, hochrechnung, progress, new System.Threading.CancellationTokenSource());
        }

        /// <summary>
        /// Short-circuits at the first of the seven Umlage kinds that has any entry for the basis.
        /// </summary>
        private bool HasUmlagen(BasisDto basis)
        {
            return GetUmlagenQueryBase<KStKStUmlage>(basis).Any() ||
                   GetUmlagenQueryBase<VariableKStKStUmlage>(basis).Any() ||
                   GetUmlagenQueryBase<KStKTrUmlage>(basis).Any() ||
                   GetUmlagenQueryBase<KTrKTrUmlage>(basis).Any() ||
                   GetUmlagenQueryBase<ProjektProjektUmlage>(basis).Any() ||
                   GetUmlagenQueryBase<ProjektKStUmlage>(basis).Any() ||
                   GetUmlagenQueryBase<Gehaltsumlage>(basis).Any();
        }

        public void CalculateUmlagen(BasisDto basis, BasisDto kapazitätenBasis = null, Hochrechnung hochrechnung = Hochrechnung.Keine)
        {
            // Runs synchronously without progress or token. A null kapazitätenBasis falls back to
            // basis.
            CalculateUmlagen(basis, kapazitätenBasis ?? basis, hochrechnung, null, null);
        }

        protected async System.Threading.Tasks.Task CalculateUmlagenAsync(BasisDto basis, BasisDto kapazitätenBasis, Hochrechnung hochrechnung, IProgress<double> progress, System.Threading.CancellationTokenSource cts)
        {
            // Reports 0 before the work starts, so the status resets from any earlier run.
            progress.Report(0);
            await Principal.RunTaskAsCurrentPrincipal(() => CalculateUmlagen(basis, kapazitätenBasis, hochrechnung, progress, cts.Token));
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen)]
        private void CalculateUmlagen(BasisDto basis, BasisDto kapazitätenBasis, Hochrechnung hochrechnung, IProgress<double> progress = null, System.Threading.CancellationToken? token = null)
        {
            // Hochrechnung is accepted only for Ist bases.
            if (basis.Type != BasisDto.BasisType.Ist && hochrechnung != Hochrechnung.Keine)
                throw new ArgumentException("Die Hochrechnung kann nur für Ist-Basen berechnet werden.", nameof(hochrechnung));

            if (basis.Type == BasisDto.BasisType.Ist)
            {
                // Each Freeze call is paired with an Invalidate call in finally, so the caches are
                // reset even when a month fails.
                buchungManager.FreezeIstbuchungCaches();
                try
                {
                    int month = 1;
                    // Runs up to the month of the latest Ist booking in the year. Example: a
                    // latest booking in July gives months 1 to 7.
                    int maxMonth = GetLatestIstbuchung(basis.Year).Month;

                    int? startMonth = null, endMonth = null;
                    // Stays empty without Hochrechnung. Otherwise it holds the quarter-based Ist
                    // bases whose capacities are complete.
                    var completeKapazitätenQuartale = hochrechnung == Hochrechnung.Keine ? Enumerable.Empty<QuartalBasisDto>() :
                                                                                           personalkapazitätManager.GetKapazitätenCompleteBases()
                                                                                                                   .Where(b => b.Type == BasisDto.BasisType.Ist)
                                                                                                                   .OfType<QuartalBasisDto>();
                    if (completeKapazitätenQuartale.Any())
                    {
                        // Zeitraum bestimmen
                        var lastCompleteQuarter = !completeKapazitätenQuartale.Any(e => e.Quartal == 2) ? 1 :
                                                  !completeKapazitätenQuartale.Any(e => e.Quartal == 3) ? 2 : 3;
                        // Example: complete quarters 1 and 2 give lastCompleteQuarter 2 and
                        // endMonth 6. startMonth is 1 for EinzelmonatHochrechnen and 4 otherwise.
                        startMonth = hochrechnung == Hochrechnung.EinzelmonatHochrechnen ? 1 : (lastCompleteQuarter - 1) * 3 + 1;
                        endMonth = lastCompleteQuarter * 3;
                    }

                    IProgress<double> outerProgress;
                    if (progress != null)
                    {
                        outerProgress = progress;
                        // overall progress = #(0,1) + current month progress / #months
                        var innerProgress = new Progress<double>();
                        innerProgress.ProgressChanged += (_, value) =>
                        {
                            // Uses the month variable shared with the loop. Example: with maxMonth
                            // 4, month 2 and a month progress of 0.5, the overall value is (1 +
                            // 0.5) / 4 = 0.375.
                            var o = (month - 1 + value) / maxMonth;
                            outerProgress.Report(o);
                        };
                        progress = innerProgress;
                    }
                    for (month = 1; month <= maxMonth; month++)
                    {
                        var from = new DateTime(basis.Year, month, 1);
                        // Only months after endMonth get the start and end range. Example: with
                        // endMonth 6, months 7 and later receive it, and earlier months pass null.
                        var isHochrechnung = endMonth.HasValue && month > endMonth.Value;
                        // Each call covers one month, from the first of the month up to but
                        // excluding the first of the next.
                        PersistBookings<Istbuchung>(basis, kapazitätenBasis, from, from.AddMonths(1), isHochrechnung ? startMonth : null, isHochrechnung ? endMonth : null, progress, token);
                    }
                }
                finally
                {
                    buchungManager.InvalidateIstbuchungCaches();
                }
            }
            else if (basis.Type == BasisDto.BasisType.Forecast)
            {
                buchungManager.FreezeForecastbuchungCaches();
                try
                {
                    // Forecast and Plan are persisted in one call that covers the whole calendar
                    // year.
                    PersistBookings<Forecastbuchung>(basis, kapazitätenBasis, new DateTime(basis.Year, 1, 1), new DateTime(basis.Year + 1, 1, 1), progress: progress, token: token);
                }
                finally
                {
                    buchungManager.InvalidateForecastbuchungCaches();
                }
            }
            else if (basis.Type == BasisDto.BasisType.Plan)
            {
                buchungManager.FreezePlanbuchungCaches();
                try
                {
                    PersistBookings<Planbuchung>(basis, kapazitätenBasis, new DateTime(basis.Year, 1, 1), new DateTime(basis.Year + 1, 1, 1), progress: progress, token: token);
                }
                finally
                {
                    buchungManager.InvalidatePlanbuchungCaches();
                }
            }
            else
            {
                // Any other basis type cannot be calculated.
                throw new ArgumentOutOfRangeException(nameof(basis), $"Für den Typ '{basis.Type}' können keine Umlagen berechnet werden.");
            }
        }

        private DateTime GetLatestIstbuchung(int year)
        {
            var from = new DateTime(year, 1, 1);
            var until = new DateTime(year + 1, 1, 1);
            // Excludes deleted bookings. The nullable cast makes Max return null when there are no
            // bookings, which falls back to 1 January and so to month 1.
            return buchungRepositoryProvider.GetPermissiveRepository<Istbuchung>().All(DeletedScope.Exclude).Where(b => b.Periode >= from && b.Periode < until).Max(b => (DateTime?)b.Periode) ?? from;
        }
    }
}
