using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    /// <summary>
    /// Turns a value-data object into tooltip text: the allowed range for double, unsigned and
    /// signed integer values, and an input hint for SNN date, SNN time and IP address values. Any
    /// other value, including null, gives null, so WPF shows no tooltip.
    /// </summary>
    public class ToolTipConverter : IValueConverter, IDisposable
    {
        private bool disposed;

        private ResourceAccessorBase resources;

        /// <summary>
        /// Destructor.
        /// </summary>
        ~ToolTipConverter()
        {
            // Passes false so the finalizer only sets the disposed flag. The accessor is not
            // touched here because it may already have been finalized.
            Dispose(false);
        }

        private ResourceAccessorBase Resources
        {
            // The resource accessor is created on first use only. A converter that never converts
            // never creates one, so Dispose has nothing to release.
            get { return resources ?? (resources = new FrameworkResourceAccessor("SafetyConfigWorkVisual", false)); }
        }

        #region IValueConverter Members

        /// <summary>
        /// A value converter must not be part of any automatic unit tests.
        /// </summary>
        /// <param name="value"> The value to convert.  </param>
        /// <param name="targetType"> The optional target type of the conversion.  </param>
        /// <param name="parameter"> The optionally supplied converter parameter.  </param>
        /// <param name="culture"> The optional <see cref="CultureInfo"/> to be used for localization of the parameter
        ///                      and return value.  </param>
        /// <returns> The result of the conversion.  </returns>
        [ExcludeFromAutomaticTest]
        public object Convert([CanBeNull] object value, [CanBeNull] Type targetType,
                              [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            var doubleValueData = value as DoubleValueData;
            if (doubleValueData != null)
            {
                var doubleData = doubleValueData;

                // All three numeric kinds share the "MinMaxValueToolTip" resource, which takes the
                // description, the formatted minimum and the formatted maximum. Double bounds are
                // formatted with the value's Accuracy; integer bounds are formatted without it.
                string axisInfo = Resources.GetString(this, "MinMaxValueToolTip", doubleData.Description,
                                                      FormatHelpers.ConcatValueUnit(doubleData.Min, doubleData.Accuracy, doubleData.Unit),
                                                      FormatHelpers.ConcatValueUnit(doubleData.Max, doubleData.Accuracy, doubleData.Unit));
                return axisInfo;
            }

            var uintValueData = value as UIntValueData;
            if (uintValueData != null)
            {
                var uIntData = uintValueData;

                string axisInfo = Resources.GetString(this, "MinMaxValueToolTip", uIntData.Description,
                                                      FormatHelpers.ConcatValueUnit(uIntData.Min, uIntData.Unit),
                                                      FormatHelpers.ConcatValueUnit(uIntData.Max, uIntData.Unit));
                return axisInfo;
            }

            var intValueData = value as IntValueData;
            if (intValueData != null)
            {
                var intData = intValueData;
                string axisInfo = Resources.GetString(this, "MinMaxValueToolTip", intData.Description,
                                                      FormatHelpers.ConcatValueUnit(intData.Min, intData.Unit),
                                                      FormatHelpers.ConcatValueUnit(intData.Max, intData.Unit));
                
                return axisInfo;
            }
            
            // Date, time and IP values get a fixed hint that does not depend on the value's
            // contents.
            if (value is SnnDateValueData)
            {
                return Resources.GetString(this, "CipSafetySnnDateToolTip");
            }

            if (value is SnnTimeValueData)
            {
                return Resources.GetString(this, "CipSafetySnnTimeToolTip");
            }

            if (value is CipSafetyIpValueData)
            {
                return Resources.GetString(this, "CipSafetyIpAddressToolTip");
            }
            

            return null;
        }

        /// <summary>
        /// Converts a value. This method is not supported.
        /// </summary>
        /// <param name="value"> The value to convert.  </param>
        /// <param name="targetType"> The optional target type of the conversion.  </param>
        /// <param name="parameter"> The optionally supplied converter parameter.  </param>
        /// <param name="culture"> The optional <see cref="CultureInfo"/> to be used for localization of the parameter
        ///                      and return value.  </param>
        /// <returns> The result of the conversion.  </returns>
        /// <exception cref="NotSupportedException"> Always.  </exception>
        [Throws(typeof(NotSupportedException))]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and optionally managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Managed resources are already released, so the finalizer does not need to run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by an instance of the <see cref="ToolTipConverter"/> class and
        /// optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> then release managed resources too.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                if (resources != null)
                {
                    resources.Dispose();
                }
            }

            // The flag is set on both paths, so a later Dispose(true) will not release the
            // accessor again.
            disposed = true;
        }

        #endregion
    }
}
