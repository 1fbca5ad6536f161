using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.OptionPackages.Views.Converters
{
	using Resources = BelneVel.BrisaLio.Properties.Resources;
	/// <summary>
	/// Converter for update strategy resources.
	/// </summary>
	public class UpdateStrategyResourceConverter : IValueConverter
	{
		/// <summary>
		/// Only these two strategies have display text; any other value converts to null.
		/// </summary>
		private static readonly
			Tuple<OnDemandOptionPackageUpdateStrategy, string>[]
			UpdateStrategies =
			{
				new Tuple<OnDemandOptionPackageUpdateStrategy, string>(OnDemandOptionPackageUpdateStrategy.ExactVersion, Resources.ExactVersion),
				new Tuple<OnDemandOptionPackageUpdateStrategy, string>(OnDemandOptionPackageUpdateStrategy.LatestVersion, Resources.LatestVersion)
			};

		#region IValueConverter Members

		/// <summary>
		/// Converts a value. 
		/// </summary>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <param name="value">The value produced by the binding source.</param><param name="targetType">The type of the binding target property.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Equals compares the boxed enum, so a value of another type, such as the strategy's
			// name as a string, gives null instead of a match.
			return UpdateStrategies.FirstOrDefault(x => x.Item1.Equals(value))?.Item2;
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The converter is one-way; returning DoNothing leaves the source value unchanged.
			return Binding.DoNothing;
		}

		#endregion
	}
}
