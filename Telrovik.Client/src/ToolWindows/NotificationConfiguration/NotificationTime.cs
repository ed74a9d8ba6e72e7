/*
 * Notification timing choices, each with German display text in its Description attribute; never
 * is the default.
 */
using System.ComponentModel;

namespace Telrovik.Client.ToolWindows.NotificationConfiguration
{
    public enum NotificationTime
    {
        [Description("gar nicht")]
        never,
        [Description("sofort")]
        immediately,
        [Description("täglich")]
        daily
    }
}
