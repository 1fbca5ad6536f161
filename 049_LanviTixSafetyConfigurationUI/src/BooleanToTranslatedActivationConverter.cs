using System;
using System.Globalization;
using System.Windows.Data;
using LanviTix.SafetyConfiguration.UI.Properties;

namespace LanviTix.SafetyConfiguration.UI
{
	/// <summary>
	/// Turns a bool into the translated "activated" or "deactivated" text and parses that text
	/// back; anything else maps to null.
	/// </summary>
	public class BooleanToTranslatedActivationConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			bool flag = value is bool;
			object result;
			// Only a real bool is translated; null or any other type gives null.
			if (flag)
			{
				bool b = (bool)value;
				bool flag2 = !b;
				if (flag2)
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
			string text = (targetType.FullName == null) ? null : (value as string);
			bool flag = text == null;
			object result;
			if (flag)
			{
				result = null;
			}
			else
			{
				// The match is exact and ordinal, so it only succeeds against the text of the
				// current resource culture.
				bool flag2 = text.Equals(Resources.Activated);
				if (flag2)
				{
					result = true;
				}
				else
				{
					bool flag3 = text.Equals(Resources.Deactivated);
					if (flag3)
					{
						result = false;
					}
					else
					{
						// Text that is neither translation gives null rather than a default bool.
						result = null;
					}
				}
			}
			return result;
		}
	}
}
