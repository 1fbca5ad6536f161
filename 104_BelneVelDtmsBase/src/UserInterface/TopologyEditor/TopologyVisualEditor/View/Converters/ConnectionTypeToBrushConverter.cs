/*
 * Picks the stroke brush for a connection line from the connection view model and two bound flags:
 * whether it is selected, and isOnlyConnectedConnection.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Connection;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.View.Converters
{
  public class ConnectionTypeToBrushConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      if (!(values[0] is ConnectionViewModel) || !(values[1] is bool) || !(values[2] is bool))
        return null;

      var connection = (ConnectionViewModel)values[0];
      var isSelectedConnection = (bool)values[1];
      var isOnlyConnectedConnection = (bool)values[2];

      // Online connections are LawnGreen whether selected or not.
      if (connection is OnlineConnectionViewModel)
        return Brushes.LawnGreen;

      // Selected: ForestGreen when the flag is false, OrangeRed when it is true; unselected,
      // non-online connections are Black.
      return isSelectedConnection ? (!isOnlyConnectedConnection ? Brushes.ForestGreen : Brushes.OrangeRed) : Brushes.Black;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
