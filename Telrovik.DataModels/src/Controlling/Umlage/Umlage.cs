using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.Umlage
{
    /// <summary>
    /// Allocation of the costs of a source object (Quelle) to targets, for one basis and year.
    /// </summary>
    public abstract class Umlage : EntityBase, INotDeletable
    {
        [Required]
        public string Name { get; set; }

        public BasisType BasisType { get; set; }

        public short BasisYear { get; set; }

        /// <summary>Order in which the allocations of a basis are calculated.</summary>
        public int Order { get; set; }

        public DateTime? DeletedAt { get; set; }

        public int? DeletedById { get; set; }

        public virtual Person DeletedBy { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public abstract class Umlage<TQuelle> : Umlage where TQuelle : BusinessBaseObject
    {
        public int QuelleId { get; set; }

        public virtual TQuelle Quelle { get; set; }
    }

    /// <summary>Allocation that books on its own Kostenart.</summary>
    public interface IHasUmlagekostenart
    {
        int UmlagenkostenartId { get; set; }

        Kostenart Umlagenkostenart { get; set; }
    }

    /// <summary>Allocation whose shares come from a Verteilungsschlüssel.</summary>
    public interface IHasVerteilungsschlüssel<TSchlüssel> where TSchlüssel : Verteilungsschlüssel
    {
        int VerteilungsschlüsselId { get; set; }

        TSchlüssel Verteilungsschlüssel { get; set; }
    }

    /// <summary>From one Kostenstelle to other Kostenstellen.</summary>
    public abstract class AbstractKStKStUmlage : Umlage<Kostenstelle>, IHasUmlagekostenart
    {
        public int UmlagenkostenartId { get; set; }

        public virtual Kostenart Umlagenkostenart { get; set; }
    }

    public class KStKStUmlage : AbstractKStKStUmlage, IHasVerteilungsschlüssel<Kostenstellenschlüssel>
    {
        public int VerteilungsschlüsselId { get; set; }

        public virtual Kostenstellenschlüssel Verteilungsschlüssel { get; set; }
    }

    /// <summary>From one Kostenstelle to others by their consumption of the given Kostenarten.</summary>
    public class VariableKStKStUmlage : AbstractKStKStUmlage
    {
        public virtual ICollection<Kostenart> Kostenarten { get; set; }
    }

    /// <summary>From the given Kostenarten of one Kostenstelle to Kostenträger.</summary>
    public class KStKTrUmlage : Umlage<Kostenstelle>, IHasUmlagekostenart, IHasVerteilungsschlüssel<Kostenträgerschlüssel>
    {
        public int UmlagenkostenartId { get; set; }

        public virtual Kostenart Umlagenkostenart { get; set; }

        public virtual ICollection<Kostenart> Kostenarten { get; set; }

        public int VerteilungsschlüsselId { get; set; }

        public virtual Kostenträgerschlüssel Verteilungsschlüssel { get; set; }
    }

    /// <summary>From one Kostenträger to other Kostenträger.</summary>
    public class KTrKTrUmlage : Umlage<Kostenträger>, IHasVerteilungsschlüssel<Kostenträgerschlüssel>
    {
        public virtual ICollection<Kostenträger> Kostenträger { get; set; }

        public int VerteilungsschlüsselId { get; set; }

        public virtual Kostenträgerschlüssel Verteilungsschlüssel { get; set; }
    }

    /// <summary>From one Projekt to a Kostenstelle.</summary>
    public class ProjektKStUmlage : Umlage<Projekt>, IHasUmlagekostenart
    {
        public int UmlagenkostenartId { get; set; }

        public virtual Kostenart Umlagenkostenart { get; set; }

        public int ZielId { get; set; }

        public virtual Kostenstelle Ziel { get; set; }
    }

    /// <summary>From one Projekt to other Projekte.</summary>
    public class ProjektProjektUmlage : Umlage<Projekt>
    {
        public virtual ICollection<Projekt> Projekte { get; set; }
    }

    /// <summary>
    /// Allocation of the salaries of a Kostenstelle: the administrative part goes on
    /// AdministrativeKostenart, the productive part on ProduktiveKostenart, by capacities.
    /// </summary>
    public class Gehaltsumlage : Umlage<Kostenstelle>
    {
        public int AdministrativeKostenartId { get; set; }

        public virtual Kostenart AdministrativeKostenart { get; set; }

        public int ProduktiveKostenartId { get; set; }

        public virtual Kostenart ProduktiveKostenart { get; set; }

        public virtual ICollection<Kostenstelle> AusgeschlosseneKostenstellen { get; set; }

        public virtual ICollection<Kostenträger> AusgeschlosseneKostenträger { get; set; }

        public virtual ICollection<Projekt> AusgeschlosseneProjekte { get; set; }
    }
}
