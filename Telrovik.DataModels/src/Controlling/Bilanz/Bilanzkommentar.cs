/*
 * Stores one commentary entry, a required description and an optional remark, for a balance-sheet
 * item under a given basis type and year, in the table Bilanzpositionskommentars; writing requires
 * the Finanzcontrolling controlling function.
 */
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Permission;
using Telrovik.Shared;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Controlling.Bilanz
{
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, new uint[] { FunctionConstants.ControllingFunctions.Finanzcontrolling })]
    [DefaultPermission(CanWrite = true)]
    [Table("Bilanzpositionskommentars")]
    public class Bilanzkommentar : 
        Base.Minimal,
        IPlankommentar
    {
        // BasisType, BasisYear and BilanzpositionId share one unique index, which allows only one
        // comment per balance-sheet item, basis type and year.
        private const string uniqueKey = "Uniq_Bilanzpositionskommentar_KArt_Basis";

        [Index(uniqueKey, 1, IsUnique = true)]
        public BasisType BasisType { get; set; }

        [Index(uniqueKey, 2, IsUnique = true)]
        public Int16 BasisYear { get; set; }

        // Required makes the description mandatory, while Bemerkung below stays optional and may
        // be null.
        [Required]
        public String Beschreibung { get; set; }

        public String Bemerkung { get; set; }

        [Index(uniqueKey, 3, IsUnique = true)]
        public Int32 BilanzpositionId { get; set; } // Key from Bilanzposition

        // Being virtual lets Entity Framework load the related item lazily through a proxy.
        public virtual BilanzpositionBase BilanzpositionBase { get; set; }
    }
}
