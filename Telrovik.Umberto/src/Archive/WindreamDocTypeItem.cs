/*
 * The base row type for doc-type editor lists; its change flag is cleared by
 * WindreamDocTypeBase.ResetIsChanged.
 */
using PropertyChanged;
using Telrovik.Umberto.Common;

namespace Telrovik.Umberto.Archive
{
    [AddINotifyPropertyChangedInterface]
    internal class WindreamDocTypeItem : ViewModel
    {
        #region Public properties

        public bool IsChanged { get; set; }

        #endregion
    }
}
