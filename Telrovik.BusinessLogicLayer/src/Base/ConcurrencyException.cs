/*
 * Reports a save conflict, carrying when and by whom the object was last changed.
 */
using System;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessLogicLayer.Base
{
    [Serializable]
    public class ConcurrencyException : System.Exception
    {
        /// <summary>
        /// Formats the one timestamp twice, as short date and short time in the current culture;
        /// the person appears through its string form.
        /// </summary>
        public ConcurrencyException(DateTime modifiedAt, PersonListDto modifiedBy) : 
            base(string.Format("Beim Speichern ist ein Konflikt aufgetreten. Das Objekt wurde am {0:d} um {1:t} Uhr von {2} geändert.", modifiedAt, modifiedAt, modifiedBy))
        {
            this.ModifiedAt = modifiedAt;
            this.ModifiedBy = modifiedBy;
        }

        public DateTime ModifiedAt { get; set; }
        public PersonListDto ModifiedBy { get; set; }
    }
}
