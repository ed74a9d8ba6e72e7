using System;
using System.Linq;
using System.Data.Entity;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;

using AutoMapper;
using FastMember;

using Telrovik.Repository;
using Telrovik.Shared.Utils;
using Telrovik.Shared;
using Telrovik.Shared.Math;

using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Base;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Finanzcontrolling;
using Telrovik.BusinessLogicLayer.Mstammdaten;
using Telrovik.BusinessLogicLayer.Controlling.Umlagen;
using Telrovik.BusinessLogicLayer.Controlling.Bilanz;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Controlling.Personalkapazitäten;
using Telrovik.DataModels.Business;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    /// <summary>
    /// Stellt Funktionen bereit, um die Menge der <see cref="Umlage"/>n zu bearbeiten.
    /// </summary>
    public partial class UmlagenManager : ObjectManager<UmlagenManager>
    {
        #region Schlüssel

        /// <summary>
        /// Speichert die Werte des angegebenen Verteilungsschlüssels.
        /// </summary>
        private void SaveSchlüsselwerte(Verteilungsschlüssel schlüssel, VerteilungsschlüsselDto dto, RepositoryTransaction transaction)
        {
            // Only cost-centre keys and cost-object keys have storable values; each is handled
            // with its own value and target type.
            if (schlüssel is Kostenstellenschlüssel kostenstellenschlüssel)
            {
                ChangeSchlüsselwerte<Kostenstellenwert, Kostenstelle>(dto, kostenstellenschlüssel, transaction);
                return;
            }

            if (schlüssel is Kostenträgerschlüssel kostenträgerschlüssel)
            {
                ChangeSchlüsselwerte<Kostenträgerwert, Kostenträger>(dto, kostenträgerschlüssel, transaction);
                return;
            }

            // Any other key type is rejected; the exception names dto as the argument.
            throw new ArgumentOutOfRangeException(nameof(dto), "Für diesen Schlüsseltyp können keine Werte gespeichert werden.");
        }

        /// <summary>
        /// Gibt die Kostenträgerschlüssel der <see cref="Umlage"/>n der angegebenen Basis inklusive der Schlüsselziele zurück.
        /// </summary>
        private IEnumerable<Kostenträgerschlüssel> GetKostenträgerschlüssel<TUmlage>(BasisDto basis)
            where TUmlage : Umlage, IHasVerteilungsschlüssel<Kostenträgerschlüssel> =>
            umlagenRepositoryProvider.GetDataRepository<TUmlage>().All()
                .Where(u => (BasisDto.BasisType)u.BasisType == basis.Type && u.BasisYear == basis.Year && u.Verteilungsschlüssel != null)
                .Select(u => u.Verteilungsschlüssel)
                .Include(e => e.Schlüsselwerte.Select(w => w.Ziel));

        /// <summary>
        /// Gibt an, ob für die angegebene Basis <see cref="Umlage"/>n vorhanden sind, gelöschte eingeschlossen.
        /// </summary>
        private bool HasUmlagen<T>(BasisDto basis) where T : Umlage =>
            umlagenRepositoryProvider.GetDataRepository<T>().All(DeletedScope.All)
                .Any(e => e.BasisType == (BasisType)basis.Type && e.BasisYear == basis.Year);

        /// <summary>
        /// Gibt an, ob es sich um die Planbasis des Jahres der angegebenen Basis handelt.
        /// </summary>
        private static bool IsPlanbasisOfYear(BasisDto e, BasisDto basis) =>
            e.Type == BasisDto.BasisType.Plan && e.Year == basis.Year;

        #endregion Schlüssel

        #region Speichern

        /// <summary>
        /// Speichert die den Umlagen und deren Schlüssel zugrunde liegenden Buchungen.
        /// </summary>
        /// <typeparam name="T">Umlagebuchungstyp.</typeparam>
        /// <param name="kapazitätMonthFrom">Der Monat, ab dem die Kapazitäten in der Berechnung berücksichtigt werden sollen.</param>
        /// <param name="kapazitätMonthUntil">Der Monat, bis zu dem die Kapazitäten in der Berechnung berücksichtigt werden sollen.</param>
        private void PersistBookings<T>(BasisDto basis, BasisDto kapazitätenBasis, DateTime from, DateTime until,
            int? kapazitätMonthFrom = null, int? kapazitätMonthUntil = null,
            IProgress<double> progress = null, CancellationToken? token = null) where T : Buchung, new()
        {
            // Without any stored booking of this type, the method returns early, so nothing is
            // reversed, deleted or written.
            if (!buchungRepositoryProvider.GetPermissiveRepository<T>().All().Any()) return;
            // Plan and forecast bookings in [from, until) whose source is "Umlage" are reversed by
            // reversal entries; actual bookings are deleted outright. Only earlier allocation
            // bookings are touched, because the filter keys on the source "Umlage".
            if (buchungRepositoryProvider.GetPermissiveRepository<T>()
                is PermissiveRepository<Planbuchung> planbuchungRepository)
            {
                Manager<BuchungManager>.Instance.DeleteAndCreateStornos(
                    planbuchungRepository.All().Where(b => b.Periode >= from && b.Periode < until && b.Quelle == "Umlage"), out _);
            }
            else if (buchungRepositoryProvider.GetPermissiveRepository<T>()
                is PermissiveRepository<Forecastbuchung> forecastbuchungRepository)
            {
                Manager<BuchungManager>.Instance.DeleteAndCreateStornos(forecastbuchungRepository.All()
                    .Where(b => b.Periode >= from && b.Periode < until && b.Quelle == "Umlage"), out _);
            }
            else if (buchungRepositoryProvider.GetPermissiveRepository<T>()
                is PermissiveRepository<Istbuchung> istbuchungRepository)
            {
                istbuchungRepository.Delete(b => b.Periode >= from && b.Periode < until && b.Quelle == "Umlage");
            }

            // For a plan basis only the month of from is passed, e.g. from = 1 March gives month
            // 3; for forecast and actual basis the month stays null.
            WriteUmlagenbuchungen<T>(
                basis,
                kapazitätenBasis,
                basis.Type == BasisDto.BasisType.Plan ? from.Month : (int?)null,
                kapazitätMonthFrom, kapazitätMonthUntil,
                progress, token);
        }

        #endregion Speichern

        #region Umlagebuchungen

        /// <summary>
        /// Schreibt <see cref="Umlage"/>nbuchungen ohne vorheriges Löschen und Stornieren im angegebenen Zeitraum.
        /// </summary>
        public void WriteUmlagenbuchungen<T>(BasisDto basis, BasisDto kapazitätenBasis, int? month, int? monthFrom, int? monthUntil, IProgress<double> progress = null, CancellationToken? token = null) where T : Buchung, new()
        {
            var result = new List<T>();
            var buchungRepository = buchungRepositoryProvider.GetPermissiveRepository<T>();
            var ignoredKSts = new List<int>();

            IQueryable<TUmlage> GetUmlagen<TUmlage, TUmlageDto>() where TUmlage : Umlage, new() =>
                umlagenRepositoryProvider.GetDataRepository<TUmlage>().AllNoTracking()
                    .Where(u => u.DeletedAt == null && u.BasisType == (BasisType)basis.Type && u.BasisYear == basis.Year)
                    .IncludeReferences<TUmlage, TUmlageDto>();

            // Bookings on balance items of group UmlageKSt or UmlageKTr are left out, so
            // allocation bookings never feed into the next allocation.
            IQueryable<T> BuchungenQuery() =>
                buchungRepository.AllNoTracking().Where(b => b.Kostenart.Bilanzposition.Gruppe != BilanzpositionBase.BilanzGruppe.UmlageKSt &&
                                                             b.Kostenart.Bilanzposition.Gruppe != BilanzpositionBase.BilanzGruppe.UmlageKTr);

            // Berechnung der Umlagen
            void Calculate<TUmlage>(Func<TUmlage, IQueryable<T>, int?, IEnumerable<T>> func, TUmlage u)
                where TUmlage : Umlage, new() =>
                result.AddRange(func(u, BuchungenQuery(), month));

            // The cost-centre to cost-centre allocations all share ignoredKSts, so what one
            // calculation adds there carries over to the next in this loop.
            void CalculateKStKSt<TUmlage>(Func<TUmlage, IQueryable<T>, IEnumerable<int>, int?, IEnumerable<T>> func, TUmlage u)
                where TUmlage : AbstractKStKStUmlage, new() =>
                result.AddRange(func(u, BuchungenQuery(), ignoredKSts, month));

            // Only allocations not marked deleted and matching basis type and year are read,
            // without change tracking.
            var kStKTrUmlages = GetUmlagen<KStKTrUmlage, KStKTrUmlageDto>().ToArray();
            // This query stays unmaterialised because each calculation receives the whole set of
            // cost-object to cost-object allocations next to the single one.
            var ktrKtrUmlages = GetUmlagen<KTrKTrUmlage, KTrKTrUmlageDto>();
            var kstKstUmlages = GetUmlagen<KStKStUmlage, KStKStUmlageDto>().ToArray();
            var kstProjektUmlages = GetUmlagen<KStProjektUmlage, KStProjektUmlageDto>().ToArray();
            var ktrProjektUmlages = GetUmlagen<KTrProjektUmlage, KTrProjektUmlageDto>().ToArray();
            // Kept as a query for the same reason: each project allocation is calculated together
            // with the full set of project allocations.
            var projektProjektUmlages = GetUmlagen<ProjektProjektUmlage, ProjektProjektUmlageDto>();
            var gehaltsumlages = GetUmlagen<Gehaltsumlage, GehaltsumlageDto>().ToArray();

            foreach (var kStKTrUmlage in kStKTrUmlages)
            {
                Calculate((u, s, m) =>
                {
                    // Without an allocation key, staff capacity of the cost centres on
                    // kapazitätenBasis is used, limited to monthFrom..monthUntil. The casts throw
                    // if kapazitätenBasis is null here.
                    if (u.Verteilungsschlüssel is null)
                    {
                        return UmlageCalculator<T>.GetBuchungen(u, s,
                           personalkapazitätManager.KostenstellenKapazitäten, m,
                           (BasisType)kapazitätenBasis?.Type, (short)kapazitätenBasis?.Year, monthFrom, monthUntil);
                    }

                    // With an allocation key, the key values alone determine the distribution.
                    return UmlageCalculator<T>.GetBuchungen(u, s, m);
                }, kStKTrUmlage);
            }

            foreach (var ktrKtrUmlage in ktrKtrUmlages.ToArray())
            {
                Calculate((u, s, m) =>
                {
                    if (u.Verteilungsschlüssel is null)
                    {
                        // The full set of cost-object to cost-object allocations goes into the
                        // capacity-based calculation.
                        return UmlageCalculator<T>.GetBuchungen(u, ktrKtrUmlages, s,
                           personalkapazitätManager.KostenstellenKapazitäten, m,
                           (BasisType)kapazitätenBasis?.Type, (short)kapazitätenBasis?.Year, monthFrom, monthUntil);
                    }

                    return UmlageCalculator<T>.GetBuchungen(u, s, m);
                }, ktrKtrUmlage);
            }

            foreach (var kstKstUmlage in kstKstUmlages)
            {
                CalculateKStKSt<KStKStUmlage>((u, s, i, m) => UmlageCalculator<T>.GetBuchungen(u, s, i, m), kstKstUmlage);
            }

            foreach (var kstProjektUmlage in kstProjektUmlages)
            {
                Calculate<KStProjektUmlage>((u, s, m) => UmlageCalculator<T>.GetBuchungen(u, s, m), kstProjektUmlage);
            }

            foreach (var ktrProjektUmlage in ktrProjektUmlages)
            {
                Calculate<KTrProjektUmlage>((u, s, m) => UmlageCalculator<T>.GetBuchungen(u, s, m), ktrProjektUmlage);
            }

            foreach (var projektProjektUmlage in projektProjektUmlages.ToArray())
            {
                // Project allocations always distribute by staff capacity, so kapazitätenBasis
                // must not be null.
                Calculate((u, s, m) =>
                    UmlageCalculator<T>.GetBuchungen(projektProjektUmlage, projektProjektUmlages, s,
                        personalkapazitätManager.KostenstellenKapazitäten, m,
                        (BasisType)kapazitätenBasis?.Type, (short)kapazitätenBasis?.Year, monthFrom, monthUntil),
                    projektProjektUmlage);
            }

            foreach (var gehaltsumlage in gehaltsumlages)
            {
                // Salary allocations always distribute by staff capacity as well, so
                // kapazitätenBasis must not be null here either.
                Calculate((u, s, m) =>
                    UmlageCalculator<T>.GetBuchungen(gehaltsumlage, s,
                        personalkapazitätManager.KostenstellenKapazitäten, m,
                        (BasisType)kapazitätenBasis?.Type, (short)kapazitätenBasis?.Year, monthFrom, monthUntil),
                    gehaltsumlage);
            }

            // Speichern der Umlagebuchungen in der Datenbank
            InsertMany(result);
        }

        #endregion Umlagebuchungen
    }
}
