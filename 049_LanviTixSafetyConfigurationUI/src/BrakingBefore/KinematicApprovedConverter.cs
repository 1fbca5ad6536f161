/*
 * Yields the unverified brake ramp text unless every element of the bound sequence is an
 * AxisViewModel whose ramp stop is approved. A value that is not an IEnumerable<object>, including
 * null, also yields that text, while an empty sequence yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using LanviTix.SafetyConfiguration.UI.Properties;

namespace LanviTix.SafetyConfiguration.UI.BrakingBefore
{
    public class KinematicApprovedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IEnumerable<object> enumerable))
            {
                return Resources.UnverifiedBrakeRamp;
            }

            return enumerable.Any(listElement =>
                !(listElement is AxisViewModel avm && avm.IsRampStopApproved))
                ? Resources.UnverifiedBrakeRamp
                : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
