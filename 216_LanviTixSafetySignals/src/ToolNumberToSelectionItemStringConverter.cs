/*
 * A WPF value converter between tool numbers and their display strings: a single uint becomes its
 * string, a sequence of uints becomes a List<string>, and any other value passes through
 * unchanged. ConvertBack turns a string back into a uint with uint.Parse, which throws on text
 * that is not a valid unsigned number.
 */
namespace LanviTix.SafetySignals
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    internal class ToolNumberToSelectionItemStringConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is uint)
            {
                return ((uint)value).ToString();
            }

            if (!(value is IEnumerable<uint> uints))
            {
                return value;
            }

            return new List<string>(uints.Select(i => i.ToString()).ToList());
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string number))
            {
                return value;
            }

            return uint.Parse(number);
        }

        #endregion
    }
}
