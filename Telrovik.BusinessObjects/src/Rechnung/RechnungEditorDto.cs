/*
 * Carries a RechnungDto through the generic EditorDto base, together with the collections an
 * editor can draw on, such as Kostenarten, Kostenstellen, Projekte and Steuerschlüssel, plus tag
 * lists and duplicate data.
 */
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using System.Collections.Generic;
namespace Telrovik.BusinessObjects.Rechnung
{
    public class RechnungEditorDto : EditorDto<RechnungDto>
    {
        public IEnumerable<RechnungKostenartListDto> Kostenarten { get; set; }
        public IEnumerable<KostenstelleListDto> Kostenstellen { get; set; }
        public IEnumerable<KostenträgerWithSteuerbarkeitListDto> Kostenträger { get; set; }
        public IEnumerable<ProjektWithPeriodListDto> Projekte { get; set; }
        public IEnumerable<PersonWithAbteilungIdListDto> People { get; set; }
        public IEnumerable<SteuerschlüsselDto> Steuerschlüssel { get; set; }

        /// <summary>
        /// Tags are plain strings, kept separately for the Rechnung and for Aufteilung.
        /// </summary>
        public IEnumerable<string> RechnungTags { get; set; }
        public IEnumerable<string> AufteilungTags { get; set; }

        public IEnumerable<RechnungPreviewDto> Duplicates { get; set; }
        /// <summary>
        /// Nullable, so null can stand apart from a definite true or false.
        /// </summary>
        public bool? WasBankverbindungAlreadyUsed { get; set; }
    }
}
