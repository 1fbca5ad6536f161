using System;
using System.Drawing;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.Converter
{
    /// <summary>
    /// Converter to create Images out of an Icon
    /// </summary>
    public class IconConverter : IValueConverter
    {
        #region Public Functions

        /// <summary>
        /// Creates an Image out of an Icon
        /// </summary>
        /// <param name="value">The Icon for Conversion</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Icon)
            {
                var icon = value as System.Drawing.Icon;
                BitmapDecoder bmpDec;
                using (Stream iconStream = new MemoryStream(1000))
                {
                    icon.Save(iconStream);
                    // OnLoad makes the decoder read the whole stream now, which is what lets the
                    // stream be disposed before Frames is read below.
                    bmpDec = new IconBitmapDecoder(iconStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                }
                // Only the first frame is returned, so an icon holding several sizes shows just
                // the one the decoder lists first.
                return bmpDec.Frames[0];
            }
            else
            {
                // Anything that is not a System.Drawing.Icon, null included, yields null and the
                // target shows no image.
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
