/*
 * Picks the TextBlock style for a device-name binding: a ConfiguredDeviceViewModel gets
 * ConfiguredDeviceNameTextBlockStyle, and any other value, including null, gets
 * DefaultDeviceNameTextBlockStyle.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyTableEditor.View.Converters
{
    public class DeviceNameStyleConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is ConfiguredDeviceViewModel)
                             ? ConfiguredDeviceNameTextBlockStyle
                             : DefaultDeviceNameTextBlockStyle;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way, so converting back always yields null.
            return null;
        }

        /// <summary>
        /// Both styles are supplied from outside through the public setters; a style left unset
        /// makes Convert return null for that case.
        /// </summary>
        public Style ConfiguredDeviceNameTextBlockStyle { private get; set; }
        public Style DefaultDeviceNameTextBlockStyle { private get; set; }
    }
}
