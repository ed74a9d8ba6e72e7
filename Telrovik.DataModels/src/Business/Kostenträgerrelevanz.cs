namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Whether bookings on a Kostenart name a Kostenträger.
    /// </summary>
    public enum Kostenträgerrelevanz
    {
        NichtRelevant = 0,
        Optional = 1,
        Erforderlich = 2,
        Auswahl_nicht_erlaubt = 3,
        GeplanteKonkretisierung = 4,
        Mandatory = Erforderlich
    }
}
