namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// One supplier in the result list of the supplier setters; the address fields stay empty when
    /// the search returns only number and name.
    /// </summary>
    internal class KreditorItem
    {
        public int IdentNr { get; set; }
        public string Name { get; set; }
        public string Straße { get; set; }
        public string PLZ { get; set; }
        public string Ort { get; set; }
        public string Land { get; set; }

        public override string ToString() => $"{Name} ({IdentNr})";
    }
}
