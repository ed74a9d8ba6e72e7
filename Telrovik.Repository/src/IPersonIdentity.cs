namespace Telrovik.Repository
{
    using DataModels.Staff;
    using System.Security.Principal;

    /// <summary>
    /// Ein Standallonebenutzer, der eine Person darstellt und keine Security-Informationen benötigt.
    /// </summary>
    public interface IPersonIdentity : IIdentity
    {

        /// <summary>
        /// Importerte Benutzerinformationen
        /// </summary>
        Person Person { get; }
    }
}
