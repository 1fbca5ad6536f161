/*
 * WPF value converter that turns a device controller into a one-line label for display, and only
 * in the source-to-target direction.
 */
using System;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using BelneVel.Atoms.Device;

namespace BelneVel.PartialProjectHandler.Shared
{
    public class ControllerToStringConverter : IValueConverter
    {
        public object Convert(object value, [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")] Type targetType, object parameter, CultureInfo culture)
        {
            var controller = value as IDeviceController;
            if (controller != null)
            {
                // Formats name, controller type and firmware version; a null firmware version
                // prints as "?", giving for example "A (T - ?)".
                return controller.DisplayName + " (" + controller.ControllerType + " - " + (controller.FirmwareVersion ?? "?") + ")";
            }
            // Any value that is not an IDeviceController, null included, yields an empty string
            // and never null.
            return string.Empty;
        }

        public object ConvertBack([SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")] object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding back always throws, so this converter only works in one-way bindings.
            throw new NotSupportedException();
        }
    }
}
