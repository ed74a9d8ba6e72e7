/*
 * Minimal DTO that carries a multiline description shown in the "Stammdaten" group. The setter
 * compares the text ordinally and notifies only on a real change, so setting the same text again,
 * or null again, raises no event.
 */
using System.ComponentModel.DataAnnotations;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
    internal class StornoDto : MinimalDto
    {
        private string _Beschreibung;

        [Display(Order = 1, GroupName = "Stammdaten", Name = "Beschreibung")]
        [DataType(DataType.MultilineText)]
        public string Beschreibung
        {
            get => _Beschreibung;
            set
            {
                if (string.Equals(_Beschreibung, value, System.StringComparison.Ordinal))
                    return;

                _Beschreibung = value;
                OnPropertyChanged();
            }
        }
    }
}
