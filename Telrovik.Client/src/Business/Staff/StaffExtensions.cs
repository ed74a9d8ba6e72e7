/*
 * Converts a logged-in person into the list DTO by copying its id, writability, name, title and PN
 * fields.
 */
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.Client.Business.Staff
{
    static class StaffExtensions
    {
        public static PersonListDto AsPersonListDto(this LoginPersonDto person)
        {
            // Members not set here keep their defaults, and a null person throws on the first
            // property read.
            return new PersonListDto()
            {
                Id = person.Id,
                IsWritable = person.IsWritable,
                Nachname = person.Nachname,
                PN = person.PN,
                Titel = person.Titel,
                Vorname = person.Vorname
            };
        }
    }
}
