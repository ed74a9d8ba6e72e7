/*
 * Defines an overview column showing a basis's plan comments. IsBemerkung selects whether the
 * Bemerkung or the Beschreibung text is shown. Its settings item stores the basis type and the
 * IsBemerkung choice, and the settings constructor restores both.
 */
using System;
using System.ComponentModel;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.KommentarColumn
{
    /// <summary>
    /// Column showing the plan comments of a basis, either their Beschreibung or their Bemerkung.
    /// </summary>
    [DisplayName("Kommentarspalte")]
    [DefaultHeader("Kommentar <Basis>")]
    [AvailableHeaderPlaceholders("<Basis>", "<Typ>", "<Jahr>")]
    internal class KommentarColumnDefinition : BasisColumnDefinition
    {
        private bool isBemerkung;

        public KommentarColumnDefinition()
        {
        }

        public KommentarColumnDefinition(ColumnKommentarDefinitionSettingsItem settingsItem) : base(settingsItem)
        {
            // Restores what GetSettingsItem saved, so a definition survives a save and load round
            // trip.
            BasisType = settingsItem.BasisType;
            IsBemerkung = settingsItem.IsBemerkung;
        }

        /// <summary>
        /// ControllingView binds the cell to Kommentar.Bemerkung when this is true, otherwise to
        /// Kommentar.Beschreibung.
        /// </summary>
        public bool IsBemerkung
        {
            get => isBemerkung;
            set
            {
                if (isBemerkung == value)
                    return;
                isBemerkung = value;
                OnPropertyChanged(nameof(IsBemerkung));
            }
        }

        public override ColumnDefinitionSettingsBaseItem GetSettingsItem() => new ColumnKommentarDefinitionSettingsItem
        {
            Id = Id,
            Header = Header,
            SystemYearOffset = SystemYearOffset,
            BasisType = BasisType,
            IsBemerkung = IsBemerkung
        };

        /// <summary>
        /// Comments are edited in place and link nowhere.
        /// </summary>
        public override Uri GetUri(int systemYear) => null;
    }
}
