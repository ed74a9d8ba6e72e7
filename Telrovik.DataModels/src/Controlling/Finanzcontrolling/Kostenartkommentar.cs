/*
 * Plan comment entity holding a description and a remark for one Kostenart under a basis type and
 * year. Its permission handler makes reading depend on the Plankommentare function plus Kostenart
 * access via IsKostenartAllowed, and makes writing depend on that Kostenart access, expressed as
 * predicates or checks against a Person.
 */
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using static Telrovik.Shared.FunctionConstants.ControllingFunctions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    [PermissionHandler(typeof(KostenartkommentarPermissionHandler))]
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, new uint[] { FinanzcontrollingFunctions.Plankommentare })]
    public class Kostenartkommentar : 
        Base.EntityBase,
        Common.IHasKostenart,
        IPlankommentar
    {
        // BasisType, BasisYear and KostenartId share this index name, so together they form one
        // unique index: at most one comment per Kostenart, basis type and year.
        private const string uniqueKey = "Uniq_Kostenartkommentar_KArt_Basis";

        [Index(uniqueKey, 1, IsUnique = true)]
        public BasisType BasisType { get; set; }

        [Index(uniqueKey, 2, IsUnique = true)]
        public Int16 BasisYear { get; set; }

        [Required]
        public String Beschreibung { get; set; }

        public String Bemerkung { get; set; }

        [Index(uniqueKey, 3, IsUnique = true)]
        public Int32 KostenartId { get; set; } // Key from Kostenart

        public virtual Kostenart Kostenart { get; set; }
    }
    class KostenartkommentarPermissionHandler : IEntityPermissionHandler<Kostenartkommentar>
    {
        public bool CanCreate(Person person) => true;

        public Expression<Func<Kostenartkommentar, bool>> GetPredicate(Person person) => null;
        public Expression<Func<Kostenartkommentar, bool>> GetRequiredPredicate(Person person)
        {
            // Without the Plankommentare function the returned predicate e => false matches no
            // entity at all.
            if (person.SatisfiesFunction(FinanzcontrollingFunctions.Plankommentare))
                return e => e.IsKostenartAllowed(person, true);
            return e => false;
        }

        public bool IsWritable(Kostenartkommentar entity, Person person) => entity.IsKostenartAllowed(person, true);
        /// <summary>
        /// The non-generic overload casts, so passing anything other than a Kostenartkommentar
        /// throws InvalidCastException.
        /// </summary>
        public bool IsWritable(object entity, Person person) => IsWritable((Kostenartkommentar)entity, person);
    }
}
