/*
 * Builds an entity's frozen icon brush from its hex colour, with a grey fallback.
 */
using System.Windows.Media;
using Telrovik.BusinessObjects.Attributes;

namespace Telrovik.Client.Extensions
{
    public static class BrushExtensions
    {
        public static Brush GetIconBrush(this EntityDisplayAttribute attribute)
        {
            var brush = (Brush)(new BrushConverter().ConvertFromString(attribute.IconColorHex ?? "#95a5a6"));
            // Freezing makes the brush read-only and usable from any thread.
            brush.Freeze();
            return brush;
        }
    }
}
