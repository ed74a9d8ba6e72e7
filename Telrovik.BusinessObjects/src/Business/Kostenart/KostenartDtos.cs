using System;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.BusinessObjects.Rechnung;

namespace Telrovik.BusinessObjects.Business.Kostenart
{
    [Serializable]
    [DataContract]
    [EntityDisplay("Kostenart", "Kostenarten", Gender.Female)]
    [KnownType(typeof(KostenartListDto))]
    [KnownType(typeof(KontengruppeListDto))]
    public abstract class KostenartListBaseDto : BusinessBaseObjectListDto
    {
        [DataMember]
        public bool Soll { get; set; }
    }

    [Serializable]
    [DataContract]
    public class KostenartListDto : KostenartListBaseDto, IBusinessBaseBebuchbarDto, Permissions.IAccessListControlledDto, ISearchableKostenart
    {
        [DataMember]
        public Kostenträgerrelevanz Kostenträgerrelevanz { get; set; }
        [DataMember]
        public bool ZentralePlanung { get; set; }
        [DataMember]
        public bool Artikelplanung { get; set; }
    }

    /// <summary>
    /// Cost type as the controlling overview needs it, with the side and group of its balance
    /// position.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ControllingKostenartListDto : KostenartListDto
    {
        [DataMember]
        public BilanzpositionListBaseDto.Bilanzgruppe Bilanzgruppe { get; set; }
    }

    /// <summary>
    /// Cost type with the settings that decide how it can be used in bookings and invoices.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KostenartWithInfoDto : KostenartListDto
    {
        [DataMember]
        public bool Rechnungseingang { get; set; }
        [DataMember]
        public string DefaultBuchungstext { get; set; }
        [DataMember]
        public string Beschreibung { get; set; }
        [DataMember]
        public string Abgrenzung { get; set; }
        [DataMember]
        public string Hinweise { get; set; }
        [DataMember]
        public string Beispiele { get; set; }
    }

    /// <summary>
    /// Cost type as offered in the invoice editor, with its tax key.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RechnungKostenartListDto : KostenartWithInfoDto
    {
        [DataMember]
        public SteuerschlüsselDto Steuerschlüssel { get; set; }
    }

    [Serializable]
    [DataContract]
    public abstract class KostenartBaseDto : KostenartPreviewBaseDto, IBusinessBaseObjectDto
    {
    }

    /// <summary>
    /// How a cost type is to be given a Kostenträger in bookings.
    /// </summary>
    [DataContract]
    public enum Kostenträgerrelevanz
    {
        [EnumMember]
        NichtRelevant = 0,
        [EnumMember]
        Optional = 1,
        [EnumMember]
        Erforderlich = 2,
        [EnumMember]
        Auswahl_nicht_erlaubt = 3,
        [EnumMember]
        GeplanteKonkretisierung = 4,
    }

    /// <summary>
    /// How a planned yearly amount is spread over the months.
    /// </summary>
    [DataContract]
    public enum Verteilung
    {
        [EnumMember]
        Gleichmäßig = 0,
        [EnumMember]
        Saisonkurve = 1,
    }

    /// <summary>
    /// What the cost type selector searches in.
    /// </summary>
    public interface ISearchableKostenart
    {
        int Id { get; }
        bool IsDeleted { get; }
        string Nummer { get; }
        string Name { get; }
        Kostenträgerrelevanz Kostenträgerrelevanz { get; }
    }

    /// <summary>
    /// Group names of the cost type editor.
    /// </summary>
    public static class DisplayGroups
    {
        public const string Stammdaten = "Stammdaten";
        public const string Steuerung = "Steuerung";
        public const string Beschreibung = "Beschreibung";
        public const string Details = "Details";
        public const string Bemerkung = "Bemerkung";
        public const string Artikel = "Artikel";
    }
}
