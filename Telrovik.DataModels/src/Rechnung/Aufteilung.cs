/*
 * Models one split line of an invoice, keyed together with its Rechnung and carrying an amount,
 * cost accounting assignments, a tax key, tags and audit results. Validate checks the booking
 * rules of a split that is not deleted: tag scope, locked or closed assignment targets, Kostenart
 * flags, and whether the tax keys fit the invoice's net or gross mode and the Kostenträger's
 * taxability. Several tax checks end validation at the first mismatch, so later rules are only
 * reported once the earlier ones pass. AufteilungConfiguration maps the tags many-to-many and ties
 * each result to its required split.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using System.Linq;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Rechnung
{
    public class Aufteilung : Minimal, IValidatableObject, IHasTags, IKeepsHistory, IHasKostenart, IHasKostenstelle, IHasKostenträger, IHasProjekt
    {
        public string Buchungstext { get; set; }

        [RequiredForWorkflow(AllowDefaultValue = false)]
        public decimal Betrag { get; set; }

        public string Notiz { get; set; }

        /// <summary>
        /// RechnungId is the second key column, so a split is identified within its invoice;
        /// Aufteilungsprüfungsergebnis refers to a split by the pair AufteilungId and
        /// AufteilungRechnungId.
        /// </summary>
        [Key]
        [ForeignKey("Rechnung")]
        [Column(Order = 2)]
        public int RechnungId { get; set; }
        public virtual Rechnung Rechnung { get; set; }

        [RequiredForWorkflow("Kostenart")]
        public int? KostenartId { get; set; }

        [RequiredForWorkflow("Kostenart")]
        public virtual Kostenart Kostenart { get; set; }

        [RequiredForWorkflow("Kostenstelle")]
        public int? KostenstelleId { get; set; }

        [RequiredForWorkflow("Kostenstelle")]
        public virtual Kostenstelle Kostenstelle { get; set; }

        public int? KostenträgerId { get; set; }
        public virtual Kostenträger Kostenträger { get; set; }

        public int? ProjektId { get; set; }
        public virtual Projekt Projekt { get; set; }

        public int? SteuerschlüsselId { get; set; }
        public virtual Steuerschlüssel Steuerschlüssel { get; set; }

        public int? VerantwortlicherId { get; set; }
        public virtual Person Verantwortlicher { get; set; }

        public int? IstbuchungId { get; set; }
        public virtual Istbuchung Istbuchung { get; set; }

        public virtual HashSet<Tag> Tags { get; set; }
        public virtual ICollection<Aufteilungsprüfungsergebnis> Ergebnisse { get; set; }

        public bool IsDeleted { get; set; }
        public int? EntityHistoryId { get; set; }
        public virtual Historization.EntityHistory EntityHistory { get; set; }

        public DateTime? WeitergabeDatum { get; set; }
        public string WeitergabeKommentar { get; set; }

        /// <summary>
        /// Yields every rule violation found, each naming the members involved, and nothing for
        /// deleted splits. A yield break skips all later checks, so a split may show only part of
        /// its errors until the earlier ones are fixed.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (!IsDeleted)
            {
                if (Tags != null)
                {
                    // Gives one result per tag whose Scope lacks the Aufteilung flag, so two wrong
                    // tags give two results.
                    foreach (var t in Tags.Where(t => !t.Scope.HasFlag(TagScope.Aufteilung)))
                    {
                        yield return new ValidationResult($"Der Tag {t} darf nicht für Aufteilungen verwendet werden.", new[] { nameof(Tags) });
                    }
                }

                if (Kostenträger != null)
                {
                    if (Kostenträger.Buchungssperre)
                    {
                        yield return new ValidationResult($"Der Kostenträger {Kostenträger} ist für Buchungen gesperrt.", new[] { nameof(Kostenträger) });
                    }
                }

                if (Kostenart != null)
                {
                    if (!Kostenart.Rechnungseingang)
                    {
                        yield return new ValidationResult($"Die Kostenart {Kostenart} ist nicht für den Rechnungseingang aktiv.", new[] { nameof(Kostenart) });
                    }

                    if (Kostenart.Artikelplanung)
                    {
                        yield return new ValidationResult($"Die Kostenart {Kostenart} wird über Artikel beplant.", new[] { nameof(Kostenart) });
                    }

                    // Erforderlich demands a Kostenträger and Auswahl_nicht_erlaubt forbids one;
                    // any other relevance accepts both.
                    if (Kostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.Erforderlich && Kostenträger == null)
                    {
                        yield return new ValidationResult("Für die Kostenart ist ein Kostenträger erforderlich.", new[] { nameof(Kostenträger) });
                    }
                    else if (Kostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.Auswahl_nicht_erlaubt && Kostenträger != null)
                    {
                        yield return new ValidationResult("Für die Kostenart darf kein Kostenträger angegeben sein.", new[] { nameof(Kostenträger) });
                    }
                }

                if (Kostenstelle != null && Kostenstelle.Buchungssperre)
                {
                    yield return new ValidationResult($"Die Kostenstelle {Kostenstelle} ist für Buchungen gesperrt.", new[] { nameof(Kostenstelle) });
                }

                if (Projekt != null && Projekt.Abgeschlossen)
                {
                    yield return new ValidationResult($"Das Projekt {Projekt} ist bereits abgeschlossen.", new[] { nameof(Projekt) });
                }

                // The tax key preset on the Kostenart must fit the invoice: a net invoice accepts
                // Netto or NettoVSt, a gross invoice only Brutto. These checks read
                // Rechnung.IsNetto, so the invoice must be loaded whenever a tax key is involved.
                if (Kostenart?.Steuerschlüssel != null)
                {
                    if (Rechnung.IsNetto && Kostenart.Steuerschlüssel.Typ != Steuertyp.Netto && Kostenart.Steuerschlüssel.Typ != Steuertyp.NettoVSt)
                    {
                        yield return new ValidationResult("Die angegebene Kostenart legt einen Steuerschlüssel für Bruttorechnungen fest und kann daher nicht in einer Nettorechnung verwendet werden.",
                            new[] { nameof(Kostenart) });
                        // Validation stops here because the remaining tax checks assume the
                        // Kostenart key matches the invoice mode.
                        yield break;
                    }

                    if (!Rechnung.IsNetto && Kostenart.Steuerschlüssel.Typ != Steuertyp.Brutto)
                    {
                        yield return new ValidationResult("Die angegebene Kostenart legt einen Steuerschlüssel für Nettorechnungen fest und kann daher nicht in einer Bruttorechnung verwendet werden.",
                            new[] { nameof(Kostenart) });
                        yield break;
                    }
                }

                if (Steuerschlüssel != null)
                {
                    // A deleted key is reported but does not stop validation.
                    if (Steuerschlüssel.IsDeleted)
                    {
                        yield return new ValidationResult("Der Steuerschlüssel darf nicht gelöscht sein.", new[] { nameof(Steuerschlüssel) });
                    }

                    // This is the same mode rule as for the Kostenart key. After both checks the
                    // key is Netto or NettoVSt in a net invoice and Brutto in a gross one.
                    if (Rechnung.IsNetto && Steuerschlüssel.Typ != Steuertyp.Netto && Steuerschlüssel.Typ != Steuertyp.NettoVSt)
                    {
                        yield return new ValidationResult("In einer Nettorechnung können nur Netto-Steuerschlüssel mit oder ohne Vorsteuerabzug verwendet werden.", new[] { nameof(Steuerschlüssel) });
                        yield break;
                    }

                    if (!Rechnung.IsNetto && Steuerschlüssel.Typ != Steuertyp.Brutto)
                    {
                        yield return new ValidationResult("In einer Bruttorechnung können nur der Brutto-Steuerschlüssel oder keiner verwendet werden.", new[] { nameof(Steuerschlüssel) });
                        yield break;
                    }

                    if (Kostenträger != null)
                    {
                        if (Rechnung.IsNetto)
                        {
                            // In a net invoice a taxable Kostenträger requires Netto and a
                            // non-taxable one requires NettoVSt. Example: a non-taxable
                            // Kostenträger with a Netto key builds the message "Da der
                            // Kostenträger nicht steuerbar ist, ... ohne Vorsteuerabzug ...".
                            if (Steuerschlüssel.Typ != (Kostenträger.Leistungstyp.IsSteuerbar ? Steuertyp.Netto : Steuertyp.NettoVSt))
                            {
                                yield return new ValidationResult(
                                    "Da der Kostenträger " + (!Kostenträger.Leistungstyp.IsSteuerbar ? "nicht " : "") + "steuerbar ist,"
                                    + " dürfen nur Netto-Steuerschlüssel " + (Kostenträger.Leistungstyp.IsSteuerbar ? "mit" : "ohne") + " Vorsteuerabzug verwendet werden.",
                                    new[] { nameof(Kostenträger), nameof(Steuerschlüssel) });
                                yield break;
                            }
                        }

                        // In a gross invoice the key is Brutto by now, and a non-taxable
                        // Kostenträger allows no key at all.
                        if (!Rechnung.IsNetto && !Kostenträger.Leistungstyp.IsSteuerbar)
                        {
                            yield return new ValidationResult("Der Kostenträger ist nicht steuerbar, es wurde aber ein Steuerschlüssel angegeben.",
                                new[] { nameof(Kostenträger), nameof(Steuerschlüssel) });
                            yield break;
                        }
                    }

                    // A non-taxable Kostenträger in a net invoice has already been forced to
                    // NettoVSt, so this branch is reached with a Netto key only when no
                    // Kostenträger is set.
                    if (Kostenart?.Steuerschlüssel != null && Rechnung.IsNetto && (Kostenträger == null || !Kostenträger.Leistungstyp.IsSteuerbar)
                        && Steuerschlüssel.Typ == Steuertyp.Netto)
                    {
                        // Equal rates accept the key and end validation. This skips the final Id
                        // comparison below, which would fail whenever the two keys are distinct
                        // entities with the same rate.
                        if (Steuerschlüssel.Steuersatz == Kostenart.Steuerschlüssel.Steuersatz)
                        {
                            yield break;
                        }

                        // The rates differ. The P0 format prints the Kostenart rate as a whole
                        // percentage, e.g. a Steuersatz of 0.19 appears as 19 %.
                        yield return new ValidationResult(
                            $"Für die Kostenart ist ein Netto-Steuerschlüssel mit Vorsteuerabzug mit {Kostenart.Steuerschlüssel.Steuersatz:P0} hinterlegt."
                            + " Es muss ein entsprechender Steuerschlüssel ohne Vorsteuerabzug mit dem gleichen Steuersatz angegeben werden.",
                            new[] { nameof(Kostenträger), nameof(Steuerschlüssel) });
                        yield break;
                    }
                }
                else if (Rechnung?.IsNetto ?? false)
                {
                    yield return new ValidationResult("In einer Nettorechnung muss ein Netto-Steuerschlüssel angegeben werden.", new[] { nameof(Steuerschlüssel) });
                    yield break;
                }

                // This applies only without a Kostenträger or with a taxable one. A key preset on
                // the Kostenart must be the very key chosen, compared by Id. A missing split key
                // compares as null and also fails, e.g. a gross invoice whose Kostenart presets a
                // Brutto key while the split has none.
                if (Kostenträger == null || Kostenträger.Leistungstyp.IsSteuerbar)
                {
                    if (Kostenart?.Steuerschlüssel != null && Kostenart.Steuerschlüssel.Id != Steuerschlüssel?.Id)
                    {
                        yield return new ValidationResult("Für die Kostenart ist ein Steuerschlüssel hinterlegt, dieser wurde jedoch nicht angegeben.", new[] { nameof(Kostenart), nameof(Steuerschlüssel) });
                    }
                }
            }
        }
    }

    class AufteilungConfiguration : EntityTypeConfiguration<Aufteilung>
    {
        public AufteilungConfiguration()
        {
            // Tags map many-to-many with no navigation back from Tag.
            HasMany(o => o.Tags).WithMany();
            // Each result needs its split; the foreign key pair and the delete behaviour are set
            // in AufteilungsprüfungsergebnisConfiguration.
            HasMany(o => o.Ergebnisse).WithRequired(o => o.Aufteilung);
        }
    }
}
