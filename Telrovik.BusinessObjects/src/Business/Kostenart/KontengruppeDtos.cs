/*
 * Declares the list, preview and full DTOs for Kontengruppe. Each adds no members to its Kostenart
 * base and only attaches the female display name and the IBusinessBaseSummeDto marker, so all
 * three show the same text.
 */
using System;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;

namespace Telrovik.BusinessObjects.Business.Kostenart
{
    [Serializable]
    [DataContract]
    [EntityDisplay("Kontengruppe", "Kontengruppen", Gender.Female)]
    public class KontengruppeListDto : KostenartListBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Kontengruppe", "Kontengruppen", Gender.Female)]
    public class KontengruppePreviewDto : KostenartPreviewBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Kontengruppe", "Kontengruppen", Gender.Female)]
    public class KontengruppeDto : KostenartBaseDto, IBusinessBaseSummeDto
    {
    }
}
