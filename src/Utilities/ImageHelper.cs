using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZaldeTix.GroupTeaching.Manager;

namespace ZaldeTix.GroupTeaching.Utilities
{
    /// <summary>
    /// Renders canvases to images (saved JPEG files and thumbnails) and loads image files.
    /// </summary>
    public class ImageHelper
    {
        /// <summary>
        /// Thumbnails are at most this wide.
        /// </summary>
        private const double ThumbnailWidth = 320;

        /// <summary>
        /// Saves the element as a JPEG file, creating its folder; false when it fails.
        /// </summary>
        public static bool CanvasToImage(FrameworkElement element, string path)
        {
            return SaveJpeg(path, element);
        }

        /// <summary>
        /// Saves the two elements side by side, left first, in one JPEG file.
        /// </summary>
        public static bool CanvasToImage(FrameworkElement left, FrameworkElement right, string path)
        {
            return SaveJpeg(path, left, right);
        }

        /// <summary>
        /// A reduced picture of the element, or null when it cannot be rendered.
        /// </summary>
        public static ImageSource CanvasToImage(FrameworkElement element)
        {
            try
            {
                var bitmap = Render(Math.Min(1, ThumbnailWidth / element.ActualWidth), element);
                bitmap.Freeze();
                return bitmap;
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error("缩略图生成失败", ex);
                return null;
            }
        }

        /// <summary>
        /// Loads an image file; null when it is missing or not an image.
        /// </summary>
        public static ImageSource GetBitmap(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
                return null;
            try
            {
                var image = new BitmapImage();
                image.BeginInit();
                // The file is read at once and not locked, and a newer file of the same name is
                // read again.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                image.UriSource = new Uri(Path.GetFullPath(fileName));
                image.EndInit();
                image.Freeze();
                return image;
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error("图片读取失败:" + fileName, ex);
                return null;
            }
        }

        private static bool SaveJpeg(string path, params FrameworkElement[] elements)
        {
            try
            {
                var bitmap = Render(1, elements);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                var encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                using (var stream = File.Create(path))
                {
                    encoder.Save(stream);
                }
                return true;
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error("图片保存失败:" + path, ex);
                return false;
            }
        }

        /// <summary>
        /// Draws the elements next to each other on white (JPEG has no transparency). Each is
        /// drawn through a VisualBrush, so its position in its window does not shift the picture.
        /// </summary>
        private static RenderTargetBitmap Render(double scale, params FrameworkElement[] elements)
        {
            double width = 0;
            double height = 0;
            foreach (var element in elements)
            {
                width += element.ActualWidth;
                height = Math.Max(height, element.ActualHeight);
            }
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.PushTransform(new ScaleTransform(scale, scale));
                context.DrawRectangle(Brushes.White, null, new Rect(0, 0, width, height));
                double x = 0;
                foreach (var element in elements)
                {
                    var size = new Rect(0, 0, element.ActualWidth, element.ActualHeight);
                    var brush = new VisualBrush(element) { Viewbox = size, ViewboxUnits = BrushMappingMode.Absolute };
                    context.DrawRectangle(brush, null, new Rect(x, 0, size.Width, size.Height));
                    x += size.Width;
                }
            }
            var bitmap = new RenderTargetBitmap((int)Math.Ceiling(width * scale), (int)Math.Ceiling(height * scale), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            return bitmap;
        }
    }
}
