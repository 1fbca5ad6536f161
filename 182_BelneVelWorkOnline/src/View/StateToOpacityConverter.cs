/*
 * Dims deleted nodes: the converter returns opacity 0.5 when a NodeState value has the Deleted
 * flag and 1.0 otherwise. ConvertBack returns its input unchanged.
 */
using System;
using ViewModel = BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.View
{
    public class StateToOpacityConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A flag test, so any combination that includes Deleted counts. The value must be a
            // boxed NodeState or the cast throws.
            if (((ViewModel.NodeState) value & ViewModel.NodeState.Deleted) == ViewModel.NodeState.Deleted)
            {
                return 0.5;
            }

            return 1.0;
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
