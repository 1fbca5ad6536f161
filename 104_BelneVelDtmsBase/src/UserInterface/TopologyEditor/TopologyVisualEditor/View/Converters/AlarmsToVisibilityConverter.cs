/*
 * Turns a bound list of topology alarms into a visibility, showing the element only while at least
 * one alarm exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.View.Converters
{
  public class AlarmsToVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A null value, or one that is not an IList of ITopologyAlarm, becomes null here and yields
      // Collapsed, the same as an empty list.
      var topologyAlarms = value as IList<ITopologyAlarm>;
      return topologyAlarms != null && topologyAlarms.Any() ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
