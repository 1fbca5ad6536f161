using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using LanviTix.SafetyConfiguration.Contracts.Enums;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceMonitoringOverview
{
    /// <summary>
    /// Class SpaceIconConverter.
    /// Implements the <see cref="IMultiValueConverter" />
    /// </summary>
    /// <seealso cref="IMultiValueConverter" />
    [SuppressMessage(
        "StyleCop.CSharp.OrderingRules",
        "SA1201:Elements must appear in the correct order",
        Justification = "Reviewed. Suppression is OK here.")]
    public class SpaceIconConverter : IMultiValueConverter
    {
        #region Public Methods and Operators

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding" /> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty" />.<see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding" />.<see cref="F:System.Windows.Data.Binding.DoNothing" /> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> or the default value.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A protected space is drawn with the half-arrow icon variant; values[0] carries
            // IsProtectedSpace and values[1] the range type.
            bool isHalfArrow;
            // The values array must hold at least two entries, or indexing throws; an unset or
            // wrong-typed entry yields an empty string.
            object isProtectedSpaceObject = values[0];
            if (isProtectedSpaceObject is bool)
            {
                isHalfArrow = (bool)isProtectedSpaceObject;
                object rangeType = values[1];
                if (rangeType is SpaceRangeType)
                {
                    var sizeIndex = (SpaceRangeType)rangeType;
                    string result;
                    switch (sizeIndex)
                    {
                        case SpaceRangeType.Axis:
                            result = isHalfArrow ? "SafetyConfiguration/axis_protected" : "SafetyConfiguration/axis_workspace";
                            break;
                        case SpaceRangeType.CartesianSize:
                            result = isHalfArrow
                                                   ? "SafetyConfiguration/cartesian_protected"
                                                   : "SafetyConfiguration/cartesian_workspace";
                            break;
                        default:
                            // Any range type other than Axis or CartesianSize gets no icon,
                            // returned as an empty string instead of UnsetValue.
                            result = string.Empty;
                            break;
                    }
                    return result;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// Not supported here.
        /// See <see cref="T:System.Windows.Data.IMultiValueConverter" />.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return (see <see cref="M:System.Windows.Data.IValueConverter.ConvertBack" />).</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public object[] ConvertBack(
            object value,
            Type[] targetTypes,
            object parameter,
            CultureInfo culture)
        {
            // The icon is display-only, so no value is converted back to the sources.
            throw new NotSupportedException();
        }

        #endregion
    }
}
