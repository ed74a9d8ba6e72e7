/*
 * Builds per-person predicates that decide whether a booking entity or booking DTO may be deleted
 * or edited. Each method looks once at the booking type T, the person's admin flag and functions
 * and, for Istbuchung, the AllowImportbuchungFullEdit setting. It then returns a delegate that
 * checks only per-booking values such as Periode, Planstand, PlanstandDatum or
 * Kostenart.ZentralePlanung. Year and month rules come from PlanbuchungPermissionHandler and
 * ForecastbuchungPermissionHandler, and the Istbuchung delete helpers fall back on the matching
 * writable helper. Cases that match no branch get a delegate that returns false.
 */
using System;
using System.Linq.Expressions;

using Telrovik.DataModels;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Reporting;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Staff;
using Telrovik.BusinessObjects;
using Telrovik.Utils;
using Telrovik.Utils.Settings;

using ControllingSettings = Telrovik.DataModels.Controlling.Settings;
using FinanzcontrollingFunctions = Telrovik.Shared.Functions.ControllingFunctions.FinanzcontrollingFunctions;

using AutoMapper;

using LinqKit;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    /// <summary>
    /// The helpers turn a Func over a concrete booking type into Func&lt;T, bool&gt; with as. This
    /// works because Func is contravariant in its argument, so a delegate over Planbuchung also
    /// accepts a T derived from it.
    /// </summary>
    internal static class PermissionHelper
    {
        /// <summary>
        /// Gibt eine Funktion zurück, die prüft, ob sich eine gegebene Buchung löschen lässt.
        /// </summary>
        /// <typeparam name="T">Der Typ der Buchung.</typeparam>
        /// <param name="person">Die prüfende Person.</param>
        /// <returns>Die gewünschte Funktion.</returns>
        public static Func<T, bool> GetReadableIsDeletableFunc<T>(Person person) where T : Buchung
        {
            if (typeof(T) == typeof(Istbuchung))
            {
                // The setting is read when the delegate is built, not when it runs. While the
                // setting is off, no Istbuchung may be deleted, admins included.
                if (!SettingsProvider<ControllingSettings>.Default.AllowImportbuchungFullEdit)
                {
                    return _ => false;
                }
                else if (person.IsAdmin)
                {
                    return _ => true;
                }
                else
                {
                    // Non-admins may delete an Istbuchung exactly when they may edit it, and the
                    // writable helper grants that only with the Ist function.
                    return GetReadableIsWritableFunc<Istbuchung>(person) as Func<T, bool>;
                }
            }
            else if (AssemblyUtils.Implements<Planbuchung>(typeof(T)))
            {
                // Admins may delete every Planbuchung, and no Planstand check is made on this
                // path.
                if (person.IsAdmin)
                {
                    return _ => true;
                }
                else
                {
                    // The year rule runs for each booking. With system year Y, a Periode in Y+1
                    // needs the Plan function, Y+2 or later needs MittelfristigePläne, and Y or
                    // earlier is refused.
                    return new Func<Planbuchung, bool>(b => PlanbuchungPermissionHandler.CheckDateAndFunctionPermission(b.Periode, person))
                        as Func<T, bool>;
                }
            }
            else if (AssemblyUtils.Implements<Forecastbuchung>(typeof(T)))
            {
                if (person.IsAdmin)
                {
                    return _ => true;
                }
                else if (person.SatisfiesFunction(FinanzcontrollingFunctions.Forecast))
                {
                    // CheckDate reads DateTime.Today and SystemYear on every call. With today in
                    // month 5 of system year Y, a Periode in month 5 is accepted and one in month
                    // 4 is not, so bookings drop out as months pass.
                    return new Func<Forecastbuchung, bool>(b => ForecastbuchungPermissionHandler.CheckDate(b.Periode))
                        as Func<T, bool>;
                }
            }

            // Reached for other booking types and for non-admins who lack the Forecast function.
            return _ => false;
        }

        /// <summary>
        /// Gibt eine Funktion zurück, die prüft, ob sich eine gegebene Buchung löschen lässt.
        /// </summary>
        /// <typeparam name="T">Der Typ der Buchung.</typeparam>
        /// <param name="person">Die prüfende Person.</param>
        /// <returns>Die gewünschte Funktion.</returns>
        public static Func<T, bool> GetReadableDtoIsDeletableFunc<T>(Person person) where T : BuchungDto
        {
            if (typeof(T) == typeof(IstbuchungDto))
            {
                // This is the same setting gate as for entities, and the decision is fixed when
                // the delegate is built.
                if (!SettingsProvider<ControllingSettings>.Default.AllowImportbuchungFullEdit)
                {
                    return _ => false;
                }
                else if (person.IsAdmin)
                {
                    return _ => true;
                }
                else
                {
                    return GetReadableDtoIsWritableFunc<IstbuchungDto>(person) as Func<T, bool>;
                }
            }
            else if (AssemblyUtils.Implements<PlanungsbuchungDto>(typeof(T)) && person.IsAdmin)
            {
                // This admin shortcut is tested before the PlanbuchungDto and ForecastbuchungDto
                // branches, so types that match it never reach them.
                return _ => true;
            }
            else if (AssemblyUtils.Implements<PlanbuchungDto>(typeof(T)))
            {
                // Unlike the entity version, the DTO check also requires the ZentralePlanung
                // function when the Kostenart is centrally planned. It reads b.Kostenart, so the
                // DTO must carry one.
                return new Func<PlanbuchungDto, bool>(b => PlanbuchungPermissionHandler.CheckDateAndFunctionPermission(b.Periode, person)
                    && PlanungsbuchungPermissionHandler<Planbuchung>.CheckZentralePlanung(b.Kostenart.ZentralePlanung, person))
                    as Func<T, bool>;
            }
            else if (AssemblyUtils.Implements<ForecastbuchungDto>(typeof(T))
                && person.SatisfiesFunction(FinanzcontrollingFunctions.Forecast))
            {
                // The Forecast function is checked once, up front. Each booking then needs a
                // Periode in the current or a later month of the system year and, for a centrally
                // planned Kostenart, the ZentralePlanung function.
                return new Func<ForecastbuchungDto, bool>(b => ForecastbuchungPermissionHandler.CheckDate(b.Periode)
                    && PlanungsbuchungPermissionHandler<Forecastbuchung>.CheckZentralePlanung(b.Kostenart.ZentralePlanung, person))
                    as Func<T, bool>;
            }

            return _ => false;
        }

        /// <summary>
        /// Gibt eine Funktion zurück, die prüft, ob sich eine gegebene Buchung bearbeiten lässt.
        /// </summary>
        /// <typeparam name="T">Der Typ der Buchung.</typeparam>
        /// <param name="person">Die prüfende Person.</param>
        /// <returns>Die gewünschte Funktion.</returns>
        public static Func<T, bool> GetReadableIsWritableFunc<T>(Person person) where T : Buchung
        {
            // Admins skip all date and function rules; for Plan and Forecast bookings only
            // Planstand decides.
            if (person.IsAdmin)
            {
                // These are exact type comparisons, so a subtype of Planbuchung or Forecastbuchung
                // matches none of these branches and gets the false delegate.
                if (typeof(T) == typeof(Istbuchung))
                {
                    return _ => true;
                }
                else if (typeof(T) == typeof(Planbuchung))
                {
                    // A booking that has a Planstand set is read-only, even for admins.
                    return new Func<Planbuchung, bool>(b => b.Planstand == null)
                        as Func<T, bool>;
                }
                else if (typeof(T) == typeof(Forecastbuchung))
                {
                    return new Func<Forecastbuchung, bool>(b => b.Planstand == null)
                        as Func<T, bool>;
                }
            }
            else
            {
                if (typeof(T) == typeof(Planbuchung))
                {
                    // Both conditions must hold. With system year Y, a Planbuchung in Y+1 without
                    // a Planstand is writable only with the Plan function.
                    return new Func<Planbuchung, bool>(b => b.Planstand == null && PlanbuchungPermissionHandler.CheckDateAndFunctionPermission(b.Periode, person))
                        as Func<T, bool>;
                }
                else if (typeof(T) == typeof(Forecastbuchung)
                    && person.SatisfiesFunction(FinanzcontrollingFunctions.Forecast))
                {
                    // The Forecast function is tested once while the delegate is built; Planstand
                    // and CheckDate are tested for each booking.
                    return new Func<Forecastbuchung, bool>(b => b.Planstand == null && ForecastbuchungPermissionHandler.CheckDate(b.Periode))
                        as Func<T, bool>;
                }
                else if (typeof(T) == typeof(Istbuchung) && person.SatisfiesFunction(FinanzcontrollingFunctions.Ist))
                {
                    // With the Ist function every Istbuchung is writable; without it the false
                    // delegate below follows.
                    return _ => true;
                }
            }

            return _ => false;
        }

        /// <summary>
        /// Gibt eine Funktion zurück, die prüft, ob sich eine gegebene Buchung bearbeiten lässt.
        /// </summary>
        /// <typeparam name="T">Der Typ der Buchung.</typeparam>
        /// <param name="person">Die prüfende Person.</param>
        /// <returns>Die gewünschte Funktion.</returns>
        public static Func<T, bool> GetReadableDtoIsWritableFunc<T>(Person person) where T : BuchungDto
        {
            // Mirrors the entity version, but it tests PlanstandDatum on the DTO in place of
            // Planstand and uses Implements instead of exact type equality.
            if (person.IsAdmin)
            {
                if (typeof(T) == typeof(IstbuchungDto))
                {
                    return _ => true;
                }
                else if (AssemblyUtils.Implements<PlanbuchungDto>(typeof(T)))
                {
                    // A null PlanstandDatum marks a DTO without a Planstand, and only such DTOs
                    // are writable for admins.
                    return new Func<PlanbuchungDto, bool>(b => b.PlanstandDatum == null)
                        as Func<T, bool>;
                }
                else if (AssemblyUtils.Implements<ForecastbuchungDto>(typeof(T)))
                {
                    return new Func<ForecastbuchungDto, bool>(b => b.PlanstandDatum == null)
                        as Func<T, bool>;
                }
            }
            else
            {
                if (AssemblyUtils.Implements<PlanbuchungDto>(typeof(T)))
                {
                    // Non-admins need three things for each DTO: no PlanstandDatum, the year and
                    // function rule, and the ZentralePlanung function when b.Kostenart is
                    // centrally planned.
                    return new Func<PlanbuchungDto, bool>(b => b.PlanstandDatum == null
                        && PlanbuchungPermissionHandler.CheckDateAndFunctionPermission(b.Periode, person)
                        && PlanungsbuchungPermissionHandler<Planbuchung>.CheckZentralePlanung(b.Kostenart.ZentralePlanung, person))
                        as Func<T, bool>;
                }
                else if (AssemblyUtils.Implements<ForecastbuchungDto>(typeof(T))
                    && person.SatisfiesFunction(FinanzcontrollingFunctions.Forecast))
                {
                    return new Func<ForecastbuchungDto, bool>(b => b.PlanstandDatum == null
                        && ForecastbuchungPermissionHandler.CheckDate(b.Periode)
                        && PlanungsbuchungPermissionHandler<Forecastbuchung>.CheckZentralePlanung(b.Kostenart.ZentralePlanung, person))
                        as Func<T, bool>;
                }
                else if (typeof(T) == typeof(IstbuchungDto) && person.SatisfiesFunction(FinanzcontrollingFunctions.Ist))
                {
                    // With the Ist function every IstbuchungDto is writable.
                    return _ => true;
                }
            }

            return _ => false;
        }
    }
}
