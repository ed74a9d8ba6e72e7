namespace Telrovik.DataInitializer.Helper
{
    /// <summary>
    /// Specifies the security type of ConnectionStrings.
    /// </summary>
    public enum SecurityType
    {
        /// <summary>
        /// Integrated is the default value, so a new ConnectionString uses integrated security
        /// until told otherwise.
        /// </summary>
        Integrated = 0,
        NonIntegrated = 1
    }
}
