/*
 * Converts an OptionType value into its Description text through EnumHelper, for one-way WPF
 * bindings. A null value, or one that fails the cast, gives the description of Undefined.
 */
using System;
using System.Windows.Data;
using BelneVel.CoreUtil.Misc;
using BelneVel.PriviVik.DataContracts;

namespace BelneVel.PriviVik.Converters
{
	[ValueConversion(typeof(OptionType), typeof(string))]
	public class OptionInstallationTypeConverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string defaultTypes = EnumHelper.GetEnumDescription(OptionType.Undefined);
			if(value == null)
				return defaultTypes;
			try
			{
				// The unboxing cast throws for a value that is not an OptionType, which sends
				// control to the fallback.
				defaultTypes = EnumHelper.GetEnumDescription((OptionType)value);
			}
			catch (Exception)
			{
				defaultTypes = EnumHelper.GetEnumDescription(OptionType.Undefined);
			}
			return defaultTypes;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Binding.DoNothing leaves the source unchanged.
			return Binding.DoNothing;
		}
	}
}
