using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.AtomsServices.FileInfoProvider
{
	[ValueConversion(typeof(long), typeof(string))]
	public class FileSizeConverter : IValueConverter
	{
		private const string DefaultValue = "0 byte";

		/// <summary>
		/// Turns a byte count into a label. Null, empty or non-numeric input gives "0 byte"; e.g.
		/// 1572864 gives "1.50 MB" and 1536 gives "1.5 KB".
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return DefaultValue;
			}

			//the value will be numeric, but as it comes as a string, we need to cast it
			string sizeString = value.ToString();

			if (String.IsNullOrEmpty(sizeString))
			{
				return DefaultValue;
			}

			//This is done with decimal as the finished string will look better!
			//ie 1.1 MB rather than 1.104 MB
			decimal size;

			if (! decimal.TryParse(sizeString, out size))
			{
				return DefaultValue;
			}

			decimal kilobyte = size / 1024;
			decimal megabyte = kilobyte / 1024;

			// Convert the size into an apropriate label
			if (megabyte > 1)
			{
				//megabytes
				return string.Format("{0:N2} MB", megabyte);
			}

			if (kilobyte > 1)
			{
				//kilobytes
				return string.Format("{0:N1} KB", kilobyte);
			}

			//bytes
			return string.Format("{0:N0} bytes", size);
		}


		/// <summary>
		/// One-way converter; binding back leaves the source unchanged.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
