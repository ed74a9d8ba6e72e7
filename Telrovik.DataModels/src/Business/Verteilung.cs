namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// How yearly amounts of a Kostenart are spread over the months.
    /// </summary>
    public enum Verteilung
    {
        Gleichmäßig = 0,
        Saisonkurve = 1
    }
}
