/*
 * Prüfung outcome with explicit numbers, True as 0 and False as 1, so the default value is True.
 */
namespace Telrovik.Client.Business.Rechnung;

public enum PrüfungResult
{
    True = 0,
    False = 1
}
