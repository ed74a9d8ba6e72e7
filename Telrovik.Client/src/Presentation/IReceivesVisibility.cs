/*
 * Lets a caller push a visibility flag into an object.
 */
namespace Telrovik.Client.Presentation
{
    internal interface IReceivesVisibility
    {
        bool IsVisible { get; set; }
    }
}
