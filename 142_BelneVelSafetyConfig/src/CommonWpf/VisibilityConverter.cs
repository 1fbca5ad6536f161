using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.CoreUtil.Attributes;


namespace BelneVel.SafetyConfig.CommonWpf
{
	/// <summary> Converts a boolean value into a <see cref="Visibility"/> object (<see cref="IValueConverter"/>). </summary>
	/// <remarks> The class implements <see cref="IValueConverter"/> to be XAML-compatible. </remarks>
	public class VisibilityConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary> Too trivial to be tested. </summary>
		[ExcludeFromAutomaticTest]
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A Visibility input passes through unless the parameter contains "not" or "invert" in
			// any case. Any other parameter falls through to the checks below, which return
			// Visible. A boolean input is first mapped to Visible (true) or Hidden (false); false
			// with a parameter naming a Visibility, e.g. "Collapsed", is handled like null below.
			if (value is bool)
			{
				value = (bool)value ? Visibility.Visible : Visibility.Hidden;
				if (Visibility.Hidden.Equals(value) && parameter is string && Enum.IsDefined(typeof(Visibility), parameter))
				{
					value = null;
				}
			}
			if (value is Visibility)
			{
				var returnVal = (Visibility)value;
				if (parameter == null)
				{
					return returnVal;
				}
				if (parameter.ToString().ToLowerInvariant().Contains("not") ||
					 parameter.ToString().ToLowerInvariant().Contains("invert"))
				{
					return Invert(returnVal);
				}
			}

			// With no parameter, null gives Hidden (not Collapsed) and any non-null value gives
			// Visible.
			if (parameter == null)
			{
				return value == null ? Visibility.Hidden : Visibility.Visible;
			}

			if (value != null)
			{
				return Visibility.Visible;
			}
			// For a null value, the parameter names the Visibility to return, e.g. "Collapsed". A
			// name that is not a member makes Enum.Parse throw.
			return Enum.Parse(typeof(Visibility), (string)parameter);
		}

		/// <summary>
		/// Hidden and Collapsed both map to Visible, so inverting twice turns Collapsed into
		/// Hidden.
		/// </summary>
		private Visibility Invert(Visibility returnVal)
		{
			switch (returnVal)
			{
				case Visibility.Visible:
					return Visibility.Hidden;
				case Visibility.Hidden:
				case Visibility.Collapsed:
					return Visibility.Visible;
				default:
					throw new ArgumentOutOfRangeException("returnVal");
			}
		}

		/// <summary> 
		/// Not implemented, because it is not necessary for this kind of converter.
		/// </summary>
		[Throws(typeof(NotSupportedException))]
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
