/*
 * Decides which Kostenstellenkapazität records a person may query and write. GetRequiredPredicate
 * filters by function, by ownership of the Teilzeitblock and by write access to the Kostenstelle
 * or the Teilzeitblock's Abteilung. When a Teilzeitblock is set, IsWritable first requires a
 * matching PersonalkapazitätenBases entry in the application settings for basis type, year and
 * quarter. It then grants access through the Abteilung, Personalverwaltung, ownership or the
 * Kostenstelle. Creation is allowed for every person.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using static Telrovik.Shared.Functions;
using Telrovik.Utils.Settings;

namespace Telrovik.DataModels.Controlling.Kapazitäten
{
    class KostenstellenkapazitätPermissionHandler : IEntityPermissionHandler<Kostenstellenkapazität>, IEntityPermissionHandler
    {
        public bool CanCreate(Person person)
        {
            return true;
        }

        public Expression<Func<Kostenstellenkapazität, bool>> GetPredicate(Person person)
        {
            return null;
        }

        /// <summary>
        /// This filter never consults the PersonalkapazitätenBases settings, so it can admit
        /// records that IsWritable rejects.
        /// </summary>
        public Expression<Func<Kostenstellenkapazität, bool>> GetRequiredPredicate(Person person)
        {
            if (person.SatisfiesFunction(Functions.Personalverwaltung))
            {
                return null;
            }
            if (person.SatisfiesFunction(ControllingFunctions.Kapazitäten))
            {
                // Ownership is matched through the stored TeilzeitblockPersonId.
                return e => e.TeilzeitblockPersonId == person.Id
                            || PermissionChecker.IsWritable(e.Kostenstelle, person)
                            || PermissionChecker.IsWritable(e.Teilzeitblock.Abteilung, person);
            }
            return e => PermissionChecker.IsWritable(e.Kostenstelle, person)
                || PermissionChecker.IsWritable(e.Teilzeitblock.Abteilung, person);
        }

        public bool IsWritable(Kostenstellenkapazität entity, Person person)
        {
            if (entity.Teilzeitblock != null)
            {
                // A saved yearly record (Id not 0, no quarter) matches a settings entry of any
                // quarter. A new yearly record only matches entries without a quarter, because its
                // null Quartal equals only a null one.
                var ignoreQuartal = !entity.Quartal.HasValue && entity.Id != 0;
                // Without a settings entry for this basis type and year, the record is not
                // writable, whatever other rights the person holds.
                if (!SettingsProvider<Settings>.Default.PersonalkapazitätenBases.Any(
                    e => e.Basis == entity.Teilzeitblock.BasisType 
                    && e.Jahr == entity.Year
                    && (ignoreQuartal || !e.Quartal.HasValue || e.Quartal == entity.Quartal)
                ))
                {
                    return false;
                }

                // Write access to the Abteilung counts only when it is a Kostenstelle; otherwise
                // the checks below decide.
                if (entity.Teilzeitblock.Abteilung is Kostenstelle kst
                    && PermissionChecker.IsWritable(kst, person))
                {
                    return true;
                }
            }

            // Access is refused unless the person has Personalverwaltung, or owns the
            // Teilzeitblock and has the Kapazitäten function, or can write the Kostenstelle. This
            // also holds for a capacity without a loaded Teilzeitblock.
            if (!person.SatisfiesFunction(Functions.Personalverwaltung)
                && (entity.Teilzeitblock?.PersonId != person.Id && entity.TeilzeitblockPersonId != person.Id
                    || !person.SatisfiesFunction(ControllingFunctions.Kapazitäten))
                && !(entity.Kostenstelle is Kostenstelle kst2 && PermissionChecker.IsWritable(kst2, person)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An entity of another type makes the cast throw InvalidCastException.
        /// </summary>
        public bool IsWritable(object entity, Person person)
        {
            return IsWritable((Kostenstellenkapazität)entity, person);
        }
    }
}
