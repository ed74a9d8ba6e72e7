/*
 * Tax type codes start at 1, so the default value 0 matches no member.
 */
namespace Telrovik.DataModels.Rechnung
{
    public enum Steuertyp
    {
        Netto = 1,
        Brutto = 2,
        NettoVSt = 3,
    }
}
