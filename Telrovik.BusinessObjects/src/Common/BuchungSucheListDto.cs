/*
 * Carries a booking search result in one response. The ListDto<BuchungDto> base supplies the found
 * bookings, and the arrays hold the matching reference objects the client needs alongside them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Artikel;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// The bookings found by a search, with the master data to show and edit them.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BuchungSucheListDto : ListDto<BuchungDto>
    {
        /// <summary>
        /// Cost types use the controlling-specific ControllingKostenartListDto, while the other
        /// arrays use the plain list DTOs.
        /// </summary>
        [DataMember]
        public IEnumerable<ControllingKostenartListDto> Kostenarten { get; set; }
        [DataMember]
        public KostenstelleListDto[] Kostenstellen { get; set; }
        [DataMember]
        public KostenträgerListDto[] Kostenträger { get; set; }
        [DataMember]
        public ProjektListDto[] Projekte { get; set; }
        [DataMember]
        public ArtikelListDto[] Artikel { get; set; }
        /// <summary>
        /// Has the same name as the flag in SystemSettingsDto. Sending it with the results gives
        /// the client the flag without loading the settings.
        /// </summary>
        [DataMember]
        public bool AllowImportbuchungFullEdit { get; set; }
    }
}
