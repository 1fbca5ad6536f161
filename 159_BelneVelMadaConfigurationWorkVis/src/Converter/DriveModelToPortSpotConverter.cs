/*
 * Maps a controller component node view model to the GoXam Spot where a port sits on the node,
 * choosing by the binding parameter and by whether the node has a top port.
 */
using Northwoods.GoXam;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using System;
using System.Windows.Data;

namespace BelneVel.MadaConfiguration.WorkVisual.Converter
{
    public class DriveModelToPortSpotConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var viewModel = value as GenericControllerComponentNodeViewModel;

            if (viewModel != null)
            {
                var parameterText = parameter as string;
                // This is a prefix match, so a parameter such as "ForceSensor12" also lands here,
                // at 96% of the width and a quarter of the way down the right edge.
                if (parameterText != null && parameterText.StartsWith("ForceSensor1"))
                {
                    return new Spot(0.96, 0.25);
                }

                if (parameterText != null && parameterText.StartsWith("ForceSensor2"))
                {
                    return new Spot(0.96, 0.75);
                }

                // Without a TopPort the port is centred on the top edge; with one it moves to
                // three quarters of the width.
                return string.IsNullOrEmpty(viewModel.TopPort) ? new Spot(0.5, 0.04) : new Spot(0.75, 0.04);
            }

            // Values that are not this view model get the top-left corner.
            return new Spot(0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
