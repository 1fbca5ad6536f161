/*
 * Turns a bool into the localized Activated or Deactivated resource text for display, and maps
 * those exact texts back to bool, yielding null for anything else.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LanviTix.SafetyConfiguration.UI.Properties;

namespace LanviTix.SafetyConfiguration.UI
{
	public class BooleanToTranslatedActivationConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object result;
			if (value is bool)
			{
				bool b = (bool)value;
				if (!b)
				{
					result = Resources.Deactivated;
				}
				else
				{
					result = Resources.Activated;
				}
			}
			else
			{
				result = null;
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Input text is only read when targetType has a full name; otherwise the result is
			// null.
			string text = (targetType.FullName == null) ? null : (value as string);
			object result;
			if (text == null)
			{
				result = null;
			}
			else
			{
				// Matching is exact and case-sensitive against the current resource strings.
				if (text.Equals(Resources.Activated))
				{
					result = true;
				}
				else
				{
					if (text.Equals(Resources.Deactivated))
					{
						result = false;
					}
					else
					{
						result = null;
					}
				}
			}
			return result;
		}
	}
}
