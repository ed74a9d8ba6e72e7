/*
 * Checkable filter entry for one check, identified by an integer id with a fixed display label. It
 * raises a change notification only when the checked state actually changes.
 */
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Rechnung
{
    public class PrüfungFilterMenuItem : ViewModel
    {
        public PrüfungFilterMenuItem(string displayName, int prüfungInfoId)
        {
            this.DisplayName = displayName;
            this.PrüfungInfoId = prüfungInfoId;
        }

        private bool _isChecked;

        /// <summary>
        /// Virtual so a derived entry can react to or redirect check changes.
        /// </summary>
        public virtual bool IsChecked
        {
            get => this._isChecked;
            set
            {
                if (this._isChecked == value)
                    return;

                this._isChecked = value;
                OnPropertyChanged(nameof(this.IsChecked));
            }
        }

        public string DisplayName { get; }

        public int PrüfungInfoId { get; }
    }
}
