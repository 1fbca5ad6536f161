using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.Controls
{
    /// <summary>Use of Windows Forms icons in WPF.</summary>
    public static class IconExtensions
    {
        /// <summary>Returns a frozen WPF image of the icon.</summary>
        public static ImageSource ToImageSource(this Icon icon)
        {
            var source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            source.Freeze();
            return source;
        }
    }
}
