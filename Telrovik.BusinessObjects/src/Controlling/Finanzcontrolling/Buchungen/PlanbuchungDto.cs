/*
 * Concrete plan booking with no members of its own. KnownType lets data contract serialization
 * accept an ArtikelplanbuchungDto wherever this type is declared.
 */
using System;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
    [Serializable]
    [KnownType(typeof(ArtikelplanbuchungDto))]
    [EntityDisplay("Planbuchung", "Planbuchungen", Gender.Female, IconColorHex = "#5A0033")]
    public class PlanbuchungDto : PlanungsbuchungDto
    {
    }
}
