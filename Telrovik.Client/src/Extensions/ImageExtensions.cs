using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace Telrovik.Client.Extensions
{
    internal static class ImageExtensions
    {
        /// <summary>
        /// A WPF bitmap read from the stream, e.g. a picture sent by the server.
        /// </summary>
        public static BitmapImage BitmapImageFromStream(Stream stream)
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// The image as a WPF bitmap.
        /// </summary>
        public static BitmapImage ToBitmapImage(this System.Drawing.Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
        }
    }
}
