/*
 * Chooses between two URIs that are set through the converter's properties, based on the job's
 * UpdateJobType. PackageProvisioning gives DistributionIcon. Update, null, unparsable values and
 * any other type give UpdateIcon.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.Update.Core;

namespace BelneVel.UpdateManager.MainWindow.View.Converters
{
    public class UpdateTypeToIconConverter : IValueConverter
    {
        public Uri DistributionIcon { get; set; }
        public Uri UpdateIcon { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                UpdateJobType updateJobType;
                // Parsing the value's string form accepts the enum value itself or a string
                // holding the member's name.
                if (Enum.TryParse(value.ToString(), out updateJobType))
                {
                    if (updateJobType == UpdateJobType.Update)
                    {
                        return UpdateIcon;
                    }
                    if (updateJobType == UpdateJobType.PackageProvisioning)
                    {
                        return DistributionIcon;
                    }
                }
            }

            return UpdateIcon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
