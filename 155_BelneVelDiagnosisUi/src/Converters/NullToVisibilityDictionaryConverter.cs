/*
 * Turns a Dictionary<int, string> and an integer converter parameter into a visibility. The result
 * is Visible only when the key is present and its text is non-empty, and Collapsed otherwise.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.DiagnosisUi.Converters
{
    public class NullToVisibilityDictionaryConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var result = getValue(value, parameter);

            if (result == null)
                return Visibility.Collapsed;

            var stringResult = result.ToString();
            return string.IsNullOrEmpty(stringResult) ? Visibility.Collapsed : Visibility.Visible;
        }

        private object getValue(object value, object parameter)
        {
            // Any other value type, including null, collapses the element.
            if (!(value is Dictionary<int, string> dictionary))
                return null;

            // The parameter is parsed from its text, so XAML can pass "3" to look up key 3. A
            // non-numeric or null parameter collapses the element.
            if (!int.TryParse(parameter?.ToString(), out int key))
                return null;

            return dictionary.TryGetValue(key, out string result) ? result : null;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) => throw new System.NotSupportedException();
    }
}
