namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Stands for a Hauptgruppe of Leistungsgruppen, which exists only as a name.
    /// </summary>
    public class PlaceholderHauptgruppeListDto : PlaceholderBusinessBaseObjectListDto
    {
        public PlaceholderHauptgruppeListDto(string name) : base(name)
        {
            Name = name;
        }
    }
}
