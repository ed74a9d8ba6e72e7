using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Interfaces
{
    /// <summary>
    /// Entity with a responsible person and an optional deputy, both of whom may write it.
    /// </summary>
    public interface IResponsible
    {
        int VerantwortlicherId { get; set; }

        Person Verantwortlicher { get; set; }

        int? StellvertreterId { get; set; }

        Person Stellvertreter { get; set; }
    }
}
