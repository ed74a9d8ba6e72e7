/*
 * Turns one invoice, its active and deleted splits and its history into the typed report dataset
 * Rechnungslauf, table by table. Invoice and discount data are copied from the DTO. History items
 * become the Änderungen table, where a change's new value is read from the next change of the same
 * property or from the current DTO. Stored check results, restarts and events derived from the DTO
 * and history fill the Prüfungen table, and the splits fill Aufteilungen. Every table goes through
 * the local FillTable, which hands a sequence of anonymous objects to
 * ReportingDataSource.ObjectPropertyAdapter for the named table.
 */
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.DataModels.Rechnung;
using Telrovik.Reporting.Reports.Rechnung;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    internal class RechnungslaufDataSourceGenerator
    {
        /// <summary>
        /// Source of the stored check results read for the Prüfungen table; the constructor rejects
        /// null.
        /// </summary>
        private readonly Repository.PermissiveRepository<Prüfungsergebnis> ergebnisRepository;
        /// <summary>
        /// Resolves a check's display name and colour from its Id. It is not null-checked and is
        /// first dereferenced when a stored check result is projected.
        /// </summary>
        private readonly WorkflowDefinitionCache cache;

        public RechnungslaufDataSourceGenerator(Repository.PermissiveRepository<Prüfungsergebnis> ergebnisRepository, WorkflowDefinitionCache cache)
        {
            this.ergebnisRepository = ergebnisRepository ?? throw new ArgumentNullException(nameof(ergebnisRepository));
            this.cache = cache;
        }

        /// <summary>
        /// History keys greater than zero are split Ids; other keys refer to the invoice itself.
        /// Every split key must match exactly one entry in aufteilungen or deletedAufteilungen, and
        /// dto.CreatedAt must be set, since the discount deadlines and the scan entry read its
        /// Value.
        /// </summary>
        public Rechnungslauf GetRechnungslaufDataSource(RechnungDto dto, IEnumerable<AufteilungDto> aufteilungen, IEnumerable<AufteilungDto> deletedAufteilungen, IEnumerable<KeyValuePair<int, HistoryItemDto>> historyItems)
        {
            var xsd = new Rechnungslauf();

            // A one-row table. IsSepa is true only for PaymentMethod.Reimbursement, a missing
            // responsible person or department is shown as a placeholder text, and Währung is null
            // when GetCurrency returns null.
            FillTable("Rechnung", new[] { new
            {
                dto.Id,
                dto.Betrag,
                dto.Buchungsdatum,
                dto.Buchungstext,
                dto.Notiz,
                dto.Rechnungsdatum,
                dto.Rechnungsnummer,
                dto.Sequenznummer,
                IsSepa = dto.Zahlungsart == PaymentMethod.Reimbursement,
                dto.IBAN,
                dto.BIC,
                Währung = CurrencyInfo.GetCurrency(dto.Währung)?.ToString(),
                dto.Zahlungsfrist,
                dto.IsNetto,
                dto.CreatedAt,
                Verantwortlicher = dto.Verantwortlicher?.ToString() ?? "(kein)",
                Tags = string.Join(", ", dto.Tags),
                Empfänger = dto.NameAndIdentNr,
                IsRejected = dto.RejectedInfo != null,
                Abteilung = dto.Abteilung?.ToString() ?? "(keine)",
            }});

            // Rows are sorted by discount percentage. The deadline is the date part of CreatedAt
            // plus Tage, so an invoice created on the 3rd at 16:00 with 10 days gets the 13th.
            FillTable("Skontogrenzen", dto.Skontogrenzen
                           .OrderBy(s => s.SkontoProzent)
                           .Select(s => new
                           {
                               s.Id,
                               s.Tage,
                               s.SkontoProzent,
                               Frist = dto.CreatedAt.Value.Date.AddDays(s.Tage.Value),
                           }));

            // Shared by weitergaben, accountChanges and the value-change rows. The Selects are
            // lazy, so counter advances whenever one of those sequences is enumerated, including
            // the Any calls that compute Indent. Since counter only increases, the Ids in the
            // final table are distinct but not consecutive.
            var counter = 1;
            // Hand-overs get Order 0, so at equal timestamps they sort before the Order 1 changes
            // that are indented under them.
            var weitergaben = historyItems
                .Where(h => h.Value is Weitergabe)
                .Select(h => new
                {
                    Id = counter++,
                    AufteilungId = (int?)h.Key,
                    Person = h.Value.Person.ToString(),
                    Datum = h.Value.Date,
                    Text = ToDisplayString(h.Value as Weitergabe),
                    Order = 0,
                    Indent = false,
                });

            // Field changes to list one by one. Foreign-key properties ending in Id are skipped,
            // and so are excludedProperties, which appear as creditor changes or as entries in the
            // Prüfungen table instead.
            var valueChangedItems = historyItems
                .Where(x => x.Value is ValueChangedItem valueChangedItem && !valueChangedItem.Property.EndsWith("Id") && !excludedProperties.Contains(valueChangedItem.Property))
                .Select(e => new KeyValuePair<int, ValueChangedItem>(e.Key, (ValueChangedItem)e.Value));

            // IdentNr and Name changes are grouped by exact timestamp. A group of two becomes one
            // combined creditor line; a group of one falls back to PropertyChanged.
            var accountChanges = historyItems
                .Where(h => (h.Value as ValueChangedItem) is ValueChangedItem valueChangedItem && (valueChangedItem.Property == nameof(RechnungDto.IdentNr) || valueChangedItem.Property == nameof(RechnungDto.Name)))
                .Select(e => new KeyValuePair<int, ValueChangedItem>(e.Key, (ValueChangedItem)e.Value))
                .GroupBy(e => e.Value.Date)
                .Select(e => new
                {
                    Id = counter++,
                    AufteilungId = (int?)null,
                    Person = e.First().Value.Person.ToString(),
                    Datum = e.Key,
                    Text = e.Count() == 2 ? KreditorChanged(e) : PropertyChanged(e.First()),
                    Order = 1,
                    Indent = weitergaben.Any(w => w.Datum.Equals(e.First().Value.Date)),
                });

            // Old values come from the two items themselves and new values from
            // GetNewHistoryValue, so the text shows the creditor before and after this one change.
            string KreditorChanged(IEnumerable<KeyValuePair<int, ValueChangedItem>> keyValuePairs)
            {
                var identNr = keyValuePairs.Single(e => e.Value.Property == nameof(RechnungDto.IdentNr));
                var name = keyValuePairs.Single(e => e.Value.Property == nameof(RechnungDto.Name));
                return $"Kreditor von {HistoryConverter(identNr.Value.OldValue)} {name.Value.OldValue} auf {GetNewHistoryValue(identNr)} {GetNewHistoryValue(name)} geändert";
            }

            // Builds the German sentence for one change. IsNetto returns early with its own
            // wording. Later steps add units, rename the property for display and attach
            // currencies, and then the empty checks choose between entered, removed and changed.
            string PropertyChanged(KeyValuePair<int, ValueChangedItem> keyValuePair)
            {
                var v = keyValuePair.Value;
                var oldValue = HistoryConverter(v.OldValue);

                var newValue = GetNewHistoryValue(keyValuePair);
                if (v.Property == nameof(RechnungDto.IsNetto))
                {
                    return "Betragsart auf " + (newValue is bool isNetto && isNetto ? "netto" : "brutto") + " geändert";
                }

                string newValueString = HistoryConverter(newValue);

                if (v.Property == nameof(RechnungDto.Zahlungsfrist))
                {
                    if (!string.IsNullOrEmpty(oldValue))
                    {
                        oldValue += " Tage";
                    }
                    if (!string.IsNullOrEmpty(newValueString))
                    {
                        newValueString += " Tage";
                    }
                }

                // Adding a first tag or removing the only one involves a single tag, so the
                // singular label is used: an empty old value and a new list holding A reads Tag A
                // eingetragen. The rename writes into the item's Property, which is shared with
                // the history list, and so does the IdentNr rename below.
                if (v.Property == nameof(RechnungDto.Tags) &&
                    (string.IsNullOrEmpty(oldValue) &&
                     newValue is ICollection<string> newCollection && newCollection.Count == 1
                     || string.IsNullOrEmpty(newValueString)
                     && v.OldValue is ICollection<string> oldCollection && oldCollection.Count == 1))
                {
                    v.Property = "Tag";
                }
                if (v.Property == nameof(RechnungDto.IdentNr))
                {
                    v.Property = "Ident-Nummer";
                }

                // Amounts get a currency after a narrow no-break space. The old currency is the
                // old value of the earliest Währung change at or after this change's time, or the
                // current dto.Währung if there is none. Only when a Währung change has exactly
                // this timestamp does the new amount use that change's new value. Example: the
                // amount changes at T1 and the currency changes at T2 from A to B; old and new
                // amounts both show A.
                if (v.Property == nameof(RechnungDto.Betrag))
                {
                    var newCurrencyValue = valueChangedItems.Any(e => e.Value.Date == v.Date && e.Value.Property == nameof(dto.Währung));
                    var oldValueItem = valueChangedItems
                        .Where(e => e.Value.Date >= v.Date && e.Value.Property == nameof(dto.Währung))
                        .OrderBy(e => e.Value.Date)
                        .FirstOrDefault();
                    var currency = CurrencyInfo.GetCurrency(oldValueItem.Value?.OldValue.ToString() ?? dto.Währung)?.ToString();
                    oldValue += "\u202f" + currency;
                    if (newCurrencyValue)
                    {
                        currency = CurrencyInfo.GetCurrency(GetNewHistoryValue(oldValueItem).ToString()).ToString();
                    }
                    newValueString += "\u202f" + currency;
                }

                // Checked in this order: an empty old value means the field was filled, an empty
                // new value means it was cleared, and only when both exist can IsDeleted get the
                // fixed deletion text.
                if (string.IsNullOrEmpty(oldValue))
                {
                    return v.Property + " " + newValueString + " eingetragen";
                }

                if (string.IsNullOrEmpty(newValueString))
                {
                    return v.Property + " " + oldValue + " entfernt";
                }

                if (v.Property == nameof(AufteilungDto.IsDeleted))
                {
                    return "Wurde gelöscht";
                }

                return v.Property + " von " + oldValue + " auf " + newValueString + " geändert";

            }

            // The new value of a change is the old value of a later change to the same property
            // under the same key, taking the first such change in list order. If none follows, the
            // current value is read by reflection from the split (key above zero, active or
            // deleted) or from the invoice DTO. Example: Betrag changes at T1 and again at T2 with
            // old value 150, so the new value shown for T1 is 150.
            object GetNewHistoryValue(KeyValuePair<int, ValueChangedItem> keyValuePair)
            {
                var v = keyValuePair.Value;
                var valueChangedItem = valueChangedItems
                    .Where(e => e.Key == keyValuePair.Key && e.Value.Property == v.Property && e.Value.Date > v.Date)
                    .Select(e => e.Value)
                    .FirstOrDefault();
                if (valueChangedItem == null)
                {
                    // Property did not change afterwards
                    if (keyValuePair.Key > 0)
                    {
                        // get from Aufteilung
                        var aufteilung = aufteilungen.Concat(deletedAufteilungen).Single(a => a.Id == keyValuePair.Key);
                        return typeof(AufteilungDto).GetProperty(v.Property).GetValue(aufteilung);
                    }
                    // get from dto
                    return typeof(RechnungDto).GetProperty(v.Property).GetValue(dto);
                }

                return valueChangedItem.OldValue;
            }

            // Keys of zero or below get no split Id. All change rows are merged, sorted by time
            // and then Order, and the Order column is dropped before the table is filled.
            var weitergabenAndValueChanges = valueChangedItems
                .Select(e => new
                {
                    Id = counter++,
                    AufteilungId = e.Key >= 1 ? (int?)e.Key : null,
                    Person = e.Value.Person?.ToString(),
                    Datum = e.Value.Date,
                    Text = PropertyChanged(e),
                    Order = 1,
                    Indent = weitergaben.Any(w => w.Datum.Equals(e.Value.Date)),
                })
                .Concat(accountChanges)
                .Concat(weitergaben)
                .OrderBy(e => e.Datum)
                .ThenBy(e => e.Order)
                .Select(e => new
                {
                    e.Id,
                    e.AufteilungId,
                    e.Person,
                    e.Datum,
                    e.Text,
                    e.Indent,
                });
            FillTable("Änderungen", weitergabenAndValueChanges);

            // Results are loaded with ToArray before the projection, so the cache lookups for name
            // and colour run in memory. Restarts are left out here and added separately below.
            var pruefungen = ergebnisRepository.AllOfType<Rechnungsprüfungsergebnis>()
                .Include(e => e.CheckedBy)
                .Where(e => e.RechnungId == dto.Id && e.Result != DataModels.Rechnung.PrüfungsergebnisResult.Neustart)
                .ToArray()
                .Select(e => new
                {
                    e.Id,
                    AufteilungId = (int?)null,
                    Name = cache.GetPrüfung(e.RechnungsprüfungId).Name,
                    Color = cache.GetPrüfung(e.RechnungsprüfungId).Color,
                    Person = e.CheckedBy?.ToString(),
                    e.Comment,
                    Result = e.Result.ToString(),
                    e.Date,
                });

            // The same for split checks, keeping the split Id in AufteilungId.
            var subPruefungen = ergebnisRepository.AllOfType<Aufteilungsprüfungsergebnis>()
                .Include(e => e.CheckedBy)
                .Where(e => e.AufteilungRechnungId == dto.Id && e.Result != DataModels.Rechnung.PrüfungsergebnisResult.Neustart)
                .ToArray()
                .Select(e => new
                {
                    e.Id,
                    AufteilungId = (int?)e.AufteilungId,
                    Name = cache.GetPrüfung(e.AufteilungsprüfungId).Name,
                    Color = cache.GetPrüfung(e.AufteilungsprüfungId).Color,
                    Person = e.CheckedBy?.ToString(),
                    e.Comment,
                    Result = e.Result.ToString(),
                    e.Date,
                });

            var pruefungenMitAufteilungen = pruefungen.Concat(subPruefungen);

            // Restarts of both result kinds are merged and grouped by Date, keeping one per
            // timestamp, so a restart recorded on several results at once appears only once.
            foreach (var neustart in ergebnisRepository.AllOfType<Rechnungsprüfungsergebnis>()
                .Where(e => e.RechnungId == dto.Id && e.Result == DataModels.Rechnung.PrüfungsergebnisResult.Neustart)
                .AsQueryable<Prüfungsergebnis>()
                .Concat(ergebnisRepository.AllOfType<Aufteilungsprüfungsergebnis>()
                    .Where(e => e.AufteilungRechnungId == dto.Id && e.Result == DataModels.Rechnung.PrüfungsergebnisResult.Neustart))
                .Include(e => e.CheckedBy)
                .GroupBy(e => e.Date)
                .Select(g => g.FirstOrDefault())
                .ToArray())
            {
                pruefungenMitAufteilungen = pruefungenMitAufteilungen.Append(new
                {
                    Id = neustart.Id,
                    AufteilungId = (int?)null,
                    Name = "Neustart",
                    Color = 0,
                    Person = neustart.CheckedBy.ToString(),
                    Comment = neustart.Comment,
                    Result = "special",
                    Date = neustart.Date,
                });
            }

            // Synthetic entries take Ids above every Id collected so far: 58 after a maximum of
            // 57, or 1 when there are no results, because DefaultIfEmpty supplies 0.
            var historyItemId = pruefungenMitAufteilungen.Select(e => e.Id).DefaultIfEmpty().Max() + 1;

            // add CreatedAt info as history item
            pruefungenMitAufteilungen = pruefungenMitAufteilungen.Append(new
            {
                Id = historyItemId++,
                AufteilungId = (int?)null,
                Name = $"Die Rechnung wurde eingescannt",
                Color = 0,
                Person = dto.CreatedBy?.ToString(),
                Comment = string.Empty,
                Result = string.Empty,
                Date = dto.CreatedAt.Value,
            });

            // add RejectedInfo info as history item
            if (dto.RejectedInfo != null)
            {
                pruefungenMitAufteilungen = pruefungenMitAufteilungen.Append(new
                {
                    Id = historyItemId++,
                    AufteilungId = (int?)null,
                    Name = "Abgewiesen",
                    Color = 0,
                    Person = dto.RejectedInfo.Person?.ToString(),
                    Comment = dto.RejectedInfo.Kommentar,
                    Result = "special",
                    Date = dto.RejectedInfo.Datum,
                });
            }

            // Dated with dto.ModifiedAt and shown without a person.
            if (dto.AnFiBuÜbermittelt)
            {
                pruefungenMitAufteilungen = pruefungenMitAufteilungen.Append(new
                {
                    Id = historyItemId++,
                    AufteilungId = (int?)null,
                    Name = "An die Finanzbuchhaltung übermittelt",
                    Color = 0,
                    Person = default(string),
                    Comment = string.Empty,
                    Result = "special",
                    Date = dto.ModifiedAt,
                });
            }

            foreach (var e in historyItems.Where(h => h.Value is ValueChangedItem x && x.Property == nameof(RechnungDto.WorkflowStart)).Select(e => e.Value))
            {
                pruefungenMitAufteilungen = pruefungenMitAufteilungen.Append(new
                {
                    Id = historyItemId++,
                    AufteilungId = (int?)null,
                    Name = "Der Workflow wurde gestartet",
                    Color = 0,
                    Person = e.Person.ToString(),
                    Comment = string.Empty,
                    Result = string.Empty,
                    Date = e.Date,
                });
            }

            // Each RückstellungInfo change becomes one entry. No person means the deferral
            // expired, an old value means it was lifted, and otherwise a new deferral was set.
            foreach (var rückstellung in historyItems
                .Where(h => h.Value is ValueChangedItem x && x.Property == nameof(RechnungDto.RückstellungInfo))
                .Select(e => e.Value)
                .OfType<ValueChangedItem>())
            {
                string text;
                string kommentar = null;
                if (rückstellung.Person == null)
                {
                    text = "Rückstellung abgelaufen";
                }
                else if (rückstellung.OldValue != null)
                {
                    //Rückstellung aufgehoben
                    text = "Rückstellung aufgehoben";
                }
                else
                {
                    text = "Rechnung zurückgestellt";
                    // The details set by this change are its new value. That is the old value of
                    // the earliest later RückstellungInfo change, or the current
                    // dto.RückstellungInfo if none follows. A deadline is appended in short date
                    // form.
                    var info = (RückstellungInfo)historyItems
                        .Where(h => h.Value is ValueChangedItem x && x.Property == nameof(RechnungDto.RückstellungInfo))
                        .Select(e => e.Value)
                        .OfType<ValueChangedItem>()
                        .OrderBy(r => r.Date)
                        .FirstOrDefault(r => r.Date > rückstellung.Date)?
                        .OldValue
                        ?? dto.RückstellungInfo;
                    if (info != null)
                    {
                        if (info.Frist.HasValue)
                        {
                            text += $" bis {info.Frist.Value:d}";
                        }
                        kommentar = info.Kommentar;
                    }
                }
                pruefungenMitAufteilungen = pruefungenMitAufteilungen.Append(new
                {
                    Id = historyItemId++,
                    AufteilungId = (int?)null,
                    Name = text,
                    Color = 0,
                    Person = rückstellung.Person?.ToString(),
                    Comment = kommentar,
                    Result = string.Empty,
                    Date = rückstellung.Date,
                });
            }
            

            // Filled only after all appends, since each Append yields a new sequence assigned back
            // to pruefungenMitAufteilungen.
            FillTable("Prüfungen", pruefungenMitAufteilungen);

            // Active splits come first, then deleted ones, numbered from 1 in that order;
            // IsDeleted is decided by the Id appearing in deletedAufteilungen.
            FillTable("Aufteilungen", aufteilungen.Concat(deletedAufteilungen)
                .ToArray()
                .Select((a, i) => new
                {
                    Position = i + 1,
                    a.Id,
                    Kostenart = a.Kostenart?.ToString(),
                    Kostenstelle = a.Kostenstelle?.ToString(),
                    Kostenträger = a.Kostenträger?.ToString(),
                    Projekt = a.Projekt?.ToString(),
                    a.Betrag,
                    a.Buchungstext,
                    Steuerschlüssel = GetSteuerschlüssel(a.Steuerschlüssel),
                    Verantwortlicher = a.Verantwortlicher?.ToString(),
                    Tags = string.Join(", ", a.Tags),
                    a.Notiz,
                    IsDeleted = deletedAufteilungen.Select(e => e.Id).Contains(a.Id),
                }));

            return xsd;

            // Captures xsd, so every table lands in the dataset this method returns.
            void FillTable(string tableName, IEnumerable source)
            {
                var adapter = new ReportingDataSource.ObjectPropertyAdapter(null, tableName, source);
                adapter.Fill(xsd);
            }
        }

        private static string GetSteuerschlüssel(SteuerschlüsselDto steuerschlüssel)
        {
            if (steuerschlüssel == null)
            {
                return string.Empty;
            }

            return $"{steuerschlüssel} ({steuerschlüssel.Schlüssel})";
        }

        /// <summary>
        /// Properties left out of the per-field change list: the creditor fields are shown as
        /// combined creditor changes, the others as entries in the Prüfungen table.
        /// </summary>
        private static readonly string[] excludedProperties = new[]
        {
            nameof(RechnungDto.RejectedInfo),
            nameof(RechnungDto.AnFiBuÜbermittelt),
            nameof(RechnungDto.WorkflowStart),
            nameof(RechnungDto.RückstellungInfo),
            nameof(RechnungDto.Name),
            nameof(RechnungDto.IdentNr),
        };

        /// <summary>
        /// Null stays null, which callers treat as empty. Strings skip the collection case, because
        /// a string is itself IEnumerable; other sequences are joined with commas. Dates use the
        /// current culture's short date, and decimals use German grouping with two decimals, so
        /// 1234.5 becomes 1.234,50.
        /// </summary>
        internal static string HistoryConverter(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is IEnumerable e && !(value is string))
            {
                var strings = e.OfType<object>().Select(o => o.ToString()).ToArray();

                return string.Join(", ", strings);
            }

            if (value is System.DateTime dt)
            {
                return dt.ToShortDateString();
            }

            if (value is decimal dec)
            {
                return dec.ToString("#,##0.00", new System.Globalization.CultureInfo("de-DE"));
            }

            if (value is SteuerschlüsselDto s)
            {
                return GetSteuerschlüssel(s);
            }

            return value.ToString();
        }

        /// <summary>
        /// The person after Weitergabe von, followed by the comment after a colon when one exists.
        /// </summary>
        internal static string ToDisplayString(Weitergabe weitergabe)
        {
            var text = $"Weitergabe von {weitergabe.Person}";
            if (!string.IsNullOrEmpty(weitergabe.Comment))
            {
                text += $": {weitergabe.Comment}";
            }

            return text;
        }
    }
}
