using System;
using System.Globalization;
using System.Windows.Data;
using LanviTix.ProgrammingCore.Conversion;
using TelveVo.Create3D;

namespace LanviTix.Programming.Ui.Converters
{
    /// <summary>
    /// This <see cref="IValueConverter"/> is implemented to determine a flag if given <see cref="ISimComponent"/> is a 'KSS-controlled
    /// robot'.
    /// </summary>
    /// <seealso cref="IValueConverter" />
    public class IsKssRobotFlagConverter : IValueConverter
    {
        /// <inheritdoc cref="IValueConverter.Convert(object,Type,object,CultureInfo)" />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ISimComponent or IBehavior
            if (value is ISimComponent simComponent)
                return simComponent.IsKssRobot();

            // A behavior resolves through its node to the component. A missing node or component
            // gives false. Any other input falls through to false.
            if (value is IBehavior behavior)
                return behavior.Node?.Component?.IsKssRobot() == true;

            // Fallback
            return false;
        }

        /// <inheritdoc cref="IValueConverter.ConvertBack(object,Type,object,CultureInfo)" />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter is one-way only.
            throw new NotSupportedException("Back converting is not supported.");
        }
    }
}
