/*
 * Defines an Entity Framework entity for a priced article. Each article is tied to a Kostenstelle
 * and a Kostenart, and may also be tied to a Kostenträger. It also has columns recording when and
 * by whom it was deleted.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	[PermissionHandler(typeof(ArtikelPermissionHandler))]
	public class Artikel : EntityBase, INotDeletable
	{
		/// <summary>
		/// Every article must have a Nummer, and a unique database index stops two articles from
		/// sharing one.
		/// </summary>
		[StringLength(50)]
		[Index(IsUnique = true)]
		[Required]
		public string Nummer { get; set; }

		[Required]
		public string Name { get; set; }

		public string Gruppe { get; set; }

		public decimal Preis { get; set; }

		public string Beschreibung { get; set; }

		public int KostenstelleId { get; set; }

		public virtual Kostenstelle Kostenstelle { get; set; }

		/// <summary>
		/// This key is nullable, so an article may have no Kostenträger, while the Kostenstelle and
		/// Kostenart keys are required.
		/// </summary>
		public int? KostenträgerId { get; set; }

		public virtual Kostenträger Kostenträger { get; set; }

		public int KostenartId { get; set; }

		public virtual Kostenart Kostenart { get; set; }

		public DateTime? DeletedAt { get; set; }

		public int? DeletedById { get; set; }

		public virtual Person DeletedBy { get; set; }
	}
}
