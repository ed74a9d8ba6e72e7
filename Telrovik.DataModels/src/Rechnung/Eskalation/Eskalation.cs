using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Rechnung.Eskalation
{
    /// <summary>
    /// Escalation level reached after Days; the persons and groups are notified.
    /// </summary>
    public abstract class Eskalation : Minimal
    {
        public int Days { get; set; }

        public int Color { get; set; }

        public virtual ICollection<Person> Persons { get; set; }

        public virtual ICollection<Group> Groups { get; set; }
    }

    /// <summary>Days since the invoice was created.</summary>
    public class Gesamteskalation : Eskalation
    {
    }

    /// <summary>Days the invoice has waited at its current review step.</summary>
    public class Prüfungseskalation : Eskalation
    {
    }

    /// <summary>Days before the end of a cash discount period.</summary>
    public class Skontoeskalation : Eskalation
    {
    }

    /// <summary>Days before the payment is due.</summary>
    public class Zahlungseskalation : Eskalation
    {
    }

    class EskalationConfiguration : EntityTypeConfiguration<Eskalation>
    {
        public EskalationConfiguration()
        {
            HasMany(e => e.Persons).WithMany();
            HasMany(e => e.Groups).WithMany();
        }
    }
}
