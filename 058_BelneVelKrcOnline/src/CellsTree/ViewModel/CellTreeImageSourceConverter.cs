/*
 * Picks the tree icon for a controller from its online state and its controller generation.
 * Convert reads the state and firmware version from a FullDeviceInfoViewModel and maps the version
 * to a generation. It then returns the online, offline or unknown icon for that generation.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

using BelneVel.AtomsServices.DeviceControllerServices;

namespace BelneVel.KrcOnline.CellsTree.ViewModel
{
    public class CellTreeImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding to any target other than ImageSource is rejected with an exception.
            if (targetType != typeof(System.Windows.Media.ImageSource))
            {
                throw new ArgumentException("targetType");
            }

            // Null or unset input returns UnsetValue, so the binding falls back to its default.
            if (value == null || value == System.Windows.DependencyProperty.UnsetValue)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }

            FullDeviceInfoViewModel deviceInfo = value as FullDeviceInfoViewModel;

            // A value that is not a FullDeviceInfoViewModel counts as state None and gets the
            // unknown icon.
            var deviceStatus = deviceInfo?.State ?? FullDeviceInfoViewModel.OnlineState.None;
            // Without device info, the generation stays at the enum's default value.
            ControllerGenerationType generationType = new ControllerGenerationType();
            if (deviceInfo?.DeviceInfo != null)
            {
                generationType = ControllerGeneration.FromFirmwareVersion(deviceInfo.DeviceInfo.FirmwareVersion);
            }


            // Example: an Online state with firmware that maps to Krc5 returns Icons.Krc5; the
            // same firmware while Offline returns Icons.Krc5Offline.
            switch (deviceStatus)
            {
                case FullDeviceInfoViewModel.OnlineState.Online:
                    return GetOnlineIcon(generationType);

                case FullDeviceInfoViewModel.OnlineState.Offline:
                    return GetOfflineIcon(generationType);

                default:
                    return GetUnknownIcon(generationType);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only source-to-target conversion is supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Generation None shares the KRC4 icons here and in the two methods below; any generation
        /// other than None, Krc4 and Krc5 throws.
        /// </summary>
        private static BitmapImage GetOfflineIcon(ControllerGenerationType generationType)
        {
            switch (generationType)
            {
                case ControllerGenerationType.None:
                case ControllerGenerationType.Krc4:
                    return Icons.Krc4Offline;
                case ControllerGenerationType.Krc5:
                    return Icons.Krc5Offline;
                default:
                    throw new ArgumentOutOfRangeException(nameof(generationType), generationType, null);
            }
        }

        private static BitmapImage GetOnlineIcon(ControllerGenerationType generationType)
        {
            switch (generationType)
            {
                case ControllerGenerationType.None:
                case ControllerGenerationType.Krc4:
                    return Icons.Krc4;
                case ControllerGenerationType.Krc5:
                    return Icons.Krc5;
                default:
                    throw new ArgumentOutOfRangeException(nameof(generationType), generationType, null);
            }
        }

        private object GetUnknownIcon(ControllerGenerationType generationType)
        {
            switch (generationType)
            {
                case ControllerGenerationType.None:
                case ControllerGenerationType.Krc4:
                    return Icons.Krc4Unknown;
                case ControllerGenerationType.Krc5:
                    return Icons.Krc5Unknown;
                default:
                    throw new ArgumentOutOfRangeException(nameof(generationType), generationType, null);
            }
        }
    }
}
