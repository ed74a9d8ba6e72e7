using System;
using System.Linq;
using Telrovik.BusinessObjects.Rechnung;

namespace Telrovik.Client.Business.Rechnung
{
	/// <summary>
	/// Records the result of a confirmed <see cref="PrüfungDialogViewModel"/> at the server.
	/// </summary>
	internal static class PrüfungRecorder
	{
		/// <summary>
		/// Records the result of the invoice's current Prüfung: for the invoice itself (no
		/// Aufteilung), for the given Aufteilung, or, with <paramref name="allAufteilungen"/>, for
		/// every Aufteilung the person may audit that has no result in this Prüfung yet. Every
		/// result changes the invoice, so each further call sends the time stamp read anew.
		/// </summary>
		public static void Record(RechnungPreviewDto rechnung, int? aufteilungId, bool allAufteilungen, PrüfungResult result, string comment,
			Action<int, int, int?, DateTime, PrüfungsergebnisResult, string> createPrüfungsergebnis, Func<int, DateTime> getModifiedAt)
		{
			var ergebnis = result == PrüfungResult.False ? PrüfungsergebnisResult.Falsch : PrüfungsergebnisResult.Richtig;
			int?[] aufteilungIds = allAufteilungen
				? rechnung.Aufteilungen
					.Where(a => !a.IsDeleted && a.CanAudit && (a.Prüfungsergebnisse == null || !a.Prüfungsergebnisse.Any(e => Equals(e.Prüfung, rechnung.Prüfung))))
					.Select(a => (int?)a.Id)
					.ToArray()
				: new[] { aufteilungId };
			var modifiedAt = rechnung.ModifiedAt;
			for (int i = 0; i < aufteilungIds.Length; i++)
			{
				if (i > 0)
					modifiedAt = getModifiedAt(rechnung.Id);
				createPrüfungsergebnis(rechnung.Prüfung.Id, rechnung.Id, aufteilungIds[i], modifiedAt, ergebnis, comment);
			}
		}
	}
}
