/*
 * Picks a localized caption for a device's configured status in a multi-binding. The first bound
 * value is the status and the second is the view model that turns resource keys into text.
 * Missing, unparsable or unhandled input yields null instead of throwing.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.DiagnosisData;
using BelneVel.DiagnosisUi.ViewModel;

namespace BelneVel.DiagnosisUi.Converters
{
    public class DeviceConfiguredStatusEnumToResourceStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2)
                return null;

            // The text from ToString is parsed case-insensitively, so either the enum value itself
            // or its name works: "configuredonline" becomes ConfiguredOnline.
            var success = Enum.TryParse(values[0]?.ToString(), true,
                out EcDeviceConstants.DeviceConfiguredStatus deviceConfiguredStatus);

            var viewModel = values[1] as IDiagnosisViewModelForUi;
            if (!success || viewModel == null)
                return null;

            string key;
            switch (deviceConfiguredStatus)
            {
                case EcDeviceConstants.DeviceConfiguredStatus.ConfiguredOnline:
                    key = "DeviceConfiguredStatusConfiguredOnline";
                    break;
                case EcDeviceConstants.DeviceConfiguredStatus.NotConfiguredOnline:
                    key = "DeviceConfiguredStatusNotConfiguredOnline";
                    break;

                case EcDeviceConstants.DeviceConfiguredStatus.ConfiguredOffline:
                // None shares the offline caption, so an unset status reads as configured offline.
                case EcDeviceConstants.DeviceConfiguredStatus.None:
                    key = "DeviceConfiguredStatusConfiguredOffline";
                    break;

                default:
                    return null;
            }

            return viewModel.GetResourcesForString(key);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
