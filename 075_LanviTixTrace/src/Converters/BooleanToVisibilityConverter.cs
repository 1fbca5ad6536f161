/*
 * Maps a bool to one of two configurable Visibility values for WPF bindings, and maps back by
 * comparing with the true value. The parameterless form uses Visible for true and Collapsed for
 * false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LanviTix.Trace.Converters
{
	internal sealed class BooleanToVisibilityConverter : IValueConverter
	{
		public BooleanToVisibilityConverter() : this(Visibility.Visible, Visibility.Collapsed)
		{
		}

		public BooleanToVisibilityConverter(Visibility trueValue, Visibility falseValue)
		{
			TrueValue = trueValue;
			FalseValue = falseValue;
		}

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var isTrue = false;
			// Any input that is not a bool, null included, yields FalseValue.
			if (value is bool)
			{
				isTrue = (bool)value;
			}

			return isTrue ? TrueValue : FalseValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only a value equal to TrueValue converts back to true, so with the defaults Hidden
			// also gives false.
			return value is Visibility visibility && Equals(visibility, TrueValue);
		}

		public Visibility FalseValue { get; set; }

		public Visibility TrueValue { get; set; }

		#endregion
	}
}
