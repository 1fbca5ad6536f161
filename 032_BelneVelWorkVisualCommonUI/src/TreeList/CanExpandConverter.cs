/*
 * Turns a bool into the visibility of a tree row's expand control. Hidden keeps the control's
 * space, so rows stay aligned. ConvertBack is not supported and returns null.
 */
namespace BelneVel.WorkVisualCommonUI.TreeList
{
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;

  /// <summary>
  /// The Converter to expand.
  /// </summary>
  public class CanExpandConverter : IValueConverter
  {
    #region IValueConverter Members

    /// <inheritdoc />
    public object Convert(object value, Type type, object parameter, CultureInfo culture)
    {
      // Only a boxed true shows the control, while false, null or any other type hides it.
      if ((value is bool) && ((bool)value))
      {
        return Visibility.Visible;
      }

      return Visibility.Hidden;
    }

    /// <inheritdoc />
    public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
    {
      return null;
    }

    #endregion

  }
}
