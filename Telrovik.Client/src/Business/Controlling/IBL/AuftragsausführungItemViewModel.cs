/*
 * One selectable execution row: an Anweisungsart, a checked flag, the server Id and an explanation
 * text, with each change raising PropertyChanged.
 */
using System;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.IBL
{
    class AuftragsausführungItemViewModel : ViewModel
    {
        private int id;

        private bool isChecked;

        private AnweisungsartDto ausführungsart;

        private string erläuterung;

        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                if (id == value)
                    return;

                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }

            set
            {
                if (isChecked == value)
                    return;

                isChecked = value;
                OnPropertyChanged(nameof(IsChecked));

                // Unchecking clears the explanation. Setting it to empty does not re-check the
                // row, because the Erläuterung setter ticks the row only for non-empty text.
                if (value == false)
                    Erläuterung = string.Empty;
            }
        }

        public AnweisungsartDto Ausführungsart
        {
            get
            {
                return ausführungsart;
            }

            set
            {
                if (Equals(ausführungsart, value))
                    return;

                ausführungsart = value;
                OnPropertyChanged(nameof(Ausführungsart));
            }
        }

        public string Erläuterung
        {
            get
            {
                return erläuterung;
            }

            set
            {
                // The comparison is ordinal, so a change in case alone still counts as a change
                // and raises a notification.
                if (string.Equals(erläuterung, value, StringComparison.Ordinal))
                    return;

                erläuterung = value;
                OnPropertyChanged(nameof(Erläuterung));

                // Typing any text ticks the row. Since IsChecked does not touch the text when it
                // becomes true, the two setters cannot call each other in a loop.
                if (! string.IsNullOrEmpty(value))
                    IsChecked = true;
            }
        }
    }
}
