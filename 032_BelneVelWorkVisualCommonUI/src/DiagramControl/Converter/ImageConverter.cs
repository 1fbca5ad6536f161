/*
 * Turns a System.Drawing bitmap, PNG image or icon into a WPF image source for binding. Images are
 * dispatched on their stored raw format and re-encoded through a memory stream into a WPF decoder.
 * Icons are saved and decoded as icons, anything else yields null, and ConvertBack hands back its
 * input.
 */
using System;
using System.Windows.Data;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.Converter
{
    /// <summary>
    /// Converter to create Images out of Icons
    /// </summary>
    public class ImageConverter : IValueConverter
    {
        #region Public Functions

        /// <summary>
        /// Creates an Image out of Icons
        /// </summary>
        /// <param name="value">The Icon for Conversion</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>the Converted Image</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Icons are not Image subclasses, so for an Icon this cast gives null and control goes
            // straight to the icon branch below.
            var image = value as System.Drawing.Image;
            if (image != null)
            {
                using (System.IO.MemoryStream memory = new System.IO.MemoryStream(1000))
                {
                    // Dispatch is on RawFormat, the format the image was loaded from, not on its
                    // runtime type; a JPEG, for example, matches no branch and ends at the null
                    // return.
                    if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                    {
                        (value as System.Drawing.Bitmap).Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
                        // OnLoad makes the decoder read all pixels now, which is needed because
                        // the memory stream is disposed when the using block ends.
                        System.Windows.Media.Imaging.BitmapDecoder bmpDec = new System.Windows.Media.Imaging.BmpBitmapDecoder(memory, System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
                        return bmpDec.Frames[0];
                    }

                    if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                    {
                        image.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                        var bmpDec = new System.Windows.Media.Imaging.BitmapImage();
                        bmpDec.BeginInit();
                        // The bytes are copied into a separate stream that outlives the using
                        // block, so disposing memory does not touch the image's source.
                        bmpDec.StreamSource = new System.IO.MemoryStream(memory.ToArray());
                        bmpDec.EndInit();
                        return bmpDec;
                    }

                    if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                    {
                        // Images loaded from icon files are re-encoded as PNG and read with a PNG
                        // decoder rather than an icon decoder.
                        image.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                        System.Windows.Media.Imaging.BitmapDecoder bmpDec = new System.Windows.Media.Imaging.PngBitmapDecoder(memory, System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
                        return bmpDec.Frames[0];
                    }
                }
            }
            if (value is System.Drawing.Icon)
            {
                var icon = value as System.Drawing.Icon;
                System.Windows.Media.Imaging.BitmapDecoder bmpDec;
                using (System.IO.Stream iconStream = new System.IO.MemoryStream(1000))
                {
                    icon.Save(iconStream);
                    bmpDec = new System.Windows.Media.Imaging.IconBitmapDecoder(iconStream, System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
                }
                // An icon file can hold several images; only the first decoded frame is returned.
                return bmpDec.Frames[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="value">not used</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>the value it got</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        #endregion Public Functions

    }
}
