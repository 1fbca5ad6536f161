/*
 * Runs a value through an ordered list of converters, each output feeding the next, and undoes
 * that by running their ConvertBack calls in reverse order.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using System.Collections.Generic;
using System.Globalization;

namespace LanviTix.SafetyConfiguration.UI
{
	[ContentProperty("Converters")]
	[ContentWrapper(typeof(ValueConverterCollection))]
	public class ConverterChain : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Every step receives typeof(object) as its target type instead of the chain's
			// targetType, while parameter and culture pass unchanged to all steps.
			Func<object, IValueConverter, object> func = (object current, IValueConverter converter) => converter.Convert(current, typeof(object), parameter, culture);
			IEnumerable<IValueConverter> enumerable = this.Converters;
			object result;
			if (enumerable == null)
			{
				result = null;
			}
			else
			{
				// Aggregate seeds with the incoming value, so for converters A then B the result
				// is B(A(value)), and an empty list returns value unchanged.
				result = enumerable.Aggregate(value, func);
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Func<object, IValueConverter, object> func = (object current, IValueConverter converter) => converter.ConvertBack(current, typeof(object), parameter, culture);
			IEnumerable<IValueConverter> enumerable = this.Converters;
			object result;
			if (enumerable == null)
			{
				result = null;
			}
			else
			{
				// Reversing means ConvertBack for A then B applies B first, then A.
				result = enumerable.Reverse<IValueConverter>().Aggregate(value, func);
			}
			return result;
		}

		public ValueConverterCollection Converters
		{
			get;
		} = new ValueConverterCollection();
	}
}
