/*
 * Flat, settable set of flags and dates about the records a booking points to: deletion markers,
 * planning locks, and project state and span.
 */
namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal interface ITransferbuchung
    {
        bool IsArtikelbuchung { get; set; }
        /// <summary>
        /// Members tied to Artikel, Kostenträger or Projekt are nullable, while the Kostenart and
        /// Kostenstelle members are plain bool.
        /// </summary>
        bool? ArtikelDeletedAtHasValue { get; set; }
        bool? ArtikelDoesNotMatchKArtKSt { get; set; }
        bool KostenartDeletedAtHasValue { get; set; }
        bool KostenstelleDeletedAtHasValue { get; set; }
        bool? KostenträgerDeletedAtHasValue { get; set; }
        bool? ProjektDeletedAtHasValue { get; set; }
        bool KostenstellePlanungssperre { get; set; }
        bool? KostenträgerPlanungssperre { get; set; }
        bool? ProjektAbgeschlossen { get; set; }
        bool? ProjektLangzeitprojekt { get; set; }
        System.DateTime? ProjektProjektbeginn { get; set; }
        System.DateTime? ProjektProjektende { get; set; }
    }
}
