/*
 * View model for a dialog that records the result of an invoice check, either for the whole
 * invoice or for one of its splits. The user picks a PrüfungResult and may enter a comment, and
 * each change of result recomputes a preview of the workflow status that would follow. The next
 * check is fetched from the service and cached once a call returns a check. DefaultAction
 * validates the input and closes with DialogResult true only when there are no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Telrovik.Client.Business.Rechnung.Controls.WorkflowStatus;
using Telrovik.Client.ServiceClient;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Rechnung
{
	[CorrespondingView(typeof(PrüfungDialog))]
	class PrüfungDialogViewModel : DialogViewModel
	{
		public bool IsFalseResultEnabled { get; } = true;

		public PrüfungDialogViewModel(RechnungListItem rechnung, AufteilungListItem? aufteilung)
		{
			Rechnung = rechnung;
			Aufteilung = aufteilung;
			IsAufteilungsprüfung = !(aufteilung is null);
			// Called here because the PrüfungResult setter only recomputes when the value changes,
			// so the initial result would otherwise have no preview.
			UpdateNextStatus();
		}

		public PrüfungDialogViewModel(RechnungListItem rechnung, bool allAufteilungen)
		{
			Rechnung = rechnung;
			IsAufteilungsprüfung = true;
			// Checks all splits at once: Aufteilung stays null and a False result is not offered.
			IsFalseResultEnabled = false;
			UpdateNextStatus();
		}

		protected override void DefaultAction(object parameter)
		{
			var errors = new List<string>();

			// Only a False result requires a comment, and whitespace alone counts as empty.
			if (PrüfungResult == PrüfungResult.False)
				if (string.IsNullOrWhiteSpace(Comment))
					errors.Add($"Der Kommentar darf bei einer Falschprüfung nicht leer sein.");

			if (errors.Any())
			{
				var taskDialog = new TaskDialog
				{
					Caption = "Prüfung",
					Icon = TaskDialogStandardIcon.Error,
					InstructionText = "Ungültige Eingaben",
					Text = string.Join(Environment.NewLine, errors.Select(e => "● " + e))
				};
				// The dialog stays open after the error message so the input can be corrected.
				ShowDialog(taskDialog);
			}
			else
			{
				DialogResult = true;
				CloseAction();
			}
		}

		public RechnungListItem Rechnung { get; }

		public AufteilungListItem? Aufteilung { get; }

		public bool IsAufteilungsprüfung { get; }

		public bool HasNextStatus => NextStatusType != WorkflowStatusType.None;

		public WorkflowStatusType NextStatusType
		{
			get => nextStatusType;
			private set
			{
				if (nextStatusType == value)
					return;

				nextStatusType = value;
				// HasNextStatus is derived from NextStatusType, so both are announced.
				OnPropertyChanged(nameof(HasNextStatus));
				OnPropertyChanged(nameof(NextStatusType));
			}
		}
		private WorkflowStatusType nextStatusType;

		public string NextStatusText
		{
			get => nextStatusText;
			private set
			{
				if (string.Equals(nextStatusText, value, StringComparison.Ordinal))
					return;

				nextStatusText = value;
				OnPropertyChanged(nameof(NextStatusText));
			}
		}
		private string nextStatusText;

		public IEnumerable<WorkflowPrüfungItem> NextWorkflowPrüfungItems
		{
			get => nextWorkflowPrüfungItems;
			private set
			{
				if (Equals(nextWorkflowPrüfungItems, value))
					return;

				nextWorkflowPrüfungItems = value;
				OnPropertyChanged(nameof(NextWorkflowPrüfungItems));
			}
		}
		private IEnumerable<WorkflowPrüfungItem> nextWorkflowPrüfungItems;

		public string Comment
		{
			get => comment;
			set
			{
				if (string.Equals(comment, value, StringComparison.Ordinal))
					return;

				comment = value;
				OnPropertyChanged(nameof(Comment));
			}
		}
		private string comment;

		public PrüfungResult PrüfungResult
		{
			get => prüfungResult;
			set
			{
				if (prüfungResult == value)
					return;

				prüfungResult = value;
				OnPropertyChanged(nameof(PrüfungResult));
				UpdateNextStatus();
			}
		}
		private PrüfungResult prüfungResult;

		private PrüfungInfo? nextPrüfung;

		private bool TryGetNextPrüfung(out PrüfungInfo? prüfungInfo)
		{
			// Only a non-null reply is reused; failures and a null reply lead to a new service
			// call on the next recompute.
			if (nextPrüfung is { })
			{
				prüfungInfo = nextPrüfung;
				return true;
			}

			try
			{
				prüfungInfo = Service.Instance.Client.GetNextPrüfung(Rechnung.Id, Rechnung.Prüfung.Id);
				nextPrüfung = prüfungInfo;
				return true;
			}
			catch (Exception exception) when (exception is CommunicationException or TimeoutException)
			{
				prüfungInfo = null;
				return false;
			}
		}

		private void UpdateNextStatus()
		{
			switch (prüfungResult)
			{
				case PrüfungResult.True:
				{
					if (IsAufteilungsprüfung)
					{
						// For split checks, True only advances the invoice once the last result is
						// in. For the whole invoice, a split that cannot be checked here and has
						// no result blocks it. For one split, every other split must already have
						// a result; with three splits, two of them decided, checking the third
						// proceeds.
						if ((Aufteilung is null && Rechnung.Aufteilungen.Any(a => !a.CanAufteilungPrüfen && a.Prüfungsergebnis is null)) ||
							(Aufteilung is { } && !Rechnung.Aufteilungen.Where(a => a.Id != Aufteilung.Id).All(a => a.Prüfungsergebnis is { })))
						{
							// NextStatusText keeps its previous value here.
							NextStatusType = WorkflowStatusType.None;
							return;
						}
					}

					if (TryGetNextPrüfung(out var nextPrüfungsInfo))
					{
						NextWorkflowPrüfungItems = Rechnung.CreateNextWorkflowPrüfungItems(nextPrüfungsInfo);

						// No further check means the invoice goes on to financial accounting.
						if (nextPrüfungsInfo is null)
						{
							NextStatusType = WorkflowStatusType.RechnungAnFiBuÜbermittelt;
							NextStatusText = "Finanzbuchhaltung";
						}
						else
						{
							NextStatusType = WorkflowStatusType.Prüfungen;
							NextStatusText = nextPrüfungsInfo.Name;
						}
					}
					else
					{
						// Service unreachable: no status, only a placeholder text.
						NextStatusType = WorkflowStatusType.None;
						NextStatusText = "(nicht ermittelbar)";
					}

					break;
				}
				case PrüfungResult.False:
				default:
				{
					// Also covers any result other than True; the current items are listed with
					// none marked current.
					var workflowPrüfungItems = Rechnung.CurrentWorkflowPrüfungItems.ToList();
					workflowPrüfungItems.ForEach(e => e.IsCurrent = false);
					NextWorkflowPrüfungItems = workflowPrüfungItems;
					NextStatusType = WorkflowStatusType.RechnungFalschGeprüft;
					NextStatusText = "Abgebrochen";
					break;
				}
			}
		}
	}
}
