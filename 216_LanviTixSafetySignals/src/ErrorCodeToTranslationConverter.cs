namespace LanviTix.SafetySignals
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using LanviTix.SafetySignals.Properties;
    using LanviTix.SafetySignalsCore;

    /// <summary>
    ///     Converts an <see cref="SafetySignalError" />> to a translation string.
    /// </summary>
    public class ErrorCodeToTranslationConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        ///     Converts a value.
        /// </summary>
        /// <returns>
        ///     A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a SafetySignalError, null included, falls back to the generic
            // unknown-error text instead of throwing inside the binding.
            if (!(value is SafetySignalError))
            {
                // ReSharper disable once LocalizableElement
                return Resources.SignalErrorUnknown;
            }

            // Each known error code maps to its own resource string, so a new enum member shows
            // the unknown text until a case is added here.
            switch ((SafetySignalError)value)
            {
                case SafetySignalError.SignalNumberChangeNotAllowedInCurrentOperationMode:
                    return Resources.SignalErrorSignalNChange;
                case SafetySignalError.InvalidSignalValue:
                    return Resources.SignalErrorBadSignalVal;
                case SafetySignalError.InvalidSignalNumber:
                    return Resources.SignalErrorBadSignalNr;
                case SafetySignalError.NoSafetyMonitoringAvailable:
                    return Resources.SignalErrorNoSafeMon;
                // Ok maps to an empty string so that a signal without an error shows no message at
                // all.
                case SafetySignalError.Ok:
                    return string.Empty;
                default:
                    return Resources.SignalErrorUnknown;
            }
        }

        /// <summary>
        ///     Converts back.
        /// </summary>
        /// <returns>
        ///     A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <exception cref="NotImplementedException">Always</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding is one-way only, so this must never be reached; a two-way binding on
            // this converter would throw here.
            throw new NotImplementedException();
        }

        #endregion
    }
}
