using System;
using System.Linq.Expressions;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Utils.Settings;
using static Telrovik.Shared.Functions;
using static Telrovik.Shared.Functions.ControllingFunctions;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    /// <summary>
    /// A booking is visible and writable when none of its base objects denies the person and the
    /// person has Vollzugriff on the Kostenart, or may use the Kostenart and one of Kostenstelle,
    /// Kostenträger or Projekt.
    /// </summary>
    public abstract class BuchungPermissionHandler<T> : EntityPermissionHandler<T> where T : Buchung
    {
        public override bool CanCreate(Person person)
        {
            return true;
        }

        public override Expression<Func<T, bool>> GetPredicate(Person person)
        {
            return null;
        }

        public override Expression<Func<T, bool>> GetRequiredPredicate(Person person)
        {
            return e => !PermissionChecker.IsAnyDenied(e, person)
                && (PermissionChecker.HasKostenartVollzugriff(e, person)
                    || (PermissionChecker.IsKostenartAllowed(e, person, true)
                        && (PermissionChecker.IsKostenstelleAllowedOrResponsible(e, person, true)
                            || (e.Kostenträger != null && PermissionChecker.IsKostenträgerAllowedOrResponsible(e, person, true))
                            || (e.Projekt != null && PermissionChecker.IsProjektAllowedOrResponsible(e, person, true)))));
        }

        public override bool IsWritable(T entity, Person person)
        {
            return GetRequiredPredicate(person).Compile()(entity);
        }
    }

    public class IstbuchungPermissionHandler : BuchungPermissionHandler<Istbuchung>
    {
        public override bool IsWritable(Istbuchung entity, Person person)
        {
            return person.SatisfiesFunction(FinanzcontrollingFunctions.Ist) && base.IsWritable(entity, person);
        }
    }

    public class PlanungsbuchungPermissionHandler<T> : BuchungPermissionHandler<T> where T : Planungsbuchung
    {
        /// <summary>
        /// Bookings on Kostenarten of central planning need the ZentralePlanung function.
        /// </summary>
        public static bool CheckZentralePlanung(bool zentralePlanung, Person person)
        {
            return !zentralePlanung || person.SatisfiesFunction(ZentralePlanung);
        }

        public override bool IsWritable(T entity, Person person)
        {
            return entity.Planstand == null
                && CheckZentralePlanung(entity.Kostenart?.ZentralePlanung ?? false, person)
                && base.IsWritable(entity, person);
        }
    }

    public class PlanbuchungPermissionHandler : PlanungsbuchungPermissionHandler<Planbuchung>
    {
        /// <summary>
        /// The plan of the year after the system year needs the Plan function, later years need
        /// MittelfristigePläne; earlier years are closed.
        /// </summary>
        public static bool CheckDateAndFunctionPermission(DateTime periode, Person person)
        {
            var systemYear = SettingsProvider<Settings>.Default.SystemYear;
            if (periode.Year == systemYear + 1)
                return person.SatisfiesFunction(FinanzcontrollingFunctions.Plan);
            return periode.Year > systemYear + 1 && person.SatisfiesFunction(FinanzcontrollingFunctions.MittelfristigePläne);
        }

        public override bool IsWritable(Planbuchung entity, Person person)
        {
            return CheckDateAndFunctionPermission(entity.Periode, person) && base.IsWritable(entity, person);
        }
    }

    public class ForecastbuchungPermissionHandler : PlanungsbuchungPermissionHandler<Forecastbuchung>
    {
        /// <summary>
        /// The forecast covers the months of the system year from the current month on.
        /// </summary>
        public static bool CheckDate(DateTime periode)
        {
            var today = DateTime.Today;
            return periode.Year == SettingsProvider<Settings>.Default.SystemYear
                && periode >= new DateTime(today.Year, today.Month, 1);
        }

        public override bool IsWritable(Forecastbuchung entity, Person person)
        {
            return CheckDate(entity.Periode) && person.SatisfiesFunction(FinanzcontrollingFunctions.Forecast) && base.IsWritable(entity, person);
        }
    }
}
