/*
 * Maps an online diff result, or a bare diff type, to an icon key string: "MessageBox/Warning" for
 * Warning and "MessageBox/Stop" for Stop. Other states get null. Back conversion is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LanviTix.MadaService.SceneOnlineDiff;

namespace LanviTix.Programming.Ui.Converters
{
    /// <summary>
    /// Provides icons for the online statues.
    /// </summary>
    public class OnlineDiffStateIconConverter : IValueConverter
    {
        /// <inheritdoc cref="IValueConverter.Convert" />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A result supplies its overall diff type. Any other input, null included, counts as
            // NoDifferences and yields null.
            var diffType = value is SceneOnlineDiffResult result
                ? result.OverallDiffType
                : value is SceneOnlineDiffType type
                    ? type
                    : SceneOnlineDiffType.NoDifferences;

            switch (diffType)
            {
                case SceneOnlineDiffType.Warning:
                    return "MessageBox/Warning";

                case SceneOnlineDiffType.Stop:
                    return "MessageBox/Stop";

                default:
                    // Null here shows no icon for states without differences.
                    return null;
            }
        }

        /// <inheritdoc cref="IValueConverter.ConvertBack" />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
