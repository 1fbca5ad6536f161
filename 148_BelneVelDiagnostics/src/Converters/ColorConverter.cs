/*
 * Turns a Color into a new SolidColorBrush, or a bool into a fixed brush (false gives DarkRed,
 * true gives Black), for bindings; ConvertBack reads the color back out of the brush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.Diagnostics.Converters
{
   [ValueConversion(typeof(Color), typeof(SolidColorBrush))]
   [ValueConversion(typeof(bool), typeof(SolidColorBrush))]
   public class ColorConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value is Color)
         {
            return new SolidColorBrush((Color)value);
         }

         if (value is bool)
         {
            return !(bool)value ? Brushes.DarkRed : Brushes.Black;
         }

         // ReSharper disable once LocalizableElement
         throw new ArgumentException("value is neither of type bool nor of type Color");
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value is null)
         {
            // ReSharper disable once LocalizableElement
            throw new ArgumentNullException("value");
         }

         // Any value that is not a SolidColorBrush fails this cast. For bool, only exact black
         // gives true, so DarkRed and every other color give false.
         var brush = (SolidColorBrush)value;

         if (targetType == typeof(Color))
         {
            return brush.Color;
         }

         if (targetType == typeof(bool))
         {
            return brush.Color.Equals(Colors.Black);
         }

         // ReSharper disable once LocalizableElement
         throw new ArgumentException("targetType is neither bool nor Color");
      }
   }
}
