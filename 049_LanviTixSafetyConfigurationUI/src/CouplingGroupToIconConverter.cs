/*
 * Maps a coupling group number from 1 to 6 to an icon resource path under SafetyConfiguration/; it
 * converts one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LanviTix.SafetyConfiguration.UI
{
	public class CouplingGroupToIconConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object result;
			// Only a boxed uint matches, so an int 3 yields null.
			if (value is uint)
			{
				string iconName;
				switch ((uint)value)
				{
				case 1u:
					iconName = "couplegroup1";
					break;
				case 2u:
					iconName = "couplegroup2";
					break;
				case 3u:
					iconName = "couplegroup3";
					break;
				case 4u:
					iconName = "couplegroup4";
					break;
				case 5u:
					iconName = "couplegroup5";
					break;
				case 6u:
					iconName = "couplegroup6";
					break;
				default:
					iconName = null;
					break;
				}
				// Numbers outside 1 to 6 leave iconName null, and concatenation then gives just
				// "SafetyConfiguration/", e.g. for 7.
				result = "SafetyConfiguration/" + iconName;
			}
			else
			{
				result = null;
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
