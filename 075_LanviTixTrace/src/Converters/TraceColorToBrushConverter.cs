/*
 * Converts trace channel colors to WPF solid brushes and back for bindings, falling back to a dim
 * gray brush whenever the incoming value is not of the expected type.
 */
using static Landalia.Trace.Core.Model.ChannelVisualization;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using TraceColor = Landalia.Trace.Core.Model.ChannelVisualization.Color;

namespace LanviTix.Trace.Converters {
  /// <summary>
  /// Converts the trace core color type "Color" to the .NET-Framework standard color type System.Windows.Media.Brush.
  /// </summary>
  public class TraceColorToBrushConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      if (value is TraceColor color) {
        // FromRgb takes no alpha, so every brush built here is fully opaque.
        return new SolidColorBrush(System.Windows.Media.Color.FromRgb(color.Red, color.Green, color.Blue));
      }
      return new SolidColorBrush(Colors.DimGray);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      if (value is SolidColorBrush brush) {
        // Only red, green and blue carry over; the brush's alpha is dropped, and the other
        // constructor arguments get an empty string and zero.
        return new TraceColor(brush.Color.R, brush.Color.G, brush.Color.B, "", 0);
      }
      return new SolidColorBrush(Colors.DimGray);
    }
  }
}
