/*
 * Holds the editable master data of a cost type as a change-notifying object that can also
 * validate itself. Each setter compares the new value with the stored one and returns early when
 * they are equal, so OnPropertyChanged is raised only on a real change. The Verteilung setter
 * clears Saisonkurve whenever the distribution is not Saisonkurve, which keeps the two in step.
 * Validate then checks rules across several properties: the sides and groups of the balance
 * position and its alternative, Verteilung against Saisonkurve, and the type of the tax key.
 */
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Artikel;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.BusinessObjects.Business.Kostenart
{
    /// <summary>
    /// When the object goes through the DataAnnotations Validator, Validate runs only after the
    /// attribute checks such as Required have passed.
    /// </summary>
    [MetadataType(typeof(KostenartPreviewDto))]
    [Serializable]
    public class KostenartDto : KostenartBaseDto, IValidatableObject, IBusinessBaseBebuchbarDto
    {
        #region specific properties

        private string abgrenzung;
        [DataType(DataType.MultilineText)]
        [Display(GroupName = DisplayGroups.Details, Name = "Abgrenzung", Order = 1)]
        public string Abgrenzung
        {
            get => abgrenzung;
            set
            {
                // The comparison is ordinal, so a change of letter case counts as a change, and so
                // does a change between null and an empty string.
                if (string.Equals(abgrenzung, value, StringComparison.Ordinal))
                    return;
                abgrenzung = value;
                OnPropertyChanged(nameof(Abgrenzung));
            }
        }

        private string hinweise;
        [DataType(DataType.MultilineText)]
        [Display(GroupName = DisplayGroups.Details, Name = "Hinweise", Order = 3)]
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

        private string defaultBuchungstext;
        public string DefaultBuchungstext
        {
            get => defaultBuchungstext;
            set
            {
                if (string.Equals(defaultBuchungstext, value, StringComparison.Ordinal))
                    return;
                defaultBuchungstext = value;
                OnPropertyChanged(nameof(DefaultBuchungstext));
            }
        }

        private BilanzpositionListDto bilanzposition;
        /// <summary>
        /// Required rejects only null here; Validate still guards against null because it can be
        /// called on its own.
        /// </summary>
        [Required]
        [Display(GroupName = DisplayGroups.Stammdaten, Name = "Bilanzposition", Order = 2)]
        public BilanzpositionListDto Bilanzposition
        {
            get => bilanzposition;
            set
            {
                // The static object.Equals ignores a repeated assignment of the same instance or
                // of null; whether two distinct instances count as equal depends on the Equals of
                // their type.
                if (Equals(bilanzposition, value))
                    return;

                bilanzposition = value;
                OnPropertyChanged(nameof(Bilanzposition));
            }
        }

        private BilanzpositionListDto alternativeBilanzposition;
        [Display(GroupName = DisplayGroups.Stammdaten, Name = "Bilanzposition (alt.)", Order = 3)]
        public BilanzpositionListDto AlternativeBilanzposition
        {
            get => alternativeBilanzposition;
            set
            {
                if (Equals(alternativeBilanzposition, value))
                    return;
                alternativeBilanzposition = value;
                OnPropertyChanged(nameof(AlternativeBilanzposition));
            }
        }

        private IEnumerable<ArtikelListDto> aktiveArtikel;
        [Display(GroupName = DisplayGroups.Artikel, Name = "Artikel", Order = 0)]
        [ReadOnly(true)]
        [RequiredModule(LicenseModule.Controlling)]
        public IEnumerable<ArtikelListDto> AktiveArtikel
        {
            get => aktiveArtikel;
            set
            {
                // For sequences this compares the collection objects, not their elements, unless
                // the concrete collection overrides Equals, so a new collection with the same
                // items still raises a notification.
                if (Equals(aktiveArtikel, value))
                    return;
                aktiveArtikel = value;
                OnPropertyChanged(nameof(AktiveArtikel));
            }
        }

        private IEnumerable<FinanzpositionszuordnungFinanzpositionDto> finanzpositionszuordnungen;
        [Display(GroupName = "Zugeordnete Finanzpositionen")]
        [ReadOnly(true)]
        public IEnumerable<FinanzpositionszuordnungFinanzpositionDto> Finanzpositionszuordnungen
        {
            get => finanzpositionszuordnungen;
            set
            {
                if (Equals(finanzpositionszuordnungen, value))
                    return;
                finanzpositionszuordnungen = value;
                OnPropertyChanged(nameof(Finanzpositionszuordnungen));
            }
        }

        private SteuerschlüsselDto steuerschlüssel;
        [Display(Order = 4, GroupName = DisplayGroups.Stammdaten)]
        [RequiredModule(LicenseModule.Rechnung)]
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

        private bool artikelplanung;
        [RequiredModule(LicenseModule.Controlling)]
        public bool Artikelplanung
        {
            get => artikelplanung;
            set
            {
                if (artikelplanung == value)
                    return;

                artikelplanung = value;
                OnPropertyChanged(nameof(Artikelplanung));
            }
        }

        private string beispiele;
        public string Beispiele
        {
            get => beispiele;
            set
            {
                if (string.Equals(beispiele, value, StringComparison.Ordinal))
                    return;
                beispiele = value;
                OnPropertyChanged(nameof(Beispiele));
            }
        }

        private Kostenträgerrelevanz kostenträgerrelevanz;
        /// <summary>
        /// Required never fails on an enum because a value type is never null, so the default value
        /// passes this check.
        /// </summary>
        [Required]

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
        /// Required never fails on an enum for the same reason, so a default value is accepted here
        /// too.
        /// </summary>
        [Required]
        public Verteilung Verteilung
        {
            get => verteilung;
            set
            {
                if (verteilung == value)
                    return;

                verteilung = value;
                OnPropertyChanged(nameof(Verteilung));
                OnPropertyChanged();
                // The Verteilung notifications are raised before the curve is cleared, so
                // listeners reacting to Verteilung still see the old Saisonkurve; its own
                // notification follows from the Saisonkurve setter.
                if (value != Verteilung.Saisonkurve)
                    Saisonkurve = null;
            }
        }

        private SaisonkurveListDto saisonkurve;
        /// <summary>
        /// This setter does not check Verteilung, so a curve can be assigned while another
        /// distribution is selected; Validate reports that case.
        /// </summary>
        public SaisonkurveListDto Saisonkurve
        {
            get => saisonkurve;
            set
            {
                if (Equals(saisonkurve, value))
                    return;

                saisonkurve = value;
                OnPropertyChanged(nameof(Saisonkurve));
            }
        }

        private bool rechnungseingang;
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
        /// This is an iterator, so the checks run lazily while the caller enumerates. Every check
        /// is independent, so one object can yield several results.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // The check is skipped when either position is null. It compares only the Seite
            // values, for example two positions that are both on the Soll side.
            if (Bilanzposition != null && AlternativeBilanzposition != null &&
                Bilanzposition.Seite == AlternativeBilanzposition.Seite)
            {
                yield return new ValidationResult(
                    "Bilanzposition und alternative Bilanzposition müssen auf verschiedenen Seiten (Soll/Haben) sein.",
                    new[] { nameof(Bilanzposition), nameof(AlternativeBilanzposition) });
            }

            // Example: Verteilung set to Saisonkurve with no curve chosen yields the second
            // message. A curve assigned after switching to another distribution yields the first.
            if (Verteilung != Verteilung.Saisonkurve && Saisonkurve != null)
            {
                yield return new ValidationResult(
                    "Es wurde eine Saisonkurve festgelegt, obwohl die Verteilung nicht auf Saisonkurve gestellt ist.",
                    new[] { nameof(Verteilung), nameof(Saisonkurve) });
            }
            else if (Verteilung == Verteilung.Saisonkurve && Saisonkurve == null)
            {
                yield return new ValidationResult(
                    "Es wurde keine Saisonkurve festgelegt, obwohl die Verteilung auf Saisonkurve gestellt ist.",
                    new[] { nameof(Verteilung), nameof(Saisonkurve) });
            }

            // Aktiva requires an alternative in Passiva, Passiva requires one in Aktiva, and GuV
            // requires GuV; any other group of Bilanzposition is not checked. Example: Aktiva with
            // an Aktiva alternative yields the Passiva message.
            if (Bilanzposition != null && AlternativeBilanzposition != null)
            {
                if (Bilanzposition.Gruppe == BilanzpositionListBaseDto.Bilanzgruppe.Aktiva &&
                    AlternativeBilanzposition.Gruppe != BilanzpositionListBaseDto.Bilanzgruppe.Passiva)
                {
                    yield return new ValidationResult(
                        "Die alternative Bilanzposition muss die Gruppe Passiva haben, weil die Bilanzposition die Gruppe Aktiva hat.",
                        new[] { nameof(AlternativeBilanzposition) });
                }
                if (Bilanzposition.Gruppe == BilanzpositionListBaseDto.Bilanzgruppe.Passiva &&
                    AlternativeBilanzposition.Gruppe != BilanzpositionListBaseDto.Bilanzgruppe.Aktiva)
                {
                    yield return new ValidationResult(
                        "Die alternative Bilanzposition muss die Gruppe Aktiva haben, weil die Bilanzposition die Gruppe Passiva hat.",
                        new[] { nameof(AlternativeBilanzposition) });
                }
                if (Bilanzposition.Gruppe == BilanzpositionListBaseDto.Bilanzgruppe.GuV &&
                    AlternativeBilanzposition.Gruppe != BilanzpositionListBaseDto.Bilanzgruppe.GuV)
                {
                    yield return new ValidationResult(
                        "Die alternative Bilanzposition muss die Gruppe GuV haben, weil die Bilanzposition die Gruppe GuV hat.",
                        new[] { nameof(AlternativeBilanzposition) });
                }
            }

            // With no tax key, the null-conditional gives null, which never equals Netto, so
            // nothing is reported.
            if (Steuerschlüssel?.Typ == Steuertyp.Netto)
            {
                yield return new ValidationResult(
                    $"Für Kostenarten kann kein Netto-Steuerschlüssel ohne Vorsteuerabzug hinterlegt werden. Bitte wählen Sie einen Steuerschlüssel mit Vorsteuerabzug aus.",
                    new[] { nameof(Steuerschlüssel) });
            }
        }
        #endregion
    }
}
