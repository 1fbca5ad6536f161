using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.WorkVisual.Trace.Analysis.util;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel;

namespace BelneVel.WorkVisual.Trace.Analysis.View.Converters
{
    /// <summary>
    /// Converts a name into whether its tool tip is shown: empty names use the constant default,
    /// others follow the current option.
    /// </summary>
    public class NameConverter : IValueConverter
    {
        /// <summary>
        /// dependent on the value given (string.empty or not) this method defines whether the tool tip which displays the name in the more extensive form is active.
        /// </summary>
        /// <param name="value">the value to convert from. E.g. item name with additional information</param>
        /// <param name="targetType"> the type to convert the value to. Not used. </param>
        /// <param name="parameter"> additional parameter. Not used. </param>
        /// <param name="culture"> the culture to use</param>
        /// <returns> the default tool tip state for an empty value, otherwise the tool tip state of the options.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value is checked before ToString is called; a value whose string form is
            // empty counts as empty.
            return value == null || string.IsNullOrEmpty(value.ToString()) 
            ? Constants.DefaultIsLegacyNamesTooltipActive 
            : TraceAnalysisOptionViewModel.Instance.IsLegacyNamesTooltipActive;
        }

        /// <summary>
        /// One-way only; bindings that write back are ignored.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
