/*
 * Marks a list item as ignored through a settable flag.
 */
namespace Telrovik.Client.Presentation.List
{
    public interface IIgnoredListItem
    {
        bool IsIgnored { get; set; }
    }
}
