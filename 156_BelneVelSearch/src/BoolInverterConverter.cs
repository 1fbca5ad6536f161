/*
 * Negates a bound boolean for WPF bindings, so a true source value shows as false on the target
 * and a false one as true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.Search
{
    public class BoolInverterConverter : IValueConverter
    {
    	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    	{
    		// The value is cast directly, so a null or non-boolean source throws instead of
    		// converting.
    		return !(bool)value;
    	}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
}
}
