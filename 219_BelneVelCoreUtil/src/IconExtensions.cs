namespace BelneVel.CoreUtil
{
    using System.Drawing;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Conversion of Windows Forms icons for use in WPF.
    /// </summary>
    public static class IconExtensions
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
