/*
 * Turns a bound value and its unit into display text for WPF bindings. In the multi-binding form,
 * values[0] holds the value and values[1] holds the unit. An IValueData value is formatted as a
 * whole, a converter parameter sets the number of decimals for a double, and other types are
 * joined with the unit through FormatHelpers or a plain space. The single-binding form only
 * formats IValueData and returns an empty string for anything else. Both ConvertBack methods throw
 * NotSupportedException.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.SafetyConfig.ViewModel.Helpers;


namespace BelneVel.SafetyConfig.CommonWpf
{
	public class ValueUnitConcatConverter : IValueConverter, IMultiValueConverter
	{
		#region IMultiValueConverter Members

		/// <summary> Too trivial to be tested. </summary>
		[ExcludeFromAutomaticTest]
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Until both bindings have resolved, an empty string is shown. values must hold at
			// least two entries, or the indexing here throws.
			if ((values[0] == DependencyProperty.UnsetValue) || (values[1] == DependencyProperty.UnsetValue))
			{
				return string.Empty;
			}

			var value = values[0];
			if (value is IValueData)
			{
				// IValueData wins over the parameter, and the unit in values[1] is not used on
				// this path.
				return FormatHelpers.FormatValueData((IValueData)value);
			}

			string strValue;
			if (parameter != null)
			{
				// The parameter is a digit count given as a string. For example, "2" with 3.14159
				// builds format "F2" and gives "3.14" with a dot separator. The unboxing cast
				// requires a boxed double, so an int value throws here.
				strValue = ((double)value).ToString("F" + (string)parameter, CultureInfo.InvariantCulture);
				return FormatHelpers.ConcatTextUnit(strValue, (string)values[1]);
			}

			// int and uint only set strValue and fall through to the plain join at the end.
			// Doubles and other types return at once.
			if (value is int)
			{
				strValue = ((int)value).ToString(CultureInfo.InvariantCulture);
			}
			else if (value is uint)
			{
				strValue = ((uint)value).ToString(CultureInfo.InvariantCulture);
			}
			else if (value is double)
			{
				return FormatHelpers.ConcatValueUnit((double)value, (string)values[1]);
			}
			else
			{
				return FormatHelpers.ConcatTextUnit(value.ToString(), (string)values[1]);
			}

			// For example, 5 and "mm" give "5 mm". A null unit leaves a trailing space, "5 ".
			return strValue + " " + values[1];
		}

		/// <summary> 
		/// Not implemented, because it is not necessary for this kind of converter.
		/// </summary>
		[Throws(typeof(NotSupportedException))]
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion

		#region IValueConverter Members

		/// <summary> Too trivial to be tested. </summary>
		[ExcludeFromAutomaticTest]
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == DependencyProperty.UnsetValue)
			{
				return string.Empty;
			}

			// Raw numbers are not formatted in this form, because only IValueData produces text.
			var vd = value as IValueData;

			if (vd != null) { return FormatHelpers.FormatValueData(vd); }

			return string.Empty;
		}

		/// <summary> 
		/// Not implemented, because it is not necessary for this kind of converter.
		/// </summary>
		[Throws(typeof(NotSupportedException))]
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion IValueConverter Members
	}
}
