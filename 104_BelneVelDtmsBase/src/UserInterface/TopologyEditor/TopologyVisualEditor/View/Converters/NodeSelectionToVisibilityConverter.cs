/*
 * Shows a connection-related element only when the connection touches the given device, by
 * comparing that device with the owners of both end ports.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Connection;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.View.Converters
{
  public class NodeSelectionToVisibilityConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // Wrong or missing value types hide the element instead of throwing.
      if (!(values[0] is ConnectionViewModel) || !(values[1] is IDeviceViewModel<IDevicePortViewModel>))
        return Visibility.Collapsed;

      var connection = (ConnectionViewModel)values[0];
      var currentDevice = (IDeviceViewModel<IDevicePortViewModel>)values[1];

      // Both operands are interface-typed, so == compares references: the very same device
      // instance must own one of the two ports.
      if (connection.PortFrom.OwnerDevice == currentDevice || connection.PortTo.OwnerDevice == currentDevice)
        return Visibility.Visible;
      return Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
