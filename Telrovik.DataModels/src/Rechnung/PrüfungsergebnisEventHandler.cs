/*
 * Reacts to saved audit results by editing the PastPrüfungen list of their invoice: a Neustart
 * result clears the whole list, and an Aufhebung result removes only the step that produced it.
 * GetRechnung reaches the invoice directly for invoice results and through the split's invoice key
 * for split results.
 */
using System.Data.Entity;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>Event Handler für <see cref="Prüfungsergebnis"/></summary>
    class PrüfungsergebnisEventHandler : IEntityEventHandler
    {
        /// <summary>
        /// Deleting a result leaves the invoice untouched.
        /// </summary>
        public void OnDelete(Minimal entity, DbContext context)
        {
        }

        public void OnSave(Minimal entity, DbContext context)
        {
            // The entity must be a Prüfungsergebnis or the cast throws. Results other than
            // Neustart and Aufhebung change nothing.
            if (((Prüfungsergebnis)entity).Result == PrüfungsergebnisResult.Neustart)
            {
                Rechnung rechnung = GetRechnung(entity, context);
                if (rechnung != null)
                {
                    rechnung.PastPrüfungen.Clear();
                }
            }
            else if (((Prüfungsergebnis)entity).Result == PrüfungsergebnisResult.Aufhebung)
            {
                Rechnung rechnung = GetRechnung(entity, context);
                if (rechnung != null)
                {
                    if (entity is Rechnungsprüfungsergebnis entityRechnungsprüfungsergebnis)
                    {
                        rechnung.PastPrüfungen.Remove(entityRechnungsprüfungsergebnis.Rechnungsprüfung);
                    }
                    else if (entity is Aufteilungsprüfungsergebnis entityAufteilungsprüfungsergebnis)
                    {
                        rechnung.PastPrüfungen.Remove(entityAufteilungsprüfungsergebnis.Aufteilungsprüfung);
                    }
                }
            }
        }

        private Rechnung GetRechnung(Minimal entity, DbContext context)
        {
            if (entity is Rechnungsprüfungsergebnis)
            {
                return ((Rechnungsprüfungsergebnis)entity).Rechnung;
            }
            else
            {
                var aufteilungsprüfungsergebnis = entity as Aufteilungsprüfungsergebnis;
                if (aufteilungsprüfungsergebnis != null)
                {
                    // Find looks among the entities tracked by the context before it queries the
                    // database, so an invoice already loaded here is returned without a query.
                    return context.Set<Rechnung>().Find(aufteilungsprüfungsergebnis.AufteilungRechnungId);
                }
                // Other result types give null, and OnSave then does nothing.
                return null;
            }
        }
    }
}
