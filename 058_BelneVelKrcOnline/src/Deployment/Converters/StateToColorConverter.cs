using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using BelneVel.AtomsServices.Interfaces.Deployment;

namespace BelneVel.KrcOnline.Deployment.Converters
{
    /// <summary>
    /// Converts a state of a <see cref="Target"/> to specified colors.
    /// </summary>
    public class StateToColorConverter : IValueConverter
    {
        private static SolidColorBrush orangeBrush;
        private static SolidColorBrush redBrush;
        private static SolidColorBrush normalBrush;

        /// <summary>
        /// Converts the specified state of a <see cref="Target"/> to a <see cref="SolidColorBrush"/>.
        /// </summary>
        /// <param name="value">
        /// The state of a <see cref="Target"/>. The state must be represented by a <see cref="TargetState"/> enum.
        /// </param>
        /// <returns>
        /// One state-specific <see cref="SolidColorBrush"/>.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-TargetState value becomes the enum's default value, so what it shows
            // depends on that default member.
            switch ((value as TargetState?).GetValueOrDefault())
            {
                case TargetState.Inactive:
                    {
                        return Brushes.LightGray;
                    }

                case TargetState.Active:
                case TargetState.Unknown:
                    {
                        return NormalBrush;
                    }

                case TargetState.Failure:
                    {
                        return RedBrush;
                    }

                // Any state not listed above, including values added later, is shown in the alert
                // orange.
                default:
                    {
                        return OrangeBrush;
                    }
            }
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Gets the normal brush.
        /// </summary>
        /// <value>The normal brush.</value>
        internal static SolidColorBrush NormalBrush => normalBrush ?? (normalBrush = GetNormalBrush());

        /// <summary>
        /// Gets the red brush or a solid red color brush if no red brush could be found.
        /// </summary>
        internal static SolidColorBrush RedBrush => redBrush ?? (redBrush = Application.Current?.TryFindResource("ThemeAlertHighBrush") as SolidColorBrush ?? Brushes.Red);

        /// <summary>
        /// Gets the orange brush or a solid orange color brush if no orange brush could be found.
        /// </summary>
        internal static SolidColorBrush OrangeBrush => orangeBrush ?? (orangeBrush = Application.Current?.TryFindResource("ThemeAlertNormalBrush") as SolidColorBrush ?? Brushes.Orange);

        /// <summary>
        /// Gets the normal brush.
        /// </summary>
        /// <returns>Gets the normal brush.</returns>
        private static SolidColorBrush GetNormalBrush()
        {
            var matchingResource = Application.Current?.TryFindResource("StatBusyColor");
            Color normalBrushColor;
            // The resource is expected to be a Color, not a brush. Anything else falls back to
            // green.
            if (matchingResource is Color color)
            {
                normalBrushColor = color;
            }
            else
            {
                return Brushes.Green;
            }

            return new SolidColorBrush(normalBrushColor);
        }
    }
}
