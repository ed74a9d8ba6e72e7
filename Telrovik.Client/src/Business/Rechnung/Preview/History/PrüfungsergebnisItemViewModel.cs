using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Rechnung;

namespace Telrovik.Client.Business.Rechnung.Preview.History
{
  /// <summary>
  /// History entry for an approval result; for a cancellation or restart, Prüfungen lists the checks
  /// it lifted.
  /// </summary>
  internal class PrüfungsergebnisItemViewModel : HistoryItemViewModel
  {
    public PrüfungsergebnisItemViewModel(PrüfungsergebnisDto ergebnis, IEnumerable<PrüfungInfo> prüfungen = null)
    {
      Result = ergebnis.Result;
      PrüfungInfo = ergebnis.Prüfung;
      Comment = ergebnis.Comment;
      Person = ergebnis.Person;
      Date = ergebnis.Date;
      Prüfungen = prüfungen?.ToArray() ?? new PrüfungInfo[0];
    }

    public PrüfungsergebnisResult Result { get; }

    public PrüfungInfo PrüfungInfo { get; }

    public string Comment { get; }

    public IEnumerable<PrüfungInfo> Prüfungen { get; }
  }
}
