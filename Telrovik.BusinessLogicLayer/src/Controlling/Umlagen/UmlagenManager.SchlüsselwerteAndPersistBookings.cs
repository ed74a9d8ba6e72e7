using System;
using System.Linq;
using System.Data.Entity;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;

using AutoMapper;
using FastMember;

using Telrovik.Repository;
using Telrovik.Shared;

using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Controlling.Umlagen;
using Telrovik.BusinessLogicLayer.Controlling.Bilanz;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.Mapper;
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

            // For an actual (Ist) basis only the month of from is passed, e.g. from = 1 March gives
            // month 3; for plan and forecast basis the month stays null.
            WriteUmlagenbuchungen<T>(
                basis,
                kapazitätenBasis,
                basis.Type == BasisDto.BasisType.Ist ? from.Month : null,
                kapazitätMonthFrom, kapazitätMonthUntil,
                progress, token);
        }

        #endregion Speichern

        #region Umlagebuchungen

        #endregion Umlagebuchungen
    }
}
