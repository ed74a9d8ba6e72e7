/*
 * Planning comment entity keyed by a BasisType and an Int16 BasisYear, with a required
 * Beschreibung and an optional Bemerkung. It refers to its subject through two nullable foreign
 * keys, KostenartId and BilanzpositionId, each paired with a navigation property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Bilanz;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    /// <summary>
    /// Planning comment on a Kostenart or a Bilanzposition for one basis and year.
    /// </summary>
    public class Plankommentar : EntityBase, IPlankommentar
    {
        public BasisType BasisType { get; set; }

        public Int16 BasisYear { get; set; }

        [Required]
        public String Beschreibung { get; set; }

        public String Bemerkung { get; set; }

        public int? KostenartId { get; set; }

        public virtual Kostenart Kostenart { get; set; }

        public int? BilanzpositionId { get; set; }

        public virtual BilanzpositionBase Bilanzposition { get; set; }
    }
}
