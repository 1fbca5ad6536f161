/*
 * Turns an axis view model into tooltip text that says whether the axis is locked for coupling,
 * for simulation, or both. The bound value is read through its IsCoupling and IsSimulated flags,
 * and each flag that is set contributes one localized line from the SafetyConfigWorkVisual
 * resources. The resource accessor is created once per converter in the constructor and disposed
 * in the finalizer. Conversion back is not supported.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    public class ToolTipTextAggregatorForSimulatedAndCouplingAxis : IValueConverter
    {
        private readonly FrameworkResourceAccessor resources;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolTipTextAggregatorForSimulatedAndCouplingAxis"/> class.
        /// </summary>
        public ToolTipTextAggregatorForSimulatedAndCouplingAxis()
        {
            resources = new FrameworkResourceAccessor("SafetyConfigWorkVisual", false);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~ToolTipTextAggregatorForSimulatedAndCouplingAxis()
        {
            if (resources != null)
            {
                resources.Dispose();
            }
        }

        #endregion

        #region IValueConverter Members
        /// <summary>
        /// Converters the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        [ExcludeFromAutomaticTest]
        public object Convert([CanBeNull] object value, [CanBeNull] Type targetType,
                              [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Any non-null value that does not implement IAxisViewModel makes this cast throw
            // InvalidCastException.
            var axesConfigViewModel = (IAxisViewModel) value;

            // Stays empty for a non-coupling axis, so an axis that is neither coupling nor
            // simulated yields an empty string rather than null.
            string axisLockInfo = string.Empty;

            if (axesConfigViewModel.IsCoupling)
            {
                axisLockInfo = resources.GetString(this, "CouplingAxisLock");
            }

            if (!axesConfigViewModel.IsSimulated)
            {
                return axisLockInfo;
            }

            // Both flags are set: the coupling line, then a line break, then the simulated line.
            if (axesConfigViewModel.IsCoupling)
            {
                return string.Format("{0}{1}{2}", axisLockInfo, Environment.NewLine, resources.GetString(this, "SimulatedAxisLock"));
            }

            // Only the simulated flag can be set here, since the coupling case returned above; the
            // format call passes the resource string through unchanged.
            return string.Format("{0}", resources.GetString(this, "SimulatedAxisLock"));
        }

        /// <summary>
        /// Converters the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <exception cref="System.NotSupportedException">Always.</exception>
        [Throws(typeof (NotSupportedException))]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
