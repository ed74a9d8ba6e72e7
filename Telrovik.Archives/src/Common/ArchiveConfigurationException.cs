/*
 * Exception for a faulty archive configuration, with the detail appended to a fixed prefix.
 */
namespace Telrovik.Archives.Common
{
    class ArchiveConfigurationException : GenericArchiveException
    {
        public ArchiveConfigurationException(string message) : base($"Die Archivkonfiguration ist fehlerhaft: {message}")
        {
        }
    }
}
