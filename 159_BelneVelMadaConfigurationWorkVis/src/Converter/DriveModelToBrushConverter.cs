/*
 * Picks the background brush for a drive-configuration node in a WPF binding: a gray vertical
 * gradient when the bound view model is marked drive-configuration relevant, and a
 * semi-transparent green gradient otherwise. Both brushes are built once in the static constructor
 * and shared by every conversion.
 */
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using System;
using System.Drawing;
using System.Windows.Data;
using UiMediaColors = System.Windows.Media.Colors;

namespace BelneVel.MadaConfiguration.WorkVisual.Converter
{
    public class DriveModelToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Returned only for nodes whose IsDriveConfigurationRelevant is true.
        /// </summary>
        private static readonly System.Windows.Media.Brush driveConfigurationRelevantBrush;
        private static readonly System.Windows.Media.Brush noneDriveConfigurationRelevantBrush;

        static DriveModelToBrushConverter()
        {
            // The points (0.5,0) and (0.5,1) are relative to the painted area, so the colour runs
            // from top to bottom; opacity 0.6 lets what lies beneath show through.
            noneDriveConfigurationRelevantBrush = new System.Windows.Media.LinearGradientBrush(
                UiMediaColors.DarkGreen, UiMediaColors.Green,
                new System.Windows.Point(0.5, 0.0),
                new System.Windows.Point(0.5, 1.0)
            )
            {
                Opacity = 0.6
            };

            driveConfigurationRelevantBrush = new System.Windows.Media.LinearGradientBrush(
                System.Windows.Media.Color.FromRgb(183, 183, 183), System.Windows.Media.Color.FromRgb(224, 224, 224),
                new System.Windows.Point(0.5, 0.0),
                new System.Windows.Point(0.5, 1.0)
            );
        }

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not this view model type, including null, falls through to the
            // green brush.
            GenericControllerComponentNodeViewModel viewModel = value as GenericControllerComponentNodeViewModel;
            if (viewModel != null && viewModel.IsDriveConfigurationRelevant)
            {
                return driveConfigurationRelevantBrush;
            }
            return noneDriveConfigurationRelevantBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way, so converting a brush back to a model is not supported.
            throw new NotSupportedException();
        }

        #endregion
    }
}
