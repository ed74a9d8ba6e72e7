/*
 * Writes allocation (Umlage) bookings for a basis and supplies the allocation editor with its
 * data. WriteUmlagenbuchungen loads the non-deleted allocations of seven kinds for the basis type
 * and year, groups them by Order, runs them through UmlageCalculator against existing bookings,
 * and saves the output after each group. GetTargets loads an allocation or creates a new DTO for
 * it. The Set* helpers fill the editor DTO held in GetTargetsVariables, which is a struct passed
 * by ref, so their changes reach the caller's copy. SetEditorTargets turns amounts per target into
 * shares of their total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using System.Threading;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    public partial class UmlagenManager : ObjectManager<UmlagenManager>
    {
        /// <summary>
        /// State of <see cref="GetUmlage"/> shared with the helpers below.
        /// </summary>
        private struct GetTargetsVariables
        {
            /// <summary>
            /// Allocation whose editor data is requested; an Id of 0 marks a new one that
            /// GetTargets builds without a database lookup.
            /// </summary>
            public UmlagePreviewDto umlage;
            /// <summary>
            /// Editor DTO that the Set* helpers fill.
            /// </summary>
            public UmlageEditorDto editorDto;
            /// <summary>
            /// Kostenstellen that SetEditorTargets uses to resolve target ids into list entries.
            /// </summary>
            public IQueryable<KostenstelleListDto> allKostenstelles;
        }

        /// <summary>
        /// Carries the loaded variable KSt-KSt allocation into SetVariableKStKStTargets.
        /// </summary>
        private struct GetTargetsUmlagenVariables
        {
            public VariableKStKStUmlage variableKStKStUmlage;
        }

        /// <summary>
        /// Creates bookings of type T for every allocation matching the basis. kapazitätenBasis
        /// supplies the type, year and month range for capacity-based distribution, and month is
        /// passed to the calculator. Progress runs from 0 to 1 in steps of one order group. The
        /// token is checked after each allocation.
        /// </summary>
        private void WriteUmlagenbuchungen<T>(BasisDto basis, BasisDto kapazitätenBasis, int? month, int? kapazitätMonthFrom = null, int? kapazitätMonthUntil = null, IProgress<double> progress = null, CancellationToken? token = null)
            where T : Buchung, new()
        {
            // Each kind is materialized with ToArray and concatenated as Umlage, then grouped by
            // Order in ascending order. For example, orders 2, 1 and 1 give a group for 1 holding
            // two allocations, followed by a group for 2.
            var umlageTypes = GetUmlagen<KStKStUmlage, KStKStUmlageDto>().ToArray()
                .OfType<Umlage>()
                .Concat(GetUmlagen<VariableKStKStUmlage, VariableKStKStUmlageDto>().ToArray())
                .Concat(GetUmlagen<KStKTrUmlage, KStKTrUmlageDto>().ToArray())
                .Concat(GetUmlagen<KTrKTrUmlage, KTrKTrUmlageDto>().ToArray())
                .Concat(GetUmlagen<ProjektProjektUmlage, ProjektProjektUmlageDto>().ToArray())
                .Concat(GetUmlagen<ProjektKStUmlage, ProjektKStUmlageDto>().ToArray())
                .Concat(GetUmlagen<Gehaltsumlage, GehaltsumlageDto>().ToArray())
                .GroupBy(u => u.Order)
                .OrderBy(g => g.Key);

            var result = new List<T>();
            var progressOuter = 0;
            // progressMax counts order groups, not single allocations.
            var progressMax = umlageTypes.Count();

            if (progress != null)
            {
                progress.Report(0.0);
            }

            // Grows with every group and is never cleared, so each KSt allocation receives the
            // sources of its own group and of all earlier groups.
            var ignoredKSts = new List<int>();
            var buchungRepository = buchungRepositoryProvider.GetPermissiveRepository<T>();

            // Local query for allocations that are not deleted and match the basis type and year,
            // with the references needed for the DTO type.
            IQueryable<TUmlage> GetUmlagen<TUmlage, TUmlageDto>() where TUmlage : Umlage, new() =>
                umlagenRepositoryProvider.GetDataRepository<TUmlage>().AllNoTracking()
                    .Where(u => u.DeletedAt == null && u.BasisType == (BasisType)basis.Type && u.BasisYear == basis.Year)
                    .IncludeReferences<TUmlage, TUmlageDto>();

            // Bookings on balance items of group Umlage are left out, so
            // allocation bookings never feed into the next allocation.
            IQueryable<T> BuchungenQuery() =>
                buchungRepository.AllNoTracking().Where(b => b.Kostenart.Bilanzposition.Gruppe != BilanzpositionBase.Bilanzgruppe.Umlage);

            // Each call builds a fresh booking query and appends the calculator's bookings to
            // result.
            void ApplyUmlage<TUmlage>(Func<TUmlage, IQueryable<T>, int?, IEnumerable<T>> func, TUmlage u) where TUmlage : Umlage =>
                result.AddRange(func(u, BuchungenQuery(), month));

            // Same as ApplyUmlage, but also hands over the list of excluded source Kostenstellen.
            void ApplyKStUmlage<TUmlage>(Func<TUmlage, IQueryable<T>, IEnumerable<int>, int?, IEnumerable<T>> func, TUmlage u) where TUmlage : AbstractKStKStUmlage =>
                result.AddRange(func(u, BuchungenQuery(), ignoredKSts, month));

            // Loaded without permission or basis filtering and handed to the calculator for the
            // KTr-KTr and Projekt-Projekt kinds.
            var ktrKtrUmlages = umlagenRepositoryProvider.GetDataRepository<KTrKTrUmlage>().AllWithoutPermissions();
            var projektProjektUmlages = umlagenRepositoryProvider.GetDataRepository<ProjektProjektUmlage>().AllWithoutPermissions();

            // A quarter basis overrides any month range passed in. For example, quarter 3 gives (3
            // - 1) * 3 + 1 = 7 through 3 * 3 = 9.
            if (kapazitätenBasis is QuartalBasisDto quartalBasis)
            {
                kapazitätMonthFrom = (quartalBasis.Quartal - 1) * 3 + 1;
                kapazitätMonthUntil = quartalBasis.Quartal * 3;
            }

            foreach (var order in umlageTypes)
            {
                // Sources of the group's KSt-KSt and variable allocations are added before any
                // allocation of the group is applied.
                ignoredKSts.AddRange(order.OfType<AbstractKStKStUmlage>().Select(u => u.Quelle.Id));

                foreach (var umlage in order)
                {
                    switch (umlage)
                    {
                        case KStKStUmlage k:
                            ApplyKStUmlage(UmlageCalculator<T>.GetBuchungen, k);
                            break;
                        case KStKTrUmlage k:
                            // Without a Verteilungsschlüssel, the shares come from Kostenstellen
                            // capacities for the capacity basis and month range. Otherwise the
                            // key-based overload is used.
                            ApplyUmlage((u, buchungen, s) => u.Verteilungsschlüssel is null ? UmlageCalculator<T>.GetBuchungen(u, buchungen, personalkapazitätManager.KostenstellenKapazitäten, s, (BasisType)kapazitätenBasis.Type, (short)kapazitätenBasis.Year, kapazitätMonthFrom, kapazitätMonthUntil) : UmlageCalculator<T>.GetBuchungen(u, buchungen, s), k);
                            break;
                        case KTrKTrUmlage k:
                            // Same choice as for KSt-KTr, with all KTr-KTr allocations also passed
                            // to the calculator.
                            ApplyUmlage((u, buchungen, s) => u.Verteilungsschlüssel is null ? UmlageCalculator<T>.GetBuchungen(u, ktrKtrUmlages, buchungen, personalkapazitätManager.KostenstellenKapazitäten, s, (BasisType)kapazitätenBasis.Type, (short)kapazitätenBasis.Year, kapazitätMonthFrom, kapazitätMonthUntil) : UmlageCalculator<T>.GetBuchungen(u, buchungen, s), k);
                            break;
                        case VariableKStKStUmlage v:
                            ApplyKStUmlage(UmlageCalculator<T>.GetBuchungen, v);
                            break;
                        case ProjektProjektUmlage k:
                            // Projekt-Projekt allocations always use capacity-based distribution,
                            // regardless of any key.
                            ApplyUmlage((u, buchungen, s) => UmlageCalculator<T>.GetBuchungen(u, projektProjektUmlages, buchungen, personalkapazitätManager.KostenstellenKapazitäten, s, (BasisType)kapazitätenBasis.Type, (short)kapazitätenBasis.Year, kapazitätMonthFrom, kapazitätMonthUntil), k);
                            break;
                        case ProjektKStUmlage k:
                            ApplyUmlage(UmlageCalculator<T>.GetBuchungen, k);
                            break;
                        case Gehaltsumlage k:
                            // Salary allocations are always distributed by Kostenstellen
                            // capacities.
                            ApplyUmlage((u, buchungen, s) => UmlageCalculator<T>.GetBuchungen(u, buchungen, personalkapazitätManager.KostenstellenKapazitäten, s, (BasisType)kapazitätenBasis.Type, (short)kapazitätenBasis.Year, kapazitätMonthFrom, kapazitätMonthUntil), k);
                            break;
                    }

                    // On cancellation the bookings of the current group are not saved, while
                    // groups finished earlier stay saved.
                    token?.ThrowIfCancellationRequested();
                }

                // Actual bookings get the current time as their booking date. Other booking types
                // keep the date the calculator gave them.
                foreach (var istbuchung in result.OfType<Istbuchung>())
                {
                    istbuchung.Buchungsdatum = DateTime.Now;
                }

                // Saves in chunks of 1000. For example, 2500 bookings give chunks of 1000, 1000
                // and 500, and the loop stops at i = 3 because 2500 is not greater than 3000. An
                // empty result saves nothing.
                for (var i = 0; result.Count > i * 1000; i++)
                {
                    var buchungen = result.Skip(i * 1000).Take(1000);
                    buchungRepository.SaveAndDetach(buchungen);
                }

                if (progress != null)
                {
                    // With 3 groups, progress reports 1/3, 2/3 and then 1.
                    progress.Report(++progressOuter / (double)progressMax);
                }

                // Clearing keeps the next group from saving this group's bookings again.
                result.Clear();
            }
        }

        /// <summary>
        /// An Id of 0 yields a writable new DTO carrying only the given Basis, with dbUmlage set to
        /// default, and throws ArgumentNullException when that Basis is missing. Any other Id loads
        /// the entity with its references, throws EntityNotFoundException if nothing matches, and
        /// maps the entity to the DTO, taking writability from the repository.
        /// </summary>
        private TDto GetTargets<TUmlage, TDto>(out TUmlage dbUmlage, ref GetTargetsVariables variables) 
            where TUmlage : Umlage, new()
            where TDto : UmlageDto, new()
        {
            if (variables.umlage.Id == 0)
            {
                if (variables.umlage.Basis is null)
                {
                    throw new ArgumentNullException("umlage", "Für eine neue Umlage muss die Basis angegeben werden.");
                }

                var result = new TDto
                {
                    Basis = variables.umlage.Basis,
                    IsWritable = true
                };

                // A new KSt-KTr DTO starts with an empty Kostenarten array rather than null.
                if (result is KStKTrUmlageDto kstKtr)
                {
                    kstKtr.Kostenarten = new KostenartListDto[] { };
                }

                dbUmlage = default;
                return result;
            }

            var umlageRepository = umlagenRepositoryProvider.GetDataRepository<TUmlage>();
            var entityQuery = umlageRepository.AllNoTracking().WithId(variables.umlage.Id).IncludeReferences<TUmlage, TDto>();
            dbUmlage = entityQuery.SingleOrDefault();

            if (dbUmlage is null)
            {
                throw new EntityNotFoundException(typeof(Umlage), variables.umlage.Id);
            }

            var dto = this.Mapper.Map<TDto>(dbUmlage);
            dto.IsWritable = umlageRepository.IsWritable(dbUmlage);

            return dto;
        }

        /// <summary>
        /// Asks the calculator for targets of the variable allocation, based on bookings of its
        /// basis year and on the previous target ids. The amounts are summed per Kostenstelle and
        /// converted into shares by SetEditorTargets.
        /// </summary>
        private void SetVariableKStKStTargets<T>(ref GetTargetsVariables variables, ref GetTargetsUmlagenVariables umlagenVariables)
            where T : Buchung, new()
        {
            SetEditorTargets(
                UmlageCalculator.GetTargets<T>(umlagenVariables.variableKStKStUmlage, buchungRepositoryProvider.GetPermissiveRepository<T>().All().ForYear(umlagenVariables.variableKStKStUmlage.BasisYear), GetPreviousTargetIds(umlagenVariables.variableKStKStUmlage))
                    .GroupBy(k => k.KostenstelleId)
                    .ToDictionary(g => g.Key, g => g.Sum(x => x.Betrag)),
                variables.allKostenstelles, ref variables);
        }

        private void SetKostenartenVorStufe3(ref GetTargetsVariables variables)
        {
            // Only cost types whose balance sheet item group is Umlage are offered.
            variables.editorDto.Kostenarts = businessBaseObjectManager.GetKostenartList(k => k.Bilanzposition.Gruppe == BilanzpositionBase.Bilanzgruppe.Umlage, true);
        }

        /// <summary>
        /// A null filter lists every cost type.
        /// </summary>
        private void SetKostenarten(ref GetTargetsVariables variables)
        {
            variables.editorDto.Kostenarts = businessBaseObjectManager.GetKostenartList(null, true).ToArray();
        }

        private void SetKostenartenBases(ref GetTargetsVariables variables)
        {
            variables.editorDto.KostenartBases = businessBaseObjectManager.GetKostenartBaseList(true).ToArray();
        }

        /// <summary>
        /// A null filter lists every Kostenstelle.
        /// </summary>
        private void SetKostenstellen(ref GetTargetsVariables variables)
        {
            variables.editorDto.Kostenstelles = businessBaseObjectManager.GetKostenstelleList(null, true).ToArray();
        }

        /// <summary>
        /// A null filter lists every Kostenträger.
        /// </summary>
        private void SetKostenträger(ref GetTargetsVariables variables)
        {
            variables.editorDto.Kostenträgers = businessBaseObjectManager.GetKostenträgerList(null, true).ToArray();
        }

        private void SetKostenstellenBases(ref GetTargetsVariables variables)
        {
            variables.editorDto.KostenstelleBases = businessBaseObjectManager.GetKostenstelleBaseList(true).ToArray();
        }

        private void SetKostenträgerBases(ref GetTargetsVariables variables)
        {
            variables.editorDto.KostenträgerBases = businessBaseObjectManager.GetKostenträgerBaseList(true).ToArray();
        }

        /// <summary>
        /// A null filter lists every project.
        /// </summary>
        private void SetProjekte(ref GetTargetsVariables variables)
        {
            variables.editorDto.Projekts = businessBaseObjectManager.GetProjektList(null, true).ToArray();
        }

        private void SetProjektBases(ref GetTargetsVariables variables)
        {
            variables.editorDto.ProjektBases = businessBaseObjectManager.GetProjektBaseList(true).ToArray();
        }

        /// <summary>
        /// Offers cost unit keys when kostenträger is true and cost center keys otherwise, in both
        /// cases only those matching the type and year of the editor DTO's basis.
        /// </summary>
        private void SetVerteilungsschlüssel(bool kostenträger, ref GetTargetsVariables variables)
        {
            var basis = variables.editorDto.Dto.Basis;
            var type = basis.Type;
            var year = (short)basis.Year;

            if (kostenträger)
            {
                variables.editorDto.Verteilungsschlüssel = kostenträgerschlüsselRepository.All()
                    .Where(v => v.BasisType == (BasisType)type && v.BasisYear == year)
                    .ToList<VerteilungsschlüsselListDto>()
                    .ToArray();
            }
            else
            {
                variables.editorDto.Verteilungsschlüssel = kostenstellenschlüsselRepository.All()
                    .Where(v => v.BasisType == (BasisType)type && v.BasisYear == year)
                    .ToList<VerteilungsschlüsselListDto>()
                    .ToArray();
            }
        }

        /// <summary>
        /// Converts amounts into shares of their sum and resolves each id through objects. For
        /// example, {5: 30, 8: 70} has a sum of 100 and gives 0.3 for the object with Id 5 and 0.7
        /// for the one with Id 8. A target id that is missing from objects makes the dictionary
        /// lookup throw KeyNotFoundException.
        /// </summary>
        private void SetEditorTargets<TDto>(IDictionary<int, decimal> targets, IQueryable<TDto> objects, ref GetTargetsVariables variables) where TDto : BusinessBaseObjectListDto
        {
            if (targets.Any())
            {
                var sum = targets.Sum(t => t.Value);

                // A zero sum, including amounts that cancel out such as 50 and -50, gives no
                // targets instead of dividing by zero.
                if (sum == 0)
                {
                    variables.editorDto.Dto.Targets = new UmlageTarget[] { };
                    return;
                }

                targets = targets.ToDictionary(t => t.Key, t => t.Value / sum);
                // ToDictionary throws if objects contains duplicate Ids.
                var dict = objects.ToDictionary(o => o.Id);

                variables.editorDto.Dto.Targets = targets.Select(t => new UmlageTarget { Percentage = t.Value, Target = dict[t.Key] }).ToArray();
            }
            else
            {
                // Without any targets, the editor gets an empty array rather than null.
                variables.editorDto.Dto.Targets = new UmlageTarget[] { };
            }
        }
    }
}
