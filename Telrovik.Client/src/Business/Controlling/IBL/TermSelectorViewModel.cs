using System;
using System.Windows.Input;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.IBL
{
    /// <summary>
    /// Month range of a list; the list reloads when the range is confirmed through
    /// SelectTermCommand.
    /// </summary>
    internal class TermSelectorViewModel : ViewModel
    {
        private DateTime termFrom;
        private DateTime termUntil;

        public TermSelectorViewModel()
        {
            SelectTermCommand = new RelayCommand(_ => TermSelected?.Invoke(this, EventArgs.Empty));
        }

        public event EventHandler TermSelected;

        public ICommand SelectTermCommand { get; }

        /// <summary>
        /// Moving the start past the end moves the end along, and the other way round.
        /// </summary>
        public DateTime TermFrom
        {
            get => termFrom;
            set
            {
                if (termFrom == value)
                    return;
                termFrom = value;
                OnPropertyChanged(nameof(TermFrom));
                if (termUntil < termFrom)
                    TermUntil = termFrom;
            }
        }

        public DateTime TermUntil
        {
            get => termUntil;
            set
            {
                if (termUntil == value)
                    return;
                termUntil = value;
                OnPropertyChanged(nameof(TermUntil));
                if (termFrom > termUntil)
                    TermFrom = termUntil;
            }
        }
    }
}
