using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// Object with a responsible person and an optional deputy.
    /// </summary>
    public interface IResponsible
    {
        PersonListDto Verantwortlicher { get; set; }
        PersonListDto Stellvertreter { get; set; }
    }
}
