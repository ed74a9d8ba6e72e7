/*
 * Models a share (Anteil) of a Kostenstellenkapazität assigned to a Kostenträger, a Projekt, or
 * only a comment. A unique index over the capacity, Kostenträger, Projekt and Kommentar rejects
 * duplicate distributions. Validate checks the referenced objects for deletion, locks, project
 * period and completion, and requires at least one base object or a comment.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Permission;
using Telrovik.Shared;

namespace Telrovik.DataModels.Controlling.Kapazitäten
{
	[PermissionHandler(typeof(KapazitätsverteilungPermissionHandler))]
	public class Kapazitätsverteilung : EntityBase, IValidatableObject
	{
		[Index("KapazitätsverteilungBaseObjects", Order = 1)]
		[Index("UniqueVerteilung", 1, IsUnique = true)]
		public int KostenstellenverteilungId { get; set; }

		public Kostenstellenkapazität Kostenstellenverteilung { get; set; }

		/// <summary>
		/// Not mapped to a column; it reads through Kostenstellenverteilung and is null whenever
		/// that is null.
		/// </summary>
		[NotMapped]
		public Kostenstelle Kostenstelle => Kostenstellenverteilung?.Kostenstelle;

		public virtual Kostenträger Kostenträger { get; set; }

		[ForeignKey("Kostenträger")]
		[Index("KapazitätsverteilungBaseObjects", Order = 2)]
		[Index("UniqueVerteilung", 2, IsUnique = true)]
		public int? KostenträgerId { get; set; }

		public virtual Projekt Projekt { get; set; }

		[ForeignKey("Projekt")]
		[Index("KapazitätsverteilungBaseObjects", Order = 3)]
		[Index("UniqueVerteilung", 3, IsUnique = true)]
		public int? ProjektId { get; set; }

		[Required]
		public Fraction Anteil { get; set; }

		[Index("UniqueVerteilung", 4, IsUnique = true)]
		[MaxLength(280)]
		public string Kommentar { get; set; }

		/// <summary>
		/// Yields every failing rule rather than stopping at the first, so one call can report
		/// several errors.
		/// </summary>
		public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			if (Kostenträger?.DeletedAt != null)
			{
				yield return new ValidationResult($"Der Kostenträger {Kostenträger} ist gelöscht und kann daher nicht verwendet werden.", new[] { nameof(Kostenträger) });
			}

			// The lock that applies depends on the Teilzeitblock's basis: Ist checks
			// Buchungssperre, and any other basis checks Planungssperre.
			if (Kostenträger != null && Kostenstellenverteilung?.Teilzeitblock != null && (Kostenstellenverteilung.Teilzeitblock.BasisType == BasisType.Ist ? Kostenträger.Buchungssperre : Kostenträger.Planungssperre))
			{
				yield return new ValidationResult($"Der Kostenträger {Kostenträger} ist zur {(Kostenträger.Buchungssperre ? "Buchung" : "Planung")} gesperrt.", new[] { nameof(Kostenträger) });
			}

			if (Projekt?.DeletedAt != null)
			{
				yield return new ValidationResult($"Das Projekt {Projekt} ist gelöscht und kann daher nicht verwendet werden.", new[] { nameof(Projekt) });
			}

			// Long-term projects skip the year check.
			if (Projekt != null && !Projekt.Langzeitprojekt && Kostenstellenverteilung != null)
			{
				// For example, a project running 2021 to 2023 rejects a distribution for 2024. A
				// missing begin or end date leaves that side open, because comparing a null year
				// yields false.
				if (Projekt?.Projektbeginn?.Year > Kostenstellenverteilung.Year || Projekt?.Projektende?.Year < Kostenstellenverteilung.Year)
				{
					yield return new ValidationResult($"Das angegebene Projekt kann für das Jahr {Kostenstellenverteilung.Year} nicht beplant werden, da sie außerhalb des Projektzeitraums liegt.", new[] { nameof(Projekt) });
				}
			}

			if (Projekt != null && Projekt.Abgeschlossen)
			{
				yield return new ValidationResult($"Das Projekt {Projekt} ist bereits abgeschlossen.", new[] { nameof(Projekt) });
			}

			// Both the navigation and the key are checked, so an object referenced only by its Id
			// still counts as a base object.
			if (Kostenträger == null && KostenträgerId == null && Projekt == null && ProjektId == null && string.IsNullOrEmpty(Kommentar))
			{
				yield return new ValidationResult($"Verteilungen müssen immer ein Grundobjekt oder einen Kommentar enthalten.", new[] { nameof(Kostenträger), nameof(Projekt), nameof(Kommentar) });
			}
		}
	}
}
