/*
 * Lists seven color names. Default is 0, so an unset value reads as Default.
 */
namespace Telrovik.Agents.AutoImport.Notification.AdaptiveCard
{
    internal enum Color
    {
        Default,
        Dark,
        Light,
        Accent,
        Good,
        Warning,
        Attention
    }
}
