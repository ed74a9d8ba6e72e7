/*
 * Wraps a person list entry together with an active flag. The constructor rejects a null person,
 * so Person is never null afterwards.
 */
using System;
using System.Windows.Media;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Business.Staff;

namespace Telrovik.Client.Business.Base
{
    class MitarbeiterItem
    {
        public MitarbeiterItem(PersonListDto person, bool isActive)
        {
            if (person == null) throw new ArgumentNullException("person");

            Person = person;
            IsActive = isActive;
        }

        public PersonListDto Person { get; }

        public bool IsActive { get; }

        public ImageSource Image
        {
            get
            {
                // Not cached: each read asks PersonPictureProvider again for the current person's
                // picture source.
                return PersonPictureProvider.GetPictureSource(Person);
            }
        }
    }
}
