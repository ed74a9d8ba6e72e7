namespace Telrovik.DataModels.Controlling
{
    /// <summary>
    /// Kind of figures: actual bookings, the plan, or the forecast of the current year.
    /// </summary>
    public enum BasisType
    {
        Ist = 0,
        Plan = 1,
        Forecast = 2
    }
}
