/*
 * Shows an element only for nodes whose NodeState includes the Deleted flag. Such nodes get
 * Visible and all others get Hidden, which still reserves layout space, unlike Collapsed.
 * ConvertBack passes the value through.
 */
using System;
using System.Windows;
using ViewModel = BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.View
{
    public class StateToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Matches any state combination containing Deleted, for example Deleted together with
            // another flag.
            if (((ViewModel.NodeState) value & ViewModel.NodeState.Deleted) == ViewModel.NodeState.Deleted)
            {
                return Visibility.Visible;
            }

            return Visibility.Hidden;
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
