/*
 * Maps each InstallationState value to one of six PNG icons for display in an Image binding. Each
 * bitmap is created on first use and kept in a static dictionary, so all converter instances share
 * the same images. Input that is not an InstallationState yields null, and an enum value not
 * listed in the switch throws. The conversion is one-way.
 */
namespace BelneVel.BrisaLio.OptionPackages.Views
{
    using ViewModels;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;


    /// <summary>
    /// Converts the InstallState to an own created visible icon.
    /// </summary>
    public class InstallationStateToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any other type gives null, so the bound image shows nothing instead of
            // throwing.
            if (!(value is InstallationState))
            {
                return null;
            }

            var imageName = string.Empty;
                        
            // Several states share an icon; for example, Pending and Installing both resolve to
            // "progress2", so both use the same cached bitmap.
            switch ((InstallationState)value)
            {
                case InstallationState.Pending:
                case InstallationState.Installing:
                    imageName = "progress2";
                    break;

                case InstallationState.Checking:
                    imageName = "search";
                    break;
                
                case InstallationState.ConsistencyError:
                case InstallationState.InstallationError:
                    imageName = "Error";
                    break;

                case InstallationState.QuestionUpdatePackage:
                case InstallationState.QuestionRemoveDependencies:
                    imageName = "Warning";
                    break;
                
                case InstallationState.Skipped:
                case InstallationState.AlreadyInstalled:
                    imageName = "skip-installation";
                    break;

                case InstallationState.Installed:
                    imageName = "Accept";
                    break;

                // This branch is reached only by a number cast to InstallationState that matches
                // none of the cases above. The exception reports that numeric value.
                default:
                    throw new InvalidEnumArgumentException(nameof(value), (int)value, typeof(InstallationState));
            }

            // On the first request for a name the bitmap is created and stored. Later calls from
            // any converter instance return that same object.
            if (!Images.ContainsKey(imageName))
            {
                // Resolves the PNG from the Resources folder of the BelneVel.BrisaLio assembly, so
                // every image name above needs a matching file there.
                Images[imageName] = new BitmapImage(new Uri($"pack://application:,,,/BelneVel.BrisaLio;component/Resources/{imageName}.png"));
            }

            return Images[imageName];
        }

        /// <summary>
        /// Going from an image back to a state is not supported, so the binding source is left
        /// untouched.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        /// <summary>
        /// Keyed by image name, so it holds at most the six icons named in Convert.
        /// </summary>
        private static readonly Dictionary<string, BitmapImage> Images = new Dictionary<string, BitmapImage>();
    }
}
