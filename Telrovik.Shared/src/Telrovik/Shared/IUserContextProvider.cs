namespace Telrovik.Shared
{
    using System.Security.Principal;

    /// <summary>
    /// Gibt Informationen über den aktuellen Benutzer heraus.
    /// </summary>
    public interface IUserContextProvider
    {
        /// <summary>
        /// Gibt die <see cref="IIdentity"/> zurück,
        /// die den aktuellen Benutzer identifiziert.
        /// </summary>
        IIdentity Identity { get; }

        /// <summary>
        /// Ruft den Namen des Benutzers ab, unter dem die Programmausführung hinzukommt oder
        /// weiter imitiert wird.
        /// </summary>
        string CurrentUserName { get; }

        /// <summary>
        /// Ruft den Namen des an der Anwendung angemeldeten Benutzers ab.
        /// </summary>
        string RealUserName { get; }

        /// <summary>
        /// Zeigt an, ob eine Imitation verwendet wird.
        /// </summary>
        bool IsRedirected { get; }

        /// <summary>
        /// Zeigt an, ob der Client an der Anwendung angemeldet ist.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Konfiguriert den Client so, dass er sich unter dem Namen des angegebenen Benutzers ausgibt.
        /// </summary>
        /// <param name="from">Benutzername, der imitiert wird.</param>
        /// <param name="to">Benutzername, für den eine Imitation gefordert wird.</param>
        void AddRedirection(string from, string to);

        /// <summary>
        /// Konfiguriert den Client so, dass er sich unter dem Namen des angegebenen Benutzers ausgibt. 
        /// </summary>
        /// <param name="to">Benutzername, für den eine Imitation gefordert wird.</param>
        void AddRedirection(string to);

        /// <summary>
        /// Deaktiviert eine Imitation für den angegebenen Benutzernamen, eine weitere Namensimitation
        /// kann wirksam werden, wenn diese geladen wird.
        /// </summary>
        /// <param name="from">Benutzername, für den ein aktuell registrierte Imitation aufgehoben wird.</param>
        /// <returns>Flag, das anzeigt, ob die Imitation aufgehoben werden konnte.</returns>
        bool RemoveRedirection(string from);

        /// <summary>
        /// Deaktiviert eine Imitation für den aktuellen Benutzernamen, eine weitere Namensimitation
        /// kann wirksam werden, wenn diese geladen wird.
        /// </summary>
        /// <returns>Flag, das anzeigt, ob die Imitation aufgehoben werden konnte.</returns>
        bool RemoveRedirection();
    }
}
