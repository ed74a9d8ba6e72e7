/*
 * Two annotation levels, with Info as the default value.
 */
namespace Telrovik.Client.Presentation.Controls
{
    internal enum AnnotationType
    {
        Info,
        Warning,
    }
}
