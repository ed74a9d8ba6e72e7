/*
 * Four entity icon shapes; Circle is the default value.
 */
namespace Telrovik.Client.Presentation.Controls
{
    internal enum EntityIconShape
    {
        Circle,
        Folder,
        Exclude,
        Include
    }
}
