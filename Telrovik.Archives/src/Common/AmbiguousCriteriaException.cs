/*
 * Exception thrown when search criteria match more than one result.
 */
namespace Telrovik.Archives.Common
{
    public class AmbiguousCriteriaException : GenericArchiveException
    {
        public AmbiguousCriteriaException() : base("Für die gesuchten Kriterien liegen mehrere Ergebnisse vor.") { }

        public AmbiguousCriteriaException(string message) : base(message) { }
    }
}
