namespace Telrovik.DataInitializer.Helper
{
    /// <summary>
    /// Specifies the connection type of ConnectionStrings.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// NamedPipe is the default value, so an instance whose Connection was never set writes the
        /// "np:" prefix.
        /// </summary>
        NamedPipe = 0,
        TcpIp = 1,
        NamedServices = 2,
        SharedMemory = 3
    }
}
