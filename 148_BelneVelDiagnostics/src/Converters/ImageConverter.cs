/*
 * Converts a System.Drawing Bitmap into a WPF BitmapSource for image bindings. It returns null for
 * null and throws for any other type, and converting back is not supported.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.Diagnostics.Converters
{
   [ValueConversion(typeof(Bitmap), typeof(ImageSource))]
   public class ImageConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value == null)
         {
            return null;
         }

         var image = value as Bitmap;
         if (image != null)
         {
            // GetHbitmap creates a GDI bitmap handle that garbage collection does not free. The
            // finally block deletes it through gdi32 once the BitmapSource has been built, even if
            // building throws.
            var handle = image.GetHbitmap();
            try
            {
               return Imaging.CreateBitmapSourceFromHBitmap(
                       handle,
                       IntPtr.Zero,
                       Int32Rect.Empty,
                       BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
               DeleteObject(handle);
            }
         }

         // ReSharper disable once LocalizableElement
         throw new ArgumentException("value is not of type Bitmap");
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         throw new NotSupportedException();
      }

      [DllImport("gdi32.dll")]
      [return: MarshalAs(UnmanagedType.Bool)]
      private static extern bool DeleteObject(IntPtr hObject);
   }
}
