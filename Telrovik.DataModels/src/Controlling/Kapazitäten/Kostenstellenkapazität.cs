using System;
using System.Collections.Generic; using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Staff;
using Telrovik.Utils.Settings;
using Telrovik.Shared;


namespace Telrovik.DataModels.Controlling.Kapazitäten
{
    /// <summary>
    /// Stellt die Kapazitäten einer Kostenstelle dar.
    /// </summary>
    [Permission.PermissionHandler(typeof(KostenstellenkapazitätPermissionHandler))]
    public class Kostenstellenkapazität : EntityBase, IValidatableObject
    {
        /// <summary>
        /// Die Id der KST, die die Kapazität erbringt.
        /// </summary>
        [ForeignKey(nameof(Kostenstelle))]
        [Index("Uniq_Teilzeitblock_KSt_Basis", 1, IsUnique = true)]
        public int KostenstelleId { get; set; }

        /// <summary>
        /// Die Kostenstelle, die die Kapazität erbringt.
        /// </summary>
        public virtual Kostenstelle Kostenstelle { get; set; }


        /// <summary>
        /// Das Jahr, für das die Kapazität gilt.
        /// </summary>
        [Index("Uniq_Teilzeitblock_KSt_Basis", 2, IsUnique = true)]
        public short Year { get; set; }


        /// <summary>
        /// Die <see cref="Kapazitätsverteilung"/>en, welche diese Kapazität auf <see cref="Kostenstelle"/>n verteilen.
        /// </summary>
        public virtual ICollection<Kapazitätsverteilung> Verteilungen { get; set; }

        /// <summary>
        /// Fügt einer <see cref="Verteilungen">Kostenstellenkapazität</see> eine neue <paramref name="kapazitätsverteilung">Verteilung</paramref> hinzu.
        /// Validiert nicht, dass die Summe aller Verteilungen 100% übersteigt, das passiert in <see cref="Validate(ValidationContext)"/>.
        /// </summary>
        /// <param name="kapazitätsverteilung">Die hinzuzufügende Verteilung.</param>
        public void Add(Kapazitätsverteilung kapazitätsverteilung)
        {
            // Verteilungen can be null on a new object, so it is created on demand before Add and
            // Remove.
            CreateVerteilungen();
            Verteilungen.Add(kapazitätsverteilung);
        }

        /// <summary>
        /// Entfernt aus einer <see cref="Verteilungen">Kostenstellenkapazität</see> eine <paramref name="kapazitätsverteilung">Verteilung</paramref>.
        /// </summary>
        /// <param name="kapazitätsverteilung">Die zu entfernende Verteilung.</param>
        public bool Remove(Kapazitätsverteilung kapazitätsverteilung)
        {
            CreateVerteilungen();
            return Verteilungen.Remove(kapazitätsverteilung);
        }

        private void CreateVerteilungen()
        {
            if (Verteilungen == null)
            {
                Verteilungen = new List<Kapazitätsverteilung>();
            }
        }

        /// <summary>
        /// Gibt die Anzahl der <see cref="Kapazitätsverteilung"/>en ohne Instanziierung der <see cref="Verteilungen"/> zurück
        /// </summary>
        public int Count
        {
            get
            {
                // Reading Count never creates the list; a null list counts as 0.
                return Verteilungen?.Count ?? 0;
            }
        }


        /// <summary>
        /// Das Quartal, für das die Kapazität gilt (optional).
        /// </summary>
        [Index("Uniq_Teilzeitblock_KSt_Basis", 3, IsUnique = true)]
        [Range(1, 4)]
        public byte? Quartal { get; set; }


        /// <summary>
        /// Die Id des <see cref="Teilzeitblock"/>s.
        /// </summary>
        [Index("Uniq_Teilzeitblock_KSt_Basis", 4, IsUnique = true)]
        public int TeilzeitblockId { get; set; }

        /// <summary>
        /// Die Id der Person des <see cref="Teilzeitblock"/>s.
        /// </summary>
        public int TeilzeitblockPersonId { get; set; }

        /// <summary>
        /// Der Teilzeitblock, der diese Kapazitätsberechnung (indirekt über <see cref="Kapazitätsverteilung.Kostenstellenverteilung"/>) beinhaltet.
        /// </summary>
        public virtual Teilzeitblock Teilzeitblock { get; set; }


        /// <summary>
        /// Der Anteil, den diese Kapazität bzw. diese Kostenstelle am Teilzeitblock hat.
        /// 1 = 100% = komplette Kapazität.
        /// </summary>
        [Required]
        public Fraction Anteil { get; set; }

        /// <summary>
        /// Validiert die Eigenschaften des Kostenstellenkapazität-Objektes.
        /// </summary>
        /// <param name="validationContext">Der gewünschte Kontext.</param>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Quarters belong to actual-basis capacities only. Teilzeitblock must be loaded here,
            // and again for the date checks below.
            if (Quartal.HasValue && Teilzeitblock.BasisType != BasisType.Ist)
            {
                yield return new ValidationResult("Das Quartal darf nur für Kapazitäten auf Ist-Basis angegeben werden.", new[] { "Quartal" });
            }
            // Anteile are Fractions where 1 means 100%. For example, 1/2 + 2/3 exceeds 1 and is
            // rejected. A total of exactly 1 passes.
            if (Verteilungen != null && Verteilungen.Sum(v => v.Anteil) > 1m)
            {
                yield return new ValidationResult($"Es sind mehr als 100% auf die Kostenstelle {Kostenstelle} verteilt.", new[] { "Verteilungen" });
            }

            if (Kostenstelle?.DeletedAt != null)
            {
                yield return new ValidationResult($"Die Kostenstelle {Kostenstelle} ist gelöscht und kann daher nicht verwendet werden.", new[] { "Kostenstelle" });
            }

            // Ist blocks are blocked by Buchungssperre, all other bases by Planungssperre.
            if (Kostenstelle != null && Teilzeitblock != null
                && (Teilzeitblock.BasisType == BasisType.Ist ? Kostenstelle.Buchungssperre : Kostenstelle.Planungssperre))
            {
                yield return new ValidationResult($"Die Kostenstelle {Kostenstelle} ist zur {(Kostenstelle.Buchungssperre ? "Buchung" : "Planung")} gesperrt.", new[] { "Kostenstelle" });
            }

            if (Quartal.HasValue)
            {
                // The end-of-quarter month plus one gives the first day after the quarter. For
                // Year 2024 and Quartal 2, that is 1 July 2024. A Teilzeitblock beginning on or
                // after that day is rejected. The earliest allowed quarter is reported, e.g.
                // August gives (8-1)/3+1 = Q3.
                if (Teilzeitblock.Beginn >= new DateTime(Year, (Quartal.Value * 3), 1).AddMonths(1))
                {
                    yield return new ValidationResult($"Kapazitäten für diesen Zeitabschnitt können erst ab Q{(Teilzeitblock.Beginn.Month - 1) / 3 + 1}/{Teilzeitblock.Beginn.Year} erfasst werden.", new[] { "Teilzeitblock" });
                }
            }
            // Without a quarter the whole year counts, so a block beginning on or after 1 January
            // of the next year is rejected.
            if (!Quartal.HasValue && Teilzeitblock.Beginn >= new DateTime(unchecked(Year + 1), 1, 1))
            {
                yield return new ValidationResult($"Kapazitäten für diesen Zeitabschnitt können erst ab {Teilzeitblock.Beginn.Year} erfasst werden.", new[] { "Teilzeitblock" });
            }
        }
    }
}
