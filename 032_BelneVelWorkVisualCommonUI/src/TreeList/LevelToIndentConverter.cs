/*
 * Turns a tree row's nesting level into a left margin of 19 units for each level. ConvertBack
 * returns null.
 */
namespace BelneVel.WorkVisualCommonUI.TreeList
{
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;

  /// <summary>
  /// The Converter for level.
  /// </summary>
  public class LevelToIndentConverter : IValueConverter
  {
    /// <summary>
    /// A size of indent.
    /// </summary>
    private const double IndentSize = 19.0;

    #region IValueConverter Members

    /// <inheritdoc />
    public object Convert(object value, Type type, object parameter, CultureInfo culture)
    {
      // The value must be a boxed int, otherwise the cast throws. For example, level 2 gives a
      // left margin of 38 and zero on the other sides.
      return new Thickness((int)value * LevelToIndentConverter.IndentSize, 0, 0, 0);
    }

    /// <inheritdoc />
    public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
    {
      return null;
    }

    #endregion
  }
}
