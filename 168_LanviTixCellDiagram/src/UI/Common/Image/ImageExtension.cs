/*
 * Extension methods that turn GDI+ images into WPF BitmapImage objects for the UI. One re-encodes
 * a Bitmap through ImageConverter. The other builds an icon from raw bytes with IconFactory and
 * re-encodes it as PNG.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using ImageFormat = System.Drawing.Imaging.ImageFormat;

namespace LanviTix.CellDiagram.UI.Common.Image
{
    public static class ImageExtension
    {
        #region Public Methods

        public static BitmapImage ConvertFromBitmap(this Bitmap bitmap)
        {
            try
            {
                var img = new BitmapImage();
                // The stream is not disposed, because with the default cache option the
                // BitmapImage may still read from it after EndInit.
                var ms = new MemoryStream(ImageToByte(bitmap));
                img.BeginInit();
                ms.Seek(0, SeekOrigin.Begin);
                img.StreamSource = ms;
                img.EndInit();
                return img;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static BitmapImage ConvertFromBytesToIcon(this byte[] imageBytes)
        {
            var icon = IconFactory.CreateIcon(imageBytes);
            if (icon == null)
            {
                return null;
            }

            var bitmapImage = new BitmapImage();
            using (var memoryStream = new MemoryStream())
            {
                icon.ToBitmap().Save(memoryStream, ImageFormat.Png);
                memoryStream.Position = 0;
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memoryStream;
                // OnLoad makes EndInit read the whole PNG at once. This is needed because the
                // memory stream is disposed when the using block ends.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
            }
            return bitmapImage;
        }

        #endregion Public Methods

        #region Private Methods

        private static byte[] ImageToByte(Bitmap img)
        {
            var converter = new ImageConverter();
            return (byte[])converter.ConvertTo(img, typeof(byte[]));
        }

        #endregion Private Methods
    }
}
