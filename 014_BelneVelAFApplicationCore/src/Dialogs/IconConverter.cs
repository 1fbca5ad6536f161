/*
 * Turns a System.Drawing.Icon into a WPF bitmap frame for binding. It saves the icon into a memory
 * stream, decodes the stream, and returns the first frame. Any other input gives null, and
 * ConvertBack returns its value unchanged.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace BelneVel.AFApplicationCore.Dialogs
{
    public class IconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Icon)
            {
                BitmapDecoder bitmapSource;
                // 1000 is only the starting capacity; the stream grows as needed.
                using (Stream s = new MemoryStream(1000))
                {
                    (value as Icon).Save(s);
                    // The stream must be rewound so the decoder reads from the start.
                    s.Position = 0;
                    // OnLoad decodes the pixels immediately, so the frame remains usable after the
                    // using block disposes the stream.
                    bitmapSource = new IconBitmapDecoder(s, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                }
                return bitmapSource.Frames[0];
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
