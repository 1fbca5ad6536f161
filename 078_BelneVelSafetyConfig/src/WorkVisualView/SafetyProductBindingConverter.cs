/*
 * Converts a SafetyProductEnum into the visibility, or a flag, of the UI part named by the
 * converter parameter. The axis monitoring tab and MonitoringSpaceType need Sop83. The spaces,
 * tools and reference position tabs and the global parameters subpage need any product other than
 * None. The converter works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.SafetyProducts;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    public class SafetyProductBindingConverter : IValueConverter
    {
        #region IValueConverter Members
        [ExcludeFromAutomaticTest]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a SafetyProductEnum; any other value, including null, makes the
            // cast throw. Example: None with the parameter "ToolsTab" gives Collapsed.
            var product = (SafetyProductEnum)value;
            switch (parameter.ToString())
            {
                case "AxisMonitoringTab":
                    return product == SafetyProductEnum.Sop83 ? Visibility.Visible : Visibility.Collapsed;
                case "SpacesTab":
                case "ToolsTab":
                case "ReferencePositionTab":
                    return product != SafetyProductEnum.None ? Visibility.Visible : Visibility.Collapsed;
                case "GlobalParametersSubpage":
                    return product != SafetyProductEnum.None ? Visibility.Visible : Visibility.Collapsed;
                // This case returns a bool rather than a Visibility, so its binding target must be
                // a boolean property. Unknown parameter names also give false.
                case "MonitoringSpaceType":
                    return product == SafetyProductEnum.Sop83;
                default:
                    return false;
            }
        }

        #endregion

        #region Public Methods
        [Throws(typeof(NotSupportedException))]
        public object ConvertBack(
                   object value,
                   Type targetType,
                   object parameter,
                   CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
