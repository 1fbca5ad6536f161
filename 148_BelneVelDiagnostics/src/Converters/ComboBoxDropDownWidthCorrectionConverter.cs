/*
 * Shrinks a double width by 80 for bindings, so 300 becomes 220. Non-double values and every
 * ConvertBack value pass through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.Diagnostics.Converters
{
   public class ComboBoxDropDownWidthCorrectionConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value is double)
         {
            return ((double)value) - 80;
         }

         return value;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         return value;
      }
   }
}
