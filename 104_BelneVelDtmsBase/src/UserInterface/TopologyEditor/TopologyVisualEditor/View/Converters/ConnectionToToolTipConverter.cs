/*
 * Builds the tooltip of a connection in the topology diagram from three bound values: the
 * connection view model, whether it is selected, and whether it exists only in the configuration.
 * The text names both ports and appends a status message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Connection;
using BelneVel.Dtms.Base.Resources;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.View.Converters
{
  public class ConnectionToToolTipConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // Any value of the wrong type, such as an unset binding, yields no tooltip; at least three
      // values are expected.
      if (!(values[0] is ConnectionViewModel) || !(values[1] is bool) || !(values[2] is bool))
        return null;

      var connection = (ConnectionViewModel)values[0];
      var isSelectedConnection = (bool)values[1];
      var isOnlyConfiguredConnection = (bool)values[2];
      string connectionStatusMessage = string.Empty;

      // An online connection always gets the online status, and the next step leaves a non-empty
      // message untouched.
      if (connection is OnlineConnectionViewModel)
        connectionStatusMessage = BaseWrapperDtmResources.TopologyVisualEditor_ConnectionStatusOnlyOnline;

      // Unselected, non-online connections keep an empty message, giving text such as "A --> B "
      // with a trailing space.
      if (isSelectedConnection && (string.IsNullOrEmpty(connectionStatusMessage)))
        connectionStatusMessage = isOnlyConfiguredConnection ? BaseWrapperDtmResources.TopologyVisualEditor_ConnectionStatusOnlyConfigured : BaseWrapperDtmResources.TopologyVisualEditor_ConnectionStatusCorrect;

      return new ToolTip { Content = connection.PortFrom.FullName + " --> " + connection.PortTo.FullName + " " + connectionStatusMessage };
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
