/*
 * Builds the history and the editing limits for an invoice and its splits, and checks whether the
 * current person may save it. SetHistoryItems adds past check results that are not among the
 * current ones. It also attaches change-history items: key -1 holds the invoice's own items and
 * any other key is a split id. GetReadOnlyProperties works out which fields become locked, from
 * past checks and from whether current results exist. CheckCanSaveRechnung throws a
 * TelrovikSecurityException when none of its editing routes applies to the current person.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Transactions;

using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using static Telrovik.Shared.Functions.RechnungseingangFunctions;

using LinqKit;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
	public partial class RechnungManager
	{
		/// <summary>
		/// A result counts as past when it belongs to the invoice but its id is not in
		/// currentErgebnisseIds. AufteilungId is set only for Aufteilungsprüfungsergebnis rows, and
		/// that value decides whether the result goes to the invoice or to one split.
		/// </summary>
		private void SetHistoryItems(RechnungDto rechnungDto, IEnumerable<int> currentErgebnisseIds)
		{
			// pastergebnisse
			var pastErgebnisse = this.ergebnisRepository.All()
				.ForRechnung(rechnungDto.Id)
				.Where(e => !currentErgebnisseIds.Contains(e.Id))
				.Select(e => new
				{
					AufteilungId = e is Aufteilungsprüfungsergebnis
						? (int?)(e as Aufteilungsprüfungsergebnis).AufteilungId : null,
					ErgebnisDto = new PrüfungsergebnisDto
					{
						Comment = e.Comment,
						Date = e.Date,
						Id = e.Id,
						Person = new PersonListDto
						{
							Id = e.CheckedBy.Id,
							Nachname = e.CheckedBy.Nachname,
							PN = e.CheckedBy.PN,
							Titel = e.CheckedBy.Titel,
							Vorname = e.CheckedBy.Vorname,
						},
						Prüfung = new PrüfungInfo
						{
							Id = e is Rechnungsprüfungsergebnis
								? (e as Rechnungsprüfungsergebnis).RechnungsprüfungId
								: (e as Aufteilungsprüfungsergebnis).AufteilungsprüfungId,
						},
						Result = (Telrovik.BusinessObjects.Rechnung.PrüfungsergebnisResult)e.Result,
					},
				})
				.ToArray()
				.Select(e =>
				{
					// This runs after the first ToArray, so the query loads only the check id and
					// the full check info comes from workflowDefinitionCache in memory, one result
					// at a time.
					e.ErgebnisDto.Prüfung = this.Mapper.Map<PrüfungInfo>(
						this.workflowDefinitionCache.GetPrüfung(e.ErgebnisDto.Prüfung.Id));
					return e;
				})
				.ToArray();

			// Historyitems
			var rechnung = this.rechnungRepository.AllWithoutPermissions().Single(s => s.Id == rechnungDto.Id);
			// GetHistoryItems yields key/value pairs, and grouping them by key gives one sequence
			// per owner.
			var historyItems = GetHistoryItems(rechnung)
				.GroupBy(i => i.Key)
				.ToDictionary(
					g => g.Key,
					g => g.Select(i => i.Value));

			// An invoice without its own history items gets an empty array, not null.
			if (!historyItems.TryGetValue(-1, out var rechnungHistoryItems))
			{
				rechnungHistoryItems = new ValueChangedItem[0];
			}

			rechnungDto.HistoryItems = rechnungHistoryItems.OfType<ValueChangedItem>();
			// Current results stay first, and past results without a split id are appended after
			// them.
			rechnungDto.Prüfungsergebnisse = rechnungDto.Prüfungsergebnisse.Concat(
				pastErgebnisse.Where(e => !e.AufteilungId.HasValue).Select(e => e.ErgebnisDto));

			foreach (var aufteilungDto in rechnungDto.Aufteilungen)
			{
				if (historyItems.TryGetValue(aufteilungDto.Id, out var s))
				{
					aufteilungDto.HistoryItems = s;
				}
				else
				{
					aufteilungDto.HistoryItems = Enumerable.Empty<ValueChangedItem>();
				}

				// Past results whose split id matches no entry in rechnungDto.Aufteilungen are not
				// attached to anything.
				aufteilungDto.Prüfungsergebnisse = aufteilungDto.Prüfungsergebnisse.Concat(
					pastErgebnisse.Where(e => e.AufteilungId == aufteilungDto.Id)
						.Select(e => e.ErgebnisDto));
			}
		}

		/// <summary>
		/// Example: a past Rechnungsprüfung plus at least one current result gives the invoice
		/// read-only list plus Buchungstext and Verantwortlicher. Distinct removes names that
		/// appear in more than one source.
		/// </summary>
		private IEnumerable<string> GetReadOnlyProperties(IEnumerable<Prüfung> pastPrüfungen, int rechnungId)
		{
			List<string> readOnlyProperties = new List<string>();

			if (pastPrüfungen.OfType<Rechnungsprüfung>().Any())
			{
				readOnlyProperties.AddRange(rechnungReadOnlyProperties);
			}

			if (pastPrüfungen.OfType<Aufteilungsprüfung>().Any())
			{
				readOnlyProperties.AddRange(aufteilungReadOnlyProperties);
			}

			if (this.ergebnisRepository.GetCurrentErgebnisse(rechnungId).Any())
			{
				readOnlyProperties.Add("Buchungstext");
				readOnlyProperties.Add("Verantwortlicher");
			}

			return readOnlyProperties.Distinct();
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
			Justification = "Dieses Objekt darf per Definition nicht null sein")]
		private void CheckCanSaveRechnung(Telrovik.DataModels.Rechnung.Rechnung rechnung)
		{
			var currentPerson = PersonProvider.CurrentPerson;
			var canEditAnyRechnung = currentPerson.SatisfiesFunction(AlleRechnungenAnzeigenFunctions.RechnungenStartenFunctions.AlleRechnungenBearbeiten);
			var canStartRechnung = currentPerson.SatisfiesFunction(AlleRechnungenAnzeigenFunctions.RechnungenStarten);

			int rechnungId = rechnung.Id;
			// This assertion runs before any permission check, so it applies even to people who
			// may edit any invoice.
			GetInfo(rechnungId, null).Expect.Assert();

			// Editing is allowed when any of these holds: the edit-any function, being the
			// responsible person, full access to or responsibility for the department,
			// responsibility for a current split before the workflow has started, or the right to
			// audit the current check.
			if (!canEditAnyRechnung)
			{
				if(rechnung.VerantwortlicherId != currentPerson.Id)
				{
					var kostenstelle = rechnung.Abteilung;
					if(kostenstelle is null || !PermissionChecker.HasVollzugriffOrResponsible(kostenstelle, currentPerson))
					{
						if(!rechnung.WorkflowStart.HasValue
							&& rechnung.CurrentAufteilungen.Any(e => e.VerantwortlicherId == currentPerson.Id))
						{
							// usual aufteilung
						}
						else if(!CanAuditCurrentPrüfung(rechnung))
						{
							// With the start right and no current results, the save passes. With
							// the start right and current results, the person gets the message
							// about checked invoices. Without the start right, the person gets the
							// general no-permission message.
							if (!canStartRechnung || this.ergebnisRepository.GetCurrentErgebnisse(rechnung.Id).Any())
								{
								if(canStartRechnung && this.ergebnisRepository.GetCurrentErgebnisse(rechnung.Id).Any())
								{
									throw new TelrovikSecurityException(
										"Sie können nur Rechnungen bearbeiten, die noch nicht geprüft oder deren Prüfungen aufgehoben wurden.",
										rechnung);
								}

								throw new TelrovikSecurityException(
									"Sie haben keine Berechtigung, die Rechnung zu bearbeiten.",
									rechnung);
							}
						}
					}
				}
			}
		}

	}
}
