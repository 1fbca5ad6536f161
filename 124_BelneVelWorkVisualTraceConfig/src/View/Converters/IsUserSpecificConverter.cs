/*
 * Maps a configuration type to a bool that says whether it counts as user specific, for binding to
 * boolean properties in the view.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;

namespace BelneVel.WorkVisual.Trace.Config.View.Converters
{
	public class IsUserSpecificConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Parsing the string form accepts both the enum value and its name; a name that
			// matches no member makes Enum.Parse throw before the switch is reached.
			var selectedValue =
				(TraceConfigurationType)Enum.Parse(typeof(TraceConfigurationType), value.ToString());
			
			switch (selectedValue)
			{
				// UserSpecific and New configurations belong to the user and count as user
				// specific; Landalia and OptionDependent do not.
				case TraceConfigurationType.UserSpecific:
					return true;
				case TraceConfigurationType.Landalia:
					return false;
				case TraceConfigurationType.OptionDependent:
					return false;
				case TraceConfigurationType.New:
					return true;
				default:
					// Reached for any parsed value that is not listed above, such as a number with
					// no matching member.
					throw new InvalidOperationException("The value for TraceConfigurationType is not valid");
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
