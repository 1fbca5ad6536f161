/*
 * Maps an installation action to true for every action except Uninstall.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.Update.Core;

namespace BelneVel.UpdateManager.BundleManagement.View.Converters
{
    [ValueConversion(typeof(InstallationAction?), typeof(bool))]
    public class DesiredActionToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var installationAction = value as InstallationAction?;
            // A null or non-InstallationAction value returns Binding.DoNothing, so the target
            // keeps its current value.
            if (!installationAction.HasValue) return Binding.DoNothing;
            return installationAction != InstallationAction.Uninstall;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
