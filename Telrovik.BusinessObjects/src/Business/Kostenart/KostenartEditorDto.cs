/*
 * Carries the editor payload for a cost type, adding two serialized lists, one of seasonal curves
 * and one of balance positions, to the generic base editor data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;

namespace Telrovik.BusinessObjects.Business.Kostenart
{
    [DataContract]
    public class KostenartEditorDto : BusinessBaseObjectEditorDto<KostenartBaseDto, KontengruppeListDto>
    {
        [DataMember]
        public IEnumerable<SaisonkurveListDto> Saisonkurven { get; set; }

        [DataMember]
        public IEnumerable<BilanzpositionListDto> Bilanzpositionen { get; set; }
    }
}
