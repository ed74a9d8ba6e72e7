/*
 * Dialog view model for creating or editing a comment column. It extends the shared column
 * selector with one extra flag, IsBemerkung. The editing constructor copies the flag from an
 * existing definition. ApplyColumnDefinition writes it back after the base class has copied its
 * own settings.
 */
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Pivot;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Utils;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.KommentarColumn
{
    [CorrespondingView(typeof(KommentarColumnSelectorWindow))]
    [Presentation.Windows.HelpPage("Kommentarspalte")]
    class KommentarColumnSelector : BasisColumnSelector<KommentarColumnDefinition>
    {
        /// <summary>
        /// This constructor is for a new column and refreshes the header once. The editing
        /// constructor leaves the header to the base class.
        /// </summary>
        public KommentarColumnSelector(int systemYear, bool editMode = false) : base(systemYear, editMode)
        {
            UpdateHeader();
        }

        public KommentarColumnSelector(int systemYear, KommentarColumnDefinition columnDefinition) : base(systemYear, columnDefinition)
        {
            IsBemerkung = columnDefinition.IsBemerkung;
        }

        private bool isBemerkung;
        public bool IsBemerkung
        {
            get { return isBemerkung; }
            set
            {
                // The change event is raised only when the value really changes.
                if(isBemerkung == value) return;
                isBemerkung = value;
                OnPropertyChanged();
            }
        }



        public override void ApplyColumnDefinition(KommentarColumnDefinition columnDefinition)
        {
            base.ApplyColumnDefinition(columnDefinition);
            // The base settings are applied first, then the flag is added, so the definition ends
            // up holding both.
            columnDefinition.IsBemerkung = IsBemerkung;
        }
    }
}
