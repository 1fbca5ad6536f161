/*
 * Composes the converters declared as XAML children into one converter, feeding each one's output
 * to the next.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace LanviTix.Utils.Ui.Converter
{
    [ContentProperty("Converters")]
    [ContentWrapper(typeof(ValueConverterCollection))]
    public class ConverterChain : IValueConverter
    {
        public ConverterChain()
        {
            Converters = new ValueConverterCollection();
        }

        public ValueConverterCollection Converters { get; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Left fold: for [A, B], Convert returns B(A(value)), and an empty list returns value
            // unchanged. Every step gets object as its target type, so the binding's real
            // targetType reaches none of them.
            return Converters.Aggregate(value, (current, converter) => converter.Convert(current, typeof(object), parameter, culture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Undoes the chain in reverse order: for [A, B], the result is
            // A.ConvertBack(B.ConvertBack(value)).
            return Converters.Reverse().Aggregate(value, (current, converter) => converter.ConvertBack(current, typeof(object), parameter, culture));
        }
    }

    public sealed class ValueConverterCollection : Collection<IValueConverter>
    {
    }
}
