using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation.List;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// Row of an Aufteilung below the row of its invoice; as a list row it stands for its invoice.
    /// </summary>
    internal class AufteilungListItem : ElementListItem, IListItemViewModel<RechnungPreviewDto>
    {
        public AufteilungListItem(RechnungListItem rechnungListItem, AufteilungDto dto)
        {
            RechnungListItem = rechnungListItem;
            Dto = dto;
        }

        public RechnungListItem RechnungListItem { get; }

        public AufteilungDto Dto { get; }

        RechnungPreviewDto IListItemViewModel<RechnungPreviewDto>.Dto => RechnungListItem.Dto;

        public override int Id => Dto.Id;

        public string Buchungstext => Dto.Buchungstext;
        public decimal Betrag => Dto.Betrag;
        public string Notiz => Dto.Notiz;
        public KostenartListDto Kostenart => Dto.Kostenart;
        public KostenstelleListDto Kostenstelle => Dto.Kostenstelle;
        public KostenträgerListDto Kostenträger => Dto.Kostenträger;
        public ProjektListDto Projekt => Dto.Projekt;
        public SteuerschlüsselDto Steuerschlüssel => Dto.Steuerschlüssel;
        public PersonListDto Verantwortlicher => Dto.Verantwortlicher;
        public IEnumerable<string> Tags => Dto.Tags;

        /// <summary>
        /// The current user may audit this Aufteilung in the current Prüfung.
        /// </summary>
        public bool CanAufteilungPrüfen => Dto.CanAudit;

        /// <summary>
        /// The result of the current Prüfung for this Aufteilung, or null while it has none.
        /// </summary>
        public PrüfungsergebnisDto Prüfungsergebnis => Dto.Prüfungsergebnisse?
            .Where(e => RechnungListItem.Prüfung != null && Equals(e.Prüfung, RechnungListItem.Prüfung))
            .OrderByDescending(e => e.Date)
            .FirstOrDefault();
    }
}
