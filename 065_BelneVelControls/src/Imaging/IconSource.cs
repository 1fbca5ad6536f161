using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.Controls.Imaging
{
    /// <summary>
    /// Bindable image made from a Win32 icon or an image URI.
    /// </summary>
    public class IconSource
    {
        public IconSource(Icon icon)
        {
            ImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        public IconSource(Uri uri)
        {
            ImageSource = BitmapFrame.Create(uri);
        }

        public ImageSource ImageSource { get; }
    }
}
