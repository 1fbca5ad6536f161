using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace BelneVel.Debugging
{


/// <summary>
/// Converts a value to a visibility depending on whether it is null.
/// </summary>
public class NullToVisibilityConverter : IValueConverter
{
    /// <summary>
    /// Only null counts as "null"; empty strings and empty collections map to NotNull.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value == null ? this.Null : this.NotNull;
    }


    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }


    /// <summary>
    /// Defaults to Visible, the enum's zero value. Null defaults to Collapsed.
    /// </summary>
    public Visibility NotNull { get; set; }


    public Visibility Null { get; set; } = Visibility.Collapsed;
}
}
