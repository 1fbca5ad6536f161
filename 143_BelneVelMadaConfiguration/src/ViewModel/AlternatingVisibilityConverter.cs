/*
 * Shows an element when the bound boolean equals the boolean given as converter parameter and
 * hides it otherwise; converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BelneVel.MadaConfiguration.ViewModel
{
	public class AlternatingVisibilityConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The parameter must be a string such as "True" or "false", otherwise Parse throws.
			var target = Boolean.Parse(parameter as string);
			return target == (Boolean) value ? Visibility.Visible : Visibility.Hidden;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
