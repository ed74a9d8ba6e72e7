/*
 * Carries the same Artikel, Kostenart, Kostenstelle, Kostenträger and Projekt flags and dates as
 * TransferForecastbuchung, but on top of the plan booking DTO, so plan and forecast bookings share
 * ITransferbuchung.
 */
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal class TransferPlanbuchung : PlanbuchungDto, ITransferbuchung
    {
        public bool IsArtikelbuchung { get; set; }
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
        /// <summary>
        /// Project start and end are nullable dates, so a booking can carry neither bound, just
        /// one, or both.
        /// </summary>
        public System.DateTime? ProjektProjektbeginn { get; set; }
        public System.DateTime? ProjektProjektende { get; set; }
    }
}
