/*
 * Turns a boxed PackageProvisionMethod into its localized label from the application resources.
 * Any value outside the four named members throws, and the value passed in goes back unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.Update.ClientUtils;
using BelneVel.UpdateManager.Properties;

namespace BelneVel.UpdateManager.RolloutManagement.View.Converters
{
    public class PackageProvisionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is an unboxing cast, so a null value throws here instead of producing a label.
            switch ((PackageProvisionMethod)value)
            {
                case PackageProvisionMethod.Automatic:
                    return Resources.PackageProvisionMethodAutomatic;
                case PackageProvisionMethod.Upload:
                    return Resources.PackageProvisionMethodUpload;
                case PackageProvisionMethod.FileServer:
                    return Resources.PackageProvisionMethodFileServer;
                case PackageProvisionMethod.None:
                    return Resources.PackageProvisionMethodNone;
                // Numeric enum values with no named member end up here and throw rather than
                // showing an empty label.
                default: throw new ArgumentOutOfRangeException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
