/*
 * Stores a forecast booking for a quantity of an article, where the amount is computed from
 * quantity and unit price, and configures the required link to the article.
 */
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	public class Artikelforecastbuchung : Forecastbuchung, IArtikelbuchung
	{
		public int Menge { get; set; }

		public decimal Einzelpreis { get; set; }

		public virtual Artikel Artikel { get; set; }

		public int ArtikelId { get; set; }

		/// <summary>
		/// Betrag is always Menge times Einzelpreis, for example 3 × 12.50 = 37.50, and any value
		/// assigned to it is ignored.
		/// </summary>
		public override decimal Betrag
		{
			get
			{
				return Menge * Einzelpreis;
			}

			set
			{ }
		}

		public Artikelforecastbuchung Storniert { get; set; }
	}

	public class ArtikelforecastbuchungConfiguration : EntityTypeConfiguration<Artikelforecastbuchung>
	{
		public ArtikelforecastbuchungConfiguration()
		{
			// Deleting an Artikel does not cascade to its forecast bookings.
			HasRequired(e => e.Artikel).WithMany().WillCascadeOnDelete(false);
		}
	}
}
