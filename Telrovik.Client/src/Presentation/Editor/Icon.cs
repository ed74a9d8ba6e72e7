/*
 * Chooses how an entity's icon is shown: a named resource when the display attribute has a
 * non-empty resource string, otherwise a colored orb with the attribute's brush. The subclasses
 * only carry that value.
 */
using Telrovik.BusinessObjects.Attributes;
using Telrovik.Client.Extensions;
using System;
using System.Windows.Media;

namespace Telrovik.Client.Presentation.Editor
{
    internal abstract class Icon
    {
        public static Icon GetIcon(EntityDisplayAttribute entityDisplayAttribute)
        {
            // A null or empty resource string falls through to the orb, so the brush is only read
            // when no resource is named.
            if (!String.IsNullOrEmpty(entityDisplayAttribute.IconResourceString)) return new ResourceIcon(entityDisplayAttribute.IconResourceString);
            return new OrbIcon(entityDisplayAttribute.GetIconBrush());
        }
    }

    internal class ResourceIcon : Icon
    {
        public ResourceIcon(string resourceName)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; }
    }

    internal class OrbIcon : Icon
    {
        public OrbIcon(Brush brush)
        {
            Brush = brush;
        }

        public Brush Brush { get; }
    }
}
