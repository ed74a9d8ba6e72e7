/*
 * A field row that pairs a search field with the Id it maps to in the Fields dictionary of its
 * document type.
 */
using PropertyChanged;
using Telrovik.Archives.Windream;

namespace Telrovik.Umberto.Archive
{
    [AddINotifyPropertyChangedInterface]
    internal class WindreamDocTypeField : WindreamDocTypeItem
    {
        #region Public properties

        public WindreamSearchField Field { get; set; }

        public string Id { get; set; }

        #endregion
    }
}
