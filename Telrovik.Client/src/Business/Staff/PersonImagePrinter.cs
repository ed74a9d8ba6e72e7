/*
 * Finds the person's picture from the item's Image, falling back to its cached image source, and
 * scales it down so it is no higher than maxImageHeight. GetRect gives that scaled size, and Draw
 * paints the picture at that size from a given top left corner.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Telrovik.Client.Business.Staff
{
    partial class PersonImageItem
    {
        /// <summary>
        /// Prints the picture in the header of the printed editor, at most maxImageHeight high.
        /// </summary>
        private partial class PersonImagePrinter
        {
            private static ImageSource GetImage(PersonImageItem controlItem)
                => (ImageSource)controlItem.Image ?? controlItem.CachedImageSource;

            public Rect GetRect(PersonImageItem controlItem)
            {
                var image = GetImage(controlItem);
                // A missing picture or one with no height gives an empty rectangle, which also
                // keeps the scale below from dividing by zero.
                if (image == null || image.Height <= 0)
                    return new Rect(0, 0, 0, 0);

                // Pictures are only scaled down, never up.
                var scale = Math.Min(1, maxImageHeight / image.Height);
                // If maxImageHeight were 100, a 400×200 picture would get scale 0.5 and a 200×100
                // rectangle, while a 400×50 picture would keep scale 1.
                return new Rect(0, 0, image.Width * scale, image.Height * scale);
            }

            public void Draw(PersonImageItem controlItem, DrawingContext context, Point topLeft)
            {
                var image = GetImage(controlItem);
                if (image == null)
                    return;

                // A picture with zero height is still drawn, but into the empty rectangle that
                // GetRect returns.
                context.DrawImage(image, new Rect(topLeft, GetRect(controlItem).Size));
            }
        }
    }
}
