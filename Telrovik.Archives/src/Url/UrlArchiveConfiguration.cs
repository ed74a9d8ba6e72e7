using Telrovik.Archives.Common;

namespace Telrovik.Archives.Url
{
    /// <summary>
    /// Konfigurationsobjekt des URL-Archivs
    /// </summary>
    public class UrlArchiveConfiguration : ArchiveConfiguration
    {
        /// <summary>
        /// URL mit den Platzhaltern {Beleg} für den Beleg und {Jahr} für das Jahr (optional).
        /// </summary>
        public string UrlPattern { get; set; }

        /// <summary>
        /// Öffnet das Dokument in einem internen Browser.
        /// </summary>
        public bool OpenInternal { get; set; }
    }
}
