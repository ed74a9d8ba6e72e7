/*
 * Decides which Kapazitätsverteilung records a person may query and write, from the functions the
 * person holds and from write access to the linked Kostenstelle, Kostenträger or Projekt.
 * GetRequiredPredicate builds a query expression, and IsWritable applies the same rules to one
 * entity in memory. The object overload casts and hands over to the typed one, so callers of the
 * non-generic interface reach the same rules. Creation is allowed for every person, and
 * GetPredicate returns null.
 */
using System;
using System.Linq.Expressions;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using static Telrovik.Shared.Functions;

namespace Telrovik.DataModels.Controlling.Kapazitäten
{
    class KapazitätsverteilungPermissionHandler : IEntityPermissionHandler<Kapazitätsverteilung>, IEntityPermissionHandler
    {
        public bool CanCreate(Person person)
        {
            return true;
        }

        public Expression<Func<Kapazitätsverteilung, bool>> GetPredicate(Person person)
        {
            return null;
        }

        public Expression<Func<Kapazitätsverteilung, bool>> GetRequiredPredicate(Person person)
        {
            // Personalverwaltung is checked first, so a person holding both functions gets null
            // rather than the Kapazitäten filter.
            if (person.SatisfiesFunction(Functions.Personalverwaltung))
            {
                return null;
            }
            // Kapazitäten holders also match distributions of their own Teilzeitblock.
            // Kostenträger and Projekt are optional, so each is tested for null before its write
            // check.
            if (person.SatisfiesFunction(ControllingFunctions.Kapazitäten))
            {
                return e => e.Kostenstellenverteilung.TeilzeitblockPersonId == person.Id
                            || PermissionChecker.IsWritable(e.Kostenstellenverteilung.Kostenstelle, person)
                            || (e.Kostenträger != null && PermissionChecker.IsWritable(e.Kostenträger, person))
                            || (e.Projekt != null && PermissionChecker.IsWritable(e.Projekt, person));
            }
            return e => PermissionChecker.IsWritable(e.Kostenstellenverteilung.Kostenstelle, person)
                        || (e.Kostenträger != null && PermissionChecker.IsWritable(e.Kostenträger, person))
                        || (e.Projekt != null && PermissionChecker.IsWritable(e.Projekt, person));
        }

        /// <summary>
        /// Checks in the same order as GetRequiredPredicate. Example: a person holding only
        /// Kapazitäten whose Id equals TeilzeitblockPersonId gets true without write access to any
        /// cost object.
        /// </summary>
        public bool IsWritable(Kapazitätsverteilung entity, Person person)
        {
            if (person.SatisfiesFunction(Functions.Personalverwaltung))
            {
                return true;
            }

            var kostenstellenverteilung = entity.Kostenstellenverteilung;
            if (kostenstellenverteilung == null)
            {
                return true;
            }

            if (person.SatisfiesFunction(ControllingFunctions.Kapazitäten)
                && kostenstellenverteilung.TeilzeitblockPersonId == person.Id)
            {
                return true;
            }

            // A null Kostenstelle, Kostenträger or Projekt grants nothing; any one writable object
            // is enough.
            return (kostenstellenverteilung.Kostenstelle != null && PermissionChecker.IsWritable(kostenstellenverteilung.Kostenstelle, person))
                || (entity.Kostenträger != null && PermissionChecker.IsWritable(entity.Kostenträger, person))
                || (entity.Projekt != null && PermissionChecker.IsWritable(entity.Projekt, person));
        }

        /// <summary>
        /// An entity of another type makes the cast throw InvalidCastException.
        /// </summary>
        public bool IsWritable(object entity, Person person)
        {
            return IsWritable((Kapazitätsverteilung)entity, person);
        }
    }
}
