/*
 * Provides two WPF value converters for the device selection UI. InputStateIconConverter turns an
 * AddressInputState into an icon image fetched through its ImageCache base. Invalid and
 * AlreadySelected give the Warning image, Resolving gives the Busy image, and any other state
 * gives no image. SelectionModeConverter maps DeviceSelectionMode to an int index and back, with
 * Discovery as 0 and Manual as 1. Both reject an unexpected target type with ArgumentException and
 * turn null or unset input into DependencyProperty.UnsetValue.
 */
using BelneVel.Common.ResourceAccess;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.Vrp.DeviceSelection
{
    /// <summary>
    /// Converts a <see cref="AddressInputState"/> value into an icon image (if applicable).
    /// </summary>
    public class InputStateIconConverter : ImageCache, IValueConverter
    {
        #region Construction

        /// <summary>
        /// The path pattern with its {0} placeholder goes to ImageCache, and GetImage later
        /// receives only the names "Warning" or "Busy".
        /// </summary>
        public InputStateIconConverter()
            : base(@"..\..\Resources\Images\Symbol{0}.png")
        {
        }

        #endregion

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(targetType != typeof(ImageSource))
                throw new ArgumentException(
                    $"{nameof(targetType)} is not of expected type \"{nameof(ImageSource)}\"",
                    nameof(targetType));

            // Returning UnsetValue makes the binding fall back to its FallbackValue or the
            // property default instead of showing a wrong icon.
            if(value is null || value == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;

            // Unboxing throws InvalidCastException if the bound value is not an AddressInputState.
            var state = (AddressInputState)value;

            string iconName = null;
            switch(state)
            {
                case AddressInputState.Invalid:
                case AddressInputState.AlreadySelected:
                    iconName = "Warning";
                    break;
                case AddressInputState.Resolving:
                    iconName = "Busy";
                    break;
            }

            // States not matched by the switch leave iconName null, so they show no icon.
            if(iconName is null)
                return DependencyProperty.UnsetValue;

            return GetImage(iconName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way, because an image cannot be mapped back to a state.
            throw new NotSupportedException();
        }
    }

    public class SelectionModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(targetType != typeof(int))
                throw new ArgumentException(
                    $"{nameof(targetType)} is not of expected type \"int\"",
                    nameof(targetType));

            if(value is null || value == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;

            if((DeviceSelectionMode)value == DeviceSelectionMode.Discovery)
                return 0;

            if((DeviceSelectionMode)value == DeviceSelectionMode.Manual)
                return 1;

            // Any other mode, such as Unknown, gives -1, which the reverse conversion turns back
            // into Unknown.
            return -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(targetType != typeof(DeviceSelectionMode))
                throw new ArgumentException(
                $"{nameof(targetType)} is not of expected type \"{nameof(DeviceSelectionMode)}\"",
                nameof(targetType));

            if(value is null || value == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;

            if((int)value == 0)
                return DeviceSelectionMode.Discovery;

            if((int)value == 1)
                return DeviceSelectionMode.Manual;

            // Any index other than 0 or 1 maps to Unknown. For example, -1 or 2 both give Unknown.
            return DeviceSelectionMode.Unknown;
        }
    }
}
