/*
 * Extends the forecast booking DTO with flags about its linked Artikel, Kostenart, Kostenstelle,
 * Kostenträger and Projekt, covering deletion markers, planning locks, project state and project
 * dates, exposed through ITransferbuchung.
 */
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal class TransferForecastbuchung : ForecastbuchungDto, ITransferbuchung
    {
        public bool IsArtikelbuchung { get; set; }
        /// <summary>
        /// Nullable like the Kostenträger and Projekt values, unlike the Kostenart and Kostenstelle
        /// flags, so null is a state of its own here, apart from false.
        /// </summary>
        public bool? ArtikelDeletedAtHasValue { get; set; }
        public bool? ArtikelDoesNotMatchKArtKSt { get; set; }
        public bool KostenartDeletedAtHasValue { get; set; }
        public bool KostenstelleDeletedAtHasValue { get; set; }
        public bool? KostenträgerDeletedAtHasValue { get; set; }
        public bool? ProjektDeletedAtHasValue { get; set; }
        public bool KostenstellePlanungssperre { get; set; }
        public bool? KostenträgerPlanungssperre { get; set; }
        public bool? ProjektAbgeschlossen { get; set; }
        public bool? ProjektLangzeitprojekt { get; set; }
        public System.DateTime? ProjektProjektbeginn { get; set; }
        public System.DateTime? ProjektProjektende { get; set; }
    }
}
