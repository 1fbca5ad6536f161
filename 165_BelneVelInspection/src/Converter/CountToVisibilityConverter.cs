/*
 * WPF converter that shows an element when a count is above zero and collapses it otherwise. The
 * parameter "Negate", in any letter case, swaps the two results. A null value counts as zero.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.Inspection.Converter
{
  public class CountToVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      bool negate = false;

      if (parameter is string stringParameter)
      {
        negate = stringParameter.Equals(
          "Negate", StringComparison.InvariantCultureIgnoreCase);
      }

      if (value == null)
      {
        return GetCollapsed(negate);
      }

      // Convert.ToInt32 accepts numbers and numeric strings; e.g. 3 gives Visible, while 0 or -1
      // give Collapsed. With Negate, 0 gives Visible.
      return System.Convert.ToInt32(value) > 0 ?
        GetVisible(negate) :
        GetCollapsed(negate);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    private static object GetCollapsed(bool negate)
    {
      return negate ? Visibility.Visible : Visibility.Collapsed;
    }

    private static object GetVisible(bool negate)
    {
      return negate ? Visibility.Collapsed : Visibility.Visible;
    }
  }
}
