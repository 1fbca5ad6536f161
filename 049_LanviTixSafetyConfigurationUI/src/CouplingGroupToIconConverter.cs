using System;
using System.Globalization;
using System.Windows.Data;

namespace LanviTix.SafetyConfiguration.UI
{
	/// <summary>
	/// Maps coupling groups 1 to 6, given as uint, to icon paths under SafetyConfiguration/.
	/// </summary>
	public class CouplingGroupToIconConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A boxed int does not match here, so the bound value must be uint.
			object result;
			if (value is uint)
			{
				string str;
				switch ((uint)value)
				{
				case 1u:
					str = "couplegroup1";
					break;
				case 2u:
					str = "couplegroup2";
					break;
				case 3u:
					str = "couplegroup3";
					break;
				case 4u:
					str = "couplegroup4";
					break;
				case 5u:
					str = "couplegroup5";
					break;
				case 6u:
					str = "couplegroup6";
					break;
				default:
					str = null;
					break;
				}
				result = "SafetyConfiguration/" + str;
			}
			else
			{
				result = null;
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way only: an icon cannot be mapped back to a group.
			throw new NotSupportedException();
		}
	}
}
