/*
 * Permission rules for Artikel. Creating and editing both depend only on whether the person
 * satisfies ZentralePlanung, whichever Artikel is involved. Both predicate methods return null
 * rather than an expression.
 */
using System;
using System.Linq.Expressions;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using static Telrovik.Shared.Functions;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    /// <summary>
    /// Articles are read by everyone who plans and maintained by central planning.
    /// </summary>
    class ArtikelPermissionHandler : EntityPermissionHandler<Artikel>
    {
        public override bool CanCreate(Person person)
        {
            return person.SatisfiesFunction(ControllingFunctions.ZentralePlanung);
        }

        public override Expression<Func<Artikel, bool>> GetPredicate(Person person)
        {
            return null;
        }

        public override Expression<Func<Artikel, bool>> GetRequiredPredicate(Person person)
        {
            return null;
        }

        /// <summary>
        /// The entity argument is ignored, so the answer always matches CanCreate.
        /// </summary>
        public override bool IsWritable(Artikel entity, Person person)
        {
            return person.SatisfiesFunction(ControllingFunctions.ZentralePlanung);
        }
    }
}
