/*
 * Maps an ExecutionTarget value to one of three icons for display, returning null for input that
 * is not an ExecutionTarget.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using BelneVel.AtomsServices.OptionHandling.Contracts;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Converters
{
    public class ExecutionTargetImageConverter : IValueConverter
    {
        /// <summary>
        /// The three images are static, so every conversion of a given target returns the same
        /// BitmapImage instance instead of loading a new one.
        /// </summary>
        private static readonly BitmapImage ExecutionTargetAll = new BitmapImage(new Uri(@"../../../Resources/ExecutionTargetAll.png", UriKind.Relative));
        private static readonly BitmapImage ExecutionTargetKrc = new BitmapImage(new Uri(@"../../../Resources/ExecutionTargetKRC.png", UriKind.Relative));
        private static readonly BitmapImage ExecutionTargetProject = new BitmapImage(new Uri(@"../../../Resources/ExecutionTargetProject.png", UriKind.Relative));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or any non-ExecutionTarget value falls through to null, so no image is
            // shown.
            if (!(value is ExecutionTarget))
            {
                return null;
            }

            var executionTarget = (ExecutionTarget)value;

            switch (executionTarget)
            {
                case ExecutionTarget.All:
                    return ExecutionTargetAll;
                case ExecutionTarget.KRC:
                    return ExecutionTargetKrc;
                case ExecutionTarget.Project:
                    return ExecutionTargetProject;
                default:
                    // Only undefined enum values reach this branch, because the three cases above
                    // cover All, KRC and Project.
                    throw new ArgumentOutOfRangeException("value", executionTarget, "Execution target is not supported");
            }
        }

        /// <summary>
        /// Binding.DoNothing leaves the source untouched, so a two-way binding never writes an
        /// image back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
