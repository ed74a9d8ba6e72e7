using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>
    /// Condition of a link between review steps; the link is followed when all its conditions hold.
    /// </summary>
    public abstract class Condition : Minimal
    {
    }

    /// <summary>Compares a property of the invoice.</summary>
    public class RechnungCondition : PropertyCondition
    {
    }

    /// <summary>Compares a property of the invoice's splits.</summary>
    public class AufteilungCondition : PropertyCondition
    {
        public AufteilungScope Scope { get; set; }
    }

    /// <summary>Holds when the person has (or has not) passed the review step.</summary>
    public class AuditCondition : Condition
    {
        public int PersonId { get; set; }

        public virtual Person Person { get; set; }

        public int PrüfungId { get; set; }

        public virtual Prüfung Prüfung { get; set; }

        public bool Inverse { get; set; }
    }
}
