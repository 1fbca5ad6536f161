using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.KrcOnline.OnlineSelection.ViewModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.KrcOnline.CellsTree.ViewModel
{
    /// <summary>
    /// Class OnlineSelectionTreeImageSourceConverter.
    /// Implements the <see cref="IValueConverter" />
    /// </summary>
    /// <seealso cref="IValueConverter" />
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly",
        Justification = "does not hold unmanaged resources"),
     SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
         Justification = "Instantiated via dependency injection")]
    public class OnlineSelectionTreeImageSourceConverter : IValueConverter
    {
        #region Implementation of IValueConverter
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an ImageSource target is accepted, so binding this converter to any other
            // property type throws.
            if(targetType != typeof(ImageSource))
            {
                throw new ArgumentException("targetType");
            }

            // A null value means no device is bound, which shows the disabled icon rather than an
            // online icon.
            if (value == null)
            {
                return Icons.Krc4Disabled;
            }

            // UnsetValue is passed through so the binding keeps its fallback behaviour.
            if (value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            // A value of any other type, or a view model without DeviceInfo, stays Undefined and
            // gets the Krc4 icon.
            DeviceInfoViewModel deviceInfoVM = value as DeviceInfoViewModel;

            ControllerGenerationType generation = ControllerGenerationType.Undefined;
            if (deviceInfoVM?.DeviceInfo != null)
            {
                generation = ControllerGeneration.FromFirmwareVersion(deviceInfoVM.DeviceInfo.FirmwareVersion);
            }

            return GetOnlineIcon(generation);
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        /// <exception cref="System.NotImplementedException">Not Used.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; a two-way binding would throw here.
            throw new NotImplementedException();
        }
        #endregion

        #region Private Static Methods
        private static BitmapImage GetOnlineIcon(ControllerGenerationType generationType)
        {
            switch (generationType)
            {
                // Undefined falls back to the Krc4 icon, so an unknown firmware version still
                // shows an online icon.
                case ControllerGenerationType.Undefined:
                case ControllerGenerationType.Krc4:
                    return Icons.Krc4;
                case ControllerGenerationType.Krc5:
                    return Icons.Krc5;
                // Any generation added to the enum later throws here until it gets its own icon.
                default:
                    throw new ArgumentOutOfRangeException(nameof(generationType), generationType, null);
            }
        }
        #endregion
    }
}
