using System;
using System.Linq;
using System.Windows.Controls;

namespace Telrovik.Client.Presentation.Controls
{
    /// <summary>
    /// Combo box whose entries are found by typing part of their text.
    /// </summary>
    public class SearchableComboBox : ComboBox
    {
        public SearchableComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = true;
            StaysOpenOnEdit = true;
        }

        /// <summary>
        /// Selects the entry whose text is the given one, or else the first entry containing it;
        /// without such an entry the text is kept as typed.
        /// </summary>
        public void SetText(string text)
        {
            object match = Items.Cast<object>().FirstOrDefault(i => string.Equals(i?.ToString(), text, StringComparison.CurrentCultureIgnoreCase))
                ?? Items.Cast<object>().FirstOrDefault(i => i?.ToString().IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
            if (match != null)
                SelectedItem = match;
            else
                Text = text;
        }
    }
}
