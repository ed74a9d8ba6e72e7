/*
 * Turns one invoice record (Rechnung) into a supplier-invoice transfer object for Varial, made of
 * a header and a body. GenerateRechnung first checks that the tax keys do not mix output-tax and
 * other keys, then builds the header from the invoice totals and discount tiers. It then builds
 * the body from the cost splits (Aufteilungen), grouped by cost type, tax key and sign. Every
 * amount goes out as an absolute value, and the sign is carried by credit-note flags. Each
 * base-currency amount comes from GetAmountBaseCurrency, using the exchange rate given to the
 * constructor.
 */
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Rechnung;
using Telrovik.Finance.TransferObjects;
using Telrovik.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Finance.Varial
{
	public class VarialRechnungGenerator
	{
		private readonly Rechnung rechnung;
		/// <summary>
		/// When null, base-currency amounts equal the foreign-currency amounts; otherwise each
		/// amount is divided by this rate and rounded.
		/// </summary>
		private readonly decimal? exchangeRate;
		private readonly VarialConfiguration varialConfiguration;
		/// <summary>
		/// Cost type numbers whose splits still count toward their nominal ledger line but get no
		/// costing entry.
		/// </summary>
		private readonly IEnumerable<string> kArtsWithoutKoReInfo;

		/// <summary>
		/// Both limits are applied with Truncate to reference/sequence numbers and to every
		/// description respectively.
		/// </summary>
		private readonly int rechnungsnummerMaxLength;
		private readonly int buchungstextMaxLength;
		private readonly string town;

		public VarialRechnungGenerator(
			Rechnung rechnung,
			decimal? exchangeRate,
			VarialConfiguration varialConfiguration,
			IEnumerable<string> kArtsWithoutKoReInfo,
			int rechnungsnummerMaxLength,
			int buchungstextMaxLength,
			string town)
		{
			this.rechnung = rechnung;
			this.exchangeRate = exchangeRate;
			this.varialConfiguration = varialConfiguration;
			this.kArtsWithoutKoReInfo = kArtsWithoutKoReInfo;
			this.rechnungsnummerMaxLength = rechnungsnummerMaxLength;
			this.buchungstextMaxLength = buchungstextMaxLength;
			this.town = town;
		}

		/// <summary>
		/// Validation runs before anything is built, so a mixed tax-key invoice throws instead of
		/// returning a partial object.
		/// </summary>
		public InvoiceDataType GenerateRechnung()
		{
			ValidateSteuerschlüssel();
			return new InvoiceDataType
			{
				Header = GetInvoiceHeader(),
				Body = GetInvoiceBody(),
			};
		}

		/// <summary>
		/// Takes the distinct keys of all splits that have one and throws when some, but not all,
		/// are in OutputTaxCodes. For example, keys {19, 7} with only 19 listed gives a count of 1,
		/// not 2, so it throws. A null OutputTaxCodes counts as zero matches and passes.
		/// </summary>
		private void ValidateSteuerschlüssel()
		{
			var steuerschlüsselnumbers = rechnung
				.CurrentAufteilungen
				.Where(e => e.Steuerschlüssel != null)
				.Select(e => e.Steuerschlüssel.Schlüssel)
				.Distinct()
				.ToArray();
			if (steuerschlüsselnumbers.Any())
			{
				var vorsteuerCount = steuerschlüsselnumbers.Where(e => varialConfiguration.OutputTaxCodes?.Contains(e) ?? false).Count();
				if (vorsteuerCount > 0 && vorsteuerCount != steuerschlüsselnumbers.Count())
				{
					throw new InvalidOperationException("Varial erlaubt nicht, Vorsteuer- und MwSt.-Schlüssel in einem Beleg anzugeben. Verwenden Sie nur Vorsteuer- oder MwSt.-Schlüssel.");
				}
			}
		}

		private InvoiceHeaderType GetInvoiceHeader()
		{
			// A negative total marks a credit note; a null total is treated as 0, so it is not a
			// credit note and its amount is 0.
			bool istGutschrift = rechnung.Betrag < 0;
			decimal amountForeignCurrency = Math.Abs(rechnung.Betrag ?? 0);
			decimal amountBaseCurrency = GetAmountBaseCurrency(amountForeignCurrency);
			// The first key found decides TaxType for the whole header; the validation above keeps
			// all keys on the same side, so any one of them gives the same result.
			int? steuerschlüssel = rechnung.CurrentAufteilungen.FirstOrDefault(e => e.Steuerschlüssel != null)?.Steuerschlüssel.Schlüssel;

			var header = new InvoiceHeaderType
			{
				CompanyId = varialConfiguration.CompanyId,
				CompanyData = rechnung.ExternerZahlungsdienstleister ? null : new CompanyDataType
				{
					Name1 = rechnung.Name,
					IBAN = rechnung.IBAN,
					BIC = rechnung.BIC,
					Town = town
				},
				PersonalAccountId = rechnung.IdentNr?.AsPaddedIdentNr(),
				Type = InvoiceHeaderTypeType.TTE_SUPPLIERINVOICE,
				DocumentType = istGutschrift ? varialConfiguration.GutschriftDocumentType : varialConfiguration.DocumentType,
				InvoiceType = istGutschrift ? InvoiceHeaderTypeInvoiceType.TTE_CREDIT_NOTE : InvoiceHeaderTypeInvoiceType.TTE_INVOICE,
				AmountBaseCurrency = amountBaseCurrency,
				AmountForeignCurrency = amountForeignCurrency,
				AmountForeignCurrencySpecified = true,
				CurrencyId = rechnung.Währung,
				ReferenceNumber = rechnung.Rechnungsnummer.Truncate(rechnungsnummerMaxLength),
				SequenceNumber = rechnung.Sequenznummer.Truncate(rechnungsnummerMaxLength),
				ProcessId = rechnung.Id.ToString(),
				DocumentDate = rechnung.Rechnungsdatum ?? DateTime.MinValue,
				DocumentDateSpecified = rechnung.Rechnungsdatum != null,
				TransactionDate = rechnung.Buchungsdatum ?? rechnung.Rechnungsdatum.Value,
				Description = RechnungDescription.Truncate(buchungstextMaxLength),
				ModeOfPayment = rechnung.ExternerZahlungsdienstleister ? ModeOfPaymentType.TTE_WIRE_TRANSFER : ModeOfPaymentType.TTE_BANK_TRANSFER,
				ModeOfPaymentSpecified = true,
				ValueDate = rechnung.CreatedAt,
				ValueDateSpecified = true,
				TaxType = steuerschlüssel.HasValue && (varialConfiguration.OutputTaxCodes?.Contains(steuerschlüssel.Value) ?? false) ? InvoiceTaxType.TTE_INSIDE_TAX : InvoiceTaxType.TTE_OUTSIDE_TAX,
				TaxTypeSpecified = true,
			};

			// Due days are only sent for invoices not paid through an external payment provider;
			// otherwise the fields stay unspecified.
			if (!rechnung.ExternerZahlungsdienstleister && rechnung.Zahlungsfrist != null)
			{
				header.DueDays = rechnung.Zahlungsfrist.Value;
				header.DueDaysSpecified = true;
			}

			SetDiscount(header, rechnung.Skontogrenzen);

			return header;
		}

		/// <summary>
		/// Fills up to three discount tiers, ordered by ascending days. A null or empty collection
		/// leaves all discount fields unspecified.
		/// </summary>
		private static void SetDiscount(InvoiceHeaderType invoiceHeader, ICollection<Skontogrenze> skontogrenzen)
		{
			if (skontogrenzen == null || !skontogrenzen.Any())
			{
				return;
			}

			var items = skontogrenzen.OrderBy(s => s.Tage).Take(3).ToArray();

			SetDiscount(0,
				v => invoiceHeader.Discount1Days = v,
				() => invoiceHeader.Discount1DaysSpecified = true,
				v => invoiceHeader.Discount1Percent = v,
				() => invoiceHeader.Discount1PercentSpecified = true);

			SetDiscount(1,
				v => invoiceHeader.Discount2Days = v,
				() => invoiceHeader.Discount2DaysSpecified = true,
				v => invoiceHeader.Discount2Percent = v,
				() => invoiceHeader.Discount2PercentSpecified = true);

			SetDiscount(2,
				v => invoiceHeader.Discount3Days = v,
				() => invoiceHeader.Discount3DaysSpecified = true,
				v => invoiceHeader.Discount3Percent = v,
				() => invoiceHeader.Discount3PercentSpecified = true);

			// SkontoProzent is a fraction, so 0.02 becomes 2.000 after multiplying by 100 and
			// rounding to three decimals. Days are cast to ushort.
			void SetDiscount(
				int index,
				Action<ushort> daysSetter,
				Action daysSpecifiedSetter,
				Action<decimal> percentSetter,
				Action percentSpecifiedSetter)
			{
				// When there are fewer tiers than slots, the remaining slots stay unset and
				// unspecified.
				if (index >= items.Length)
				{
					return;
				}

				var skontogrenze = items[index];
				daysSetter((ushort)skontogrenze.Tage);
				daysSpecifiedSetter();
				percentSetter(Math.Round(skontogrenze.SkontoProzent * 100, 3));
				percentSpecifiedSetter();
			}
		}

		private InvoiceBodyType GetInvoiceBody()
		{
			var body = new InvoiceBodyType();

			// Each group becomes one nominal ledger line, so positive and negative splits of the
			// same cost type and key end up on separate lines.
			var aufteilungen = rechnung
				.CurrentAufteilungen
				.GroupBy(a => (a.Kostenart, a.Steuerschlüssel, Istgutschrift: a.Betrag < 0));

			// Collects the rounded tax per group; these are later merged into one tax split per
			// key and sign.
			var nominalLedgerSplitTaxBetrags = new List<(Steuerschlüssel steuerschlüssel, decimal amountBaseCurrency)>();
			foreach (var aufteilungenGroup in aufteilungen)
			{
				var steuerschlüssel = aufteilungenGroup.Key.Steuerschlüssel;
				var amountForeignCurrency = Math.Abs(aufteilungenGroup.Sum(a => a.Betrag));
				var amountBaseCurrency = GetAmountBaseCurrency(amountForeignCurrency);

				var nominalLedgerSplit = new NominalLedgerSplitTypeNominalledgersplit
				{
					// zu verwendende Kostenartnummer muss übergeben werden
					NominalAccountId = aufteilungenGroup.Key.Kostenart?.Nummer,
					IsCreditNote = aufteilungenGroup.Sum(a => a.Betrag) < 0,
					AmountBaseCurrency = amountBaseCurrency,
					AmountForeignCurrency = amountForeignCurrency,
					AmountForeignCurrencySpecified = true,
					TaxCodes = steuerschlüssel == null ? null : new TaxCodesType { Value = steuerschlüssel.Schlüssel },
					IsDiscountable = rechnung.Skontogrenzen?.Any() == true,
					IsDiscountableSpecified = true,
					IsGross = !rechnung.IsNetto,
					IsGrossSpecified = true,
					Description = GetAufteilungenDescription(aufteilungenGroup).Truncate(buchungstextMaxLength)
				};

				var totalAufteilungsBetrag = aufteilungenGroup.Sum(a => a.Betrag);
				if (steuerschlüssel != null)
				{
					// For net invoices the tax is amount × rate; for gross it is amount / (1 +
					// rate) × rate. For example, a gross 119 at 0.19 gives 19.00.
					var nominalLedgerSplitTaxBetrag = rechnung.IsNetto
						? totalAufteilungsBetrag * steuerschlüssel.Steuersatz
						: totalAufteilungsBetrag / (1 + steuerschlüssel.Steuersatz) * steuerschlüssel.Steuersatz;
					nominalLedgerSplitTaxBetrags.Add((steuerschlüssel, Math.Round(nominalLedgerSplitTaxBetrag, 2, MidpointRounding.AwayFromZero)));
				}

				// Carries the rounding remainder across the group. Three gross splits of 10.00 at
				// 0.19 each come to 8.40336. They round to 8.40, then 8.41 (8.40336 + 0.00336),
				// then 8.40, for a total of 25.21 against an exact 25.2101.
				decimal bruttoAufteilungsBetragRest = 0;
				foreach (var a in aufteilungenGroup)
				{
					decimal bruttoBetrag;
					if (rechnung.IsNetto || steuerschlüssel == null)
					{
						bruttoBetrag = a.Betrag;
					}
					else
					{
						// Bei Brutto-Rechnungen wird der Betrag über den Steuersatz vom Bruttobetrag abgezogen,
						// so dass der Nettoanteil an dem jeweiligen Kostenträger das Ergebnis ist.
						// Um Rundungsdifferenzen zu vermeiden, wird die Differenz bzw. der Rest akkumuliert.
						var bruttoAufteilungsBetrag = a.Betrag / (1 + steuerschlüssel.Steuersatz);
						bruttoBetrag = Math.Round(bruttoAufteilungsBetrag + bruttoAufteilungsBetragRest, 2, MidpointRounding.AwayFromZero);
						bruttoAufteilungsBetragRest += bruttoAufteilungsBetrag - bruttoBetrag;
					}

					var amountBaseCurrencyAufteilung = Math.Abs(bruttoBetrag);
					// The skip comes after the remainder update, so excluded splits still shift
					// the rounding of the splits that follow.
					if (kArtsWithoutKoReInfo.Contains(a.Kostenart?.Nummer))
					{
						continue;
					}

					nominalLedgerSplit.Costing.Add(new CostingSplitTypeCostingsplit
					{
						CostCentreId = a.Kostenstelle?.Nummer,
						CostTypeId = a.Kostenart?.Nummer,
						CostUnitId = a.Projekt != null
							? a.Projekt.Nummer
							: a.Kostenträger?.Nummer,
						AmountBaseCurrency = GetAmountBaseCurrency(amountBaseCurrencyAufteilung),
						AmountForeignCurrency = amountBaseCurrencyAufteilung,
						AmountForeignCurrencySpecified = true,
						Description = (!string.IsNullOrWhiteSpace(a.Buchungstext) ? a.Buchungstext : rechnung.Buchungstext).Truncate(buchungstextMaxLength)
					});
				}

				body.NominalLedger.Add(nominalLedgerSplit);
			}

			// Groups the per-line taxes by key and sign, then sends each sum as an absolute value
			// with IsCreditNote marking negative sums.
			var taxSplits = nominalLedgerSplitTaxBetrags
				.Where(sb => sb.steuerschlüssel != null)
				.GroupBy(sb => (sb.steuerschlüssel.Schlüssel, IsGutschrift: sb.amountBaseCurrency < 0))
				.Select(g => (g.Key, Sum: Math.Abs(g.Sum(v => v.amountBaseCurrency))))
				.Select(g => new TaxSplitTypeTaxsplit
				{
					TaxcodeID = g.Key.Schlüssel.ToString(),
					TaxAmountBaseCurrency = GetAmountBaseCurrency(g.Sum),
					TaxAmountForeignCurrency = g.Sum,
					TaxAmountForeignCurrencySpecified = true,
					IsCreditNote = g.Key.IsGutschrift
				});
			body.Tax.AddRange(taxSplits);

			return body;
		}

		/// <summary>
		/// Falls back to the first split's posting text when the invoice has none; this may be null
		/// if there are no splits.
		/// </summary>
		private string RechnungDescription
		{
			get => string.IsNullOrWhiteSpace(rechnung.Buchungstext)
				? rechnung.CurrentAufteilungen.FirstOrDefault()?.Buchungstext
				: rechnung.Buchungstext;
		}

		/// <summary>
		/// Uses each split's own text or the invoice text, drops blanks and duplicates, and joins
		/// the rest with ", ".
		/// </summary>
		private string GetAufteilungenDescription(IEnumerable<Aufteilung> aufteilungen)
		{
			var descriptions = aufteilungen.Select(aufteilung => !string.IsNullOrWhiteSpace(aufteilung.Buchungstext)
				? aufteilung.Buchungstext
				: rechnung.Buchungstext)
				.Where(description => !string.IsNullOrWhiteSpace(description))
				.Distinct()
				.ToArray();
			return string.Join(", ", descriptions.ToArray());
		}

		/// <summary>
		/// For example, 110 at rate 1.1 gives 100.00. A rate of zero makes the division throw.
		/// </summary>
		private decimal GetAmountBaseCurrency(decimal amountForeignCurrency) => exchangeRate == null
			? amountForeignCurrency
			: Math.Round(amountForeignCurrency / exchangeRate.Value, 2, MidpointRounding.AwayFromZero);
	}
}
