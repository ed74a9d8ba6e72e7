/*
 * Holds the preview fields of a cost type as properties, each backed by a private field. Every
 * setter returns early when the new value equals the stored one; otherwise it writes the field and
 * raises a change notification carrying the property's name. Strings compare ordinally, bools and
 * enums with ==, and DTO references through object.Equals. Display attributes place most
 * properties in the Steuerung or Beschreibung groups, and the class runs no cross-field
 * validation, so any combination of values can be stored.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Shared;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;

namespace Telrovik.BusinessObjects.Business.Kostenart
{
    /// <summary>
    /// Read-only preview of a cost type. MetadataType points at KostenartListDto to share its
    /// annotations, and KostenartDto in turn draws its display attributes from this class.
    /// </summary>
    [MetadataType(typeof(KostenartListDto))]
    [Serializable]
    public class KostenartPreviewDto : KostenartPreviewBaseDto, ISearchableKostenart, IBusinessBaseBebuchbarDto
    {
        #region specific properties

        /// <summary>
        /// These members repeat the ones in KostenartDto with their own Display attributes, because
        /// the two classes do not inherit from each other. A change to a field here has to be made
        /// there too.
        /// </summary>
        private bool artikelplanung;
        /// <summary>
        /// Order values set the sequence within the Steuerung group: Bilanzposition 1,
        /// AlternativeBilanzposition 2, Steuerschlüssel 3, Kostenträgerrelevanz 4, Rechnungseingang
        /// 7, this one 9, ZentralePlanung 10, Verteilung 12, Saisonkurve 13.
        /// </summary>
        [Display(GroupName = DisplayGroups.Steuerung, Name = "Planung über Artikel", Order = 9)]
        [RequiredModule(LicenseModule.Controlling)]
        public bool Artikelplanung
        {
            get => artikelplanung;
            set
            {
                // Assigning the value already held raises no notification, so listeners only hear
                // about real changes.
                if (artikelplanung == value)
                    return;

                // The field is written before the notification, so a handler that reads the
                // property gets the new value.
                artikelplanung = value;
                OnPropertyChanged(nameof(Artikelplanung));
            }
        }

        private string beispiele;
        /// <summary>
        /// Beispiele and Kostenstellen form the Beschreibung group, at orders 2 and 3.
        /// </summary>
        [DataType(DataType.MultilineText)]
        [Display(GroupName = DisplayGroups.Beschreibung, Name = "Beispiele", Order = 2)]
        public string Beispiele
        {
            get => beispiele;
            set
            {
                // Ordinal comparison: "Miete" replaced by "miete" counts as a change and notifies,
                // and replacing null with an empty string notifies as well.
                if (string.Equals(beispiele, value, StringComparison.Ordinal))
                    return;
                beispiele = value;
                OnPropertyChanged(nameof(Beispiele));
            }
        }

        private Kostenträgerrelevanz kostenträgerrelevanz;
        [Required]
        [Display(GroupName = DisplayGroups.Steuerung, Name = "Kostenträgerrelevanz", Order = 4)]
        public Kostenträgerrelevanz Kostenträgerrelevanz
        {
            get => kostenträgerrelevanz;
            set
            {
                if (kostenträgerrelevanz == value)
                    return;

                kostenträgerrelevanz = value;
                OnPropertyChanged(nameof(Kostenträgerrelevanz));
            }
        }

        private string kostenstellen;
        [DataType(DataType.MultilineText)]
        [Display(GroupName = DisplayGroups.Beschreibung, Name = "Kostenstellen", Order = 3)]
        public string Kostenstellen
        {
            get => kostenstellen;
            set
            {
                if (string.Equals(kostenstellen, value, StringComparison.Ordinal))
                    return;
                kostenstellen = value;
                OnPropertyChanged(nameof(Kostenstellen));
            }
        }

        private bool zentralePlanung;
        [Display(GroupName = DisplayGroups.Steuerung, Name = "Zentrale Planung", Order = 10)]
        [RequiredModule(LicenseModule.Controlling)]
        public bool ZentralePlanung
        {
            get => zentralePlanung;
            set
            {
                if (zentralePlanung == value)
                    return;

                zentralePlanung = value;
                OnPropertyChanged(nameof(ZentralePlanung));
            }
        }

        private Verteilung verteilung;
        /// <summary>
        /// Orders 12 and 13 put Verteilung and Saisonkurve next to each other at the end of the
        /// Steuerung group.
        /// </summary>
        [Display(GroupName = DisplayGroups.Steuerung, Name = "Verteilung", Description = "Verteilung im Plan", Order = 12)]
        public Verteilung Verteilung
        {
            get => verteilung;
            set
            {
                // Unlike KostenartDto, this setter does not clear Saisonkurve, so a preview can
                // hold a curve together with a different distribution.
                if (verteilung == value)
                    return;

                verteilung = value;
                OnPropertyChanged(nameof(Verteilung));
            }
        }

        private SaisonkurveListDto saisonkurve;
        [Display(GroupName = DisplayGroups.Steuerung, Name = "Saisonkurve", Order = 13)]
        public SaisonkurveListDto Saisonkurve
        {
            get => saisonkurve;
            set
            {
                // When both values are null this returns early. Otherwise SaisonkurveListDto's
                // Equals decides, so an equal but separate instance is not stored.
                if (Equals(saisonkurve, value))
                    return;

                saisonkurve = value;
                OnPropertyChanged(nameof(Saisonkurve));
            }
        }

        private bool rechnungseingang;
        [Display(GroupName = DisplayGroups.Steuerung, Order = 7)]
        [RequiredModule(LicenseModule.Rechnung, false)]
        public bool Rechnungseingang
        {
            get => rechnungseingang;
            set
            {
                if (rechnungseingang == value)
                    return;

                rechnungseingang = value;
                OnPropertyChanged(nameof(Rechnungseingang));
            }
        }

        /// <summary>
        /// Together with the other Required differences, a preview with a null position stays
        /// valid, while KostenartDto rejects the same data.
        /// </summary>
        private BilanzpositionListDto bilanzposition;
        /// <summary>
        /// Not marked Required here, unlike in KostenartDto, so a preview without a balance-sheet
        /// position is accepted.
        /// </summary>
        [Display(GroupName = DisplayGroups.Steuerung, Name = "Bilanzposition", Order = 1)]
        public BilanzpositionListDto Bilanzposition
        {
            get => bilanzposition;
            set
            {
                if (Equals(bilanzposition, value))
                    return;

                bilanzposition = value;
                OnPropertyChanged(nameof(Bilanzposition));
            }
        }

        private BilanzpositionListDto alternativeBilanzposition;
        [Display(GroupName = DisplayGroups.Steuerung, Name = "Alternative Bilanzposition", Order = 2)]
        public BilanzpositionListDto AlternativeBilanzposition
        {
            get => alternativeBilanzposition;
            set
            {
                if (Equals(alternativeBilanzposition, value))
                    return;
                // Nothing here compares this position with Bilanzposition; the Seite and Gruppe
                // pairing rules exist only in KostenartDto.Validate.
                alternativeBilanzposition = value;
                OnPropertyChanged(nameof(AlternativeBilanzposition));
            }
        }

        private string abgrenzung;
        /// <summary>
        /// Abgrenzung and Hinweise have no Display attribute in this class, whereas KostenartDto
        /// gives them display settings in the Details group.
        /// </summary>
        public string Abgrenzung
        {
            get => abgrenzung;
            set
            {
                if (string.Equals(abgrenzung, value, StringComparison.Ordinal))
                    return;
                abgrenzung = value;
                OnPropertyChanged(nameof(Abgrenzung));
            }
        }

        private string hinweise;
        public string Hinweise
        {
            get => hinweise;
            set
            {
                if (string.Equals(hinweise, value, StringComparison.Ordinal))
                    return;
                hinweise = value;
                OnPropertyChanged(nameof(Hinweise));
            }
        }

        /// <summary>
        /// This class does not implement IValidatableObject, so a Netto tax key is accepted here;
        /// only KostenartDto.Validate rejects that type.
        /// </summary>
        private SteuerschlüsselDto steuerschlüssel;
        [RequiredModule(LicenseModule.Rechnung)]
        [Display(Order = 3, GroupName = DisplayGroups.Steuerung)]
        public SteuerschlüsselDto Steuerschlüssel
        {
            get => steuerschlüssel;
            set
            {
                if (Equals(steuerschlüssel, value))
                    return;
                steuerschlüssel = value;
                OnPropertyChanged(nameof(Steuerschlüssel));
            }
        }
        #endregion
    }
}
