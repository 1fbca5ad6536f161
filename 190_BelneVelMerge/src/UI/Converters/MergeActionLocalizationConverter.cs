/*
 * Replaces the four basic merge actions with localized display texts and returns every other value
 * unchanged.
 */
using System;
using System.Windows.Data;

using BelneVel.Merge.Properties;

namespace BelneVel.Merge.UI.Converters
{
    public class MergeActionLocalizationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is MergeAction)
            {
                // Aliases share these values, so Replace shows the Change text and Addition shows
                // the Add text. Actions such as Equal or Merge fall through and are returned as
                // enum values.
                switch ((MergeAction)value)
                {
                    case MergeAction.None:
                        return Resources.MergeActionNone;
                    case MergeAction.Change:
                        return Resources.MergeActionChange;
                    case MergeAction.Add:
                        return Resources.MergeActionAdd;
                    case MergeAction.Delete:
                        return Resources.MergeActionDelete;
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
