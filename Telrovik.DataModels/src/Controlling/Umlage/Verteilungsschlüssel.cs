using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;

namespace Telrovik.DataModels.Controlling.Umlage
{
    /// <summary>
    /// Shares (Schlüsselwerte) of the targets of an allocation, for one basis and year.
    /// </summary>
    public abstract class Verteilungsschlüssel : EntityBase
    {
        [Required]
        public string Name { get; set; }

        public BasisType BasisType { get; set; }

        public short BasisYear { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public abstract class Verteilungsschlüssel<TSchlüssel, TBaseObject> : Verteilungsschlüssel
        where TSchlüssel : Schlüsselwert<TBaseObject>
        where TBaseObject : BusinessBaseObject
    {
        public virtual ICollection<TSchlüssel> Schlüsselwerte { get; set; }
    }

    /// <summary>
    /// Share (Wert, relative to the sum of all values of the key) of one target.
    /// </summary>
    public abstract class Schlüsselwert<TBaseObject> : Minimal where TBaseObject : BusinessBaseObject
    {
        public int ZielId { get; set; }

        public virtual TBaseObject Ziel { get; set; }

        public decimal Wert { get; set; }

        public string Bemerkung { get; set; }

        /// <summary>Identifies the value between entity and transfer object.</summary>
        [NotMapped]
        public int DataKey => Id;
    }

    [Table("Kostenstellenschlüssel")]
    public class Kostenstellenschlüssel : Verteilungsschlüssel<Kostenstellenwert, Kostenstelle>
    {
    }

    public class Kostenstellenwert : Schlüsselwert<Kostenstelle>
    {
    }

    [Table("Kostenträgerschlüssel")]
    public class Kostenträgerschlüssel : Verteilungsschlüssel<Kostenträgerwert, Kostenträger>
    {
    }

    [Table("Kostenträgerwert")]
    public class Kostenträgerwert : Schlüsselwert<Kostenträger>
    {
    }
}
