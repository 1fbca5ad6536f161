/*
 * Turns a configuration type into the localized group heading shown in the view by comparing the
 * value's string form with the names of UserSpecific, Landalia and New, so either an enum value or
 * its name as a string works.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;


namespace BelneVel.WorkVisual.Trace.Config.View.Converters
{
	public class ConfigurationGroupingNamesConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string configurationType = value.ToString();

			if (configurationType == TraceConfigurationType.UserSpecific.ToString())
			{
				return Properties.Resources.ConfigGroupingUserSpecific;
			}

			if (configurationType == TraceConfigurationType.Landalia.ToString())
			{
				return Properties.Resources.ConfigGroupingLandalia;
			}

			if (configurationType == TraceConfigurationType.New.ToString())
			{
				return Properties.Resources.ConfigGroupingNew;
			}

			// Any other value, such as OptionDependent, is shown as its plain name; ConvertBack
			// returns Binding.DoNothing, so the source is never written.
			return configurationType;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
