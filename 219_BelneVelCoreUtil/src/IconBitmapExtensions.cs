using System.Drawing;
using System.Windows.Media.Imaging;

namespace BelneVel.CoreUtil
{
    /// <summary>
    /// Conversion of Windows Forms icons for use in WPF.
    /// </summary>
    public static class IconBitmapExtensions
    {
        /// <summary>
        /// Returns a frozen WPF copy of the icon, transparency included.
        /// </summary>
        public static BitmapSource ToBitmapSource(this Icon icon)
        {
            using (var bitmap = icon.ToBitmap())
            {
                return bitmap.ToBitmapSource();
            }
        }
    }
}
