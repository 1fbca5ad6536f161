/*
 * Turns a boxed PackageProvisionMethod into its localized description text. A null value is
 * tolerated and every unnamed value throws, and the value passed in goes back unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.Update.ClientUtils;
using BelneVel.UpdateManager.Properties;

namespace BelneVel.UpdateManager.RolloutManagement.View.Converters
{
    public class PackageProvisioningDesctiptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // DependencyProperty.UnsetValue makes WPF fall back to the binding's FallbackValue or
            // the property default. Without this check, the cast below would throw on null.
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            switch ((PackageProvisionMethod)value)
            {
                case PackageProvisionMethod.Automatic:
                    return Resources.PackageProvisionMethodAutomaticDescription;
                case PackageProvisionMethod.Upload:
                    return Resources.PackageProvisionMethodUploadDescription;
                case PackageProvisionMethod.FileServer:
                  return Resources.PackageProvisionMethodFileServerDescription;
                case PackageProvisionMethod.None:
                  return Resources.PackageProvisionMethodNoneDescription;
                // Only the four named members have descriptions; any other numeric value throws
                // ArgumentOutOfRangeException.
                default: throw new ArgumentOutOfRangeException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
