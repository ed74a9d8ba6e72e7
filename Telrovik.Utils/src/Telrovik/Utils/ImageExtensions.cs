using System.Drawing;

namespace Telrovik.Utils
{
    public static class ImageExtensions
    {
        /// <summary>
        /// A copy of the image with transparent space added on the right and at the bottom.
        /// </summary>
        public static Image AppendSpace(this Image image, int right, int bottom)
        {
            var result = new Bitmap(image.Width + right, image.Height + bottom);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.Clear(Color.Transparent);
                graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            }
            return result;
        }
    }
}
