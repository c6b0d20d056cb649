using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace ZaldeTix.GroupTeaching.Converters
{
    /// <summary>
    /// Turns received image bytes (a pad screenshot or live frame) into a frozen BitmapImage.
    /// </summary>
    public class BitmapConverter
    {
        /// <summary>
        /// Returns null for null or undecodable bytes. The image is decoded at once and frozen, so
        /// it can be made on any thread and shown on the UI thread.
        /// </summary>
        public static BitmapImage ByteArrayToBitmapImage(byte[] bytes)
        {
            if (bytes == null)
                return null;
            try
            {
                using (var stream = new MemoryStream(bytes))
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                    image.Freeze();
                    return image;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
