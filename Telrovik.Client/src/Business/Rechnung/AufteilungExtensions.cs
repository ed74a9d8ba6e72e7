/*
 * Adds a Copy extension that builds a new AufteilungDto with the same field values; only Tags gets
 * its own new set, so changing the copy's tags leaves the original's set untouched.
 */
using System.Collections.Generic;
using Telrovik.BusinessObjects.Rechnung;

namespace Telrovik.Client.Business.Rechnung
{
  static class AufteilungExtensions
  {
    public static AufteilungDto Copy(this AufteilungDto aufteilung)
    {
      // A null Tags on the source becomes an empty set on the copy.
      return new AufteilungDto
      {
        Betrag = aufteilung.Betrag,
        Buchungstext = aufteilung.Buchungstext,
        Kostenart = aufteilung.Kostenart,
        Kostenstelle = aufteilung.Kostenstelle,
        Kostenträger = aufteilung.Kostenträger,
        Notiz = aufteilung.Notiz,
        Projekt = aufteilung.Projekt,
        Steuerschlüssel = aufteilung.Steuerschlüssel,
        Tags = aufteilung.Tags != null ? new HashSet<string>(aufteilung.Tags) : new HashSet<string>(),
        Verantwortlicher = aufteilung.Verantwortlicher
      };
    }
  }
}
