using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
    /// <summary>
    /// What the booking lists do with a booking, as the server's BuchungManager allows it: a
    /// booking the server writes itself (Jahresergebnis, ids below 1) is only shown; a plan or
    /// forecast booking frozen into a Planstand is neither saved nor deleted there, so it is
    /// duplicated, replaced or cancelled (<see cref="BuchungEditorDialogAction"/>); every other
    /// booking is edited itself.
    /// </summary>
    internal static class Buchungsaktionen
    {
        public static bool IsShownOnly(BuchungDto buchung) => buchung.Id <= 0 || buchung.Flags.HasFlag(BuchungFlags.Jahresergebnis);

        public static bool IsFrozen(BuchungDto buchung) => buchung is PlanungsbuchungDto planung && planung.PlanstandDatum != null;

        /// <summary>
        /// A new booking of the same kind with the values of the given one: no id, in no Planstand
        /// and cancelling nothing.
        /// </summary>
        public static T CopyAsNew<T>(T buchung) where T : BuchungDto
        {
            var copy = (T)Activator.CreateInstance(buchung.GetType());
            foreach (var property in buchung.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
                property.SetValue(copy, property.GetValue(buchung));
            copy.Id = 0;
            copy.IsWritable = true;
            copy.Flags = BuchungFlags.None;
            copy.AttachedFiles = null;
            copy.AttachedTasks = null;
            if (copy is PlanungsbuchungDto planung)
            {
                planung.PlanstandDatum = null;
                planung.StorniertId = null;
            }
            return copy;
        }

        /// <summary>
        /// Carries out the action chosen for a frozen booking with the new booking the user edited:
        /// Duplicate saves it, Replace saves it and then cancels the frozen one, Storno only
        /// cancels. The new booking is saved first, so a refused one leaves the frozen one as it is.
        /// </summary>
        public static void Apply<T>(BuchungEditorDialogAction action, T frozen, T neu, string stornoBeschreibung, Func<T, int> save, Action<T, string> storno)
            where T : BuchungDto
        {
            if (action != BuchungEditorDialogAction.Storno)
                neu.Id = save(neu);
            if (action != BuchungEditorDialogAction.Duplicate)
                storno(frozen, stornoBeschreibung);
        }

        /// <summary>
        /// Saves the booking with the operation of its kind and returns its id.
        /// </summary>
        public static int Save(BuchungDto buchung)
        {
            switch (buchung)
            {
                case PlanbuchungDto plan:
                    return Service.Instance.Client.SavePlanbuchung(plan);
                case ForecastbuchungDto forecast:
                    return Service.Instance.Client.SaveForecast(forecast);
                case IstbuchungDto ist:
                    return Service.Instance.Client.SaveIstbuchung(ist);
                default:
                    throw new ArgumentOutOfRangeException(nameof(buchung), buchung.GetType(), "Diese Buchung kann nicht gespeichert werden.");
            }
        }

        /// <summary>
        /// Deletes the booking; the server cancels a plan or forecast booking of a Planstand with a
        /// Storno instead, for which the description is given.
        /// </summary>
        public static void Delete(BuchungDto buchung, string stornoBeschreibung)
        {
            switch (buchung)
            {
                case PlanbuchungDto _:
                    Service.Instance.Client.DeletePlanbuchung(buchung.Id, stornoBeschreibung);
                    break;
                case ForecastbuchungDto _:
                    Service.Instance.Client.DeleteForecastbuchung(buchung.Id, stornoBeschreibung);
                    break;
                case IstbuchungDto _:
                    Service.Instance.Client.DeleteIstbuchung(buchung.Id);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(buchung), buchung.GetType(), "Diese Buchung kann nicht gelöscht werden.");
            }
        }

        /// <summary>
        /// Carries the given bookings of a plan or forecast list into the same months of the other
        /// basis (the server leaves out those it cannot carry). The list's base objects and months
        /// go with them, as ApplyBuchungen reads them when it is given no bookings.
        /// </summary>
        public static void Transfer(ITransferableViewModel list, IEnumerable<int> buchungIds)
        {
            Service.Instance.Client.ApplyBuchungen(list.IsForecast, !list.IsForecast, buchungIds.ToArray(), list.CurrentKostenart.Id,
                list.CurrentKostenstelle?.Id, list.CurrentKostenträger?.Id, list.CurrentProjekt?.Id, list.From, list.Until);
        }
    }
}
