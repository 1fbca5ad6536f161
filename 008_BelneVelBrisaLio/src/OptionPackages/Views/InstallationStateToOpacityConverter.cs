/*
 * Turns an InstallationState into an opacity so that waiting or finished rows look dimmed. Pending
 * is 0.5, checking, skipped, already installed and error states are 0.8, and question, installing
 * and installed states are fully opaque. Values of any other type give full opacity, and enum
 * values not listed in the switch throw.
 */
namespace BelneVel.BrisaLio.OptionPackages.Views
{
    using ViewModels;
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Data;


    /// <summary>
    /// Converts the InstallState to an Opacity value to render a disabled markup.
    /// </summary>
    public class InstallationStateToOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a non-state value returns 1.0, so an item without a state is drawn normally
            // rather than faded.
            if (!(value is InstallationState))
            {
                return 1.0;
            }

            switch ((InstallationState)value)
            {
                // Pending is the faintest value, so items not yet processed stand out least.
                case InstallationState.Pending:
                    return 0.5;

                case InstallationState.Checking:
                case InstallationState.ConsistencyError:
                case InstallationState.Skipped:
                case InstallationState.AlreadyInstalled:
                case InstallationState.InstallationError:
                    return 0.8;

                case InstallationState.QuestionUpdatePackage:
                case InstallationState.QuestionRemoveDependencies:
                case InstallationState.Installing:
                case InstallationState.Installed:
                    return 1.0;

                // This branch is reached only by a number cast to InstallationState that matches
                // none of the cases above.
                default:
                    throw new InvalidEnumArgumentException(nameof(value), (int)value, typeof(InstallationState));
            }
        }

        /// <summary>
        /// One-way conversion: opacity is never written back to the state.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
