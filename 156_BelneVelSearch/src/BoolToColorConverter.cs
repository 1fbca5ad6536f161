/*
 * Maps a bound boolean to a WPF brush for display: true gives the tomato brush and false gives
 * black.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.Search
{
    public class BoolToColorConverter : IValueConverter
    {
    	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    	{
    		// The direct cast means a null or non-boolean bound value throws rather than falling
    		// back to black.
    		if ((bool)value)
    			return Brushes.Tomato;
    		
    		return Brushes.Black;
    	}
    	
    	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    	{
    		throw new NotImplementedException();
    	}
    }
}
