/*
 * Bit flags for notification events; each member is one distinct bit, so several can be combined
 * with |.
 */
using System;
using System.Xml.Serialization;
namespace Telrovik.DataModels.Rechnung
{
    [Flags]
    public enum NotificationEvents : byte
    {
        Responsibility = 0x01,
        Defer = 0x02,
        RevertDefer = 0x04,
        RevertPrüfungsergebnis = 0x08,
        Falsch = 0x10,
        Restart = 0x20,
        Rejected = 0x40
    }
}
